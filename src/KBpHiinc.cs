/*
 * Exposes to COM clients a class that forwards each call to a WCF service channel, turning
 * COM-style arguments (DBNull, or an object holding an array) into the object[] shapes the service
 * contract expects and turning failures into COMExceptions. Set_Appserver must run first to build
 * the channel from host and port. ProgramLogin keeps its input so that, when some methods hit a
 * communication or timeout failure, InicializaServer can rebuild the channel, log in again and
 * retry the call once. Methods differ in whether they retry; those that don't report the failure,
 * several with a fixed inactivity text. Dispose closes the channel, or aborts it if it has
 * faulted.
 */
#pragma warning disable 1591

using System;
using System.Runtime.InteropServices;
using Midas;
using System.ServiceModel;

namespace KBpHiincBD
{
    /// <summary>
    /// Registered for COM with a dual class interface under the ProgId shown, so clients can create
    /// it by name and call the IKBpHiinc and IAppServer members on it.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("26507C27-5CBD-46FF-9DAD-D3439E3253F2")]
    [ProgId("KBpHiincBD.KBpHiinc")]
    public class KBpHiinc : IKBpHiinc, IAppServer, IDisposable    
    {
       /// <summary>
       /// On a communication or timeout failure this reconnects and retries once; an exception from
       /// the retry is thrown inside the catch block, so it reaches the caller as it is, not
       /// wrapped in a COMException.
       /// </summary>
       public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            try
            {
                var datos = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                // A null result is returned as DBNull.Value, so the COM caller gets a null variant
                // instead of an empty reference.
                if (datos == null)
                {
                    return DBNull.Value;
                }
                return datos;
            }
            catch (FaultException ex)
            {
                // FaultException derives from CommunicationException, so this handler has to stay
                // before the next one; service faults are reported and never retried.
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                InicializaServer();
                var datos = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (datos == null)
                {
                    return DBNull.Value;
                }
                return datos;
            }
            catch (TimeoutException ex)
            {
                InicializaServer();
                var datos = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (datos == null)
                {
                    return DBNull.Value;
                }
                return datos;
            }
            catch (Exception ex)
            {
                // Type name and message are joined with no separator here, e.g.
                // "System.InvalidCastException" followed directly by the text.
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            // The contract takes a string and an object[]. A DBNull is first turned into an empty
            // string, then any value that is not an array, that string included, becomes the only
            // element of a one-item array.
            if (CommandText == null) CommandText = "";
            if (Params is DBNull) Params = "";
            object[] vparam;
            if (Params is object[] && (!(Params is DBNull))){    vparam = (object[])Params;}                                              
            else{vparam = new object[1];vparam[0] = Params;}
            try
            {
                var datos = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref vparam, ref OwnerData);
                // Params comes back to the caller as an empty string after a successful call,
                // whatever the service wrote into vparam.
                Params = "";
                return datos;
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                // Reconnects with the stored server, port and login input, then repeats the call
                // with the same vparam and OwnerData.
                InicializaServer();
                var datos = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref vparam, ref OwnerData);
                Params = "";
                return datos;
            }
            catch (TimeoutException ex)
            {
                InicializaServer();
                var datos = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref vparam, ref OwnerData);
                Params = "";
                return datos;
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public object AS_DataRequest(string ProviderName, object Data)
        {
            object[] vparam;
            // This cast runs before the try, so a value that is neither DBNull nor object[]
            // escapes as an InvalidCastException, not a COMException; DBNull becomes {""}.
            if (!(Data is DBNull)) { vparam = (object[])(Data); }
            else { vparam = new object[1]; vparam[0] = ""; }
            // Only a communication failure leads to a reconnect and one retry; a timeout is
            // reported with the type name and the fixed text in Message, not the exception's own
            // text.
            try { return com.AS_DataRequest(ProviderName, vparam); }
            catch (FaultException ex) { throw new COMException(ex.Message); }
            catch (CommunicationException) { InicializaServer(); return com.AS_DataRequest(ProviderName, vparam); }
            catch (TimeoutException ex) { throw new COMException(ex.GetType().FullName + Message); }
            catch (Exception ex) { throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message); }
        }

        public object AS_GetProviderNames()
        {
            // Same pattern as AS_DataRequest: reconnect and retry only on CommunicationException.
            try { return com.AS_GetProviderNames(); }
            catch (FaultException ex) { throw new System.Runtime.InteropServices.COMException(ex.Message); }
            catch (CommunicationException) { InicializaServer(); return com.AS_GetProviderNames(); }
            catch (TimeoutException ex) { throw new COMException(ex.GetType().FullName + Message); }
            catch (Exception ex) { throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message); }
        }

        /// <summary>
        /// OwnerData is passed by ref to the channel, so whatever the service returns in it reaches
        /// the COM caller.
        /// </summary>
        public object AS_GetParams(string ProviderName, ref object OwnerData) {
            try { return com.AS_GetParams(ProviderName, ref OwnerData); }
            catch (FaultException ex) { throw new System.Runtime.InteropServices.COMException(ex.Message); }
            catch (CommunicationException) { InicializaServer(); return com.AS_GetParams(ProviderName, ref OwnerData); }
            catch (TimeoutException ex) { throw new COMException(ex.GetType().FullName + Message); }
            catch (Exception ex){ throw new COMException(ex.GetType().FullName + ex.Message);}
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            try { return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData); }
            catch (FaultException ex) { throw new System.Runtime.InteropServices.COMException(ex.Message); }
            catch (CommunicationException) { InicializaServer(); return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData); }
            catch (TimeoutException ex) { throw new COMException(ex.GetType().FullName + Message); }
            catch (Exception ex) { throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message); }
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            // Unlike the AS_ methods above, a communication failure here does not reconnect; it is
            // reported with the exception's own message.
            try { com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData); }
            catch (FaultException ex) { throw new System.Runtime.InteropServices.COMException(ex.Message); }
            catch (CommunicationException ex) { throw new System.Runtime.InteropServices.COMException(ex.Message); }
            catch (TimeoutException ex) { throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + Message); }
            catch (Exception ex) { throw new COMException(ex.GetType().FullName + ex.Message); }
        }

        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            // Communication and timeout failures do not throw: they return 1, with the exception
            // text in p_txtError and 0 in p_data_out. InicializaServer depends on this to detect a
            // failed re-login.
            try
            {
                // Stored before anything can fail, so a later reconnect replays exactly this
                // input, even if this login itself fails.
                g_data_in = p_data_in;
                // A p_data_in that is not an object[] throws InvalidCastException, which the last
                // handler rethrows as a COMException with its message only.
                object[] localArgs = (object[])p_data_in;                
                var x = com.ProgramLogin(localArgs, out object[] arrayOut,out p_txtError);
                p_data_out = arrayOut;
                return x;
            }
            catch (FaultException ex) { throw new COMException(ex.Message); }
            catch (CommunicationException e) { p_data_out = 0; p_txtError = e.Message; return 1; }
            catch (TimeoutException ex) { p_data_out = 0; p_txtError = ex.Message; return 1; }
            catch (Exception ex) { throw new COMException(ex.Message); }
        }

        public int Generic(object pDataIN, out object pDataOUT)
        {
            object[] localArgs;
            // DBNull becomes a one-item array holding an empty string. This cast is outside the
            // try, so any other non-array input throws InvalidCastException unwrapped.
            if (pDataIN is DBNull) { localArgs = new object[1]; localArgs[0] = ""; }
            else { localArgs = (object[])pDataIN; }
            // No retry here: communication and timeout failures become COMExceptions with the type
            // name followed by the fixed text in Message.
            try { int x = com.Generic(localArgs, out object[] arrayOut); pDataOUT = arrayOut; return x; }
            catch (FaultException ex) { throw new COMException(ex.Message); }
            catch (CommunicationException ex) { throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + Message); }
            catch (TimeoutException ex) { throw new COMException(ex.GetType().FullName + Message); }
            catch (Exception ex) { throw new COMException(ex.GetType().FullName + ex.Message); }
        }

        public DateTime BuscarFechaServidor()
        {
            // From here on the error text puts two spaces between the type name and the message.
            try{return com.BuscarFechaServidor();}
            catch (FaultException ex) { throw new COMException(ex.Message); }
            catch (CommunicationException ex) { throw new COMException(ex.GetType().FullName + "  " + Message); }
            catch (TimeoutException ex){throw new COMException(ex.GetType().FullName + "  " + Message);}
            catch (Exception ex) {throw new COMException(ex.GetType().FullName + "  " + ex.Message);}

        }

        public void ActualizarSalidas(string pStCodProg)
        {
            try { com.ActualizarSalidas(pStCodProg); }
            catch (FaultException ex) { throw new COMException(ex.Message); }
            catch (CommunicationException ex) { throw new COMException(ex.GetType().FullName + "  " + Message); }
            catch (TimeoutException ex) { throw new COMException(ex.GetType().FullName + "  " + Message); }
            catch (Exception ex) { throw new COMException(ex.GetType().FullName + "  " + ex.Message); }
        }

        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {
            try
            {
                // The cast is inside the try, so a wrong input type reaches the caller as a
                // COMException, not an InvalidCastException.
                object[] vpArrPrograma = (object[])(pArrPrograma);
                com.BuscarPathProgramaArreglo(vpArrPrograma, pStParams, pStTipUsua, pStCodUsua, out object[] arrayOut);
                pDataOUT = arrayOut;
            }
            catch (FaultException ex) { throw new COMException(ex.Message); }
            catch (CommunicationException ex) { throw new COMException(ex.GetType().FullName + "  " + Message); }
            catch (TimeoutException ex) { throw new COMException(ex.GetType().FullName + "  " + Message); }
            catch (Exception ex) { throw new COMException(ex.GetType().FullName + "  " + ex.Message); }
        }

        public int GenerarRMT(object pDataIN)
        {
            try
            {
                object[] localArgs = (Object[])pDataIN;
                // The input must be an object[]. The service's int result is returned unchanged.
                return com.GenerarRMT(localArgs);
            }
            catch (FaultException ex) { throw new COMException(ex.Message); }
            catch (CommunicationException ex) { throw new COMException(ex.GetType().FullName + "  " + Message); }
            catch (TimeoutException ex) { throw new COMException(ex.GetType().FullName + "  " + Message); }
            catch (Exception ex) { throw new COMException(ex.GetType().FullName + "  " + ex.Message); }
        }

        public void AsignaEmpresa(object pDataIN)
        {
            try
            {
                object[] localArgs = (Object[])pDataIN;
                com.AsignaEmpresa(localArgs); 
            }
            catch (FaultException ex) { throw new COMException(ex.Message); }
            catch (CommunicationException ex) { throw new COMException(ex.GetType().FullName + "  " + Message); }
            catch (TimeoutException ex) { throw new COMException(ex.GetType().FullName + "  " + Message); }
            catch (Exception ex) { throw new COMException(ex.GetType().FullName + "  " + ex.Message); }
        }

        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            try
            {
                // Among methods outside the AS_ group, only EjecutarSQL reconnects and retries, on
                // both communication and timeout failures.
                object[] localArgs = (Object[])pDataIN;
                var x = com.EjecutarSQL(localArgs, out object[] arrayOut, out pStError); pDataOUT = arrayOut;
                return x;
            }
            catch (FaultException ex) { throw new COMException(ex.Message); }
            catch (CommunicationException ex)
            {
                InicializaServer();
                // Cast again because localArgs from the try block is out of scope in the handler.
                object[] localArgs = (Object[])pDataIN;
                var x = com.EjecutarSQL(localArgs, out object[] arrayOut, out pStError); pDataOUT = arrayOut;
                return x;
            }
            catch (TimeoutException ex)
            {
                InicializaServer();
                object[] localArgs = (Object[])pDataIN;
                var x = com.EjecutarSQL(localArgs, out object[] arrayOut, out pStError); pDataOUT = arrayOut;
                return x;
            }
            catch (Exception ex) { throw new COMException(ex.GetType().FullName + "  " + ex.Message); }
        }

        /// <summary>
        /// Fixed user-facing text, used instead of the exception's own message in several
        /// communication and timeout reports. It is only assigned here.
        /// </summary>
        private string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";
        /// <summary>
        /// Null until Set_Appserver runs. A call made before then throws NullReferenceException
        /// inside the try, and every method except ProgramLogin reports it as a COMException
        /// starting with System.NullReferenceException.
        /// </summary>
        private ServiceReference.IKBpHiincWCF com;
        
        /// <summary>
        /// Leaves the channel unset; COM clients create the object through this parameterless
        /// constructor and must call Set_Appserver next.
        /// </summary>
        public KBpHiinc() { }

        // esta funcion es para evitar el error de que cierra el servidor
        private void InicializaServer()
        {
            // Reconnecting builds a new channel from the stored g_servidor/g_puerto and then logs in
            // again with the saved login input. So Set_Appserver and a successful ProgramLogin
            // must both have run before any retry can work.
            Set_Appserver(g_servidor, g_puerto);
            // This calls the public ProgramLogin, which stores g_data_in again and returns
            // communication and timeout failures as 1 with the exception's text. A result of 1 is
            // turned into a COMException carrying that text or the server's.
            if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1) { throw new COMException(g_Txterror); }
        }

        /* Estas variables es para poder reconectarse con el servidor */
        private object g_data_in;
        /// <summary>
        /// Filled by the re-login in InicializaServer; the reconnect reads g_Txterror only to build
        /// its exception.
        /// </summary>
        private object g_data_out;
        private string g_Txterror;
        /// <summary>
        /// Host and port from the latest Set_Appserver call, reused to rebuild the channel.
        /// </summary>
        private string g_servidor;
        private string g_puerto;

        /* Establece los valores para conectarse con el servidor */
        public void Set_Appserver(string valueA, string valueB) { g_servidor=valueA;g_puerto=valueB;var anterior = com;com = new KactusDiscovery.ServiceWrapper<ServiceReference.IKBpHiincWCF>(valueA, valueB).Channel;
                                                                  if (anterior != null){((IClientChannel)anterior).Abort();} }

        private void OnChannelFaulted(object sender, EventArgs e) { }


        // Este metodo es llamado por la aplicacion para cerrar la conexion con el WCF
        public void Dispose(){ if (com != null){if (((IClientChannel)com).State == CommunicationState.Faulted){((IClientChannel)com).Abort(); return;}
                               ((IClientChannel)com).Close();}}
    }
}
#pragma warning restore 1591
