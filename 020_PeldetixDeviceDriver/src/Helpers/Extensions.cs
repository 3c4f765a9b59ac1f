namespace Peldetix.Device.Driver.Helpers
{
    using LibUsbDotNet;
    using LibUsbDotNet.Info;
    using Peldetix.Device.Driver.Common;


    /// <summary>
    /// Driver extension methods.
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// Gets the product string for attached device.
        /// </summary>
        /// <param name="device">Valid reference to device.</param>
        /// <returns>Device product string value.</returns>
        public static string GetProductString(this IUsbDevice device)
        {
            // Device and Info are read without null checks, so a null device throws.
            return device.Info.ProductString;
        }

        /// <summary>
        /// Starts all background tasks.
        /// </summary>
        /// <param name="driver">Driver reference.</param>
        public static void StartAllTasks(this IDriverBase driver)
        {
            // The safe/unsafe checker starts before the connection checker. StopAllTasks stops
            // them in the same order.
            driver.SafeUnsafeChecker.Start();
            driver.ConnectionChecker.Start();
        }

        /// <summary>
        /// Stops all background tasks.
        /// </summary>
        /// <param name="driver">Driver reference.</param>
        public static void StopAllTasks(this IDriverBase driver)
        {
            driver.SafeUnsafeChecker.Stop();
            driver.ConnectionChecker.Stop();
        }
    }
}
