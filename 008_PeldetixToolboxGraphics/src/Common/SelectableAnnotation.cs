/*
 * Makes a line annotation that the left mouse button drags along X, highlighted while held and
 * labelled with its position as time text. One instance is marked left and one right through Tag;
 * on the first move each finds its partner by the opposite tag and stays at least 10 units from
 * it. PositionChanged reports the end of a drag.
 */
using System;
using System.Linq;
using System.Windows.Input;
using OxyPlot;
using OxyPlot.Annotations;

namespace Peldetix.Toolbox.Graphics.Common
{
	/// <summary>
	/// The selectable annotation.
	/// </summary>
	internal class SelectableAnnotation : LineAnnotation
	{
		#region Constants and Fields

		/// <summary>
		/// Tag values that mark the left and right annotations; CheckParedAnnotation matches them
		/// by ordinal comparison.
		/// </summary>
		public const string LEFT = "{5EB2B448-08C8-49E8-8F36-4EDD77FA7E1A}";
		public const string RIGHT = "{D6D2C2AF-A609-426D-B0F0-6B485A772717}";
		private const int MIN_SEPARATION_VALUE = 10;
		private readonly DoubleToTimeConverter doubleToTimeConverter;
		private bool isLeftAnnotation;
		private bool isRightAnnotation;
		private OxyColor originalColor;
		private SelectableAnnotation pairedAnnotation;

		#endregion Constants and Fields

		#region Constructors and Destructors

		public SelectableAnnotation()
		{
			doubleToTimeConverter = new DoubleToTimeConverter();
			TextLinePosition = 0.02; // value needed to display text in the right position
			SetText();
		}

		#endregion Constructors and Destructors

		#region Public Events

		public event EventHandler PositionChanged;

		#endregion Public Events

		#region Public Methods

		public void Refresh()
		{
			SetText();

			if (PlotModel != null)
			{
				PlotModel.InvalidatePlot(false);
			}
		}

		public void SetLeft()
		{
			Tag = LEFT;
			isLeftAnnotation = true;
			isRightAnnotation = false;
		}

		public void SetRight()
		{
			Tag = RIGHT;
			isLeftAnnotation = false;
			isRightAnnotation = true;
		}

		#endregion Public Methods

		#region Methods

		protected override void OnMouseDown(OxyMouseDownEventArgs e)
		{
			if (e.ChangedButton != OxyMouseButton.Left)
			{
				return;
			}

			// The saved color and the fivefold thickness are undone in OnMouseUp, so down and up
			// run as a pair.
			originalColor = Color;
			Color = OxyColors.Red;
			StrokeThickness *= 5;
			e.Handled = true;
			Mouse.OverrideCursor = Cursors.Hand;
		}

		protected override void OnMouseMove(OxyMouseEventArgs e)
		{
			CheckParedAnnotation();
			double newPosition = InverseTransform(e.Position).X;
			// A refused move leaves X unchanged but still refreshes the text and redraws.
			if (pairedAnnotation != null && ValidatePosition(newPosition, pairedAnnotation.X))
			{
				// Convert.ToInt32 rounds to the nearest whole number, halves to even, so a dragged
				// X lands on an integer.
				X = Convert.ToInt32(newPosition);
			}
			else if (pairedAnnotation == null)
			{
				X = Convert.ToInt32(newPosition);
			}

			SetText();
			if (PlotModel != null)
			{
				PlotModel.InvalidatePlot(false);
			}

			e.Handled = true;
		}

		protected override void OnMouseUp(OxyMouseEventArgs e)
		{
			Color = originalColor;
			StrokeThickness /= 5;
			Mouse.OverrideCursor = null;
			if (PlotModel != null)
			{
				PlotModel.InvalidatePlot(false);
			}

			e.Handled = true;
			// Raised only when the button is released, not on each move.
			PositionChanged?.Invoke(this, EventArgs.Empty);
		}

		private void CheckParedAnnotation()
		{
			if (PlotModel == null || pairedAnnotation != null)
			{
				return;
			}

			// An annotation whose tag is null or anything other than RIGHT looks for the RIGHT
			// partner.
			string tag = (string)Tag == RIGHT ? LEFT : RIGHT;

			// The partner found is kept; SingleOrDefault throws if two annotations carry the
			// partner tag.
			pairedAnnotation = (SelectableAnnotation)PlotModel.Annotations.Where(a => a.Tag != null)
				.SingleOrDefault(a => ((string)a.Tag).Equals(tag, StringComparison.Ordinal));
		}

		private void SetText()
		{
			Text = (string)doubleToTimeConverter.Convert(X, null, null, null);
		}

		private bool ValidatePosition(double ownPosition, double otherPosition)
		{
			if (isLeftAnnotation)
			{
				// Example: left at 95 with right at 100 gives 5, below 10, so the move is refused.
				return otherPosition - ownPosition >= MIN_SEPARATION_VALUE;
			}

			// An annotation marked neither left nor right accepts any position.
			return !isRightAnnotation || ownPosition - otherPosition >= MIN_SEPARATION_VALUE;
		}

		#endregion Methods
	}
}
