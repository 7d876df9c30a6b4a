/*
 * Runs exams of the installed sample course through TestEnvironment.takeExam and processExam, then
 * checks what the progress and duty managers report. Each test starts from a new data folder with
 * version 1.0.0 installed and duty tracking on with max_errors 1. The fields are separate
 * ProgressManager and DutyManager instances. They read back what processExam saved through the
 * AppDependencies ones.
 */
using Newtonsoft.Json.Linq;
using System.IO;
using System.Linq;
using Xunit;

namespace Lorlevex.Tests
{
    public class ExamTests
    {
        private readonly DataManager dataManager;
        private readonly AsdFile file;
        private readonly ProgressManager progress = new ProgressManager();
        private readonly DutyManager duties = new DutyManager();

        public ExamTests()
        {
            TestEnvironment.freshHome();
            dataManager = TestEnvironment.installedCourse();
            file = dataManager.getLastVersionFile();
            // Duty tracking is on with one allowed error. The duty test later switches it off with
            // the same call.
            duties.saveDutySettings("{\"enabled\": true, \"max_errors\": 1}");
        }

        [Fact]
        public void passedExamOpensTheNextLessonAndIsSaved()
        {
            // A fresh install has 3 as its next level, so this is the first exam a student can
            // take. Passing it moves nextLevel to 4 and opens a third lection and training.
            Assert.Equal(3, progress.nextLevel());
            JObject result = TestEnvironment.processExam(TestEnvironment.takeExam(file, progress.nextLevel(), 0));

            Assert.Equal(Trial.EXAM_COMPLETED, (int)result["result"]);
            Assert.Equal("1.0.0", (string)result["version"]);
            Assert.Equal(3, (int)result["exam_id"]);
            Assert.Equal(0, (int)result["errors"]);
            // The level 3 exam has four questions, and with 0 wrong answers takeExam answers each
            // one right.
            Assert.Equal(4, ((JArray)result["answers"]).Count);
            Assert.All(result["answers"], a => Assert.Equal(Question.ANSWERED_CORRECT, (short)a["state"]));
            Assert.Equal(3, progress.visibleLections());
            Assert.Equal(3, progress.visibleTrainings());
            Assert.Equal(4, progress.nextLevel());
            // The saved results hold exactly this exam, matched by the uuid that
            // createExamJSONObject gave it.
            Assert.Equal((string)result["uuid"], (string)progress.getAllResults().Single()["uuid"]);
            Assert.Equal("", duties.getDutyWarning());
        }

        [Fact]
        public void onlyACompletedExamOpensLessonsAndTheLastOneEndsTheCourse()
        {
            // Of four questions, 2 wrong ends as partially completed and 3 wrong as failed.
            // Neither opens a lection.
            Assert.Equal(Trial.EXAM_PARTIALLY_COMPLETED, (int)TestEnvironment.processExam(TestEnvironment.takeExam(file, 3, 2))["result"]);
            Assert.Equal(Trial.EXAM_FAILED, (int)TestEnvironment.processExam(TestEnvironment.takeExam(file, 3, 3))["result"]);
            // A cancelled exam is built by hand: one right answer, one wrong answer, then
            // isCancelled is set.
            Trial cancelled = file.loadExamForLevel(3, false);
            cancelled.processAnswerWithIndex(TestEnvironment.answerIndex(cancelled.currentQuestion(), true));
            cancelled.searchNextQuestion();
            cancelled.processAnswerWithIndex(TestEnvironment.answerIndex(cancelled.currentQuestion(), false));
            cancelled.isCancelled = true;
            Assert.Equal(Trial.EXAM_CANCELLED, (int)TestEnvironment.processExam(cancelled)["result"]);
            // There are still two lections but three saved results, so the cancelled exam is saved
            // too but opens nothing.
            Assert.Equal(2, progress.visibleLections());
            Assert.Equal(3, progress.getAllResults().Count);

            // the final exam is strict: its one allowed error already fails it
            Assert.Equal(Trial.EXAM_FAILED, (int)TestEnvironment.processExam(TestEnvironment.takeExam(file, 4, 1))["result"]);
            // Level 4 is the last exam. Only its pass marks the course completed and opens the
            // fourth lection.
            Assert.False(progress.isCompleted());
            Assert.Equal(Trial.EXAM_COMPLETED, (int)TestEnvironment.processExam(TestEnvironment.takeExam(file, 4, 0))["result"]);
            Assert.True(progress.isCompleted());
            Assert.Equal(4, progress.visibleLections());
        }

        [Fact]
        public void failedThemesBecomeDutiesUntilTrained()
        {
            // Three wrong answers at level 3 fall in themes 1 and 2, so each of those themes
            // becomes an incomplete duty.
            TestEnvironment.processExam(TestEnvironment.takeExam(file, 3, 3));
            Assert.Equal(new[] { 1, 2 }, duties.getIncompleteDuties().Select(d => (int)d["theme_id"]).OrderBy(t => t));
            string warning = duties.getDutyWarning();
            Assert.Contains("1", warning);
            Assert.Contains("2", warning);

            // a second failure adds no second duty for the same theme
            TestEnvironment.processExam(TestEnvironment.takeExam(file, 3, 3));
            Assert.Equal(2, duties.getDutiesJSON().Count);

            // Duties are switched off, and zero errors are reported for themes 1 and 2 through
            // checkCanCompleteDuty. A further failed exam then leaves no warning.
            duties.saveDutySettings("{\"enabled\": false, \"max_errors\": 1}");
            duties.checkCanCompleteDuty(1, 0);
            duties.checkCanCompleteDuty(2, 0);
            TestEnvironment.processExam(TestEnvironment.takeExam(file, 3, 3));
            Assert.Equal("", duties.getDutyWarning());
        }

        [Fact]
        public void resultPageHoldsTheResultTheQuestionsAndTheMarks()
        {
            JObject result = TestEnvironment.processExam(TestEnvironment.takeExam(file, 3, 1));
            // The page is built by the package whose version produced the result. It writes
            // index.htm and the images into the caches folder.
            dataManager.fileWithVersion((string)result["version"]).prepareHtmlForResult(result);

            string cache = FileUtils.getCachesDir();
            string html = File.ReadAllText(Path.Combine(cache, "index.htm"));
            Assert.DoesNotContain("PLACEHOLDER", html);
            // The template is filled with the answers per line, the full result JSON and the
            // question texts.
            Assert.Contains("var answersInLine = 20;", html);
            Assert.Contains("var result = " + result.ToString() + ";", html);
            Assert.Contains("\"text\": \"Можно ли пересекать сплошную линию разметки?\"", html);
            foreach (string mark in new[] { "correct.png", "wrong.png", "undefined.png" })
            {
                Assert.True(File.Exists(Path.Combine(cache, mark)));
            }
            // Each answer's image is named theme_question.jpg. It is copied to the cache exactly
            // when the sample course has one, so a question without an image leaves nothing there.
            foreach (JToken answer in result["answers"])
            {
                string image = answer["theme_id"] + "_" + answer["question_id"] + ".jpg";
                bool inCourse = File.Exists(Path.Combine(TestEnvironment.repoRoot, "stubs", "data", "course", "questions", "images", image));
                Assert.Equal(inCourse, File.Exists(Path.Combine(cache, image)));
            }
        }
    }
}
