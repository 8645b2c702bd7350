/*
 * Exposes a COM-creatable component that forwards each call to a sessionful WCF service channel
 * held in one field, and turns WCF and other exceptions into COMException for the COM caller.
 * Set_Appserver must run before any other call, because the channel starts out null. ProgramLogin
 * stores its input, so InicializaServer can later rebuild the channel and log in again with the
 * same data. On a communication error, and for some methods also on a timeout, a method reconnects
 * this way and repeats the call once. The other methods report the failure with the inactivity
 * text instead. COM variants such as DBNull or a single value are reshaped into the object arrays
 * the service contract expects.
 */
using System;
using System.Runtime.InteropServices;
using System.ServiceModel;
using KactusDiscovery;
namespace KNmSolpeBD
{
    /// <summary>
    /// COM-visible contract with a fixed GUID, so its member list and order form the binary
    /// interface that early-bound COM clients compile against.
    /// </summary>
    [Guid("BF17542D-0F62-4B44-84AE-5C5130E170F1")]
    [ComVisible(true)]
    public interface IKNmSolpe
    {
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
    /// <summary>
    /// COM clients create the class through this ProgId. AutoDual also exposes the class's own
    /// members, including those of Midas.IAppServer, to both late- and early-bound callers.
    /// </summary>
    [Guid("C5B6AC2B-1F2E-4CE0-BE75-1D3546566E8C")]
    [ProgId("KNmSolpeBD.KNmSolpe")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class KNmSolpe:IKNmSolpe, Midas.IAppServer, IDisposable
    {
        #region (VARIABLES)

        /// <summary>
        /// Holds the only channel. It is replaced on every Set_Appserver call and on every
        /// reconnect, which aborts the one it replaces, and Dispose closes whichever one is
        /// current.
        /// </summary>
        private ServiceReference.IKNmSolpeWCF com = null;
        /// <summary>
        /// The login input from the last ProgramLogin call, which InicializaServer replays on
        /// reconnect; it is null until ProgramLogin has run once.
        /// </summary>
        private object g_data_in;
        /// <summary>
        /// Only receives the login output during a reconnect; nothing else reads it.
        /// </summary>
        private object g_data_out;
        /// <summary>
        /// Error text from the replayed login, which becomes the COMException message when that
        /// login returns 1.
        /// </summary>
        private string g_Txterror;
        /// <summary>
        /// Server and port from the last Set_Appserver call, kept so a reconnect builds the channel
        /// against the same endpoint.
        /// </summary>
        private string g_servidor;
        private string g_puerto;
        /// <summary>
        /// User-facing text appended to the exception type name when a call fails with no retry, so
        /// the user is asked to sign in again.
        /// </summary>
        string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";

        #endregion

        #region (SERVIDOR)
        /// <summary>
        /// Rebuilds the channel from the saved endpoint and repeats the last login. Only a return
        /// code of 1 throws here; a communication error or timeout inside ProgramLogin returns 0,
        /// so the caller's retry still goes ahead on the new channel.
        /// </summary>
        private void InicializaServer()
        {
            Set_Appserver(g_servidor, g_puerto);
            if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
                throw new COMException(g_Txterror);
        }
        public void Set_Appserver(string valueA, string valueB)
        {
            g_servidor = valueA;
            g_puerto = valueB;
            if (com != null)
                ((IClientChannel)com).Abort();
            // The channel comes from a ServiceWrapper built from the same two values, so both must
            // identify a reachable service before any other call.
            com = new ServiceWrapper<ServiceReference.IKNmSolpeWCF>(valueA, valueB).Channel;
        }

        /// <summary>
        /// A communication error or timeout reconnects and repeats the call once. That repeat runs
        /// inside the catch block, so a second failure leaves as the raw exception rather than a
        /// COMException.
        /// </summary>
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            try
            {
                object result = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                // A null reply is returned as DBNull.Value, which COM interop marshals as a null
                // variant rather than an empty one.
                if (result == null) return DBNull.Value;
                return result;
            }
            catch (FaultException Ex) { throw new COMException(Ex.Message); }
            catch (CommunicationException)
            { InicializaServer(); object result = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData); if (result == null) return DBNull.Value; return result; }
            catch (TimeoutException) { InicializaServer(); object result = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData); if (result == null) return DBNull.Value; return result; }
            catch (Exception Ex) { throw new COMException(Ex.GetType().FullName + Ex.Message); }
        }
        /// <summary>
        /// Params is normalized into an array first: DBNull becomes {""}, an array passes through,
        /// and any other value is wrapped. For example, Params = 5 is sent as {5}. Both a
        /// communication error and a timeout reconnect and retry once.
        /// </summary>
        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            if (CommandText == null)
                CommandText = "";
            if (Params is System.DBNull) Params = "";
            object[] arreglo;
            if (Params is object[]) arreglo = (object[])Params; else
            { arreglo = new object[1]; arreglo[0] = Params; }
            try
            {
                object result = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref arreglo, ref OwnerData);
                // The array the service sends back through the ref argument is not copied to the
                // caller; Params always comes back as an empty string.
                Params = "";
                return result;
            }
            catch (FaultException Ex) { throw new COMException(Ex.Message); }
            catch (CommunicationException) { InicializaServer(); object result = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref arreglo, ref OwnerData); Params = ""; return result; }
            catch (TimeoutException) { InicializaServer(); object result = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref arreglo, ref OwnerData); Params = ""; return result; }
            catch (Exception Ex) { throw new COMException(Ex.GetType().FullName + Ex.Message); }
        }
        /// <summary>
        /// DBNull Data is sent as {""}; any other value is cast to object[]. That cast sits outside
        /// the try, so a non-array value escapes as InvalidCastException rather than COMException.
        /// </summary>
        public object AS_DataRequest(string ProviderName, object Data)
        {
            object[] arreglo;
            if (!(Data is System.DBNull))
                arreglo = (object[])Data;
            else
            { arreglo = new object[1]; arreglo[0] = ""; }
            // Only a communication error reconnects and retries; a timeout is reported with the
            // inactivity text.
            try
            { return com.AS_DataRequest(ProviderName, arreglo); }
            catch (FaultException Ex) { throw new COMException(Ex.Message); }
            catch (CommunicationException) { InicializaServer(); return com.AS_DataRequest(ProviderName, arreglo); }
            catch (TimeoutException Ex) { throw new COMException(Ex.GetType().FullName + Message); }
            catch (Exception Ex) { throw new COMException(Ex.GetType().FullName + Ex.Message); }
        }
        public object AS_GetProviderNames()
        {
            // Reconnects and retries once on a communication error; a timeout ends with the
            // inactivity text.
            try
            { return com.AS_GetProviderNames(); }
            catch (FaultException Ex) { throw new COMException(Ex.Message); }
            catch (CommunicationException) { InicializaServer(); return com.AS_GetProviderNames(); }
            catch (TimeoutException Ex) { throw new COMException(Ex.GetType().FullName + Message); }
            catch (Exception Ex) { throw new COMException(Ex.GetType().FullName + Ex.Message); }
        }
        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try
            { return com.AS_GetParams(ProviderName, ref OwnerData); }
            catch (FaultException Ex) { throw new COMException(Ex.Message); }
            catch (CommunicationException) { InicializaServer(); return com.AS_GetParams(ProviderName, ref OwnerData); }
            catch (TimeoutException Ex) { throw new COMException(Ex.GetType().FullName + Message); }
            catch (Exception Ex) { throw new COMException(Ex.GetType().FullName + Ex.Message); }
        }
        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            try
            { return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData); }
            catch (FaultException Ex) { throw new COMException(Ex.Message); }
            catch (CommunicationException) { InicializaServer(); return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData); }
            catch (TimeoutException Ex) { throw new COMException(Ex.GetType().FullName + Message); }
            catch (Exception Ex) { throw new COMException(Ex.GetType().FullName + Ex.Message); }

        }
        /// <summary>
        /// Never reconnects: a communication error passes the WCF message through, and a timeout
        /// shows the inactivity text.
        /// </summary>
        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            try
            { com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData); }
            catch (FaultException Ex) { throw new COMException(Ex.Message); }
            catch (CommunicationException Ex) { throw new COMException(Ex.Message); }
            catch (TimeoutException Ex) { throw new COMException(Ex.GetType().FullName + Message); }
            catch (Exception Ex) { throw new COMException(Ex.GetType().FullName + Ex.Message); }
        }

        private void OnChannelFaulted(object sender, EventArgs e)
        {
        }
        #endregion

        #region (DISPOSE)
        /// <summary>
        /// The current channel is closed only on Dispose. A component that is never disposed leaves
        /// the session open.
        /// </summary>
        public void Dispose()
        {
            if (com != null)
            {
                // Close on a faulted WCF channel throws, so a faulted channel is aborted instead.
                if (((IClientChannel)com).State == CommunicationState.Faulted)
                {
                    ((IClientChannel)com).Abort();
                }
                else
                    ((IClientChannel)com).Close();
            }
        }
        #endregion

        #region (METODOS)

        public int ProgramLogin(object p_data_in, out Object p_data_out, out string p_txtError)
        {
            // Saved before the call, so a reconnect can replay this login even if this attempt
            // fails.
            g_data_in = p_data_in;
            try
            {
                // A non-array argument fails this cast inside the try and is rethrown as a
                // COMException carrying only the message.
                var arreglo = (Object[])p_data_in;
                int codigo = com.ProgramLogin(arreglo, out object[] data_out, out p_txtError);
                p_data_out = data_out;
                return codigo;
            }
            catch (FaultException Ex) { throw new COMException(Ex.Message); }
            catch (System.ServiceModel.CommunicationException Ex)
            { p_data_out = 0; p_txtError = Ex.Message; return 0; }
            catch (System.TimeoutException Ex)
            { p_data_out = 0; p_txtError = Ex.Message; return 0; }
            catch (Exception Ex) { throw new COMException(Ex.Message); }
        }
        public int Generic(object pDataIN, out object pDataOUT)
        {
            object[] arreglo;
            // DBNull becomes the one-element array {""}. The cast of any other value happens
            // outside the try, so a bad type is not turned into a COMException.
            if (pDataIN is System.DBNull)
            { arreglo = new object[1]; arreglo[0] = ""; }
            else
                arreglo = (Object[])pDataIN;
            try
            {
                int codigo = com.Generic(arreglo, out Object[] data_OUT);
                pDataOUT = data_OUT;
                return codigo;
            }
            catch (FaultException Ex) { throw new COMException(Ex.Message); }
            catch (CommunicationException Ex)
            { throw new COMException(Ex.GetType().FullName + Message); }
            catch (TimeoutException Ex)
            { throw new COMException(Ex.GetType().FullName + Message); }
            catch (Exception Ex) { throw new COMException(Ex.GetType().FullName + Ex.Message); }
        }
        public DateTime BuscarFechaServidor()
        {
            // Pass-through with no reconnect; this method and the ones that follow separate the
            // type name and message with two spaces.
            try
            { return com.BuscarFechaServidor(); }
            catch (FaultException Ex) { throw new COMException(Ex.Message); }
            catch (System.ServiceModel.CommunicationException Ex)
            { throw new COMException(Ex.GetType().FullName + "  " + Message); }

            catch (System.TimeoutException Ex)
            { throw new COMException(Ex.GetType().FullName + "  " + Message); }
            catch (Exception Ex) { throw new COMException(Ex.GetType().FullName + "  " + Ex.Message); }
        }
        public void ActualizarSalidas(string pStCodProg)
        {
            try
            { com.ActualizarSalidas(pStCodProg); }
            catch (FaultException Ex) { throw new COMException(Ex.Message); }
            catch (System.ServiceModel.CommunicationException Ex)
            { throw new COMException(Ex.GetType().FullName + "  " + Message); }

            catch (System.TimeoutException Ex)
            { throw new COMException(Ex.GetType().FullName + "  " + Message); }
            catch (Exception Ex) { throw new COMException(Ex.GetType().FullName + "  " + Ex.Message); }
        }
        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {
            try
            {
                // Cast inside the try, so a non-array argument comes back as a COMException naming
                // InvalidCastException.
                var arreglo = (Object[])pArrPrograma;
                com.BuscarPathProgramaArreglo(arreglo, pStParams, pStTipUsua, pStCodUsua, out object[] data_OUT);
                pDataOUT = data_OUT;
            }
            catch (FaultException Ex) { throw new COMException(Ex.Message); }
            catch (System.ServiceModel.CommunicationException Ex)
            { throw new COMException(Ex.GetType().FullName + "  " + Message); }

            catch (System.TimeoutException Ex)
            { throw new COMException(Ex.GetType().FullName + "  " + Message); }
            catch (Exception Ex) { throw new COMException(Ex.GetType().FullName + "  " + Ex.Message); }
        }
        public int GenerarRMT(object pDataIN)
        {
            try
            {
                // The array cast runs inside the try, so a wrong argument type reaches the caller
                // as a COMException with the type name.
                return com.GenerarRMT((Object[])pDataIN);
            }
            catch (FaultException Ex) { throw new COMException(Ex.Message); }
            catch (System.ServiceModel.CommunicationException Ex)
            { throw new COMException(Ex.GetType().FullName + "  " + Message); }

            catch (System.TimeoutException Ex)
            { throw new COMException(Ex.GetType().FullName + "  " + Message); }
            catch (Exception Ex) { throw new COMException(Ex.GetType().FullName + "  " + Ex.Message); }
        }
        public void AsignaEmpresa(object pDataIN)
        {
            try
            {
                // Nothing is returned. A failure surfaces only as a COMException; communication
                // errors and timeouts use the inactivity text.
                com.AsignaEmpresa((Object[])pDataIN);
            }
            catch (FaultException Ex) { throw new COMException(Ex.Message); }
            catch (System.ServiceModel.CommunicationException Ex)
            { throw new COMException(Ex.GetType().FullName + "  " + Message); }

            catch (System.TimeoutException Ex)
            { throw new COMException(Ex.GetType().FullName + "  " + Message); }
            catch (Exception Ex) { throw new COMException(Ex.GetType().FullName + "  " + Ex.Message); }
        }
        /// <summary>
        /// Like AS_ApplyUpdates, this reconnects and retries once on a communication error or
        /// timeout. The input is cast again in each catch because the try's local is out of scope
        /// there, and a failure during the retry escapes unconverted.
        /// </summary>
        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            try
            {
                var arreglo = (Object[])pDataIN;
                int codigo = com.EjecutarSQL(arreglo, out object[] data_out, out pStError);
                pDataOUT = data_out;
                return codigo;
            }
            catch (FaultException Ex) { throw new COMException(Ex.Message); }
            catch (System.ServiceModel.CommunicationException)
            { InicializaServer(); var arreglo2 = (Object[])pDataIN; int codigo = com.EjecutarSQL(arreglo2, out object[] data_out, out pStError); pDataOUT = data_out; return codigo; }
            catch (System.TimeoutException)
            { InicializaServer(); var arreglo2 = (Object[])pDataIN; int codigo = com.EjecutarSQL(arreglo2, out object[] data_out, out pStError); pDataOUT = data_out; return codigo; }
            catch (Exception Ex) { throw new COMException(Ex.GetType().FullName + "  " + Ex.Message); }
        }

        #endregion
    }
}
