/*
 * Dialog that lists only the lection themes whose files are present, each with its size and a bin
 * icon, and deletes a theme when its icon is double-clicked. It builds its rows from the newest
 * data file's themes and the LectionsChecker states. The checker calls statesUpdated back after
 * each deletion, so the list is rebuilt. On closing it tells parentForm to refresh, so the opener
 * must set that field before showing it.
 */
using Lorlevex.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Lorlevex
{
    public partial class LectionDeleteForm : BaseForm, LectionsChecker.LectionsCheckerListener
    {
        public LectionSelectAndDownloadForm parentForm;
        
        private LectionsChecker checker;
        /// <summary>
        /// The same list is the list box's data source and is indexed by the draw and click
        /// handlers, so a row index equals the list position.
        /// </summary>
        private List<CheckState> checkStates;

        public LectionDeleteForm()
        {
            InitializeComponent();
            Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);
        }

        private void LectionDeleteForm_Load(object sender, EventArgs e)
        {
            checker = new LectionsChecker(this);
            this.updateDataSource();
        }

        public void statesUpdated()
        {
            this.updateDataSource();
        }

        private void updateDataSource()
        {
            List<Theme> themes = deps.dataManager.getLastVersionFile().getAllThemesNames();
            List<CheckState> states = checker.getCurrentStates(themes);
            List<CheckState> filteredStates = new List<CheckState>();
            foreach (CheckState state in states)
            {
                // Both outdated and current themes stay listed; only never-downloaded ones are
                // dropped.
                if (state.downloadState != LectionsChecker.NOT_DOWNLOADED)
                {
                    filteredStates.Add(state);
                }
            }
            checkStates = filteredStates;
            listBox1.DataSource = checkStates;
            listBox1.Refresh();
        }

        private void ListBox1_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index < 0)
            {
                return;
            }

            e.DrawBackground();

            Graphics g = e.Graphics;

            Color c = (e.State & DrawItemState.Selected) == DrawItemState.Selected ? Color.White : Color.Black;
            CheckState t = checkStates[e.Index];
            string size = Helpers.humanReadableByteCount(t.fileSize, true);
            string text = string.Format("{0} ({1})", 
                t.theme.ToString(),
                size);
            using (SolidBrush brush = new SolidBrush(c))
            {
                g.DrawString(text, e.Font, brush, new PointF(e.Bounds.X, e.Bounds.Y));
            }
            e.DrawFocusRectangle();

            //иконку рисуем справа
            int d = e.Bounds.Height - 2;
            // The icon is a square of row height minus 2, drawn 1 pixel from the top and right
            // edges; with ItemHeight 14 it is 12 by 12. The double-click handler rebuilds the same
            // rectangle, so both must change together.
            g.DrawImage(Resources.bin, e.Bounds.X + e.Bounds.Width - d - 1, e.Bounds.Y + 1, d, d);
        }

        private void ListBox1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // IndexFromPoint gives a negative value when the click falls below the last row.
            int index = listBox1.IndexFromPoint(e.Location);
            if (index < 0)
            {
                return;
            }

            Rectangle bounds = listBox1.GetItemRectangle(index);
            int d = bounds.Height - 2;
            Rectangle iconRect = new Rectangle(bounds.X + bounds.Width - d - 1, bounds.Y + 1, d, d);
            if (!iconRect.Contains(e.Location))
            {
                //дважды тыкнули, но не в иконку удаления
                return;
            }

            //тыкнули в иконку - удаляем тему
            CheckState state = checkStates[index];
            checker.deleteLection(state.theme);
        }

        private void LectionDeleteForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            parentForm.statesUpdated();
        }
    }
}
