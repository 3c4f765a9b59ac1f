namespace Peldetix.Toolbox.Module.Profile.Common
{
    /// <summary>
    /// Class for a console message shown in the console output
    /// </summary>
    public class ConsoleMessage
    {
        /// <summary>
        /// Creates a new instance of a <see cref="ConsoleMessage"/>
        /// </summary>
        /// <param name="message">The message</param>
        public ConsoleMessage(string message)
        {
            // The text is stored as given, with no check for null or empty input.
            Message = message;
        }

        /// <summary>
        /// Gets or sets the console output message
        /// </summary>
        public string Message { get; private set; }
    }
}
