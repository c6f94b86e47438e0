/*
 * Populates an existing object from a dictionary of member names to values that are already
 * parsed. Each entry is matched first to a public field, then to a public property; names that
 * match neither are ignored, and const fields are skipped. Primitive, string, enum and Type
 * members get the value directly, with enum names parsed and type names resolved. Every other
 * member type, including non-primitive structs, is filled through ReferenceTypeDeserializer or the
 * injected Deserializer, and an existing member value is reused when there is one.
 */
using BravoNor.Engine;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace BravoNor.Core.Serialization
{
	public class DefaultDeserializer : Deserializer
    {
        /// <summary>
        /// Builds new member objects from $type/$data envelopes and fills existing property values
        /// from envelopes.
        /// </summary>
        [Inject]
        public ReferenceTypeDeserializer ReferenceTypeDeserializer { private get; set; }
        /// <summary>
        /// Fills existing field values from plain member dictionaries.
        /// </summary>
        [Inject]
        public Deserializer Deserializer { private get; set; }

        public void Deserialize(object objectToDeserialize, Dictionary<string, object> properties)
        {
            var objectType = objectToDeserialize.GetType();
            // Entries are applied in dictionary enumeration order, and each key is looked up on
            // the object's runtime type, so members declared only on a subclass are still found.
            foreach(var propertyEntry in properties)
            {
                SetPropertyOrField(objectToDeserialize, objectType, propertyEntry);
            }
        }

        private void SetPropertyOrField(object objectToDeserialize, Type objectType, KeyValuePair<string, object> propertyEntry)
        {
            // A field wins over a property of the same name; the property is only looked up when
            // no public field matches.
            var field = objectType.GetField(propertyEntry.Key);
            if(field != null)
            {
                if(ReflectionUtils.IsConstField(field))
                {
                    return;
                }
                SetField(objectToDeserialize, propertyEntry, field);
            }
            else
            {
                var property = objectType.GetProperty(propertyEntry.Key);
                if(property != null)
                {
                    SetProperty(objectToDeserialize, propertyEntry, property);
                }
            }
        }

        private void SetProperty(object objectToDeserialize, KeyValuePair<string, object> propertyEntry, PropertyInfo property)
        {
            if(IsReferenceType(property.PropertyType))
            {
                SetReferenceTypeProperty(objectToDeserialize, propertyEntry.Value, property);
            }
            else
            {
                var value = GetValue(property.PropertyType, propertyEntry.Value);
                property.SetValue(objectToDeserialize, value, null);
            }
        }

        private void SetReferenceTypeProperty(object objectToDeserialize, object value, PropertyInfo property)
        {
            // Unlike the field path, an existing property value is filled from a full envelope, so
            // the value must carry a $data entry.
            var propertyInstance = property.GetValue(objectToDeserialize, null);
            if(propertyInstance == null)
            {
                property.SetValue(objectToDeserialize, ReferenceTypeDeserializer.Deserialize(value), null);
            }
            else
            {
                ReferenceTypeDeserializer.Deserialize(propertyInstance, value);
                // A struct's getter gives a boxed copy, so the filled copy is written back.
                if(property.PropertyType.IsValueType)
                {
                    property.SetValue(objectToDeserialize, propertyInstance, null);
                }
            }
        }

        private void SetField(object objectToDeserialize, KeyValuePair<string, object> propertyEntry, FieldInfo field)
        {
            if(IsReferenceType(field.FieldType))
            {
                SetReferenceTypeField(objectToDeserialize, propertyEntry.Value, field);
            }
            else
            {
                var value = GetValue(field.FieldType, propertyEntry.Value);
                field.SetValue(objectToDeserialize, value);
            }
        }

        private void SetReferenceTypeField(object objectToDeserialize, object value, FieldInfo field)
        {
            // An existing field value is populated straight from the value as a plain member
            // dictionary, without the $type/$data envelope; a struct's boxed copy is then written
            // back. A null field gets a new object built from an envelope.
            var fieldValue = field.GetValue(objectToDeserialize);
            if(fieldValue == null)
            {
                field.SetValue(objectToDeserialize, ReferenceTypeDeserializer.Deserialize(value));
            }
            else
            {
                Deserializer.Deserialize(fieldValue, (Dictionary<string, object>)value);
                if(field.FieldType.IsValueType)
                {
                    field.SetValue(objectToDeserialize, fieldValue);
                }
            }
        }

        /// <summary>
        /// Here a "reference type" is anything that needs nested deserialization: every type except
        /// primitives, string, Type and enums. A decimal or a user struct therefore counts, while
        /// an int does not.
        /// </summary>
        private static bool IsReferenceType(Type type)
        {
            return !type.IsPrimitive && type != typeof(string) && type != typeof(Type) && !type.IsEnum;
        }

        /// <summary>
        /// No numeric conversion happens here; apart from the Type and enum-name handling the value
        /// is returned as given, so it must already be assignable to the member type when SetValue
        /// is called.
        /// </summary>
        private static object GetValue(Type type, object value)
        {
            if(typeof(Type) == type)
            {
                return GetValueAsType(value);
            }
            // An enum value that is not a string, such as a number, falls through unchanged.
            if(type.IsEnum && value is string)
            {
                return Enum.Parse(type, (string)value);
            }
            return value;
        }

        private static object GetValueAsType(object value)
        {
            // A non-string value fails this cast; null or "" yields a null Type instead of a
            // lookup.
            var typeString = (string)value;
            if(string.IsNullOrEmpty(typeString))
            {
                return null;
            }
            return SerializedTypeGetter.GetTypeFromTypeString(typeString);
        }
    }
}
