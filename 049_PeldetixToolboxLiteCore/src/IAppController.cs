/*
 * Declares the application's entry contract and its update-handling contract, with an enum that
 * chooses whether an update targets a stable or a release-candidate build.
 */
using System.Threading.Tasks;

namespace Peldetix.Toolbox.Lite.Core
{
	internal interface IAppController
	{
		void Run();
	}

	internal enum UpdateType
	{
		None,
		ToStableVersion,
		ToReleaseCandidateVersion
	}

	internal interface IUpdateHandler
	{
		string ErrorMessage { get; }

		bool IsApplicationUpdateCanceled { get; }

		bool CheckForApplicationUpdates(bool autoStart, UpdateType updateType);

		Task<bool> LoadOnlineUpdateData();

		void StartApplicationUpdate(string serverFilename, string downloadUrl);
	}
}
