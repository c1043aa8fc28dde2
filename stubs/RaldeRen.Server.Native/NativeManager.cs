// Stand-in for the manager object of the native runtime COM server "RaldeRen.Manager" (CLSID
// 67517318-E703-40da-8F12-7E22A28E92F7): enters and runs a project, reports the running project
// to the IVWEMEvents sinks and hands out communicator objects. Register it for 110 with the
// application setting <add key="{67517318-e703-40da-8f12-7e22a28e92f7}"
// value="RaldeRen.Server.Native.NativeManager, RaldeRen.Server.Native" />.
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.Server.Interop;

namespace RaldeRen.Server.Native
{
    [ComVisible(true)]
    [Guid("67517318-E703-40da-8F12-7E22A28E92F7")]
    public class NativeManager : IProject, IIFController, ISystemLog, IConnectionPointContainer
    {
        private readonly ConnectionPoints connectionPoints = new ConnectionPoints(typeof(IVWEMEvents));
        private NativeProject project;
        private int nextCommunicatorId;

        public void EnterProject(string bstrProject)
        {
            project = NativeProject.Get(ProjectName(bstrProject));
        }

        /// <summary>
        /// Starts the entered project. The start completes asynchronously: the project reports
        /// SERVER_ON_INIT here and ProjectRunning(SERVER_ACTIVE) to the sinks once it runs; an
        /// already running project reports SERVER_ACTIVE at once.
        /// </summary>
        public SERVER_STATE RunProject()
        {
            var current = project;
            if (current == null)
            {
                return SERVER_STATE.SERVER_DOWN;
            }

            if (current.IsRunning)
            {
                return SERVER_STATE.SERVER_ACTIVE;
            }

            current.IsRunning = true;
            Task.Run(() =>
            {
                foreach (var sink in connectionPoints.Sinks<IVWEMEvents>())
                {
                    sink.ProjectRunning(current.Name, DateTime.Now, SERVER_STATE.SERVER_ACTIVE);
                }
            });
            return SERVER_STATE.SERVER_ON_INIT;
        }

        public void StopProject()
        {
            if (project != null)
            {
                project.IsRunning = false;
            }
        }

        public void LeaveProject()
        {
            project = null;
        }

        public void BrowseProjects(out object pvtProjects)
        {
            pvtProjects = project == null ? new string[0] : new[] { project.Name };
        }

        public int ProjectInfo(out string pbstrName, out string pbstrPath, out int pnLoadMode)
        {
            pbstrName = project?.Name;
            pbstrPath = null;
            pnLoadMode = project?.IsRunning == true ? 1 : 0;
            return project == null ? 0 : 1;
        }

        public uint RequestCommunicator(out object ppUnk)
        {
            ppUnk = new NativeCommunicator(() => project);
            return (uint)Interlocked.Increment(ref nextCommunicatorId);
        }

        public void ReleaseCommunicator(ref object ppUnk, uint dwId)
        {
            ppUnk = null;
        }

        public void DestroyCommunicator(ref object ppUnk, uint dwId)
        {
            ppUnk = null;
        }

        public bool CurrentProjectIsUTC() => false;

        public void TraceIt(string bstrSource, string bstrText)
        {
            System.Diagnostics.Trace.WriteLine(bstrText, bstrSource);
        }

        // The manager serves no further service objects by class id or ProgID.
        public void RegisterObject(Guid clsidServer, object pUnk) => throw new NotImplementedException();

        public void RevokeObject(Guid clsidServer) => throw new NotImplementedException();

        public object GetObject(Guid clsidServer) => null;

        public void RegisterObjectByP(string bstrProgID, object pUnk) => throw new NotImplementedException();

        public void RevokeObjectByP(string bstrProgID) => throw new NotImplementedException();

        public object GetObjectByP(string bstrProgID) => null;

        public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum) => connectionPoints.EnumConnectionPoints(out ppEnum);

        public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP) => connectionPoints.FindConnectionPoint(ref riid, out ppCP);

        /// <summary>
        /// The project key of a client start has the form "Standard:703:Name"; the project is
        /// known by its name.
        /// </summary>
        private static string ProjectName(string projectKey)
        {
            var index = projectKey?.LastIndexOf(':') ?? -1;
            return index >= 0 ? projectKey.Substring(index + 1) : projectKey;
        }
    }
}
