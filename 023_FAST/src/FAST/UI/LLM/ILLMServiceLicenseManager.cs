namespace FAST.UI.LLM
{
	using System.Threading.Tasks;

	/// <summary>
	/// Contract for writing, reading and checking the licence report variable (__FAST.LLM.LicenseManager);
	/// in no part of the tree, written from LLMServiceLicenseManager and LLMService (like 035's ILMHServiceFunctionView).
	/// </summary>
	public interface ILLMServiceLicenseManager
	{
		Task<bool> WriteLLMLicenseManagerVariablesAsync(string llmLicenseView);

		Task<string> ReadLLMLicenseManagerVariableAsync();

		Task<bool> CheckLLMLicenseManagerVariable();
	}
}
