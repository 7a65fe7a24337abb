using System;
using System.Windows.Forms;

namespace FireGeniusPro
{
    static class Program
    {
        /// <summary>
        /// Punto di ingresso: apre la finestra principale (che chiede il login al caricamento).
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FormMain());
        }
    }
}
