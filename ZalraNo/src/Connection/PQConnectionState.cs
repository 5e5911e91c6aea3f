/*
 * Holds one connection's state as a plain string plus an E0_Received flag. A new instance reads
 * DISCONNECTED and false. The State setter stores any string without checking it against the six
 * constants below, so callers are expected to assign only those values.
 */
namespace ZalraNo.Connection
{
    public class PQConnectionState
    {
        public const string CONN_STATE__TRYING_TO_CONNECT = "TRYING_TO_CONNECT";
        public const string CONN_STATE__CONNECTED = "CONNECTED";
        public const string CONN_STATE__TRYING_TO_DISCONNECT = "TRYING_TO_DISCONNECT";
        public const string CONN_STATE__DISCONNECTED = "DISCONNECTED";
        public const string CONN_STATE__LOGGED_IN = "LOGGED_IN";
        public const string CONN_STATE__LOGGED_OUT = "LOGGED_OUT";

        private string state = CONN_STATE__DISCONNECTED;


        public PQConnectionState()
        {
        }

        public string State
        {
            get { return state; }
            set { state = value; }
        }

        /// <summary>
        /// Defaults to false, and only changes when a caller assigns it.
        /// </summary>
        private bool e0_Received;

        public bool E0_Received
        {
            get { return e0_Received; }
            set { e0_Received = value; }
        }
    }
}
