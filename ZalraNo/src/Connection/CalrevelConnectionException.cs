using System;

namespace ZalraNo.Connection
{

    /// <summary>
    /// An exception thrown in case of error on a connection. 
    /// </summary>
    public class CalrevelConnectionException : Exception
    {
        public CalrevelConnectionException(String message) : base(message)
        {
        }

        /// <summary>
        /// Keeps the underlying exception as InnerException, so the original cause and its stack
        /// trace are preserved.
        /// </summary>
        public CalrevelConnectionException(String message, Exception exc) : base(message, exc)
        {
        }


    }
}
