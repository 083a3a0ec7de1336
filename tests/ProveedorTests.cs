/*
 * Drives the provider calls against table prov: names and columns, limited and query reads,
 * single-row lookup, echo, batch inserts with per-row errors, and an execute seen by a later read.
 */
using System;
using Xunit;

namespace KBpHiincBD.Tests
{
    public class ProveedorTests : IDisposable
    {
        private readonly Servidor s = new Servidor();
        private object owner;

        public ProveedorTests()
        {
            // The constructor runs before each test and the database outlives every Servidor. IF
            // NOT EXISTS and INSERT OR IGNORE keep prov at the same three rows, because the id
            // primary key turns repeated inserts of ids 1 to 3 into no-ops.
            s.Sql("CREATE TABLE IF NOT EXISTS prov (id INTEGER PRIMARY KEY, nombre TEXT)");
            s.Sql("INSERT OR IGNORE INTO prov VALUES (?, ?), (?, ?), (?, ?)", 1, "uno", 2, "dos", 3, "tres");
        }

        public void Dispose() { s.Dispose(); }

        [Fact]
        public void NombresYParametrosDelProveedor()
        {
            Assert.Contains("prov", ((string)s.Kb.AS_GetProviderNames()).Split(','));
            Assert.Equal(new object[] { "id", "nombre" }, (object[])s.Kb.AS_GetParams("prov", ref owner));
        }

        [Fact]
        public void GetRecordsConLimiteConConsultaYSinConsulta()
        {
            object parametros = DBNull.Value;
            // A null CommandText reads the whole table, and Count 2 keeps the first two rows, so
            // recs is 2.
            var filas = (object[])s.Kb.AS_GetRecords("prov", 2, out int recs, 0, null, ref parametros, ref owner);
            Assert.Equal(2, recs);
            Assert.Equal(new object[] { new object[] { 1L, "uno" }, new object[] { 2L, "dos" } }, filas);
            // The ref parameter is expected back as an empty string, whatever went in.
            Assert.Equal("", parametros);
            parametros = new object[] { 2 };
            // Count -1 keeps every row, and the query takes parametros as its positional values.
            filas = (object[])s.Kb.AS_GetRecords("prov", -1, out recs, 0, "SELECT nombre FROM prov WHERE id = ?", ref parametros, ref owner);
            Assert.Equal(new object[] { new object[] { "dos" } }, filas);
            Assert.Equal("", parametros);
        }

        [Fact]
        public void RowRequestYDataRequest()
        {
            // The stub matches Row against the first column, id, so 2 gives (2, "dos").
            Assert.Equal(new object[] { new object[] { 2L, "dos" } }, (object[])s.Kb.AS_RowRequest("prov", 2, 0, ref owner));
            Assert.Equal(new object[] { "a", 1 }, (object[])s.Kb.AS_DataRequest("prov", new object[] { "a", 1 }));
            // DBNull.Value is expected to arrive as a one-element array holding an empty string.
            Assert.Equal(new object[] { "" }, (object[])s.Kb.AS_DataRequest("prov", DBNull.Value));
        }

        [Fact]
        public void ApplyUpdatesInsertaYCuentaErrores()
        {
            s.Sql("CREATE TABLE prov_upd (id INTEGER PRIMARY KEY, nombre TEXT)");
            // With no failed row the stub returns null, which the call is expected to give as
            // DBNull.Value.
            Assert.Equal(DBNull.Value, s.Kb.AS_ApplyUpdates("prov_upd", new object[] { new object[] { 1, "uno" } }, -1, out int errores, ref owner));
            Assert.Equal(0, errores);
            // Each row is a separate INSERT. Id 1 already exists and fails on the primary key,
            // while id 2 goes in, giving one error and two rows in all.
            var resultado = s.Kb.AS_ApplyUpdates("prov_upd", new object[] { new object[] { 1, "otro" }, new object[] { 2, "dos" } }, -1, out errores, ref owner);
            Assert.Equal(1, errores);
            Assert.Contains("UNIQUE", (string)Assert.Single((object[])resultado));
            Assert.Equal(2, s.Sql("SELECT * FROM prov_upd").Length);
        }

        [Fact]
        public void ExecuteSeVeEnUnaLecturaPosterior()
        {
            object parametros = new object[] { 7, "siete" };
            // OR REPLACE lets id 7 be written again if the row is already in the shared database.
            s.Kb.AS_Execute("prov", "INSERT OR REPLACE INTO prov VALUES (?, ?)", ref parametros, ref owner);
            Assert.Equal(new object[] { new object[] { 7L, "siete" } }, (object[])s.Kb.AS_RowRequest("prov", 7, 0, ref owner));
        }
    }
}
