/*
 * Holds the outcome of a connection operation: a message, a success flag, an optional caught
 * exception and an attached object, each behind a plain get/set property. Success starts false, so
 * a caller must set it to report success.
 */
using System;

namespace ZalraNo.Connection {
    public class COMEventArgs {
        
        /// <summary>
        /// Starts as an empty string rather than null, so Message can be read and searched without
        /// a null check.
        /// </summary>
        string message = "";
        bool success;
        Exception exception;
        object data;

        /// <summary>
        /// Constructor: set success to false
        /// </summary>
        public COMEventArgs() {
            this.success = false;
        }

        public string Message {
            get {
                return message;
            }
            set {
                this.message = value;
            }
        }

        public bool Success {
            get {
                return success;
            }
            set {
                this.success = value;
            }
        }

        public Exception Exception {
            get {
                return exception;
            }
            set {
                this.exception = value;
            }
        }

        public object Attachment {
            get {
                return data;
            }
            set {
                this.data = value;
            }
        }
    }
}
