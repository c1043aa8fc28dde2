/*
 * Declares LEMSystem as a SystemBase subclass with no members of its own.
 */
#region Using directives

using RaldeRen.ProjectFileModel.Internals;

#endregion

namespace FAST.UI.LEM
{
	public class LEMSystem
	: SystemBase
	{
	}
}
