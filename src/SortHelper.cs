/*
 * Array-range search and sort routines driven by caller comparisons that return a negative, zero
 * or positive value. Sort picks an algorithm by range length. CombSort takes a length, while
 * InsertionSort and QuickSort take an inclusive high index.
 */
namespace Briletro
{

    public static class SortHelper
    {
        /// <summary>
        /// Searches src[index .. index + length - 1], which must already be ordered as func
        /// expects, with the key passed first. Returns the match's index, or ~low for the insertion
        /// point. E.g. [1, 3, 5] with key 4: mid 1 moves low to 2, mid 2 moves high to 1, and the
        /// result is ~2 = -3. Length 0 gives ~index.
        /// </summary>
        public static int BinarySearch<TValue, TKey>(TValue[] src, int index, int length, TKey key, BinarySearchCallback<TKey, TValue> func)
        {
            int low = index;
            int high = index + length - 1;
            int mid;

            while (low <= high)
            {
                // low + (high - low) / 2 avoids the overflow that low + high could hit.
                mid = low + ((high - low) >> 1);
                var cmp = func(key, src[mid]);
                if (cmp == 0) {
                    return mid;
                } else if (cmp < 0) {
                    high = mid - 1;
                } else {
                    low = mid + 1;
                }
            }
            return ~low;
        }

        /// <summary>
        /// More than 1000 elements use QuickSort, 101 to 1000 use CombSort, and the rest use
        /// InsertionSort. Only the insertion path keeps equal elements in their order, since it
        /// never moves an element past an equal one.
        /// </summary>
        public static void Sort<T>(T[] src, int index, int length, SortCallback<T> func)
        {
            if (length > 1000)
            {
                QuickSort<T>(src, index, length + index - 1, func);
            }
            else if (length > 100)
            {
                CombSort<T>(src, index, length, func);
            }
            else
            {
                InsertionSort<T>(src, index, length + index - 1, func);
            }
        }

        public static void CombSort<T>(T[] src, int index, int length, SortCallback<T> func)
        {
            int gap = length;
            bool swap = false;
            do
            {
                // Shrinks gap by about 1.3 in integer math; length 150 gives 115, 88, 67, 51, 39,
                // 30, 23, 17, 13, 10, 7, 5, 3, 2, 1, and passes at gap 1 repeat until one makes no
                // swap.
                gap = gap * 10 / 13;
                if (gap < 1)
                {
                    gap = 1;
                }

                swap = false;
                for (int i = index; i < index + length - gap; i++)
                {
                    if (func(src[i], src[i + gap]) > 0)
                    {
                        T temp = src[i];
                        src[i] = src[i + gap];
                        src[i + gap] = temp;
                        swap = true;
                    }
                }
            }
            while (gap > 1 || swap);
        }

        public static void CombSort11<T>(T[] src, int index, int length, SortCallback<T> func)
        {
            int gap = length;
            bool swap = false;
            do
            {
                gap = gap * 10 / 13;
                // Gaps 9 and 10 become 11; e.g. 13 → 10 → 11 → 8 → 6 → 4 → 3 → 2 → 1.
                if (gap == 9 || gap == 10)
                {
                    gap = 11;
                }
                else if (gap < 1)
                {
                    gap = 1;
                }

                swap = false;
                for (int i = index; i < index + length - gap; i++)
                {
                    if (func(src[i], src[i + gap]) > 0)
                    {
                        T temp = src[i];
                        src[i] = src[i + gap];
                        src[i + gap] = temp;
                        swap = true;
                    }
                }
            }
            while (gap > 1 || swap);
        }

        /// <summary>
        /// low and high are inclusive; each step takes src[i + 1], shifts earlier elements that
        /// compare greater one slot right, and drops it into the gap.
        /// </summary>
        public static void InsertionSort<T>(T[] src, int low, int high, SortCallback<T> func)
        {
            for (int i = low; i < high; i++)
            {
                int j = i;
                T t = src[i + 1];
                for (; j >= low && func(t, src[j]) < 0; j--)
                {
                    src[j + 1] = src[j];
                }
                src[j + 1] = t;
            }
        }

        /// <summary>
        /// Partitions around a copy of the middle element, so later swaps cannot change the pivot
        /// value, then recurses on [low, j] and [i, high] once i passes j.
        /// </summary>
        public static void QuickSort<T>(T[] src, int low, int high, SortCallback<T> func)
        {
            if (low >= high)
            {
                return;
            }
            int i = low;
            int j = high;
            int p = i + ((j - i) >> 1);
            T t = src[p];
            while (true)
            {
                while (i < high && func(t, src[i]) > 0)
                {
                    i++;
                }
                while (j > low && func(t, src[j]) < 0)
                {
                    j--;
                }
                if (i > j)
                {
                    break;
                }
                // swap
                T temp = src[i];
                src[i] = src[j];
                src[j] = temp;
                i++;
                j--;
            }
            if (low < j)
            {
                QuickSort<T>(src, low, j, func);
            }
            if (i < high)
            {
                QuickSort<T>(src, i, high, func);
            }
        }

        public static int CompareByAsc(int lhs, int rhs)
        {
            if (lhs < rhs)
            {
                return -1;
            }
            if (lhs > rhs)
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Swaps the roles of lhs and rhs, so larger values sort first.
        /// </summary>
        public static int CompareByDesc(int lhs, int rhs)
        {
            if (rhs < lhs)
            {
                return -1;
            }
            if (rhs > lhs)
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// A NaN on either side is neither less nor greater, so it compares as 0.
        /// </summary>
        public static int CompareByAsc(float lhs, float rhs)
        {
            if (lhs < rhs)
            {
                return -1;
            }
            if (lhs > rhs)
            {
                return 1;
            }
            return 0;
        }

        public static int CompareByDesc(float lhs, float rhs)
        {
            if (rhs < lhs)
            {
                return -1;
            }
            if (rhs > lhs)
            {
                return 1;
            }
            return 0;
        }
    }

}
