namespace BravoNor.Engine.Components
{
    /// <summary>
    /// How the targets of an effect entity are picked from the valid ones: None keeps them all.
    /// </summary>
    public enum TargetSelectionType
    {
        None,
        Selection,
        ChooseTarget,
        SelectRandom
    }
}
