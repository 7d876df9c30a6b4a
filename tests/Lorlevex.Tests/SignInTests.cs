/*
 * Exercises LorlevexApi.authorize against the server process with the accounts it knows. It checks
 * the saved sign-in and the error codes of refusals. Each test begins with a fresh data folder, so
 * no token is stored at the start.
 */
using Newtonsoft.Json.Linq;
using Xunit;

namespace Lorlevex.Tests
{
    [Collection("stand-in")]
    public class SignInTests
    {
        private readonly LorlevexApi api = AppDependencies.instance.lorlevexApi;

        public SignInTests()
        {
            TestEnvironment.freshHome();
        }

        /// <summary>
        /// Signs in under tag 0 and returns the error code. waitFail fails the test only if no
        /// answer comes within 30 seconds.
        /// </summary>
        private int signInError(string login, string password, string device)
        {
            ApiAnswer answer = new ApiAnswer();
            api.authorize(0, login, password, device, answer);
            return answer.waitFail();
        }

        [Fact]
        public void studentSignsInAndIsRemembered()
        {
            AuthManager authManager = AppDependencies.instance.authManager;
            Assert.False(authManager.isRegistered());

            ApiAnswer answer = new ApiAnswer();
            api.authorize(0, "ivanov", "qwe123", "tests", answer);
            authManager.saveServerData((JObject)answer.waitSuccess()["data"]);

            // A new AuthManager reads the token back, which shows saveServerData stored it where
            // another instance finds it.
            AuthManager.TokenData token = new AuthManager().getCurrentToken();
            Assert.True(token.isRegistered);
            Assert.False(string.IsNullOrEmpty(token.token));
            Assert.Equal("Иван Иванов", token.userName);
        }

        [Fact]
        public void refusalsReachFailWithTheirCodes()
        {
            Assert.Equal(LorlevexApi.ERROR_CODE_USER_NOT_FOUND, signInError("ivanov", "wrong", "tests"));
            Assert.Equal(LorlevexApi.ERROR_CODE_USER_NOT_FOUND, signInError("nobody", "qwe123", "tests"));
            Assert.Equal(LorlevexApi.ERROR_CODE_USER_BLOCKED, signInError("sidorov", "zxc789", "tests"));

            // ivanov may use two devices
            foreach (string device in new[] { "tests", "second device" })
            {
                ApiAnswer answer = new ApiAnswer();
                api.authorize(0, "ivanov", "qwe123", device, answer);
                answer.waitSuccess();
            }
            // With both devices already signed in, a third device is refused with its own code.
            Assert.Equal(LorlevexApi.ERROR_CODE_TO_MANY_AUTHORISATIONS, signInError("ivanov", "qwe123", "third device"));
        }
    }
}
