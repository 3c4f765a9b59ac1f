using System.Reflection;
using System.Threading;
using Peldetix.Library.CE.DeviceManage;
using Xunit;

namespace LibraryCE.Tests
{
    public class NotificatorTests
    {
        /// <summary>
        /// Die Geräte-Benachrichtigung legt Nachrichtenschlange und Anfrage an (Stand-in: beide
        /// gültig, nie signalisiert) und startet ihren Thread; ohne Geräte kommt kein Ereignis,
        /// DisableNotifications beendet den Thread, und EnableNotifications startet ihn danach
        /// wieder.
        /// </summary>
        [Fact]
        public void Notifications_StartAndStop_WithoutEvents()
        {
            var n = new CEDeviceNotificator();
            int events = 0;
            n.DiskAttached += a => events++;
            n.HIDAttached += a => events++;
            n.PrinterAttached += a => events++;
            n.EnableNotifications();
            var thread = (Thread)typeof(CEDeviceNotificator).GetField("threadNotification", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(n);
            Assert.NotNull(thread);
            Thread.Sleep(500);
            Assert.True(thread.IsAlive);
            n.DisableNotifications();
            Assert.True(thread.Join(3000));
            Assert.Equal(0, events);
            Assert.False(n.FlagKeyAvaiable);
            n.EnableNotifications();
            thread = (Thread)typeof(CEDeviceNotificator).GetField("threadNotification", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(n);
            Thread.Sleep(500);
            Assert.True(thread.IsAlive);
            n.DisableNotifications();
            Assert.True(thread.Join(3000));
            n.Dispose();
            Assert.Same(CEDeviceNotificator.GetInstance(), CEDeviceNotificator.GetInstance());
        }
    }
}
