/*
 * Maps StatComparisonOperator and TargetScopeSortMethod values onto plain int comparisons; it
 * keeps no state, so calls need no order.
 */
namespace BravoNor.Engine
{
    public static class StatComparisonEvaluator
    {
        /// <summary>
        /// value OP comparison, e.g. CompareValue(3, 2, Greater) is true.
        /// </summary>
        public static bool CompareValue(int value, int comparison, StatComparisonOperator comparisonOperator)
        {
            switch (comparisonOperator)
            {
                case StatComparisonOperator.Equal:
                    return value == comparison;
                case StatComparisonOperator.NotEqual:
                    return value != comparison;
                case StatComparisonOperator.Greater:
                    return value > comparison;
                case StatComparisonOperator.GreaterOrEqual:
                    return value >= comparison;
                case StatComparisonOperator.Less:
                    return value < comparison;
                case StatComparisonOperator.LessOrEqual:
                    return value <= comparison;
                // An operator outside the six named values fails every comparison rather than
                // throwing.
                default:
                    return false;
            }
        }

        /// <summary>
        /// A sort comparison that puts the best value first: Highest sorts descending, Lowest ascending;
        /// any other method ties everything.
        /// </summary>
        public static int CompareValueForSort(int value1, int value2, TargetScopeSortMethod sortMethod)
        {
            switch (sortMethod)
            {
                case TargetScopeSortMethod.Highest:
                    // The arguments are swapped to sort descending: value1 = 5 and value2 = 3 give
                    // 3.CompareTo(5), which is negative, so 5 sorts before 3.
                    return value2.CompareTo(value1);
                case TargetScopeSortMethod.Lowest:
                    return value1.CompareTo(value2);
                // NoSortMethod lands here; every pair ties, so the sort does not rank targets by
                // their stat.
                default:
                    return 0;
            }
        }
    }
}
