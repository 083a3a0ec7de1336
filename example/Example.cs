using System;
using KBpHiincBD;

namespace Example
{
    /* Uso: Example.exe HOST PORT USER SQL. Hace lo que hace la aplicacion de escritorio con KBpHiinc */
    public static class Program
    {
        public static void Main(string[] args)
        {
            var kb = new KBpHiinc();
            kb.Set_Appserver(args[0], args[1]);
            int codigo = kb.ProgramLogin(new object[] { args[2], "" }, out object datos, out string texto);
            Console.WriteLine("Login: " + codigo + " " + texto);
            Console.WriteLine("Fecha del servidor: " + kb.BuscarFechaServidor());
            kb.EjecutarSQL(new object[] { args[3] }, out object filas, out string error);
            foreach (object[] fila in (object[])filas) { Console.WriteLine(string.Join(" | ", fila)); }
            kb.Dispose();
        }
    }
}
