namespace Peldetix.Toolbox.Core.Common
{
    using System.Windows;
    using System.Windows.Input;

    /// <summary>
    /// Binds the window system commands (close, minimize, maximize, restore, system menu) to a
    /// window, so buttons and behaviors of a custom window chrome can send them.
    /// </summary>
    internal static class SystemCommandHandler
    {
        public static void Bind(Window window)
        {
            window.CommandBindings.Add(new CommandBinding(SystemCommands.CloseWindowCommand, (s, e) => SystemCommands.CloseWindow(window)));
            window.CommandBindings.Add(new CommandBinding(SystemCommands.MinimizeWindowCommand, (s, e) => SystemCommands.MinimizeWindow(window)));
            window.CommandBindings.Add(new CommandBinding(SystemCommands.MaximizeWindowCommand, (s, e) => SystemCommands.MaximizeWindow(window)));
            window.CommandBindings.Add(new CommandBinding(SystemCommands.RestoreWindowCommand, (s, e) => SystemCommands.RestoreWindow(window)));
            window.CommandBindings.Add(new CommandBinding(SystemCommands.ShowSystemMenuCommand,
                (s, e) => SystemCommands.ShowSystemMenu(window, window.PointToScreen(Mouse.GetPosition(window)))));
        }
    }
}
