using System;
using System.IO;

namespace Peldetix.Toolbox.Library.Communication
{
   /// <summary>
   /// Implements Communication using USB port.
   /// </summary>
   public class Usb:IDisposable, ICommunication
   {
      #region private constants
      /// <summary>
      /// Mobile Device registry path to where the Remote Process looks for
      /// connection settings
      /// </summary>
      private const string REMOTE_REGISTRY_PATH = @"Peldetix GmbH\USB Socket\";
      /// <summary>
      /// The registry value containing the port the device should connect on
      /// </summary>
      private const string HOST_PORT_REGISTRY_VALUE = "HostPort";
      /// <summary>
      /// The registry value containing the timestamp of when the registry entries were last changed
      /// </summary>
      private const string TIMESTAMP_REGISTRY_VALUE = "TimeStamp";
      /// <summary>
      /// Arguments to pass to remote process
      /// </summary>
      private const string REMOTE_PROCESS_ARGS = "/usb:connecthost";
      #endregion
      #region private members
      /// <summary>
      /// Reset by each Send or SendAndReceive, so it only reflects the most recent message
      /// exchange.
      /// </summary>
      private bool _bHasErrors;
      /// <summary>
      /// Holds the latest exception from any operation and is never cleared, so it may describe an
      /// earlier call.
      /// </summary>
      private System.Exception _lastException;
      private bool _connected;
      private bool _disposed;
      /// <summary>
      /// Created in Connect before the remote process starts, so the listener already exists when
      /// the device connects back.
      /// </summary>
      private ActiveSyncTcpServer _tcpServer;
      #endregion
      /// <summary>
      /// Indicates whether or not connection is established.
      /// </summary>
      public bool Connected
      {
         get { return _connected; }
      }
      #region ICommunication Members

      bool ICommunication.HasErrors
      {
         get { return _bHasErrors; }
      }

      System.Exception ICommunication.LastException
      {
         get { return _lastException; }
      }
      /// <summary>
      /// Disposes this instance.
      /// </summary>
      public void Dispose()
      {
         Dispose(true);
         GC.SuppressFinalize(this);
      }
      #endregion
      /// <summary>
      /// Connects to the device, starts the remote process and waits for it to connect back.
      /// </summary>
      /// <param name="firmwareAssembly">The firmware assembly.</param>
      /// <param name="port">The port.</param>
      /// <param name="timeoutSeconds">The timeout seconds.</param>
      /// <returns></returns>
      public UsbConnectStatus Connect(string firmwareAssembly, int port, int timeoutSeconds)
      {
         // Returns early so that an existing socket is not replaced by a second call.
         if (Connected)
         {
            return UsbConnectStatus.AlreadyConnected;
         }
         _connected = false;
         Peldetix.Toolbox.Communication.RAPI rapi = null;
         try
         {
            rapi = new Peldetix.Toolbox.Communication.RAPI();
            rapi.ActiveSync.ShowCommSettings();
            if (!rapi.DevicePresent)
            {
               return UsbConnectStatus.DeviceNotPresent;
            }
            rapi.Connect(true, timeoutSeconds);
            if (!rapi.Connected)
            {
               return UsbConnectStatus.ConnectFailed;
            }
            //a socket is used, to send and receive messages with the remote application
            //the remote application looks up the port in the registry
            Peldetix.Toolbox.Communication.CERegistryKey regKey = 
               Peldetix.Toolbox.Communication.CERegistry.CurrentUser.OpenSubKey(REMOTE_REGISTRY_PATH);
            // The key is opened first and only created when missing. If neither step gives a key,
            // the device cannot learn the port and the attempt is abandoned.
            if (regKey == null)
            {
               regKey = Peldetix.Toolbox.Communication.CERegistry.CurrentUser.CreateSubKey(REMOTE_REGISTRY_PATH);
            }
            if (regKey != null)
            {
               // The remote process reads this port to connect back, so it must be the same port
               // the server below listens on.
               regKey.SetValue(HOST_PORT_REGISTRY_VALUE, port);
               regKey.SetValue(TIMESTAMP_REGISTRY_VALUE, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            }
            else
            {
               rapi.Disconnect();
               return UsbConnectStatus.ConnectFailed;
            }
            try
            {
               // Any failure to open the listener is reported as NetworkError, not InternalError.
               _tcpServer = new ActiveSyncTcpServer(port);
            }
            catch (System.Exception)
            {
               rapi.Disconnect();
               return UsbConnectStatus.NetworkError;
            }
            //get the right file path and start the remote process
            string[] aFile = firmwareAssembly.Split(';');
            bool bFound = false;
            foreach (string file in aFile)
            {
               if (rapi.DeviceFileExists(file))
               {
                  rapi.CreateProcess(file, REMOTE_PROCESS_ARGS);
                  bFound = true;
                  break;
               }
            }
            // If no candidate path exists on the device, the result is DeviceNotPresent, the same
            // as when no device is attached.
            if (!bFound)
            {
               rapi.Disconnect();
               return UsbConnectStatus.DeviceNotPresent;
            }
            //Disconnect ActiveSync, activesync must be disconnected so that the mobile
            //app can connect to host
            rapi.Disconnect();
            //Wait for mobile device to connect
            if (!_tcpServer.WaitForClient(timeoutSeconds * 1000))
            {
               // Only the listener is released here; _connected stays false.
               _tcpServer.Dispose();
               return UsbConnectStatus.ConnectFailed;
            }
            //test connection by receiving a response from the remote app
            if (((ICommunication)this).SendAndReceive("ConnectionTest") != "Success")
            {
               // Any reply other than exactly "Success" counts as a failed connection. This
               // includes the empty string that SendAndReceive returns when sending fails.
               _tcpServer.Dispose();
               return UsbConnectStatus.ConnectFailed;
            }
         }
         catch (System.Exception localException)
         {
            // Every unexpected failure is reported as InternalError, and its details are kept in
            // LastException.
            _lastException = localException;
            if (rapi != null)
            {
               if (rapi.Connected)
               {
                  rapi.Disconnect();
               }
            }
            return UsbConnectStatus.InternalError;
         }
         // Set only after the test message has made a full round trip.
         _connected = true;
         return UsbConnectStatus.Connected;
      }
      /// <summary>
      /// Disconnects this instance.
      /// </summary>
      public void Disconnect()
      {
         // Calling this while not connected does nothing, so repeated calls have no further
         // effect.
         if (Connected)
         {
            this._tcpServer.Dispose();
            this._connected = false;
         }
      }
      /// <summary>
      /// Copies local file to device.
      /// </summary>
      /// <param name="localFileName">Name of the local file.</param>
      /// <param name="remoteFileName">Name of the remote file.</param>
      /// <returns></returns>
      public bool CopyFileToDevice(string localFileName, string remoteFileName)
      {
         // Each file operation opens its own sync session, separate from the socket from Connect,
         // and closes it before returning. This one waits up to 30 seconds for the session; the
         // other file operations wait 10.
         try
         {
            Peldetix.Toolbox.Communication.RAPI rapi = new Peldetix.Toolbox.Communication.RAPI();
            if (!rapi.DevicePresent)
            {
               return false;
            }
            rapi.Connect(true, 30);
            if (!rapi.Connected)
            {
               return false;
            }
            rapi.CopyFileToDevice(localFileName, remoteFileName, true);
            rapi.Disconnect();
            return true;
         }
         catch (System.Exception localException)
         {
            _lastException = localException;
            return false;
         }
      }      
      /// <summary>
      /// Cleans up device directory and all subdirectories.
      /// </summary>
      /// <param name="deviceStartingDirectory">The device starting directory.</param>
      /// <returns></returns>
      public bool CleanUpDeviceDirectory(string deviceStartingDirectory)
      {
         // A missing starting directory or any failed delete returns false, with the exception
         // kept in LastException. Entries deleted before the failure stay deleted.
         try
         {
            Peldetix.Toolbox.Communication.RAPI rapi = new Peldetix.Toolbox.Communication.RAPI();
            if (!rapi.DevicePresent)
            {
               return false;
            }
            rapi.Connect(true, 10);
            if (!rapi.Connected)
            {
               return false;
            }
            this.DeleteAll(rapi, deviceStartingDirectory);
            rapi.Disconnect();
            return true;
         }
         catch (System.Exception localException)
         {
            _lastException = localException;
            return false;
         }
      }
      /// <summary>
      /// Checks if the remote directory exists, if not, create it.
      /// </summary>
      /// <param name="remoteDirectoryName">Name of the remote directory.</param>
      /// <returns></returns>
      public bool CheckOrCreateRemoteDirectory(string remoteDirectoryName)
      {
         try
         {
            Peldetix.Toolbox.Communication.RAPI rapi = new Peldetix.Toolbox.Communication.RAPI();
            if (!rapi.DevicePresent)
            {
               return false;
            }
            rapi.Connect(true, 10);
            if (!rapi.Connected)
            {
               return false;
            }
            Peldetix.Toolbox.Communication.FileList fileList = rapi.EnumFiles(remoteDirectoryName);
            // Exactly one entry for the path itself is taken to mean the directory exists. Null or
            // any other count leads to creating it.
            if ((fileList == null) || (fileList.Count != 1))
            {
               rapi.CreateDeviceDirectory(remoteDirectoryName);
            }
            rapi.Disconnect();
            return true;
         }
         catch (System.Exception localException)
         {
            _lastException = localException;
            return false;
         }
      }
      /// <summary>
      /// Deletes the remote file.
      /// </summary>
      /// <param name="remoteFileName">Name of the remote file.</param>
      /// <returns></returns>
      public bool DeleteRemoteFile(string remoteFileName)
      {
         try
         {
            Peldetix.Toolbox.Communication.RAPI rapi = new Peldetix.Toolbox.Communication.RAPI();
            if (!rapi.DevicePresent)
            {
               return false;
            }
            rapi.Connect(true, 10);
            if (!rapi.Connected)
            {
               return false;
            }
            // A missing file is not an error, and the method still returns true.
            if (rapi.DeviceFileExists(remoteFileName))
            {
               // Attributes are reset to normal first so that flags such as read-only do not block
               // the delete.
               rapi.SetDeviceFileAttributes(remoteFileName, Peldetix.Toolbox.Communication.RAPI.RAPIFileAttributes.NORMAL);
               rapi.DeleteDeviceFile(remoteFileName);
            }
            rapi.Disconnect();
            return true;
         }
         catch (System.Exception localException)
         {
            _lastException = localException;
            return false;
         }
      }
      /// <summary>
      /// Checks whether the remote file exists.
      /// </summary>
      /// <param name="remoteFileName">Name of the remote file.</param>
      /// <param name="fileExists">if set to <c>true</c> [file exists].</param>
      /// <returns></returns>
      public bool RemoteFileExists(string remoteFileName, out bool fileExists)
      {
         // fileExists is false on every failure path. The return value tells a failed check apart
         // from a missing file.
         fileExists = false;
         try
         {
            Peldetix.Toolbox.Communication.RAPI rapi = new Peldetix.Toolbox.Communication.RAPI();
            if (!rapi.DevicePresent)
            {
               return false;
            }
            rapi.Connect(true, 10);
            if (!rapi.Connected)
            {
               return false;
            }
            fileExists = rapi.DeviceFileExists(remoteFileName);
            rapi.Disconnect();
            return true;
         }
         catch (System.Exception localException)
         {
            _lastException = localException;
            return false;
         }
      }

      void ICommunication.Send(string message)
      {
         _bHasErrors = false;
         string tempOut;
         // false means no reply is awaited.
         if (!this._tcpServer.Send(message, false, out tempOut))
         {
            _bHasErrors = true;
            _lastException = this._tcpServer.LastException;
         }
      }

      /// <summary>
      /// On failure this returns an empty string, not null. Callers need HasErrors to tell an empty
      /// reply from a failure.
      /// </summary>
      string ICommunication.SendAndReceive(string message)
      {
         string tempOut;
         if (this._tcpServer.Send(message, true, out tempOut))
         {
            _bHasErrors = false;
            return tempOut;
         }
         else
         {
            _bHasErrors = true;
            _lastException = this._tcpServer.LastException;
            return string.Empty;
         }
      }

      string ICommunication.Receive()
      {
         // Messages can only be received as the reply to SendAndReceive.
         throw new Exception("USB.Receive() not supported.");
      }
      #region private methods
      /// <summary>
      /// Releases unmanaged and - optionally - managed resources
      /// </summary>
      /// <param name="disposing"><c>true</c> to release both managed and unmanaged 
      /// resources; <c>false</c> to release only unmanaged resources.</param>
      private void Dispose(bool disposing)
      {
         // Only the first call disconnects; _disposed is set on every call.
         if (!_disposed)
         {
            if (disposing)
            {
               Disconnect();
            }
         }
         _disposed = true;
      }
      /// <summary>
      /// Deletes all files and subdirectories
      /// </summary>
      /// <param name="rapi">The rapi.</param>
      /// <param name="deviceStartingDirectory">The device starting directory.</param>
      private void DeleteAll(Peldetix.Toolbox.Communication.RAPI rapi, string deviceStartingDirectory){
         //check if the starting point exists
         Peldetix.Toolbox.Communication.FileList lstStartingDir = rapi.EnumFiles(deviceStartingDirectory);
         // The path must list as exactly one entry. Otherwise the FileNotFoundException is turned
         // into false by CleanUpDeviceDirectory.
         if ((lstStartingDir == null) || (lstStartingDir.Count != 1))
         {
            throw new FileNotFoundException("Invalid Device Directory",deviceStartingDirectory);
         }
         //get all files and directories in the starting directory
         Peldetix.Toolbox.Communication.FileList lst = rapi.EnumFiles(deviceStartingDirectory + "\\*");
         // A null listing is treated as an empty directory.
         if (lst == null)
         {
            return;
         }
         string nextDir;
         string deletingFile;
         foreach (Peldetix.Toolbox.Communication.FileInformation item in lst)
         {
            //if found a directory, recursively call with new directory
            if ((item.FileAttributes & (int)Peldetix.Toolbox.Communication.RAPI.RAPIFileAttributes.DIRECTORY) != 0)
            {
               // The subdirectory's contents are deleted before the directory itself, because a
               // directory must be empty before it can be removed.
               nextDir = deviceStartingDirectory + "\\" + item.FileName;
               this.DeleteAll(rapi, nextDir);
               //remove the directory too
               rapi.RemoveDeviceDirectory(nextDir);
            }
            else
            {
               deletingFile = deviceStartingDirectory + "\\" + item.FileName;
               // Checked again before deleting, so an entry that is already gone does not raise an
               // error.
               if (rapi.DeviceFileExists(deletingFile))
               {
                  rapi.SetDeviceFileAttributes(deletingFile, Peldetix.Toolbox.Communication.RAPI.RAPIFileAttributes.NORMAL);
                  rapi.DeleteDeviceFile(deletingFile);
               }
            }
         }
      }

      #endregion
   }
}
