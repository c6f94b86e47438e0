// Part of the FullSerializer stand-in: reflective conversion of member values (numbers, strings, bools,
// lists, string-keyed dictionaries and plain objects by their public fields and properties) to and from fsData.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace FullSerializer
{
    internal static class fsValueConverter
    {
        public static fsData ToData(object value)
        {
            if (value == null)
            {
                return fsData.Null;
            }

            var type = value.GetType();
            if (value is bool) return new fsData((bool) value);
            if (value is string) return new fsData((string) value);
            if (value is float || value is double) return new fsData(System.Convert.ToDouble(value));
            if (type.IsPrimitive) return new fsData(System.Convert.ToInt64(value));

            var dictionary = value as IDictionary;
            if (dictionary != null)
            {
                var members = new Dictionary<string, fsData>();
                foreach (DictionaryEntry entry in dictionary)
                {
                    members[System.Convert.ToString(entry.Key, System.Globalization.CultureInfo.InvariantCulture)] = ToData(entry.Value);
                }
                return new fsData(members);
            }

            var list = value as IList;
            if (list != null)
            {
                var items = new List<fsData>();
                foreach (var item in list)
                {
                    items.Add(ToData(item));
                }
                return new fsData(items);
            }

            // Objects are written with only their public fields and readable, writable properties,
            // and with no "$type" or "$id" entries. FullSerializer also honours [fsProperty]
            // members and can record runtime types and references.
            var fields = new Dictionary<string, fsData>();
            foreach (var member in Members(type))
            {
                var field = member as FieldInfo;
                var property = member as PropertyInfo;
                fields[member.Name] = field != null
                    ? ToData(field.GetValue(value))
                    : ToData(property.GetValue(value, null));
            }
            return new fsData(fields);
        }

        public static fsResult FromData(fsData data, Type type, out object result)
        {
            result = null;
            try
            {
                result = Read(data, type);
                return fsResult.Success;
            }
            catch (Exception e)
            {
                return fsResult.Fail("Cannot read " + type + ": " + e.Message);
            }
        }

        private static object Read(fsData data, Type type)
        {
            if (data.IsNull)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }

            if (type == typeof(string)) return data.AsString;
            if (type == typeof(bool)) return data.AsBool;
            if (type.IsPrimitive)
            {
                object number = data.IsInt64 ? (object) data.AsInt64 : data.AsDouble;
                return System.Convert.ChangeType(number, type, System.Globalization.CultureInfo.InvariantCulture);
            }

            if (typeof(IDictionary).IsAssignableFrom(type))
            {
                var types = type.GetGenericArguments();
                var dictionary = (IDictionary) Activator.CreateInstance(type);
                foreach (var entry in data.AsDictionary)
                {
                    var key = System.Convert.ChangeType(entry.Key, types[0], System.Globalization.CultureInfo.InvariantCulture);
                    dictionary[key] = Read(entry.Value, types[1]);
                }
                return dictionary;
            }

            if (typeof(IList).IsAssignableFrom(type))
            {
                var elementType = type.GetGenericArguments()[0];
                var list = (IList) Activator.CreateInstance(type);
                foreach (var item in data.AsList)
                {
                    list.Add(Read(item, elementType));
                }
                return list;
            }

            // Members missing from the data keep the values the parameterless constructor gave
            // them. A type's [fsObject] converter is not consulted here, whereas FullSerializer
            // uses it.
            var instance = Activator.CreateInstance(type);
            var fields = data.AsDictionary;
            foreach (var member in Members(type))
            {
                fsData memberData;
                if (!fields.TryGetValue(member.Name, out memberData))
                {
                    continue;
                }
                var field = member as FieldInfo;
                if (field != null)
                {
                    field.SetValue(instance, Read(memberData, field.FieldType));
                }
                else
                {
                    var property = (PropertyInfo) member;
                    property.SetValue(instance, Read(memberData, property.PropertyType), null);
                }
            }
            return instance;
        }

        private static IEnumerable<MemberInfo> Members(Type type)
        {
            foreach (var field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                yield return field;
            }
            foreach (var property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.CanRead && property.CanWrite && property.GetIndexParameters().Length == 0)
                {
                    yield return property;
                }
            }
        }
    }
}
