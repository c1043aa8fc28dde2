/*
 * Extension test lifecycle: Init with an alarm server extension, then asynchronous start, stop and
 * exit.
 */
using System.Threading.Tasks;
using RaldeRen.ProjectServerExtension.Alarm;

namespace RaldeRen.Runtime {
	public interface IExtensionsTest {
		void Init(IAlarmServerExtension alarmServerExtension);

		Task<bool> StartAsync();

		Task StopAsync();

		Task ExitAsync();
	}
}
