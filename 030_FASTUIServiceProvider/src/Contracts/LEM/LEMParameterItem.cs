/*
 * Pairs one LEMParaValue with a byte size and a short type.
 */
namespace FAST.UI.Service.Provider.Contracts.LEM
{
    public struct LEMParameterItem
    {
        public byte Size;

        public short Type;

        public LEMParaValue Value;
    }
}
