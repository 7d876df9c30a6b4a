/*
 * Keeps the student's progress as strings in the key-value store behind Helpers.getSavedString and
 * saveString, parsing ints, bools and JSON arrays on each read, so the object itself holds no
 * state. Levels move forward locally. checkCanUnlockNextLevel raises the current level one theme
 * at a time within the visible trainings, and updateLevels raises the visible lections and
 * trainings when an exam is passed. A finished exam is turned into JSON by createExamJSONObject
 * and appended to the stored list by saveTrialResults. getUnsentResults picks out the entries not
 * yet sent. saveProgressData takes a sync response, overwrites the local levels with it and flags
 * the listed results as sent.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace Lorlevex
{
    /// <summary>
    /// Прогресс ученика: режим, открытые темы, результаты зачётов, блокировки. Всё хранится через Helpers.
    /// </summary>
    public class ProgressManager
    {
        /// <summary>
        /// The default is passed as text and parsed like any stored value. int.Parse throws
        /// FormatException if the stored string is not a whole number.
        /// </summary>
        private static int getInt(string key, int defaultValue)
        {
            return int.Parse(Helpers.getSavedString(key, defaultValue.ToString()));
        }

        /// <summary>
        /// bool.Parse accepts only "true" or "false", in any letter case, and throws on anything
        /// else. saveBool writes exactly those two forms.
        /// </summary>
        private static bool getBool(string key)
        {
            return bool.Parse(Helpers.getSavedString(key, "false"));
        }

        private static void saveBool(string key, bool value)
        {
            Helpers.saveString(key, value ? "true" : "false");
        }

        public bool extendedMode()
        {
            return getBool(Constants.EXTENDED_MODE);
        }

        public void setExtendedMode(bool value)
        {
            saveBool(Constants.EXTENDED_MODE, value);
        }

        public bool modeSelected()
        {
            return getBool(Constants.MODE_SELECTED);
        }

        public void setModeSelected(bool value)
        {
            saveBool(Constants.MODE_SELECTED, value);
        }

        //последняя тема, тренировка которой пройдена по порядку
        public int currentLevel()
        {
            return getInt(Constants.CURRENT_LEVEL, 0);
        }

        /// <summary>
        /// With nothing stored, two lections are visible, so nextLevel starts at 3.
        /// </summary>
        public int visibleLections()
        {
            return getInt(Constants.VISIBLE_LECTIONS, 2);
        }

        public int visibleTrainings()
        {
            return getInt(Constants.VISIBLE_TRAININGS, 2);
        }

        public bool isCompleted()
        {
            return getBool(Constants.IS_COMPLETED);
        }

        //номер следующего зачёта
        public int nextLevel()
        {
            return visibleLections() + 1;
        }

        /// <summary>
        /// Progress moves only in order and only within the open trainings. For example, with
        /// currentLevel 2 and visibleTrainings 4, themeId 3 saves 3, while themeId 4 or 2 changes
        /// nothing.
        /// </summary>
        public void checkCanUnlockNextLevel(int themeId)
        {
            if (themeId == currentLevel() + 1 && themeId <= visibleTrainings())
            {
                Helpers.saveString(Constants.CURRENT_LEVEL, themeId.ToString());
            }
        }

        /// <summary>
        /// The exam opens once every visible training has been passed in order, for example
        /// currentLevel 4 with visibleTrainings 4.
        /// </summary>
        public bool canStartExam()
        {
            return currentLevel() >= visibleTrainings();
        }

        //сданный зачёт N открывает занятие N
        public void updateLevels(Trial trial)
        {
            // Cancelled or not fully passed attempts leave progress unchanged. Math.Max keeps a
            // lower exam from closing what is already open: with visibleLections 5, passing exam 3
            // keeps 5.
            if (trial.isCancelled || trial.getExamResult() != Trial.EXAM_COMPLETED)
            {
                return;
            }
            int level = trial.exam.exam_id;
            Helpers.saveString(Constants.VISIBLE_LECTIONS, Math.Max(visibleLections(), level).ToString());
            Helpers.saveString(Constants.VISIBLE_TRAININGS, Math.Max(visibleTrainings(), level).ToString());
            if (trial.exam.isLast)
            {
                saveBool(Constants.IS_COMPLETED, true);
            }
        }

        public bool isAdditionalQuestionsEnabled()
        {
            return getBool(Constants.USE_ADDITIONAL_QUESTIONS);
        }

        public void setNeedUseAdditionalQuestions(bool value)
        {
            saveBool(Constants.USE_ADDITIONAL_QUESTIONS, value);
        }

        public bool getMaxBlock()
        {
            return getBool(Constants.MAX_BLOCK);
        }

        public string getMaxBlockText()
        {
            return Helpers.getSavedString(Constants.MAX_BLOCK_TEXT, "");
        }

        public void setMaxBlock(bool maxBlock, string text)
        {
            saveBool(Constants.MAX_BLOCK, maxBlock);
            Helpers.saveString(Constants.MAX_BLOCK_TEXT, text);
        }

        public int getUpdateSkipTimesCount()
        {
            return getInt(Constants.SKIP_TIMES, 0);
        }

        public void addUpdateSkipTime()
        {
            // The counter is read, incremented and written back, so it rises by exactly one per
            // call.
            Helpers.saveString(Constants.SKIP_TIMES, (getUpdateSkipTimesCount() + 1).ToString());
        }

        public JArray getAllResults()
        {
            // All results live in one stored JSON array string, with "[]" passed as the default.
            return JArray.Parse(Helpers.getSavedString(Constants.RESULTS, "[]"));
        }

        public JArray saveTrialResults(JObject json)
        {
            // Re-reads the whole array, appends the new result and writes everything back. The
            // full list is returned so it can go straight to getUnsentResults.
            JArray results = getAllResults();
            results.Add(json);
            Helpers.saveString(Constants.RESULTS, results.ToString());
            return results;
        }

        public JArray getUnsentResults(JArray all)
        {
            JArray unsent = new JArray();
            foreach (JObject result in all)
            {
                // A missing or null "sent" value counts as unsent. Each element is cast to
                // JObject, which throws for any other token.
                if (!((bool?)result["sent"] ?? false))
                {
                    unsent.Add(result);
                }
            }
            return unsent;
        }

        public JObject createExamJSONObject(Trial trial)
        {
            JArray answers = new JArray();
            foreach (Question q in trial.questions)
            {
                JObject answer = new JObject();
                answer["theme_id"] = q.themeNumber;
                answer["question_id"] = q.questionNumber;
                answer["answer"] = q.selectedAnswer;
                answer["state"] = q.state;
                answers.Add(answer);
            }
            JObject json = new JObject();
            // A new uuid is made on every call, so two calls for one trial give two distinct
            // results. This uuid is what a sync response lists in "received".
            json["uuid"] = Guid.NewGuid().ToString();
            json["version"] = trial.mFile.asdFileVersion;
            json["exam_id"] = trial.exam.exam_id;
            json["start_date"] = Helpers.dateToString(trial.startDate);
            json["end_date"] = Helpers.dateToString(trial.endDate);
            // A cancelled attempt is stored with the cancelled code whatever getExamResult would
            // say.
            json["result"] = trial.isCancelled ? Trial.EXAM_CANCELLED : trial.getExamResult();
            json["errors"] = trial.getErrorsCount(true);
            json["answers"] = answers;
            return json;
        }

        //ответ синхронизации: уровни с сервера и список принятых результатов
        public void saveProgressData(JObject data)
        {
            // The server's levels replace the local ones outright, even when they are lower. The
            // int and bool casts throw if a key is missing or null.
            Helpers.saveString(Constants.CURRENT_LEVEL, ((int)data["currentLevel"]).ToString());
            Helpers.saveString(Constants.VISIBLE_LECTIONS, ((int)data["visibleLections"]).ToString());
            Helpers.saveString(Constants.VISIBLE_TRAININGS, ((int)data["visibleTrainings"]).ToString());
            saveBool(Constants.IS_COMPLETED, (bool)data["isCompleted"]);

            // Results whose uuid appears in "received" get sent = true. All others keep their
            // current flag, so getUnsentResults still returns them.
            HashSet<string> received = new HashSet<string>(((JArray)data["received"]).ToObject<List<string>>());
            JArray results = getAllResults();
            foreach (JObject result in results)
            {
                if (received.Contains((string)result["uuid"]))
                {
                    result["sent"] = true;
                }
            }
            Helpers.saveString(Constants.RESULTS, results.ToString());
        }
    }
}
