/*
 * Checks that calls with retry reconnect to a server restarted on the same port and log in again
 * with the last user. Also checks that a retry whose login is rejected surfaces the login text.
 */
using System;
using System.Runtime.InteropServices;
using Xunit;

namespace KBpHiincBD.Tests
{
    public class ReconexionTests : IDisposable
    {
        private readonly Servidor s = new Servidor();
        private object owner;

        public void Dispose() { s.Dispose(); }

        [Fact]
        public void LlamadasConReintentoReconectanYEntranDeNuevo()
        {
            s.Login("rosa", out object datos, out string texto);
            s.Sql("CREATE TABLE rec (id INTEGER)");
            s.Reiniciar();
            // The restart keeps the process-wide database, so rec still exists and is empty.
            Assert.Empty(s.Sql("SELECT * FROM rec"));
            s.Kb.AsignaEmpresa(new object[] { "EMP_ROSA" });
            // The stub keeps the user per session and sets it only in ProgramLogin, so "rosa"
            // shows that the new session was logged in again.
            Assert.Equal(new object[] { "rosa" }, (object[])Assert.Single(s.Sql("SELECT usuario FROM empresa WHERE empresa = ?", "EMP_ROSA")));
            s.Reiniciar();
            Assert.Equal(DBNull.Value, s.Kb.AS_ApplyUpdates("rec", new object[] { new object[] { 1 } }, -1, out int errores, ref owner));
            s.Reiniciar();
            object parametros = DBNull.Value;
            s.Kb.AS_GetRecords("rec", -1, out int recs, 0, null, ref parametros, ref owner);
            // The row inserted before the last restart is still there, so recs is 1.
            Assert.Equal(1, recs);
        }

        [Fact]
        public void ReintentoConLoginRechazadoDaSuTexto()
        {
            s.Login("", out object datos, out string texto);
            s.Reiniciar();
            // The stub rejects the empty user again on the new session, and its message becomes
            // the exception text.
            Assert.Equal("Usuario no valido", Assert.Throws<COMException>(() => s.Kb.EjecutarSQL(new object[] { "SELECT 1" }, out datos, out texto)).Message);
        }
    }
}
