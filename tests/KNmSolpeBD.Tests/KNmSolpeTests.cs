using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.ServiceModel;
using KNmSolpeWCF;
using Xunit;
namespace KNmSolpeBD.Tests
{
    /// <summary>
    /// Each test hosts the stand-in server on a free local port and uses KNmSolpe as a client does,
    /// over net.tcp. Operations that answer nothing are checked by the line the stand-in wrote.
    /// </summary>
    public class KNmSolpeTests : IDisposable
    {
        private readonly int puerto;
        private ServiceHost host;
        private readonly StringWriter salida = new StringWriter();
        private readonly KNmSolpe componente = new KNmSolpe();

        public KNmSolpeTests()
        {
            // Port 0 makes the OS choose a free port, which is read back and then released for the
            // host.
            var libre = new TcpListener(IPAddress.Loopback, 0);
            libre.Start();
            puerto = ((IPEndPoint)libre.LocalEndpoint).Port;
            libre.Stop();
            Console.SetOut(salida);
            host = ServidorKNmSolpe.Abrir(puerto);
            componente.Set_Appserver("localhost", puerto.ToString());
        }

        public void Dispose()
        {
            // Abort, unlike Close, does not wait for the component's open session to end.
            host.Abort();
        }

        private void Login()
        {
            Assert.Equal(0, componente.ProgramLogin(new object[] { "usuario" }, out object datos, out string error));
        }

        /// <summary>
        /// Closes the stand-in's host and opens it again, so the component's channel is dropped.
        /// </summary>
        private void Reiniciar()
        {
            // The port stays the same, so the component's address still holds; the new host's
            // sessions start with logueado false.
            host.Close();
            host = ServidorKNmSolpe.Abrir(puerto);
        }

        [Fact]
        public void ProgramLogin_acepta_rechaza_y_exige_arreglo()
        {
            Assert.Equal(0, componente.ProgramLogin(new object[] { "usuario", "clave" }, out object datos, out string error));
            Assert.Equal(new object[] { "usuario", "clave" }, (object[])datos);
            Assert.Equal(1, componente.ProgramLogin(new object[] { "" }, out datos, out error));
            Assert.Equal("Usuario no valido", error);
            Assert.Throws<COMException>(() => componente.ProgramLogin(DBNull.Value, out datos, out error));
        }

        [Fact]
        public void AS_GetRecords_envia_Params_y_CommandText_vacios()
        {
            Login();
            object parametros = DBNull.Value;
            object propietario = null;
            object resultado = componente.AS_GetRecords("prov", -1, out int recsOut, 0, null, ref parametros, ref propietario);
            Assert.Equal(new object[] { "prov", "", "" }, (object[])resultado);
            Assert.Equal(1, recsOut);
            Assert.Equal("", parametros);
        }

        [Fact]
        public void AS_ApplyUpdates_devuelve_ErrorCount_y_DBNull()
        {
            Login();
            object propietario = null;
            Assert.Equal(DBNull.Value, componente.AS_ApplyUpdates("prov", new object[] { 1 }, 0, out int errores, ref propietario));
            Assert.Equal(0, errores);
        }

        [Fact]
        public void AS_DataRequest_envia_DBNull_como_un_elemento_vacio()
        {
            Login();
            var resultado = (object[])componente.AS_DataRequest("prov", DBNull.Value);
            Assert.Equal(new object[] { "" }, (object[])resultado[1]);
        }

        [Fact]
        public void AS_GetParams_AS_RowRequest_y_AS_GetProviderNames_devuelven_la_respuesta()
        {
            Login();
            object propietario = "dueno";
            Assert.Equal(new object[] { "p1", "dueno" }, (object[])componente.AS_GetParams("p1", ref propietario));
            Assert.Equal(new object[] { "p2", "fila", 3, "dueno" }, (object[])componente.AS_RowRequest("p2", "fila", 3, ref propietario));
            // These are the session's providers in first-use order, without repeats: p1 and p2
            // come from the two calls above.
            Assert.Equal("p1,p2", componente.AS_GetProviderNames());
        }

        [Fact]
        public void AS_Execute_llega_con_su_CommandText()
        {
            Login();
            object parametros = null;
            object propietario = null;
            componente.AS_Execute("prov", "delete t", ref parametros, ref propietario);
            Assert.Contains("AS_Execute prov delete t", salida.ToString());
        }

        [Fact]
        public void Generic_envia_DBNull_como_un_elemento_vacio()
        {
            Login();
            Assert.Equal(1, componente.Generic(DBNull.Value, out object datos));
            Assert.Equal(new object[] { "" }, (object[])datos);
        }

        [Fact]
        public void BuscarFechaServidor_devuelve_la_fecha_del_servidor()
        {
            Login();
            Assert.InRange(componente.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }

        [Fact]
        public void ActualizarSalidas_llega_con_el_codigo_del_programa()
        {
            Login();
            componente.ActualizarSalidas("PROG01");
            Assert.Contains("ActualizarSalidas PROG01", salida.ToString());
        }

        [Fact]
        public void BuscarPathProgramaArreglo_devuelve_los_datos_del_servidor()
        {
            Login();
            componente.BuscarPathProgramaArreglo(new object[] { "PROG01", "ruta" }, "", "A", "usuario", out object datos);
            Assert.Equal(new object[] { "PROG01", "ruta" }, (object[])datos);
        }

        [Fact]
        public void GenerarRMT_devuelve_el_codigo_del_servidor()
        {
            Login();
            Assert.Equal(3, componente.GenerarRMT(new object[] { "a", "b", "c" }));
        }

        [Fact]
        public void AsignaEmpresa_llega_con_sus_datos()
        {
            Login();
            componente.AsignaEmpresa(new object[] { "EMP01" });
            Assert.Contains("AsignaEmpresa [EMP01]", salida.ToString());
        }

        [Fact]
        public void EjecutarSQL_devuelve_codigo_datos_y_error()
        {
            Login();
            Assert.Equal(0, componente.EjecutarSQL(new object[] { "select 1" }, out object datos, out string error));
            Assert.Equal(new object[] { "select 1" }, (object[])datos);
            Assert.Equal("", error);
        }

        [Fact]
        public void Dispose_cierra_el_canal()
        {
            Login();
            componente.Dispose();
            Assert.Throws<COMException>(() => componente.BuscarFechaServidor());
        }

        [Fact]
        public void Un_fallo_del_servidor_llega_como_COMException_con_su_mensaje()
        {
            var error = Assert.Throws<COMException>(() => componente.GenerarRMT(new object[] { "a" }));
            Assert.Equal("La sesion no ha iniciado con ProgramLogin", error.Message);
        }

        [Fact]
        public void Una_conexion_caida_se_reconstruye_y_repite_el_login()
        {
            Login();
            Reiniciar();
            object parametros = new object[] { "x" };
            object propietario = null;
            Assert.Equal(new object[] { "prov", "t", "x" }, (object[])componente.AS_GetRecords("prov", -1, out int recsOut, 0, "t", ref parametros, ref propietario));
            Reiniciar();
            Assert.Equal(0, componente.EjecutarSQL(new object[] { "select 1" }, out object datos, out string error));
            Assert.Equal(new object[] { "select 1" }, (object[])datos);
        }

        [Fact]
        public void Generic_y_AS_Execute_no_reintentan_tras_una_conexion_caida()
        {
            Login();
            Reiniciar();
            // Generic fails after the restart instead of logging in again; Set_Appserver and Login
            // then start a fresh session, so AS_Execute gets the same check.
            var error = Assert.Throws<COMException>(() => componente.Generic(new object[] { "a" }, out object datos));
            Assert.EndsWith("El tiempo de inactividad ha sido superado, por favor ingrese nuevamente", error.Message);
            componente.Set_Appserver("localhost", puerto.ToString());
            Login();
            Reiniciar();
            object parametros = null;
            object propietario = null;
            Assert.Throws<COMException>(() => componente.AS_Execute("prov", "t", ref parametros, ref propietario));
        }

        [Fact]
        public void Un_login_repetido_y_rechazado_lleva_su_texto()
        {
            Login();
            componente.ProgramLogin(new object[] { "" }, out object datos, out string texto);
            Reiniciar();
            var error = Assert.Throws<COMException>(() => componente.EjecutarSQL(new object[] { "select 1" }, out datos, out texto));
            Assert.Equal("Usuario no valido", error.Message);
        }
    }
}
