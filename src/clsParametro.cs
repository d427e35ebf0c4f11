namespace Alpha.DJAIFIX {
    using System.Data;

    /// <summary>
    /// One parameter of a stored-procedure call made through clsSQL; ToString gives the text of
    /// its value ("" for null), which is what the list overload of LlamarStoredProcedure sends.
    /// </summary>
    public class clsParametro {
        private string c_Nombre;
        private object c_Valor;
        private SqlDbType c_Tipo;
        private ParameterDirection c_Direccion;

        public string Nombre {
            get {
                return c_Nombre;
            }
            set {
                c_Nombre = value;
            }
        }

        public object Valor {
            get {
                return c_Valor;
            }
            set {
                c_Valor = value;
            }
        }

        public SqlDbType Tipo {
            get {
                return c_Tipo;
            }
            set {
                c_Tipo = value;
            }
        }

        public ParameterDirection Direccion {
            get {
                return c_Direccion;
            }
            set {
                c_Direccion = value;
            }
        }

        public override string ToString() {
            return c_Valor == null ? "" : c_Valor.ToString();
        }
    }
}
