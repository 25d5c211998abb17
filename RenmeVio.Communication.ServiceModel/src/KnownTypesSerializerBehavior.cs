using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel.Description;
using System.Xml;

namespace RenmeVio.Communication.ServiceModel
{
	/// <summary>
	/// Gives each operation's serializer the operation's known types ([ServiceKnownType]). Mono 6.8
	/// drops them for synchronous contract methods (its BaseMessagesFormatter fills them only for
	/// Begin/End pairs), so a List&lt;BaseObject&gt; of Labels, Shortcuts... could not be written or
	/// read there. On .NET the types are already given and adding them again changes nothing.
	/// </summary>
	public class KnownTypesSerializerBehavior : DataContractSerializerOperationBehavior
	{
		private readonly OperationDescription _operation;

		public KnownTypesSerializerBehavior(OperationDescription operation) : base(operation)
		{
			_operation = operation;
		}

		/// <summary>
		/// Puts this behavior in place of the default one on every operation of the endpoint (a
		/// service endpoint, or a client's Endpoint before its first call).
		/// </summary>
		public static void Apply(ServiceEndpoint endpoint)
		{
			foreach (OperationDescription operation in endpoint.Contract.Operations)
			{
				operation.Behaviors.Remove<DataContractSerializerOperationBehavior>();
				operation.Behaviors.Add(new KnownTypesSerializerBehavior(operation));
			}
		}

		public override XmlObjectSerializer CreateSerializer(Type type, string name, string ns, IList<Type> knownTypes)
		{
			return base.CreateSerializer(type, name, ns, AllKnownTypes(knownTypes));
		}

		public override XmlObjectSerializer CreateSerializer(Type type, XmlDictionaryString name, XmlDictionaryString ns, IList<Type> knownTypes)
		{
			return base.CreateSerializer(type, name, ns, AllKnownTypes(knownTypes));
		}

		private IList<Type> AllKnownTypes(IList<Type> knownTypes)
		{
			return (knownTypes ?? new List<Type>()).Union(_operation.KnownTypes).ToList();
		}
	}
}
