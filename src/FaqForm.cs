/*
 * Loads the frequently asked questions from the server when the form opens and lists them.
 * Choosing a question shows its answer beside the list, and a button opens the form for asking a
 * teacher. The server reply is kept in faq so each answer can be found by its list position.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Lorlevex
{
    /// <summary>
    /// Частые вопросы с сервера; отсюда же открывается вопрос преподавателю.
    /// </summary>
    public class FaqForm : BaseForm, LorlevexApi.ApiListener
    {
        private JArray faq = new JArray();

        private System.ComponentModel.IContainer components = null;
        private ListBox listBoxQuestions;
        private TextBox textBoxAnswer;
        private Button buttonAsk;

        public FaqForm()
        {
            InitializeComponent();
            this.Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
        }

        private void FaqForm_Load(object sender, EventArgs e)
        {
            deps.lorlevexApi.getFaq(0, this);
        }

        public void success(int tag, JObject response)
        {
            // The reply can come after the form has closed, and its controls must not be touched
            // then.
            if (IsDisposed)
            {
                return;
            }
            // Questions are added in array order, so an item's list box index is also its index in
            // faq.
            faq = (JArray)response["data"];
            foreach (JObject item in faq)
            {
                listBoxQuestions.Items.Add((string)item["question"]);
            }
        }

        public void fail(int tag, int errorCode)
        {
            UIHelpers.showAlert("Ошибка", "Не удалось загрузить список вопросов. Пожалуйста, проверьте подключение к сети Интернет.");
        }

        private void listBoxQuestions_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, which is not a valid index into faq.
            if (listBoxQuestions.SelectedIndex >= 0)
            {
                textBoxAnswer.Text = (string)faq[listBoxQuestions.SelectedIndex]["answer"];
            }
        }

        private void buttonAsk_Click(object sender, EventArgs e)
        {
            ContactWithTeacherForm form = new ContactWithTeacherForm();
            form.ShowDialog();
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
            this.listBoxQuestions = new ListBox();
            this.textBoxAnswer = new TextBox();
            this.buttonAsk = new Button();
            this.SuspendLayout();
            // 
            // listBoxQuestions
            // 
            this.listBoxQuestions.Location = new Point(12, 12);
            this.listBoxQuestions.Name = "listBoxQuestions";
            this.listBoxQuestions.Size = new Size(260, 290);
            this.listBoxQuestions.TabIndex = 0;
            this.listBoxQuestions.SelectedIndexChanged += new EventHandler(this.listBoxQuestions_SelectedIndexChanged);
            // 
            // textBoxAnswer
            // 
            this.textBoxAnswer.Location = new Point(284, 12);
            this.textBoxAnswer.Multiline = true;
            this.textBoxAnswer.Name = "textBoxAnswer";
            this.textBoxAnswer.ReadOnly = true;
            this.textBoxAnswer.ScrollBars = ScrollBars.Vertical;
            this.textBoxAnswer.Size = new Size(300, 290);
            this.textBoxAnswer.TabIndex = 1;
            // 
            // buttonAsk
            // 
            this.buttonAsk.Location = new Point(222, 312);
            this.buttonAsk.Name = "buttonAsk";
            this.buttonAsk.Size = new Size(150, 25);
            this.buttonAsk.TabIndex = 2;
            this.buttonAsk.Text = "Задать свой вопрос";
            this.buttonAsk.UseVisualStyleBackColor = true;
            this.buttonAsk.Click += new EventHandler(this.buttonAsk_Click);
            // 
            // FaqForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(596, 348);
            this.Controls.Add(this.listBoxQuestions);
            this.Controls.Add(this.textBoxAnswer);
            this.Controls.Add(this.buttonAsk);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FaqForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Частые вопросы";
            this.Load += new EventHandler(this.FaqForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
