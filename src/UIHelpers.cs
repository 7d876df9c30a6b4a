/*
 * Shows a message box; a null title becomes an empty one.
 */
using System.Windows.Forms;

namespace Lorlevex
{
    static class UIHelpers
    {
        public static void showAlert(string title, string message)
        {
            MessageBox.Show(message, title ?? "");
        }
    }
}
