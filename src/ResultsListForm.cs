/*
 * Lists stored exam results, newest first. Load walks the saved results array from its end and
 * keeps each object in results in the same order as the rows. A double-click on a row opens a
 * modal viewer for the matching object.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Lorlevex
{
    /// <summary>
    /// Сохранённые результаты зачётов, новые сверху.
    /// </summary>
    public class ResultsListForm : BaseForm
    {
        /// <summary>
        /// A row's Index is its position in this list. That holds because rows are added only in
        /// Load and the list view does not sort.
        /// </summary>
        private List<JObject> results = new List<JObject>();

        private System.ComponentModel.IContainer components = null;
        private ListView listView1;

        public ResultsListForm()
        {
            InitializeComponent();
            this.Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
        }

        private void ResultsListForm_Load(object sender, EventArgs e)
        {
            JArray all = deps.progressManager.getAllResults();
            for (int i = all.Count - 1; i >= 0; i--)
            {
                JObject result = (JObject)all[i];
                results.Add(result);
                // Numbers cast to string give their text. The int cast of result throws if the
                // value is missing.
                listView1.Items.Add(new ListViewItem(new string[] {
                    (string)result["start_date"],
                    (string)result["exam_id"],
                    ResultsViewerForm.resultText((int)result["result"]),
                    (string)result["errors"]
                }));
            }
        }

        private void ListView1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Gives null when the click falls outside any row, so nothing opens.
            ListViewItem item = listView1.GetItemAt(e.X, e.Y);
            if (item == null)
            {
                return;
            }
            ResultsViewerForm viewer = new ResultsViewerForm();
            viewer.resultJson = results[item.Index];
            viewer.ShowDialog();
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
            this.listView1 = new ListView();
            this.SuspendLayout();
            // 
            // listView1
            // 
            this.listView1.Columns.Add("Дата", 150);
            this.listView1.Columns.Add("Зачёт", 60);
            this.listView1.Columns.Add("Результат", 120);
            this.listView1.Columns.Add("Ошибок", 60);
            this.listView1.Dock = DockStyle.Fill;
            this.listView1.FullRowSelect = true;
            this.listView1.MultiSelect = false;
            this.listView1.Name = "listView1";
            this.listView1.TabIndex = 0;
            this.listView1.View = View.Details;
            this.listView1.MouseDoubleClick += new MouseEventHandler(this.ListView1_MouseDoubleClick);
            // 
            // ResultsListForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(420, 360);
            this.Controls.Add(this.listView1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ResultsListForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Результаты занятий";
            this.Load += new EventHandler(this.ResultsListForm_Load);
            this.ResumeLayout(false);
        }
    }
}
