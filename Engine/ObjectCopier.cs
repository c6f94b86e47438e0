/*
 * Resets and deep-copies objects by reflection over their instance fields, walking each type's
 * hierarchy up to object. Reset follows a per-type plan built from one prototype: value-like
 * defaults are stored once, while fields whose default is a reference object take it from a new
 * instance made on each Reset. CopyFields and CopyValue recurse into each other; CopyValue picks
 * how one value is copied, and plain objects fall back to a field-by-field copy. Both caches share
 * one lock, so each type's plan and field list are built once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace BravoNor.Engine
{
    /// <summary>
    /// Reflection-based reset and deep copy for pooled engine objects. The backing fields of properties
    /// marked [Inject] are left alone by both: they belong to the injector.
    /// </summary>
    public static class ObjectCopier
    {
        /// <summary>
        /// Per concrete type, the fields to work on: the type's own first, then each base class's.
        /// </summary>
        private static readonly Dictionary<Type, FieldInfo[]> FieldCache = new Dictionary<Type, FieldInfo[]>();
        private static readonly Dictionary<Type, ResetPlan> ResetPlans = new Dictionary<Type, ResetPlan>();
        /// <summary>
        /// Guards both caches, since Dictionary does not support concurrent writes.
        /// </summary>
        private static readonly object CacheLock = new object();

        /// <summary>
        /// Parallel arrays: Values[i] is restored into Fields[i] unless NeedsFreshValue[i] is set.
        /// </summary>
        private class ResetPlan
        {
            public FieldInfo[] Fields;
            public object[] Values;
            public bool[] NeedsFreshValue;
            public bool AnyFreshValue;
        }

        /// <summary>
        /// Sets every instance field to the value a freshly constructed instance has.
        /// </summary>
        public static void Reset(object target)
        {
            if (target == null)
            {
                return;
            }
            ResetPlan plan = GetResetPlan(target.GetType());
            // A fresh object is constructed only when some default is a reference object, so types
            // whose defaults are all null or value-like reset without any constructor call.
            object fresh = plan.AnyFreshValue ? CreateInstance(target.GetType()) : null;
            for (int i = 0; i < plan.Fields.Length; i++)
            {
                FieldInfo field = plan.Fields[i];
                // Example: for EntityState, Health and Attack get the stored 0, while Abilities
                // gets the new List from fresh, so no two reset objects share a list.
                field.SetValue(target, plan.NeedsFreshValue[i] ? field.GetValue(fresh) : plan.Values[i]);
            }
        }

        /// <summary>
        /// Copies every instance field the target's type shares with the source (same declaring type and name).
        /// Collections are copied into new ones, nested objects are deep-copied (acquired from instances when
        /// Poolable); primitives, strings, enums, Types and delegates are copied by value.
        /// </summary>
        public static void CopyFields(object source, object target, InstanceManager instances)
        {
            // Copying an object onto itself would only swap its collections for copies, so it is
            // skipped.
            if (source == null || target == null || ReferenceEquals(source, target))
            {
                return;
            }
            Type sourceType = source.GetType();
            foreach (FieldInfo field in GetFields(target.GetType()))
            {
                // A field declared on a type the source does not derive from keeps its value;
                // copying a base object into a derived target fills only the base fields.
                if (!field.DeclaringType.IsAssignableFrom(sourceType))
                {
                    continue;
                }
                field.SetValue(target, CopyValue(field.GetValue(source), instances));
            }
        }

        /// <summary>
        /// A deep copy of one value, following the rules of CopyFields.
        /// </summary>
        public static object CopyValue(object value, InstanceManager instances)
        {
            if (value == null)
            {
                return null;
            }
            Type type = value.GetType();
            // A struct is returned whole, so references inside it are not deep-copied.
            if (IsCopiedByValue(type))
            {
                return value;
            }
            Array array = value as Array;
            if (array != null)
            {
                // The element type comes from the runtime array, so a string[] copies to a
                // string[], each element copied by these same rules.
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), instances), i);
                }
                return copy;
            }
            // Checked before the collection interfaces, so a DeepCopyable that is also a list
            // copies itself through DeepCopyFrom.
            DeepCopyable deepCopyable = value as DeepCopyable;
            if (deepCopyable != null)
            {
                DeepCopyable copy = (DeepCopyable)NewInstance(type, instances);
                copy.DeepCopyFrom(value, instances);
                return copy;
            }
            IDictionary dictionary = value as IDictionary;
            if (dictionary != null)
            {
                IDictionary copy = (IDictionary)NewInstance(type, instances);
                foreach (DictionaryEntry entry in dictionary)
                {
                    copy[CopyValue(entry.Key, instances)] = CopyValue(entry.Value, instances);
                }
                return copy;
            }
            IList list = value as IList;
            if (list != null)
            {
                // NewInstance uses the runtime type, so a PoolableList comes from the pool while a
                // List<T> is constructed; items are appended in order.
                IList copy = (IList)NewInstance(type, instances);
                foreach (object item in list)
                {
                    copy.Add(CopyValue(item, instances));
                }
                return copy;
            }
            // Any other object gets a new instance of its exact type, and CopyFields then comes
            // back here for each field.
            object objectCopy = NewInstance(type, instances);
            CopyFields(value, objectCopy, instances);
            return objectCopy;
        }

        private static bool IsCopiedByValue(Type type)
        {
            return type.IsValueType || type == typeof(string) || typeof(Type).IsAssignableFrom(type)
                || typeof(Delegate).IsAssignableFrom(type);
        }

        private static object NewInstance(Type type, InstanceManager instances)
        {
            // Activator needs a parameterless constructor; passing true lets it be non-public.
            if (instances != null && typeof(Poolable).IsAssignableFrom(type))
            {
                return instances.Acquire(type);
            }
            return CreateInstance(type);
        }

        private static object CreateInstance(Type type)
        {
            return Activator.CreateInstance(type, true);
        }

        private static ResetPlan GetResetPlan(Type type)
        {
            lock (CacheLock)
            {
                ResetPlan plan;
                if (ResetPlans.TryGetValue(type, out plan))
                {
                    return plan;
                }
                FieldInfo[] fields = GetFieldsUnlocked(type);
                // Built once per type, so the constructor's field initialisers define what Reset
                // restores.
                object prototype = CreateInstance(type);
                plan = new ResetPlan
                {
                    Fields = fields,
                    Values = new object[fields.Length],
                    NeedsFreshValue = new bool[fields.Length]
                };
                for (int i = 0; i < fields.Length; i++)
                {
                    object value = fields[i].GetValue(prototype);
                    // A null or value-like default can be reused; a reference object cannot, since
                    // every reset target would then share it.
                    if (value == null || IsCopiedByValue(value.GetType()))
                    {
                        plan.Values[i] = value;
                    }
                    else
                    {
                        plan.NeedsFreshValue[i] = true;
                        plan.AnyFreshValue = true;
                    }
                }
                ResetPlans[type] = plan;
                return plan;
            }
        }

        private static FieldInfo[] GetFields(Type type)
        {
            lock (CacheLock)
            {
                return GetFieldsUnlocked(type);
            }
        }

        private static FieldInfo[] GetFieldsUnlocked(Type type)
        {
            FieldInfo[] fields;
            if (FieldCache.TryGetValue(type, out fields))
            {
                return fields;
            }
            List<FieldInfo> result = new List<FieldInfo>();
            for (Type current = type; current != null && current != typeof(object); current = current.BaseType)
            {
                HashSet<string> injectedBackingFields = new HashSet<string>();
                foreach (PropertyInfo property in current.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (property.IsDefined(typeof(Inject), true))
                    {
                        // Auto-property backing fields are named <Name>k__BackingField, so this
                        // finds the storage of each [Inject] property.
                        injectedBackingFields.Add("<" + property.Name + ">k__BackingField");
                    }
                }
                foreach (FieldInfo field in current.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (injectedBackingFields.Contains(field.Name))
                    {
                        continue;
                    }
                    result.Add(field);
                }
            }
            fields = result.ToArray();
            FieldCache[type] = fields;
            return fields;
        }
    }
}
