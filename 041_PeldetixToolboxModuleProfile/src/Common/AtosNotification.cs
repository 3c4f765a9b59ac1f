/*
 * Holds string keys for ATOS notifications, each written as a braced GUID. Because they are const,
 * their values are compiled into every assembly that references them, so changing a key means
 * rebuilding all of those callers as well. The keys come in families grouped by TR and WR mode.
 */
namespace Peldetix.Toolbox.Module.Profile.Common;



public static class AtosNotification
{
	public const string TAP_CHANGED = "{9B608BE4-5DF7-44D8-8573-9C2ABE66C835}";

	public const string GET_ATOS_SHARED_CONTROL = "{4A112D12-760D-47C4-A349-C59B700A54AA}";

	public const string SET_TAP_CHANGER_SOURCE = "{DADBDE15-2D63-4FF0-8285-BDB1C75D7272}";

	public const string SET_ATOS_WR_MODE = "{AD3393FE-BA17-40C2-8B1A-35BF5B84929C}";

	public const string SET_ATOS_TR_MODE = "{1AAF2ABE-CA2A-4DD2-B4AA-B4400835AED1}";

	/// <summary>
	/// TR and WR each have one started key and one stopped key, so these four keys form two
	/// start/stop pairs.
	/// </summary>
	public const string TR_MEASUREMENT_STARTED = "{B07938CB-7C11-4CE6-8380-583E34C27A6E}";

	public const string TR_MEASUREMENT_STOPPED = "{1439CE36-8152-4841-A5F0-A7626F117921}";

	public const string WR_MEASUREMENT_STARTED = "{F559A095-57DB-4A3B-825A-1C9F5BB68F55}";

	public const string WR_MEASUREMENT_STOPPED = "{60558E0A-E41D-4FA6-B316-4CE9E010DF28}";

	public const string SET_TR_SLAVE = "{A97CD6FA-B027-4421-8D42-185C50A9DA2C}";

	public const string GET_ATOS_MASTER_MODEL = "{DCEAD720-A1F6-4C57-819D-266DF98B2CAA}";

	public const string CHANNEL_SETTINGS_CHANGED = "{BD24EC50-DF2E-45BF-876F-5316A7096CBB}";

	public const string ATOS_MEMEBER_IS_CLOSING = "{DD7ACE9B-9C0C-4B08-9FBA-D0F42ECB8279}";

	public const string GET_CURRENT_TR_WS_POSITION = "{0BD576BA-BC42-4EDB-8BF4-CA39F7929985}";

	public const string SET_MUX_RELAY = "{A9600A54-796A-476E-9A9B-3A11E7B60967}";

	public const string CHECK_IS_IN_TR_MODE = "{7847DDDE-79A7-48A9-A2F2-CD608FDE1D00}";

	/// <summary>
	/// WS selection has one key for TR mode and a separate key for WR mode.
	/// </summary>
	public const string WS_SELECTION_TR_MODE = "{052C8F6E-A321-4FE5-97AD-76096546A936}";

	public const string WS_SELECTION_WR_MODE = "{B2138788-76EB-4281-9227-606F9E16FACA}";

	public const string TR_CONTROL_VECTOR_SELECTION_CHANGE = "{9C112760-500A-44BF-8E61-2539DBB0885A}";

	/// <summary>
	/// The safe and unsafe condition keys also exist twice, once for TR and once for WR, which
	/// gives two pairs.
	/// </summary>
	public const string TR_CONDITION_CHANGED_TO_SAFE = "{F59BAEFD-A493-4D45-BC94-9AAEFE3A3669}";

	public const string WR_CONDITION_CHANGED_TO_SAFE = "{93708DE6-3488-4EB4-B4CF-5B214A9E3D9D}";

	public const string TR_CONDITION_CHANGED_TO_UNSAFE = "{E6E40381-5606-47A9-9978-6C0416522616}";

	public const string WR_CONDITION_CHANGED_TO_UNSAFE = "{9EAE2494-8E47-49FF-B702-DE7987A519FA}";
}
