using Peldetix.DataAdapter;
using Peldetix.Library.CTD.Devices;
using Peldetix.Library.CE.Settings;

namespace Peldetix.Firmware.Capo.Structures {
}
