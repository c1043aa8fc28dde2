/*
 * Lets a host browse an OPC Data Access server's address space and turns what it finds into Branch
 * trees and ItemInfo records. Initialize resets the options, applies the configuration string and
 * connects to the server named by the init info. Browse then reads one level, the whole hierarchy,
 * or a single flat item list. The flat list is used when the options ask for it or when the server
 * reports a flat namespace. Each leaf's data type, field size and access rights come from the
 * server's item properties, with a temporary group as fallback, and are then overridden by the
 * configured defaults for any attribute not read from the server. Branches created while browsing
 * are kept in _flatBranches so that later calls can resolve the caller's IBranch back to the same
 * object.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections;
using System.Runtime.InteropServices;

using MelveLor.Browser.Shared;

using Opc;
using OPC.Data;
using System.Reflection;
using MelveLor.Development.Services;
using OPC.Data.Interface;

namespace MelveLor.Opc.Brw
{
	public class OpcBrowser : BrowserBase
	{
		/// <summary>
		/// Set from the init info string in Initialize. If it is null or empty, ConnectToOPCServer
		/// returns without creating a server.
		/// </summary>
		private string _sProgID;

		/// <summary>
		/// Optional remote machine name. Null or empty makes ConnectToOPCServer connect on the
		/// local machine.
		/// </summary>
		private string _sComuterName;

		/// <summary>
		/// Created in Initialize and disconnected and cleared in Dispose. Every browse and property
		/// call goes through it, so Initialize has to run before Browse or GetItemProperties.
		/// </summary>
		private OpcServer _opcServer;

		/// <summary>
		/// Created on first use by ReadItemPropertiesByGroup and reused for every item after that.
		/// Items are added and removed one at a time, and the group itself is only removed by
		/// RemoveOPCGroup.
		/// </summary>
		private OpcGroup _itemActivateGroup;

		/// <summary>
		/// Property IDs requested from the server. The data of the one named field size is checked
		/// for an array type to get its length, and the other two carry the data type and the
		/// access rights.
		/// </summary>
		private const int _ciIdentifireDatatype = 1;
		private const int _ciIdentifireFieldSize = 2;
		private const int _ciIdentifireAccessrights = 5;

		/// <summary>
		/// When true, Browse always returns the flat item list. Browse also sets it once the server
		/// reports a flat namespace, and it stays set from then on.
		/// </summary>
		private bool _bBrowseFlat;
		/// <summary>
		/// Holds DefaultSystemItem when the configuration turns ReadSystemItems off; otherwise it
		/// is null.
		/// </summary>
		private string _sSystemString;

		private bool Sorted
		{
			get { return _bSorted; }
			set { _bSorted = value; }
		}

		/// <summary>
		/// When true, each browsed level sorts its branches by Name and its items by Alias before
		/// returning.
		/// </summary>
		private bool _bSorted;

		private bool _bReadAccessPath;
		private string _sAccessPath;

		/// <summary>
		/// Each Read* setter stores two things: whether the attribute is read from the server, and
		/// the value SetUserGivenDefaultValues writes to the item when it is not.
		/// </summary>
		private void ReadAccessPath(bool bEnabled, string sAccessPath)
		{
			_bReadAccessPath = bEnabled;
			_sAccessPath = sAccessPath;
		}

		private bool _bReadFieldSize;

		/// <summary>
		/// Stays -1 only until InitConfigurationMembers runs, which always sets it.
		/// </summary>
		private int _iFieldSize = -1;

		private void ReadFieldSize(bool bEnabled, int iFieldSize)
		{
			_bReadFieldSize = bEnabled;
			_iFieldSize = iFieldSize;
		}
	
		private bool _bReadDataType;
		private EvbevioDataTypes _dataType;

		private void ReadDataType(bool bEnabled, EvbevioDataTypes dataType)
		{
			_bReadDataType = bEnabled;
			_dataType = dataType;
		}
	
		private bool _bReadAccessRight;
		private AccessRights _accessRight = AccessRights.ReadWrite;
		
		private void ReadAccessRight(bool bEnabled, AccessRights accessRight)
		{
			_bReadAccessRight = bEnabled;
			_accessRight = accessRight;
		}

		/// <summary>
		/// The Filter* pairs decide which arguments Browse(OPCBROWSETYPE) passes to the server. A
		/// disabled filter adds no restriction.
		/// </summary>
		private bool _bFilterDataType;
		private EvbevioDataTypes _filterDataType;

		private void FilterDataType(bool bEnabled, EvbevioDataTypes dataType)
		{
			_bFilterDataType = bEnabled;
			_filterDataType = dataType;
		}
	
		private bool _bFilterAccessRight;
		private AccessRights _filterAccessRight = AccessRights.ReadWrite;
		
		private void FilterAccessRight(bool bEnabled, AccessRights accessRight)
		{
			_bFilterAccessRight = bEnabled;
			_filterAccessRight = accessRight;
		}

		/// <summary>
		/// Holds every Branch created by hierarchical browsing. GetBranch uses it to map a caller's
		/// IBranch back to the stored instance, and Dispose clears it.
		/// </summary>
		private List<Branch> _flatBranches = new List<Branch>();

		/// <summary>
		/// Fills the descriptive BrowserInfo that the host shows for this browser.
		/// </summary>
		public OpcBrowser()
		{
			_browserInfo = new BrowserInfo();
			_browserInfo.Vendor = "TORREREL GmbH";
			_browserInfo.Version = "1.0";
			_browserInfo.Description = "Zum browsen von Opc-Servern";
		}


		/// <summary>
		/// Group removal and disconnect run whether disposing is true or false. _opcServer is set
		/// to null so that a second call skips Disconnect.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing && _flatBranches != null)
			{
				_flatBranches.Clear();
			}

			RemoveOPCGroup();

			if(_opcServer != null)
			{
				_opcServer.Disconnect();
				_opcServer = null;
			}
		}

		/// <summary>
		/// The group is deactivated before it is removed. Any exception is caught so that Dispose
		/// still goes on to disconnect the server.
		/// </summary>
		private void RemoveOPCGroup()
		{
			try
			{
				if(_itemActivateGroup != null)
				{
					_itemActivateGroup.Active = false;
					_itemActivateGroup.Remove(false);
					_itemActivateGroup = null;
				}
			}
			catch(Exception)
			{
			}
		}


		/// <summary>
		/// The null checks sit outside the try, so they reach the caller as ArgumentNullException.
		/// Any failure inside the try, including configuration parsing, is wrapped in
		/// InitializeFailedException. A failed connection does not throw here: ConnectToOPCServer
		/// records it as an error entry.
		/// </summary>
		public override void Initialize(BrowserInitInfo initInfo)
		{
			if(initInfo == null)
			{
				throw new ArgumentNullException("initInfo");
			}

			if(string.IsNullOrEmpty(initInfo.InitInfo))
			{
				throw new ArgumentNullException("initInfo.InitInfo");
			}

			try
			{
				InitConfigurationMembers(initInfo.Configuration);
				_sInitInfo = initInfo.InitInfo;
				_sComuterName = initInfo.ComputerName;

				_sProgID = _sInitInfo;

				_opcServer = ConnectToOPCServer();
			}
			catch(Exception ex)
			{
				throw new InitializeFailedException(ex);
			}
		}


		public override bool HasPropertiesDialog
		{
			get { return true; }
		}

		/// <summary>
		/// The result stays Cancel unless a server is picked. The chosen ProgID is returned as
		/// InitInfo for a later Initialize call.
		/// </summary>
		public override BrowserDialogResult ShowDialog()
		{
			BrowserDialogResult res = new BrowserDialogResult();
			res.DialogResult = DialogResult.Cancel;

			using(SelectServerDlg dlg = new SelectServerDlg())
			{
				DetailedServer selServer = dlg.ShowDialog(global::Opc.Specification.COM_DA_20);
				if(selServer != null)
				{
					res.InitInfo = selServer.ProgID;
					res.Description = selServer.Description;
					res.DialogResult = DialogResult.OK;
				}
			}

			return res;
		}

		public override bool HasConfigurationDialog
		{
			get { return true; }
		}

		/// <summary>
		/// A null from ShowConfiguration means the user cancelled. Otherwise the returned string is
		/// the new configuration.
		/// </summary>
		public override BrowserDialogResult ShowConfigurationDialog(string sConfiguration)
		{
			BrowserDialogResult res = new BrowserDialogResult();
			res.DialogResult = DialogResult.OK;
			res.InitInfo = FItemBrowserConfiguration.ShowConfiguration(sConfiguration);
			if (res.InitInfo == null)
			{
				res.DialogResult = DialogResult.Cancel;
			}

			return res;
		}

		/// <summary>
		/// Defaults are set first, so a null or empty configuration still leaves every member
		/// valid: read access, data type and field size from the server, sort, read item
		/// properties, no filters. For each Read* key that is false, the matching Default* value is
		/// stored. For example, ReadDataType=false with DefaultDataType="VT_R4" gives
		/// ReadDataType(false, EVBEVIO_VT_R4), so every item gets VT_R4. _bBrowseFlat and
		/// _sSystemString change only when a configuration is present.
		/// </summary>
		private void InitConfigurationMembers(string sConfiguration)
		{
			ReadAccessPath(false, "");
			ReadAccessRight(true, AccessRights.ReadWrite);
			ReadDataType(true, EvbevioDataTypes.EVBEVIO_VT_BOOL);
			ReadFieldSize(true, 0);
			Sorted = true;
			_bReadItemProperties = true;
			FilterAccessRight(false, AccessRights.ReadWrite);
			FilterDataType(false, EvbevioDataTypes.EVBEVIO_VT_I2);

			if(sConfiguration != null && sConfiguration.Length > 0)
			{
				// ReadPropertyValue returns an object, and it is cast to the type of the default
				// passed in, here bool.
				if (!(bool)FItemBrowserConfiguration.ReadPropertyValue(sConfiguration, "ReadAccessPath", true))
				{
					ReadAccessPath(false, (string)FItemBrowserConfiguration.ReadPropertyValue(sConfiguration, "DefaultAccessPath", ""));
				}
				else
				{
					ReadAccessPath(false, "");
				}

				if (!(bool)FItemBrowserConfiguration.ReadPropertyValue(sConfiguration, "ReadAccess", true))
				{
					ReadAccessRight(false, GetAccessRight((string)FItemBrowserConfiguration.ReadPropertyValue(sConfiguration, "DefaultAccess", "R/W")));
				}
				else
				{
					ReadAccessRight(true, AccessRights.ReadWrite);
				}

				if (!(bool)FItemBrowserConfiguration.ReadPropertyValue(sConfiguration, "ReadDataType", true))
				{
					ReadDataType(false, GetEvbevioDataType((string)FItemBrowserConfiguration.ReadPropertyValue(sConfiguration, "DefaultDataType", "VT_I2")));
				}
				else
				{
					ReadDataType(true, EvbevioDataTypes.EVBEVIO_VT_BOOL);
				}

				if (!(bool)FItemBrowserConfiguration.ReadPropertyValue(sConfiguration, "ReadFieldSize", true))
				{
					ReadFieldSize(false, Convert.ToInt32(FItemBrowserConfiguration.ReadPropertyValue(sConfiguration, "DefaultFieldSize", "0")));
				}
				else
				{
					ReadFieldSize(true, 0);
				}

				Sorted		 = (bool)FItemBrowserConfiguration.ReadPropertyValue(sConfiguration, "Sort", true);
				_bReadItemProperties = (bool)FItemBrowserConfiguration.ReadPropertyValue(sConfiguration, "ReadItemProperties", true);


				// "ALL" turns the access filter off. GetAccessRight("ALL") gives ReadWrite, which
				// is stored but ignored while the flag is false. Any other value turns the filter
				// on with the mapped right.
				string sValue	= (string)FItemBrowserConfiguration.ReadPropertyValue(sConfiguration, "AccessFilter", "ALL");
				if (sValue == "ALL")
				{
					FilterAccessRight(false, GetAccessRight(sValue));
				}
				else
				{
					FilterAccessRight(true, GetAccessRight(sValue));
				}

				// "ALL" has no case in GetEvbevioDataType, so it maps to VT_BOOL. That value is
				// stored but ignored because the filter stays off.
				sValue		 = (string)FItemBrowserConfiguration.ReadPropertyValue(sConfiguration, "DataTypeFilter", "ALL");
				if (sValue == "ALL")
				{
					FilterDataType(false, GetEvbevioDataType(sValue));
				}
				else
				{
					FilterDataType(true, GetEvbevioDataType(sValue));
				}

				_bBrowseFlat = (bool)FItemBrowserConfiguration.ReadPropertyValue(sConfiguration, "BrowseFlat", false);


				if (!(bool)FItemBrowserConfiguration.ReadPropertyValue(sConfiguration, "ReadSystemItems", true))
				{
					_sSystemString = (string)FItemBrowserConfiguration.ReadPropertyValue(sConfiguration, "DefaultSystemItem", "__");
				}
				else
				{
					_sSystemString = null;
				}
			}
		}

		/// <summary>
		/// Maps the configuration's access strings. Any unknown string, like "ALL", gives
		/// ReadWrite, and "1xR" gives WriteReadOnce.
		/// </summary>
		private AccessRights GetAccessRight(string accessRight)
		{
			AccessRights access = AccessRights.ReadWrite;
			switch(accessRight)
			{
				case "R":
					access = AccessRights.Read;
					break;
				case "W":
					access = AccessRights.Write;
					break;
				case "R/W":
					access = AccessRights.ReadWrite;
					break;
				case "ALL":
					access = AccessRights.ReadWrite;
					break;
				case "1xR":
					access = AccessRights.WriteReadOnce;
					break;
			}
			return access;
		}

		private EvbevioDataTypes GetEvbevioDataType(string dataType)
		{
			// Unrecognised strings fall through to VT_BOOL. VT_GLOBAL maps to EVBEVIO_VT_EMPTY.
			EvbevioDataTypes type = EvbevioDataTypes.EVBEVIO_VT_BOOL;
			switch(dataType)
			{
				case "VT_BOOL":		//Bool
					type = EvbevioDataTypes.EVBEVIO_VT_BOOL;
					break;
				case "VT_BSTR":		//String
					type = EvbevioDataTypes.EVBEVIO_VT_BSTR;
					break;
				case "VT_DATE":		//DateTime
					type = EvbevioDataTypes.EVBEVIO_VT_DATE;
					break;
				case "VT_GLOBAL":	//Unknown
					type = EvbevioDataTypes.EVBEVIO_VT_EMPTY;
					break;
				case "VT_I1":		//sbyte
					type = EvbevioDataTypes.EVBEVIO_VT_I1;
					break;
				case "VT_I2":		//short
					type = EvbevioDataTypes.EVBEVIO_VT_I2;
					break;
				case "VT_I4":		//int
					type = EvbevioDataTypes.EVBEVIO_VT_I4;
					break;
				case "VT_R4":		//float
					type = EvbevioDataTypes.EVBEVIO_VT_R4;
					break;
				case "VT_R8":		//double
					type = EvbevioDataTypes.EVBEVIO_VT_R8;
					break;
				case "VT_UI1":		//byte
					type = EvbevioDataTypes.EVBEVIO_VT_UI1;
					break;
				case "VT_UI2":		//ushort
					type = EvbevioDataTypes.EVBEVIO_VT_UI2;
					break;
				case "VT_UI4":		//uint
					type = EvbevioDataTypes.EVBEVIO_VT_UI4;
					break;
			}
			return type;
		}

		/// <summary>
		/// In flat mode, branchToBrowse and bDeep are ignored. The result is a new, unregistered
		/// root branch holding all items, or null if the browse was cancelled. In hierarchical
		/// mode, bDeep chooses between the recursive walk and a single level.
		/// </summary>
		public override IBranch Browse(IBranch branchToBrowse, bool bDeep)
		{
			if(_bBrowseFlat || _opcServer.QueryOrganization() == OPCNAMESPACETYPE.OPC_NS_FLAT)
			{
				_bBrowseFlat = true;
				ItemInfo[] allItems = BrowseFlat();
				if(allItems == null)
				{
					return null;
				}
				Branch br = GetBranch(null);
				foreach(ItemInfo item in allItems)
				{
					br._itemInfos.Add(item);
				}
				return br;
			}
			else
			{
				if(bDeep)
				{
					return BrowseDeep(branchToBrowse);
				}
				else
				{
					return Browse(branchToBrowse);
				}
			}
		}

		/// <summary>
		/// The server is queried only when the resolved branch has no children, so browsing the
		/// same stored branch again returns its cached content. A null or unknown IBranch resolves
		/// to a new empty root. The server position is reset to the root and then moved down level
		/// by level, using the names collected from the branch up to the root.
		/// </summary>
		private IBranch Browse(IBranch branchToBrowse)
		{
			Branch branch = GetBranch(branchToBrowse);
            
            try
            {
                if (branch.Branches.Length == 0 && branch.Items.Length == 0)
                {
                    _opcServer.ChangeBrowsePosition(OPCBROWSEDIRECTION.OPC_BROWSE_TO, "");
                    string sBranchPath = "";
                    if (branchToBrowse != null)
                    {
                        List<string> branches = new List<string>();
                        Branch parent = (Branch)branchToBrowse;
                        branches.Add(parent.Name);
                        // Climbs until it reaches the root, which has an empty Name. For example,
                        // C under B under A under the root collects [C, B, A]. The reverse loop
                        // then moves down A, B, C and builds sBranchPath as A+sep+B+sep+C.
                        while (parent.Parent != null && parent.Parent.Name != "")
                        {
                            parent = parent.Parent;
                            branches.Add(parent.Name);
                        }

                        for (int i = branches.Count - 1; i >= 0; i--)
                        {
                            string sBranchName = branches[i];
                            if (sBranchPath != "")
                            {
                                sBranchPath += _sSeperator;
                            }
                            sBranchPath += sBranchName;
                            _opcServer.ChangeBrowsePosition(OPCBROWSEDIRECTION.OPC_BROWSE_DOWN, sBranchName);
                        }
                    }

                    string[] leafs = null;

                    string[] branches2 = Browse(OPCBROWSETYPE.OPC_BRANCH);
                    leafs = Browse(OPCBROWSETYPE.OPC_LEAF);

                    int iCount = 0;
                    // Progress is the count before increment divided by the total, as a
                    // percentage. For 3 branches and 1 leaf it reports 0, 25, 50 and 75, then 100
                    // at the end. With no children, maxCount is 0 but neither loop runs, so
                    // nothing is divided.
                    int maxCount = branches2.Length + leafs.Length;

                    foreach (string sBranch in branches2)
                    {
                        if (_bCancelationPending)
                        {
                            // Returns null when cancelled. Children added so far stay on the
                            // branch, so later calls see it as already browsed.
                            return null;
                        }

                        // Each new child is registered in _flatBranches so that a later Browse
                        // with this object resolves to it through GetBranch.
                        Branch br = new Branch(branch, sBranch);
                        branch._subBranches.Add(br);
                        _flatBranches.Add(br);

                        this.ReportProgress((int)((double)iCount++ / maxCount * 100), "Creating Branches");
                    }
                    

                    foreach (string sLeaf in leafs)
                    {
                        if (_bCancelationPending)
                        {
                            return null;
                        }

                        ItemInfo iteminfo = new ItemInfo();
                        // Leaf names are relative to the server's current browse position, so the
                        // item ID must be fetched while the position is still at this level.
                        string sItemID = _opcServer.GetItemID(sLeaf);

                        string sPath = sBranchPath;
                        if (sPath != "")
                        {
                            sPath += _sSeperator;
                        }
                        iteminfo.DisplayName = sLeaf;
                        // Alias is the full path joined with the separator. For example, leaf L
                        // under A/B gives A+sep+B+sep+L, and ItemInfoComparer sorts by it.
                        iteminfo.Alias = sPath + sLeaf;
                        iteminfo.ItemID = sItemID;
                        if (_bReadItemProperties)
                        {
                            GetItemProperties(iteminfo);
                        }
                        branch._itemInfos.Add(iteminfo);

                        this.ReportProgress((int)((double)iCount++ / maxCount * 100), "Creating Items");
                    }

                    if (_bSorted &&
                        branch != null)
                    {
                        if (branch._subBranches != null)
                        {
                            branch._subBranches.Sort(new BranchComparer());
                        }

                        if (branch._itemInfos != null)
                        {
                            branch._itemInfos.Sort(new ItemInfoComparer());
                        }
                    }

                    this.ReportProgress(100, "Browse complete");                    
                }                                
            }
            catch (Exception exp)
            {
                // Partial children are cleared so the stored branch is empty again, and a later
                // Browse on it will query the server once more. The caller gets a new empty root
                // instead.
                if (branch != null)
                {
                    string logInfo = string.Format("Error on browsing Branch[{0}].", branch.Name);
                    ErrLog.Log(System.Reflection.MethodBase.GetCurrentMethod(), logInfo, exp);
                    
                    //Branch wird evtl. auf falscher Ebene angelegt,
                    //dieser ist aber trotzdem nicht leer!!
                    branch._subBranches.Clear();
                    branch._itemInfos.Clear();
                }
                else
                {
                    ErrLog.Log(System.Reflection.MethodBase.GetCurrentMethod(), "", exp);
                }
                return new Branch(null, "");
            }

			return branch;
		}

		/// <summary>
		/// Walks depth first. Each child is filled in place, because the inner Browse resolves it
		/// through GetBranch to the stored object. A cancellation at any depth returns null for the
		/// whole walk.
		/// </summary>
		private IBranch BrowseDeep(IBranch branchToBrowse)
		{
			IBranch branch = Browse(branchToBrowse);
			if(branch == null)
			{
				return null;
			}
			for(int i = 0; i < branch.Branches.Length; ++i)
			{
                if (_bCancelationPending)
                {
                    return null;
                }

				IBranch _branch = branch.Branches[i];
				branch.Branches[i] = BrowseDeep(_branch);
			}
			return branch;
		}

		/// <summary>
		/// Resets the position to the root and ignores any failure doing so, then requests the flat
		/// leaf list. Here Alias equals the leaf name, because a flat list has no branch path.
		/// Returns null if cancelled.
		/// </summary>
		private ItemInfo[] BrowseFlat()
		{
			List<ItemInfo> iteminfos = new List<ItemInfo>();
			try
			{
				_opcServer.ChangeBrowsePosition(OPCBROWSEDIRECTION.OPC_BROWSE_TO, "");
			}
			catch(Exception) { }

			string[] leafs = Browse(OPCBROWSETYPE.OPC_FLAT);
            int iCount = 0;
            int maxCount = leafs.Length;

			foreach(string sLeaf in leafs)
			{
                if (_bCancelationPending)
                {
                    return null;
                }

				ItemInfo iteminfo = new ItemInfo();
				string sItemID = _opcServer.GetItemID(sLeaf);

				iteminfo.DisplayName = sLeaf;
				iteminfo.Alias = sLeaf;
				iteminfo.ItemID = sItemID;
				if(_bReadItemProperties)
				{
					GetItemProperties(iteminfo);
				}
				iteminfos.Add(iteminfo);

                this.ReportProgress((int)((double)iCount++ / maxCount * 100), "Creating Items");
			}

			if(_bSorted)
			{
				iteminfos.Sort(new ItemInfoComparer());
			}

			return iteminfos.ToArray();
		}

		/// <summary>
		/// Asks the server which of the enabled property IDs it offers, reads them, and hands each
		/// one to its reader by ID. If none are offered, GetPropertiesFromOPCServer has already
		/// written fixed defaults, and the configured defaults then override the attributes that
		/// are not read from the server.
		/// </summary>
		public override ItemInfo GetItemProperties(ItemInfo itemInfo)
		{
			int[] propIDs = GetPropertiesFromOPCServer(itemInfo);

			if(propIDs != null)
			{
				OPCPropertyData[] opcpropertydata;
				_opcServer.GetItemProperties(itemInfo.ItemID, propIDs, out opcpropertydata);
				if(opcpropertydata != null)
				{
					for(int i = 0; i < opcpropertydata.Length; i++)
					{
						if(opcpropertydata[i].PropertyID == _ciIdentifireDatatype && _bReadDataType)
						{
							ReadOPCItemDatatype(itemInfo, opcpropertydata[i].Error, opcpropertydata[i].Data);
						}
						else if(opcpropertydata[i].PropertyID == _ciIdentifireFieldSize && _bReadFieldSize)
						{
							ReadOPCItemFieldSize(itemInfo, opcpropertydata[i].Error, opcpropertydata[i].Data);
						}
						else if(opcpropertydata[i].PropertyID == _ciIdentifireAccessrights && _bReadAccessRight)
						{
							ReadOPCItemAccessRight(itemInfo, opcpropertydata[i].Error, opcpropertydata[i].Data);
						}
						SetUserGivenDefaultValues(itemInfo);
					}
				}
			}
			else
			{
				SetUserGivenDefaultValues(itemInfo);
			}
			return itemInfo;
		}

		/// <summary>
		/// A positive numeric VARTYPE is cast straight to EvbevioDataTypes, with the VT_ARRAY flag
		/// (0x2000) removed. For example, 0x2000 | VT_R4 (8196) gives 4, the R4 value. A failed
		/// status or an unparsable or non-positive value falls back to ReadItemPropertiesByGroup,
		/// and the configured defaults are applied if that fails too.
		/// </summary>
		private bool ReadOPCItemDatatype(
			ItemInfo itemInfo,
			int error,
			object data)
		{
			bool bSuccessFull = true;
			bool bReadItemPropertiesByGroup = true;
			if(error == HResults.S_OK && data != null)
			{
				short sValue = -1;
				if(short.TryParse(data.ToString(), out sValue) && sValue > 0)
				{
					//bei einem Array ist der entsprechende Datentyp auch noch angegeben -> ausschneiden
					if(sValue < (int)VarEnum.VT_ARRAY)
					{
						itemInfo.DataType = (EvbevioDataTypes)sValue;
					}
					else
					{
						itemInfo.DataType = (EvbevioDataTypes)(sValue - (int)VarEnum.VT_ARRAY);
					}
					bReadItemPropertiesByGroup = false;
				}
			}
			
			if(bReadItemPropertiesByGroup)
			{
				if(!ReadItemPropertiesByGroup(itemInfo))
				{
					SetUserGivenDefaultValues(itemInfo);	
				}
				else
				{
					bSuccessFull = false;
				}
			}
			return bSuccessFull;
		}

		/// <summary>
		/// A positive value is cast to OPCACCESSRIGHTS and mapped; for example, 3 (readable |
		/// writeable) gives ReadWrite. A missing or invalid value takes the same group fallback as
		/// the data type reader.
		/// </summary>
		private bool ReadOPCItemAccessRight(
			ItemInfo itemInfo,
			int error,
			object data)
		{
			bool bSuccessFull = true;
			bool bReadItemPropertiesByGroup = true;
			if(error == HResults.S_OK && data != null)
			{
				int iValue = -1;
				if(int.TryParse(data.ToString(), out iValue) && iValue > 0)
				{
					itemInfo.AccessRight = ConvertAccessRight((OPCACCESSRIGHTS)iValue);
					bReadItemPropertiesByGroup = false;
				}
			}
			
			if(bReadItemPropertiesByGroup)
			{
				if(!ReadItemPropertiesByGroup(itemInfo))
				{
					SetUserGivenDefaultValues(itemInfo);	
				}
				else
				{
					bSuccessFull = false;
				}
			}
			return bSuccessFull;
		}

		/// <summary>
		/// The field size is the length of the array in the property data, and DataType is
		/// overwritten with the element type. For example, a float[10] gives FieldSize 10 and
		/// VT_R4. Types must match exactly; any other type, including non-arrays, gives 0. A failed
		/// status or null data leaves FieldSize unchanged.
		/// </summary>
		private bool ReadOPCItemFieldSize(ItemInfo itemInfo, int error, object data)
		{
			bool bSuccessFull = true;
			try
			{
				if(error == HResults.S_OK && data != null)
				{
					if(typeof(sbyte[]) == data.GetType())
					{
						sbyte[] arrayValue = (sbyte[])data;
						itemInfo.FieldSize = arrayValue.Length;
						itemInfo.DataType = EvbevioDataTypes.EVBEVIO_VT_I1;
					}
					else if(typeof(byte[]) == data.GetType())
					{
						byte[] arrayValue = (byte[])data;
						itemInfo.FieldSize = arrayValue.Length;
						itemInfo.DataType = EvbevioDataTypes.EVBEVIO_VT_UI1;
					}
					else if(typeof(short[]) == data.GetType())
					{
						short[] arrayValue = (short[])data;
						itemInfo.FieldSize = arrayValue.Length;
						itemInfo.DataType = EvbevioDataTypes.EVBEVIO_VT_I2;
					}
					else if(typeof(ushort[]) == data.GetType())
					{
						ushort[] arrayValue = (ushort[])data;
						itemInfo.FieldSize = arrayValue.Length;
						itemInfo.DataType = EvbevioDataTypes.EVBEVIO_VT_UI2;
					}
					else if(typeof(int[]) == data.GetType())
					{
						int[] arrayValue = (int[])data;
						itemInfo.FieldSize = arrayValue.Length;
						itemInfo.DataType = EvbevioDataTypes.EVBEVIO_VT_I4;
					}
					else if(typeof(uint[]) == data.GetType())
					{
						uint[] arrayValue = (uint[])data;
						itemInfo.FieldSize = arrayValue.Length;
						itemInfo.DataType = EvbevioDataTypes.EVBEVIO_VT_UI4;
					}
					else if(typeof(float[]) == data.GetType())
					{
						float[] arrayValue = (float[])data;
						itemInfo.FieldSize = arrayValue.Length;
						itemInfo.DataType = EvbevioDataTypes.EVBEVIO_VT_R4;
					}
					else if(typeof(double[]) == data.GetType())
					{
						double[] arrayValue = (double[])data;
						itemInfo.FieldSize = arrayValue.Length;
						itemInfo.DataType = EvbevioDataTypes.EVBEVIO_VT_R8;
					}
					else if(typeof(bool[]) == data.GetType())
					{
						bool[] arrayValue = (bool[])data;
						itemInfo.FieldSize = arrayValue.Length;
						itemInfo.DataType = EvbevioDataTypes.EVBEVIO_VT_BOOL;
					}
					else if(typeof(DateTime[]) == data.GetType())
					{
						DateTime[] arrayValue = (DateTime[])data;
						itemInfo.FieldSize = arrayValue.Length;
						itemInfo.DataType = EvbevioDataTypes.EVBEVIO_VT_DATE;
					}
					else if(typeof(string[]) == data.GetType())
					{
						string[] arrayValue = (string[])data;
						itemInfo.FieldSize = arrayValue.Length;
						itemInfo.DataType = EvbevioDataTypes.EVBEVIO_VT_BSTR;
					}
					else
					{
						//Variante oder UNSPECIFIED
						itemInfo.FieldSize = 0;
					}
				}
			}
			catch
			{
				itemInfo.FieldSize = 0;
				bSuccessFull = false;
			}
			return bSuccessFull;
		}

		/// <summary>
		/// Adds the item to the shared group, which is created on first use with a new GUID name,
		/// active and with update rate 0. From the result it reads the canonical type and the
		/// access rights, then removes the item again. The type goes through the string map, so a
		/// VarEnum name such as "VT_R4" maps directly and unmapped names give VT_BOOL. Returns true
		/// only on success. A non-OK add result returns false without an error entry, while an
		/// exception is recorded with the item's alias.
		/// </summary>
		private bool ReadItemPropertiesByGroup(ItemInfo itemInfo)
		{
			bool bSuccessFull = false;
			try
			{
				OPCItemDef[] definitions = new OPCItemDef[1];
				OPCItemResult[] result = new OPCItemResult[1];

				OPCItemDef definition = new OPCItemDef();
				definition.ItemID = itemInfo.ItemID;
				definitions[0] = definition;

				if(_itemActivateGroup == null)
				{
					_itemActivateGroup = _opcServer.AddGroup(
						System.Guid.NewGuid().ToString(), true, 0);
				}

				_itemActivateGroup.AddItems(definitions, out result);

				if(result != null && result.Length > 0)
				{
					OPCItemResult opcItemResult = result[0];

					if(opcItemResult != null && opcItemResult.Error == HResults.S_OK)
					{
						itemInfo.DataType = GetEvbevioDataType(opcItemResult.CanonicalDataType.ToString());
						itemInfo.AccessRight = ConvertAccessRight(opcItemResult.AccessRights);

						int[] serverHandles = new int[1];
						int[] evtResults;

						serverHandles[0] = opcItemResult.HandleServer;
						_itemActivateGroup.RemoveItems(serverHandles, out evtResults);

						bSuccessFull = true;
					}
				}
			}
			catch(Exception ex)
			{
                string sMessage = "Beim anmelden der Item @1@ an die OPC-Gruppe sind Fehler aufgetreten.\n" +
                    "Exception: " + ex.Message;
                if (itemInfo != null &&
                    itemInfo.Alias != null &&
                    itemInfo.Alias.Length > 0)
                {
                    sMessage = sMessage.Replace("@1@", "'" + itemInfo.Alias + "'");
                }
                else
                {
                    sMessage = sMessage.Replace("@1@", "");
                }
                OnErrorOccured(sMessage);
			}

			return bSuccessFull;
		}

		/// <summary>
		/// A null or empty ProgID returns null. A connect failure is recorded through
		/// OnErrorOccured, and the unconnected OpcServer instance is still returned.
		/// </summary>
		private OpcServer ConnectToOPCServer()
		{
			OpcServer opcServer = null;
			if(_sProgID == null)
			{
				return null;
			}
			if(_sProgID.Length == 0)
			{
				return null;
			}

			opcServer = new OpcServer();
			try
			{
                if(_sComuterName != null && 
                    _sComuterName.Length > 0)
                {
                    opcServer.Connect(_sProgID, _sComuterName);
                }
                else
                {
                    opcServer.Connect(_sProgID, null);
                }			
			}
            catch (Exception ex)
			{
				string sMessage = "Verbindung zum OPC-Server konnte nicht hergestellt werden!\n" + 
                    "Exception: " + ex.Message;
                OnErrorOccured(sMessage);
			}
			return opcServer;
		}

		/// <summary>
		/// The access path is always set. The other three attributes are overwritten only when the
		/// configuration turned off reading them from the server.
		/// </summary>
		private void SetUserGivenDefaultValues(ItemInfo itemproperties)
		{
			SetAccessPath(itemproperties);
			if(!_bReadAccessRight)
			{
				itemproperties.AccessRight = _accessRight;
			}
			if(!_bReadDataType)
			{
				itemproperties.DataType = _dataType;
			}
			if(!_bReadFieldSize)
			{
				itemproperties.FieldSize = _iFieldSize;
			}
		}

		/// <summary>
		/// When reading is on, the server enumerates the item's access paths, and a null enumerator
		/// gives an empty path.
		/// </summary>
		private void SetAccessPath(ItemInfo itemproperties)
		{
			if(!_bReadAccessPath)
			{
				itemproperties.AccessPath = _sAccessPath;
			}
			else
			{
				System.Runtime.InteropServices.UCOMIEnumString accessPaths;
				_opcServer.BrowseAccessPaths(itemproperties.ItemID, out accessPaths);
				if(accessPaths != null)
				{
					itemproperties.AccessPath = Convert.ToString(accessPaths);
				}
				else
				{
					itemproperties.AccessPath = "";
				}
			}
		}

		/// <summary>
		/// Includes each property ID only when it is both enabled and offered by the server. The
		/// order is always access rights, data type, field size, whatever order the server lists
		/// them in. When none qualify, the item gets fixed defaults (empty path, ReadWrite, VT_I2,
		/// size 0) and the method returns null.
		/// </summary>
		private int[] GetPropertiesFromOPCServer(ItemInfo itemproperties)
		{
			int[] propertys = null;
			OPCProperty[] opcProperty;
			System.Collections.ArrayList ids = new System.Collections.ArrayList();

			_opcServer.QueryAvailableProperties(itemproperties.ItemID, out opcProperty);

			//Die Properties müssen hier nicht der Reihe nach geliefert werden!!!

			if(_bReadAccessRight)
			{
				for(int i = 0; i < opcProperty.Length; i++)
				{
					if(opcProperty[i].PropertyID == _ciIdentifireAccessrights)
					{
						ids.Add(_ciIdentifireAccessrights);
						break;
					}
				}
			}

			if(_bReadDataType)
			{
				for(int i = 0; i < opcProperty.Length; i++)
				{
					if(opcProperty[i].PropertyID == _ciIdentifireDatatype)
					{
						ids.Add(_ciIdentifireDatatype);
						break;
					}
				}
			}

			if(_bReadFieldSize)
			{
				for(int i = 0; i < opcProperty.Length; i++)
				{
					if(opcProperty[i].PropertyID == _ciIdentifireFieldSize)
					{
						ids.Add(_ciIdentifireFieldSize);
						break;
					}
				}
			}

			if(ids.Count > 0)
			{
				propertys = new int[ids.Count];
				ids.CopyTo(propertys);
			}
			else
			{
				SetDefaultValues(itemproperties);
			}
			return propertys;
		}

		private void SetDefaultValues(ItemInfo itemproperties)
		{
			itemproperties.AccessPath = "";
			itemproperties.AccessRight = AccessRights.ReadWrite;
			itemproperties.DataType = EvbevioDataTypes.EVBEVIO_VT_I2;
			itemproperties.FieldSize = 0;
		}

		/// <summary>
		/// Branch does not override Equals, so Contains and IndexOf match by reference. Null or an
		/// unregistered branch gives a new root with an empty name. An IBranch that is not a Branch
		/// throws on the cast.
		/// </summary>
		private Branch GetBranch(IBranch parent)
		{
			Branch br = (Branch)parent;
			if(_flatBranches.Contains(br))
			{
				return _flatBranches[_flatBranches.IndexOf(br)];
			}
			else
			{
				return new Branch(null, "");
			}
		}

		/// <summary>
		/// Tree node used for hierarchical and flat results. Branches and Items return array
		/// copies, while OpcBrowser changes the internal lists directly. The root is the node whose
		/// Name is empty.
		/// </summary>
		private class Branch : IBranch
		{
			private Branch _parent;
			
			public Branch Parent
			{
				get { return _parent; }
			}

			private string _sName;
			public string Name
			{
				get { return _sName; }
			}

			internal List<IBranch> _subBranches = new List<IBranch>();
			public IBranch[] Branches
			{
				get { return _subBranches.ToArray(); }
			}

			internal List<ItemInfo> _itemInfos = new List<ItemInfo>();
			public ItemInfo[] Items
			{
				get { return _itemInfos.ToArray(); }
			}


			public Branch(Branch parent, string sName)
			{
				_parent = parent;
				_sName = sName;
			}
		}

		/// <summary>
		/// Orders by Name using string.CompareTo, which is culture-sensitive.
		/// </summary>
		private class BranchComparer : IComparer<IBranch>
		{
			public int Compare(IBranch x, IBranch y)
			{
				return x.Name.CompareTo(y.Name);
			}
		}
		private class ItemInfoComparer : IComparer<ItemInfo>
		{
			public int Compare(ItemInfo x, ItemInfo y)
			{
				return x.Alias.CompareTo(y.Alias);
			}
		}

		/// <summary>
		/// Chooses the server browse arguments from the two filter flags. With both off, VT_EMPTY
		/// and access 0 add no restriction. A null result list becomes an empty array, so callers
		/// can iterate and use Length without null checks.
		/// </summary>
		private string[] Browse(OPCBROWSETYPE opcbrowsetype)
		{
			System.Collections.ArrayList tempList = null;
			if(!_bFilterAccessRight && !_bFilterDataType)
			{
				_opcServer.Browse(opcbrowsetype, "",
									VarEnum.VT_EMPTY,
									0,
									out tempList);
			}
			else if(!_bFilterAccessRight && _bFilterDataType)
			{
				_opcServer.Browse(opcbrowsetype, "",
									_filterDataType,
									0,
									out tempList);
			}
			else if(_bFilterAccessRight && !_bFilterDataType)
			{
				//Die Unterscheidung zwischen EVBEVIO_VT_EMPTY und VT_EMPTY ist deshalb wichtig, da VarEnum.VT_EMPTY = 0
				_opcServer.Browse(opcbrowsetype, "",
									_filterDataType,
									ConvertAccessRight(_filterAccessRight),
									out tempList);
			}
			else if(_bFilterAccessRight && _bFilterDataType)
			{
				_opcServer.Browse(opcbrowsetype, "",
									_filterDataType,
									ConvertAccessRight(_filterAccessRight),
									out tempList);
			}
			if(tempList != null)
			{
				return (string[])tempList.ToArray(typeof(string));
			}
			else
			{
				return new string[0];
			}
		}

		/// <summary>
		/// Maps only the exact flag combinations listed. Any other combination falls to ReadWrite.
		/// </summary>
		private AccessRights ConvertAccessRight(OPCACCESSRIGHTS opcAccessRight)
		{
			switch(opcAccessRight)
			{
				case OPCACCESSRIGHTS.OPC_READABLE:
					return AccessRights.Read;
				case OPCACCESSRIGHTS.OPC_WRITEABLE:
					return AccessRights.Write;
				case OPCACCESSRIGHTS.OPC_READABLE | OPCACCESSRIGHTS.OPC_WRITEABLE:
					return AccessRights.ReadWrite;
				case OPCACCESSRIGHTS.OPC_WRITEABLE | OPCACCESSRIGHTS.OPC_READ_ONCE:
					return AccessRights.WriteReadOnce;
				default:
					return AccessRights.ReadWrite;
			}
		}

		/// <summary>
		/// Converts the configured access filter into OPC flags for the browse call. Unknown values
		/// give readable | writeable.
		/// </summary>
		private OPCACCESSRIGHTS ConvertAccessRight(AccessRights accessRight)
		{
			switch(accessRight)
			{
				case AccessRights.Read:
					return OPCACCESSRIGHTS.OPC_READABLE;
				case AccessRights.Write:
					return OPCACCESSRIGHTS.OPC_WRITEABLE;
				case AccessRights.ReadWrite:
					return OPCACCESSRIGHTS.OPC_READABLE | OPCACCESSRIGHTS.OPC_WRITEABLE;
				case AccessRights.WriteReadOnce:
					return OPCACCESSRIGHTS.OPC_WRITEABLE | OPCACCESSRIGHTS.OPC_READ_ONCE;
				default:
					return OPCACCESSRIGHTS.OPC_READABLE | OPCACCESSRIGHTS.OPC_WRITEABLE;
			}
		}

        /// <summary>
        /// Errors are collected in the base class's list and announced through OnErrorsChanged
        /// instead of being thrown, so browsing carries on.
        /// </summary>
        private void OnErrorOccured(string sMessage)
        {
            ErrorEntry errorEntry = new ErrorEntry(sMessage);
            _errorEntries.Add(errorEntry);
            OnErrorsChanged();
        }

		/// <summary>
		/// Keeps the original failure as the inner exception beneath a fixed message.
		/// </summary>
		private class InitializeFailedException : Exception
		{
			public InitializeFailedException(Exception ex) : base("Browser konnte nicht korrekt initialisiert werden.", ex)
			{
			}
		}
	}
}
