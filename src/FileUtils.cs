/*
 * Resolves and creates the program's folders, reads and writes files in them and in the embedded
 * resources, and keeps the folder of ASD data files in order. Data files live in a Lorlevex folder
 * under the user's application data, in its files subfolder; scratch files go in a Lorlevex folder
 * under the system temp path. A data file counts as usable only when its name is three
 * dot-separated numbers plus .asd. After a download, prepareDownloadedFile enforces this by
 * clearing other names and giving tmp.asd its versioned name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Lorlevex
{
    class FileUtils
    {
        /// <summary>
        /// Returns the files subfolder of the data folder, creating both on demand.
        /// Directory.CreateDirectory does nothing when the folder already exists, so every call can
        /// be repeated freely.
        /// </summary>
        public static string getAsdFilesDirectory()
        {
            string dir = Path.Combine(getLorlevexDataDirectory(), "files");
            Directory.CreateDirectory(dir);
            return dir;
        }

        public static string getLorlevexDataDirectory()
        {
            // The data folder sits under the current user's roaming application-data folder.
            string dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Lorlevex");
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// Returns the whole text of config.json in the data folder, or null when that file does
        /// not exist yet; saveConfigString overwrites the same file.
        /// </summary>
        public static string getConfigString()
        {
            string file = Path.Combine(getLorlevexDataDirectory(), "config.json");
            if (File.Exists(file))
            {
                return File.ReadAllText(file);
            }
            return null;
        }

        public static void saveConfigString(string config)
        {
            File.WriteAllText(Path.Combine(getLorlevexDataDirectory(), "config.json"), config);
        }

        public static string readStringFromAssets(string name)
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            // Embedded resources are looked up by this prefix plus the given name. An unknown name
            // yields a null stream, and the StreamReader constructor then throws.
            string resource = "Lorlevex.Resources." + name;
            using (Stream stream = assembly.GetManifestResourceStream(resource)) 
            using (StreamReader reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }

        public static byte[] readBytesFromAssets(string name)
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            string resource = "Lorlevex.Resources." + name;
            using (Stream stream = assembly.GetManifestResourceStream(resource))
            {
                byte[] buffer = new byte[stream.Length];
                stream.Read(buffer, 0, buffer.Length);
                return buffer;
            }
        }

        public static void copyISToFile(MemoryStream ins, string path)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // FileMode.CreateNew makes this throw when the target file already exists, so callers
            // must clear the path first; the parent folder is created just above.
            using (FileStream fos = new FileStream(path, FileMode.CreateNew, FileAccess.Write))
            {
                ins.WriteTo(fos);
            }
        }

        public static void writeStringToCacheDir(string str, string name)
        {
            string path = Path.Combine(getCachesDir(), name);
            File.Delete(path); //на всякий случай
            File.WriteAllText(path, str);
        }

        public static void writeFileToCache(string name, byte[] contents)
        {
            string path = Path.Combine(getCachesDir(), name);
            File.Delete(path); //на всякий случай
            File.WriteAllBytes(path, contents);
        }

        public static string GetFileUri(string path)
        {
            return new Uri(path).AbsoluteUri;
        }

        //выделяет временную папку, гарантированно существующую
        public static string getCachesDir()
        {
            string path = Path.Combine(Path.GetTempPath(), "Lorlevex");
            Directory.CreateDirectory(path);
            return path;
        }

        //почистить кеш
        public static void deleteFilesInCacheDirectory()
        {
            clearDirectory(getCachesDir());
        }

        /// <summary>
        /// Empties a folder depth-first: its files first, then each subfolder recursively, removing
        /// a subfolder only once it is empty. The folder passed in is itself kept, so getCachesDir
        /// keeps pointing at an existing folder.
        /// </summary>
        private static void clearDirectory(string path)
        {
            //убиваем все файлы в директории
            foreach (string filePath in Directory.GetFiles(path))
            {
                File.Delete(filePath);
            }

            //рекурсивно убиваем всех детей
            foreach (string subDir in Directory.GetDirectories(path))
            {
                clearDirectory(subDir);
                if (Directory.GetFileSystemEntries(subDir).Length == 0)
                {
                    Directory.Delete(subDir);
                }
            }
        }

        /// <summary>
        /// Matches names such as 1.2.3.asd or 10.0.125.asd, each part one to three digits; tmp.asd
        /// and lection7.asd do not match.
        /// </summary>
        private static readonly string ASD_REGEX = @"^\d{1,3}\.\d{1,3}\.\d{1,3}\.asd$";

        /// <summary>
        /// Получить список файлов, в которых возможно содержат данные: то есть файлов формата ASD
        /// </summary>
        public static List<string> getAvailableAsdFiles()
        {
            // Returns bare file names, not full paths, in whatever order the file system lists
            // them; DataManager sorts them later by file date. An empty list means no data file is
            // present yet.
            string[] allFiles = Directory.GetFiles(getAsdFilesDirectory());
            List<string> files = new List<string>();
            foreach (string fullPath in allFiles)
            {
                string fileName = Path.GetFileName(fullPath);
                if (Regex.IsMatch(fileName, ASD_REGEX)) 
                {
                    files.Add(fileName);
                }
            }
            return files;
        }

        public static long getFreeSpace()
        {
            // Free bytes on the drive that holds the application-data folder, which is also where
            // the data files are stored.
            return new DriveInfo(Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData))).AvailableFreeSpace;
        }

        /*
         * вызывается после скачки и дешифровки
         * 
         * удаляем файлы, не подходящие под шаблон
         * удаляем файлы этой версии
         * файл tmp переименовываем в нужное имя
         */
        public static void prepareDownloadedFile(string fullVersion)
        {
            string filesDir = getAsdFilesDirectory();
            string[] allFileNames = Directory.GetFiles(filesDir);

            string version = Helpers.shortVersion(fullVersion);

            // For each file other than tmp.asd: a name off the pattern is deleted, and a name on
            // it is deleted when its version has the same short form as the downloaded version.
            // That version is the name without the trailing .asd, so 1.2.3.asd gives 1.2.3.
            foreach (string filePath in allFileNames)
            {
                string fileName = Path.GetFileName(filePath);
                if (fileName.Equals("tmp.asd"))
                {
                    //файл с временным именем пропускаем, он может содержать скачанную новую версию
                    continue;
                }
                if (!Regex.IsMatch(fileName, ASD_REGEX))
                {
                    //если файл не соответствует шаблону, то удаляем
                    File.Delete(filePath);
                    continue;
                }

                //если версия файла совпадает с версией файла, который мы скачали,
                //то удаляем его, чтобы освободить место под скачанный файл
                if (Helpers.shortVersion(fileName.Substring(0, fileName.LastIndexOf('.'))).Equals(version))
                {
                    File.Delete(filePath);
                }
            }

            //файл с временным именем, ранее назначенным сервисом скачки
            string tmpPath = Path.Combine(filesDir, "tmp.asd");
            // Only if the download left tmp.asd behind is it renamed to the full version, e.g.
            // fullVersion 1.2.3 gives 1.2.3.asd; files with the same short version were removed
            // above.
            if (File.Exists(tmpPath))
            {
                //name - правильное имя для конкретной версии
                string name = Path.Combine(filesDir, fullVersion + ".asd");
                //перемещаем из режима временного имени в правильное имя файла
                File.Move(tmpPath, name);
            }
        }

    }
}
