/*
 * Stores an array of lengths and two flags as plain fields. Each one can be reached through a
 * property and also through get and set methods, with no validation.
 */
using Spine;

namespace Spine {
	public class PathCurveData {
		#region Getter & Setter

		/// <summary>
		/// Arrays are references, so Lengths, GetLengths and ReadLengths all return the same array
		/// that was last assigned, and any edit to its elements is seen by every caller.
		/// </summary>
		internal float[] lengths;
		/// <summary>
		/// Both flags start false until they are set.
		/// </summary>
		internal bool closed, constantSpeed;

		public void SetConstantSpeed (bool value) {
			constantSpeed = value;
		}

        public float[] Lengths { get { return lengths; } set { lengths = value; } }

		public bool GetClosed () {
			return closed;
		}

        public bool Closed { get { return closed; } set { closed = value; } }

		public bool ConstantSpeed { get { return constantSpeed; } set { constantSpeed = value; } }

		public float[] GetLengths () {
			return lengths;
		}

		public void SetClosed (bool value) {
			closed = value;
		}

		public bool GetConstantSpeed () {
			return constantSpeed;
		}

		public void SetLengths (float[] value) {
			lengths = value;
		}

		public float[] ReadLengths () {
			return lengths;
		}

		#endregion
	}
}
