/*
 * Sorts an IList in place with an untyped IComparer. It uses quicksort with a median-of-three
 * pivot. It recurses into the smaller partition and loops on the larger one, which bounds
 * recursion depth to about log2 of the list length. The sort is not stable, so equal items may
 * change order. LoseByDeckSystem and DamageEffectRedirectorSystem's candidate sort rely on it.
 */
using System.Collections;
using System.Runtime.CompilerServices;

namespace BravoNor.Core.Systems
{
    public struct ListSorter
    {
        private readonly IList Keys;
        private readonly IComparer Comparer;

        private ListSorter(IList keys, IComparer comparer)
        {
            // A null comparer falls back to Comparer.Default, which needs the items themselves to
            // be comparable.
            Comparer = comparer ?? System.Collections.Comparer.Default;
            Keys = keys;
        }

        public static void Sort(IList list, IComparer comparer)
        {
            var sorter = new ListSorter(list, comparer);
            // An empty list gives right = -1 and a single item gives right = 0; either way the
            // while condition fails and nothing happens.
            sorter.QuickSort(0, list.Count - 1);
        }

        /// <summary>
        /// Orders two slots so the smaller item comes first; when a equals b, the compare is
        /// skipped.
        /// </summary>
        private void SwapIfGreaterWithItems(int a, int b)
        {
            if (a != b)
            {
                if (this.Comparer.Compare(this.Keys[a], this.Keys[b]) > 0)
                {
                    object keysA = this.Keys[a];
                    this.Keys[a] = this.Keys[b];
                    this.Keys[b] = keysA;
                }
            }
        }

        private static int GetMedian(int low, int hi)
        {
            // Computes the midpoint without adding lo and hi first, avoiding int overflow; e.g.
            // low 2, hi 7 gives 2 + (5 >> 1) = 4.
            return low + ((hi - low) >> 1);
        }

        internal void QuickSort(int left, int right)
        {
            while (left < right)
            {
                int lo = left;
                int hi = right;
                int mid = GetMedian(lo, hi);

                // These three swaps leave Keys[lo] <= Keys[mid] <= Keys[hi]. The chosen pivot then
                // sits between two bounds that stop both scans inside the range.
                this.SwapIfGreaterWithItems(lo, mid);
                this.SwapIfGreaterWithItems(lo, hi);
                this.SwapIfGreaterWithItems(mid, hi);

                // The pivot value is held in a local because the swaps below can move items out of
                // slot mid.
                object midKey = this.Keys[mid];
                do
                {
                    while (this.Comparer.Compare(this.Keys[lo], midKey) < 0)
                    {
                        lo++;
                    }

                    while (this.Comparer.Compare(midKey, this.Keys[hi]) < 0)
                    {
                        hi--;
                    }

                    // Once the scans cross, [left..hi] holds items <= pivot and [lo..right] holds
                    // items >= pivot.
                    if (lo > hi)
                        break;

                    if (lo < hi)
                    {
                        object keysLo = this.Keys[lo];
                        this.Keys[lo] = this.Keys[hi];
                        this.Keys[hi] = keysLo;
                    }

                    lo++;
                    hi--;
                } while (lo <= hi);

                // Recursing only on the smaller side and narrowing left or right for the larger
                // one keeps stack depth logarithmic even on bad splits.
                if (hi - left <= right - lo)
                {
                    if (left < hi)
                    {
                        this.QuickSort(left, hi);
                    }

                    left = lo;
                }
                else
                {
                    if (lo < right)
                    {
                        this.QuickSort(lo, right);
                    }

                    right = hi;
                }
            }
        }
    }
}
