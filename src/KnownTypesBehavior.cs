using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel.Description;
namespace KactusDiscovery
{
    /// <summary>
    /// Hands each operation's ServiceKnownType list to its serializers. Mono's formatter leaves that
    /// list out for synchronous operations, so an object[] sent or returned as object would not
    /// serialize; .NET Framework passes it already and is not changed by this.
    /// </summary>
    public class KnownTypesBehavior : DataContractSerializerOperationBehavior
    {
        private readonly OperationDescription operacion;

        public KnownTypesBehavior(OperationDescription operacion) : base(operacion)
        {
            this.operacion = operacion;
        }

        public override XmlObjectSerializer CreateSerializer(Type type, string name, string ns, IList<Type> knownTypes)
        {
            return base.CreateSerializer(type, name, ns, knownTypes.Union(operacion.KnownTypes).ToList());
        }

        public static void Aplicar(ServiceEndpoint endpoint)
        {
            foreach (var operacion in endpoint.Contract.Operations)
            {
                operacion.Behaviors.Remove<DataContractSerializerOperationBehavior>();
                operacion.Behaviors.Add(new KnownTypesBehavior(operacion));
            }
        }
    }
}
