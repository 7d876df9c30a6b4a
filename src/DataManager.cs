using System;
using System.Collections.Generic;

namespace Lorlevex
{
    /// <summary>
    /// Класс, управляющий доступом к данным, считанным из внутреннего хранилища.
    /// Их можно будет переделать: например, возможно написание нового класса для чтения данных из базы данных.
    /// В любом случае, те функции, через которые осуществляется доступ, должны сохраниться для поддержки работоспособности всей программы.
    /// </summary>
    public class DataManager
    {
        public bool showStartAlert = false; //устарело
        /// <summary>
        /// After readDatFiles this list is sorted oldest first by asdFileDate; getLastVersionFile
        /// relies on that order.
        /// </summary>
        List<AsdFile> dataFiles = new List<AsdFile>();

        
        //закрываем файлы с данными
        //нужно перед скачкой и активацией новой версии, иначе Access denied (битые dat-файлы после скачки)
        public void closeDatFiles()
        {
            // Files must be closed before a new version is downloaded or activated, or writing to
            // them fails with Access denied.
            foreach (AsdFile dataFile in dataFiles)
            {
                dataFile.close();
            }
        }


        //вызывается после копирования асд файла в локальное хранилище, из ассетов
        //также вызывается после скачки с сервера и дешифровки файла
        public void readDatFiles(bool needReadAdditionalQuestions)
        {
            // The list is rebuilt from scratch from the files currently on disk.
            dataFiles.Clear();
            foreach (string filename in FileUtils.getAvailableAsdFiles())
            {
                AsdFile datFile = new AsdFile(filename, needReadAdditionalQuestions);
                dataFiles.Add(datFile);
            }
            // Ascending date order puts the newest file last.
            dataFiles.Sort((x, y) => x.asdFileDate.CompareTo(y.asdFileDate));
        }

        public AsdFile getLastVersionFile()
        {
            // This throws ArgumentOutOfRangeException when no files were read; needDownloadAppData
            // detects that case.
            return dataFiles[dataFiles.Count - 1];
        }

        //версию вида 1.2.3
        public AsdFile fileWithVersion(string version) 
        {
            // Both sides are reduced with shortVersion, so full versions that shorten to the same
            // value match the same file.
            string shortVersion = Helpers.shortVersion(version);
            foreach (AsdFile contentFile in dataFiles)
            {
                if (Helpers.shortVersion(contentFile.asdFileVersion).Equals(shortVersion))
                {
                    return contentFile;
                }
            }
            // With no match this falls back to the oldest file instead of failing; it still throws
            // if the list is empty.
            return dataFiles[0];
        }

        public string getAsdFilesInfo()
        {
            string info = "";
            foreach (AsdFile datFile in dataFiles)
            {
                info += "версия " + datFile.asdFileVersion + " (от " + datFile.asdFileDate + ")\n";
            }
            return info;
        }

        public bool needDownloadAppData()
        {
            // This checks the directory, not dataFiles, so it can disagree with the loaded list
            // until readDatFiles runs.
            return FileUtils.getAvailableAsdFiles().Count == 0;
        }
    }
}
