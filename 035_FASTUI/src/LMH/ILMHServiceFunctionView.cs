/*
 * Declares an asynchronous contract to write, read and check a function-view string along with a
 * component count.
 */
namespace FAST.UI.LMH
{
	using FAST.UI.Runtime;
	using System.Threading.Tasks;


	public interface ILMHServiceFunctionView
	{
		Task<bool> WriteLMHFunctionViewVariablesAsync(string lmhFunctionView, int lmhNumberOfComponents);

		Task<string> ReadLMHFunctionViewVariableAsync();

		Task<bool> CheckLMHFunctionViewVariable();
	}
}
