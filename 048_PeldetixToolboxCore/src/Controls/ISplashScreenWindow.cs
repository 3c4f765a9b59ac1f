/*
 * Lets startup code report progress to a splash window, signal completion, and minimize or restore
 * it around dialogs.
 */
namespace Peldetix.Toolbox.Core.Controls
{
    public interface ISplashScreenWindow
    {
        #region Methods

        void SetProgress(string action, int progressValue);

        void LoadComplete();

        void Minimize();

        void Restore();

        #endregion Methods

        #region Properties

        bool SplashIsActive { get; }

        #endregion Properties
    }
}
