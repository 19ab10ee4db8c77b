/*
 * Finds every entity reachable from a starting one by reading, through reflection, each public
 * instance property that holds an entity or a sequence of entities, then applies one action to
 * each entity found. The walk uses an explicit stack instead of recursion, so deep graphs do not
 * grow the call stack, and a set of visited entities stops it at cycles.
 */
namespace PelsaLin.NRatings.RRDomain
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;

    /// <summary>
    /// Walks the entity graph through navigation properties and collections. The graph has
    /// cycles, so each entity is visited once, and the action runs after the walk.
    /// </summary>
    public static class RRModelContainerIterator
    {
        public static void Execute(IObjectWithChangeTracker entity, Action<IObjectWithChangeTracker> action)
        {
            var visited = new HashSet<IObjectWithChangeTracker>();
            var pending = new Stack<IObjectWithChangeTracker>();
            pending.Push(entity);
            while (pending.Count > 0)
            {
                var current = pending.Pop();
                // Null links and entities already in the set are skipped; HashSet.Add returns
                // false on a second visit, so a race reached from its season and again from each
                // of its results is handled once.
                if (current == null || !visited.Add(current))
                    continue;
                foreach (PropertyInfo property in current.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
                {
                    // Single links are pushed even when null, because the null check happens on
                    // pop.
                    if (typeof(IObjectWithChangeTracker).IsAssignableFrom(property.PropertyType))
                    {
                        pending.Push((IObjectWithChangeTracker)property.GetValue(current, null));
                    }
                    else if (typeof(IEnumerable<IObjectWithChangeTracker>).IsAssignableFrom(property.PropertyType))
                    {
                        // This test also matches typed collections, such as a collection of
                        // RaceResult, because IEnumerable<T> is covariant for reference types.
                        foreach (var item in (IEnumerable<IObjectWithChangeTracker>)property.GetValue(current, null))
                            pending.Push(item);
                    }
                }
            }
            // Running the action only after the walk means an action that changes links cannot
            // change which entities are reached; the order is the set's enumeration order, not the
            // walk order.
            foreach (var item in visited)
                action(item);
        }
    }
}
