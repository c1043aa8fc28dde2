/*
 * Names four top-level text groups, from Application to ApplicationServer.
 */
namespace RaldeRen.ProjectCompare.Model
{
	internal enum MainTextGroup
	{
		Application,
		Components,
		Dialogs,
		ApplicationServer
	}
}
