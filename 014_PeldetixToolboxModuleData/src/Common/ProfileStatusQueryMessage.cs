using System;
using GalaSoft.MvvmLight.Messaging;

namespace Peldetix.Toolbox.Module.Data.Common
{
    /// <summary>
    /// Asks whether the profile with the given id is in use (open) elsewhere; the answer is given
    /// through the callback.
    /// </summary>
    public class ProfileStatusQueryMessage : NotificationMessageAction<bool>
    {
        public ProfileStatusQueryMessage(string notification, int profileId, Action<bool> callback)
            : base(notification, callback)
        {
            ProfileId = profileId;
        }

        public int ProfileId { get; }
    }
}
