/*
 * Combines a list of child validators into one result with And, Or or Xor logic, passing the same
 * play and the same shared error list to each child in list order. The composite also owns its
 * children: returning it to the pool returns every child and then the list itself.
 */
using BravoNor.Engine;
using BravoNor.Engine.Dtos;

namespace BravoNor.Core.Utilities
{
    public class CompositeValidator : Validator, Poolable
    {
        #region Fields

        public PoolableList<Validator> CompositValidators;
        public CompositionType Composition;
        #endregion

        #region Validation

        /// <summary>
        /// Errors pile up from every validator that runs; And and Or stop early, so later
        /// validators may add nothing. An Or that passes takes back the errors it added.
        /// </summary>
        public bool Validate(Play play, PoolableList<ServiceFailure> errors)
        {
            int errorCount = errors.Count;
            // xorResult holds the running answer in every mode. It starts true for And, so an
            // empty list or a list where every child passes gives true. It starts false for Or and
            // Xor, so an empty list, or one where no child passes, gives false.
            var xorResult = Composition == CompositionType.And;
            foreach (var validator in CompositValidators)
            {
                var subResult = validator.Validate(play, errors);
                switch (Composition)
                {
                    case (CompositionType.And):
                    {
                        if (!subResult)
                        {
                            return false;
                        }
                    } break;
                    case CompositionType.Or:
                    {
                        if (subResult)
                        {
                            errors.RemoveRange(errorCount, errors.Count - errorCount);
                            return true;
                        }
                    } break;
                    case CompositionType.Xor:
                    {
                        // A second passing child ends Xor with false at once. For child results
                        // false, true, false the loop finishes and returns true, while true, true
                        // stops at the second child.
                        if (xorResult && subResult)
                        {
                            return false;
                        }
                        xorResult |= subResult;
                    } break;
                }
            }

            return xorResult;
        }
        #endregion

        #region Poolable

        public void HandleReturnToPool(InstanceManager instanceManager)
        {
            foreach (var validator in CompositValidators)
            {
                instanceManager.Return(validator);
            }
            instanceManager.Return(CompositValidators);
        }
        #endregion

        public enum CompositionType
        {
            And,
            Or,
            Xor
        }
    }
}
