/*
 * Keeps the list of winding systems, each with a material temperature label, for the profile last
 * navigated to. Navigation and reset messages from the default messenger decide when the list is
 * loaded from the database or emptied. The profile being shown is remembered, so repeated messages
 * for it are either ignored or trigger a reload.
 */
using System.Globalization;
using System.Collections.ObjectModel;
using System.Linq;
using System.Data.Entity;
using System.Threading.Tasks;

using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;

using Peldetix.Toolbox.Database;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Library.Extensions;
using Peldetix.Toolbox.Library.MVVM.CommonMessages;
using Peldetix.Toolbox.Library.MVVM.Extended;

namespace Peldetix.Toolbox.Module.Data.ViewModel
{
    public class WindingsModel : ViewModelBase
    {
        private Profile currentProfile;

        public WindingsModel()
        {
            Windings = new ObservableCollection<WindingItem>();

            Messenger.Default.Register<NavigationMessage>(this, NavigationMessageReceivedAsync);
            Messenger.Default.Register<ResetViewMessage>(this, m =>
            {
                // A reset message with IsReset false leaves the list and the remembered profile as
                // they are.
                if (!m.IsReset)
                {
                    return;
                }

                currentProfile = null;
                Windings.Clear();
            });
        }

        public ObservableCollection<WindingItem> Windings { get; }

        /// <summary>
        ///     Called every time a <see cref="NavigationMessage" /> is received
        /// </summary>
        /// <param name="m">The message received</param>
        public async void NavigationMessageReceivedAsync(NavigationMessage m)
        {
            switch (m.Action)
            {
                case NavigationAction.NavigatedTo:
                    // The profile is set before the await, so a second NavigatedTo for the same
                    // profile during loading does not start another load.
                    if (currentProfile?.Id != m.MasterProfile.Id)
                    {
                        currentProfile = m.MasterProfile;
                        await GetValuesAsync(m.MasterProfile.Id);
                    }
                    break;

                case NavigationAction.NavigatedFrom:
                    // Leaving some other profile does not clear the list of the one shown.
                    if (currentProfile?.Id == m.MasterProfile.Id)
                    {
                        currentProfile = null;
                        Windings.Clear();
                    }

                    break;

                case NavigationAction.Update:
                    if (currentProfile?.Id == m.MasterProfile.Id)
                    {
                        await GetValuesAsync(m.MasterProfile.Id);
                    }

                    break;
            }
        }

        #region Private Methods

        private async Task GetValuesAsync(int profileId)
        {
            Windings.Clear();

            using (var context = new ToolboxDatabaseEntities())
            {
                var windingSystems = await context.WindingSystems.Where(w => w.ProfileId == profileId).ToListAsync();

                foreach (var w in windingSystems)
                {
                    // Picks the code of the first index whose range holds TCMaterial, both ends
                    // inclusive: with 235 and a range from 200 to 250, that range matches.
                    var materialTemp = await context.MaterialTempIndexes
                        .Where(i => w.TCMaterial >= i.Min && w.TCMaterial <= i.Max)
                        .Select(i => i.Code)
                        .FirstOrDefaultAsync();

                    // Builds text such as "(name) 235": the name comes from the matched code and
                    // the number is the raw TCMaterial, formatted in invariant culture.
                    var winding = string.Format(CultureInfo.InvariantCulture, "({0}) {1}", materialTemp.GetNameFromCode(), w.TCMaterial);

                    Windings.Add(new WindingItem {WS = w.WS, WSystem = w.WSystem, Material = winding});
                }
            }
        }

        #endregion
    }

    public struct WindingItem
    {
        public short WS { get; set; }

        public string WSystem { get; set; }

        public string Material { get; set; }
    }
}
