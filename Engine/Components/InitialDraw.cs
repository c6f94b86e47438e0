namespace BravoNor.Engine.Components
{
    /// <summary>
    /// Marks a card of the opening hand that may still be mulliganed.
    /// </summary>
    public class InitialDraw : BaseComponent
    {
    }
}
