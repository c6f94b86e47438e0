using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BravoNor.Engine;
using BravoNor.Engine.Dtos;
using ProtoBuf;
using ProtoBuf.Meta;

namespace BravoNor.Matchmaking
{
	/// <summary>
	/// The protobuf description of the game's data for ModelSerializationPlatform: the EntityModel with its
	/// entities and every component (public and private fields, nested data, the subclasses of a field's
	/// declared type), plus the [ProtoContract] DTOs (plays, commands, seeds). Both ends must build it from
	/// the same library: field numbers follow the fields' and subclasses' names.
	/// </summary>
	public static class GameTypeModel
	{
		private const int FirstSubTypeNumber = 1000;

		public static RuntimeTypeModel Create()
		{
			RuntimeTypeModel model = TypeModel.Create();
			// Zeros and false are written too: a field whose initializer is not zero must come back as sent.
			model.UseImplicitZeroDefaults = false;
			model.AutoAddMissingTypes = false;
			Assembly assembly = typeof(EntityModel).Assembly;
			Type[] assemblyTypes = assembly.GetTypes();
			var pending = new Queue<Type>(new[] { typeof(EntityModel), typeof(GameCommandDto), typeof(RngSeedData),
				typeof(Play), typeof(PvpEnvelopeMessage), typeof(JoinGameWithTicketCommandDto) });
			var described = new List<Type>();
			while (pending.Count > 0)
			{
				Type type = pending.Dequeue();
				if (model.IsDefined(type))
				{
					continue;
				}
				if (type.IsDefined(typeof(ProtoContractAttribute), false))
				{
					model.Add(type, true);
					continue;
				}
				model.Add(type, false);
				described.Add(type);
				foreach (Type used in SerializedFields(type).SelectMany(f => DataTypesOf(f.FieldType, assembly)).Concat(SubTypes(type, assemblyTypes)))
				{
					pending.Enqueue(used);
				}
			}
			foreach (Type type in described)
			{
				MetaType meta = model[type];
				List<FieldInfo> fields = SerializedFields(type);
				for (int i = 0; i < fields.Count; i++)
				{
					meta.Add(i + 1, fields[i].Name);
				}
				List<Type> subTypes = SubTypes(type, assemblyTypes);
				for (int i = 0; i < subTypes.Count; i++)
				{
					meta.AddSubType(FirstSubTypeNumber + i, subTypes[i]);
				}
				MethodInfo beforeDeserialize = FindCallback(type, typeof(ProtoBeforeDeserializationAttribute));
				MethodInfo afterDeserialize = FindCallback(type, typeof(ProtoAfterDeserializationAttribute));
				if (beforeDeserialize != null || afterDeserialize != null)
				{
					meta.SetCallbacks(null, null, beforeDeserialize, afterDeserialize);
				}
			}
			return model;
		}

		/// <summary>
		/// The type's own instance fields by name, leaving out what belongs to the injector or the pools
		/// ([Inject] members, InstanceManager, delegates) and the indexes by id or type that the type rebuilds
		/// after deserialization (dictionaries of entities or components).
		/// </summary>
		private static List<FieldInfo> SerializedFields(Type type)
		{
			var injected = new HashSet<string>(type
				.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
				.Where(p => p.IsDefined(typeof(Inject), true))
				.Select(p => "<" + p.Name + ">k__BackingField"));
			return type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
				.Where(f => !injected.Contains(f.Name)
					&& f.FieldType != typeof(InstanceManager)
					&& !typeof(Delegate).IsAssignableFrom(f.FieldType)
					&& !IsIndex(f.FieldType))
				.OrderBy(f => f.Name, StringComparer.Ordinal).ToList();
		}

		private static bool IsIndex(Type fieldType)
		{
			return fieldType.IsGenericType && fieldType.GetGenericTypeDefinition() == typeof(Dictionary<,>)
				&& (fieldType.GetGenericArguments()[1] == typeof(Entity) || fieldType.GetGenericArguments()[1] == typeof(Component));
		}

		/// <summary>
		/// The library's classes a field holds: the field's type itself, or its element, key and value types.
		/// </summary>
		private static IEnumerable<Type> DataTypesOf(Type fieldType, Assembly assembly)
		{
			Type[] types = fieldType.IsArray ? new[] { fieldType.GetElementType() }
				: fieldType.IsGenericType ? fieldType.GetGenericArguments()
				: new[] { fieldType };
			return types.Where(t => t.Assembly == assembly && !t.IsEnum && !t.IsPrimitive);
		}

		/// <summary>
		/// The classes deriving directly from the type (for an interface: the base classes implementing it).
		/// </summary>
		private static List<Type> SubTypes(Type type, Type[] assemblyTypes)
		{
			return assemblyTypes
				.Where(t => t.BaseType == type || (type.IsInterface && t.BaseType == typeof(object) && type.IsAssignableFrom(t)))
				.OrderBy(t => t.FullName, StringComparer.Ordinal).ToList();
		}

		private static MethodInfo FindCallback(Type type, Type attribute)
		{
			return type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
				.FirstOrDefault(m => m.IsDefined(attribute, false));
		}
	}
}
