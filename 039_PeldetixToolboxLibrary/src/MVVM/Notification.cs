/*
 * Holds string keys, each a distinct braced GUID text, that identify notifications between parts
 * of the program. A sender and a receiver match only when they use the same constant, so changing
 * a value breaks that link.
 */
namespace Peldetix.Toolbox.Library.MVVM
{
    public static class Notification
    {
        public const string SEND_CURRENT_ATOS_ID = "{9DBE9D91-EE2C-4454-8AFB-16A89158920F}";
        
        public const string SHOW_START_SCREEN_ON_START = "{CD999E70-4295-4FB6-A568-D1491D851168}";

        /// <summary>
        /// The four header-selection keys differ only by measurement kind, so a receiver for one
        /// never sees the others.
        /// </summary>
        public const string SEND_CURRENT_TR_HEADER_ID_SELECTION = "{B2B69948-90F1-4BE0-90DE-D1AAA6DEC707}";

        public const string SEND_CURRENT_WR_HEADER_ID_SELECTION = "{3A21CA9F-9975-46A2-B254-5C55095F6101}";

        public const string SEND_CURRENT_CT_HEADER_ID_SELECTION = "{EBE0B2F0-B78D-4C92-B16D-625AE9CD69F7}";

        public const string SEND_CURRENT_CAPO_HEADER_ID_SELECTION = "{BB7C1B35-2B2C-46F7-A71A-12CCA1E75D55}";

        /// <summary>
        /// These two keys cover vector groups: one for a single selection and one for the
        /// collection of valid groups.
        /// </summary>
        public const string VECTOR_GROUP_SELECTION = "{15C102F2-C567-49C3-A65F-C6DE82C44FCB}";
        public const string VALID_VECTOR_GROUP_COLLECTION = "{03F97DBE-8F4B-41A7-B27B-F1A7CE0FFE40}";

        public const string SELECTED_ATOS_DEVICE_CHANGED = "{3BFA09C2-C8D7-40A8-8259-BCEC3F93030B}";


        /// <summary>
        /// These turn ratio keys cover header updates, removed measurements and updated calculated
        /// results.
        /// </summary>
        public const string TR_HEADER_UPDATE = "{F48EEFB4-C342-4FC4-A1E7-E8D472E0F738}";

        public const string TR_MEASUREMENT_REMOVED = "{377D87C2-1B2D-4071-A5E1-8221087CE87A}";

        /// <summary>
        /// This key is kept apart from TR_MEASUREMENT_REMOVED so that a receiver can handle the
        /// removal without choosing a new selection.
        /// </summary>
        public const string TR_MEASUREMENT_REMOVED_AVOID_NEW_SELECTION =
            "{34AC190F-99AA-406B-8613-F8D23BFB495E}";

        public const string TR_CALCULATED_RESULT_UPDATE = "{A640FA72-44A7-4F3A-9893-25B001DE91D2}";
        public const string GET_TR_HEADER_ARRAY= "{1C6A474C-0577-49E4-83BD-59D9FCE22514}";

        public const string SELECT_TR_HEADER = "{08DA6FC3-3A6F-4F92-B197-7C8CCE5C7641}";

        /// <summary>
        /// The started and finished keys bracket one turn ratio measurement.
        /// </summary>
        public const string TURN_RATIO_MEASUREMENT_STARTED = "{9B59724B-5DC2-492E-8877-A81D6AFC6B7C}";
        public const string TURN_RATIO_MEASUREMENT_FINISHED =
            "{ECBB1DA0-D34E-45E1-A6E8-3C82DEA2A65E}";

        public const string TRAFOCHECK_SELECT = "{94460A7F-033C-4BE5-BBB8-8D8CDC7BC0EF}";

        public const string CLOSE_IMPORT_EXPORT_DIALOG =
            "{54FD6F8C-1F6A-4A60-B473-416498E410EB}";

        /// <summary>
        /// These three keys announce calculated result sets, one each for TR, CT and CAPO.
        /// </summary>
        public const string TR_RESULTS_CALCULATED_SET =
            "{9E979CA9-66A2-4E32-AA7C-CBD0DC22B481}";

        public const string CT_RESULTS_CALCULATED_SET =
            "{4A8B675E-B1A7-42CD-9300-DF75123CFD9E}";

        public const string CAPO_RESULTS_CALCULATED_SET =
            "{887E059E-2070-4936-8E1B-8526CB8899D8}";

        /// <summary>
        /// These two keys cover open profiles: one for the list of their ids and one for whether a
        /// profile is in use.
        /// </summary>
        public const string GET_OPEN_PROFILES_ID_LIST =
            "{E7C193E3-280C-4F43-80CD-D33C071FDB22}";

        public const string IS_PROFILE_IN_USE =
            "{1CDE6B34-94B9-4350-9425-81D8F2E481D9}";

        public const string MAIN_WINDOW_IS_LOADED =
            "{1237B8AE-4EB4-43FC-AD7D-0CCF1A24AC43}";



    }
}
