namespace BravoNor.Engine.Effects
{
    /// <summary>
    /// Declares a field-less Effect, told apart from others only by type.
    /// </summary>
    public class SurprisePhaseStartEffect : Effect
    {
    }
}
