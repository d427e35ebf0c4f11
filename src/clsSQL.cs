/*
 * Wraps one SqlConnection for ad-hoc SQL text, stored procedure calls, and backup and restore.
 * Each query or procedure call opens the connection, fills a fresh DataSet through a new
 * SqlDataAdapter, replaces nulls in the first table, and closes the connection, also on failure.
 * Results stay in the DataSet property until the next call overwrites them, so callers read it
 * right after the call. For the first stored procedure overload, parameters are staged beforehand
 * in the Parametros list.
 */
namespace Alpha.DJAIFIX {
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.Collections.Generic;

    public class clsSQL {
        private string c_ConnectionString;
        private SqlConnection c_Connection;
        private SqlDataAdapter c_da;
        private DataSet c_ds;
        private SqlCommand c_Command;
        /// <summary>
        /// Parameters staged for the single-argument LlamarStoredProcedure; this stays null until
        /// InicializarParametros is called.
        /// </summary>
        private List<clsParametro> c_Parametros;
        /// <summary>
        /// Holds the parameter added most recently by AgregarParametro.
        /// </summary>
        private clsParametro c_Parametro;

        #region "Constructores"

        public string ConnectionString {
            get {
                return c_ConnectionString;
            }
            set {
                c_ConnectionString = value;
            }
        }

        public SqlConnection Connection {
            get {
                return c_Connection;
            }
            set {
                c_Connection = value;
            }
        }

        public SqlDataAdapter DataAdapter {
            get {
                return c_da;
            }
            set {
                c_da = value;
            }
        }

        public DataSet DataSet {
            get {
                return c_ds;
            }
            set {
                c_ds = value;
            }
        }

        public SqlCommand Command {
            get {
                return c_Command;
            }
            set {
                c_Command = value;
            }
        }

        public List<clsParametro> Parametros {
            get {
                return c_Parametros;
            }
            set {
                c_Parametros = value;
            }
        }

        public clsParametro Parametro {
            get {
                return c_Parametro;
            }
            set {
                c_Parametro = value;
            }
        }

        public clsSQL(string DataSource, string NombreBase) {
            Connection = new SqlConnection();
            // Integrated Security makes the connection use the Windows account of the running
            // process instead of a SQL login.
            ConnectionString = "Data Source=" + DataSource + ";Initial Catalog=" + NombreBase + ";Integrated Security=True";
            Connection.ConnectionString = ConnectionString;
            // The constructor opens and immediately closes the connection to test it, so a bad
            // server, database or login throws at construction.
            AbrirConexion();
            CerrarConexion();
        }

        public clsSQL(string DataSource, string NombreBase, string Usuario, string Contraseña) {
            Connection = new SqlConnection();
            ConnectionString = "Data Source=" + DataSource + ";Initial Catalog=" + NombreBase + ";User ID = " + Usuario + ";Password=" + Contraseña + ";";
            Connection.ConnectionString = ConnectionString;
            AbrirConexion();
            CerrarConexion();
        }

        public clsSQL(string ConnectionString) {
            Connection = new SqlConnection();
            this.ConnectionString = ConnectionString;
            Connection.ConnectionString = this.ConnectionString;
            AbrirConexion();
            CerrarConexion();
        }

        #endregion

        public void AbrirConexion() {
            Connection.Open();
        }

        public void CerrarConexion() {
            Connection.Close();
        }

        /// <summary>
        /// On failure the connection is closed before the error is passed on.
        /// </summary>
        public void EjecutarQuery(string Query) {
            // The connection must be closed on entry, because SqlConnection.Open throws on a
            // connection that is already open.
            try {
                AbrirConexion();
                DataAdapter = new SqlDataAdapter(Query, Connection);
                // Each call replaces DataSet, so results from an earlier query are lost. A
                // statement that returns no rows leaves the set with no tables.
                DataSet = new DataSet();
                DataAdapter.Fill(DataSet);
                SacarNulosDataSet(DataSet);
                CerrarConexion();
            }
            catch (Exception) {
                CerrarConexion();
                throw;
            }
        }

        #region Stored Procedures

        public void InicializarParametros() {
            // This must run before AgregarParametro, or that method throws on the null list.
            // Calling it again also clears parameters left over from an earlier call.
            Parametros = new List<clsParametro>();
        }

        public void AgregarParametro(string Nombre, object Valor, SqlDbType Tipo, ParameterDirection Direccion) {
            Parametro = new clsParametro();
            Parametro.Nombre = Nombre;
            Parametro.Valor = Valor;
            Parametro.Tipo = Tipo;
            Parametro.Direccion = Direccion;
            Parametros.Add(Parametro);
        }

        public void EliminarParametro(string Nombre) {
            // Removes every parameter whose name matches exactly, case-sensitively; if none match,
            // nothing changes.
            Parametros.RemoveAll(_Parametro => _Parametro.Nombre == Nombre);
        }

        public void ModificarParametro(string Nombre, object NuevoValor, SqlDbType NuevoTipo, ParameterDirection NuevaDireccion) {
            // Updates every entry with a matching name; an unknown name is silently ignored.
            foreach (clsParametro _Parametro in Parametros) {
                if (_Parametro.Nombre == Nombre) {
                    _Parametro.Valor = NuevoValor;
                    _Parametro.Tipo = NuevoTipo;
                    _Parametro.Direccion = NuevaDireccion;
                }
            }
        }

        public void LlamarStoredProcedure(string NombreStoredProcedure) {
            try {
                AbrirConexion();
                // A new command is built for each call and kept in Command, so callers can read
                // output parameter values from it after the call returns.
                Command = new SqlCommand(NombreStoredProcedure, Connection);
                Command.CommandType = CommandType.StoredProcedure;
                foreach (clsParametro _Parametro in Parametros) {
                    // Each parameter gets its stored Tipo, and a null value is sent as NULL.
                    Command.Parameters.Add(_Parametro.Nombre, _Parametro.Tipo).Value = _Parametro.Valor ?? DBNull.Value;
                    // The parameter is looked up by name to set its direction, so each staged name
                    // must be distinct.
                    Command.Parameters[_Parametro.Nombre].Direction = _Parametro.Direccion;
                }
                DataAdapter = new SqlDataAdapter(Command);
                DataSet = new DataSet();
                DataAdapter.Fill(DataSet);
                SacarNulosDataSet(DataSet);
                CerrarConexion();
            }
            catch (Exception) {
                CerrarConexion();
                throw;
            }
        }

        public void LlamarStoredProcedure(string NombreStoredProcedure, List<string> NombresParametros, List<clsParametro> ValoresParametros, List<clsParametro> TiposParametros) {
            try {
                AbrirConexion();
                Command = new SqlCommand(NombreStoredProcedure, Connection);
                Command.CommandType = CommandType.StoredProcedure;
                for (int i = 0; i < NombresParametros.Count; i++) {
                    // An empty value is sent as NULL and every parameter is typed NVarChar; the three
                    // lists are read by the same index and must be at least as long as the names list.
                    Command.Parameters.Add(NombresParametros[i], SqlDbType.NVarChar).Value = string.IsNullOrEmpty(ValoresParametros[i].ToString()) ? (object)DBNull.Value : ValoresParametros[i].ToString();
                    // Only the exact text "OUT" gives an output parameter; "IN" and any other
                    // text, such as "INOUT", give an input parameter.
                    if (TiposParametros[i].ToString() == "IN")
                        Command.Parameters[NombresParametros[i]].Direction = ParameterDirection.Input;
                    else if (TiposParametros[i].ToString() == "OUT")
                        Command.Parameters[NombresParametros[i]].Direction = ParameterDirection.Output;
                    else
                        Command.Parameters[NombresParametros[i]].Direction = ParameterDirection.Input;
                }
                DataAdapter = new SqlDataAdapter(Command);
                DataSet = new DataSet();
                DataAdapter.Fill(DataSet);
                SacarNulosDataSet(DataSet);
                CerrarConexion();
            }
            catch (Exception) {
                CerrarConexion();
                throw;
            }
        }

        #endregion

        public object ChequearCadenaVacia(string Valor) {
            // Turns an empty or null string into NULL; any other value must parse as an integer,
            // e.g. "12" gives 12, while "abc" throws FormatException.
            if (string.IsNullOrEmpty(Valor))
                return System.DBNull.Value;
            else
                return Convert.ToInt32(Valor);
        }

        public object ChequearNull(object Valor) {
            // Turns null into an empty string and returns any other value unchanged.
            if (Valor == null)
                return "";
            else
                return Valor;
        }

        private static string CitarNombre(string Nombre) {
            // Wraps a name in brackets and doubles any closing bracket, so a]b becomes [a]]b] and
            // stays one identifier.
            return "[" + (Nombre ?? "").Replace("]", "]]") + "]";
        }

        private static string EscaparTexto(string Valor) {
            return (Valor ?? "").Replace("'", "''");
        }

        public void HacerBackup(string NombreBaseDeDatos, string Path) {
            // Both statements run in one batch, and the recovery model is switched to SIMPLE
            // permanently before the backup is written.
            EjecutarQuery("ALTER database " + CitarNombre(NombreBaseDeDatos) + " SET RECOVERY SIMPLE backup database " + CitarNombre(NombreBaseDeDatos) + " TO DISK = '" + EscaparTexto(Path) + "'");
        }

        public void RestaurarBackup(string NombreBaseDeDatosOrigen, string NombreBaseDeDatosDestino, string PathArchivoBackUp, string PathDestinoMdf) {
            // This assumes the backup's logical file names are the origin name and the origin name
            // plus _log. PathDestinoMdf is joined directly to the target name, so it needs a
            // trailing separator: "D:\Datos\" with "Copia" gives D:\Datos\Copia.mdf.
            EjecutarQuery("RESTORE DATABASE " + CitarNombre(NombreBaseDeDatosDestino) + " FROM DISK = '" + EscaparTexto(PathArchivoBackUp) + "' With MOVE '" + EscaparTexto(NombreBaseDeDatosOrigen) + "' TO '" + EscaparTexto(PathDestinoMdf) + EscaparTexto(NombreBaseDeDatosDestino) + ".mdf', MOVE '" + EscaparTexto(NombreBaseDeDatosOrigen) + "_log' TO '" + EscaparTexto(PathDestinoMdf) + EscaparTexto(NombreBaseDeDatosDestino) + "_log.ldf'");
        }

        private void SacarNulosDataSet(DataSet DataSet1) {
            // Only the first table is processed. Null strings become empty strings and other null
            // values become 0, so callers cannot tell a stored NULL from these values.
            if (DataSet1.Tables.Count > 0) {
                foreach (DataRow _Fila in DataSet1.Tables[0].Rows) {
                    foreach (DataColumn _Columna in DataSet1.Tables[0].Columns) {
                        if (_Fila.IsNull(_Columna)) {
                            if (_Columna.DataType.ToString() == "System.String") {
                                _Fila[_Columna] = "";
                            } else {
                                _Fila[_Columna] = 0;
                            }
                        }
                    }
                }
            }
        }
    }
}
