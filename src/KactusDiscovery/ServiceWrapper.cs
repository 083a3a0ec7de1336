using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Description;

namespace KBpHiincBD.KactusDiscovery
{
    /// <summary>
    /// Builds the WCF session channel of contract T to net.tcp://servidor:puerto/IKBpHiincWCF.
    /// </summary>
    public class ServiceWrapper<T>
    {
        public T Channel { get; private set; }

        public ServiceWrapper(string servidor, string puerto)
        {
            var factory = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.None), new EndpointAddress("net.tcp://" + servidor + ":" + puerto + "/IKBpHiincWCF"));
            TiposConocidosBehavior.Aplicar(factory.Endpoint);
            Channel = factory.CreateChannel();
        }
    }

    /// <summary>
    /// Mono adds an operation's [ServiceKnownType] types to its serializer only for asynchronous
    /// operations. This behavior passes each operation's own KnownTypes, as .NET Framework does.
    /// </summary>
    public class TiposConocidosBehavior : DataContractSerializerOperationBehavior
    {
        private readonly OperationDescription operacion;

        private TiposConocidosBehavior(OperationDescription operacion) : base(operacion) { this.operacion = operacion; }

        /* Reemplaza el serializador de cada operacion del endpoint */
        public static void Aplicar(ServiceEndpoint endpoint)
        {
            foreach (var operacion in endpoint.Contract.Operations)
            {
                operacion.Behaviors.Remove<DataContractSerializerOperationBehavior>();
                operacion.Behaviors.Add(new TiposConocidosBehavior(operacion));
            }
        }

        public override XmlObjectSerializer CreateSerializer(Type type, string name, string ns, IList<Type> knownTypes)
        {
            var tipos = new List<Type>(knownTypes);
            tipos.AddRange(operacion.KnownTypes);
            return base.CreateSerializer(type, name, ns, tipos);
        }
    }
}
