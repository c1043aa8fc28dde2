/*
 * Declares an asynchronous contract to write, read and check a network-view string along with a
 * component count.
 */
namespace FAST.UI.LMH
{
	using FAST.UI.Runtime;
	using System.Threading.Tasks;

	public interface ILMHServiceNetworkView
	{
		Task<bool> WriteLMHNetworkViewVariablesAsync(string lmhNetworkView, int lmhNumberOfComponents);

		Task<string> ReadLMHNetworkViewVariableAsync();

		Task<bool> CheckLMHNetworkViewVariable();
	}
}
