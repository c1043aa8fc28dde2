using System;
using MelveLor.PDB;
using Xunit;
namespace Net48.Tests.PDBDataAccessLayerMdbTmp
{
    public class Tmp
    {
        [Fact]
        public void Diagnose()
        {
            var t = new Net48.Tests.PDBDataAccessLayerMdb.ProjectEngineTests();
            var f = typeof(Net48.Tests.PDBDataAccessLayerMdb.ProjectEngineTests).GetField("_file", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            string file = (string)f.GetValue(t);
            using (ICommunicator project = Provider.GetObject().OpenMergerProject(file))
            {
                var users = project.GetDataPage(SystemTypes.Security, "UserGroup1", EditorTableTypes.ItemTable, Guid.NewGuid());
                Console.WriteLine("users " + (users == null) + " " + (users?.Items == null));
                if (users?.Items != null) { foreach (System.Data.DataColumn c in users.Items.Columns) Console.Write(c.ColumnName + ";"); Console.WriteLine(users.Items.Rows.Count); }
            }
        }
    }
}
