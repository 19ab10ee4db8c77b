/*
 * Describes a query's outcome: a success flag tied to a stored exception, with a generic subclass
 * that adds the returned object.
 */
using System;

namespace PelsaLin.Framework.Common.Query
{
    public class QueryResult
    {
        private bool success;
        private Exception queryException;

        public bool Success
        {
            get { return success; }
        }

        public Exception QueryException
        {
            get { return queryException; }
            // Non-null marks failure and null restores success, so Success is true exactly when
            // QueryException is null, starting from the constructor's defaults.
            set
            {
                queryException = value;

                if (value != null)
                {
                    success = false;
                }
                else
                {
                    success = true;
                }
            }
        }

        public QueryResult()
        {
            this.success = true;
            this.queryException = null;
        }
    }

    public class QueryResult<T> : QueryResult
    {
        private T returnObject;

        /// <summary>
        /// Independent of Success: a failed result can still hold a value, and a successful one can
        /// hold none.
        /// </summary>
        public T ReturnObject
        {
            get { return returnObject; }
            set { returnObject = value; }
        }
    }
}
