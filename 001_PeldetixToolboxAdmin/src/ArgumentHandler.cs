/*
 * Turns the command-line array into a read-only set of settings: the first argument names the job,
 * and flag/value pairs after it fill the config file path, connection string name, connection
 * string and provider.
 */
using System;

namespace Peldetix.Toolbox.Admin
{
    internal class ArgumentHandler
    {
        private ArgumentHandler()
        {
        }
        
        /// <summary>
        /// Needs at least one argument, because GetJob reads args[0] without checking. Flags may
        /// come in any order, and a repeated flag keeps its last value.
        /// </summary>
        public static ArgumentHandler Create(string[] args)
        {
            var h = new ArgumentHandler();

            h.ArgumentArray = args;

            h.Action = GetJob(args);

            for (var i = 0; i < args.Length; ++i)
            {
                switch (args[i])
                {
                    case "-f": // file
                        // Each flag takes the next argument as its value, so a flag cannot be the
                        // last argument. A value starting with '-' is taken as another flag, and
                        // this setting stays unset.
                        var file = args[i + 1].Trim();
                        if (file.StartsWith("-", StringComparison.Ordinal))
                            continue;
                        // Each '#' becomes a space, so "My#Db" yields "My Db". The other three
                        // values get the same treatment.
                        h.ConfigFile = file.Replace('#', ' ');
                        break;
                    case "-n": // connection string name
                        var name = args[i + 1].Trim();
                        if (name.StartsWith("-", StringComparison.Ordinal))
                            continue;
                        h.ConnectionStringName = name.Replace('#', ' ');
                        break;
                    case "-s": // connection string
                        var conn = args[i + 1].Trim();
                        if (conn.StartsWith("-", StringComparison.Ordinal))
                            continue;
                        h.ConnectionString = conn.Replace('#', ' ');
                        break;
                    case "-p": // provider
                        var prov = args[i + 1].Trim();
                        if (prov.StartsWith("-", StringComparison.Ordinal))
                            continue;
                        h.SqlProvider = prov.Replace('#', ' ');
                        break;
                }
            }

            return h;
        }

        public string[] ArgumentArray { get; private set; }
        public AdminAction Action { get; private set; }
        public string ConfigFile { get; private set; }
        public string ConnectionStringName { get; private set; }
        public string ConnectionString { get; private set; }
        public string SqlProvider { get; private set; }

        private static AdminAction GetJob(string[] args)
        {
            // Leading dashes are dropped and case is ignored, so "-writeconnectionstring" yields
            // WriteConnectionString.
            if (Enum.TryParse(args[0].TrimStart(new[] {'-'}), true, out AdminAction value))
                return value;

            throw new ArgumentException("Invalid JOB parameter");
        }
    }
}
