using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace Lorlevex
{
    /// <summary>
    /// Ссылка вида theme - questionsCount, по которой для темы можно получить её вопросы.
    /// </summary>
    public class QuestionRef
    {
        public int theme_id;
        public int questions_count;
        public QuestionRef(int theme_id, int questions_count)
        {
            this.theme_id = theme_id;
            this.questions_count = questions_count;
        }
    }

    /// <summary>
    /// Модель экзаменов - никак не контактирует ни с БД, ни с DataManager
    /// </summary>
    public class Exam
    {
        public readonly int exam_id;
        public readonly int time;
        public readonly int errors;
        public readonly List<QuestionRef> questionRefs;
        public readonly bool strictMode;
        public readonly bool isLast;

        public Exam(int exam_id, bool strictMode, bool isLast, JObject json)
        {
            this.exam_id = exam_id;
            this.strictMode = strictMode;
            this.isLast = isLast;
            // "time" and "errors_count" must be present and integral.
            this.time = (int)json["time"];
            this.errors = (int)json["errors_count"];
            // "questions" is a comma-separated list of theme-count pairs with spaces removed, for
            // example "3-5, 7-2" gives (3,5) and (7,2).
            string[] questionRefStrings = ((string)json["questions"]).Replace(" ", "").Split(',');
            this.questionRefs = new List<QuestionRef>();

            //список ссылок на вопросы
            foreach (string questionRefString in questionRefStrings)
            {
                string[] s = questionRefString.Split('-');
                // An empty string or a pair without '-' throws here (FormatException or
                // IndexOutOfRangeException), so the exam is not built.
                QuestionRef questionRef = new QuestionRef(int.Parse(s[0]), int.Parse(s[1]));
                questionRefs.Add(questionRef);
            }
        }
    }
}
