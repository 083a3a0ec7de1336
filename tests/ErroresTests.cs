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
    }
}
