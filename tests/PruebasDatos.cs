/*
 * Exercises Sistema's item count and clsSQL's queries, error handling, backup and restore, and
 * stored-procedure calls against the catalog named in Ayuda.Cadena. Each test uses its own
 * dispatch number, and Ayuda.Cargar deletes and reinserts that dispatch's rows first, so tests and
 * reruns start from known rows. Results are read through Ayuda.PrimeraColumna, which takes the
 * DataSet of the last call on that clsSQL, so each assertion must follow the call it checks.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using Xunit;

namespace Alpha.DJAIFIX.Tests
{
    /// <summary>Sistema and clsSQL against the SQL Server stand-in.</summary>
    public class PruebasDatos
    {
        [Fact]
        public void SeleccionarCantidadItems_cuentaLosItemsDistintosDeLasDescripciones()
        {
            Ayuda.Cargar("14073IC04000001@");
            // The two description rows of item 1 count once and item 2 adds one, so the result is
            // the string "2".
            Assert.Equal("2", Sistema.getInstancia.SeleccionarCantidadItems("14073IC04000001@"));
            // A dispatch with no rows gives "0", not an empty or null string.
            Assert.Equal("0", Sistema.getInstancia.SeleccionarCantidadItems("14073IC04999999@"));
        }

        [Fact]
        public void EjecutarQuery_cambiaLosNulosPorVacioYCero()
        {
            clsSQL sql = new clsSQL(Ayuda.Cadena);
            sql.EjecutarQuery("delete from CPL where icpl = '14073IC04000002@'; insert into CPL (icpl, ccpl, nart) values ('14073IC04000002@', null, null)");
            sql.EjecutarQuery("select ccpl, nart from CPL where icpl = '14073IC04000002@'");
            DataRow fila = sql.DataSet.Tables[0].Rows[0];
            Assert.Equal("", fila[0]);
            // The object overload of Assert.Equal is used here, so the null must come back as a
            // boxed long; a boxed int zero would fail.
            Assert.Equal(0L, fila[1]);
        }

        [Fact]
        public void ConsultaErronea_lanzaSqlExceptionYCierraLaConexion()
        {
            clsSQL sql = new clsSQL(Ayuda.Cadena);
            // Assert.Throws needs the exact type, so the server's SqlException must come through
            // unwrapped, with a message naming the table.
            SqlException error = Assert.Throws<SqlException>(() => sql.EjecutarQuery("select * from NoExiste"));
            Assert.Contains("NoExiste", error.Message);
            // Each failure must leave the shared connection closed, so the next call can open it.
            sql.InicializarParametros();
            Assert.Throws<SqlException>(() => sql.LlamarStoredProcedure("NoExiste"));
            // The list overload must also throw when given an empty name list and null value and
            // type lists.
            Assert.Throws<SqlException>(() => sql.LlamarStoredProcedure("NoExiste", new List<string>(), null, null));
            // There is no assertion here; the test passes as long as this query can run.
            sql.EjecutarQuery("select count(*) from CPL");
        }

        [Fact]
        public void HacerBackupYRestaurarBackup_danOtroCatalogoConLasMismasFilas()
        {
            Ayuda.Cargar("14073IC04000003@");
            string backup = Path.Combine(Path.GetTempPath(), "KitSQL.bak");
            clsSQL sql = new clsSQL(Ayuda.Cadena);
            sql.HacerBackup("KitSQL", backup);
            // Restores the backup of KitSQL as a new catalog, KitCopia, with its files in the temp
            // folder.
            sql.RestaurarBackup("KitSQL", "KitCopia", backup, Path.GetTempPath());
            // Reads the same dispatch from both catalogs, reaching the copy through the same
            // connection string with only the catalog name changed.
            Assert.Equal(Ayuda.Codigos("14073IC04000003@"), Ayuda.Codigos("14073IC04000003@", Ayuda.Cadena.Replace("KitSQL", "KitCopia")));
        }

        const string Procedimiento = "CREATE PROCEDURE CodigosDeItem @icpl nvarchar(16), @nart int AS select ccpl from CPL where icpl = @icpl and (@nart is null or nart = @nart) order by ccpl";

        [Fact]
        public void LlamarStoredProcedure_mandaLosParametrosAgregadosYModificados()
        {
            Ayuda.Cargar("14073IC04000004@");
            clsSQL sql = new clsSQL(Ayuda.Cadena);
            sql.EjecutarQuery(Procedimiento);
            sql.InicializarParametros();
            sql.AgregarParametro("@icpl", "14073IC04000004@", SqlDbType.NVarChar, ParameterDirection.Input);
            sql.AgregarParametro("@nart", 1, SqlDbType.Int, ParameterDirection.Input);
            sql.AgregarParametro("@sobrante", "x", SqlDbType.NVarChar, ParameterDirection.Input);
            // Replacing 1 with 2 selects item 2, whose rows sorted by ccpl are SIMI-DESC-MERC-1
            // and SIMI-VALOR.
            sql.ModificarParametro("@nart", 2, SqlDbType.Int, ParameterDirection.Input);
            // If @sobrante were still sent, the call would fail, because the procedure declares no
            // such parameter.
            sql.EliminarParametro("@sobrante");
            sql.LlamarStoredProcedure("CodigosDeItem");
            Assert.Equal("SIMI-DESC-MERC-1,SIMI-VALOR", Ayuda.PrimeraColumna(sql));
            // A null value is sent as NULL, not left out as a missing parameter.
            sql.ModificarParametro("@nart", null, SqlDbType.Int, ParameterDirection.Input);
            sql.LlamarStoredProcedure("CodigosDeItem");
            // All six rows of the dispatch come back; the OTRO row has a different icpl.
            Assert.Equal(6, sql.DataSet.Tables[0].Rows.Count);

            // The list overload sends each value by name, and an empty one as NULL.
            List<clsParametro> valores = new List<clsParametro> { new clsParametro { Valor = "14073IC04000004@" }, new clsParametro { Valor = "" } };
            List<clsParametro> tipos = new List<clsParametro> { new clsParametro { Valor = "IN" }, new clsParametro { Valor = "IN" } };
            // Names are paired by position with valores and tipos.
            sql.LlamarStoredProcedure("CodigosDeItem", new List<string> { "@icpl", "@nart" }, valores, tipos);
            Assert.Equal(Ayuda.Codigos("14073IC04000004@"), Ayuda.PrimeraColumna(sql));
            Assert.Equal(6, sql.DataSet.Tables[0].Rows.Count);
        }
    }
}
