/*
 * Names the operations that can be requested. The members take implicit values from 0 (ReloadAll)
 * to 15 (DialogLoaded), so inserting a member renumbers every member after it.
 */
namespace Peldetix.Toolbox.Module.Profile.Common;



public enum Actions
{
	ReloadAll,
	LoadTurnRatioData,
	LoadWindingResistanceData,
	CreateNewTrafoCheck,
	UpdateTapSettings,
	CancelGeneratingMeasurements,
	UpdateVectorGroups,
	UpdateVGRelaisConfigs,
	AddTab,
	CloseTab,
	UpdateCaptionSources,
	SetRelaysConfigurations,
	Refresh,
	Profile,
	ObjectProfileChanged,
	DialogLoaded
}
