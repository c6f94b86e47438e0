/*
 * Dispatches condition evaluation to evaluators registered per condition type, keyed on the exact
 * runtime type, so a subclass does not match its base type's registration.
 */
using System;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Utilities;
using System.Collections.Generic;

namespace BravoNor.Core.Systems.Utilities {
    public class MappedConditionEvaluator : ConditionEvaluator {
        private readonly Dictionary<Type, ConditionEvaluator> EvaluatorMap = new Dictionary<Type, ConditionEvaluator>();
        
        public void RegisterEvaluator<T>(ConditionEvaluator evaluator) where T : Condition {
            // Dictionary.Add throws ArgumentException if the same condition type is registered
            // twice.
            EvaluatorMap.Add(typeof(T), evaluator);
        }
        
        public bool Evaluate(Condition condition, Entity effectEntity, EntityQueryContext context) {
            ConditionEvaluator evaluator;
            EvaluatorMap.TryGetValue(condition.GetType(), out evaluator);
            // Unregistered condition types fail closed, returning false instead of throwing.
            return evaluator != null && evaluator.Evaluate(condition, effectEntity, context);
        }
    }
}
