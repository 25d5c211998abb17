// Stand-in server (stubs/): gives each operation's serializer the operation's known types.
// Mono 6.8 drops them for synchronous contract methods (its BaseMessagesFormatter fills them only
// for Begin/End pairs), so UpdateObjects could not read a List<BaseObject> of Labels, Shortcuts...
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel.Description;
using System.Xml;

namespace RenmeVio.Stubs.Server
{
	internal class KnownTypesSerializerBehavior : DataContractSerializerOperationBehavior
	{
		private readonly OperationDescription _operation;

		public KnownTypesSerializerBehavior(OperationDescription operation) : base(operation)
		{
			_operation = operation;
		}

		/// <summary>
		/// Puts this behavior in place of the default one on every operation of the endpoint.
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
