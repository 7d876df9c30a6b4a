/*
 * Holds one quiz question and its answer options, and records the student's choice on it. The JSON
 * constructor reads theme_id, question_id, text and an answers array of text and is_right pairs.
 * processAnswerWithIndex stores the chosen index, flags that Answer and sets state to correct or
 * wrong. createCopy returns a new instance with the same content and fresh Answer objects, none of
 * them selected.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace Lorlevex
{
    public class Answer
    {
        public string answerText;
        public bool isRight;
        public bool selectedByUser;

        public Answer(string answerText, bool isRight)
        {
            this.answerText = answerText;
            this.isRight = isRight;
        }
    }

    public class Question
    {
        public static readonly short NOT_ANSWERED = 0;
        public static readonly short ANSWERED_CORRECT = 1;
        public static readonly short ANSWERED_WRONG = 2;

        public int themeNumber;
        public int questionNumber;
        public string questionText;
        public List<Answer> answers = new List<Answer>();
        public bool isHard;
        public bool isAdditional;
        /// <summary>
        /// state holds one of the three constants above. A selectedAnswer of -1 means no choice has
        /// been made yet.
        /// </summary>
        public short state = NOT_ANSWERED;
        public int selectedAnswer = -1;

        private Question()
        {
        }

        public Question(JObject json)
        {
            themeNumber = (int)json["theme_id"];
            questionNumber = (int)json["question_id"];
            questionText = (string)json["text"];
            foreach (JObject answerJson in (JArray)json["answers"])
            {
                answers.Add(new Answer((string)answerJson["text"], (bool)answerJson["is_right"]));
            }
        }

        /// <summary>
        /// An index outside answers throws ArgumentOutOfRangeException. selectedByUser is only ever
        /// set here and never cleared.
        /// </summary>
        public void processAnswerWithIndex(int index)
        {
            selectedAnswer = index;
            answers[index].selectedByUser = true;
            state = answers[index].isRight ? ANSWERED_CORRECT : ANSWERED_WRONG;
        }

        //копия без ответа пользователя
        public Question createCopy()
        {
            Question copy = new Question();
            copy.themeNumber = themeNumber;
            copy.questionNumber = questionNumber;
            copy.questionText = questionText;
            copy.isHard = isHard;
            copy.isAdditional = isAdditional;
            foreach (Answer a in answers)
            {
                copy.answers.Add(new Answer(a.answerText, a.isRight));
            }
            return copy;
        }
    }
}
