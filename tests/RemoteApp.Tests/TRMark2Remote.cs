using System;
using System.Collections.Generic;
using System.Text;
using Peldetix.Stubs.FlashBoardDevice;
using TRMark2Device = Peldetix.Stubs.TRMark2Device;

/// <summary>
/// Test stand-in for a TR Mark II in remote operation: the stored records and identification come
/// from the TR Mark II stand-in (stubs/TRMark2Device); the remote commands the RemoteApp sends on
/// top of those (clock "xt", standard "SO ...n..", transformer type "STT", additional info "SA0".."SA4",
/// reference voltages "sr 2,", store "sm -1", delete "cm") are acknowledged and recorded.
/// </summary>
sealed class TRMark2Remote
{
    public readonly TRMark2Device.Device Device = new TRMark2Device.Device { Firmware = "2.45" };
    readonly List<string> commands = new List<string>();

    public TRMark2Remote()
    {
        Device.Store(new DateTime(2024, 3, 15, 9, 30, 0), 110f, 20f, -2, 5, 1.25f, 0.05f, "YNyn0-1", "TR-4711-1");
        Device.Store(new DateTime(2024, 3, 16, 9, 30, 0), 110f, 21f, -2, 5, 1.25f, 0.1f, "YNyn0-2", "TR-4711-2");
    }

    public string[] Commands
    {
        get { lock (commands) return commands.ToArray(); }
    }

    string Handle(string cmd)
    {
        lock (commands) commands.Add(cmd);
        foreach (string prefix in new[] { "xt ", "SO ...", "STT ", "SA", "sr 2,", "sm -1", "cm " })
        {
            if (cmd.StartsWith(prefix, StringComparison.Ordinal))
                return "*0 ok";
        }
        return Device.Handle(cmd);
    }

    /// <summary>Answers each CR-terminated command until the pty closes.</summary>
    public void Run(Pty pty)
    {
        byte[] buf = new byte[4096];
        StringBuilder line = new StringBuilder();
        int n;
        while ((n = pty.Read(buf)) > 0)
        {
            for (int i = 0; i < n; i++)
            {
                char c = (char)buf[i];
                if (c != '\r' && c != '\n')
                {
                    line.Append(c);
                    continue;
                }
                if (line.Length == 0)
                    continue;
                string reply = Handle(line.ToString());
                line.Length = 0;
                if (reply != null)
                    pty.Write(Encoding.ASCII.GetBytes(reply + "\r"));
            }
        }
    }
}
