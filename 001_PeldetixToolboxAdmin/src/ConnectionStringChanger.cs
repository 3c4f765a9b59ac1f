/*
 * Writes a named connection string and its provider into an existing .config file on disk, using
 * the values gathered by ArgumentHandler.
 */
using System.Configuration;
using System.IO;

namespace Peldetix.Toolbox.Admin
{
    internal class ConnectionStringChanger
    {
        private readonly ArgumentHandler args;
        public ConnectionStringChanger(ArgumentHandler args)
        {
            this.args = args;
        }

        public void ChangeConnectionString()
        {
            if (!File.Exists(args.ConfigFile))
                throw new FileNotFoundException("File could not be found", args.ConfigFile);

            var configFile = ConfigurationManager.OpenMappedExeConfiguration(new ExeConfigurationFileMap { ExeConfigFilename = args.ConfigFile }, ConfigurationUserLevel.None);

            var conn = new ConnectionStringSettings(args.ConnectionStringName, args.ConnectionString) { ProviderName = args.SqlProvider };

            // Removing any entry with the same name first leaves the file with one entry for that
            // name, holding the new values.
            if (configFile.ConnectionStrings.ConnectionStrings[args.ConnectionStringName] != null)
                configFile.ConnectionStrings.ConnectionStrings.Remove(args.ConnectionStringName);

            configFile.ConnectionStrings.ConnectionStrings.Add(conn);

            // Save writes the changes back to the same file that was passed with -f.
            configFile.Save();
        }
    }
}
