#pragma warning disable 1591

using System;
using System.Runtime.InteropServices;

namespace KBpHiincBD
{
    /// <summary>
    /// COM-visible contract for the login, SQL and service calls. Set_Appserver must be called
    /// first, because every other method uses the channel it creates.
    /// </summary>
    [ComVisible(true)]
    [Guid("2FA73598-55AC-47C0-8A50-81F2B0C9933C")]
    public interface IKBpHiinc
    {
        /// <summary>
        /// valueA is the server's host name and valueB its port. They are passed unchanged to the
        /// service wrapper that builds the channel.
        /// </summary>
        void Set_Appserver(string valueA, string valueB);
        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);
        int Generic(object pDataIN, out object pDataOUT);
        DateTime BuscarFechaServidor();
        void ActualizarSalidas(string pStCodProg);
        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);
        int GenerarRMT(object pDataIN);
        void AsignaEmpresa(object pDataIN);
        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);
    }
}
#pragma warning restore 1591
