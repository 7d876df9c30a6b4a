/*
 * Checks how MistakesManager picks wrongly answered questions from saved exam results, and how a
 * package builds a training from them. Ids have the form theme_question. Results are given as a
 * JArray of objects, each with an answers list.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Lorlevex.Tests
{
    public class MistakesTests
    {
        private readonly MistakesManager mistakes = new MistakesManager();

        public MistakesTests()
        {
            TestEnvironment.freshHome();
        }

        /// <summary>
        /// Builds a result from strings such as "1_2:2", meaning theme 1, question 2, state 2.
        /// Splitting on both '_' and ':' yields the three parts.
        /// </summary>
        private static JObject result(params string[] answers)
        {
            JArray json = new JArray();
            foreach (string answer in answers)
            {
                string[] parts = answer.Split('_', ':');
                json.Add(new JObject { ["theme_id"] = int.Parse(parts[0]), ["question_id"] = int.Parse(parts[1]), ["state"] = short.Parse(parts[2]) });
            }
            return new JObject { ["answers"] = json };
        }

        [Fact]
        public void mistakesOfTheSavedExamsAreTrainedAgain()
        {
            AsdFile file = TestEnvironment.installedCourse().getLastVersionFile();
            ProgressManager progress = AppDependencies.instance.progressManager;
            Assert.Empty(mistakes.getLastNMistakes(-1, progress.getAllResults()));

            JObject exam = TestEnvironment.processExam(TestEnvironment.takeExam(file, 3, 2));
            // Collects the ids of the wrong answers in question order. With 2 wrong, these are the
            // first two questions.
            List<string> wrong = exam["answers"].Where(a => (short)a["state"] == Question.ANSWERED_WRONG)
                .Select(a => a["theme_id"] + "_" + a["question_id"]).ToList();

            List<string> ids = mistakes.getLastNMistakes(-1, progress.getAllResults());
            Assert.Equal(wrong, ids);
            Trial trial = file.loadTrainingForIds(ids);
            // A training built from ids has theme id 0 rather than a course theme. It holds the
            // questions in the order given, all unanswered.
            Assert.Equal(0, trial.trainingTheme.theme_id);
            Assert.Equal(wrong, trial.questions.Select(q => q.themeNumber + "_" + q.questionNumber));
            Assert.All(trial.questions, q => Assert.Equal(Question.NOT_ANSWERED, q.state));
        }

        [Fact]
        public void newestFirstEachOnceUpToTheLimit()
        {
            // Two results, the older one first. Going by the expected ids, state 2 counts as a
            // mistake and state 1 does not.
            JArray results = new JArray { result("1_1:2", "1_2:2", "1_3:1"), result("2_1:2", "1_1:2", "2_2:1") };

            // The newer result is read first, giving 2_1 and 1_1. The older one adds only 1_2,
            // since 1_1 is already there. A limit of -1 keeps all ids, and 2 and 1 cut the list.
            Assert.Equal(new[] { "2_1", "1_1", "1_2" }, mistakes.getLastNMistakes(-1, results));
            Assert.Equal(new[] { "2_1", "1_1" }, mistakes.getLastNMistakes(2, results));
            Assert.Equal(new[] { "2_1" }, mistakes.getLastNMistakes(1, results));
        }
    }
}
