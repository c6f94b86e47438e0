// Stands in for FullSerializer's fsDirectConverter<T>: a converter for one type that reads and writes the type's
// members by hand through SerializeMember/DeserializeMember, which convert each member value to and from fsData.
using System;
using System.Collections.Generic;

namespace FullSerializer
{
    public abstract class fsDirectConverter<TModel>
    {
        public virtual object CreateInstance(fsData data, Type storageType)
        {
            return Activator.CreateInstance(storageType);
        }

        public fsResult TrySerialize(object instance, out fsData serialized, Type storageType)
        {
            var members = new Dictionary<string, fsData>();
            var result = DoSerialize((TModel) instance, members);
            serialized = new fsData(members);
            return result;
        }

        public fsResult TryDeserialize(fsData data, ref object instance, Type storageType)
        {
            if (!data.IsDictionary)
            {
                return fsResult.Fail("Expected a dictionary for " + storageType);
            }

            if (instance == null)
            {
                instance = CreateInstance(data, storageType);
            }
            var model = (TModel) instance;
            var result = DoDeserialize(data.AsDictionary, ref model);
            instance = model;
            return result;
        }

        protected abstract fsResult DoSerialize(TModel model, Dictionary<string, fsData> serialized);

        protected abstract fsResult DoDeserialize(Dictionary<string, fsData> data, ref TModel model);

        protected fsResult SerializeMember<TMember>(Dictionary<string, fsData> data, string name, TMember value)
        {
            // In this stub the member goes through the reflective fsValueConverter and always
            // succeeds. FullSerializer's SerializeMember uses the converter's fsSerializer
            // instead, so member types keep their own converters and a failure is returned.
            data[name] = fsValueConverter.ToData(value);
            return fsResult.Success;
        }

        protected fsResult DeserializeMember<TMember>(Dictionary<string, fsData> data, string name, out TMember value)
        {
            value = default(TMember);
            fsData memberData;
            if (!data.TryGetValue(name, out memberData))
            {
                return fsResult.Fail("Unable to find member \"" + name + "\"");
            }

            object result;
            var converted = fsValueConverter.FromData(memberData, typeof(TMember), out result);
            if (converted.Succeeded)
            {
                value = (TMember) result;
            }
            return converted;
        }
    }
}
