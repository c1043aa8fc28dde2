/*
 * Holds a group's alarm instances as a plain List<AlarmInstance>, adding no members of its own.
 */
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using RaldeRen.Diagnostics;
using RaldeRen.ProjectFileModel;
using RaldeRen.Runtime.Internals;
using RaldeRen.Runtime.Internals.Extensions;
using RaldeRen.Runtime.Shared;
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.AlarmServer.Internals
{
	internal class AlarmInstanceList : List<AlarmInstance>
	{
	}
}
