/*
 * Carries a window message together with a flag that handlers may change to say whether the
 * message should be filtered; the message itself is read-only.
 */
using System.Windows.Forms;

namespace WindowStyles
{
    public class PreFilterMessageEventArgs
    {
        #region Instance fields
        private readonly Message m_msg;
        private bool m_filterMessage;
        #endregion

        #region Constructor
        public PreFilterMessageEventArgs(Message msg, bool filterMessage)
        {
            m_msg = msg;
            m_filterMessage = filterMessage;
        }
        #endregion

        #region Fields
        public Message Message
        {
            get { return m_msg; }
        }

        public bool FilterMessage
        {
            get { return m_filterMessage; }
            set { m_filterMessage = value; }
        }
        #endregion
    }
}
