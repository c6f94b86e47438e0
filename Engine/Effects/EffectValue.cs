namespace BravoNor.Engine.Effects
{
    /// <summary>
    /// Keys of the integer values an effect carries in its EffectData ((int)EffectValue).
    /// </summary>
    public enum EffectValue
    {
    }
}
