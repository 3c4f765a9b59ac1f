/*
 * Finds the smallest and largest value of a double or float array, or of a float run that wraps
 * from the array's end to its start. Null or empty input leaves MinVal at positive and MaxVal at
 * negative infinity.
 */
namespace Peldetix.Toolbox.Graphics.Common.HRT
{
	/// <summary>
	/// The min max.
	/// </summary>
	public class MinMax
	{
		public double MaxVal = double.NegativeInfinity;
		public double MinVal = double.PositiveInfinity;

		public MinMax(double[] arr)
		{
			if (arr == null)
			{
				return;
			}

			for (int i = 0; i < arr.Length; i++)
			{
				if (arr[i] < MinVal)
				{
					MinVal = arr[i];
				}

				if (arr[i] > MaxVal)
				{
					MaxVal = arr[i];
				}
			}
		}

		public MinMax(float[] arr)
		{
			if (arr == null)
			{
				return;
			}

			for (int i = 0; i < arr.Length; i++)
			{
				if (arr[i] < MinVal)
				{
					MinVal = arr[i];
				}

				if (arr[i] > MaxVal)
				{
					MaxVal = arr[i];
				}
			}
		}

		public MinMax(float[] arr, int Start, int Anzahl)
		{
			try
			{
				if (arr == null)
				{
					return;
				}

				for (int i = 0; i < Anzahl; i++)
				{
					// The modulo wraps the run: Start 8 and Anzahl 4 on a 10-element array read
					// indices 8, 9, 0 and 1.
					int idx = (Start + i) % arr.Length;

					if (arr[idx] < MinVal)
					{
						MinVal = arr[idx];
					}

					if (arr[idx] > MaxVal)
					{
						MaxVal = arr[idx];
					}
				}
			}
			catch
			{
			}
		}
	}
}
