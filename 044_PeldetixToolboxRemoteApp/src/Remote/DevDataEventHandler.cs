/*
 * Declares two event delegates: a plain change notification and a drive-detector event.
 */
namespace Peldetix.Toolbox.RemoteApp.Remote
{
    using System;

    public delegate void ChangedEventHandler(object sender, EventArgs e);
    public delegate void DriveDetectorEventHandler(object sender, DriveDetectorEventArgs e);
}
