/*
 * Dialog that sends a question to the teacher through LorlevexApi.askQuestion and reports the
 * server's answer in an alert. Registered users see only the text box. Unregistered users must
 * also give an email, which is checked before sending. When currentTrial is set, a code naming the
 * current question and the chosen answer goes with the request.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Drawing;
using System.Net.Mail;
using System.Windows.Forms;
using static Lorlevex.LorlevexApi;

namespace Lorlevex
{
    public class ContactWithTeacherForm : BaseForm, LorlevexApi.ApiListener
    {
		/// <summary>
		/// Set by the opener before showing; it decides the label text and whether a question code
		/// is built.
		/// </summary>
		internal Trial currentTrial;
		bool isRegistered;

		private System.ComponentModel.IContainer components = null;
		private TextBox textBoxQuestion;
		private Button buttonSend;
		private TextBox textBoxEmail;
		private Label label1;
		private Label label2;

		public ContactWithTeacherForm()
		{
			InitializeComponent();
			this.Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
		}

		private void ContactWithTeacherForm_Load(object sender, EventArgs e)
		{
			// Read once on load, so the email field is shown or hidden for the whole life of the
			// dialog.
			isRegistered = deps.authManager.getCurrentToken().isRegistered;
			if (isRegistered)
			{
				label2.Visible = false;
				textBoxEmail.Visible = false;
			}
			if (currentTrial == null)
			{
				label1.Text = "Ваш вопрос";
			}
			else
			{
				label1.Text = "Ваш вопрос об этой задаче";
			}
			label2.Text = "Ваш email";
		}
		/// <summary>
		/// Any failure, whether network, parsing or a server code, gives the same message and
		/// closes the dialog.
		/// </summary>
		public void fail(int tag, int errorCode)
		{
			UIHelpers.showAlert("Ошибка", "Пожалуйста, попробуйте ещё раз или повторите запрос позднее");
			Close();
		}

		public void success(int tag, JObject response)
		{
			// Expects data.title and data.message in the reply and shows them as they are.
			string title = (string)response["data"]["title"];
			string message = (string)response["data"]["message"];
			UIHelpers.showAlert(title, message);
			Close();
		}

		private void buttonSend_Click(object sender, EventArgs e)
		{
			var text = textBoxQuestion.Text.Trim();
			// Trimmed text shorter than 10 characters is rejected before any request is made.
			if (text.Length < 10)
			{
				MessageBox.Show("В вопросе должно быть более 10 символов", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			var questionCode = "";
			if (currentTrial != null)
			{
				var question = currentTrial.currentQuestion();
				// For example, version "1.2", theme 3, question 12 and selected answer 2 give
				// "1.2-3-12-2". askQuestion sends this code only for registered users.
				questionCode = currentTrial.mFile.asdFileVersion + "-" +
					$"{question.themeNumber}-" +
					$"{question.questionNumber}-" +
					$"{question.selectedAnswer}";
			}

			var email = "";
			if (!isRegistered)
			{
				email = textBoxEmail.Text.Trim();
				if (!isValidEmail(email))
				{
					MessageBox.Show("Введите корректный email", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}
			}
			// Tag 1 is echoed back to success or fail on this form.
			deps.lorlevexApi.askQuestion(1, questionCode, text, email, this);
		}

		private bool isValidEmail(string email)
		{
			try
			{
				var address = new MailAddress(email);
				return address.Address == email;
			}
			catch
			{
				return false;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Fixed-size layout: the form's minimum and maximum sizes match, and the event handlers
		/// are attached here.
		/// </summary>
		private void InitializeComponent()
		{
			this.textBoxQuestion = new TextBox();
			this.buttonSend = new Button();
			this.textBoxEmail = new TextBox();
			this.label1 = new Label();
			this.label2 = new Label();
			this.SuspendLayout();
			// 
			// textBoxQuestion
			// 
			this.textBoxQuestion.ForeColor = Color.Gray;
			this.textBoxQuestion.Location = new Point(12, 29);
			this.textBoxQuestion.MaximumSize = new Size(449, 161);
			this.textBoxQuestion.MinimumSize = new Size(449, 161);
			this.textBoxQuestion.Multiline = true;
			this.textBoxQuestion.Name = "textBoxQuestion";
			this.textBoxQuestion.Size = new Size(449, 161);
			this.textBoxQuestion.TabIndex = 1;
			// 
			// buttonSend
			// 
			this.buttonSend.Location = new Point(200, 265);
			this.buttonSend.Name = "buttonSend";
			this.buttonSend.Size = new Size(75, 23);
			this.buttonSend.TabIndex = 2;
			this.buttonSend.Text = "Отправить";
			this.buttonSend.UseVisualStyleBackColor = true;
			this.buttonSend.Click += new EventHandler(this.buttonSend_Click);
			// 
			// textBoxEmail
			// 
			this.textBoxEmail.ForeColor = Color.Gray;
			this.textBoxEmail.Location = new Point(11, 224);
			this.textBoxEmail.Name = "textBoxEmail";
			this.textBoxEmail.Size = new Size(449, 20);
			this.textBoxEmail.TabIndex = 3;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new Point(13, 13);
			this.label1.Name = "label1";
			this.label1.Size = new Size(35, 13);
			this.label1.TabIndex = 4;
			this.label1.Text = "label1";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new Point(12, 208);
			this.label2.Name = "label2";
			this.label2.Size = new Size(35, 13);
			this.label2.TabIndex = 5;
			this.label2.Text = "label2";
			// 
			// ContactWithTeacherForm
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(473, 295);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.textBoxEmail);
			this.Controls.Add(this.buttonSend);
			this.Controls.Add(this.textBoxQuestion);
			this.MaximizeBox = false;
			this.MaximumSize = new Size(489, 334);
			this.MinimizeBox = false;
			this.MinimumSize = new Size(489, 334);
			this.Name = "ContactWithTeacherForm";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Задать вопрос";
			this.Load += new EventHandler(this.ContactWithTeacherForm_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
