/*
 * Extension methods for change-tracked entities, which accept changes on one object or on the
 * whole graph reachable from it, and switch tracking on.
 */
namespace PelsaLin.NRatings.RRDomain
{
    public static class ExtensionMethods
    {
        /// <summary>
        /// One delegate instance, held in this static field, serves every AcceptAllChanges call.
        /// </summary>
        private static System.Action<IObjectWithChangeTracker> AcceptChangesDelegate = e => e.AcceptChanges();

        public static void AcceptAllChanges(this IObjectWithChangeTracker entity)
        {
            // Visits the graph reachable from the entity and accepts changes on each object.
            RRModelContainerIterator.Execute(entity, AcceptChangesDelegate);
        }

        public static void AcceptChanges(this IObjectWithChangeTracker trackingItem)
        {
            trackingItem.ChangeTracker.AcceptChanges();
        }

        public static void StartTracking(this IObjectWithChangeTracker trackingItem)
        {
            // Tracking is only switched on here; State and recorded changes are kept, whereas
            // AcceptChanges also clears them and sets Unchanged.
            trackingItem.ChangeTracker.ChangeTrackingEnabled = true;
        }
    }
}
