using System;

namespace RaldeRen.Runtime.Mdb {

	/// <summary>
	/// Wertebereich mit optionalem Minimal- und Maximalwert.
	/// </summary>
	public class MinMaxValue<T>
		where T: struct {
		/// <summary>
		/// Gibt den Minimalwert an.
		/// </summary>
		/// <value>
		/// Nullable Minimalwert.
		/// </value>
		public Nullable<T> Min { get; set; }
		/// <summary>
		/// Gibt den Maximalwert an.
		/// </summary>
		/// <value>
		/// Nullable Maximalwert.
		/// </value>
		public Nullable<T> Max { get; set; }
	}
}
