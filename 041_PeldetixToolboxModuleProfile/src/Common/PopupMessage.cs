namespace Peldetix.Toolbox.Module.Profile.Common
{
    /// <summary>
    /// A notice for the popup of a device tab: its kind decides image, close button and whether it
    /// closes by itself; kind None closes an open popup.
    /// </summary>
    public class PopupMessage
    {
        public static readonly PopupMessage Empty = new PopupMessage(MessageType.None, string.Empty);

        public PopupMessage(MessageType messageType, string content)
        {
            MessageType = messageType;
            Content = content;
        }

        public MessageType MessageType { get; private set; }

        public string Content { get; private set; }
    }
}
