/*
 * Thin wrapper over MiniJSON whose methods are virtual so they can be overridden; GetInstance
 * returns a new wrapper on each call.
 */
namespace BravoNor.Core.Serialization
{
    public class JsonWrapper
    {
        public static JsonWrapper GetInstance()
        {
            return new JsonWrapper();
        }

        public virtual string Serialize(object obj)
		{
			return MiniJSON.Json.Serialize(obj);
		}
		
		public virtual object Deserialize(string json)
		{
			return MiniJSON.Json.Deserialize(json);
		}
    }
}
