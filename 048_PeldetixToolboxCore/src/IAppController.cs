/*
 * Exposes one entry point that runs the whole application.
 */
namespace Peldetix.Toolbox.Core
{
    public interface IAppController
    {
        #region Methods

        void RunApplication();

        #endregion
    }
}
