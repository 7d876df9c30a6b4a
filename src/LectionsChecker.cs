/*
 * Works out, per theme, whether its lection file is missing, outdated or current, and downloads or
 * deletes it. State lives in two saved JSON maps keyed by theme id, plus the lection{id}.asd file
 * itself. SERVER_LECTIONS holds the last server answer, with a date and https_link per theme;
 * LOCAL_LECTIONS holds the date of each downloaded copy. Every download, deletion and server list
 * request ends with listener.statesUpdated(), so a form can lock itself while waiting and reload
 * states from getCurrentStates when called.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Windows.Forms;

namespace Lorlevex
{
    class CheckState
    {
        public Theme theme;
        public short downloadState;
        /// <summary>
        /// File length in bytes, or 0 when the lection file is absent.
        /// </summary>
        public long fileSize;

        public CheckState(short state, long size, Theme t)
        {
            downloadState = state;
            fileSize = size;
            theme = t;
        }
    }

    class LectionsChecker : LorlevexApi.ApiListener
    {
        public interface LectionsCheckerListener
        {
            void statesUpdated();
        }

        /// <summary>
        /// State codes kept in CheckState.downloadState; the forms compare against these fields.
        /// </summary>
        public static short NOT_DOWNLOADED = 0;
        public static short EXISTS_BUT_OUTDATED = 1;
        public static short ACTUAL = 2;
        private readonly LectionsCheckerListener listener;
        public LectionsChecker(LectionsCheckerListener listener)
        {
            this.listener = listener;
        }

        public void downloadLection(Theme t)
        {
            // The server list is the last checkLections response saved by success. With nothing
            // saved it parses as "{}", and an unknown theme notifies without downloading, so the
            // listener leaves its waiting state.
            JObject serverJSON = JObject.Parse(Helpers.getSavedString(Constants.SERVER_LECTIONS, "{}"));
            string serverLectionId = t.theme_id.ToString();
            if (!serverJSON.ContainsKey(serverLectionId))
            {
                notifyStatesUpdated();
                return;
            }
            JObject serverInf = (JObject)serverJSON[serverLectionId];

            string url = (string)serverInf["https_link"];
            // The date is read before the download starts and is stored as the local date only
            // after the download succeeds.
            string date = (string)serverInf["date"];

            string path = filePath(t);
            // The download goes to a side file, so a failed update keeps the old lection.
            string downloadPath = path + ".part";

            WebClient wc = new WebClient();
            wc.DownloadFileCompleted += (sender, e) =>
            {
                wc.Dispose();
                // A failed or cancelled download leaves the local record and file unchanged, so
                // the theme still reads as not downloaded or outdated.
                if (e.Error != null) //при отмене скачивания может возникнуть ошибка
                {
                    //удаляем файл, чтобы не занимал место, хоть он и не отображается в списке
                    if (File.Exists(downloadPath))
                    {
                        File.Delete(downloadPath);
                    }
                }
                else
                {
                    // Overwrites any older copy with the finished download, then drops the side
                    // file.
                    File.Copy(downloadPath, path, true);
                    File.Delete(downloadPath);
                    //успешно скачали файл - записываем дату лекции
                    JObject localJSON = JObject.Parse(Helpers.getSavedString(Constants.LOCAL_LECTIONS, "{}"));
                    JObject localInf = new JObject();
                    localInf["date"] = date;
                    localJSON[serverLectionId] = localInf;
                    // Recording the server date makes getCurrentStates report this theme as
                    // current until a later server list yields a positive date delta.
                    Helpers.saveString(Constants.LOCAL_LECTIONS, localJSON.ToString());
                }

                notifyStatesUpdated();
            };
            wc.DownloadFileAsync(new Uri(url), downloadPath);
        }

        /// <summary>
        /// Removing the record alone is enough for the theme to read as not downloaded; the file is
        /// deleted too to free space. A theme with no record or no file just skips that step, and
        /// the listener is notified either way.
        /// </summary>
        public void deleteLection(Theme t)
        {
            JObject json = JObject.Parse(Helpers.getSavedString(Constants.LOCAL_LECTIONS, "{}"));
            string serverLectionId = t.theme_id.ToString();
            if (json.ContainsKey(serverLectionId))
            {
                json.Remove(serverLectionId);
            }
            Helpers.saveString(Constants.LOCAL_LECTIONS, json.ToString());

            string path = filePath(t);
            if (File.Exists(path))
            {
                File.Delete(path);
            }

            notifyStatesUpdated();
        }

        public void updateLectionsList()
        {
            //запрашиваем список лекций
            AppDependencies.instance.lorlevexApi.checkLections(0, this);
        }

        private string filePath(Theme t)
        {
            // Theme id 7 gives lection7.asd in the data files folder. That name is off the
            // versioned pattern, so getAvailableAsdFiles never treats it as a data file.
            string name = string.Format("lection{0}.asd", t.theme_id);
            return Path.Combine(FileUtils.getAsdFilesDirectory(), name);
        }

        public void success(int tag, JObject response)
        {
            // The whole response replaces the saved server list whatever the tag; a failure keeps
            // the previous list.
            Helpers.saveString(Constants.SERVER_LECTIONS, response.ToString());
            notifyStatesUpdated();
        }

        public void fail(int tag, int errorCode)
        {
            notifyStatesUpdated();
        }

        private void notifyStatesUpdated()
        {
            listener.statesUpdated();
        }

        public List<CheckState> getCurrentStates(List<Theme> themes)
        {
            List<CheckState> states = new List<CheckState>();
            JObject serverJSON = JObject.Parse(Helpers.getSavedString(Constants.SERVER_LECTIONS, "{}"));
            JObject localJSON = JObject.Parse(Helpers.getSavedString(Constants.LOCAL_LECTIONS, "{}"));
            foreach (Theme t in themes)
            {
                string serverLectionId = t.theme_id.ToString();
                JObject serverInf = serverJSON.ContainsKey(serverLectionId) ? (JObject)serverJSON[serverLectionId] : null;
                JObject localInf = localJSON.ContainsKey(serverLectionId) ? (JObject)localJSON[serverLectionId] : null;
                CheckState state = new CheckState(LectionsChecker.NOT_DOWNLOADED, 0, t);

                // A local record alone gives ACTUAL. With a server entry too, a positive delta
                // from Helpers.getDatesDeltaInSeconds(server date, local date) downgrades it to
                // EXISTS_BUT_OUTDATED.
                if (localInf != null)
                {
                    state.downloadState = LectionsChecker.ACTUAL;
                    if (serverInf != null)
                    {
                        DateTime localDate = Helpers.dateFromString((string)localInf["date"]);
                        if (Helpers.getDatesDeltaInSeconds(Helpers.dateFromString((string)serverInf["date"]), localDate) > 0)
                        {
                            state.downloadState = LectionsChecker.EXISTS_BUT_OUTDATED;
                        }
                    }
                }
                // The file decides last: without it the state is NOT_DOWNLOADED whatever the
                // records say. A file with no local record also stays NOT_DOWNLOADED, though its
                // size is filled in.
                if (File.Exists(filePath(t)))
                {
                    FileInfo fileInfo = new FileInfo(filePath(t));
                    state.fileSize = fileInfo.Length;
                }
                else
                {
                    state.downloadState = NOT_DOWNLOADED;
                }
                states.Add(state);
            }
            return states;
        }

        public bool themeFileExists(Theme t)
        {
            List<Theme> themes = new List<Theme>();
            themes.Add(t);
            // True for outdated or current themes, which both need a local record and the file.
            return getCurrentStates(themes)[0].downloadState != NOT_DOWNLOADED;
        }
    }
}
