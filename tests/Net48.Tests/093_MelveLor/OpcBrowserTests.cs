/*
 * Registers an OPC DA server under a ProgID with four items, points the OPC browser at that
 * ProgID, and checks the tree it reports and the properties of one item. Dotted item names form
 * branches, so Counter stays at the root and the three Line1 items appear under one Line1 branch.
 * Unregister sits in finally, so the registration is removed even when an assert fails.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using MelveLor.Browser.Shared;
using MelveLor.Opc.Brw;
using OPC.Data;
using OPC.Data.Interface;
using Xunit;
using AccessRights = MelveLor.Browser.Shared.AccessRights;

namespace Net48.Tests.OpcDaBrowser
{
    /// <summary>
    /// The tag browser's part: the studio creates the OPC DA browser for a channel whose init info
    /// is the server's ProgID and browses. The server is the OPC DA server stand-in, registered on
    /// this machine with a small address space.
    /// </summary>
    public class OpcBrowserTests
    {
        [Fact]
        public void BrowsesTheServersAddressSpaceAndReadsItemProperties()
        {
            var server = new OpcDaServerStandIn("RaldeRen.Test.OpcDa.1", "Test server")
                .AddItem("Counter", VarEnum.VT_I4, OPCACCESSRIGHTS.OPC_READABLE | OPCACCESSRIGHTS.OPC_WRITEABLE, 7)
                .AddItem("Line1.Speed", VarEnum.VT_R4, OPCACCESSRIGHTS.OPC_READABLE | OPCACCESSRIGHTS.OPC_WRITEABLE, 12.5f)
                .AddItem("Line1.Running", VarEnum.VT_BOOL, OPCACCESSRIGHTS.OPC_READABLE, true)
                .AddItem("Line1.Levels", VarEnum.VT_ARRAY | VarEnum.VT_I2, OPCACCESSRIGHTS.OPC_READABLE, new short[] { 1, 2, 3 });
            server.Register();
            try
            {
                var browser = new OpcBrowser();
                // The ProgID is the init info's second argument; the others are null or empty.
                browser.Initialize(new BrowserInitInfo(null, "RaldeRen.Test.OpcDa.1", "", null, null));

                IBranch root = browser.Browse(null, false);
                // The root holds exactly one item and one branch; Line1 is the part of the dotted
                // names before the dot.
                Assert.Equal(new[] { "Counter" }, root.Items.Select(i => i.ItemID));
                IBranch line1 = Assert.Single(root.Branches);
                Assert.Equal("Line1", line1.Name);

                IBranch browsed = browser.Browse(line1, false);
                // Items are expected in name order. The three-element short array reports element
                // type I2 with FieldSize 3, scalars report 0, and readable-only items map to Read.
                Assert.Equal(new[]
                {
                    ("Line1.Levels", "Line1.Levels", EvbevioDataTypes.EVBEVIO_VT_I2, AccessRights.Read, 3),
                    ("Line1.Running", "Line1.Running", EvbevioDataTypes.EVBEVIO_VT_BOOL, AccessRights.Read, 0),
                    ("Line1.Speed", "Line1.Speed", EvbevioDataTypes.EVBEVIO_VT_R4, AccessRights.ReadWrite, 0)
                }, browsed.Items.Select(i => (i.Alias, i.ItemID, i.DataType, i.AccessRight, i.FieldSize)));

                // A properties lookup by ItemID alone must fill in the data type and access right.
                ItemInfo counter = browser.GetItemProperties(new ItemInfo { ItemID = "Counter" });
                Assert.Equal((EvbevioDataTypes.EVBEVIO_VT_I4, AccessRights.ReadWrite), (counter.DataType, counter.AccessRight));
                Assert.Empty(browser.Errors);
                browser.Dispose();
            }
            finally
            {
                server.Unregister();
            }
        }
    }
}
