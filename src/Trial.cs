/*
 * Holds one quiz session, either a training run tied to a theme or an exam, over its own copy of
 * the question list. Answered, correct and error counts are all worked out from each question's
 * state or selected answers at call time. In training, a question answered other than correctly is
 * copied to the end of the list so it comes up again. The exam result compares the error count,
 * with skipped questions counted, against the exam's allowed errors. Question images are loaded by
 * name from the zip of the data file.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Lorlevex
{
    public class Trial
    {
        public List<Question> questions;
        /// <summary>
        /// Index of the current question. It starts at 0, and only searchNextQuestion changes it.
        /// </summary>
        int currentQuestionNumber;
        public readonly Theme trainingTheme;
        public readonly Exam exam;
        public DateTime startDate;
        public DateTime endDate;
        public bool isCancelled;
        /// <summary>
        /// This count is fixed in the constructor, so it leaves out any repeats that training
        /// appends later.
        /// </summary>
        public readonly int initialQuestionsCount;
        public AsdFile mFile;

        /// <summary>
        /// Result codes returned by getExamResult.
        /// </summary>
        public static readonly short EXAM_CANCELLED = 1;
        public static readonly short EXAM_COMPLETED = 2;
        public static readonly short EXAM_PARTIALLY_COMPLETED = 3;
        public static readonly short EXAM_FAILED = 4;

        public Trial(List<Question> q, Theme t, AsdFile file)
        {
            // The list is copied so that repeats appended during training never change the
            // caller's list.
            questions = new List<Question>(q);
            initialQuestionsCount = questions.Count;
            trainingTheme = t;
            exam = null;
            mFile = file;
        }

        public Trial(List<Question> q, Exam e, AsdFile file)
        {
            questions = new List<Question>(q);
            initialQuestionsCount = questions.Count;
            exam = e;
            trainingTheme = null;
            mFile = file;
        }

        public Question currentQuestion()
        {
            return questions[currentQuestionNumber];
        }

        /// <summary>
        /// Gives a 1-based position equal to the answered count plus one, capped at the list size.
        /// For example, with 5 questions and 2 answered it returns 3, and with all 5 answered it
        /// returns 5, not 6.
        /// </summary>
        public int getCurrentQuestionNumber()
        {
            int pos = answeredQuestionsCount() + 1;
            if (pos > questions.Count)
            {
                pos = questions.Count;
            }
            return pos;
        }

        public int answeredQuestionsCount()
        {
            int result = 0;
            foreach (Question q in questions)
            {
                if (q.state != Question.NOT_ANSWERED)
                {
                    result++;
                }
            }
            return result;
        }

        /// <summary>
        /// Counts every answer that is both right and selected, so a question with several right
        /// answers can add more than one.
        /// </summary>
        public int correctAnswersCount()
        {
            int result = 0;

            foreach (Question q in questions)
            {
                foreach (Answer a in q.answers)
                {
                    if (a.isRight && a.selectedByUser)
                    {
                        result++;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// This is also true when nothing is answered and the trial is not cancelled, because 0
        /// errors equals 0 answered. Three answered questions that are all wrong also give true.
        /// </summary>
        public bool isDefect()
        {
            int answeredCount = answeredQuestionsCount();
            int errors = getErrorsCount(false);
            return (this.isCancelled && errors == 0) || errors == answeredCount;
        }

        public bool isCompleted()
        {
            return answeredQuestionsCount() == questions.Count;
        }

        public int getErrorsCount(bool markSkippedAsErrors)
        {
            int result = 0;
            foreach (Question q in questions)
            {
                if (q.state == Question.ANSWERED_WRONG)
                {
                    result++;
                }
                if (q.state == Question.NOT_ANSWERED && markSkippedAsErrors == true)
                {
                    result++;
                }
            }
            return result;
        }

        /// <summary>
        /// Example with exam.errors at 2: 1 error gives COMPLETED, 2 errors give
        /// PARTIALLY_COMPLETED in non-strict mode and FAILED in strict mode, and 3 errors give
        /// FAILED. A training trial has no exam, so it always returns FAILED.
        /// </summary>
        public int getExamResult()
        {
            if (this.exam == null)
            {
                return EXAM_FAILED;
            }

            int e = getErrorsCount(true);
            if (e < this.exam.errors)
            {
                return EXAM_COMPLETED;
            }
            else if (e == this.exam.errors && this.exam.strictMode == false)
            {
                return EXAM_PARTIALLY_COMPLETED;
            }
            else
            {
                return EXAM_FAILED;
            }
        }

        /// <summary>
        /// Searches forward from the question after the current one and then wraps around from the
        /// start, never picking the current question. If every other question is answered, the
        /// index stays where it is.
        /// </summary>
        public void searchNextQuestion()
        {
            for (int i = currentQuestionNumber + 1; i < questions.Count; i++)
            {
                if (questions[i].state == Question.NOT_ANSWERED)
                {
                    currentQuestionNumber = i;
                    return;
                }
            }
            for (int i = 0; i < currentQuestionNumber; i++)
            {
                if (questions[i].state == Question.NOT_ANSWERED)
                {
                    currentQuestionNumber = i;
                    return;
                }
            }
        }

        /// <summary>
        /// A repeat is appended only in training, so an exam's list never grows.
        /// </summary>
        public void processAnswerWithIndex(int index)
        {
            currentQuestion().processAnswerWithIndex(index);
            if (this.trainingTheme != null && currentQuestion().state != Question.ANSWERED_CORRECT)
            {
                addCurrentQuestionAgain();
            }
        }

        private void addCurrentQuestionAgain()
        {
            Question copyQuestion = currentQuestion().createCopy();
            this.questions.Add(copyQuestion);
        }

        public Bitmap imageForQuestion(Question q)
        {
            var themeNumber = q.themeNumber;
            var questionNumber = q.questionNumber;

            // The image name is built from the theme and question numbers, so theme 3 question 12
            // looks for "3_12.jpg".
            string questionImageFileName = themeNumber.ToString() + "_" + questionNumber.ToString() + ".jpg";

            return mFile.getImageFromZip(questionImageFileName);
        }
    }
}
