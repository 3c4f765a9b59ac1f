using Peldetix.Toolbox.Database.Entities;

namespace Peldetix.Toolbox.Module.Data.ViewModel
{
    /// <summary>
    /// A profile entry of the navigation tree.
    /// </summary>
    public interface IProfileViewModel
    {
        bool CanBeSelected { get; set; }

        bool Locked { get; }

        Profile Master { get; }
    }
}
