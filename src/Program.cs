/*
 * Entry point that allows only one running copy of the program. A named system mutex built from
 * the assembly's Guid attribute decides this, and a second copy shows a message and returns before
 * the menu is created.
 */
using System;
using System.Windows.Forms;
using System.Threading;

namespace Lorlevex
{
    static class Program
    {
        /// <summary>
        /// Главная точка входа для приложения.
        /// </summary>
        [STAThread]
        static void Main()
        {
            string guid = ((System.Runtime.InteropServices.GuidAttribute)typeof(Program).Assembly.GetCustomAttributes(typeof(System.Runtime.InteropServices.GuidAttribute), true)[0]).Value;

            bool isFirstInstance;
            Mutex mutex = new Mutex(true, guid, out isFirstInstance);
            if (!isFirstInstance)
            {
                MessageBox.Show("Другая копия приложения уже запущена.");
                return;
            }
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainMenuForm());
            // Keeps the mutex referenced until Run returns, so it cannot be collected and freed
            // early while the first copy is still running.
            GC.KeepAlive(mutex);
        }
    }
}
