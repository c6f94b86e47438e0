namespace BravoNor.Engine.Components
{
    /// <summary>
    /// Which entities an effect entity may target, how many and how they are picked.
    /// </summary>
    public class TargetEntityFilter : BaseComponent
    {
        public EntityQuery Query;
        public TargetSelectionType SelectionType;
        public int NumTargets;
        public TargetScopeType TargetScopeType;
        public TargetScopeSortValue TargetScopeSortValue;
        public TargetScopeSortMethod TargetScopeSortMethod;
        public AdditionalTargetType AdditionalTargetType;
        public EntityQuery AdditionalTargetQuery;
    }
}
