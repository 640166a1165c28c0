/*
 * A growable array stack in which Push and Pop move the top counter, while the bottom-up indexer
 * reads any depth without popping.
 */
using System;

namespace Ralnotec.UnitParser
{
    /// <summary>
    /// Parser stack whose indexer counts from the bottom, so Depth - 1 is the top element.
    /// </summary>
    internal class PushdownPrefixState<T>
    {
        T[] array = new T[8];
        public T this[int index] { get { return array[index]; } }

        int tos;
        public int Depth
        {
            get { return tos; }
        }

        internal void Push(T value)
        {
            if (tos >= array.Length)
            {
                // At the ninth push tos is 8, so the 8 filled slots are copied into a new array of
                // 16.
                T[] larger = new T[array.Length * 2];
                System.Array.Copy(array, larger, tos);
                array = larger;
            }
            array[tos++] = value;
        }

        internal T Pop()
        {
            T result = array[--tos];
            // Clearing the vacated slot drops the stack's reference to the popped value.
            array[tos] = default(T);
            return result;
        }

        internal T TopElement()
        {
            // On an empty stack tos - 1 is -1, and the array access throws.
            return array[tos - 1];
        }

        internal void Clear()
        {
            array = new T[8];
            tos = 0;
        }
    }
}
