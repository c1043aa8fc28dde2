namespace RaldeRen.Driver.Internal
{
    using System;
	using System.Resources;

	/// <summary>
    /// Represents the GlobalTexts.
    /// </summary>
	internal static class GlobalTexts
	{
		/// <summary>
		/// Keys that SetTexts registers with the logger. Each key needs a resource entry named key
		/// plus "." plus the decimal LCID, for example "Driver.Global.NoError.1033". Without it,
		/// the logger text becomes "@" plus the key.
		/// </summary>
		static string[] errorTexts = new string[]
			{
				// An empty string.
				"Driver.Global.BlancText",
				// The operation finished successfully.
				"Driver.Global.NoError",  
				// Add items.
				"Driver.Global.AddItems",	
				// Build communication lines ex.
				"Driver.Global.BuildComLinesEX",
				// Build communication lines.
				"Driver.Global.BuildComLines",
				// Build communication blocks.
				"Driver.Global.BuildComBlocks",
				// Put configuration for base driver.
				"Driver.Global.PutConfigBase",
				// Put configuration for protocol.
				"Driver.Global.PutConfigProt",
				// Start communication.
				"Driver.Global.StartCommunication",
				// Get attribute object.
				"Driver.Global.GetAttributeObject",
				// Write attribute object.
				"Driver.Global.WriteAttributeObject",
				// Write attribute object array.
				"Driver.Global.WriteAttributeObjectArray",
				// Change items activity state.
				"Driver.Global.ChangeItemActiveStates",
				// Change group activity state.
				"Driver.Global.ChangeGroupActiveState",
				// Get results.
				"Driver.Global.GetResults",
				// Exit.
				"Driver.Global.Exit",
				// Synchronous read.
				"Driver.Global.SyncRead", 
				// Synchronous write.
				"Driver.Global.SyncWrite",
				// Asynchronous read.
				"Driver.Global.AsyncRead",
				// Asynchronous write.
				"Driver.Global.AsyncWrite",
				// Show diagnostic.
				"Driver.Global.ShowDiagnostic",
				// Read item synchronous.
				"Driver.Global.ReadItemSync",
				// Write item synchronous.
				"Driver.Global.WriteItemSync",
				// Read element.
				"Driver.Global.ReadElement",
				// Thread comm elements.
				"Driver.Global.ThreadCommElements",
				// Thread async jobs.
				"Driver.Global.ThreadAsyncJobs",
				// Thread copy async jobs.
				"Driver.Global.ThreadCopyAsyncJobs",
				// Update time overrun in ms.
				"Driver.Global.UpdateTimeOverrun", 
				// System is starting.
				"Driver.Global.SystemStart",
				// System ending
				"Driver.Global.SystemEnd",	
				// No addresses and items for ndg initialisation.
				"Driver.Global.InitNDG",	
				// Item id error.
				"Driver.Global.ItemIDError",
				// Change item active.
				"Driver.Global.ChangeItemActiv",
				// Change item deactive.
				"Driver.Global.ChangeItemDeactive",
				// Change group active.
				"Driver.Global.ChangeGroupActiv",
				// Change group deactive.
				"Driver.Global.ChangeGroupDeactive",
				// Change item ID.
				"Driver.Global.ChangeItemID",
				// Trak item read.
				"Driver.Global.TrakItemRead",
				// Trak item write.
				"Driver.Global.TrakItemWrite",
				// Struct read sub element.
				"Driver.Global.StructReadSubElement",
				// Struct read element length.
				"Driver.Global.StructReadElementLen",
				// Change struct active state.
				"Driver.Global.ChangeStructActiveState",
				// Add result ex.
				"Driver.Global.AddResultEX",
				// Structs not supported in simple protocol driver.
				"Driver.Global.StructsNotSupported",
				// Single item not found.
				"Driver.Global.NoSingleItemFound",
				// Structur item not found.
				"Driver.Global.NoStructItemFound",
				// Communication lien not found.
				"Driver.Global.NoLineFound",
				// Item check instance.
				"Driver.Global.ItemCheckInstance",
				// Internal write ex.
				"Driver.Global.InternalWriteItemEX",
				// Internal read ex.
				"Driver.Global.InternalReadItemEX",
				// Function logging in.
				"Driver.Global.FunctionLoggingIn",
				// Function logging out.
				"Driver.Global.FunctionLoggingOut",
				// Function logging out time.
				"Driver.Global.FunctionLoggingOutTime",
				// Read element ex.
				"Driver.Global.ReadElementEX",
				// Block comm element.
				"Driver.Global.BlockCommunicationElement",
				// Result structure read.
				"Driver.Global.CyclicReadStructResult",
				// Write structure result.
				"Driver.Global.AsyncWriteStructResult",
				// Async read struct result.
				"Driver.Global.AsyncReadStructResult",
				// Read communication element iteration ex.
				"Driver.Global.ReadComGroupIterationEX",
				// Handle async jobs.
				"Driver.Global.HandleAsynJobs",
				// Thread Diagnostics time handling ex.
				"Driver.Global.UpdateThreadTimeHandlingEX",
				// On cyclic update simple protocol read ex.
				"Driver.Global.OnCyclicUpdateSimpleProtocolReadEX",
				// On cyclic update simple protocol ex.
				"Driver.Global.OnCyclicUpdateSimpleProtocolEX",
				// Block protocol: ex.
				"Driver.Global.OnCyclicUpdateBlockProtocolEX",
				// Struct protocol read items function first part ex.
				"Driver.Global.StructProtReadItemsFirstPartEX",
				// Struct protocol read items function read struct ex.
				"Driver.Global.StructProtReadItemsReadStructEX",
				// Struct protocol read items function read item ex.
				"Driver.Global.StructProtReadItemsReadItemEX",
				// Struct protocol read items function iteration ex.
				"Driver.Global.StructProtReadItemsIterationEX",
				// Simple protocol read items function before read ex.
				"Driver.Global.SimpleProtocolReadItemsBeforeReadEX",
				// Simple protocol read items function on read ex.
				"Driver.Global.SimpleProtocolReadItemsOnReadEX",
				// Simple protocol read items function after read ex.
				"Driver.Global.SimpleProtocolReadItemsAfterReadEX",
				// Simple protocol read items function iteration ex.
				"Driver.Global.SimpleProtocolReadItemsIterationEX",
				// Set struct diagnostic ex.
				"Driver.Global.SetStructDiagnosticEX",
				// Change address is not supported in current driver.
				"Driver.Global.ChangeAddressNotImplemented",
				// Driver framework: on read communication element ex.
				"Driver.Global.OnReadCommunicationElementEX",
				// Driver framework: read item ex.
				"Driver.Global.ReadItemEX",
				// Driver framework: write item ex.
				"Driver.Global.WriteItemEX",
				// Driver framework: write struct ex.
				"Driver.Global.WriteStructEX",
				// Driver framework: read struct ex.
				"Driver.Global.ReadStructEX",
				// Empty struct detected.
				"Driver.Global.EmptyStruct",
				// No assembly path found.
				"Driver.Global.NoAssemblyPath",
				// Start thread ex.
				"Driver.Global.StartThreadEX",
				// Exception during InitCom: 
				"Driver.Global.OnInitComEX",
				// Suspend not supported.
				"Driver.Global.NotSupportSuspend",
				// No bit writing.
				"Driver.Global.NoBitWriting"
			};

		/// <summary>
		/// A failing key is logged as an error and the loop continues, so one bad entry does not
		/// stop the others from being registered.
		/// </summary>
		internal static void SetTexts (Logger logger)
		{
			// ResourceTexts reduces any LCID other than German or US English to US English.
			ResourceTexts globalTexts = new ResourceTexts(logger.SystemLCID);
			foreach (string text in errorTexts)
			{
				try
				{
					logger.AddLogText(text, globalTexts.GetText(text));
				}
				catch (Exception ex)
				{
					logger.LogMessage (EventCategory.Error, "Could not add logtext:" + text + " exception:\"" + ex.Message + "\"");
				}
			}
		}

	}
}
