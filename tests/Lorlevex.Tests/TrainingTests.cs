/*
 * Tests for training trials, exam loading, level unlocking and duty completion, each run against a
 * freshly installed course. The constructor resets the home directory and loads the course's last
 * version file, which every test then reads questions from.
 */
using System.Linq;
using Xunit;

namespace Lorlevex.Tests
{
    public class TrainingTests
    {
        private readonly AsdFile file;
        private readonly ProgressManager progress = new ProgressManager();

        /// <summary>
        /// xUnit builds a new instance for each fact, so each test starts from a fresh home and a
        /// new ProgressManager.
        /// </summary>
        public TrainingTests()
        {
            TestEnvironment.freshHome();
            file = TestEnvironment.installedCourse().getLastVersionFile();
        }

        [Fact]
        public void wrongAnswerComesAgainAndTheTrainingOpensTheExam()
        {
            foreach (int themeId in new[] { 1, 2 })
            {
                Assert.False(progress.canStartExam());
                Trial trial = file.loadTrainingForTheme(new Theme(themeId, ""), progress.isAdditionalQuestionsEnabled());
                Assert.Equal(3, trial.questions.Count);

                // One wrong answer to the first question puts it back at the end of the trial, so
                // the three-question trial grows to four.
                trial.processAnswerWithIndex(TestEnvironment.answerIndex(trial.currentQuestion(), false));
                Assert.Equal(4, trial.questions.Count);
                Assert.Equal(trial.questions[0].questionNumber, trial.questions[3].questionNumber);
                // as TrialForm.checkTrialCompleted goes on
                while (!trial.isCompleted())
                {
                    trial.searchNextQuestion();
                    trial.processAnswerWithIndex(TestEnvironment.answerIndex(trial.currentQuestion(), true));
                }
                // Four questions were answered: the first one wrongly, then three correctly,
                // including its repeat at the end.
                Assert.Equal(3, trial.correctAnswersCount());
                Assert.Equal(1, trial.getErrorsCount(true));
                // Theme 1 and theme 2 must each be passed before the exam opens.
                progress.checkCanUnlockNextLevel(themeId);
            }
            Assert.True(progress.canStartExam());
        }

        [Fact]
        public void additionalQuestionsOnlyWhenEnabled()
        {
            progress.setNeedUseAdditionalQuestions(true);
            Trial trial = file.loadTrainingForTheme(new Theme(1, ""), progress.isAdditionalQuestionsEnabled());
            Assert.Equal(new[] { 1, 2, 3, 4 }, trial.questions.Select(q => q.questionNumber));
        }

        [Fact]
        public void levelMovesOnlyInOrderAndNotPastTheOpenTrainings()
        {
            // The level starts at 0 and ignores theme 2 until theme 1 is passed. Then theme 2
            // raises it to 2, and theme 3 does not raise it further.
            progress.checkCanUnlockNextLevel(2);
            Assert.Equal(0, progress.currentLevel());
            progress.checkCanUnlockNextLevel(1);
            progress.checkCanUnlockNextLevel(2);
            Assert.Equal(2, progress.currentLevel());
            progress.checkCanUnlockNextLevel(3);
            Assert.Equal(2, progress.currentLevel());
        }

        [Fact]
        public void dutyIsCompletedWithinTheAllowedErrors()
        {
            DutyManager duties = new DutyManager();
            duties.saveDutySettings("{\"enabled\": true, \"max_errors\": 1}");
            Trial exam = file.loadExamForLevel(3, false);
            int themeId = exam.currentQuestion().themeNumber;
            foreach (Question question in exam.questions)
            {
                // Only the first exam question is answered wrongly, so the exam has one error
                // against a limit of one.
                question.processAnswerWithIndex(TestEnvironment.answerIndex(question, question != exam.questions[0]));
            }
            duties.checkTrialForDuties(progress.getAllResults(), progress.createExamJSONObject(exam));

            // With a limit of 1, asking with 2 errors leaves the duty open and asking with 1
            // completes it. Once no duty is open, asking with 0 returns false.
            Assert.False(duties.checkCanCompleteDuty(themeId, 2));
            Assert.Single(duties.getIncompleteDuties());
            Assert.True(duties.checkCanCompleteDuty(themeId, 1));
            Assert.Empty(duties.getIncompleteDuties());
            Assert.False(duties.checkCanCompleteDuty(themeId, 0));
        }
    }
}
