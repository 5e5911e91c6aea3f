/*
 * Holds the outcome of a finished command as a plain mutable record: a success flag, two text
 * fields, an optional exception and two untyped payload slots, with no checks or logic of its own.
 */
using System;

namespace ZalraNo.Connection
{
    public class CommandCompletedEventArgs
    {
        private bool success;
        /// <summary>
        /// Method and Message start as empty strings rather than null until set, while success
        /// defaults to false.
        /// </summary>
        private string method = "";
        private string message = "";
        private Exception exception;
        private object data = null;
        private object info = null;

        public object Info
        {
            get { return info; }
            set { info = value; }
        }
        public CommandCompletedEventArgs()
        {
        }

        public string Message
        {
            get { return message; }
            set { message = value; }
        }

        public string Method
        {
            get { return method; }
            set { method = value; }
        }

        public bool Success
        {
            get { return success; }
            set { success = value; }
        }
        public Exception Exception
        {
            get { return exception; }
            set { exception = value; }
        }
        /// <summary>
        /// Attachment reads and writes the data field, a slot separate from Info; both stay null
        /// until assigned.
        /// </summary>
        public object Attachment
        {
            get { return data; }
            set { data = value; }
        }
    }
}
