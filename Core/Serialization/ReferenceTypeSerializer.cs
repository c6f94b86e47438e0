/*
 * Wraps an object in a two-key envelope: $type holds the runtime type's assembly-qualified name
 * and $data holds the output of the injected PropertySerializer. Null input yields null instead of
 * an envelope.
 */
using System.Collections.Generic;

namespace BravoNor.Core.Serialization
{
	public class ReferenceTypeSerializer : Serializer
    {
        public const string TYPE_KEY = "$type";
		public const string DATA_KEY = "$data";
		[Inject]
		public Serializer PropertySerializer { private get; set; }

        public virtual Dictionary<string, object> Serialize(object obj)
        {
            if(obj == null)
            {
                return null;
            }
            return new Dictionary<string, object>
            {
                {
                    TYPE_KEY,
                    obj.GetType().AssemblyQualifiedName
                },
                {
                    DATA_KEY,
                    PropertySerializer.Serialize(obj)
                }
            };
        }
    }
}
