/*
 * Tests the program's start-up logic: the update channel chosen from command-line arguments,
 * fetching the update file over HTTP, building the SQL Server connection string, and the guard on
 * the connection test. It also covers the data directory fallback, rewriting the connection entry
 * with the separate admt tool, and the connection types a plug-in lists. Private members and types
 * from other assemblies are reached by reflection. Each update test starts its own SrvXmlServer
 * and stores that server's address in the update address setting before creating the handler.
 */
using System;
using System.Configuration;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using Peldetix.Toolbox.Core;
using Peldetix.Toolbox.Core.Common;
using Peldetix.Toolbox.Core.ViewModels.SettingsViewModel;
using Xunit;
using CoreSettings = Peldetix.Toolbox.Core.Properties.Settings;

namespace ToolboxCore.Tests
{
    /// <summary>
    /// tbase.exe (048): the plain C# logic of its start-up arguments, settings, database connection
    /// and update check. The settings are user settings of the test process; the tests that change
    /// them run one after the other (one collection).
    /// </summary>
    [Collection("CoreSettings")]
    public class CoreTests
    {
        [Fact]
        public void RcArgumentSelectsReleaseCandidateUpdates()
        {
            // "-Rc" anywhere among the arguments selects release candidates. Without it, and even
            // with a null array, the stable channel is used.
            Assert.Equal(UpdateType.ToReleaseCandidateVersion, UpdateHandler.GetUpdateType(new[] { "-HD", "-Rc" }));
            Assert.Equal(UpdateType.ToStableVersion, UpdateHandler.GetUpdateType(new[] { "-HD" }));
            Assert.Equal(UpdateType.ToStableVersion, UpdateHandler.GetUpdateType(null));
        }

        [Fact]
        public void UpdateCheckLoadsSrvXmlFromTheConfiguredServer()
        {
            // (Comparing the versions builds the WPF question box, which Mono cannot load.)
            using (var server = new SrvXmlServer("<update><version-pro>1.2.0.0</version-pro></update>"))
            {
                // The handler takes the update address from this setting, so the setting is
                // written before the handler is created and loads.
                CoreSettings.Default.UpdateXmlFileAddress = server.Address + "srv.xml";

                Assert.True(new UpdateHandler().LoadOnlineUpdateData());
                // The raw URL shows that the handler appends "?=" and a further value to the file
                // address; that value itself is not checked.
                Assert.StartsWith("/srv.xml?=", server.LastRequest);
            }
        }

        [Fact]
        public void UpdateCheckFailsWhenServerHasNoFile()
        {
            using (var server = new SrvXmlServer(null))
            {
                CoreSettings.Default.UpdateXmlFileAddress = server.Address + "srv.xml";

                var handler = new UpdateHandler();
                Assert.False(handler.LoadOnlineUpdateData());
                // A 404 answer makes the load return false and puts the status code into
                // ErrorMessage.
                Assert.Contains("404", handler.ErrorMessage);
            }
        }

        [Fact]
        public void SqlServerConnectionStringNamesInstanceOnlyWhenHostDiffers()
        {
            // Host and ServerName differ here, so the data source becomes host\instance.
            // SqlSecurityEnabled false yields SQL authentication with the given user name and
            // password.
            var model = new DatabaseSettingsViewModel
            {
                Host = "srv01",
                ServerName = "SQLEXPRESS",
                InitialCatalog = "Toolbox",
                SqlSecurityEnabled = false,
                UserName = "tb",
                Password = "secret",
            };

            var sqlAuth = new SqlConnectionStringBuilder(GetConnectionString(model));
            Assert.Equal(@"srv01\SQLEXPRESS", sqlAuth.DataSource);
            Assert.Equal("Toolbox", sqlAuth.InitialCatalog);
            Assert.False(sqlAuth.IntegratedSecurity);
            Assert.Equal("tb", sqlAuth.UserID);
            Assert.Equal("secret", sqlAuth.Password);
            // Two options are always built in: a connect timeout of 60 s and multiple active
            // result sets.
            Assert.Equal(60, sqlAuth.ConnectTimeout);
            Assert.True(sqlAuth.MultipleActiveResultSets);

            // With ServerName equal to the host, the instance part is dropped and the source is
            // "srv01". Turning SqlSecurityEnabled on switches to integrated security and leaves
            // the user id empty.
            model.ServerName = "srv01";
            model.SqlSecurityEnabled = true;
            var integrated = new SqlConnectionStringBuilder(GetConnectionString(model));
            Assert.Equal("srv01", integrated.DataSource);
            Assert.True(integrated.IntegratedSecurity);
            Assert.Equal(string.Empty, integrated.UserID);
        }

        [Fact]
        public void TestConnectionNeedsHostServerAndCatalog()
        {
            var model = new DatabaseSettingsViewModel { Host = "srv01", ServerName = "SQLEXPRESS", InitialCatalog = null };
            // The command stays disabled while InitialCatalog is null and becomes enabled once
            // host, server and catalog are all set.
            Assert.False(model.TestConnectionCommand.CanExecute(null));

            model.InitialCatalog = "Toolbox";
            Assert.True(model.TestConnectionCommand.CanExecute(null));
        }

        [Fact]
        public void EmptyDataDirectoryFallsBackToApplicationDataAndIsSetForTheDatabase()
        {
            // An empty setting triggers the fallback. The new value stays in the settings for any
            // later test.
            CoreSettings.Default.DataDirectory = string.Empty;

            AppControllerHelper.SetDataDirectoryPath();

            var expected = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Peldetix");
            Assert.Equal(expected, CoreSettings.Default.DataDirectory);
            // The same path is stored under the app domain key "DataDirectory", which
            // |DataDirectory| placeholders in ADO.NET connection strings resolve to.
            Assert.Equal(expected, AppDomain.CurrentDomain.GetData("DataDirectory"));
        }

        [Fact]
        public void AdmtRewritesTheDatabaseEntryOfTbaseConfig()
        {
            // The program cannot save its own configuration: SqlServerConnectionHandler runs
            // "admt.exe -writeconnectionstring -f tbase.exe.config -n ToolboxDatabaseEntities -s <string> -p <provider>"
            // in its folder, with '#' for each space. (Its own call cannot run under Mono: the
            // method also builds the WPF error message boxes.)
            var dir = Path.Combine(Path.GetTempPath(), "tbase-" + Guid.NewGuid());
            Directory.CreateDirectory(dir);
            var appDir = AppDomain.CurrentDomain.BaseDirectory;
            File.Copy(Path.Combine(appDir, "tbase.exe.config"), Path.Combine(dir, "tbase.exe.config"));

            // The tool runs under mono with the temporary folder as its working directory. '#'
            // replaces each space in the connection string, and the assertion shows "Data#Source"
            // coming back as "Data Source".
            var start = new ProcessStartInfo("mono", Path.Combine(appDir, "admt.exe") +
                " -writeconnectionstring -f tbase.exe.config -n ToolboxDatabaseEntities -s Data#Source=srv01;Initial#Catalog=Toolbox -p System.Data.SqlClient")
            {
                WorkingDirectory = dir,
                UseShellExecute = false,
            };
            // Waiting for exit ensures the file has been written before it is read back.
            Process.Start(start).WaitForExit();

            var map = new ExeConfigurationFileMap { ExeConfigFilename = Path.Combine(dir, "tbase.exe.config") };
            // Opening the copy as a mapped exe configuration reads the entry by name without
            // loading this process's own configuration.
            var entry = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None).ConnectionStrings.ConnectionStrings["ToolboxDatabaseEntities"];
            Assert.Equal("Data Source=srv01;Initial Catalog=Toolbox", entry.ConnectionString);
            Assert.Equal("System.Data.SqlClient", entry.ProviderName);
            Directory.Delete(dir, true);
        }

        [Fact]
        public void DriverTestPluginOffersTheConnectionTypesUnderTheFirstCommitNames()
        {
            // The plug-in's (011) ribbon combo box lists DriverSelectionViewModel.ConnectionTypes
            // and shows each item's name.
            var model = Activator.CreateInstance(Type.GetType("Peldetix.Toolbox.Plugin.DriverTest.ViewModels.DriverSelectionViewModel, Peldetix.Toolbox.Plugin.DriverTestV", true), true);
            var items = (System.Collections.IEnumerable)model.GetType().GetProperty("ConnectionTypes").GetValue(model);
            // Each item's ToString gives the shown name: exactly two items, "Serial" then "USB",
            // in that order.
            Assert.Equal(new[] { "Serial", "USB" }, items.Cast<object>().Select(t => t.ToString()));
        }

        private static string GetConnectionString(DatabaseSettingsViewModel model)
        {
            // Invokes the view model's non-public instance method and returns the connection
            // string it builds.
            return (string)typeof(DatabaseSettingsViewModel).GetMethod("GetConnectionString", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(model, null);
        }

        /// <summary>
        /// Update server on 127.0.0.1: answers every request with the given srv.xml, or 404 when
        /// there is none.
        /// </summary>
        private sealed class SrvXmlServer : IDisposable
        {
            private readonly HttpListener listener = new HttpListener();
            private readonly Thread thread;

            public SrvXmlServer(string content)
            {
                // Binding to port 0 lets the system choose a free port. The probe is stopped at
                // once so HttpListener can take that port.
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                var port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();

                Address = "http://127.0.0.1:" + port + "/";
                listener.Prefixes.Add(Address);
                listener.Start();
                // A background thread serves requests one by one. Closing the listener makes
                // GetContext throw, and catching those exceptions lets the thread end quietly.
                thread = new Thread(() =>
                {
                    try
                    {
                        while (listener.IsListening)
                        {
                            var context = listener.GetContext();
                            // The tests check the path and query of the latest request.
                            LastRequest = context.Request.RawUrl;
                            if (content == null)
                            {
                                // Without content, every request gets status 404 and an empty
                                // body.
                                context.Response.StatusCode = 404;
                            }
                            else
                            {
                                var bytes = Encoding.UTF8.GetBytes(content);
                                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                            }

                            // Closing the response sends it, and the loop then waits for the next
                            // request.
                            context.Response.Close();
                        }
                    }
                    catch (HttpListenerException)
                    {
                    }
                    catch (ObjectDisposedException)
                    {
                    }
                }) { IsBackground = true };
                thread.Start();
            }

            public string Address { get; }

            public string LastRequest { get; private set; }

            public void Dispose()
            {
                // Closing the listener stops it listening and unblocks the serving thread.
                listener.Close();
            }
        }
    }
}
