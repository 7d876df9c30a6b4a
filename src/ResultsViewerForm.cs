/*
 * Shows one stored exam result; the caller sets resultJson, and optionally checkDuties, before
 * showing the form. On Load the title is built from exam_id and the result code. The course file
 * of the result's own version then prepares a page for it, and the browser opens index.htm from
 * the caches directory. After the form appears, checkDuties adds an alert with the duty warning.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Lorlevex
{
    /// <summary>
    /// Страница результата зачёта из пакета той версии, по которой он сдавался.
    /// </summary>
    public class ResultsViewerForm : BaseForm
    {
        public JObject resultJson;
        public bool checkDuties;

        private System.ComponentModel.IContainer components = null;
        private WebBrowser webBrowser1;

        public ResultsViewerForm()
        {
            InitializeComponent();
            this.Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
        }

        /// <summary>
        /// Cancelled, completed and partially completed get their own text. Any other code reads as
        /// not passed.
        /// </summary>
        internal static string resultText(int result)
        {
            if (result == Trial.EXAM_CANCELLED) return "Прерван";
            if (result == Trial.EXAM_COMPLETED) return "Сдан";
            if (result == Trial.EXAM_PARTIALLY_COMPLETED) return "Сдан частично";
            return "Не сдан";
        }

        private void ResultsViewerForm_Load(object sender, EventArgs e)
        {
            Text = "Зачёт № " + resultJson["exam_id"] + ": " + resultText((int)resultJson["result"]);
            // Runs before Navigate, which opens index.htm from the caches directory, and uses the
            // file for the version the exam was taken with.
            deps.dataManager.fileWithVersion((string)resultJson["version"]).prepareHtmlForResult(resultJson);
            webBrowser1.Navigate(Path.Combine(FileUtils.getCachesDir(), "index.htm"));
        }

        private void ResultsViewerForm_Shown(object sender, EventArgs e)
        {
            if (checkDuties)
            {
                UIHelpers.showAlert("Внимание", deps.dutyManager.getDutyWarning());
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
            // ResultsViewerForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(800, 600);
            this.Controls.Add(this.webBrowser1);
            this.Name = "ResultsViewerForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Результат зачёта";
            this.Load += new EventHandler(this.ResultsViewerForm_Load);
            this.Shown += new EventHandler(this.ResultsViewerForm_Shown);
            this.ResumeLayout(false);
        }
    }
}
