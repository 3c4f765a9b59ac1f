namespace Peldetix.Toolbox.Module.Profile.Common
{
    /// <summary>
    /// Notification tokens on an ATOS messenger between the tabs of one ATOS setup (the WR setup
    /// tab and its turn-ratio slave tab).
    /// </summary>
    public static class MessengerIdentifiers
    {
        /// <summary>A slave asks the setup tab for its shared control content.</summary>
        public const string ATOS_UI_EXTENSION_REQUEST = "{5D0B1E2A-7C3F-4B8E-9A61-2F4C8D7E6B10}";

        public const string ATOS_SETUP_DEVICE_ACITVATION = "{8E2A4C61-3B7D-4F90-A5C2-1D6E9F0B7A21}";

        public const string ATOS_SETUP_DEVICE_DEACTIVATION = "{C47F1A93-6E2B-4D05-8B3A-9E1F2C6D4B32}";

        public const string ATOS_SETUP_DEVICE_REACTIVATION = "{2B9D6E14-A8C3-47F1-9D0E-5C3A7B1F8C43}";

        public const string ATOS_SLAVE_DEVICE_ACTIVATION = "{F1C3A7E5-4D92-4B6A-8E1F-0A9B3C5D2E54}";

        public const string ATOS_SLAVE_DEVICE_DEACTIVATION = "{6A8E2D47-1B5C-4F3E-9C7A-3E2D1F0A9B65}";

        public const string ATOS_SLAVE_DEVICE_REACTIVATION = "{93D5B1F8-2E6A-4C7D-A0B4-8F1E6C2D3A76}";
    }
}
