// Stand-in for AutoIt's COM library AutoItX3Lib (AutoItX3), which is Windows-only COM.
// WinGetTitle reads the titles of the X display's windows through xdotool; the other members,
// reached only from the disabled path of frmPrincipal, throw NotSupportedException.
using System;
using System.Diagnostics;
using System.Text;

namespace AutoItX3Lib
{
    public class AutoItX3
    {
        /// <summary>
        /// Whole title of the first window whose title begins with strTitle, or "" when there is none.
        /// </summary>
        public string WinGetTitle(string strTitle)
        {
            ProcessStartInfo info = new ProcessStartInfo("xdotool", "search --name . getwindowname %@");
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            info.StandardOutputEncoding = Encoding.UTF8;
            using (Process proceso = Process.Start(info))
            {
                string[] titulos = proceso.StandardOutput.ReadToEnd().Split('\n');
                proceso.WaitForExit();
                foreach (string titulo in titulos)
                {
                    if (titulo.StartsWith(strTitle, StringComparison.Ordinal))
                    {
                        return titulo;
                    }
                }
            }
            return "";
        }

        public int ControlSend(string strTitle, string strText, string strControl, string strSendText, int nMode)
        {
            throw new NotSupportedException();
        }

        public int ControlClick(string strTitle, string strText, string strControl, string strButton, int nNumClicks, int nX, int nY)
        {
            throw new NotSupportedException();
        }

        public int WinWaitActive(string strTitle, string strText, int nTimeout)
        {
            throw new NotSupportedException();
        }

        public int WinExists(string strTitle)
        {
            throw new NotSupportedException();
        }

        public void Send(string strSendText, int nMode)
        {
            throw new NotSupportedException();
        }

        public int WinActivate(string strTitle)
        {
            throw new NotSupportedException();
        }

        public int WinActive(string strTitle)
        {
            throw new NotSupportedException();
        }

        public int ControlFocus(string strTitle, string strText, string strControl)
        {
            throw new NotSupportedException();
        }

        public string ControlGetText(string strTitle, string strText, string strControl)
        {
            throw new NotSupportedException();
        }

        public string ControlListView(string strTitle, string strText, string strControl, string strCommand, string strOption1, string strOption2)
        {
            throw new NotSupportedException();
        }
    }
}
