/*
 * Sends requests to the school's HTTP API and reports each outcome to an ApiListener with the
 * caller's tag. Every public call builds a Request with a relative path and optional form fields
 * and passes it to sendRequest. sendRequest posts the fields, or issues a GET when there are none,
 * and then parses the JSON reply. Calls that need a login read the token from AuthManager and
 * return without any callback when the user is not registered. ProgressManager.extendedMode
 * chooses between the "/api4" paths and the older "/api" ones.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace Lorlevex
{
    public class LorlevexApi
    {
        /// <summary>
        /// Negative codes are produced locally; the positive ones come from the "code" field of a
        /// server reply.
        /// </summary>
        public const int ERROR_CODE_NO_NETWORK = -1;
        public const int ERROR_CODE_INCORRECT_RESPONSE = -2;
        public const int ERROR_CODE_USER_NOT_FOUND = 4;
        public const int ERROR_CODE_TO_MANY_AUTHORISATIONS = 5;
        public const int ERROR_CODE_USER_BLOCKED = 6;

        private AuthManager authManager;
        private ProgressManager progressManager;
        private DutyManager dutyManager;
        private UserActionsManager userActionsManager;

        public LorlevexApi(AuthManager authManager, ProgressManager progressManager, DutyManager dutyManager, UserActionsManager userActionsManager)
        {
            this.authManager = authManager;
            this.progressManager = progressManager;
            this.dutyManager = dutyManager;
            this.userActionsManager = userActionsManager;
        }

        /// <summary>
        /// One shared client for the whole process, created lazily on first use.
        /// </summary>
        static HttpClient instance;
        static HttpClient client()
        {
            if (instance == null)
            {
                // Sets TLS 1.2 for the whole process, once, before the first client is built.
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
                instance = new HttpClient();
                // The base address comes from the LORLEVEX_API_URL environment variable when it is
                // set, otherwise from a built-in default; endpoints are relative to it.
                instance.BaseAddress = new System.Uri(Environment.GetEnvironmentVariable("LORLEVEX_API_URL") ?? "https://driving-school.example");
            }
            return instance;
        }

        /// <summary>
        /// Null values become empty strings, so the form content never gets a null value.
        /// </summary>
        private static void Add(List<KeyValuePair<string, string>> fields, string key, string value)
        {
            fields.Add(new KeyValuePair<string, string>(key, value ?? string.Empty));
        }

        public async void checkUpdates(Int32 tag, ApiListener sender)
        {
            var path = progressManager.extendedMode() ? "/api4/download/release/version.json" : "/api/version.json";
            var request = new Request(path, null);
            await sendRequest(tag, request, sender);
        }

        public async void checkLections(Int32 tag, ApiListener sender)
        {
            var path = "/api4/download/release/lections.json";
            var request = new Request(path, null);
            await sendRequest(tag, request, sender);
        }

        /// <summary>
        /// Returns with no callback when the user is not registered, so the listener must not wait
        /// for a reply in that case.
        /// </summary>
        public async void checkLockState(Int32 tag, ApiListener sender)
        {
            var tokenData = authManager.getCurrentToken();
            if (!tokenData.isRegistered)
            {
                return;
            }
            var token = tokenData.token;
            List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
            Add(fields, "token", token);
            var path = progressManager.extendedMode() ? "/api4/student/lock.php" : "/api/lock.php";
            var request = new Request(path, fields);
            await sendRequest(tag, request, sender);
        }

        public async void getExtendedComment(Int32 tag, string answerCode, ApiListener sender)
        {
            var tokenData = authManager.getCurrentToken();
            if (!tokenData.isRegistered)
            {
                return;
            }
            var token = tokenData.token;
            List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
            Add(fields, "token", token);
            Add(fields, "answer_code", answerCode);
            var path = "/api4/student/explain.php";
            var request = new Request(path, fields);
            await sendRequest(tag, request, sender);
        }

        public async void getFaq(Int32 tag, ApiListener sender)
        {
            var request = new Request("/api4/student/faq.php", null);
            await sendRequest(tag, request, sender);
        }

        public async void getDutyRules(Int32 tag, ApiListener sender)
        {
            var request = new Request("/api4/student/getDutySettings.php", null);
            await sendRequest(tag, request, sender);
        }

        /// <summary>
        /// Registered users send the token, the question code and the text. Unregistered users send
        /// only the text and the email, so the question code is dropped for them.
        /// </summary>
        public async void askQuestion(Int32 tag, String questionCode, String questionText, string email, ApiListener sender)
        {
            var tokenData = authManager.getCurrentToken();
            List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
            string path;
            if (tokenData.isRegistered)
            {
                path = "/api4/student/askQuestion.php";
                var token = tokenData.token;
                Add(fields, "token", token);
                Add(fields, "question", questionCode);
                Add(fields, "question_text", questionText);
            }
            else
            {
                path = "/api4/student/askQuestionNotReg.php";
                Add(fields, "question_text", questionText);
                Add(fields, "email", email);
            }
            var request = new Request(path, fields);
            await sendRequest(tag, request, sender);
        }

        public async void checkAdditionalQuestionsState(Int32 tag, ApiListener sender)
        {
            var tokenData = authManager.getCurrentToken();
            if (!tokenData.isRegistered)
            {
                return;
            }
            var token = tokenData.token;
            List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
            Add(fields, "token", token);
            var request = new Request("/api4/student/additionalQuestions.php", fields);
            await sendRequest(tag, request, sender);
        }

        public async void authorize(Int32 tag, String login, String password, String device, ApiListener sender)
        {
            List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
            Add(fields, "login", login);
            Add(fields, "password", password);
            Add(fields, "device_type", "windows");
            Add(fields, "device_description", device);

            var path = progressManager.extendedMode() ? "/api4/student/auth.php" : "/api/auth.php";
            var request = new Request(path, fields);
            await sendRequest(tag, request, sender);
        }

        public void register(Int32 tag, RegistrationData data, ApiListener sender)
        {
            List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
            Add(fields, "name", data.name);
            Add(fields, "surname", data.surname);
            Add(fields, "city", data.city);
            Add(fields, "school", data.school);
            Add(fields, "email", data.email);
            Add(fields, "phone", data.phone);
        }

        public void register2(Int32 tag, RegistrationData data, ApiListener sender)
        {
            List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
            Add(fields, "name", data.name);
            Add(fields, "surname", data.surname);
            Add(fields, "city", data.city);
            Add(fields, "school", data.school);
            Add(fields, "email", data.email);
            Add(fields, "phone", data.phone);
        }

        /// <summary>
        /// Sends progress counters, with isCompleted as "1" or "0", along with the unsent results,
        /// the recorded user actions and the duties, each serialised with ToString.
        /// </summary>
        public async void sendResults(Int32 tag, ApiListener sender)
        {
            var tokenData = authManager.getCurrentToken();
            if (!tokenData.isRegistered)
            {
                return;
            }
            var token = tokenData.token;
            var allResults = progressManager.getAllResults();
            var unsentResults = progressManager.getUnsentResults(allResults);
            var actions = userActionsManager.getUserActions();
            var duties = dutyManager.getDutiesJSON();

            List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
            Add(fields, "currentLevel", progressManager.currentLevel().ToString());
            Add(fields, "visibleLections", progressManager.visibleLections().ToString());
            Add(fields, "visibleTrainings", progressManager.visibleTrainings().ToString());
            Add(fields, "isCompleted", ((progressManager.isCompleted()) ? 1 : 0).ToString());
            Add(fields, "token", token);
            Add(fields, "data", unsentResults.ToString());
            Add(fields, "actions", actions.ToString());
            Add(fields, "duties", duties.ToString());

            var path = progressManager.extendedMode() ? "/api4/student/sync.php" : "/api/sync.php";
            var request = new Request(path, fields);
            await sendRequest(tag, request, sender);
        }

        /// <summary>
        /// Exactly one of fail or success is called for each request that reaches this method.
        /// </summary>
        private async Task sendRequest(Int32 tag, Request request, ApiListener sender)
        {
            string responseBody = null;
            try
            {
                HttpResponseMessage response;
                if (request.fields != null)
                {
                    // Fields are sent as application/x-www-form-urlencoded in a POST; the content
                    // object is disposed once the response arrives.
                    using (var content = new FormUrlEncodedContent(request.fields))
                    {
                        response = await client().PostAsync(request.endpoint, content);
                    }
                }
                else
                {
                    response = await client().GetAsync(request.endpoint);
                }
                // A non-success HTTP status is reported the same way as a transport exception, as
                // ERROR_CODE_NO_NETWORK.
                if (!response.IsSuccessStatusCode)
                {
                    sender.fail(tag, ERROR_CODE_NO_NETWORK);
                    return;
                }
                responseBody = await response.Content.ReadAsStringAsync();
            }
            catch (Exception)
            {
                sender.fail(tag, ERROR_CODE_NO_NETWORK);
                return;
            }
            var code = 0;
            JObject responseJson = null;
            try
            {
                responseJson = JObject.Parse(responseBody);
                // A missing "code" counts as 0. A body that is not a JSON object, or a code that
                // is not numeric, becomes ERROR_CODE_INCORRECT_RESPONSE.
                code = responseJson.ContainsKey("code") ? (int)responseJson["code"] : 0;
            }
            catch (Exception)
            {
                sender.fail(tag, ERROR_CODE_INCORRECT_RESPONSE);
                return;
            }
            // Code 0 means success; any other value is passed on as is, for example {"code":5}
            // gives fail(tag, 5), which is ERROR_CODE_TO_MANY_AUTHORISATIONS.
            if (code == 0)
            {
                sender.success(tag, responseJson);
            }
            else
            {
                sender.fail(tag, code);
            }

        }
        /// <summary>
        /// tag is the value the caller passed in, so one listener can tell its requests apart.
        /// </summary>
        public interface ApiListener
        {
            void success(Int32 tag, JObject response);
            void fail(Int32 tag, int errorCode);
        }
    }
}
