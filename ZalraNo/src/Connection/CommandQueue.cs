using System.Collections;
using System.Collections.Generic;

namespace ZalraNo.Connection
{
    /// <summary>
    /// CommandQueue stores a PowerQual command that is not processed by the
    /// communications thread timer. When Queue is cleared, the m_AbortOperation
    /// variable is set to false;
    /// </summary>
    class CommandQueue : Queue
    {
        //False, when operation should not be aborted, otherwise true;
        private bool m_AbortOperation;

        public bool AbortOperation
        {
            get
            {
                return m_AbortOperation;
            }
            set
            {
                m_AbortOperation = value;
            }
        }

        /// <summary>
        /// Clearing also resets AbortOperation, so an abort request does not last past a cleared
        /// queue.
        /// </summary>
        public override void Clear()
        {
            m_AbortOperation = false;
            base.Clear();
        }
    }
}
