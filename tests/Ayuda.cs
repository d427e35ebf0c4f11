using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows.Forms;
using Alpha.DJAIFIX;
using AutoItX3Lib;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Alpha.DJAIFIX.Tests
{
    /// <summary>
    /// Builds what lies behind the licence check and loads the dispatches that the tests use.
    /// </summary>
    static class Ayuda
    {
        public const string Cadena = "Password=YOUR_PASSWORD;Persist Security Info=True;User ID=Kit;Initial Catalog=KitSQL;Data Source=.";
        const BindingFlags Todo = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        /// <summary>
        /// Two description rows of item 1, one of item 2, a DJAI and a SIMI row that are not
        /// descriptions, a row of another code, and a row of another dispatch that must stay.
        /// </summary>
        public static void Cargar(string despacho)
        {
            new clsSQL(Cadena).EjecutarQuery("delete from CPL where icpl in ('" + despacho + "', 'OTRO" + despacho + "'); insert into CPL (icpl, ccpl, nart) values "
                + "('" + despacho + "', 'DJAI-DESC-MERC-1', 1), ('" + despacho + "', 'DJAI-DESC-MERC-2', 1), ('" + despacho + "', 'SIMI-DESC-MERC-1', 2), "
                + "('" + despacho + "', 'DJAI-VALOR', 1), ('" + despacho + "', 'SIMI-VALOR', 2), ('" + despacho + "', 'LIQ-TASA', 1), ('OTRO" + despacho + "', 'DJAI-DESC-MERC-1', 1)");
        }

        /// <summary>The codes left for a dispatch in a catalog, in order, joined by commas.</summary>
        public static string Codigos(string despacho, string cadena = Cadena)
        {
            clsSQL sql = new clsSQL(cadena);
            sql.EjecutarQuery("select ccpl from CPL where icpl = '" + despacho + "' order by ccpl");
            return PrimeraColumna(sql);
        }

        /// <summary>The first column of the last call's first table, joined by commas.</summary>
        public static string PrimeraColumna(clsSQL sql)
        {
            return string.Join(",", sql.DataSet.Tables[0].Rows.Cast<System.Data.DataRow>().Select(f => f[0]));
        }

        public static object Llamar(object objeto, string metodo, params object[] argumentos)
        {
            return objeto.GetType().GetMethod(metodo, Todo).Invoke(objeto, argumentos);
        }

        public static T Campo<T>(object objeto, string campo)
        {
            return (T)objeto.GetType().GetField(campo, Todo).GetValue(objeto);
        }

        /// <summary>
        /// frmPrincipal as its constructor builds it once the licence check has passed, then shown
        /// as Application.Run shows it at the start.
        /// </summary>
        public static frmPrincipal Principal()
        {
            frmPrincipal principal = (frmPrincipal)FormatterServices.GetUninitializedObject(typeof(frmPrincipal));
            typeof(Form).GetConstructor(Type.EmptyTypes).Invoke(principal, null);
            KeyboardHook hook = new KeyboardHook();
            typeof(frmPrincipal).GetField("hook", Todo).SetValue(principal, hook);
            typeof(frmPrincipal).GetField("autoit", Todo).SetValue(principal, new AutoItX3());
            Llamar(principal, "InitializeComponent");
            hook.KeyPressed += (EventHandler<KeyboardHook.KeyPressedEventArgs>)Delegate.CreateDelegate(typeof(EventHandler<KeyboardHook.KeyPressedEventArgs>), principal, "hook_KeyPressed");
            principal.Show();
            Application.DoEvents();
            return principal;
        }

        public static void ClickEnBandeja(frmPrincipal principal)
        {
            Llamar(principal, "notifyIcon1_MouseClick", null, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
            Application.DoEvents();
        }

        /// <summary>Presses Enter in the dispatch box through the X display, as a person would.</summary>
        public static void Enter(frmPrincipal principal)
        {
            TextBox caja = Campo<TextBox>(principal, "textBoxDespacho");
            bool soltada = false;
            caja.KeyUp += delegate { soltada = true; };
            principal.Activate();
            caja.Focus();
            Application.DoEvents();
            Process.Start("xdotool", "key Return").WaitForExit();
            for (int i = 0; i < 100 && !soltada; i++)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
        }

        /// <summary>
        /// Runs accion, which may open modal windows; each one is answered as it opens: a message
        /// box is closed and the confirmation gets a click on its button named boton. Gives the
        /// message texts and "frmConfirmacion" for each confirmation, in the order they opened.
        /// </summary>
        public static List<string> Dialogos(Action accion, string boton)
        {
            List<string> vistos = new List<string>();
            HashSet<Form> atendidos = new HashSet<Form>();
            System.Windows.Forms.Timer reloj = new System.Windows.Forms.Timer();
            reloj.Interval = 100;
            reloj.Tick += delegate
            {
                foreach (Form dialogo in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible && atendidos.Add(f)).ToList())
                {
                    if (dialogo is frmConfirmacion)
                    {
                        vistos.Add("frmConfirmacion");
                        ((Button)dialogo.Controls[boton]).PerformClick();
                    }
                    else
                    {
                        vistos.Add(Campo<string>(dialogo, "msgbox_text"));
                        dialogo.Close();
                    }
                }
            };
            reloj.Start();
            accion();
            reloj.Stop();
            reloj.Dispose();
            return vistos;
        }
    }
}
