using System.Collections.Generic;
using System.Linq;
using Peldetix.Toolbox.Database.Entities;

namespace Peldetix.Toolbox.Library.Device.Atos
{
    public static class AtosExtensions
    {
        /// <summary>
        /// Members can appear twice when a TR is also used in the channel config.
        /// </summary>
        public static IEnumerable<AtosMember> GetSortedDeviceList(this AtosDevice device)
        {
            /*
             * Sort the members by how they are used in the atos device
             * For members in the channel config - Crossreference by their device ids in channel order.
             * for TRs - sort them by name
             */
            IEnumerable<int> pmIds = device.AtosChannelConfig.Where(c => c.Device != null).OrderBy(c => c.AtosChannel)
                .Select(c => c.Device.Id);
            // Distinct keeps the first channel order; Single throws when a channel device has no
            // member or more than one member.
            foreach (int id in pmIds.Distinct())
                yield return device.AtosMember.Single(d => d.DeviceId == id);

            // Throws if a member's Device or Type is null.
            var trDevices = device.AtosMember.Where(m => m.Device.Type.StartsWith("tr", System.StringComparison.OrdinalIgnoreCase));
            foreach (var member in trDevices.OrderBy(m => m.Device.Name))
                yield return member;
        }

    }
}
