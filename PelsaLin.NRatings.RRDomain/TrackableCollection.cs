/*
 * An observable collection whose Add and Insert silently skip items already present, and whose
 * Clear removes items one at a time, so each removal raises its own change notification.
 */
namespace PelsaLin.NRatings.RRDomain
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    public class TrackableCollection<T> : ObservableCollection<T>
    {
        #region Protected Methods
        protected override void ClearItems()
        {
            new List<T>(this).ForEach(t => Remove(t));
        }

        protected override void InsertItem(int index, T item)
        {
            if (!Contains(item))
            {
                base.InsertItem(index, item);
            }
        }
        #endregion
    }
}
