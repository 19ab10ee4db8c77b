/*
 * Generic event-argument types that carry one typed payload: a read-only object for plain events,
 * and a typed user state beside a percentage for progress events.
 */
using System;
using System.ComponentModel;

namespace PelsaLin.Framework.Common.EventHandling
{
    public class EventArgs<T>
        : System.EventArgs
    {
        private T argObject;

        public T ArgObject
        {
            get { return argObject; }
        }

        public EventArgs(T argObject)
        {
            this.argObject = argObject;
        }
    }

    public class ProgressChangedEventArgs<T> : ProgressChangedEventArgs
    {
        public T UserState
        {
            get;
            set;
        }

        public ProgressChangedEventArgs(int progressPercentage, T argObject)
            : base(progressPercentage, argObject)
        {
            // The base class also keeps this object as its untyped UserState; this property hides
            // it, so later sets change only the typed copy.
            UserState = argObject;
        }
    }
}
