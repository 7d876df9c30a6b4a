/*
 * Collects the ids of wrongly answered questions, reading exam results from newest to oldest.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace Lorlevex
{
    public class MistakesManager
    {
        //id вида <тема>_<вопрос> неверных ответов, с последнего зачёта; n = -1 - все
        public List<string> getLastNMistakes(int n, JArray results)
        {
            List<string> ids = new List<string>();
            for (int i = results.Count - 1; i >= 0; i--)
            {
                foreach (JObject answer in (JArray)results[i]["answers"])
                {
                    string id = answer["theme_id"] + "_" + answer["question_id"];
                    // Each theme_question id is kept once, so a question failed in three exams
                    // takes one place.
                    if ((short)answer["state"] == Question.ANSWERED_WRONG && !ids.Contains(id))
                    {
                        ids.Add(id);
                    }
                    // The count is checked after each answer: with n = 2 the walk stops at the
                    // second distinct mistake, and n = -1 never matches, so every mistake is
                    // returned.
                    if (ids.Count == n)
                    {
                        return ids;
                    }
                }
            }
            return ids;
        }
    }
}
