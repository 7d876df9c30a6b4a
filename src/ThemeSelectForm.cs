/*
 * Lets the student pick an open theme from the newest course file. The caller sets trainingMode to
 * choose between trainings, limited by visibleTrainings, and lections, limited by visibleLections.
 * A double-click closes the list and passes the theme to the main menu. It either starts a quiz
 * from that theme's training, with additional questions if enabled, or opens the lection.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Lorlevex
{
    /// <summary>
    /// Список открытых тем: тренировок (trainingMode) или лекций.
    /// </summary>
    public class ThemeSelectForm : BaseForm
    {
        /// <summary>
        /// Must be set before a double-click, since the chosen theme goes to it.
        /// </summary>
        public MainMenuForm mainMenu;
        public bool trainingMode;

        private System.ComponentModel.IContainer components = null;
        private ListBox listBox1;

        public ThemeSelectForm()
        {
            InitializeComponent();
            this.Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
        }

        private void ThemeSelectForm_Load(object sender, EventArgs e)
        {
            AsdFile file = deps.dataManager.getLastVersionFile();
            if (trainingMode)
            {
                Text = "Выбор тренировки";
                listBox1.DataSource = file.getAvailableTrainingThemes(deps.progressManager.visibleTrainings());
            }
            else
            {
                Text = "Выбор лекции";
                listBox1.DataSource = file.getAvailableLectionNames(deps.progressManager.visibleLections());
            }
        }

        private void ListBox1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Gives a negative value when the click is not on an item, so nothing happens.
            int index = listBox1.IndexFromPoint(e.Location);
            if (index < 0)
            {
                return;
            }
            // Assumes the DataSource set in Load holds Theme objects.
            Theme theme = (Theme)listBox1.Items[index];
            // The list is hidden and closed before the main menu opens the quiz or lection.
            this.Hide();
            this.Close();
            if (trainingMode)
            {
                AsdFile file = deps.dataManager.getLastVersionFile();
                mainMenu.startQuiz(file.loadTrainingForTheme(theme, deps.progressManager.isAdditionalQuestionsEnabled()));
            }
            else
            {
                mainMenu.openLection(theme);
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
            this.listBox1 = new ListBox();
            this.SuspendLayout();
            // 
            // listBox1
            // 
            this.listBox1.Dock = DockStyle.Fill;
            this.listBox1.Font = new Font("Arial", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.listBox1.Name = "listBox1";
            this.listBox1.TabIndex = 0;
            this.listBox1.MouseDoubleClick += new MouseEventHandler(this.ListBox1_MouseDoubleClick);
            // 
            // ThemeSelectForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(500, 300);
            this.Controls.Add(this.listBox1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ThemeSelectForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Выбор темы";
            this.Load += new EventHandler(this.ThemeSelectForm_Load);
            this.ResumeLayout(false);
        }
    }
}
