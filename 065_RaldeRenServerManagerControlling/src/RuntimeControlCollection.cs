/*
 * Keeps RuntimeControl instances matched to incoming snapshots. Both are keyed by ProjectKey, and
 * a matched snapshot is applied through RuntimeControl.Update. Update's false result for a
 * different name or runtime version is passed back to the base collection.
 */
using System;
using RaldeRen.RuntimeManagement;

namespace RaldeRen.ServerManager.Controlling
{
    public class RuntimeControlCollection : ProjectCollectionBase<RuntimeControl, RemServerRuntimeProject>
    {
        public RuntimeControlCollection(Func<RemServerRuntimeProject, RuntimeControl> createNewDataFunc) : base(createNewDataFunc)
        {
        }

        protected override string GetKey(RuntimeControl data) => data.ProjectKey;

        protected override string GetKey(RemServerRuntimeProject data) => data.ProjectKey;

        protected override bool UpdateData(RuntimeControl data, RemServerRuntimeProject innerData) => data.Update(innerData);
    }
}
