/*
 * Checks that failures reach the caller as COMException in four cases: a call before
 * Set_Appserver, an error raised inside the server, a call without retry after a restart, and a
 * call after Dispose.
 */
using System.Runtime.InteropServices;
using Xunit;

namespace KBpHiincBD.Tests
{
    public class ErroresTests
    {
        [Fact]
        public void LlamadaAntesDeSetAppserverEsCOMException()
        {
            var kb = new KBpHiinc();
            Assert.Throws<COMException>(() => kb.BuscarFechaServidor());
        }

        [Fact]
        public void FalloDelServidorEsCOMException()
        {
            using (var s = new Servidor())
            {
                object parametros = null, owner = null;
                // The stub's AS_Execute does not catch the SqliteException for the missing table,
                // so the call fails on the server side.
                Assert.Throws<COMException>(() => s.Kb.AS_Execute("x", "SELECT * FROM no_existe", ref parametros, ref owner));
            }
        }

        [Fact]
        public void SinReintentoTrasCaidaDaElTextoFijo()
        {
            using (var s = new Servidor())
            {
                s.Login("rosa", out object datos, out string texto);
                s.Reiniciar();
                // BuscarFechaServidor is expected not to reconnect after Reiniciar and to fail
                // with this fixed text.
                var ex = Assert.Throws<COMException>(() => s.Kb.BuscarFechaServidor());
                Assert.Equal("System.TimeoutException  El tiempo de inactividad ha sido superado, por favor ingrese nuevamente", ex.Message);
            }
        }

        [Fact]
        public void DisposeCierraElCanal()
        {
            using (var s = new Servidor())
            {
                // Leaving the using block disposes Kb a second time through Servidor.Dispose, so a
                // second Dispose must not throw.
                s.Kb.Dispose();
                Assert.Contains("ObjectDisposedException", Assert.Throws<COMException>(() => s.Kb.BuscarFechaServidor()).Message);
            }
        }
    }
}
