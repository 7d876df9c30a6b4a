/*
 * Drives LectionsChecker against the server process: listing, downloading, showing and deleting
 * per-theme lection files. The test class is itself the checker's listener. statesUpdated releases
 * a semaphore, so each waitUpdated blocks until one update callback arrives for the operation just
 * started. The constructor installs the course, takes its themes and waits for the first list
 * update before a test runs.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace Lorlevex.Tests
{
    [Collection("stand-in")]
    public class LectionTests : LectionsChecker.LectionsCheckerListener
    {
        /// <summary>
        /// Counts update callbacks. It starts at zero, so every wait needs a real callback.
        /// </summary>
        private readonly SemaphoreSlim updated = new SemaphoreSlim(0);
        private readonly List<Theme> themes;
        private readonly LectionsChecker checker;

        public LectionTests()
        {
            TestEnvironment.freshHome();
            themes = TestEnvironment.installedCourse().getLastVersionFile().getAllThemesNames();
            checker = new LectionsChecker(this);
            checker.updateLectionsList();
            waitUpdated();
        }

        public void statesUpdated()
        {
            updated.Release();
        }

        private void waitUpdated()
        {
            // Waits up to 30 seconds, so a missing callback fails the test instead of hanging it.
            Assert.True(updated.Wait(30000), "no update");
        }

        private short[] states()
        {
            // Returns one download state per theme, in the order of the course's themes.
            return checker.getCurrentStates(themes).Select(s => s.downloadState).ToArray();
        }

        [Fact]
        public void lectionIsDownloadedShownAndDeleted()
        {
            Assert.Equal(new[] { LectionsChecker.NOT_DOWNLOADED, LectionsChecker.NOT_DOWNLOADED, LectionsChecker.NOT_DOWNLOADED, LectionsChecker.NOT_DOWNLOADED }, states());

            checker.downloadLection(themes[0]);
            waitUpdated();
            Assert.Equal(new[] { LectionsChecker.ACTUAL, LectionsChecker.NOT_DOWNLOADED, LectionsChecker.NOT_DOWNLOADED, LectionsChecker.NOT_DOWNLOADED }, states());
            Assert.True(checker.getCurrentStates(themes)[0].fileSize > 0);

            // as LectionsViewerForm shows a downloaded lection
            AsdFile lection = new AsdFile("lection1.asd", false);
            lection.prepareHtmlForTheme(themes[0]);
            lection.close();
            string html = File.ReadAllText(Path.Combine(FileUtils.getCachesDir(), "index.htm"));
            Assert.Contains("Тема 1. Общие положения", html);
            Assert.Contains("src=\"image001.png\"", html);
            Assert.DoesNotContain("1.files/", html);
            Assert.True(File.Exists(Path.Combine(FileUtils.getCachesDir(), "image001.png")));
            Assert.True(File.Exists(Path.Combine(FileUtils.getCachesDir(), "question.png")));

            checker.deleteLection(themes[0]);
            waitUpdated();
            Assert.False(checker.themeFileExists(themes[0]));
        }

        [Fact]
        public void lectionIsOutdatedWhenTheServerDateIsLaterAndKeptWhenItsUpdateFails()
        {
            checker.downloadLection(themes[1]);
            waitUpdated();
            Assert.Equal(LectionsChecker.ACTUAL, states()[1]);
            long size = checker.getCurrentStates(themes)[1].fileSize;

            // The server's lection list is kept as JSON under SERVER_LECTIONS, keyed by theme id.
            // A later server date than the local file makes the state outdated while the file
            // stays.
            JObject server = JObject.Parse(Helpers.getSavedString(Constants.SERVER_LECTIONS, "{}"));
            server["2"]["date"] = "2099-01-01 00:00:00";
            Helpers.saveString(Constants.SERVER_LECTIONS, server.ToString());
            Assert.Equal(LectionsChecker.EXISTS_BUT_OUTDATED, states()[1]);
            Assert.True(checker.themeFileExists(themes[1]));

            // A broken link makes the new download fail. The old file keeps its size and the
            // outdated state.
            server["2"]["https_link"] = (string)server["2"]["https_link"] + ".missing";
            Helpers.saveString(Constants.SERVER_LECTIONS, server.ToString());
            checker.downloadLection(themes[1]);
            waitUpdated();
            Assert.Equal(LectionsChecker.EXISTS_BUT_OUTDATED, states()[1]);
            Assert.Equal(size, checker.getCurrentStates(themes)[1].fileSize);

            // a theme missing from the server list is not downloaded, but the form still hears back
            checker.downloadLection(new Theme(9, ""));
            waitUpdated();
        }
    }
}
