namespace BravoNor.Engine.Dtos
{
    /// <summary>
    /// Binary serialization of game data (the model, plays, seeds). Deserialize fills the given object and
    /// returns it.
    /// </summary>
    public interface ISerializationPlatform
    {
        byte[] Serialize(object unserialized);

        T Deserialize<T>(byte[] bytes, T toFill);
    }
}
