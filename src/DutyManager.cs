/*
 * Keeps the duty list, where each duty is a theme with a date and a completed flag, as a JSON
 * string in the config, and keeps the server settings as another string. After an exam,
 * checkTrialForDuties adds a duty for each newly failed theme when duties are enabled. A later
 * training on that theme clears the duty through checkCanCompleteDuty if its errors stay within
 * max_errors. getDutyWarning turns the open duties into a message.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace Lorlevex
{
    /// <summary>
    /// Дежурства: темы, которые нужно перетренировать после ошибок на зачёте.
    /// Настройки приходят с сервера: {"enabled": true, "max_errors": 1}.
    /// </summary>
    public class DutyManager
    {
        private JObject getSettings()
        {
            return JObject.Parse(Helpers.getSavedString(Constants.DUTY_SETTINGS, "{}"));
        }

        private int maxErrors()
        {
            // A missing max_errors counts as 0, so without settings only an error-free training
            // clears a duty.
            return (int?)getSettings()["max_errors"] ?? 0;
        }

        public void saveDutySettings(string settings)
        {
            Helpers.saveString(Constants.DUTY_SETTINGS, settings);
        }

        public JArray getDutiesJSON()
        {
            return JArray.Parse(Helpers.getSavedString(Constants.USER_DUTIES, "[]"));
        }

        public List<JObject> getIncompleteDuties()
        {
            List<JObject> duties = new List<JObject>();
            foreach (JObject duty in getDutiesJSON())
            {
                if (!(bool)duty["completed"])
                {
                    duties.Add(duty);
                }
            }
            return duties;
        }

        public void checkTrialForDuties(JArray results, JObject exam)
        {
            // A missing enabled flag counts as off, so no duties are made until the settings turn
            // them on.
            if (!((bool?)getSettings()["enabled"] ?? false))
            {
                return;
            }
            JArray duties = getDutiesJSON();
            // Themes that already have an open duty seed the set, and Add returns false for them.
            // The same check stops a theme with several wrong answers in one exam from getting two
            // duties.
            HashSet<int> openThemes = new HashSet<int>(getIncompleteDuties().ConvertAll(d => (int)d["theme_id"]));
            foreach (JObject answer in (JArray)exam["answers"])
            {
                int themeId = (int)answer["theme_id"];
                if ((short)answer["state"] != Question.ANSWERED_CORRECT && openThemes.Add(themeId))
                {
                    JObject duty = new JObject();
                    duty["theme_id"] = themeId;
                    duty["date"] = Helpers.dateToString(DateTime.Now);
                    duty["completed"] = false;
                    duties.Add(duty);
                }
            }
            Helpers.saveString(Constants.USER_DUTIES, duties.ToString());
        }

        public bool checkCanCompleteDuty(int themeId, int errors)
        {
            // With max_errors 1, a training with 1 error can clear the duty but one with 2 cannot,
            // and then nothing is saved.
            if (errors > maxErrors())
            {
                return false;
            }
            bool completed = false;
            JArray duties = getDutiesJSON();
            foreach (JObject duty in duties)
            {
                if ((int)duty["theme_id"] == themeId && !(bool)duty["completed"])
                {
                    duty["completed"] = true;
                    completed = true;
                }
            }
            Helpers.saveString(Constants.USER_DUTIES, duties.ToString());
            return completed;
        }

        public string getDutyWarning()
        {
            List<JObject> duties = getIncompleteDuties();
            if (duties.Count == 0)
            {
                return "";
            }
            List<string> themes = duties.ConvertAll(d => (string)d["theme_id"]);
            return "Перед следующим зачётом пройдите тренировку по темам: " + string.Join(", ", themes) +
                ". Допустимое количество ошибок в тренировке: " + maxErrors() + ".";
        }
    }
}
