using System.ServiceModel;
namespace KactusDiscovery
{
    /// <summary>
    /// Opens a session channel of contract T to the application server over net.tcp. servidor is the
    /// server's host name and puerto its port; the endpoint's path is the contract's name.
    /// </summary>
    public class ServiceWrapper<T>
    {
        public T Channel { get; private set; }

        public ServiceWrapper(string servidor, string puerto)
        {
            var factory = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.None),
                new EndpointAddress("net.tcp://" + servidor + ":" + puerto + "/" + typeof(T).Name));
            KnownTypesBehavior.Aplicar(factory.Endpoint);
            Channel = factory.CreateChannel();
        }
    }
}
