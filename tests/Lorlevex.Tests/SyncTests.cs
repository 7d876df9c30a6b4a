/*
 * Checks the sync and settings calls of LorlevexApi against the server process, and how their
 * replies are applied. Sync sends the saved results that are not yet acknowledged. The reply lists
 * the received uuids and the server's progress, which saveProgressData merges in. The menu test
 * passes server replies straight to MainMenuForm.success under their tags, as if the menu had made
 * the calls.
 */
using Newtonsoft.Json.Linq;
using System.Windows.Forms;
using Xunit;

namespace Lorlevex.Tests
{
    [Collection("stand-in")]
    public class SyncTests
    {
        private readonly LorlevexApi api = AppDependencies.instance.lorlevexApi;
        private readonly ProgressManager progress = AppDependencies.instance.progressManager;

        public SyncTests()
        {
            TestEnvironment.freshHome();
        }

        /// <summary>
        /// Sends the saved results under the sync tag and returns the data of the reply.
        /// </summary>
        private JObject sync()
        {
            ApiAnswer answer = new ApiAnswer();
            api.sendResults(Constants.TAG_SYNC2, answer);
            return (JObject)answer.waitSuccess()["data"];
        }

        [Fact]
        public void syncSendsResultsOnceAndKeepsTheLargerProgress()
        {
            AsdFile file = TestEnvironment.installedCourse().getLastVersionFile();
            TestEnvironment.signIn("petrova", "asd456");
            JObject result = TestEnvironment.processExam(TestEnvironment.takeExam(file, 3, 0));
            // One passed exam gives exactly one result that has not been sent yet.
            Assert.Single(progress.getUnsentResults(progress.getAllResults()));

            JObject data = sync();
            Assert.True((bool)data["reviewsAvailable"]);
            // The server acknowledges exactly that result, by its uuid.
            Assert.Equal(new JArray((string)result["uuid"]), data["received"]);
            progress.saveProgressData(data);

            Assert.Empty(progress.getUnsentResults(progress.getAllResults()));
            // After the merge, the three lections and trainings opened by the passed exam remain.
            Assert.Equal(2, progress.currentLevel());
            Assert.Equal(3, progress.visibleLections());
            Assert.Equal(3, progress.visibleTrainings());

            // A second sync has nothing new to send, so no uuids come back.
            data = sync();
            Assert.False((bool)data["reviewsAvailable"]);
            Assert.Empty((JArray)data["received"]);
        }

        [Fact]
        public void menuKeepsTheLockAdditionalQuestionsAndDutySettings()
        {
            TestEnvironment.signIn("smirnov", "rty321");
            progress.setNeedUseAdditionalQuestions(true);
            // the answers come on pool threads, as without a message loop
            WindowsFormsSynchronizationContext.AutoInstall = false;
            MainMenuForm menu = new MainMenuForm();

            ApiAnswer lockState = new ApiAnswer();
            api.checkLockState(Constants.TAG_CHECK_LOCK_STATE, lockState);
            menu.success(Constants.TAG_CHECK_LOCK_STATE, lockState.waitSuccess());
            // The lock reply for this account sets the block flag and a text starting with the
            // expected words.
            Assert.True(progress.getMaxBlock());
            Assert.StartsWith("Обучение приостановлено", progress.getMaxBlockText());

            ApiAnswer additional = new ApiAnswer();
            api.checkAdditionalQuestionsState(Constants.TAG_CHECK_ADDITIONAL_QUESTIONS, additional);
            menu.success(Constants.TAG_CHECK_ADDITIONAL_QUESTIONS, additional.waitSuccess());
            Assert.False(progress.isAdditionalQuestionsEnabled());

            ApiAnswer dutyRules = new ApiAnswer();
            api.getDutyRules(Constants.TAG_GET_DUTY_SETTINGS, dutyRules);
            menu.success(Constants.TAG_GET_DUTY_SETTINGS, dutyRules.waitSuccess());
            DutyManager duties = AppDependencies.instance.dutyManager;
            // One wrong answer in theme 1 records a duty. Under the server's duty rules,
            // completing it with 2 errors is refused and with 1 is accepted.
            duties.checkTrialForDuties(new JArray(), new JObject { ["answers"] = new JArray(new JObject { ["theme_id"] = 1, ["state"] = Question.ANSWERED_WRONG }) });
            Assert.False(duties.checkCanCompleteDuty(1, 2));
            Assert.True(duties.checkCanCompleteDuty(1, 1));
            menu.Dispose();
        }

        [Fact]
        public void syncWithAnUnknownTokenFails()
        {
            // With a token the server does not know, sync fails with the user-not-found code.
            Helpers.saveString(Constants.APP_TOKEN, "unknown");
            ApiAnswer answer = new ApiAnswer();
            api.sendResults(Constants.TAG_SYNC2, answer);
            Assert.Equal(LorlevexApi.ERROR_CODE_USER_NOT_FOUND, answer.waitFail());
        }
    }
}
