/*
 * List helpers: step to the next or previous element with wrap-around, build integer ranges,
 * shuffle in place with a shared random generator, and print lists as bracketed, comma-separated
 * text.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace DorteTro.Shared.Extensions
{
    public static class ListExtensions
    {
        /// <summary>
        /// One generator shared by every Shuffle call.
        /// </summary>
        static System.Random rng = new System.Random();

        public static T Next<T>(this List<T> list, T entry)
        {
            // If the entry is absent, IndexOf gives -1 and NextIndex turns it into 0, so the first
            // element is returned.
            int index = list.IndexOf(entry);
            return list[NextIndex(list, index)];
        }

        public static T Previous<T>(this List<T> list, T entry)
        {
            int index = list.IndexOf(entry);
            return list[PreviousIndex(list, index)];
        }

        public static int NextIndex(this IList list, int index)
        {
            // Wraps at the end: in a three-item list, index 2 gives 0, and any other index gives
            // index + 1.
            return (index == list.Count - 1) ? 0 : index + 1; 
        }

        public static int PreviousIndex(this IList list, int index)
        {
            // Index 0 wraps to the last slot, for example 2 in a three-item list.
            return (index == 0) ? list.Count - 1 : index - 1;
        }

        public static List<int> GetRange(int start, int exclusiveEnd)
        {
            List<int> range = new List<int>();
            // GetRange(2, 5) gives [2, 3, 4]; if exclusiveEnd is not above start, the list is
            // empty.
            for (int i = start; i < exclusiveEnd; ++i)
            {
                range.Add(i);
            }
            return range;
        }

        public static List<int> GetRange(int exclusiveEnd)
        {
            return GetRange(0, exclusiveEnd);
        }

        public static void Shuffle(this IList list)
        {
            int count = list.Count;
            // Fisher–Yates from the end: each step swaps slot count with a random index from 0 to
            // count inclusive, so a slot may swap with itself. Lists with fewer than two items are
            // left as they are.
            while(count > 1)
            {
                count--;
                int index = rng.Next(count + 1);
                object value = list[index];
                list[index] = list[count];
                list[count] = value;
            }
        }

        public static string ToFormattedString(this IList list)
        {
            // The separator is empty before the first item and ", " after it, so three items print
            // as [1, 2, 3] with no leading comma.
            string prefix = string.Empty;
            StringBuilder builder = new StringBuilder();
            builder.Append("[");
            foreach(System.Object o in list)
            {
                builder.Append(string.Format("{0}{1}", prefix, o));
                prefix = ", ";
            }
            builder.Append("]");
            return builder.ToString();
        }
    }
}
