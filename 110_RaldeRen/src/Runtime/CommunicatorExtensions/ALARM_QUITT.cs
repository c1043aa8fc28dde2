namespace RaldeRen.Runtime.CommunicatorExtensions {
	/// <summary>
	/// Acknowledge modes; the numeric values are fixed as assigned, so existing members must keep
	/// them.
	/// </summary>
	enum ALARM_QUITT {
		/// <summary>
		/// Alarm zurücksetzen
		/// </summary>
		RESET_ALARM = 0,
		/// <summary>
		/// Einmal quittieren
		/// </summary>
		ACK_ONCE = 1,
		/// <summary>
		/// Zweimal quittieren
		/// </summary>
		ACK_TWICE = 2,
		/// <summary>
		/// Nicht quittierbar
		/// </summary>
		NO_ACK_REQUIRED = 3
	}
}
