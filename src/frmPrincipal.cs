/*
 * Runs a small, always-on-top tool that lives in the tray and drives another desktop application
 * through AutoIt. After a license check, the constructor registers Control+F8 system-wide. That
 * hotkey or a tray click shows the form, and Inicio copies the last 16 characters of the other
 * window's title into the text box. Enter or either button checks that number, asks Sistema for
 * its item count and, when the count is positive, opens frmConfirmacion modally with a boolean
 * deletion type. Minimizing hides the form, and Type and Click forward keys and clicks to another
 * window's controls, then wait while pumping messages.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using AutoItX3Lib;
using Microsoft.Win32;

namespace Alpha.DJAIFIX
{
    public partial class frmPrincipal : Form
    {
        /// <summary>
        /// Source of the global hotkey; its KeyPressed event is wired only when the license check
        /// in the constructor passes.
        /// </summary>
        private KeyboardHook hook = new KeyboardHook();
        /// <summary>
        /// One AutoIt COM instance shared by every automation call in this form, both to read the
        /// other window's title and to send keys and clicks to its controls.
        /// </summary>
        AutoItX3 autoit = new AutoItX3();

        /// <summary>
        /// Without a valid license, InitializeComponent never runs, so no controls, tray icon or
        /// hotkey exist; the user only gets the message box, after which Application.ExitThread is
        /// called.
        /// </summary>
        public frmPrincipal()
        {
            if (Sistema.getInstancia.ChequearLicencia())
            {
                InitializeComponent();
                hook.KeyPressed += new EventHandler<KeyboardHook.KeyPressedEventArgs>(hook_KeyPressed);
                // The hotkey is global, so Control+F8 reaches this handler even while the form is
                // hidden and another application has focus.
                hook.RegisterHotKey(KeyboardHook.ModifierKeys.Control, Keys.F8);
                
            }
            else
            {
                MessageBox.Show("Falta Licencia. Comuniquese con la Mesa de Ayuda.");
                Application.ExitThread();
            }
            
        }

        /// <summary>
        /// Inicio runs before Show, so the text box already holds the number taken from the other
        /// window's title when the form reappears.
        /// </summary>
        private void hook_KeyPressed(object sender, KeyboardHook.KeyPressedEventArgs e)
        {
            Inicio();
            Show();
            this.WindowState = FormWindowState.Normal;
        }

        /// <summary>
        /// Passes false as the deletion type; button1_Click runs the same path with true.
        /// </summary>
        private void btnFix_Click(object sender, EventArgs e)
        {
            iniciarBorrado(false);
        }

        /// <summary>
        /// 0x200 is the Win32 CS_NOCLOSE class style. OR-ing it into ClassStyle disables the
        /// title-bar close button, so the form can only be put away by minimizing or Escape, which
        /// hides it in the tray rather than closing it.
        /// </summary>
        private const int CP_NOCLOSE_BUTTON = 0x200;
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams myCp = base.CreateParams;
                myCp.ClassStyle = myCp.ClassStyle | CP_NOCLOSE_BUTTON;
                return myCp;
            }
        }

        /// <summary>
        /// Checks the number's format, asks Sistema how many items the number has, and opens the
        /// confirmation dialog only for a positive count, handing tipo on as _TipoBorrado.
        /// </summary>
        private void iniciarBorrado(Boolean tipo)
        {
            try
            {
                
                // A valid entry is exactly 16 characters with an '@' anywhere in it, like the
                // 16-character sample in the error message below. Stray line breaks would break
                // the length check, which is why the Enter handler removes them before calling
                // here.
                if (this.textBoxDespacho.Text.Length == 16 
                    && this.textBoxDespacho.Text.Contains("@"))
                {
                    string cant = Sistema.getInstancia.SeleccionarCantidadItems(this.textBoxDespacho.Text);

                    // The count arrives as a string. A non-numeric value makes int.Parse throw,
                    // which ends up in the catch below; zero or a negative count falls to the
                    // not-found message.
                    if (int.Parse(cant) > 0)
                    {                        
                        frmConfirmacion confirmacion = new frmConfirmacion(cant,textBoxDespacho.Text);
                        confirmacion._TipoBorrado = tipo;                        
                        // ShowDialog blocks until the confirmation form closes. A form shown
                        // modally is not disposed when it closes, so Dispose is called explicitly
                        // here.
                        confirmacion.ShowDialog();                        
                        confirmacion.Dispose();
                    }
                    else
                    {
                        MessageBox.Show("No se ha encontrado el despacho provisorio cargado o no tiene Items afectados.");
                    }
                }
                else
                {
                    MessageBox.Show("Número de Despacho provisorio incorrecto. Ejemplo: 14073IC04123456@");
                }
            }
            catch (Exception ex)
            {
                // Any failure, including one from Sistema, is shown to the user by its message and
                // written to the log with the full stack trace.
                MessageBox.Show(ex.Message);
                Log.getLog().Error(ex.ToString());
            }
        }

        /// <summary>
        /// Sends strKeys to control strControl of the window titled strWindow through AutoIt
        /// ControlSend, passing nMode as its mode flag. With blnSleepKeys, each character is sent
        /// and logged on its own with a 100 ms pause, so multi-character key names such as {ENTER}
        /// belong in the single-call branch instead.
        /// </summary>
        private void Type(string strKeys, int nMode, string strControl, bool blnSleepKeys, int nSleep, string strWindow)
        {
            if (blnSleepKeys)
            {
                char[] objKeys = strKeys.ToCharArray();

                Log.getLog().Info("strKeys: " + strKeys);
                foreach (var ch in objKeys)
                {
                    Log.getLog().Info("ch : " + ch);

                    autoit.ControlSend(strWindow, "", strControl, ch.ToString(),nMode);
                    Thread.Sleep(100);
                    Log.getLog().Info(strWindow + " " + strControl + " " + ch);
                    Trace.WriteLine("Sent Key: '" + ch + "'");
                    Log.getLog().Info("Sent Key: '" + ch + "'");
                }
            }
            else
            {
                autoit.ControlSend(strWindow, "", strControl, strKeys,nMode);
                Trace.WriteLine("Sent Keys: " + strKeys);
                Log.getLog().Info("Sent Keys: " + strKeys);
            }
            // Waits about nSleep milliseconds in 100 ms slices, calling DoEvents between slices to
            // keep this form responsive. Integer division drops the remainder: 500 gives five
            // slices, 250 waits only 200 ms, and anything under 100 does not wait at all.
            for (int i = 0; i < (nSleep / 100); i++)
            {
                Application.DoEvents();
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Clicks control strControl of window strWindow with the given mouse button, click count
        /// and coordinates through AutoIt, then waits the same way Type does.
        /// </summary>
        private void Click(string strButton, int nNumClicks, int nX, int nY, string strControl, int nSleep, string strWindow)
        {
            autoit.ControlClick(strWindow, "", strControl, strButton, nNumClicks, nX, nY);

            for (int i = 0; i < (nSleep / 100); i++)
            {
                Application.DoEvents();
                Thread.Sleep(100);
            }
        }

        private void VIEJOiniciarDESACTIVADO()
        {
            string nWIndow = "[CLASS:ThunderRT6FormDC]";
            autoit.WinWaitActive(nWIndow, "", 2);
            if (autoit.WinExists(nWIndow) == 0)
            {
                Log.getLog().Info("No está abierto el KIT MARIA en paso previo a ITEM - MODIFICAR");
                MessageBox.Show("No está abierto el KIT MARIA en paso previo a ITEM - MODIFICAR");
                return;
            }
            else
            {
                Log.getLog().Info("INICIO");
                autoit.WinWaitActive("SIM Versión", "", 0);
                autoit.Send("{F8}", 0);

                int contadorItem = 0;

                autoit.WinWaitActive("Item - Modificar", "", 0);
                autoit.WinActivate("Item - Modificar");
                if (autoit.WinActive("Item - Modificar") == 1)
                {
                    Log.getLog().Info("activo!");
                    if (autoit.ControlFocus("Item - Modificar", "", "ThunderRT6TextBox46") == 1)
                    {
                        Log.getLog().Info("hizo foco en text box de item");

                        contadorItem++;
                        Log.getLog().Info("contador de item actual a editar: " + contadorItem.ToString());
                        //seteamos número de item
                        Type(contadorItem.ToString(), 0, "ThunderRT6TextBox46", true, 500, "Item - Modificar");
                        Type("{ENTER}", 0, "ThunderRT6TextBox46", false, 500, "Item - Modificar");

                        //busca cartel de alerta de que no existe item
                        object respuesta = autoit.ControlGetText("[CLASS:#32770]", "", "Static2");

                        while (respuesta.ToString() != "2010 - Item inexistente")
                        {


                            eliminarDeItemActual();

                            //continua con el sig item
                            autoit.WinWaitActive("SIM Versión", "", 0);
                            autoit.Send("{F8}", 0);


                            contadorItem++;
                            Log.getLog().Info("contador de item actual a editar: " + contadorItem.ToString());
                            //seteamos número de item
                            autoit.WinWaitActive("Item - Modificar", "", 0);
                            autoit.WinActivate("Item - Modificar");
                            if (autoit.WinActive("Item - Modificar") == 1)
                            {
                                Log.getLog().Info("activo!");
                                if (autoit.ControlFocus("Item - Modificar", "", "ThunderRT6TextBox46") == 1)
                                {
                                    Log.getLog().Info("hizo foco en text box de item");

                                    contadorItem++;
                                    Log.getLog().Info("contador de item actual a editar: " + contadorItem.ToString());
                                    //seteamos número de item
                                    Type(contadorItem.ToString(), 0, "ThunderRT6TextBox46", true, 500, "Item - Modificar");
                                    Type("{ENTER}", 0, "ThunderRT6TextBox46", false, 500, "Item - Modificar");

                                    //busca cartel de alerta de que no existe item
                                    respuesta = autoit.ControlGetText("[CLASS:#32770]", "", "Static2");

                                }
                                else
                                {
                                    Log.getLog().Info("NO hizo foco  en text box de item (dento while)!");
                                }
                            }
                            else
                            {
                                Log.getLog().Info("NO activo (dento while)!");
                            }

                        }
                        MessageBox.Show("Terminó");

                    }
                    else
                    {
                        Log.getLog().Info("NO hizo foco!");

                    }
                }
                else
                {
                    Log.getLog().Info("NO activo!");
                }
                
            }
            
        }

        private void eliminarDeItemActual()
        {
            //voy a lista de afectaciones de item
            Type("+{TAB 5}", 0, "ThunderRT6TextBox46", false, 500, "Item - Modificar");

            //tomo foco en el boton de borrado
            Type("^{TAB}", 0, "ThunderRT6TextBox46", false, 500, "Item - Modificar");
            Type("{TAB}", 0, "ThunderRT6TextBox46", false, 500, "Item - Modificar");


            //debug de lista:
            String text = autoit.ControlListView("Item - Modificar", "", "ListView20WndClass1", "GetText", "0", "0");
            Log.getLog().Info("GetText: " + text);
            text = autoit.ControlListView("Item - Modificar", "", "ListView20WndClass1", "GetText", "0", "1");
            Log.getLog().Info("GetText: " + text);
            text = autoit.ControlListView("Item - Modificar", "", "ListView20WndClass1", "GetText", "1", "0");
            Log.getLog().Info("GetText: " + text);
            text = autoit.ControlListView("Item - Modificar", "", "ListView20WndClass1", "GetText", "1", "1");
            Log.getLog().Info("GetText: " + text);
            text = autoit.ControlListView("Item - Modificar", "", "ListView20WndClass1", "GetText", "2", "0");
            Log.getLog().Info("GetText: " + text);
            text = autoit.ControlListView("Item - Modificar", "", "ListView20WndClass1", "GetText", "2", "1");
            Log.getLog().Info("GetText: " + text);

            text = autoit.ControlListView("Item - Modificar", "", "ListView20WndClass1", "GetItemCount", "", "");
            Log.getLog().Info("GetItemCount: " + text);
            text = autoit.ControlListView("Item - Modificar", "", "ListView20WndClass1", "GetSubItemCount", "", "");
            Log.getLog().Info("GetSubItemCount: " + text);

            text = autoit.ControlListView("Item - Modificar", "", "ListView20WndClass1", "GetSelectedCount", "", "");
            Log.getLog().Info("GetSelectedCount: " + text);
           
            text = autoit.ControlListView("Item - Modificar", "", "ListView20WndClass1", "GetSelected", "1", "");
            Log.getLog().Info("GetSelected: " + text);

            //selecciono todo.
            text = autoit.ControlListView("Item - Modificar", "", "ListView20WndClass1", "SelectAll", "", "");
            Log.getLog().Info("SelectAll: " + text);

            //vuelvo a mostrar
            text = autoit.ControlListView("Item - Modificar", "", "ListView20WndClass1", "GetSelected", "1", "");
            Log.getLog().Info("GetSelected: " + text);

            text = autoit.ControlListView("Item - Modificar", "", "ListView20WndClass1", "FindItem", "DJAI", "1");
            Log.getLog().Info("FindItem: " + text);
            //fin debug de lista

            MessageBox.Show("PAUSA por lista...");

            //ir borando de a uno por tildado, n veces por item
            Type("{SPACE}", 0, "ListView20WndClass1", false, 500, "Item - Modificar");
            Type("{DELETE}", 0, "ListView20WndClass1", false, 500, "Item - Modificar");

            Type("{SPACE}", 0, "ListView20WndClass1", false, 500, "Item - Modificar");
            Type("{DELETE}", 0, "ListView20WndClass1", false, 500, "Item - Modificar");

            Type("{SPACE}", 0, "ListView20WndClass1", false, 500, "Item - Modificar");
            Type("{DELETE}", 0, "ListView20WndClass1", false, 500, "Item - Modificar");

            Type("{SPACE}", 0, "ThunderRT6CommandButton5", false, 2000, "Item - Modificar");
         }

        /// <summary>
        /// Starts minimized, which raises frmPrincipal_Resize; that handler hides the form, so at
        /// startup only the tray icon is visible.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Minimized;
        }
        /// <summary>
        /// Finds the other application's window by the title text "SIM Versión" and reads its full
        /// title. Titles longer than 42 characters are taken to end with the 16-character number;
        /// any shorter title gets a placeholder prompt in a smaller font instead.
        /// </summary>
        private void Inicio()
        {
            try
            {
                Log.getLog().Info("INICIO");
                string title = autoit.WinGetTitle("SIM Versión");
                Log.getLog().Info("titulo de programa obtenido: " + title);
                // Example: a 50-character title gives Substring(34), its last 16 characters, which
                // is the exact length iniciarBorrado accepts.
                if (title.Length > 42)
                {
                    // pego el despacho si no estoy en el programa bloqueado
                    title = title.Substring(title.Length - 16);
                    //esto es para setear el tamaño de letra para ciertos Despachos que son largos y se cortan por la ventana del PBLOQ
                    this.textBoxDespacho.Font = new Font(this.textBoxDespacho.Font.FontFamily, 13, this.textBoxDespacho.Font.Style);

                }
                else
                {
                    // The prompt is longer than 16 characters and has no '@', so pressing a button
                    // without replacing it only brings up the format error.
                    title = "Ingrese aquí el Nro de provisorio a optimizar";
                    this.textBoxDespacho.Font = new Font(this.textBoxDespacho.Font.FontFamily, 8.25f, this.textBoxDespacho.Font.Style);
                }
                this.textBoxDespacho.Text = title;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Log.getLog().Error(ex.ToString());
            }
        }

        /// <summary>
        /// Hover feedback: the button turns light green while the pointer is over it and goes back
        /// to white when the pointer leaves.
        /// </summary>
        private void btnFix_MouseEnter(object sender, EventArgs e)
        {
            btnFix.BackColor = Color.LightGreen;
        }

        private void btnFix_MouseLeave(object sender, EventArgs e)
        {
            btnFix.BackColor = Color.White;
        }

        /// <summary>
        /// Enter runs the full path with deletion type false, like btnFix. Escape only minimizes,
        /// and the Resize handler then hides the form.
        /// </summary>
        private void textBoxDespacho_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // The box is multiline, so Enter has already put a line break into the number.
                this.textBoxDespacho.Text = this.textBoxDespacho.Text.Replace("\r", "").Replace("\n", "");
                iniciarBorrado(false);
            }else
                if (e.KeyCode == Keys.Escape)
                {
                    this.WindowState = FormWindowState.Minimized;
                }

        }

        /// <summary>
        /// Escape that reaches the form itself minimizes it, which sends it to the tray through
        /// frmPrincipal_Resize.
        /// </summary>
        private void frmPrincipal_KeyUp(object sender, KeyEventArgs e)
        {
            
            if (e.KeyCode == Keys.Escape)
            {
                this.WindowState = FormWindowState.Minimized;
            }
        }

        /// <summary>
        /// On this button, Escape hides the form directly, so WindowState stays Normal rather than
        /// Minimized.
        /// </summary>
        private void btnFix_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                Hide();
            }
        }

        /// <summary>
        /// Hiding here is what moves the form to the tray. notifyIcon1_MouseClick or the Control+F8
        /// hotkey brings it back.
        /// </summary>
        private void frmPrincipal_Resize(object sender, System.EventArgs e)
        {
            // If the form is minimized, hide it
            if (this.WindowState == FormWindowState.Minimized)
            {
                this.Hide();
            }
        }

        private void notifyIcon1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
        }

        private void lblDespachoParaAPLICARFIX_Click(object sender, EventArgs e)
        {

        }

        private void textBoxDespacho_TextChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Unlike hook_KeyPressed, this handler shows the form before Inicio refreshes the text box
        /// from the other window's title.
        /// </summary>
        private void notifyIcon1_MouseClick(object sender, MouseEventArgs e)
        {
            Show();
            this.WindowState = FormWindowState.Normal;

            Inicio();
        }

        /// <summary>
        /// Same checks and confirmation flow as btnFix, but passes true, so the confirmation form
        /// gets _TipoBorrado = true for the description-only option shown on this button.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            iniciarBorrado(true);
        }


    }
}
