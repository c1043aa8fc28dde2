/*
 * Holds the array of parameter items that accompanies a LEM event.
 */
namespace FAST.UI.Service.Provider.Contracts.LEM
{
    public interface ILEMEventParameters
    {
        ILEMParameterItem[] EventParameters { get; set; }
    }
}
