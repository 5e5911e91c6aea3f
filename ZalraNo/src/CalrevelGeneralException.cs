/*
 * Defines an application exception that adds no fields or behavior of its own. Both constructors
 * only pass their message, or a message with an inner exception, to the matching base Exception
 * constructor.
 */
using System;


namespace ZalraNo
{
    #region CalrevelGeneralException class

    public class CalrevelGeneralException : Exception
    {
        #region Constructors

        /// <summary>
        ///    CalrevelGeneralException constructor.
        /// </summary>
        public CalrevelGeneralException(string message) : base (message)
        {
           
        }

        /// <summary>
        ///    CalrevelGeneralException constructor.
        /// </summary>
        public CalrevelGeneralException(string message, Exception exc) : base (message, exc)
        {
           
        }

        #endregion

    }
    #endregion
}
