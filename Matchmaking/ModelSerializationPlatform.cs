/*
 * Adapts a protobuf-net TypeModel to ISerializationPlatform by running each call through an
 * in-memory stream. Objects become byte arrays and byte arrays become objects, all through the one
 * model given at construction.
 */
using ProtoBuf.Meta;
using BravoNor.Engine.Dtos;
using System.IO;

namespace BravoNor.Matchmaking
{
	public class ModelSerializationPlatform : ISerializationPlatform
	{
		private readonly TypeModel Model;

		/// <summary>
		/// Every method calls straight into this model, so it must be non-null before any of them
		/// is used.
		/// </summary>
		public ModelSerializationPlatform(TypeModel model = null)
		{
			Model = model;
		}

		public byte[] Serialize(object unserialized)
		{
			using(var stream = new MemoryStream())
			{
				Model.Serialize(stream, unserialized);
				return stream.ToArray();
			}
		}

		public T Deserialize<T>(byte[] bytes, T toFill)
		{
			using(var stream = new MemoryStream(bytes))
			{
				// toFill is handed to the model as the instance to read into, and the result is
				// cast back to T.
				return (T)Model.Deserialize(stream, toFill, typeof(T));
			}
		}

		public object Deserialize(byte[] bytes, object toFill, System.Type type)
		{
			using(var stream = new MemoryStream(bytes))
			{
				return Model.Deserialize(stream, toFill, type);
			}
		}
	}
}
