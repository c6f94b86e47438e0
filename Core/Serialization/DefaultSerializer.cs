/*
 * Turns an object into a dictionary of member names to values. A serializer registered for the
 * object's exact runtime type takes over completely. Otherwise public properties are read by
 * reflection first, then public non-const fields. Each member value gets its own lookup by
 * declared type: a mapped serializer, a Type written as its assembly-qualified name, or a
 * primitive, string or enum kept as it is; anything else throws SerializationException.
 */
using BravoNor.Engine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace BravoNor.Core.Serialization
{
	public class DefaultSerializer : Serializer
    {	
		/// <summary>
		/// Keyed by exact type; lookups do not consider base classes or interfaces.
		/// </summary>
		private readonly Dictionary<Type, Serializer> SerializerMap = new Dictionary<Type, Serializer>();
		
		/// <summary>
		/// A later registration for the same type replaces the earlier one.
		/// </summary>
		public void MapSerializer<T>(Serializer serializer)
		{
			SerializerMap[typeof(T)] = serializer;
		}
		
		public Dictionary<string, object> Serialize(object obj)
        {
			var serializer = GetMappedSerializer(obj.GetType());
			if(serializer == null)
			{
				return SerializeUsingReflection(obj);
            }
			return serializer.Serialize(obj);
        }
		
        private Dictionary<string, object> SerializeUsingReflection(object obj)
		{
			var propertyMap = new Dictionary<string, object>();
			// Properties are written before fields, so a field with the same name as a property
			// overwrites its entry.
			SerializeProperties(obj, propertyMap);
			SerializeFields(obj, propertyMap);
			return propertyMap;
		}

		private void SerializeFields(object obj, IDictionary<string, object> propertyMap)
		{
			var fields = obj.GetType().GetFields();
			foreach(var field in fields)
            {
                if(ReflectionUtils.IsConstField(field))
                {
                    continue;
                }
				SerializeField(field, obj, propertyMap);
			}
		}
		
		private void SerializeField(FieldInfo field, object obj, IDictionary<string, object> propertyMap)
		{
			var value = field.GetValue(obj);
			// A field whose current value is a collection is left out of the map entirely; a null
			// value is not a collection and still goes through SerializeValue.
			if(value is ICollection)
			{
				return;
			}
			propertyMap[field.Name] = SerializeValue(field.FieldType, value);
		}
		
		private void SerializeProperties(object obj, IDictionary<string, object> propertyMap)
		{
			var properties = obj.GetType().GetProperties();
			foreach(var property in properties)
			{
				SerializeProperty(obj, propertyMap, property);
			}
		}
		
		private void SerializeProperty(object obj, IDictionary<string, object> propertyMap, PropertyInfo property)
		{
			// Properties marked [Inject] hold dependencies rather than state and are not written.
			if(IsInjectable(property))
			{
				return;
			}
			propertyMap[property.Name] = SerializeValue(property.PropertyType, property.GetValue(obj, null));
		}

        private bool IsInjectable(PropertyInfo property)
        {
            var attributes = property.GetCustomAttributes(true);
            foreach(var attribute in attributes)
            {
                if(attribute is Inject)
                {
                    return true;
                }
            }
            return false;
        }

        private object SerializeValue(Type type, object value)
		{
            // Uses the declared member type, not the value's runtime type, so a subclass stored in
            // a base-typed member is written by the base type's serializer.
            var serializer = GetMappedSerializer(type);
            if(serializer != null)
            {
            	return serializer.Serialize(value);
            }
			if(type == typeof(Type))
			{
				return GetValueAsTypeString(value);
			}
			if(IsValueType(type))
			{
				return value;
            }
			// For example, a List<int> property with no mapped serializer ends here.
			throw new SerializationException(type + " is not serializable");
		}

		private Serializer GetMappedSerializer(Type type)
        {
            Serializer serializer;
            SerializerMap.TryGetValue(type, out serializer);
            return serializer;
        }

		private static object GetValueAsTypeString(object value)
		{
			if(value != null)
			{
				// The cast assumes the value is a Type; null gives null.
				return ((Type)value).AssemblyQualifiedName;
            }
			return null;
        }

        private static bool IsValueType(Type type)
        {
            return type.IsPrimitive || type == typeof(string) || type.IsEnum;
        }
    }
}
