/*
 * Provides one shared Sistema object that creates a clsSQL on first use and runs count and delete
 * queries on the CPL table, keyed by icpl. It also checks the license through a COM component.
 * Every query method gets the same clsSQL from ObtenerConexion.
 */
namespace Alpha.DJAIFIX
{
    using System;
    using System.Reflection;
    using System.Data.SqlClient;
    using System.Data;
    using System.Windows.Forms;
    using AutoItX3Lib;

    public class Sistema
    {
        /// <summary>
        /// Created on the first read of getInstancia and reused after that.
        /// </summary>
        private static Sistema Instancia;

        public static Sistema getInstancia
        {
            get
            {
                if (Instancia == null)
                {
                    Instancia = new Sistema();
                }
                return Instancia;
            }
        }

        public clsSQL SQL { get; set; }

        private clsSQL ObtenerConexion()
        {
            if (SQL == null)
            {
                // The clsSQL constructor opens and closes the connection, so an unreachable server
                // throws here on first use.
                SQL = new clsSQL("Password=YOUR_PASSWORD;Persist Security Info=True;User ID=Kit;Initial Catalog=KitSQL;Data Source=.");
            }
            return SQL;
        }

        /// <summary>
        /// Doubles single quotes so the value stays inside a SQL literal, e.g. O'Neil becomes
        /// O''Neil; null becomes empty.
        /// </summary>
        private static string EscaparTexto(string Valor)
        {
            return (Valor ?? "").Replace("'", "''");
        }

        public string SeleccionarCantidadItems(string Despacho)
        {
            clsSQL SQL = this.ObtenerConexion();

            SQL.EjecutarQuery("select count(*) from (select distinct nart from CPL where ccpl like '%-DESC-MERC%' and icpl='" + EscaparTexto(Despacho) + "') as Items");
            // The query yields one row and one column that holds the count.
            return SQL.DataSet.Tables[0].Rows[0][0].ToString();
        }

        public void EliminarDespacho(string Despacho)
        {
            clsSQL SQL = this.ObtenerConexion();
            // Each delete opens and closes its own connection with no transaction, so if the
            // second delete fails, the first stays done.
            SQL.EjecutarQuery("delete from cpl where icpl='" + EscaparTexto(Despacho) + "' and ccpl like 'djai-%'");
            SQL.EjecutarQuery("delete from cpl where icpl='" + EscaparTexto(Despacho) + "' and ccpl like 'simi-%'");
        }

        public void EliminarDespachoSoloDescripcion(string Despacho)
        {
            clsSQL SQL = this.ObtenerConexion();
            SQL.EjecutarQuery("delete from cpl where icpl='" + EscaparTexto(Despacho) + "' and ccpl like 'djai-desc%'");
            SQL.EjecutarQuery("delete from cpl where icpl='" + EscaparTexto(Despacho) + "' and ccpl like 'simi-desc%'");
        }

        public bool ChequearLicencia()
        {
            checked
            {
                Type typeFromProgID = Type.GetTypeFromProgID("alphadll2.cls_main");
                // If the ProgID is not registered, the type is null and this call throws.
                object obj = Activator.CreateInstance(typeFromProgID);
                return (bool)typeFromProgID.InvokeMember("csys_validate", BindingFlags.InvokeMethod, null, obj, new object[]
						{
							"8",
							true
						});
            }
        }
    }
}
