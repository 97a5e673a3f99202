namespace CYDAVIK.Core.Synapse.V1
{
    /// <summary>
    /// Asks for a message to be shown: its kind (e.g. "Popup"), its message id and the style of
    /// the view that shows it.
    /// </summary>
    public class ShowMessageSC : SynapseCommand
    {
        public string m_messageType;
        public string m_messageId;
        public string m_style;

        public ShowMessageSC(string messageType, string messageId, string style)
        {
            m_messageType = messageType;
            m_messageId = messageId;
            m_style = style;
        }
    }
}
