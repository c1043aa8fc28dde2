/*
 * Kinds of data channel, numbered 0 to 8 with None as 0.
 */
namespace RaldeRen.RemoteService
{
	public enum RemChannelType
	{
		None = 0,
		Intern = 1,
		Opc = 2,
    VW32Driver = 3,
    RaldeRenDriver = 4,
    OpcUA = 5,
    Extern = 6,
    Remote = 7,
    Custom = 8
  }
}
