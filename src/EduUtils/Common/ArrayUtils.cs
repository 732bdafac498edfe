// Printing and shuffling of arrays and lists.
using System.Collections.Generic;
using UnityEngine;

namespace EduUtils.Common
{
    public static class ArrayUtils
    {
        /// <summary>
        /// The order randomize gave last: element i of the shuffled array came from index
        /// lastOrder[i].
        /// </summary>
        private static int[] lastOrder;

        public static void printList(List<int> list)
        {
            Debug.Log(string.Join(", ", list));
        }

        /// <summary>
        /// Shuffles the array (Fisher-Yates through UnityEngine.Random) and remembers the order for
        /// randomizeSameOrder.
        /// </summary>
        public static void randomize<T>(ref T[] arr)
        {
            int[] order = new int[arr.Length];
            for (int i = 0; i < order.Length; i++)
            {
                order[i] = i;
            }
            for (int i = arr.Length - 1; i > 0; i--)
            {
                int j = Random.Range(0, i + 1);
                T item = arr[i];
                arr[i] = arr[j];
                arr[j] = item;
                int index = order[i];
                order[i] = order[j];
                order[j] = index;
            }
            lastOrder = order;
        }

        /// <summary>
        /// Puts the array in the order the last randomize gave, so elements paired by index stay
        /// paired. The array must be as long as the one randomize shuffled.
        /// </summary>
        public static void randomizeSameOrder<T>(ref T[] arr)
        {
            if (lastOrder == null)
            {
                throw new System.InvalidOperationException("randomize has not been called");
            }
            if (arr.Length != lastOrder.Length)
            {
                throw new System.ArgumentException("The array has " + arr.Length + " elements; the last randomized one had " + lastOrder.Length);
            }
            T[] source = (T[])arr.Clone();
            for (int i = 0; i < arr.Length; i++)
            {
                arr[i] = source[lastOrder[i]];
            }
        }
    }
}
