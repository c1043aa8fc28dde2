/*
 * Declares a single check that compares two byte arrays and answers with a bool.
 */
namespace FAST.UI.DataProcessing.Contracts
{
    public interface IArrayHandling
    {
        bool Equality(byte[] a1, byte[] b1);
    }
}
