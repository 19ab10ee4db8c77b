/*
 * Carries to ObjectStateChanging handlers the state an ObjectChangeTracker is about to store.
 */
namespace PelsaLin.NRatings.RRDomain
{
    using System;

    public class ObjectStateChangingEventArgs : EventArgs
    {
        #region Public Properties
        public ObjectState NewState { get; set; }
        #endregion
    }
}
