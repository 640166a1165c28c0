using System;
using System.Collections.Generic;

namespace Ralnotec
{
    /// <summary>
    /// A list used as a stack: index 0 is the bottom and the last item is the top, so the list
    /// enumerates from the bottom up (Last() is the top, Parents[Count - 2] the top's parent).
    /// </summary>
    public class TStack<T> : List<T>
    {
        public void Push(T Item)
        {
            Add(Item);
        }

        public T Pop()
        {
            T Item = Peek();
            RemoveAt(Count - 1);
            return Item;
        }

        public T Peek()
        {
            if (Count == 0) throw new InvalidOperationException("Stack is empty.");
            return this[Count - 1];
        }

        /// <summary>
        /// Item counted from the top: 0 is the top, 1 the one below it.
        /// </summary>
        public T GetStackItem(int Depth)
        {
            return this[Count - 1 - Depth];
        }
    }
}
