/*
 * Ordered callback lists for delegates taking zero to three arguments. Each list keeps a linked
 * list for call order and a dictionary from each delegate to its node, so Add and Remove need no
 * scan. Adding a delegate that is already present is ignored, so it runs once per Call. Removing
 * one that is absent does nothing. Delegates are matched by delegate equality, so two delegates
 * for the same method and target count as one.
 */
using System;
using System.Collections.Generic;

namespace TMPro
{
    public class FastAction
    {
        /// <summary>
        /// Delegates in the order they were added, which is the order Call runs them.
        /// </summary>
        private LinkedList<Action>                                      delegates = new LinkedList<Action>();
        /// <summary>
        /// Maps each delegate to its node in delegates, so Remove can unlink it directly.
        /// </summary>
        private Dictionary<Action, LinkedListNode<Action>>              lookup = new Dictionary<Action, LinkedListNode<Action>>();

        public void Add(Action rhs)
        {
            if (lookup.ContainsKey(rhs))
            {
                return;
            }

            // AddLast returns the new node, which is stored for removal later.
            lookup[rhs] = delegates.AddLast(rhs);
        }

        public void Remove(Action rhs)
        {
            LinkedListNode<Action> node;
            if (lookup.TryGetValue(rhs, out node))
            {
                lookup.Remove(rhs);
                // Removing by node unlinks the entry without searching the list.
                delegates.Remove(node);
            }
        }

        public void Call()
        {
            // Next is read after each callback returns. Delegates added during Call are still
            // reached, because they are linked at the end. A callback that removes its own
            // delegate detaches that node, its Next becomes null, and the loop stops there.
            for (var current = delegates.First; current != null; current = current.Next)
            {
                current.Value();
            }
        }
    }

    /// <summary>
    /// Same pattern as FastAction, for delegates taking one argument.
    /// </summary>
    public class FastAction<A>
    {
        private LinkedList<Action<A>>                                   delegates = new LinkedList<Action<A>>();
        private Dictionary<Action<A>, LinkedListNode<Action<A>>>        lookup = new Dictionary<Action<A>, LinkedListNode<Action<A>>>();

        public void Add(Action<A> rhs)
        {
            if (lookup.ContainsKey(rhs))
            {
                return;
            }

            lookup[rhs] = delegates.AddLast(rhs);
        }

        public void Remove(Action<A> rhs)
        {
            LinkedListNode<Action<A>> node;
            if (lookup.TryGetValue(rhs, out node))
            {
                lookup.Remove(rhs);
                delegates.Remove(node);
            }
        }

        public void Call(A a)
        {
            for (var current = delegates.First; current != null; current = current.Next)
            {
                current.Value(a);
            }
        }
    }

    /// <summary>
    /// Same pattern, for delegates taking two arguments.
    /// </summary>
    public class FastAction<A, B>
    {
        private LinkedList<Action<A, B>>                                delegates = new LinkedList<Action<A, B>>();
        private Dictionary<Action<A, B>, LinkedListNode<Action<A, B>>>  lookup = new Dictionary<Action<A, B>, LinkedListNode<Action<A, B>>>();

        public void Add(Action<A, B> rhs)
        {
            if (lookup.ContainsKey(rhs))
            {
                return;
            }

            lookup[rhs] = delegates.AddLast(rhs);
        }

        public void Remove(Action<A, B> rhs)
        {
            LinkedListNode<Action<A, B>> node;
            if (lookup.TryGetValue(rhs, out node))
            {
                lookup.Remove(rhs);
                delegates.Remove(node);
            }
        }

        public void Call(A a, B b)
        {
            for (var current = delegates.First; current != null; current = current.Next)
            {
                current.Value(a, b);
            }
        }
    }

    /// <summary>
    /// Same pattern, for delegates taking three arguments.
    /// </summary>
    public class FastAction<A, B, C>
    {
        private LinkedList<Action<A, B, C>>                                delegates = new LinkedList<Action<A, B, C>>();
        private Dictionary<Action<A, B, C>, LinkedListNode<Action<A, B, C>>> lookup = new Dictionary<Action<A, B, C>, LinkedListNode<Action<A, B, C>>>();

        public void Add(Action<A, B, C> rhs)
        {
            if (lookup.ContainsKey(rhs))
            {
                return;
            }

            lookup[rhs] = delegates.AddLast(rhs);
        }

        public void Remove(Action<A, B, C> rhs)
        {
            LinkedListNode<Action<A, B, C>> node;
            if (lookup.TryGetValue(rhs, out node))
            {
                lookup.Remove(rhs);
                delegates.Remove(node);
            }
        }

        public void Call(A a, B b, C c)
        {
            for (var current = delegates.First; current != null; current = current.Next)
            {
                current.Value(a, b, c);
            }
        }
    }
}
