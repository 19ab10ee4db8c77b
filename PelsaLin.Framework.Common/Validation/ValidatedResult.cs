/*
 * Holds the result of validation: an optional exception and a list of messages, with a generic
 * subclass carrying the validated object.
 */
using System;
using System.Collections.Generic;

namespace PelsaLin.Framework.Common.Validation
{
    public class ValidatedResult
    {
        /// <summary>
        /// No success flag is derived here; callers judge the outcome from Exception and Messages
        /// themselves.
        /// </summary>
        private Exception exception;
        private IList<Message> messages;

        public Exception Exception
        {
            get { return exception; }
            set { exception = value; }
        }

        public IList<Message> Messages
        {
            get { return messages; }
            set { messages = value; }
        }

        public ValidatedResult()
        {
            // Starts as an empty list so messages can be added at once; the setter can still
            // replace it, even with null.
            this.messages = new List<Message>();
        }
    }

    public class ValidatedResult<T>
        : ValidatedResult
    {
        private T returnObject;

        public T ReturnObject
        {
            get { return returnObject; }
            set { returnObject = value; }
        }
    }
}
