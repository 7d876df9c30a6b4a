/*
 * Shows the program name with a three-part assembly version and the list of installed course
 * packages, both filled in on Load from the assembly and the data manager; the close button only
 * closes the dialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Lorlevex
{
    /// <summary>
    /// Название и версия программы, установленные пакеты курса.
    /// </summary>
    public class AboutForm : BaseForm
    {
        private System.ComponentModel.IContainer components = null;
        private Label labelName;
        private Label labelFiles;
        private Button buttonClose;

        public AboutForm()
        {
            InitializeComponent();
            this.Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
        }

        private void AboutForm_Load(object sender, EventArgs e)
        {
            labelName.Text = "Lorlevex, версия " + typeof(AboutForm).Assembly.GetName().Version.ToString(3);
            labelFiles.Text = "Материалы курса:\n" + deps.dataManager.getAsdFilesInfo();
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            Close();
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
            this.labelName = new Label();
            this.labelFiles = new Label();
            this.buttonClose = new Button();
            this.SuspendLayout();
            // 
            // labelName
            // 
            this.labelName.Font = new Font("Arial", 11.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
            this.labelName.Location = new Point(12, 12);
            this.labelName.Name = "labelName";
            this.labelName.Size = new Size(340, 24);
            this.labelName.TabIndex = 0;
            // 
            // labelFiles
            // 
            this.labelFiles.Location = new Point(12, 44);
            this.labelFiles.Name = "labelFiles";
            this.labelFiles.Size = new Size(340, 90);
            this.labelFiles.TabIndex = 1;
            // 
            // buttonClose
            // 
            this.buttonClose.Location = new Point(137, 140);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new Size(90, 25);
            this.buttonClose.TabIndex = 2;
            this.buttonClose.Text = "Закрыть";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new EventHandler(this.buttonClose_Click);
            // 
            // AboutForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(364, 176);
            this.Controls.Add(this.labelName);
            this.Controls.Add(this.labelFiles);
            this.Controls.Add(this.buttonClose);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "О программе";
            this.Load += new EventHandler(this.AboutForm_Load);
            this.ResumeLayout(false);
        }
    }
}
