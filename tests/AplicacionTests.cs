using System;
using Xunit;

namespace KBpHiincBD.Tests
{
    public class AplicacionTests : IDisposable
    {
        private readonly Servidor s = new Servidor();

        public void Dispose() { s.Dispose(); }

        [Fact]
        public void LoginAceptadoYRechazado()
        {
            // The stub accepts any non-empty user, returns 0 and echoes the name back. An empty
            // name gives 1 with a fixed message.
            Assert.Equal(0, s.Login("ana", out object datos, out string texto));
            Assert.Equal(new object[] { "ana" }, (object[])datos);
            Assert.Equal(1, s.Login("", out datos, out texto));
            Assert.Equal("Usuario no valido", texto);
        }

        [Fact]
        public void FechaDelServidor()
        {
            // Both ends read the same machine clock, so one minute either side is enough.
            Assert.InRange(s.Kb.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }

        [Fact]
        public void EjecutarSQLConValorYConError()
        {
            s.Sql("CREATE TABLE sql_t (id INTEGER, nombre TEXT)");
            // Elements after the SQL text become positional parameters, so the ? takes "uno".
            s.Sql("INSERT INTO sql_t VALUES (1, ?), (2, 'dos')", "uno");
            var filas = s.Sql("SELECT id, nombre FROM sql_t WHERE nombre = ?", "uno");
            // SQLite returns INTEGER columns as long, hence 1L.
            Assert.Equal(new object[] { 1L, "uno" }, (object[])Assert.Single(filas));
            Assert.Equal(1, s.Kb.EjecutarSQL(new object[] { "SELECT * FROM no_existe" }, out object datos, out string error));
            Assert.Contains("no_existe", error);
        }

        [Fact]
        public void GenericConArregloYConDBNull()
        {
            Assert.Equal(2, s.Kb.Generic(new object[] { "a", 5 }, out object datos));
            Assert.Equal(new object[] { "a", 5 }, (object[])datos);
            // The stub returns the length of the array it receives. DBNull.Value is expected to
            // arrive as { "" }, which gives 1.
            Assert.Equal(1, s.Kb.Generic(DBNull.Value, out datos));
            Assert.Equal(new object[] { "" }, (object[])datos);
        }

        [Fact]
        public void PathsDeProgramas()
        {
            // The stub appends ".exe " and the parameter string to each name and ignores the user
            // type and code.
            s.Kb.BuscarPathProgramaArreglo(new object[] { "nomina", "personal" }, "/p", "A", "ana", out object datos);
            Assert.Equal(new object[] { "nomina.exe /p", "personal.exe /p" }, (object[])datos);
        }

        [Fact]
        public void SalidasYEmpresaQuedanEnSusTablas()
        {
            s.Login("luis", out object datos, out string texto);
            s.Kb.ActualizarSalidas("PROG_SAL");
            s.Kb.AsignaEmpresa(new object[] { "EMP_LUIS" });
            // Assert.Single holds because PROG_SAL and EMP_LUIS appear in no other test of the
            // shared database.
            Assert.Single(s.Sql("SELECT * FROM salidas WHERE codigo = ?", "PROG_SAL"));
            Assert.Equal(new object[] { "luis" }, (object[])Assert.Single(s.Sql("SELECT usuario FROM empresa WHERE empresa = ?", "EMP_LUIS")));
        }

        [Fact]
        public void GenerarRMT()
        {
            Assert.Equal(3, s.Kb.GenerarRMT(new object[] { 1, 2, 3 }));
        }
    }
}
