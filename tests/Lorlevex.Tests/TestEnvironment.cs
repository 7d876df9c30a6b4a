using Ionic.Zip;
using Newtonsoft.Json.Linq;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Lorlevex.Tests
{
    /// <summary>
    /// A fresh data folder for each test, course packages built from the sample course and the
    /// stand-in server, started once for the run.
    /// </summary>
    static class TestEnvironment
    {
        public static readonly string repoRoot = findRepoRoot();

        /// <summary>
        /// Walks up from the test binary folder until it finds one containing stubs. TrimEnd makes
        /// GetDirectoryName return the parent rather than the same folder when the path ends in a
        /// separator.
        /// </summary>
        static string findRepoRoot()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "stubs")))
            {
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            }
            return dir;
        }

        //новая папка данных программы: первый запуск
        public static void freshHome()
        {
            // Each call gets a unique GUID-named folder, so no file from an earlier test is seen.
            string home = Path.Combine(Path.GetTempPath(), "lorlevex-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(home);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", home);
        }

        //пакет курса с другой версией и датой в папке пакетов
        public static void writePackage(string fileName, string version, string date)
        {
            string course = Path.Combine(repoRoot, "stubs", "data", "course");
            using (ZipFile zip = new ZipFile())
            {
                // Every package written here is encrypted with the same password, built from
                // nested sha256 hashes.
                zip.Password = Helpers.sha256(Helpers.sha256("qwerty") + Helpers.sha256("self"));
                foreach (string file in Directory.GetFiles(course, "*", SearchOption.AllDirectories))
                {
                    // Entry names are relative to the course folder. AddFile puts each file under
                    // its relative directory, so the layout is kept.
                    string name = file.Substring(course.Length + 1);
                    // The sample's own version.json is skipped and replaced by one with the given
                    // version and date. This is how one course yields packages of several
                    // versions.
                    if (name != "version.json")
                    {
                        zip.AddFile(file, Path.GetDirectoryName(name));
                    }
                }
                zip.AddEntry("version.json", new JObject { ["version"] = version, ["date"] = date }.ToString());
                zip.Save(Path.Combine(FileUtils.getAsdFilesDirectory(), fileName));
            }
        }

        /// <summary>
        /// Installs and reads version 1.0.0, as after a download, and returns the DataManager so
        /// tests can reach the package.
        /// </summary>
        public static DataManager installedCourse()
        {
            writePackage("1.0.0.asd", "1.0.0", "2026-12-01 10:00:00");
            DataManager dataManager = new DataManager();
            dataManager.readDatFiles(true);
            return dataManager;
        }

        public static int answerIndex(Question question, bool right)
        {
            // Returns the index of the first answer with the wanted rightness, or -1 if there is
            // none.
            return question.answers.FindIndex(a => a.isRight == right);
        }

        //ответы на зачёте по порядку TrialForm: первые wrongAnswers неверные
        public static Trial takeExam(AsdFile file, int level, int wrongAnswers)
        {
            // With four questions and wrongAnswers 2, questions 0 and 1 get wrong answers and 2
            // and 3 right ones. searchNextQuestion moves currentQuestion on after each answer.
            Trial trial = file.loadExamForLevel(level, false);
            trial.startDate = DateTime.Now;
            for (int i = 0; i < trial.questions.Count; i++)
            {
                trial.processAnswerWithIndex(answerIndex(trial.currentQuestion(), i >= wrongAnswers));
                trial.searchNextQuestion();
            }
            trial.endDate = DateTime.Now;
            return trial;
        }

        //как TrialForm.processExam
        public static JObject processExam(Trial trial)
        {
            ProgressManager progress = AppDependencies.instance.progressManager;
            JObject result = progress.createExamJSONObject(trial);
            // A defective trial still gets a result object but changes no levels, results or
            // duties.
            if (!trial.isDefect())
            {
                progress.updateLevels(trial);
                // saveTrialResults returns the saved results including this one.
                // checkTrialForDuties takes them together with the new result.
                JArray results = progress.saveTrialResults(result);
                AppDependencies.instance.dutyManager.checkTrialForDuties(results, result);
            }
            return result;
        }

        public static void signIn(string login, string password)
        {
            ApiAnswer answer = new ApiAnswer();
            AppDependencies.instance.lorlevexApi.authorize(0, login, password, "tests", answer);
            AppDependencies.instance.authManager.saveServerData((JObject)answer.waitSuccess()["data"]);
        }
    }

    /// <summary>
    /// The stand-in server for the tests of the "stand-in" collection. LorlevexApi reads
    /// LORLEVEX_API_URL once, so one stand-in serves the whole run.
    /// </summary>
    public class StandIn : IDisposable
    {
        private readonly Process server;
        public readonly string url;

        public StandIn()
        {
            // Binds port 0 on loopback to get a free port from the system, then releases it for
            // the server to take.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            // Takes the first LorlevexServer.dll found anywhere under bin, whichever build
            // configuration produced it.
            string dll = Directory.GetFiles(Path.Combine(TestEnvironment.repoRoot, "stubs", "LorlevexServer", "bin"), "LorlevexServer.dll", SearchOption.AllDirectories).First();
            server = Process.Start(new ProcessStartInfo("dotnet", $"\"{dll}\" {port}")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            });
            url = "http://127.0.0.1:" + port;
            // Polls the version endpoint up to 100 times, 200 ms apart, until the server answers.
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    new WebClient().DownloadString(url + "/api/version.json");
                    break;
                }
                catch (WebException)
                {
                    Thread.Sleep(200);
                }
            }
            // Set after the wait loop, before any test of the collection makes a call.
            Environment.SetEnvironmentVariable("LORLEVEX_API_URL", url);
        }

        public void Dispose()
        {
            server.Kill();
        }
    }

    /// <summary>
    /// Ties the collection name used by the test classes to one StandIn, created for all of them
    /// and disposed after the last one.
    /// </summary>
    [CollectionDefinition("stand-in")]
    public class StandInCollection : ICollectionFixture<StandIn>
    {
    }

    /// <summary>
    /// Waits for the answer of one LorlevexApi call.
    /// </summary>
    class ApiAnswer : LorlevexApi.ApiListener
    {
        /// <summary>
        /// Set by whichever callback comes first. errorCode stays 0 on success, which waitSuccess
        /// checks.
        /// </summary>
        private readonly ManualResetEventSlim done = new ManualResetEventSlim();
        public JObject response;
        public int errorCode;

        public void success(int tag, JObject response)
        {
            this.response = response;
            done.Set();
        }

        public void fail(int tag, int errorCode)
        {
            this.errorCode = errorCode;
            done.Set();
        }

        public JObject waitSuccess()
        {
            // Waits up to 30 seconds. If fail was called instead, the zero error code check then
            // fails the test.
            Assert.True(done.Wait(30000), "no answer");
            Assert.Equal(0, errorCode);
            return response;
        }

        public int waitFail()
        {
            Assert.True(done.Wait(30000), "no answer");
            return errorCode;
        }
    }
}
