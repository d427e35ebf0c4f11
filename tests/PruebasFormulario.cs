/*
 * Drives frmPrincipal, built by Ayuda.Principal past the licence check, through its tray click,
 * buttons, Enter key and Ctrl+F8 hotkey. Optimizar is the shared path: it opens the window, sets
 * the dispatch box, fires one action while Ayuda.Dialogos answers each modal window with the given
 * button, checks the exact sequence of dialogs, and returns the codes left in CPL. The tray tests
 * open a window whose title carries a dispatch number and check that the number reaches the box.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Alpha.DJAIFIX.Tests
{
    /// <summary>The jobs of the tray window, behind the licence check.</summary>
    public class PruebasFormulario
    {
        /// <summary>
        /// The box holds this prompt after a tray click when no customs window is open.
        /// </summary>
        const string Aviso = "Ingrese aquí el Nro de provisorio a optimizar";

        /// <summary>
        /// The dialogos array is compared element by element, in order, with what Dialogos saw, so
        /// a missing or extra window fails the test.
        /// </summary>
        static string Optimizar(string boton, string despacho, string respuesta, params string[] dialogos)
        {
            using (frmPrincipal principal = Ayuda.Principal())
            {
                // The click rewrites the box text, to the prompt or to a number taken from a
                // window title, so the dispatch must be typed after it.
                Ayuda.ClickEnBandeja(principal);
                Ayuda.Campo<TextBox>(principal, "textBoxDespacho").Text = despacho;
                Assert.Equal(dialogos, Ayuda.Dialogos(() =>
                {
                    // "Enter" names no control: it presses Enter in the box through xdotool, while
                    // any other value is the field name of a button.
                    if (boton == "Enter") Ayuda.Enter(principal);
                    else Ayuda.Campo<Button>(principal, boton).PerformClick();
                }, respuesta));
                return Ayuda.Codigos(despacho);
            }
        }

        [Fact]
        public void Optimizar_confirmado_borraLasFilasDjaiYSimiDelDespacho()
        {
            Ayuda.Cargar("14073IC04000011@");
            // Every DJAI and SIMI row of the dispatch goes, leaving only LIQ-TASA.
            Assert.Equal("LIQ-TASA", Optimizar("btnFix", "14073IC04000011@", "btnAceptar", "frmConfirmacion"));
            // The other dispatch's number contains this one, so this shows the delete matches the
            // whole number.
            Assert.Equal("DJAI-DESC-MERC-1", Ayuda.Codigos("OTRO14073IC04000011@"));
        }

        [Fact]
        public void OptimizarSoloDescripcion_confirmado_borraSoloLasDescripciones()
        {
            Ayuda.Cargar("14073IC04000012@");
            // Only the DESC-MERC rows are removed, while the value rows and LIQ-TASA stay.
            Assert.Equal("DJAI-VALOR,LIQ-TASA,SIMI-VALOR", Optimizar("button1", "14073IC04000012@", "btnAceptar", "frmConfirmacion"));
        }

        [Fact]
        public void EnterEnLaCaja_cancelado_noBorraNada()
        {
            Ayuda.Cargar("14073IC04000013@");
            string antes = Ayuda.Codigos("14073IC04000013@");
            // Enter asks for the same confirmation, and cancelling it leaves the codes exactly as
            // before.
            Assert.Equal(antes, Optimizar("Enter", "14073IC04000013@", "btnCancelar", "frmConfirmacion"));
        }

        [Fact]
        public void Optimizar_numeroMalFormadoOSinItems_avisaYNoPideConfirmacion()
        {
            // A number without the trailing @ is rejected with a message before any confirmation,
            // since only that one dialog is expected.
            Optimizar("btnFix", "14073IC04000014", "btnAceptar", "Número de Despacho provisorio incorrecto. Ejemplo: 14073IC04123456@");
            // A well-formed number that has no rows also stops at a message.
            Optimizar("btnFix", "14073IC04999999@", "btnAceptar", "No se ha encontrado el despacho provisorio cargado o no tiene Items afectados.");
        }

        /// <summary>A window of the customs program, whose title ends in the dispatch number.</summary>
        static Form VentanaAduana()
        {
            Form ventana = new Form();
            // The title ends in the number that the tests expect to find in the box.
            ventana.Text = "SIM Versión 7.0 - Despacho provisorio 14073IC04123456@";
            ventana.Show();
            Application.DoEvents();
            return ventana;
        }

        [Fact]
        public void ClickEnBandeja_muestraLaVentanaConElNumeroDelTituloDeLaAduana()
        {
            using (frmPrincipal principal = Ayuda.Principal())
            {
                // Principal calls Show, yet the window is expected to stay hidden until the tray
                // click.
                Assert.False(principal.Visible);
                Assert.NotNull(principal.Icon);
                Assert.NotNull(Ayuda.Campo<NotifyIcon>(principal, "notifyIcon1").Icon);

                Ayuda.ClickEnBandeja(principal);
                Assert.True(principal.Visible);
                Assert.Equal(Aviso, Ayuda.Campo<TextBox>(principal, "textBoxDespacho").Text);

                using (VentanaAduana())
                {
                    // With the customs window open, a second click takes the number from the end
                    // of its title.
                    Ayuda.ClickEnBandeja(principal);
                    Assert.Equal("14073IC04123456@", Ayuda.Campo<TextBox>(principal, "textBoxDespacho").Text);
                }
            }
        }

        [Fact]
        public void ControlF8_muestraLaVentanaConElNumeroDelTituloDeLaAduana()
        {
            using (frmPrincipal principal = Ayuda.Principal())
            using (VentanaAduana())
            {
                // WM_HOTKEY as Windows sends it for Ctrl+F8: the key in the high word of lParam
                // and the modifier in the low word, sent to the hook's window.
                NativeWindow ventana = Ayuda.Campo<NativeWindow>(Ayuda.Campo<KeyboardHook>(principal, "hook"), "_window");
                Type xplat = typeof(Form).Assembly.GetType("System.Windows.Forms.XplatUI");
                Type msg = typeof(Form).Assembly.GetType("System.Windows.Forms.Msg");
                MethodInfo enviar = xplat.GetMethod("SendMessage", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public, null, new[] { typeof(IntPtr), msg, typeof(IntPtr), typeof(IntPtr) }, null);
                // The window handle is the hook's own, wParam is 1, and modifier 2 is MOD_CONTROL.
                enviar.Invoke(null, new object[] { ventana.Handle, Enum.ToObject(msg, 0x0312), (IntPtr)1, (IntPtr)(((int)Keys.F8 << 16) | 2) });
                Application.DoEvents();
                Assert.True(principal.Visible);
                Assert.Equal("14073IC04123456@", Ayuda.Campo<TextBox>(principal, "textBoxDespacho").Text);
            }
        }
    }
}
