/*
 * Starts the Windows Forms app and runs the main form while a SingleGlobalInstance object is held.
 */
using System;
using System.Windows.Forms;

namespace Alpha.DJAIFIX
{
    static class Program
    {
        /// <summary>
        /// Punto de entrada principal de la aplicación.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // The object is disposed only after Run returns, when the main form closes.
            using (new SingleGlobalInstance(-1000))
            {
                Application.Run(new frmPrincipal());
            }
        }
    }
}
