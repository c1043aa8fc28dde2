/*
 * Enum of two host applications; EasyStarter, listed first, is the default value.
 */
namespace Lanrovel.Model.Packages
{
	public enum HostApplication
	{
		EasyStarter,
		PlcDesigner
	}
}
