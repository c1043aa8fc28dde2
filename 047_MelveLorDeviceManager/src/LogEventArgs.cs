/*
 * Carries one log message raised through the Log events of DeploymentJob and UpdateJob.
 */
namespace MelveLor.DeviceManager
{
	using System;

	public class LogEventArgs : EventArgs
	{
		private string _text;

		public LogEventArgs(string text)
		{
			_text = text;
		}

		public string Text
		{
			get { return this._text; }
			set { this._text = value; }
		}
	}
}
