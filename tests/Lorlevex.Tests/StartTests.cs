/*
 * Covers the first start and the handling of course packages. This includes downloading the course
 * from the server, reading packages from the packages folder, choosing a package by version and
 * replacing packages after a download. It also checks the marks a package sets on questions and
 * exams. TestEnvironment.writePackage builds each package from the sample course with the given
 * version and date. One test opens MainMenuForm to check when its lections button appears.
 */
using Newtonsoft.Json.Linq;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Lorlevex.Tests
{
    [Collection("stand-in")]
    public class StartTests
    {
        public StartTests()
        {
            TestEnvironment.freshHome();
        }

        [Fact]
        public void firstStartDownloadsAndReadsTheCourse()
        {
            DataManager dataManager = new DataManager();
            // With an empty data folder there is no package, so the app data must be downloaded.
            Assert.True(dataManager.needDownloadAppData());

            ApiAnswer answer = new ApiAnswer();
            AppDependencies.instance.lorlevexApi.checkUpdates(Constants.TAG_CHECK_UPDATES, answer);
            JObject update = answer.waitSuccess();
            // The update reply gives the link and version. The file is saved as tmp.asd, and
            // prepareDownloadedFile turns it into the versioned package before readDatFiles loads
            // it.
            new WebClient().DownloadFile((string)update["link"], Path.Combine(FileUtils.getAsdFilesDirectory(), "tmp.asd"));
            FileUtils.prepareDownloadedFile((string)update["version"]);
            dataManager.readDatFiles(true);

            Assert.False(dataManager.needDownloadAppData());
            AsdFile file = dataManager.getLastVersionFile();
            Assert.Equal("1.0.0", file.asdFileVersion);
            Assert.Equal("2026-12-01 10:00:00", file.asdFileDate);
            Assert.Equal(new[] { "1. Общие положения", "2. Дорожные знаки", "3. Дорожная разметка", "4. Итоговая тема" },
                file.getAllThemesNames().Select(t => t.ToString()));
            // The level 3 exam has four questions. A level beyond the last exam gives null.
            Assert.Equal(4, file.loadExamForLevel(3, false).questions.Count);
            Assert.Null(file.loadExamForLevel(5, false));
        }

        [Fact]
        public void menuHiddenForTheModeChoiceShowsWhenTheCourseIsThere()
        {
            TestEnvironment.writePackage("1.0.0.asd", "1.0.0", "2026-12-01 10:00:00");
            // signed in, so reading the course brings no welcome alert
            TestEnvironment.signIn("ivanov", "qwe123");
            AppDependencies.instance.progressManager.setModeSelected(true);
            // Keeps the form from installing a Windows Forms synchronization context on this
            // thread, which no message loop pumps in this test.
            WindowsFormsSynchronizationContext.AutoInstall = false;
            MainMenuForm menu = new MainMenuForm();

            // as ModeSelectForm after MainMenu_Shown has hidden the menu
            menu.modeSelected(new Form());
            Assert.True(menu.Visible);
            Control lections = menu.Controls.Find("buttonLections", true)[0];
            // The button is shown later, so the loop polls up to 300 times 100 ms, 30 seconds in
            // all.
            for (int i = 0; i < 300 && !lections.Visible; i++)
            {
                Thread.Sleep(100);
            }
            Assert.True(lections.Visible);
            menu.Dispose();
        }

        [Fact]
        public void preparedDownloadReplacesTheSameShortVersionAndForeignFiles()
        {
            string dir = FileUtils.getAsdFilesDirectory();
            TestEnvironment.writePackage("1.0.0.asd", "1.0.0", "2026-12-01 10:00:00");
            TestEnvironment.writePackage("1.1.0.asd", "1.1.0", "2026-12-05 10:00:00");
            File.WriteAllText(Path.Combine(dir, "lection1.asd"), "");
            File.WriteAllText(Path.Combine(dir, "notes.txt"), "");
            TestEnvironment.writePackage("tmp.asd", "1.0.7", "2026-12-10 10:00:00");

            // 1.0.7 shares the short version 1.0 with 1.0.0.asd, which it replaces. 1.1.0.asd
            // stays, while lection1.asd and notes.txt are removed.
            FileUtils.prepareDownloadedFile("1.0.7");

            Assert.Equal(new[] { "1.0.7.asd", "1.1.0.asd" }, Directory.GetFiles(dir).Select(Path.GetFileName).OrderBy(n => n));
        }

        [Fact]
        public void fileWithVersionMatchesTheShortVersionAndInfoListsEveryPackage()
        {
            TestEnvironment.writePackage("1.1.0.asd", "1.1.0", "2026-12-05 10:00:00");
            TestEnvironment.writePackage("1.0.0.asd", "1.0.0", "2026-12-01 10:00:00");
            DataManager dataManager = new DataManager();
            dataManager.readDatFiles(false);

            // The newest package is 1.1.0 by version, even though it was written first.
            Assert.Equal("1.1.0", dataManager.getLastVersionFile().asdFileVersion);
            // 1.1.4 matches 1.1.0 through the short version 1.1. 2.0.0 matches neither package and
            // gets 1.0.0.
            Assert.Equal("1.1.0", dataManager.fileWithVersion("1.1.4").asdFileVersion);
            Assert.Equal("1.0.0", dataManager.fileWithVersion("2.0.0").asdFileVersion);
            // Lists one line per package in ascending version order, each line ending with a
            // newline.
            Assert.Equal("версия 1.0.0 (от 2026-12-01 10:00:00)\nверсия 1.1.0 (от 2026-12-05 10:00:00)\n", dataManager.getAsdFilesInfo());
        }

        [Fact]
        public void packageMarksHardAdditionalStrictAndFinal()
        {
            TestEnvironment.writePackage("1.0.0.asd", "1.0.0", "2026-12-01 10:00:00");
            // Opened with true and asked with true, theme 1's training ends with one additional
            // question after three hard ones. With both set to false, no question is marked
            // additional.
            AsdFile withAdditional = new AsdFile("1.0.0.asd", true);
            Trial training = withAdditional.loadTrainingForTheme(new Theme(1, ""), true);
            Assert.Equal(new[] { true, true, true, false }, training.questions.Select(q => q.isHard));
            Assert.Equal(new[] { false, false, false, true }, training.questions.Select(q => q.isAdditional));
            withAdditional.close();

            AsdFile withoutAdditional = new AsdFile("1.0.0.asd", false);
            Assert.All(withoutAdditional.loadTrainingForTheme(new Theme(1, ""), false).questions, q => Assert.False(q.isAdditional));
            // Only the level 4 exam is strict and the last one.
            Exam exam3 = withoutAdditional.loadExamForLevel(3, false).exam;
            Exam exam4 = withoutAdditional.loadExamForLevel(4, false).exam;
            Assert.False(exam3.strictMode || exam3.isLast);
            Assert.True(exam4.strictMode && exam4.isLast);
            withoutAdditional.close();
        }
    }
}
