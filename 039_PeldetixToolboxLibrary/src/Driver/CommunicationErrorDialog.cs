using System.Drawing;
using System.Windows.Forms;

namespace Peldetix.Toolbox.Library.Driver
{
	/// <summary>
	/// Asks what to do after a command failed: Retry sends it again, Ignore goes on with the answer,
	/// Cancel aborts the add-in.
	/// </summary>
	public class CommunicationErrorDialog : Form
	{
		private readonly Label lblCommand = new Label();
		private readonly Label lblAnswer = new Label();
		private readonly Label lblError = new Label();

		public CommunicationErrorDialog()
		{
			Text = "Communication error";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(420, 150);

			lblCommand.SetBounds(12, 12, 396, 20);
			lblAnswer.SetBounds(12, 36, 396, 20);
			lblError.SetBounds(12, 60, 396, 40);
			Controls.Add(lblCommand);
			Controls.Add(lblAnswer);
			Controls.Add(lblError);

			AddButton("Retry", DialogResult.Retry, 140);
			AddButton("Ignore", DialogResult.Ignore, 232);
			CancelButton = AddButton("Cancel", DialogResult.Cancel, 324);
		}

		/// <summary>
		/// Shows the failed command, the device's answer and the error; returns Retry, Ignore or Cancel.
		/// </summary>
		public DialogResult Show(string command, string answer, string errorMessage)
		{
			lblCommand.Text = "Command: " + command;
			lblAnswer.Text = "Answer: " + answer;
			lblError.Text = "Error: " + errorMessage;
			return ShowDialog();
		}

		private Button AddButton(string text, DialogResult result, int left)
		{
			var button = new Button { Text = text, DialogResult = result };
			button.SetBounds(left, 112, 84, 26);
			Controls.Add(button);
			return button;
		}
	}
}
