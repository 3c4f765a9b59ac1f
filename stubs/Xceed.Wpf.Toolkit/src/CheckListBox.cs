// Stand-in for Xceed.Wpf.Toolkit.CheckListBox (Extended WPF Toolkit): a ListBox in multiple
// selection with a Command, the members 010 (SelectFirstFlashDriveBehavior) calls.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Xceed.Wpf.Toolkit
{
    /// <summary>
    /// Rows here are plain multi-select list items; the toolkit's CheckListBox draws a check box
    /// per item.
    /// </summary>
    public class CheckListBox : ListBox
    {
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register(
            "Command", typeof(ICommand), typeof(CheckListBox));

        public CheckListBox()
        {
            SelectionMode = SelectionMode.Multiple;
        }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            if (Command != null && Command.CanExecute(SelectedItem))
            {
                Command.Execute(SelectedItem);
            }
        }
    }
}
