/*
 * Shows the result of the current training question after an answer: a green notice when it was
 * right, otherwise every right answer and, for a registered user, a teacher's explanation fetched
 * from the server. The form reads the question from trial and is its own API listener for the
 * explanation request. On closing it hands control back to trialForm so the training can go on.
 * Both trial and trialForm must be set before the form is shown.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Lorlevex
{
    /// <summary>
    /// Итог ответа в тренировке: верно или правильный ответ, для ученика - пояснение преподавателя.
    /// </summary>
    public class AnswerStatusForm : BaseForm, LorlevexApi.ApiListener
    {
        internal Trial trial;
        internal TrialForm trialForm;

        private System.ComponentModel.IContainer components = null;
        private Label labelStatus;
        private Label labelComment;
        private Button buttonNext;

        public AnswerStatusForm()
        {
            InitializeComponent();
            this.Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
        }

        private void AnswerStatusForm_Load(object sender, EventArgs e)
        {
            Question question = trial.currentQuestion();
            if (question.state == Question.ANSWERED_CORRECT)
            {
                labelStatus.Text = "Правильно!";
                labelStatus.ForeColor = Color.FromArgb(43, 103, 17);
                return;
            }
            string rightAnswers = "";
            // Every answer flagged as right goes on its own line, so a question with two right
            // answers lists both.
            foreach (Answer answer in question.answers)
            {
                if (answer.isRight)
                {
                    rightAnswers += "\n" + answer.answerText;
                }
            }
            labelStatus.Text = "Неправильно. Правильный ответ:" + rightAnswers;
            labelStatus.ForeColor = Color.FromArgb(192, 48, 48);
            if (deps.authManager.isRegistered())
            {
                // код задачи такой же, как в вопросе преподавателю
                string answerCode = trial.mFile.asdFileVersion + "-" +
                    $"{question.themeNumber}-" +
                    $"{question.questionNumber}-" +
                    $"{question.selectedAnswer}";
                // The code joins file version, theme, question and chosen answer with dashes; for
                // example, version 7, theme 3, question 12 and answer 2 give 7-3-12-2. The tag is
                // 0 because this is the form's only request.
                deps.lorlevexApi.getExtendedComment(0, answerCode, this);
            }
        }

        public void success(int tag, JObject response)
        {
            string comment = (string)response["data"]["comment"];
            // The reply can arrive after the form has closed, so a disposed form is left alone; an
            // empty comment leaves the label blank.
            if (!IsDisposed && !String.IsNullOrEmpty(comment))
            {
                labelComment.Text = comment;
            }
        }

        public void fail(int tag, int errorCode)
        {
            // без пояснения форма показывает только правильный ответ
        }

        private void buttonNext_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void AnswerStatusForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // продолжение - в цикле сообщений окна тренировки: его закрытие внутри цикла этого окна теряется
            trialForm.BeginInvoke(new Action(trialForm.checkTrialCompleted));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.labelStatus = new Label();
            this.labelComment = new Label();
            this.buttonNext = new Button();
            this.SuspendLayout();
            // 
            // labelStatus
            // 
            this.labelStatus.Font = new Font("Arial", 11.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
            this.labelStatus.Location = new Point(12, 9);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new Size(460, 60);
            this.labelStatus.TabIndex = 0;
            // 
            // labelComment
            // 
            this.labelComment.Font = new Font("Arial", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.labelComment.Location = new Point(12, 72);
            this.labelComment.Name = "labelComment";
            this.labelComment.Size = new Size(460, 60);
            this.labelComment.TabIndex = 1;
            // 
            // buttonNext
            // 
            this.buttonNext.Location = new Point(197, 138);
            this.buttonNext.Name = "buttonNext";
            this.buttonNext.Size = new Size(90, 25);
            this.buttonNext.TabIndex = 2;
            this.buttonNext.Text = "Далее";
            this.buttonNext.UseVisualStyleBackColor = true;
            this.buttonNext.Click += new EventHandler(this.buttonNext_Click);
            // 
            // AnswerStatusForm
            // 
            this.AcceptButton = this.buttonNext;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(484, 172);
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.labelComment);
            this.Controls.Add(this.buttonNext);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AnswerStatusForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "Ответ";
            this.FormClosed += new FormClosedEventHandler(this.AnswerStatusForm_FormClosed);
            this.Load += new EventHandler(this.AnswerStatusForm_Load);
            this.ResumeLayout(false);
        }
    }
}
