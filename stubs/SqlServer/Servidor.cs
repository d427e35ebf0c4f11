// Stand-in for SQL Server. Speaks the part of TDS that Mono's SqlClient uses (PRELOGIN without
// encryption, LOGIN7, SQL batch, RPC) and hands the SQL to SQLite through Microsoft.Data.Sqlite,
// one database file per catalog; a new catalog gets the schema file.
// The T-SQL that SQLite lacks gets its plainest equivalent: ALTER DATABASE ... SET RECOVERY is
// accepted, BACKUP copies a catalog to a file, RESTORE makes a catalog from that copy and
// CREATE PROCEDURE keeps a body that an RPC call runs with its parameters bound by name.
// Settings: --port N (1433), --data FOLDER (data, beside this program), --schema FILE (the
// program's src/KitSQL.sql, copied beside this program).
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

static class Servidor
{
    static string Datos, Esquema;
    static readonly object Candado = new object();
    const string Nombre = @"(\[(?:[^\]]|\]\])*\]|[^\s\[]+)";
    const RegexOptions Opciones = RegexOptions.IgnoreCase | RegexOptions.Singleline;
    static readonly Regex Recuperacion = new Regex(@"^\s*ALTER\s+DATABASE\s+" + Nombre + @"\s+SET\s+RECOVERY\s+\w+", Opciones);
    static readonly Regex Backup = new Regex(@"^\s*BACKUP\s+DATABASE\s+" + Nombre + @"\s+TO\s+DISK\s*=\s*'((?:[^']|'')*)'", Opciones);
    static readonly Regex Restore = new Regex(@"^\s*RESTORE\s+DATABASE\s+" + Nombre + @"\s+FROM\s+DISK\s*=\s*'((?:[^']|'')*)'(\s+WITH\s.*)?\s*$", Opciones);
    static readonly Regex Procedimiento = new Regex(@"^\s*CREATE\s+PROC(?:EDURE)?\s+" + Nombre + @"(.*?)\bAS\b(.*)$", Opciones);

    static void Main(string[] args)
    {
        int puerto = int.Parse(Opcion(args, "--port", "1433"));
        Datos = Path.GetFullPath(Opcion(args, "--data", Path.Combine(AppContext.BaseDirectory, "data")));
        Esquema = Path.GetFullPath(Opcion(args, "--schema", Path.Combine(AppContext.BaseDirectory, "KitSQL.sql")));
        Directory.CreateDirectory(Datos);
        TcpListener escucha = new TcpListener(IPAddress.Loopback, puerto);
        escucha.Start();
        Console.WriteLine("SQL Server (stand-in) en 127.0.0.1:" + puerto + ", datos en " + Datos);
        while (true)
        {
            TcpClient cliente = escucha.AcceptTcpClient();
            new Thread(() => Atender(cliente)) { IsBackground = true }.Start();
        }
    }

    static string Opcion(string[] args, string nombre, string porDefecto)
    {
        int i = Array.IndexOf(args, nombre);
        return i >= 0 && i + 1 < args.Length ? args[i + 1] : porDefecto;
    }

    static void Atender(TcpClient cliente)
    {
        string catalogo = "master";
        using (cliente)
        using (NetworkStream red = cliente.GetStream())
        {
            try
            {
                byte tipo;
                byte[] datos;
                while ((datos = Leer(red, out tipo)) != null)
                {
                    Respuesta r = new Respuesta();
                    lock (Candado)
                    {
                        if (tipo == 0x12) r.PreLogin();
                        else if (tipo == 0x10) r.Login(catalogo = Login(datos));
                        else if (tipo == 0x01) Lote(catalogo, datos, r);
                        else if (tipo == 0x03) Rpc(catalogo, datos, r);
                        else r.Done(0xFD, 0x20, 0);
                    }
                    r.Enviar(red);
                }
            }
            catch (IOException) { }
        }
    }

    // One message: its packets up to the one marked end of message; null when the client leaves.
    static byte[] Leer(Stream red, out byte tipo)
    {
        MemoryStream mensaje = new MemoryStream();
        byte[] encabezado = new byte[8];
        do
        {
            tipo = 0;
            if (red.ReadAtLeast(encabezado, 8, false) < 8) return null;
            tipo = encabezado[0];
            byte[] cuerpo = new byte[((encabezado[2] << 8) | encabezado[3]) - 8];
            red.ReadExactly(cuerpo);
            mensaje.Write(cuerpo);
        } while ((encabezado[1] & 1) == 0);
        return mensaje.ToArray();
    }

    static string Login(byte[] d)
    {
        // LOGIN7 keeps the offset and length (in characters) of the catalog name at bytes 68 and 70.
        string catalogo = Encoding.Unicode.GetString(d, BitConverter.ToUInt16(d, 68), BitConverter.ToUInt16(d, 70) * 2);
        catalogo = catalogo.Length == 0 ? "master" : catalogo;
        Abrir(catalogo, true).Dispose();
        return catalogo;
    }

    static string Archivo(string catalogo)
    {
        return Path.Combine(Datos, catalogo.ToLowerInvariant() + ".db");
    }

    static SqliteConnection Abrir(string catalogo, bool crear)
    {
        string archivo = Archivo(catalogo);
        bool nuevo = !File.Exists(archivo);
        if (nuevo && !crear) throw new InvalidOperationException("Database '" + catalogo + "' does not exist.");
        SqliteConnection con = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = archivo, Pooling = false }.ToString());
        con.Open();
        if (nuevo)
        {
            using SqliteCommand cmd = con.CreateCommand();
            cmd.CommandText = File.ReadAllText(Esquema) + ";\nCREATE TABLE __procedimientos (nombre TEXT PRIMARY KEY, parametros TEXT, cuerpo TEXT)";
            cmd.ExecuteNonQuery();
        }
        return con;
    }

    // SQL batch and RPC begin with ALL_HEADERS, whose first four bytes give its length.
    static void Lote(string catalogo, byte[] d, Respuesta r)
    {
        int p = BitConverter.ToInt32(d, 0);
        Ejecutar(catalogo, Encoding.Unicode.GetString(d, p, d.Length - p), null, r);
    }

    static void Rpc(string catalogo, byte[] d, Respuesta r)
    {
        Dictionary<string, object> parametros = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        string procedimiento = null;
        try
        {
            int p = BitConverter.ToInt32(d, 0);
            int largo = BitConverter.ToUInt16(d, p);
            if (largo == 0xFFFF) throw new NotSupportedException("Only stored procedures called by name are supported.");
            procedimiento = SinCorchetes(Encoding.Unicode.GetString(d, p + 2, largo * 2));
            p += 2 + largo * 2 + 2;
            while (p < d.Length)
            {
                string nombre = Encoding.Unicode.GetString(d, p + 1, d[p] * 2);
                p += 1 + d[p] * 2;
                // Status bit 0x02 asks for the procedure's default: the parameter counts as not supplied.
                bool porDefecto = (d[p++] & 0x02) != 0;
                object valor = Valor(d, ref p);
                if (!porDefecto) parametros[nombre] = valor;
            }
        }
        catch (Exception ex)
        {
            r.Error(ex.Message);
            r.Done(0xFE, 0x02, 0);
            return;
        }
        Ejecutar(catalogo, null, parametros, r, procedimiento);
    }

    // A parameter's TYPE_INFO and value: integers, bit, float and the character types.
    static object Valor(byte[] d, ref int p)
    {
        byte tipo = d[p++];
        if (tipo == 0x26 || tipo == 0x68 || tipo == 0x6D)
        {
            int l = d[p + 1];
            p += 2 + l;
            if (l == 0) return null;
            if (tipo == 0x6D) return l == 4 ? BitConverter.ToSingle(d, p - l) : BitConverter.ToDouble(d, p - l);
            return l == 1 ? d[p - l] : l == 2 ? BitConverter.ToInt16(d, p - l) : l == 4 ? BitConverter.ToInt32(d, p - l) : BitConverter.ToInt64(d, p - l);
        }
        if (tipo == 0xE7 || tipo == 0xA7 || tipo == 0xEF || tipo == 0xAF)
        {
            int maximo = BitConverter.ToUInt16(d, p);
            p += 7;
            MemoryStream bytes = new MemoryStream();
            if (maximo == 0xFFFF)
            {
                // PLP: total length (all ones for NULL), then chunks ended by a chunk of length 0.
                bool nulo = BitConverter.ToUInt64(d, p) == ulong.MaxValue;
                p += 8;
                if (nulo) return null;
                for (int trozo; (trozo = BitConverter.ToInt32(d, p)) != 0; p += 4 + trozo) bytes.Write(d, p + 4, trozo);
                p += 4;
            }
            else
            {
                int l = BitConverter.ToUInt16(d, p);
                p += 2;
                if (l == 0xFFFF) return null;
                bytes.Write(d, p, l);
                p += l;
            }
            return (tipo == 0xE7 || tipo == 0xEF ? Encoding.Unicode : Encoding.Latin1).GetString(bytes.ToArray());
        }
        throw new NotSupportedException("Parameter type 0x" + tipo.ToString("X2") + " is not supported.");
    }

    static string SinCorchetes(string nombre)
    {
        return nombre.StartsWith("[") ? nombre.Substring(1, nombre.Length - 2).Replace("]]", "]") : nombre;
    }

    static string Literal(string texto)
    {
        return texto.Replace("''", "'");
    }

    // Runs a batch, or the body of a stored procedure, and answers with its results or its error;
    // a procedure's answer ends in DONEPROC, a batch's in DONE.
    static void Ejecutar(string catalogo, string sql, Dictionary<string, object> parametros, Respuesta r, string procedimiento = null)
    {
        byte fin = procedimiento != null ? (byte)0xFE : (byte)0xFD;
        try
        {
            Match m;
            while (sql != null)
            {
                if ((m = Recuperacion.Match(sql)).Success) { }
                else if ((m = Backup.Match(sql)).Success)
                {
                    Abrir(SinCorchetes(m.Groups[1].Value), false).Dispose();
                    File.Copy(Archivo(SinCorchetes(m.Groups[1].Value)), Literal(m.Groups[2].Value), true);
                }
                else if ((m = Restore.Match(sql)).Success)
                {
                    File.Copy(Literal(m.Groups[2].Value), Archivo(SinCorchetes(m.Groups[1].Value)), true);
                }
                else break;
                sql = sql.Substring(m.Length);
            }
            using SqliteConnection con = Abrir(catalogo, true);
            using SqliteCommand cmd = con.CreateCommand();
            if (sql != null && (m = Procedimiento.Match(sql)).Success)
            {
                cmd.CommandText = "INSERT INTO __procedimientos VALUES (@nombre, @parametros, @cuerpo)";
                cmd.Parameters.AddWithValue("@nombre", SinCorchetes(m.Groups[1].Value));
                cmd.Parameters.AddWithValue("@parametros", m.Groups[2].Value);
                cmd.Parameters.AddWithValue("@cuerpo", m.Groups[3].Value);
                cmd.ExecuteNonQuery();
                sql = "";
            }
            else if (procedimiento != null)
            {
                cmd.CommandText = "SELECT parametros, cuerpo FROM __procedimientos WHERE nombre = @nombre";
                cmd.Parameters.AddWithValue("@nombre", procedimiento);
                string declarados;
                using (SqliteDataReader lector = cmd.ExecuteReader())
                {
                    if (!lector.Read()) throw new InvalidOperationException("Could not find stored procedure '" + procedimiento + "'.");
                    declarados = lector.GetString(0);
                    sql = lector.GetString(1);
                }
                cmd.Parameters.Clear();
                foreach (KeyValuePair<string, object> parametro in parametros)
                {
                    // Like SQL Server, a parameter that the procedure does not declare is refused.
                    if (!Regex.IsMatch(declarados, Regex.Escape(parametro.Key) + @"\b", RegexOptions.IgnoreCase))
                        throw new InvalidOperationException("Procedure or function '" + procedimiento + "' has too many arguments specified.");
                    cmd.Parameters.AddWithValue(parametro.Key, parametro.Value ?? DBNull.Value);
                }
                foreach (Match declarado in Regex.Matches(declarados, @"(@\w+)\s+\w+(\s*\([^)]*\))?\s*(=)?"))
                    if (!declarado.Groups[3].Success && !parametros.ContainsKey(declarado.Groups[1].Value))
                        throw new InvalidOperationException("Procedure or function '" + procedimiento + "' expects parameter '" + declarado.Groups[1].Value + "', which was not supplied.");
            }
            int afectadas = -1;
            if (sql.Trim().Length > 0)
            {
                cmd.CommandText = sql;
                using SqliteDataReader lector = cmd.ExecuteReader();
                do
                {
                    if (lector.FieldCount == 0) continue;
                    List<object[]> filas = new List<object[]>();
                    while (lector.Read())
                    {
                        object[] fila = new object[lector.FieldCount];
                        lector.GetValues(fila);
                        filas.Add(fila);
                    }
                    r.Resultado(lector, filas, fin == 0xFE ? (byte)0xFF : (byte)0xFD);
                } while (lector.NextResult());
                afectadas = lector.RecordsAffected;
            }
            if (fin == 0xFE) r.Estado();
            r.Done(fin, (ushort)(afectadas >= 0 ? 0x10 : 0), Math.Max(afectadas, 0));
        }
        catch (Exception ex)
        {
            r.Error(ex.Message);
            r.Done(fin, 0x02, 0);
        }
    }
}

// The tokens of one answer, sent as packets of type 4 (tabular result).
class Respuesta
{
    static readonly byte[] Colacion = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
    readonly MemoryStream ms = new MemoryStream();
    readonly BinaryWriter w;

    public Respuesta()
    {
        w = new BinaryWriter(ms);
    }

    void BVarchar(string s)
    {
        w.Write((byte)s.Length);
        w.Write(Encoding.Unicode.GetBytes(s));
    }

    void ConLargo(byte token, Action cuerpo)
    {
        w.Write(token);
        long inicio = ms.Position;
        w.Write((ushort)0);
        cuerpo();
        long fin = ms.Position;
        ms.Position = inicio;
        w.Write((ushort)(fin - inicio - 2));
        ms.Position = fin;
    }

    // VERSION and ENCRYPTION, the latter "not supported", so the session stays in clear text.
    public void PreLogin()
    {
        w.Write(new byte[] { 0x00, 0, 11, 0, 6, 0x01, 0, 17, 0, 1, 0xFF, 15, 0, 0x07, 0xD0, 0, 0, 0x02 });
    }

    public void Login(string catalogo)
    {
        ConLargo(0xE3, () => { w.Write((byte)1); BVarchar(catalogo); BVarchar("master"); });
        ConLargo(0xE3, () => { w.Write((byte)7); w.Write((byte)5); w.Write(Colacion); w.Write((byte)0); });
        ConLargo(0xAD, () => { w.Write((byte)1); w.Write(new byte[] { 0x74, 0, 0, 4 }); BVarchar("Microsoft SQL Server"); w.Write(new byte[] { 15, 0, 0x07, 0xD0 }); });
        Done(0xFD, 0, 0);
    }

    public void Done(byte token, ushort estado, long filas)
    {
        w.Write(token);
        w.Write(estado);
        w.Write((ushort)0xC1);
        w.Write(filas);
    }

    public void Estado()
    {
        w.Write((byte)0x79);
        w.Write(0);
    }

    public void Error(string mensaje)
    {
        ConLargo(0xAA, () =>
        {
            w.Write(50000);
            w.Write((byte)1);
            w.Write((byte)16);
            w.Write((ushort)mensaje.Length);
            w.Write(Encoding.Unicode.GetBytes(mensaje));
            BVarchar("SqlServer");
            BVarchar("");
            w.Write(1);
        });
    }

    // Each column is bigint, float or nvarchar(max), by the widest of its values (else its declared type).
    public void Resultado(SqliteDataReader lector, List<object[]> filas, byte done)
    {
        byte[] tipos = new byte[lector.FieldCount];
        w.Write((byte)0x81);
        w.Write((ushort)tipos.Length);
        for (int i = 0; i < tipos.Length; i++)
        {
            int nivel = 0;
            foreach (object[] fila in filas)
                if (!(fila[i] is DBNull)) nivel = Math.Max(nivel, fila[i] is long ? 1 : fila[i] is double ? 2 : 3);
            if (nivel == 0)
            {
                string declarado = lector.GetDataTypeName(i).ToUpperInvariant();
                nivel = declarado.Contains("INT") ? 1 : declarado.Contains("REAL") || declarado.Contains("FLOA") || declarado.Contains("DOUB") ? 2 : 3;
            }
            tipos[i] = nivel == 1 ? (byte)0x26 : nivel == 2 ? (byte)0x6D : (byte)0xE7;
            w.Write(0);
            w.Write((ushort)1);
            w.Write(tipos[i]);
            if (tipos[i] == 0xE7)
            {
                w.Write((ushort)0xFFFF);
                w.Write(Colacion);
            }
            else w.Write((byte)8);
            BVarchar(lector.GetName(i));
        }
        foreach (object[] fila in filas)
        {
            w.Write((byte)0xD1);
            for (int i = 0; i < tipos.Length; i++)
            {
                object v = fila[i];
                if (tipos[i] == 0xE7)
                {
                    if (v is DBNull)
                    {
                        w.Write(ulong.MaxValue);
                        continue;
                    }
                    byte[] texto = Encoding.Unicode.GetBytes(Convert.ToString(v, CultureInfo.InvariantCulture));
                    w.Write((ulong)texto.Length);
                    if (texto.Length > 0)
                    {
                        w.Write(texto.Length);
                        w.Write(texto);
                    }
                    w.Write(0);
                }
                else if (v is DBNull) w.Write((byte)0);
                else
                {
                    w.Write((byte)8);
                    if (tipos[i] == 0x26) w.Write(Convert.ToInt64(v));
                    else w.Write(Convert.ToDouble(v, CultureInfo.InvariantCulture));
                }
            }
        }
        Done(done, 0x11, filas.Count);
    }

    public void Enviar(Stream red)
    {
        byte[] datos = ms.ToArray();
        int p = 0;
        byte paquete = 1;
        do
        {
            int largo = Math.Min(4088, datos.Length - p);
            bool ultimo = p + largo == datos.Length;
            red.Write(new byte[] { 0x04, (byte)(ultimo ? 1 : 0), (byte)((largo + 8) >> 8), (byte)(largo + 8), 0, 0, paquete++, 0 });
            red.Write(datos, p, largo);
            p += largo;
        } while (p < datos.Length);
    }
}
