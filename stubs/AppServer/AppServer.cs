// Stand-in for the application server, which is another program and can't be had here. It hosts the
// contract IKBpHiincWCF over net.tcp and answers from one in-memory SQLite database; it is not the server.

using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using Mono.Data.Sqlite;
using KBpHiincBD.KactusDiscovery;
using KBpHiincBD.ServiceReference;

namespace AppServer
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class AppServer : IKBpHiincWCF
    {
        /* Una sola base en memoria para toda la vida del proceso, compartida por todas las sesiones */
        private static readonly SqliteConnection db = Crear();
        private string usuario;

        public static void Main(string[] args)
        {
            var host = Abrir(int.Parse(args[0]));
            Console.WriteLine("AppServer escuchando en " + host.Description.Endpoints[0].Address);
            Console.In.ReadToEnd();
            host.Close();
        }

        /* Abre el servidor en net.tcp://localhost:puerto/IKBpHiincWCF */
        public static ServiceHost Abrir(int puerto)
        {
            var host = new ServiceHost(typeof(AppServer));
            var endpoint = host.AddServiceEndpoint(typeof(IKBpHiincWCF), new NetTcpBinding(SecurityMode.None), "net.tcp://localhost:" + puerto + "/IKBpHiincWCF");
            TiposConocidosBehavior.Aplicar(endpoint);
            host.Open();
            return host;
        }

        private static SqliteConnection Crear()
        {
            var conexion = new SqliteConnection("Data Source=:memory:");
            conexion.Open();
            using (var cmd = conexion.CreateCommand())
            {
                cmd.CommandText = "CREATE TABLE salidas (codigo TEXT, fecha TEXT); CREATE TABLE empresa (usuario TEXT, empresa TEXT)";
                cmd.ExecuteNonQuery();
            }
            return conexion;
        }

        /* Ejecuta sql con los valores como parametros y devuelve las filas leidas, NULL como null */
        private static object[] Ejecutar(string sql, IEnumerable<object> valores)
        {
            lock (db)
            {
                using (var cmd = db.CreateCommand())
                {
                    cmd.CommandText = sql;
                    foreach (var valor in valores ?? new object[0]) { cmd.Parameters.Add(new SqliteParameter { Value = valor }); }
                    using (var reader = cmd.ExecuteReader())
                    {
                        var filas = new List<object>();
                        while (reader.Read())
                        {
                            var fila = new object[reader.FieldCount];
                            reader.GetValues(fila);
                            filas.Add(fila.Select(v => v is DBNull ? null : v).ToArray());
                        }
                        return filas.ToArray();
                    }
                }
            }
        }

        private static string Tabla(string proveedor) { return "\"" + proveedor.Replace("\"", "\"\"") + "\""; }

        private static object[] Columnas(string proveedor)
        {
            return Ejecutar("PRAGMA table_info(" + Tabla(proveedor) + ")", null).Select(f => ((object[])f)[1]).ToArray();
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Console.WriteLine("ProgramLogin " + pDataIN[0]);
            pDataOUT = new object[0];
            pStError = "";
            if (string.IsNullOrEmpty(pDataIN[0] as string)) { pStError = "Usuario no valido"; return 1; }
            usuario = (string)pDataIN[0];
            pDataOUT = new object[] { usuario };
            return 0;
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Console.WriteLine("EjecutarSQL " + pDataIN[0]);
            pStError = "";
            try { pDataOUT = Ejecutar((string)pDataIN[0], pDataIN.Skip(1)); return 0; }
            catch (SqliteException ex) { pDataOUT = new object[0]; pStError = ex.Message; return 1; }
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            Console.WriteLine("Generic");
            pDataOUT = pDataIN;
            return pDataIN.Length;
        }

        public DateTime BuscarFechaServidor()
        {
            Console.WriteLine("BuscarFechaServidor");
            return DateTime.Now;
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            Console.WriteLine("BuscarPathProgramaArreglo");
            pDataOUT = pArrPrograma.Select(p => (object)(p + ".exe " + pStParams)).ToArray();
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            Console.WriteLine("ActualizarSalidas " + pStCodProg);
            Ejecutar("INSERT INTO salidas VALUES (?, ?)", new object[] { pStCodProg, DateTime.Now.ToString("s") });
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            Console.WriteLine("AsignaEmpresa " + pDataIN[0]);
            Ejecutar("INSERT INTO empresa VALUES (?, ?)", new object[] { usuario, pDataIN[0] });
        }

        public int GenerarRMT(object[] pDataIN)
        {
            Console.WriteLine("GenerarRMT");
            return pDataIN.Length;
        }

        public object AS_GetProviderNames()
        {
            Console.WriteLine("AS_GetProviderNames");
            return string.Join(",", Ejecutar("SELECT name FROM sqlite_master WHERE type = 'table'", null).Select(f => ((object[])f)[0]));
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            Console.WriteLine("AS_GetParams " + ProviderName);
            return Columnas(ProviderName);
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            Console.WriteLine("AS_GetRecords " + ProviderName);
            var filas = string.IsNullOrEmpty(CommandText) ? Ejecutar("SELECT * FROM " + Tabla(ProviderName), null) : Ejecutar(CommandText, Params);
            if (Count != -1) { filas = filas.Take(Count).ToArray(); }
            RecsOut = filas.Length;
            return filas;
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            Console.WriteLine("AS_ApplyUpdates " + ProviderName);
            var errores = new List<object>();
            foreach (object[] fila in (object[])Delta)
            {
                try { Ejecutar("INSERT INTO " + Tabla(ProviderName) + " VALUES (" + string.Join(", ", fila.Select(v => "?")) + ")", fila); }
                catch (SqliteException ex) { errores.Add(ex.Message); }
            }
            ErrorCount = errores.Count;
            return errores.Count == 0 ? null : errores.ToArray();
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            Console.WriteLine("AS_RowRequest " + ProviderName);
            return Ejecutar("SELECT * FROM " + Tabla(ProviderName) + " WHERE " + Tabla((string)Columnas(ProviderName)[0]) + " = ?", new[] { Row });
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            Console.WriteLine("AS_DataRequest " + ProviderName);
            return Data;
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            Console.WriteLine("AS_Execute " + ProviderName);
            Ejecutar(CommandText, Params as object[]);
        }
    }
}
