using RaldeRen.RemoteService;

namespace RaldeRen.WebGateway.Commands.Subclasses
{
	/// <summary>
	/// Base class holding the common data of an alarm.
	/// </summary>
	public abstract class AlarmBase
	{
		/// <summary>
		/// Gets or sets the acknowledge time.
		/// </summary>
		/// <value>The acknowledge time.</value>
		public long AcknowledgeTime { get; set; }
		/// <summary>
		/// Gets or sets the activation counter.
		/// </summary>
		/// <value>The activation counter.</value>
		public int ActivationCounter { get; set; }
		/// <summary>
		/// Gets or sets the activation time.
		/// </summary>
		/// <value>The activation time.</value>
		public long ActivationTime { get; set; }
		/// <summary>
		/// Gets or sets the state of the alarm (as names allowed: Active, Normal).
		/// </summary>
		/// <value>The state of the alarm.</value>
		public string AlarmState { get; set; }
		/// <summary>
		/// Gets or sets the alarm class of this alarm.
		/// </summary>
		/// <value>The alarm class.</value>
		public string Class { get; set; }
		/// <summary>
		/// Gets or sets the deactivation time.
		/// </summary>
		/// <value>The deactivation time.</value>
		public long DeactivationTime { get; set; }
		/// <summary>
		/// Gets or sets the alarm group of this alarm.
		/// </summary>
		/// <value>The alarm group.</value>
		public string Group { get; set; }
		/// <summary>
		/// Gets or sets the localizable param1.
		/// </summary>
		/// <value>The localizable param1.</value>
		public string LocalizableParam1 { get; set; }
		/// <summary>
		/// Gets or sets the localizable text.
		/// </summary>
		/// <value>The localizable text.</value>
		public string LocalizableText { get; set; }
		/// <summary>
		/// Gets or sets the machine.
		/// </summary>
		/// <value>The machine.</value>
		public string Machine { get; set; }
		/// <summary>
		/// Gets or sets the name of the alarm.
		/// </summary>
		/// <value>The name of the alarm.</value>
		public string Name { get; set; }
		/// <summary>
		/// Gets or sets the param1.
		/// </summary>
		/// <value>The param1.</value>
		public string Param1 { get; set; }
		/// <summary>
		/// Gets or sets the param2.
		/// </summary>
		/// <value>The param2.</value>
		public int Param2 { get; set; }
		/// <summary>
		/// Gets or sets the priority of the alarm.
		/// </summary>
		/// <value>The priority of the alarm.</value>
		public int Priority { get; set; }
		/// <summary>
		/// Gets or sets the alarm state info.
		/// </summary>
		/// <value>The alarm state info.</value>
		public AlarmStateInfo StateInfo { get; set; }
		/// <summary>
		/// Gets or sets the tag of the alarm.
		/// </summary>
		/// <value>The tag.</value>
		public string Tag { get; set; }
		/// <summary>
		/// Gets or sets the state text of the alarm.
		/// </summary>
		/// <value>The state text.</value>
		public string Text { get; set; }
		/// <summary>
		/// Gets or sets the user.
		/// </summary>
		/// <value>The user.</value>
		public string User { get; set; }
	}
}
