/*
 * Builds the condition evaluator once at binding time: each condition type is mapped to its
 * evaluator, evaluators that need services are injected before registration, and the finished map
 * is bound as a value so every consumer shares this one instance.
 */
using BravoNor.Core.Systems.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Utilities;
using strange.extensions.injector.api;

namespace BravoNor.Core.Application
{
    /// <summary>
    /// Binds ConditionEvaluator to one MappedConditionEvaluator that knows every condition type. A
    /// plain EntityFilter is judged on the context's self entity, a TargetFilter on the triggering
    /// effect's target.
    /// </summary>
    public static class ConditionEvaluatorBinder
    {
        public static void AddBindings(IInjector injector)
        {
            var evaluator = new MappedConditionEvaluator();
            // Both filter types share ContextEntityConditionEvaluator and differ only in the
            // entity provider that picks the entity to test.
            evaluator.RegisterEvaluator<EntityFilter>(CreateContextEvaluator(injector, new SelfEntityProvider()));
            evaluator.RegisterEvaluator<TargetFilter>(CreateContextEvaluator(injector, new TargetEntityProvider()));
            evaluator.RegisterEvaluator<QueryEntityCondition>(Inject(injector, new QueryEntityConditionEvaluator()));
            evaluator.RegisterEvaluator<PlayerInfoCondition>(Inject(injector, new PlayerInfoConditionEvaluator()));
            // Registered without injection, so this evaluator receives no injected services.
            evaluator.RegisterEvaluator<EffectValueCondition>(new EffectValueConditionEvaluator());
            injector.binder.Bind<ConditionEvaluator>().ToValue(evaluator);
        }

        private static ConditionEvaluator CreateContextEvaluator(IInjector injector, ContextEntityProvider provider)
        {
            // The provider is injected here, not the evaluator that wraps it.
            injector.Inject(provider);
            return new ContextEntityConditionEvaluator { EntityProvider = provider };
        }

        private static ConditionEvaluator Inject(IInjector injector, ConditionEvaluator evaluator)
        {
            injector.Inject(evaluator);
            return evaluator;
        }
    }
}
