/*
 * Window that lists every theme of the newest data file with a download or refresh icon, downloads
 * or updates a lection on request and opens a readable one through mainMenu. Rows below
 * availableThemesCount are open to the user; the rest are drawn gray and refused. Each download
 * disables the form with a wait cursor. LectionsChecker calls statesUpdated back when a download,
 * deletion or server list request ends, which re-enables the form and rebuilds the rows from saved
 * state.
 */
using Lorlevex.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Lorlevex
{
    public partial class LectionSelectAndDownloadForm : BaseForm, LectionsChecker.LectionsCheckerListener
    {
        public MainMenuForm mainMenu;

        /// <summary>
        /// Number of themes unlocked by the visible lections in progress. Rows are compared to it
        /// by index, so row i is open when i is below this count.
        /// </summary>
        private int availableThemesCount;

        private LectionsChecker checker;
        private List<CheckState> checkStates;
        public LectionSelectAndDownloadForm()
        {
            InitializeComponent();
            Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);
        }

        /// <summary>
        /// Rebuilds checkStates from the saved server and local lection data and undoes the waiting
        /// state set by startDownload.
        /// </summary>
        public void statesUpdated()
        {
            this.Enabled = true;
            this.UseWaitCursor = false;
            List<Theme> themes = deps.dataManager.getLastVersionFile().getAllThemesNames();
            checkStates = checker.getCurrentStates(themes);
            listBox1.DataSource = checkStates;
            listBox1.Refresh();
        }

        private void LectionSelectAndDownloadForm_Load(object sender, EventArgs e)
        {
            AsdFile localFile = deps.dataManager.getLastVersionFile();
            List<Theme> themes = localFile.getAllThemesNames();
            availableThemesCount = localFile.getAvailableLectionNames(deps.progressManager.visibleLections()).Count;
            checker = new LectionsChecker(this);
            this.checkStates = checker.getCurrentStates(themes);
            listBox1.DataSource = checkStates;

            // Requests the server lection list; both its success and its failure reach
            // statesUpdated through the checker, and until then the rows use the list saved on an
            // earlier run.
            checker.updateLectionsList();

            if (checkStates[checkStates.Count - 1].downloadState != LectionsChecker.ACTUAL)
            {
                //если финальная тема требует обновления (отсутствует или устарела)
                //то начинаем скачивание финальной темы
                startDownload(themes[themes.Count - 1]);
            }
        }

        //кнопка удалить лекции
        private void Button1_Click(object sender, EventArgs e)
        {
            //если скачанных тем нет - на кнопку "удалить" нажимать вообще незачем
            List<CheckState> states = new List<CheckState>();
            foreach (CheckState state in checkStates)
            {
                if (state.downloadState != LectionsChecker.NOT_DOWNLOADED)
                {
                    states.Add(state);
                }
            }

            // Outdated themes count as downloaded here, matching the rows the delete dialog shows.
            if (states.Count == 0)
            {
                UIHelpers.showAlert("Внимание", "У Вас пока нет ни одной загруженной лекции");
                return;
            }

            //нажали удалить - открываем окно выбора темы для удаления
            LectionDeleteForm deleteForm = new LectionDeleteForm();
            deleteForm.parentForm = this;
            // ShowDialog blocks until the dialog closes, and the dialog then calls statesUpdated
            // on this form. A form shown modally is not disposed on close, hence the explicit
            // Dispose.
            deleteForm.ShowDialog();
            deleteForm.Dispose();
        }



        private void ListBox1_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index < 0)
            {
                return;
            }

            e.DrawBackground();

            Graphics g = e.Graphics;

            // Unlocked rows are black, locked ones gray, and any selected row white on the
            // selection background.
            bool isAccessible = e.Index < availableThemesCount;

            Color c = (e.State & DrawItemState.Selected) == DrawItemState.Selected ? Color.White : (isAccessible ? Color.Black : Color.Gray);
            CheckState t = checkStates[e.Index];
            using (SolidBrush brush = new SolidBrush(c))
            {
                g.DrawString(t.theme.ToString(), e.Font, brush, new PointF(e.Bounds.X, e.Bounds.Y));
            }
            e.DrawFocusRectangle();

            //иконки рисуем справа
            int state = t.downloadState;
            Image image = null;
            if (state == LectionsChecker.NOT_DOWNLOADED) 
            {
                image = Resources.download;
            } 
            else if (state == LectionsChecker.EXISTS_BUT_OUTDATED)
            {
                image = Resources.refresh;
            }
            // Current lections get no icon, so the row is left with only its text.
            if (image == null)
            {
                return;
            }

            int d = e.Bounds.Height - 2;
            g.DrawImage(image, e.Bounds.X + e.Bounds.Width - d - 1, e.Bounds.Y + 1, d, d);
        }

        private void ListBox1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            int index = listBox1.IndexFromPoint(e.Location);
            if (index < 0)
            {
                return;
            }
            CheckState state = checkStates[index];
            short downloadState = state.downloadState;

            string downloadAlert = "Лекция отсутствует и будет загружена";
            string updateAlert = "Лекция устарела и будет обновлена";

            Rectangle bounds = listBox1.GetItemRectangle(index);
            int d = bounds.Height - 2;
            // Same square as drawn in ListBox1_DrawItem. The icon check comes before the lock
            // check, so a locked theme can still be downloaded or updated from its icon.
            Rectangle iconRect = new Rectangle(bounds.X + bounds.Width - d - 1, bounds.Y + 1, d, d);
            // ACTUAL rows have no icon, so a click there counts as a click on the row.
            if (downloadState != LectionsChecker.ACTUAL && iconRect.Contains(e.Location))
            {
                //тыкнули в иконку - начинаем загрузку темы
                string text = downloadState == LectionsChecker.NOT_DOWNLOADED ? downloadAlert : updateAlert;
                startDownload(text, state.theme);
                return;
            }

            if (index >= availableThemesCount)
            {
                //тема недоступна
                UIHelpers.showAlert("Ошибка", "Эта лекция откроется после успешной сдачи зачета по предыдущим темам. Выберите в меню пункт \"Зачет\"");
                return;
            }

            // An outdated theme clicked on its row, not its icon, skips this and opens the copy
            // already on disk.
            if (downloadState == LectionsChecker.NOT_DOWNLOADED)
            {
                //тыкнули в строку темы, но эта тема не скачана - начинаем загрузку
                startDownload(downloadAlert, state.theme);
                return;
            }

            //тыкнули в строку, тема в порядке - открываем её на чтение
            this.Hide();
            // The form is hidden while the lection is read and closed after it; mainMenu must be
            // set by the opener.
            mainMenu.openLection(state.theme);
            Close();
        }

        private void startDownload(string text, Theme t)
        {
            UIHelpers.showAlert("Внимание", text);
            startDownload(t);
        }

        /// <summary>
        /// Disables the form until the checker reports back through statesUpdated, which also
        /// happens at once when the saved server list lacks the theme.
        /// </summary>
        private void startDownload(Theme t)
        {
            this.UseWaitCursor = true;
            this.Enabled = false;
            checker.downloadLection(t);
        }
    }

}
