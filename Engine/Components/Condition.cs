namespace BravoNor.Engine.Components
{
    /// <summary>
    /// A trigger condition on an effect entity; ConditionEvaluator judges it by its exact type.
    /// </summary>
    public abstract class Condition : BaseComponent
    {
    }
}
