/*
 * Dispatches the parsed job: WriteConnectionString runs the connection string update, while None
 * is accepted and does nothing.
 */
using System;

namespace Peldetix.Toolbox.Admin
{
    internal enum AdminAction
    {
        None,
        WriteConnectionString
    }

    internal static class Exec
    {
        public static void DoJob(ArgumentHandler args)
        {
            if (args == null)
                throw new ArgumentNullException(nameof(args));

            // Only WriteConnectionString has work attached, so None returns without touching any
            // file.
            if (args.Action == AdminAction.WriteConnectionString)
                ChangeConfigurationString(args);
        }

        private static void ChangeConfigurationString(ArgumentHandler args)
        {            
            var c = new ConnectionStringChanger(args);
            c.ChangeConnectionString();
        }
    }
}
