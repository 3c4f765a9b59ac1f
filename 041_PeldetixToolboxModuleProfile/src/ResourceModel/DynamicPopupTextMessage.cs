/*
 * Carries a single message text, fixed at construction, for a dynamic popup.
 */
namespace Peldetix.Toolbox.Module.Profile.Common
{
  public class DynamicPopupTextMessage
  {
    public DynamicPopupTextMessage(string messageText)
    {
      MessageText = messageText;
    }

    public string MessageText { get; private set; }
  }
}
