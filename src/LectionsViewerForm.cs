/*
 * Shows the lecture of the selected theme in an embedded browser. The form builds the theme's HTML
 * from a separate lecture package when one is present, or else from the latest course package, and
 * then opens the cached index.htm in both cases. selectedTheme must be set before the form loads.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Lorlevex
{
    /// <summary>
    /// Лекция темы: из скачанного пакета лекции, если он есть, иначе из пакета курса.
    /// </summary>
    public class LectionsViewerForm : BaseForm
    {
        public Theme selectedTheme;

        private System.ComponentModel.IContainer components = null;
        private WebBrowser webBrowser1;

        public LectionsViewerForm()
        {
            InitializeComponent();
            this.Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
        }

        private void LectionsViewerForm_Load(object sender, EventArgs e)
        {
            Text = selectedTheme.ToString();
            if (new LectionsChecker(null).themeFileExists(selectedTheme))
            {
                // A separate package is named by theme id, for example lection4.asd for theme 4,
                // and it is closed once its HTML is prepared.
                AsdFile lectionFile = new AsdFile("lection" + selectedTheme.theme_id + ".asd", false);
                lectionFile.prepareHtmlForTheme(selectedTheme);
                lectionFile.close();
            }
            else
            {
                deps.dataManager.getLastVersionFile().prepareHtmlForTheme(selectedTheme);
            }
            webBrowser1.Navigate(Path.Combine(FileUtils.getCachesDir(), "index.htm"));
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
            this.webBrowser1 = new WebBrowser();
            this.SuspendLayout();
            // 
            // webBrowser1
            // 
            this.webBrowser1.Dock = DockStyle.Fill;
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.TabIndex = 0;
            // 
            // LectionsViewerForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(800, 600);
            this.Controls.Add(this.webBrowser1);
            this.Name = "LectionsViewerForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Лекция";
            this.Load += new EventHandler(this.LectionsViewerForm_Load);
            this.ResumeLayout(false);
        }
    }
}
