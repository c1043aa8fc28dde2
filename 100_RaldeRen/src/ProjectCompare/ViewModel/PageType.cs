/*
 * Names three page kinds: Container, Objects and Property.
 */
namespace RaldeRen.ProjectCompare.ViewModel
{
	public enum PageType
	{
		Container,
		Objects,
		Property
	}
}
