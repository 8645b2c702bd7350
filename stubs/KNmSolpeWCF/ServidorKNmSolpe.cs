// Stand-in for the application server behind IKNmSolpeWCF, which can't be had here: it hosts the
// contract from src/ServiceReference on net.tcp, one instance per session, writes a line for each
// call it serves, and answers each call from what it was sent.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using KactusDiscovery;
using KNmSolpeBD.ServiceReference;
namespace KNmSolpeWCF
{
    // Mono hands a FaultException's own text to the client only with the exception detail on.
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class ServidorKNmSolpe : IKNmSolpeWCF
    {
        private bool logueado;
        private readonly List<string> proveedores = new List<string>();

        /// <summary>
        /// Opens the host on localhost at the given port, at the path the component's channel uses.
        /// </summary>
        public static ServiceHost Abrir(int puerto)
        {
            var host = new ServiceHost(typeof(ServidorKNmSolpe));
            KnownTypesBehavior.Aplicar(host.AddServiceEndpoint(typeof(IKNmSolpeWCF), new NetTcpBinding(SecurityMode.None),
                "net.tcp://localhost:" + puerto + "/" + typeof(IKNmSolpeWCF).Name));
            host.Open();
            return host;
        }

        static void Main(string[] args)
        {
            Abrir(int.Parse(args[0]));
            Console.WriteLine("KNmSolpeWCF escuchando en el puerto " + args[0]);
            Thread.Sleep(Timeout.Infinite);
        }

        private static string Texto(object valor)
        {
            var arreglo = valor as object[];
            return arreglo == null ? Convert.ToString(valor) : "[" + string.Join(",", arreglo.Select(Texto)) + "]";
        }

        /// <summary>
        /// Writes the call's line, and refuses every call but the login while the session has not
        /// logged in.
        /// </summary>
        private void Atender(string operacion, params object[] argumentos)
        {
            Console.WriteLine(operacion + " " + string.Join(" ", argumentos.Select(Texto)));
            if (!logueado)
                throw new FaultException("La sesion no ha iniciado con ProgramLogin");
        }

        private void AtenderProveedor(string operacion, string ProviderName, params object[] argumentos)
        {
            Atender(operacion, new object[] { ProviderName }.Concat(argumentos).ToArray());
            if (!proveedores.Contains(ProviderName))
                proveedores.Add(ProviderName);
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Console.WriteLine("ProgramLogin " + Texto(pDataIN));
            if (pDataIN == null || pDataIN.Length == 0 || string.IsNullOrEmpty(Convert.ToString(pDataIN[0])))
            {
                pDataOUT = new object[0];
                pStError = "Usuario no valido";
                return 1;
            }
            logueado = true;
            pDataOUT = pDataIN;
            pStError = "";
            return 0;
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            AtenderProveedor("AS_ApplyUpdates", ProviderName, Delta, MaxErrors, OwnerData);
            ErrorCount = 0;
            return null;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            AtenderProveedor("AS_GetRecords", ProviderName, Count, Options, CommandText, Params, OwnerData);
            RecsOut = Params.Length;
            return new object[] { ProviderName, CommandText }.Concat(Params).ToArray();
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            AtenderProveedor("AS_DataRequest", ProviderName, Data);
            return new object[] { ProviderName, Data };
        }

        public object AS_GetProviderNames()
        {
            Atender("AS_GetProviderNames");
            return string.Join(",", proveedores);
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            AtenderProveedor("AS_GetParams", ProviderName, OwnerData);
            return new object[] { ProviderName, OwnerData };
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            AtenderProveedor("AS_RowRequest", ProviderName, Row, RequestType, OwnerData);
            return new object[] { ProviderName, Row, RequestType, OwnerData };
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            AtenderProveedor("AS_Execute", ProviderName, CommandText, Params, OwnerData);
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            Atender("Generic", (object)pDataIN);
            pDataOUT = pDataIN;
            return pDataIN.Length;
        }

        public DateTime BuscarFechaServidor()
        {
            Atender("BuscarFechaServidor");
            return DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            Atender("ActualizarSalidas", pStCodProg);
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            Atender("BuscarPathProgramaArreglo", (object)pArrPrograma, pStParams, pStTipUsua, pStCodUsua);
            pDataOUT = pArrPrograma;
        }

        public int GenerarRMT(object[] pDataIN)
        {
            Atender("GenerarRMT", (object)pDataIN);
            return pDataIN.Length;
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            Atender("AsignaEmpresa", (object)pDataIN);
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Atender("EjecutarSQL", (object)pDataIN);
            pDataOUT = pDataIN;
            pStError = "";
            return 0;
        }
    }
}
