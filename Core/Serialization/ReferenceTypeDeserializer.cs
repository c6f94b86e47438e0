/*
 * Reads the $type/$data envelopes produced by ReferenceTypeSerializer. One overload creates the
 * object named by $type through SerializedObjectCreator and fills it; the other fills an existing
 * object and ignores $type. Both hand the $data dictionary to the injected Deserializer. They
 * throw SerializationException when the envelope is not a dictionary, or when $data is missing or
 * is not a dictionary.
 */
using System.Collections.Generic;

namespace BravoNor.Core.Serialization
{
    public class ReferenceTypeDeserializer
    {
        [Inject]
        public SerializedObjectCreator ObjectCreator { private get; set; }
        [Inject]
        public Deserializer Deserializer { private get; set; }

        public virtual object Deserialize(object serializedObject)
        {
            // A null envelope gives a null object, so null members come back as null.
            if(serializedObject == null)
            {
                return null;
            }
            var properties = ConvertPropertiesToDictionary(serializedObject);
            var instance = ObjectCreator.CreateObject(properties);
            SetObjectProperties(instance, properties);
            return instance;
        }

        private void SetObjectProperties(object instance, IDictionary<string, object> properties)
        {
            object value;
            properties.TryGetValue(ReferenceTypeSerializer.DATA_KEY, out value);
            if(value == null)
            {
                throw new SerializationException("Missing data key for " + instance);
            }
            var dataProperties = value as Dictionary<string, object>;
            if(dataProperties == null)
            {
                throw new SerializationException("Value for data key was not a dictionary deserializing " + instance);
            }
            Deserializer.Deserialize(instance, dataProperties);
        }

        public virtual void Deserialize(object objectToPopulate, object serializedObject)
        {
            var properties = ConvertPropertiesToDictionary(serializedObject);
            SetObjectProperties(objectToPopulate, properties);
        }

        private static Dictionary<string, object> ConvertPropertiesToDictionary(object serializedObject)
        {
            var properties = serializedObject as Dictionary<string, object>;
            // A null value also fails this test and throws.
            if(!(serializedObject is Dictionary<string, object>))
            {
                throw new SerializationException("SerializedObject not properly serialized");
            }
            return properties;
        }
    }
}
