using System.ServiceModel;
namespace KactusDiscovery
{
    /// <summary>
    /// Opens a session channel of contract T to the application server over net.tcp. valueA is the
    /// server's host name and valueB its port; the endpoint's path is the contract's name.
    /// </summary>
    public class ServiceWrapper<T>
    {
        public T Channel { get; private set; }

        public ServiceWrapper(string valueA, string valueB)
        {
            var factory = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.None),
                new EndpointAddress("net.tcp://" + valueA + ":" + valueB + "/" + typeof(T).Name));
            KnownTypesBehavior.Aplicar(factory.Endpoint);
            Channel = factory.CreateChannel();
        }
    }
}
