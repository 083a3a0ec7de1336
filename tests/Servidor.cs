using System;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using Xunit;

namespace KBpHiincBD.Tests
{
    /* Abre el servidor de reemplazo en un puerto libre y un KBpHiinc conectado a el */
    public class Servidor : IDisposable
    {
        public ServiceHost Host;
        public readonly int Puerto;
        public readonly KBpHiinc Kb = new KBpHiinc();

        public Servidor()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Puerto = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Host = AppServer.AppServer.Abrir(Puerto);
            Kb.Set_Appserver("localhost", Puerto.ToString());
        }

        public int Login(string usuario, out object datos, out string texto)
        {
            return Kb.ProgramLogin(new object[] { usuario, "clave" }, out datos, out texto);
        }

        /* El servidor se cae y otro abre en el mismo puerto */
        public void Reiniciar()
        {
            Host.Close();
            Host = AppServer.AppServer.Abrir(Puerto);
        }

        public object[] Sql(params object[] entrada)
        {
            Assert.Equal(0, Kb.EjecutarSQL(entrada, out object filas, out string error));
            return (object[])filas;
        }

        public void Dispose()
        {
            Kb.Dispose();
            Host.Close();
        }
    }
}
