/*
 * Keeps a log of training actions as one JSON array string in the Helpers store, with "[]" as the
 * default. logUserAction builds an object from its arguments, re-reads the stored array, appends
 * the object and saves the whole array. getUserActions parses the array back.
 */
using Newtonsoft.Json.Linq;
using System;

namespace Lorlevex
{
    /// <summary>
    /// Журнал действий ученика (тренировки), отправляется при синхронизации.
    /// </summary>
    public class UserActionsManager
    {
        public void logUserAction(DateTime start, DateTime end, string type, int themeId, int questionsCount, int correctAnswersCount, int initialQuestionsCount)
        {
            JObject action = new JObject();
            action["type"] = type;
            action["theme_id"] = themeId;
            action["start_date"] = Helpers.dateToString(start);
            action["end_date"] = Helpers.dateToString(end);
            action["questions_count"] = questionsCount;
            action["correct_answers_count"] = correctAnswersCount;
            action["initial_questions_count"] = initialQuestionsCount;
            JArray actions = getUserActions();
            actions.Add(action);
            Helpers.saveString(Constants.USER_ACTIVITY_NEW, actions.ToString());
        }

        public JArray getUserActions()
        {
            return JArray.Parse(Helpers.getSavedString(Constants.USER_ACTIVITY_NEW, "[]"));
        }
    }
}
