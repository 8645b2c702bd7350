using System;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using KNmSolpeBD;
using KNmSolpeWCF;
using Xunit;
namespace KNmSolpeBD.Tests
{
    public class KNmSolpeTests : IDisposable
    {
        private readonly int puerto;
        private ServiceHost host;
        private readonly KNmSolpe componente = new KNmSolpe();

        public KNmSolpeTests()
        {
            var libre = new TcpListener(IPAddress.Loopback, 0);
            libre.Start();
            puerto = ((IPEndPoint)libre.LocalEndpoint).Port;
            libre.Stop();
            host = ServidorKNmSolpe.Abrir(puerto);
            componente.Set_Appserver("localhost", puerto.ToString());
        }

        public void Dispose()
        {
            host.Abort();
        }

        [Fact]
        public void ProgramLogin_acepta_y_rechaza()
        {
            Assert.Equal(0, componente.ProgramLogin(new object[] { "usuario", "clave" }, out object datos, out string error));
            Assert.Equal(new object[] { "usuario", "clave" }, (object[])datos);
            Assert.Equal(1, componente.ProgramLogin(new object[] { "" }, out datos, out error));
            Assert.Equal("Usuario no valido", error);
        }
    }
}
