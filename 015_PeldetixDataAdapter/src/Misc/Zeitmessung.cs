/*
 * Offers capture and elapsed-time calls; both elapsed readings return zero.
 */
namespace Peldetix.DataAdapter.Misc {
	/// <summary>
	/// Summary description for Zeitmessung.
	/// </summary>
	public class Zeitmessung {
		public Zeitmessung() {}

		public int dT_ms() {
			return 0;
		}
		public void Capture() {
			// Delegates to the indexed overload with 0.
			this.Capture(0);
		}
		public void Capture(int _n) {
		}

		public float dT_ms2() {
			return 0f;
		}
	}
}
