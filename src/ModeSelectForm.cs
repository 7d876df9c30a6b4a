/*
 * Asks the user to choose between the standard and the extended mode, stores the choice in the
 * progress manager and hands control back to mainMenu. The form has no control box, so its two
 * buttons are the way a choice is made.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Lorlevex
{
    /// <summary>
    /// Выбор режима при первом запуске: стандартный или расширенный.
    /// </summary>
    public class ModeSelectForm : BaseForm
    {
        public MainMenuForm mainMenu;

        private System.ComponentModel.IContainer components = null;
        private Label label1;
        private Button buttonStandard;
        private Button buttonExtended;

        public ModeSelectForm()
        {
            InitializeComponent();
            this.Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
        }

        private void selectMode(bool extended)
        {
            deps.progressManager.setExtendedMode(extended);
            // The mode is stored before it is marked as chosen, and only then is mainMenu told;
            // mainMenu must be set before the form is shown.
            deps.progressManager.setModeSelected(true);
            mainMenu.modeSelected(this);
        }

        private void buttonStandard_Click(object sender, EventArgs e)
        {
            selectMode(false);
        }

        private void buttonExtended_Click(object sender, EventArgs e)
        {
            selectMode(true);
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
            this.buttonStandard = new Button();
            this.buttonExtended = new Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new Point(12, 12);
            this.label1.Name = "label1";
            this.label1.Size = new Size(300, 40);
            this.label1.TabIndex = 0;
            this.label1.Text = "Выберите режим работы программы";
            this.label1.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // buttonStandard
            // 
            this.buttonStandard.Location = new Point(12, 60);
            this.buttonStandard.Name = "buttonStandard";
            this.buttonStandard.Size = new Size(300, 30);
            this.buttonStandard.TabIndex = 1;
            this.buttonStandard.Text = "Стандартный режим";
            this.buttonStandard.UseVisualStyleBackColor = true;
            this.buttonStandard.Click += new EventHandler(this.buttonStandard_Click);
            // 
            // buttonExtended
            // 
            this.buttonExtended.Location = new Point(12, 96);
            this.buttonExtended.Name = "buttonExtended";
            this.buttonExtended.Size = new Size(300, 30);
            this.buttonExtended.TabIndex = 2;
            this.buttonExtended.Text = "Расширенный режим";
            this.buttonExtended.UseVisualStyleBackColor = true;
            this.buttonExtended.Click += new EventHandler(this.buttonExtended_Click);
            // 
            // ModeSelectForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(324, 140);
            this.ControlBox = false;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.buttonStandard);
            this.Controls.Add(this.buttonExtended);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "ModeSelectForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Выбор режима";
            this.ResumeLayout(false);
        }
    }
}
