/*
 * Login dialog. The button sends the trimmed login, the password and the machine name to the API's
 * authorize call, with this form as listener. On success the auth manager stores the server's data
 * object, the main form re-reads its data files and the dialog closes. On failure the button is
 * re-enabled, and the error code is mapped to a message shown in an alert.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Lorlevex
{
    /// <summary>
    /// Вход по логину и паролю, присланным автошколой.
    /// </summary>
    public class RegistrationForm : BaseForm, LorlevexApi.ApiListener
    {
        /// <summary>
        /// Must be set before a successful login, because success calls readDataFiles on it.
        /// </summary>
        public MainMenuForm mainForm;

        private System.ComponentModel.IContainer components = null;
        private Label label1;
        private Label label2;
        private TextBox textBoxLogin;
        private TextBox textBoxPassword;
        private Button buttonLogin;

        public RegistrationForm()
        {
            InitializeComponent();
            this.Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
        }

        private void buttonLogin_Click(object sender, EventArgs e)
        {
            // Keeps a second request from starting while one is pending; only fail turns the
            // button back on.
            buttonLogin.Enabled = false;
            // Only the login is trimmed, so spaces typed in the password are kept.
            deps.lorlevexApi.authorize(0, textBoxLogin.Text.Trim(), textBoxPassword.Text, Environment.MachineName, this);
        }

        public void success(int tag, JObject response)
        {
            deps.authManager.saveServerData((JObject)response["data"]);
            mainForm.readDataFiles();
            Close();
        }

        public void fail(int tag, int errorCode)
        {
            buttonLogin.Enabled = true;
            string message;
            switch (errorCode)
            {
                case LorlevexApi.ERROR_CODE_USER_NOT_FOUND:
                    message = "Неверный логин или пароль";
                    break;
                case LorlevexApi.ERROR_CODE_TO_MANY_AUTHORISATIONS:
                    message = "Превышено количество устройств для этой учётной записи. Обратитесь в Вашу автошколу.";
                    break;
                case LorlevexApi.ERROR_CODE_USER_BLOCKED:
                    message = "Ваша учётная запись заблокирована. Обратитесь в Вашу автошколу.";
                    break;
                case LorlevexApi.ERROR_CODE_NO_NETWORK:
                    message = "Пожалуйста, проверьте подключение к сети Интернет";
                    break;
                // Any other code, including ones not listed, gets the generic retry-later message.
                default:
                    message = "Не удалось выполнить вход. Пожалуйста, повторите попытку позднее.";
                    break;
            }
            UIHelpers.showAlert("Ошибка", message);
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
            this.label1 = new Label();
            this.label2 = new Label();
            this.textBoxLogin = new TextBox();
            this.textBoxPassword = new TextBox();
            this.buttonLogin = new Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 12);
            this.label1.Name = "label1";
            this.label1.TabIndex = 0;
            this.label1.Text = "Логин";
            // 
            // textBoxLogin
            // 
            this.textBoxLogin.Location = new Point(12, 30);
            this.textBoxLogin.Name = "textBoxLogin";
            this.textBoxLogin.Size = new Size(260, 20);
            this.textBoxLogin.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(12, 60);
            this.label2.Name = "label2";
            this.label2.TabIndex = 2;
            this.label2.Text = "Пароль";
            // 
            // textBoxPassword
            // 
            this.textBoxPassword.Location = new Point(12, 78);
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.Size = new Size(260, 20);
            this.textBoxPassword.TabIndex = 3;
            this.textBoxPassword.UseSystemPasswordChar = true;
            // 
            // buttonLogin
            // 
            this.buttonLogin.Location = new Point(97, 112);
            this.buttonLogin.Name = "buttonLogin";
            this.buttonLogin.Size = new Size(90, 25);
            this.buttonLogin.TabIndex = 4;
            this.buttonLogin.Text = "Войти";
            this.buttonLogin.UseVisualStyleBackColor = true;
            this.buttonLogin.Click += new EventHandler(this.buttonLogin_Click);
            // 
            // RegistrationForm
            // 
            this.AcceptButton = this.buttonLogin;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(284, 150);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBoxLogin);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textBoxPassword);
            this.Controls.Add(this.buttonLogin);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RegistrationForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Вход на новом устройстве";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
