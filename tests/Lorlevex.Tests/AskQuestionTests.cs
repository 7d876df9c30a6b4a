using Newtonsoft.Json.Linq;
using Xunit;

namespace Lorlevex.Tests
{
    [Collection("stand-in")]
    public class AskQuestionTests
    {
        private readonly LorlevexApi api = AppDependencies.instance.lorlevexApi;

        public AskQuestionTests()
        {
            TestEnvironment.freshHome();
        }

        /// <summary>
        /// Sends a question under tag 1 and returns the data object of the reply. waitSuccess fails
        /// the test on any nonzero error code.
        /// </summary>
        private JObject ask(string questionCode, string text, string email)
        {
            ApiAnswer answer = new ApiAnswer();
            api.askQuestion(1, questionCode, text, email, answer);
            return (JObject)answer.waitSuccess()["data"];
        }

        [Fact]
        public void faqLoadsAndQuestionsReachTheTeacher()
        {
            ApiAnswer faq = new ApiAnswer();
            api.getFaq(0, faq);
            JArray items = (JArray)faq.waitSuccess()["data"];
            Assert.Equal(3, items.Count);
            Assert.Equal("Как открыть следующие темы?", (string)items[0]["question"]);
            Assert.False(string.IsNullOrEmpty((string)items[0]["answer"]));

            JObject guest = ask("", "Можно ли сдавать зачёт с телефона?", "student@example.com");
            Assert.Equal("Вопрос отправлен", (string)guest["title"]);
            Assert.False(string.IsNullOrEmpty((string)guest["message"]));

            // a signed-in student's question goes with the token, which the server checks
            TestEnvironment.signIn("petrova", "asd456");
            Assert.Equal("Вопрос отправлен", (string)ask("1.0.0-1-2-0", "Почему здесь нужно уступить дорогу?", "")["title"]);
            // The saved token is replaced with one the server does not know. The same call then
            // fails with the user-not-found code, which shows that the token is sent and checked.
            Helpers.saveString(Constants.APP_TOKEN, "unknown");
            ApiAnswer refused = new ApiAnswer();
            api.askQuestion(1, "", "Почему здесь нужно уступить дорогу?", "", refused);
            Assert.Equal(LorlevexApi.ERROR_CODE_USER_NOT_FOUND, refused.waitFail());
        }
    }
}
