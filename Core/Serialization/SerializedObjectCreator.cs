/*
 * Creates the object named by an envelope's $type. Poolable types are taken from the
 * InstanceManager; other types are built with Activator.CreateInstance, which needs a
 * parameterless constructor for classes.
 */
using BravoNor.Engine;
using System;
using System.Collections.Generic;

namespace BravoNor.Core.Serialization
{
    public class SerializedObjectCreator
    {
        [Inject]
        public InstanceManager Instances { private get; set; }

        public virtual object CreateObject(Dictionary<string, object> serializedObject)
        {
            var type = SerializedTypeGetter.GetTypeFromSerializedState(serializedObject);
            if(!IsPoolable(type))
            {
                return Activator.CreateInstance(type);
            }
            return Instances.Acquire(type);
        }

        private static bool IsPoolable(Type type)
        {
            return typeof(Poolable).IsAssignableFrom(type);
        }
    }
}
