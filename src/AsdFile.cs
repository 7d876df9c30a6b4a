/*
 * Loads a password-protected zip archive of questions, themes, exams and lectures into memory,
 * then builds trials and cached HTML pages from it. The constructor indexes every entry by name
 * and parses questions.json, themes.json, exams.json and version.json in that order. The order
 * matters because the hard and additional flags from themes.json are written onto questions that
 * were already parsed. Trials receive copies made by createCopy, not the stored questions,
 * together with a reference back to this object. Both prepare methods first clear the shared cache
 * directory, so it holds files for only one page at a time. The archive stays open until close is
 * called.
 */
using Ionic.Zip;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;

namespace Lorlevex
{
    public class AsdFile
    {
		/// <summary>
		/// Opened in the constructor and kept open for later extraction by the prepare and image
		/// methods, until close disposes it.
		/// </summary>
		private ZipFile zip;

		/// <summary>
		/// Prefix inside the archive for question pictures, which are named
		/// "{theme}_{question}.jpg" (see prepareHtmlForResult).
		/// </summary>
		private static readonly string QUESTIONS_IMAGES = "questions/images/";

		/// <summary>
		/// Master question list, in the order of questions.json; the hard and additional flags on
		/// these objects are set once during construction.
		/// </summary>
		private List<Question> allQuestions = new List<Question>();
		/// <summary>
		/// Sorted by theme_id after loading, so the last element has the highest id;
		/// getAvailableTrainingThemes relies on this.
		/// </summary>
		private List<Theme> themes = new List<Theme>();
		private List<Exam> exams = new List<Exam>();
		/// <summary>
		/// Maps each entry's FileName to its entry, filled once in the constructor; a repeated name
		/// would make Add throw and abort loading.
		/// </summary>
		private Dictionary<string, ZipEntry> extracted = new Dictionary<string, ZipEntry>();

		/// <summary>
		/// Read from version.json; ContactWithTeacherForm puts it at the start of the question code
		/// it sends.
		/// </summary>
		public string asdFileVersion;
		public string asdFileDate;
		
		/// <summary>
		/// name is resolved inside the asd files directory; on any failure the archive is disposed,
		/// the file is deleted from disk and the exception is rethrown, so a bad archive does not
		/// survive.
		/// </summary>
		public AsdFile(String name, bool needReadAdditionalQuestions)
		{
			var path = Path.Combine(FileUtils.getAsdFilesDirectory(), name);
			try
			{
				zip = new ZipFile(path);
				// The password is derived from fixed strings through Helpers.sha256 and must be
				// set before any entry is extracted.
				zip.Password = Helpers.sha256(Helpers.sha256("qwerty") + Helpers.sha256("self"));

				// Zip entries
				foreach (ZipEntry e in zip.Entries)
				{
					extracted.Add(e.FileName, e);
				}

				// getStringFromZip throws if questions.json is missing, which sends control to the
				// catch block below.
				var questionsJson = JArray.Parse(getStringFromZip("questions/questions.json"));
				for (var i = 0; i < questionsJson.Count; i++)
				{
					var questionJson = (JObject)questionsJson[i];
					var question = new Question(questionJson);
					allQuestions.Add(question);
				}

				// Themes json
				var themesJson = JObject.Parse(getStringFromZip("questions/themes.json"));
				var themeslist = (JObject)themesJson["themes"];
				foreach (var propertyName in themeslist.Properties().Select(p => p.Name).ToList())
				{
					// Theme keys must be integer strings, because int.Parse throws on anything
					// else and fails the whole load.
					var theme = new Theme(int.Parse(propertyName), (string)themeslist[propertyName]);
					themes.Add(theme);
				}
				themes.Sort((x, y) => x.theme_id.CompareTo(y.theme_id));

				var hardQuestionsList = (JObject)themesJson["hard_questions"];
				foreach (var propertyName in hardQuestionsList.Properties().Select(p => p.Name).ToList())
				{
					var themeNumber = int.Parse(propertyName);
					// Spaces are removed before splitting, so "1, 5,7" becomes {"1","5","7"};
					// these are matched against questionNumber as strings.
					var hardnessIds = new HashSet<string>(((string)hardQuestionsList[propertyName]).Replace(" ", "").Split(','));
					foreach (var q in allQuestions)
					{
						// Every question of a listed theme is set to true or false; questions of
						// themes not listed keep their default isHard.
						if (q.themeNumber == themeNumber)
						{
							q.isHard = hardnessIds.Contains(q.questionNumber.ToString());
						}
					}
				}

				// When this is false, isAdditional stays at its default for every question, so the
				// useAdditional filters below let everything through only if that default is
				// false.
				if (needReadAdditionalQuestions)
				{
					var additionalQuestionsList = (JObject)themesJson["additional_questions"];
					foreach (var propertyName in additionalQuestionsList.Properties().Select(p => p.Name).ToList())
					{
						var themeNumber = int.Parse(propertyName);
						var additionalIds = new HashSet<string>(((string)additionalQuestionsList[propertyName]).Replace(" ", "").Split(','));
						foreach (var q in allQuestions)
						{
							if (q.themeNumber == themeNumber)
							{
								q.isAdditional = additionalIds.Contains(q.questionNumber.ToString());
							}
						}
					}
				}

				// Exams json
				var examsJson = JObject.Parse(getStringFromZip("questions/exams.json"));
				var strictIds = new HashSet<string>(((string)examsJson["strict_exams"]).Replace(" ", "").Split(','));
				var finalExam = (string)examsJson["final_exam"];
				var examsList = (JObject)examsJson["exams"];
				foreach (var propertyName in examsList.Properties().Select(p => p.Name).ToList())
				{
					var examNumber = int.Parse(propertyName);
					var isStrict = strictIds.Contains(propertyName);
					// final_exam is a single exam key compared as a string, so exactly one exam
					// can be marked final.
					var isFinal = finalExam.Equals(propertyName);
					var exam = new Exam(examNumber, isStrict, isFinal, (JObject)examsList[propertyName]);
					exams.Add(exam);
				}
				exams.Sort((x, y) => x.exam_id.CompareTo(y.exam_id));

				// Version json
				var versionJson = JObject.Parse(getStringFromZip("version.json"));
				asdFileVersion = (string)versionJson["version"];
				asdFileDate = (string)versionJson["date"];
			}
			catch (Exception e)
			{
				// The zip holds the file open until it is disposed.
				zip?.Dispose();
				File.Delete(path);
				throw e;
			}
		}
		/// <summary>
		/// Throws KeyNotFoundException for an unknown path, unlike getStreamFromZip; it extracts
		/// the whole entry into memory and rewinds before reading.
		/// </summary>
		private string getStringFromZip(string path)
		{
			ZipEntry entry = extracted[path];
			MemoryStream stream = new MemoryStream();
			entry.Extract(stream);
			stream.Position = 0;
			return new StreamReader(stream).ReadToEnd();
		}
		/// <summary>
		/// Returns null for a missing path or a directory entry, so callers can skip optional
		/// files.
		/// </summary>
		private MemoryStream getStreamFromZip(string path)
		{
			if (!extracted.ContainsKey(path)) return null;
			ZipEntry entry = extracted[path];
			if (entry.IsDirectory) return null;

			MemoryStream stream = new MemoryStream();
			entry.Extract(stream);
			stream.Position = 0;
			return stream;
		}

		/// <summary>
		/// Themes up to the given level, always leaving out the last theme, the one with the
		/// highest id. Example: ids 1..5, level 3 gives 1, 2 and 3, while level 10 gives 1 to 4.
		/// </summary>
		public List<Theme> getAvailableTrainingThemes(int visibleTrainingsLevel)
		{
			List<Theme> availableThemes = new List<Theme>();
			foreach (var theme in themes)
			{
				// The != test compares references, so only that one Theme object is left out.
				if (theme.theme_id <= visibleTrainingsLevel && theme != themes[themes.Count - 1])
					availableThemes.Add(theme);
			}
			return availableThemes;
		}
		/// <summary>
		/// Unlike the training list, this one keeps the last theme.
		/// </summary>
		public List<Theme> getAvailableLectionNames(int visibleLectionsLevel)
		{
			List<Theme> availableThemes = new List<Theme>();
			foreach (var theme in themes)
			{
				if (theme.theme_id <= visibleLectionsLevel)
					availableThemes.Add(theme);
			}
			return availableThemes;
		}
		public List<Theme> getAllThemesNames()
		{
			return new List<Theme>(themes);
		}

		/// <summary>
		/// Questions of one theme in file order; additional questions are left out unless
		/// useAdditional is true.
		/// </summary>
		public Trial loadTrainingForTheme(Theme theme, bool useAdditional)
		{
			List<Question> filteredQuestions = new List<Question>();
			foreach (var question in allQuestions)
			{
				if (question.themeNumber == theme.theme_id)
				{
					if (useAdditional || !question.isAdditional)
					{
						filteredQuestions.Add(question.createCopy());
					}
				}
			}
			return new Trial(
				filteredQuestions,
				theme,
				this
			);
		}
		/// <summary>
		/// Each id is "theme_question", for example "3_12" for theme 3, question 12. Ids that match
		/// nothing are skipped, duplicates give duplicate copies, and a malformed id makes
		/// int.Parse or the index throw.
		/// </summary>
		public Trial loadTrainingForIds(List<String> ids)
		{
			// Synthetic theme with id 0 that groups the chosen questions into a single trial.
			var theme = new Theme(0, "Работа над ошибками");
			List<Question> filteredQuestions = new List<Question>();
			foreach (var id in ids)
			{
				var items = id.Split('_');
				var themeNumber = int.Parse(items[0]);
				var questionNumber = int.Parse(items[1]);
				foreach (var question in allQuestions)
				{
					if (question.themeNumber == themeNumber && question.questionNumber == questionNumber)
					{
						filteredQuestions.Add(question.createCopy());
						break;
					}
				}
			}
			return new Trial(
				filteredQuestions,
				theme,
				this
			);
		}

		public Trial loadExamForLevel(int level, bool useAdditional)
		{
			Exam exam = null;
			// No break, so if several exams share the id, the last one wins.
			foreach (var e in exams)
			{
				if (e.exam_id == level)
				{
					exam = e;
				}
			}
			if (exam == null)
			{
				return null;
			}
			List<Question> filteredQuestions = new List<Question>();
			// For each theme reference, only hard questions are candidates; they are shuffled and
			// cut to questions_count. Example: 8 candidates with a count of 5 keeps 5 random ones,
			// and 3 candidates keeps all 3.
			foreach (var examData in exam.questionRefs)
			{
				List<Question> questionsOfTheme = new List<Question>();
				foreach (var question in allQuestions)
				{
					if (question.themeNumber == examData.theme_id && question.isHard)
					{
						if (useAdditional || !question.isAdditional)
						{
							questionsOfTheme.Add(question.createCopy());
						}
					}
				}
				Lists.Shuffle(questionsOfTheme);
				while (questionsOfTheme.Count > examData.questions_count)
				{
					questionsOfTheme.RemoveAt(questionsOfTheme.Count - 1);
				}
				filteredQuestions.AddRange(questionsOfTheme);
			}

			// The second shuffle mixes the themes, so questions are not grouped by theme in the
			// trial.
			Lists.Shuffle(filteredQuestions);
			return new Trial(
				filteredQuestions,
				exam,
				this
			);
		}

		/// <summary>
		/// For theme 3 this reads "lections/3.htm" and removes "3.files/" from its links, so
		/// pictures resolve in the flat cache folder. It also removes target="_blank" so links open
		/// in place.
		/// </summary>
		public void prepareHtmlForTheme(Theme t)
		{
			FileUtils.deleteFilesInCacheDirectory();

			string lectionFilePath = "lections/" + t.theme_id + ".htm";
			string imagesFolderName = t.theme_id + ".files/";
			string imagesFolder = "lections/" + imagesFolderName;
			FileUtils.writeStringToCacheDir(
				getStringFromZip(lectionFilePath).Replace(imagesFolderName, "").Replace("target=\"_blank\" ", ""),
				"index.htm"
				);
			FileUtils.copyISToFile(getStreamFromZip("lections/question.png"), Path.Combine(FileUtils.getCachesDir(), "question.png"));

			
			// Copies every non-directory entry under "lections/{id}.files/" into the cache root,
			// keeping only the file name.
			foreach (string key in extracted.Keys)
			{
				if (key.Contains(imagesFolder))
				{
					MemoryStream mStream = getStreamFromZip(key);
					if (mStream == null) continue;
					string imageName = key.Replace(imagesFolder, "");
					string imagePath = Path.Combine(FileUtils.getCachesDir(), imageName);
					FileUtils.copyISToFile(mStream, imagePath);
				}
			}
		}

		/// <summary>
		/// Copies one image per answer, for example theme 2, question 14 gives "2_14.jpg", skipping
		/// any that are missing. It then fills the viewer template's placeholders with JavaScript
		/// declarations of the row width, the result JSON and the whole questions.json.
		/// </summary>
		public void prepareHtmlForResult(JObject resultJson)
		{
			FileUtils.deleteFilesInCacheDirectory();

			var answers = (JArray)resultJson["answers"];
			for (int i = 0; i < answers.Count; i++)
			{
				JObject answerJson = (JObject)answers[i];
				int themeNumber = (int)answerJson["theme_id"];
				int questionNumber = (int)answerJson["question_id"];
				string imageName = $"{themeNumber}_{questionNumber}.jpg";
				copyQuestionImage(imageName);
			}
			var viewerHtml = FileUtils.readStringFromAssets("viewer.html");
			var rj = "var result = " + resultJson.ToString()+";";
			var qj = "var questions = " + getStringFromZip("questions/questions.json") +";";
			var resultHtmlWithEmbeddedData = viewerHtml.Replace("//// COUNT PLACEHOLDER ////", "var answersInLine = 20;")
								  .Replace("//// RESULT PLACEHOLDER ////", rj)
								  .Replace("//// DB PLACEHOLDER ////", qj);
			FileUtils.writeStringToCacheDir(resultHtmlWithEmbeddedData, "index.htm");
			// Status icons the viewer page needs, copied from the application assets rather than
			// from the archive.
			string[] assetImages = { "correct.png", "undefined.png", "wrong.png" };
			foreach (var assetImage in assetImages)
			{
				byte[] bytes = FileUtils.readBytesFromAssets(assetImage);
				FileUtils.writeFileToCache(assetImage, bytes);
			}
		}

		private void copyQuestionImage(string name) {
			var path = QUESTIONS_IMAGES + name;
			var stream = getStreamFromZip(path);
			if (stream == null) return;
			string imagePath = Path.Combine(FileUtils.getCachesDir(), name);
			FileUtils.copyISToFile(stream, imagePath);
		}

		/// <summary>
		/// Returns null when the picture is absent; the Bitmap is built on a MemoryStream, which
		/// must stay open for as long as the image is used.
		/// </summary>
		public Bitmap getImageFromZip(string name)
		{
			var path = QUESTIONS_IMAGES + name;
			var stream = getStreamFromZip(path);
			if (stream != null)
			{
				return new Bitmap(stream);
			}
			return null;
		}

		/// <summary>
		/// Releases the archive; lectures, result pages and images cannot be read from it after
		/// this.
		/// </summary>
		public void close()
		{
			zip.Dispose();
		}
	}
}
