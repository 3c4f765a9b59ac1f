/*
 * Helpers that turn WPF content into PNG bytes for reports, read the embedded logo, build a file
 * name proposal and warm up Crystal Reports. Rendering puts a control into an off-screen window,
 * shows it so layout runs, captures or exports the image, and closes the window in a finally
 * block. GetWindowInstance gives a sized window whose whole surface is rendered, while
 * GetHiddenWindow gives a zero-size host for controls that export their own image.
 */
using System.IO;
using SAPBusinessObjects.WPF.Viewer;
using System;
using System.Windows;
using System.Windows.Threading;
using System.Reflection;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Peldetix.Toolbox.Library.Helpers;
using Peldetix.Toolbox.Graphics.Common;
using CrystalDecisions.CrystalReports.Engine;
using System.Threading;

namespace Peldetix.Toolbox.DataExport.Helpers
{
    public static class ReportHelper
    {
        public const string EMBEDDED_LOGO_LOCATION = "Images.logo.png";

        /// <summary>
        /// Getting the default Logo in the application
        /// </summary>
        public static byte[] GetEmbeddedLogoBuffer()
        {
            Assembly _Asembly = Assembly.GetExecutingAssembly();
            // The lookup name is the assembly's simple name followed by the constant, e.g. an
            // assembly named X asks for "X.Images.logo.png".
            string manifestResourceName = _Asembly.GetName().Name + "." + EMBEDDED_LOGO_LOCATION;

            using (Stream logo = _Asembly.GetManifestResourceStream(manifestResourceName))
            {
                byte[] buffer = new byte[logo.Length];
                logo.Read(buffer, 0, Convert.ToInt32(logo.Length));
                return buffer;
            }
        }

        /// <summary>
        /// Convert UI Element to arrray of bytes
        /// </summary>
        public static byte[] GetImageBuffer(System.Windows.Controls.UserControl element)
        {
            return GetImageBuffer(element, 96);
        }

        /// <summary>
        /// Convert UI Element to arrray of bytes
        /// </summary>
        public static byte[] GetImageBuffer(System.Windows.Controls.UserControl element, int dpi)
        {
            // The window is 300 wide and at most 220 high, placed far off screen so showing it
            // stays out of view.
            Window wnd = GetWindowInstance();
 
            try
            {
                // A white background keeps the PNG opaque, since the window allows transparency.
                element.Background = Brushes.White;
                wnd.Content = element;
                // Showing the window runs layout, which fills ActualWidth and ActualHeight; before
                // that they are zero.
                wnd.Show();

                // The bitmap's pixel size is the window's actual size rounded to whole numbers,
                // e.g. 300 by 180.4 gives 300 by 180.
                RenderTargetBitmap rtb = new RenderTargetBitmap(Convert.ToInt32(wnd.ActualWidth), Convert.ToInt32(wnd.ActualHeight), dpi, dpi, PixelFormats.Pbgra32);
                rtb.Render(wnd);

                PngBitmapEncoder encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(rtb));
                using (MemoryStream stream = new MemoryStream())
                {
                    encoder.Save(stream);
                    return stream.GetBuffer();
                }
            }
            finally
            {
                // Closing in finally removes the window even if rendering or encoding throws.
                wnd.Close();
            }
        }

        /// <summary>
        /// Sets invisible window to render the graphic object
        /// </summary>
        public static Window GetHiddenWindow()
        {
            // Zero size, no activation and no taskbar entry keep the window out of sight while it
            // still hosts content that must be loaded.
            Window hwnd = new Window
            {
                Height = 0,
                Width = 0,
                WindowStartupLocation = WindowStartupLocation.Manual,
                WindowStyle = WindowStyle.None,
                Top = -10000,
                Left = -10000,
                ShowInTaskbar = false,
                ShowActivated = false
            };

            return hwnd;
        }

        /// <summary>
        /// Creates a window object
        /// </summary>
        public static Window GetWindowInstance(int width = 300, int maxheight = 220)
        {
            Window wnd = new Window
            {
                Width = width,
                MaxHeight = maxheight,
                WindowStyle = WindowStyle.None,
                ResizeMode = ResizeMode.NoResize,
                AllowsTransparency = true,
                ShowActivated = false,
                ShowInTaskbar = false,
                Background = Brushes.White,
                Top = -10000,
                Left = -10000
            };

            return wnd;
        }

        /// <summary>
        /// Just create an appropriate filename proposal
        /// </summary>
        public static string GetFileNameProposal(IReportParameterContainer container)
        {
            // The profile name and the check's date, with colons in the date turned into dots, are
            // joined by a space.
            string filename = container.ProfileObject.Name;
            string date = container.TrafoCheckObject.Date.ToString().Replace(':', '.');

            filename = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} {1}", filename, date);

            // Every character the platform forbids in file names becomes an underscore, including
            // ones in the profile name; on Windows a name "A:B" ends as "A_B".
            foreach (char item in Path.GetInvalidFileNameChars())
            {
                filename = filename.Replace(item, '_');
            }

            return filename;
        }

        /// <summary>
        /// Shows the element in the hidden window so it is loaded and laid out, then asks it for
        /// its own image; the element must implement IImageExport or the cast throws
        /// InvalidCastException.
        /// </summary>
        public static byte[] GetGraphImageBufferFromControl(FrameworkElement e)
        {
            Window wnd = GetHiddenWindow();
            byte[] data = null;

            try
            {
                wnd.Content = e;
                wnd.Show();

                data = ((IImageExport)e).GetImageBuffer();
            }
            finally
            {
                wnd.Close();
            }

            return data;
        }

        /// <summary>
        /// Both crystal report engine and CR viewer have to be instantiated at once to get rid of some unhandled exceptions
        /// </summary>
        public static void CrystalReportStartupLoad()
        {
            // Create the report source    
            using (var doc = new ReportDocument())
            {
                // Set by the Loaded handler and polled below, it tells the wait loop that the
                // viewer's window has finished loading.
                using (var frr = new AutoResetEvent(false))
                {
                    using (CrystalReportsViewer viewer = new CrystalReportsViewer())
                    {
                        Window hwnd = GetHiddenWindow();

                        RoutedEventHandler loadhandler = (s, e) =>
                        {    
                            frr.Set();
                        };

                        try
                        {
                            hwnd.Content = viewer;
                            hwnd.Loaded += loadhandler;
                            // Requires a running WPF Application, since Application.Current is
                            // dereferenced; the main window becomes the owner of the hidden one.
                            hwnd.Owner = Application.Current.MainWindow;
                            hwnd.Show();

                            // Waits until Loaded fires; the dispatcher keeps running meanwhile,
                            // so Loaded can fire when this runs on the UI thread.
                            while (!frr.WaitOne(0))
                            {
                                // Invoking an empty action at Background priority returns only
                                // after queued work of higher priority, such as layout and the
                                // Loaded event, has been processed.
                                Dispatcher.CurrentDispatcher.Invoke(DispatcherPriority.Background, new Action(() => { }));
                            }
                        }
                        finally
                        {
                            // The handler is detached before closing, and the window closes before
                            // the viewer, event and report document are disposed by the enclosing
                            // using blocks.
                            hwnd.Loaded -= loadhandler;
                            hwnd.Close();
                        }
                    }
                }
            }
        }
    }
}
