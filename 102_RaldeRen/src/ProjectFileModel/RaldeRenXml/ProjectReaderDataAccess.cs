/*
 * Reads an ItemSystem branch of the project XML into a VariableSystem: external channels with
 * their items and configuration, one internal channel, variable groups, unit classes, structure
 * definitions and multiplexers. ReadProjectBranch hands the shared forward-only reader to a
 * section reader whenever the current node's name matches. Each section reader then consumes its
 * subtree by comparing XmlReader.Depth with the depth it started at. Where each one leaves the
 * cursor matters, because the caller continues from that node: some stop on their own end tag,
 * others one node past it. Type strings of items and structure members are decoded by
 * StringToType.
 */
using System;
using System.Xml;
using RaldeRen.ProjectFileModel.Internals;


namespace RaldeRen.ProjectFileModel.RaldeRenXml
{
	internal class ProjectReaderDataAccess : IProjectReader
	{
	    public string RootElementName => "ItemSystem";

	    /// <summary>
	    /// Remembers the depth of the element the reader is on and returns at the end tag of that
	    /// same depth. If the input ends first, the result is null rather than a partial
	    /// VariableSystem. Names are matched on whatever node the section readers leave the cursor
	    /// on.
	    /// </summary>
	    public SystemBase ReadProjectBranch(XmlReader reader)
	    {
	        var variableSystem = new VariableSystem();
	        var depth = reader.Depth;

	        while (reader.Read())
	        {
	            if (reader.NodeType == XmlNodeType.EndElement)
	            {
	                if (reader.Depth == depth)
	                {
	                    return variableSystem;
	                }
	            }

	            switch (reader.Name)
	            {
	                case "Extern":
	                    ReadChannels(reader, variableSystem.Channels);
	                    break;
	                case "Intern":
	                    ReadInternalItems(reader, variableSystem.Channels);
	                    break;
	                case "Groups":
	                    ReadGroups(reader, variableSystem.VariableGroups);
	                    break;
	                case "UnitClasses":
	                    ReadUnitClasses(reader, variableSystem.UnitClasses);
	                    break;
	                case "Structures":
	                    ReadStructures(reader, variableSystem.StructureDefinitions);
	                    break;
	                case "Multiplexers":
	                    ReadMultiplexers(reader, variableSystem.Multiplexers);
	                    break;
	            }
	        }
	        return null;
	    }

	    /// <summary>
	    /// Unknown or missing strings fall back to Opc, the same as the attribute default. The
	    /// Intern type is never produced here, only by ReadInternalItems.
	    /// </summary>
	    static ChannelType GetChannelType(string typeString)
		{
			switch (typeString)
			{
				case "Driver":
					return ChannelType.RaldeRenDriver;
				case "OPC":
					return ChannelType.Opc;
				case "OPCUA":
					return ChannelType.OpcUA;
			}
			return ChannelType.Opc;
		}

		/// <summary>
		/// Adds at most one type-specific config, read from the same element's attributes. A
		/// RaldeRenDriver channel gets none here; its config comes from a Configuration child
		/// through ReadOPCConfig. Returns null if any attribute read throws.
		/// </summary>
		internal static Channel ReadDataChannelAttributes(XmlReader reader)
		{
			try
			{
				var c = new Channel
				{
					Name = XmlHelper.ReadStringAttribute(reader, "Name", ""),
					DeviceId = XmlHelper.ReadStringAttribute(reader, "ProgID", ""), //for RaldeRenDriver the DeviceId is the symolic name in the ProjectDirectory
					ChannelType = GetChannelType(XmlHelper.ReadStringAttribute(reader, "Type", "OPC")),
					DeviceUrl = XmlHelper.ReadStringAttribute(reader, "ComputerName", ""),
					Description = XmlHelper.ReadStringAttribute(reader, "Description", ""),
					Enabled = XmlHelper.ReadBoolAttribute(reader, "On", true),
				};

				switch (c.ChannelType)
				{
					case ChannelType.Opc:
						c.ChannelConfigs.Add(new OPCChannelConfig
						{
							ManageOpcConfig = XmlHelper.ReadBoolAttribute(reader, "ManageOPCconfig", true),
						});
						break;
					case ChannelType.OpcUA:
						c.ChannelConfigs.Add(new OPCUAChannelConfig
						{
							Encryption = XmlHelper.ReadEnumAttribute(reader, "Encryption", ProjectFileModel.Encryption.All),
							SecurityAndEncryptionOption = XmlHelper.ReadEnumAttribute(reader, "SecurityAndEncryptionOptions", OpcUASecurityEncryptionOption.LowLevel),
							SampleInactiveOPCItems = XmlHelper.ReadBoolAttribute(reader, "SampleInactiveItems", false),
							Security = XmlHelper.ReadEnumAttribute(reader, "Security", MessageSecurityMode.SignAndEncrypt),
							ServerCertificate = XmlHelper.ReadStringAttribute(reader, "ServerCertificate", ""),
						});
						break;
					case ChannelType.RaldeRenDriver:
						break;
				}

				return c;
			}
			catch (Exception)
			{
				return null;
			}
		}

        /// <summary>
        /// ReadInnerXml returns the child markup as one string and moves the reader past the
        /// element's end tag. That is why callers check afterwards whether they already sit on the
        /// next sibling. An element with no content adds nothing.
        /// </summary>
        internal static void ReadOPCConfig(XmlReader reader, Channel channel)
		{
			string strConfig = reader.ReadInnerXml();
			if (!string.IsNullOrEmpty(strConfig))
			{
				channel.ChannelConfigs.Add(new RaldeRenDriverChannelConfig {Configuration = strConfig});
			}
		}

		/// <summary>
		/// Expects the reader on Intern, whose first child must be Items. For any other child, the
		/// reader skips forward until it is back at Intern's depth. Otherwise every item goes into
		/// a single channel named Internal, which is added to the collection before its items are
		/// read. The reader ends one node past the Items end tag.
		/// </summary>
		public static void ReadInternalItems(XmlReader reader, ChannelCollection channels)
		{
			// Check for empty element
			if (reader.IsEmptyElement && !reader.HasAttributes)
				return;

			int startDepth = reader.Depth;

			if (!reader.Read())
				return;
			if (reader.Name != "Items")
			{
				if (reader.NodeType == XmlNodeType.EndElement)
					return;
				// The empty body is intended: the condition alone advances the reader until it
				// rises back to Intern's depth.
				do
				{
				} while (reader.Depth > startDepth && reader.Read());
				return;
			}

			// Check for empty Internal Items collection.
			if (reader.IsEmptyElement && !reader.HasAttributes)
			{
				reader.Read(); // move the cursor ahead from the empty collection's element
				return;
			}

			var channel = new Channel() { Name = "Internal", ChannelType = ChannelType.Intern };
			channels.Add(channel);

			// From here startDepth is the Items depth, so the loop ends on the Items end tag.
			startDepth = reader.Depth;
			while (reader.Read())
			{
				if (reader.NodeType == XmlNodeType.EndElement)
				{
					if (reader.Depth == startDepth)
					{
						reader.Read();
						return;
					}
				}
				channel.Variables.Add(ReadItemAttributes(reader));
			}
		}

		/// <summary>
		/// Expects the reader on Extern, whose first child holds the channel elements. A channel's
		/// Configuration and Items children may come in either order. Both helpers leave the reader
		/// beyond their element, so each case checks the node it lands on for the other one, and
		/// sets ret once the depth falls back to the channel's own. Always returns true.
		/// </summary>
		internal static bool ReadChannels(XmlReader reader, ChannelCollection channels)
		{
			//Check for "Ext" empty element
			if (reader.IsEmptyElement && !reader.HasAttributes)
				return true;

			var depth1 = reader.Depth;

			reader.Read();

			//Check for Channel collection of zero items
			if (reader.IsEmptyElement && !reader.HasAttributes)
			{
				reader.Read(); // move head past the empty collection's element
				return true;
			}

			var depth2 = reader.Depth;
			// depth2 is the channel collection's depth, so each pass handles one channel element
			// and the loop stops at the collection's end tag.
			while (reader.Read() && reader.NodeType != XmlNodeType.EndElement && reader.Depth > depth2)
			{
				Channel channel = ReadDataChannelAttributes(reader);
				channels.Add(channel);

				var depth3 = reader.Depth;
				bool ret = false;
				while (!ret && reader.Read() && reader.Depth > depth3)
				{
					switch (reader.Name)
					{
						case "Configuration":
							ReadOPCConfig(reader, channel);
							if (reader.NodeType == XmlNodeType.Element && reader.Name == "Items")
								ReadExternalItems(reader, channel);
							if (reader.Depth <= depth3)
								ret = true; // this was a closing grid tag.
							continue;
						case "Items":
							ReadExternalItems(reader, channel);
							if (reader.Depth <= depth3)
								ret = true; // this was a closing grid tag.
							if (reader.NodeType == XmlNodeType.Element && reader.Name == "Configuration")
								ReadOPCConfig(reader, channel);
							if (reader.Depth <= depth3)
								ret = true; // this was a closing channel tag.
							continue;
					}
				}
			}
			while (reader.Depth > depth1 && reader.Read()) ; //allign the reader are the end of channels segment
			return true;
		}

		/// <summary>
		/// Expects the reader on Items. Each node before the end tag at that depth becomes a
		/// Variable. The final Read leaves the reader on the node after the end tag, such as a
		/// Configuration sibling that ReadChannels then checks for.
		/// </summary>
		internal static void ReadExternalItems(XmlReader reader, Channel channel)
		{
			// Check for empty element
			if (reader.IsEmptyElement && !reader.HasAttributes)
				return;

			int iDepth = reader.Depth;

			// Check for item collection of zero items
			if (reader.NodeType == XmlNodeType.EndElement)
				return; // Cursor should be at start of item data

			iDepth = reader.Depth;
		    while (reader.Read())
		    {
		        if (reader.NodeType == XmlNodeType.EndElement && reader.Depth == iDepth)
		        {
		            reader.Read();
		            return;
		        }
		        channel.Variables.Add(ReadItemAttributes(reader));
		    }
		}

		/// <summary>
		/// Decodes COM VARTYPE-style names by single characters at fixed positions rather than
		/// whole-string matches. For example, "VT_UI2" gives UInt16 from index 5, "VT_I4" gives
		/// Int32 from index 4, "VT_BOOL" and "VT_BSTR" give Boolean and String from index 4, and
		/// "VT_USERDEFINED" gives Struct from the E at index 5. Apart from these, only the exact
		/// string Struct is accepted; null, empty or anything else gives None.
		/// </summary>
		internal static VariableDataType StringToType(string strType)
		{
			try
			{
				if (strType == null)
					return VariableDataType.None;
				int l = strType.Length;
				if (l <= 0)
					return VariableDataType.None;
				if (strType.StartsWith("VT_"))
				{
					// A bare "VT_" has no index 3, so this lookup throws and the catch returns
					// None. The length checks below guard the later indexes.
					switch (strType[3])
					{
						case 'U':
							if (l < 6)
								return VariableDataType.None;
							switch (strType[5])
							{
								case '1':
									return VariableDataType.Byte;
								case '2':
									return VariableDataType.UInt16;
								case '4':
									return VariableDataType.UInt32;
							}
							if (strType[5] == 'E')
								return VariableDataType.Struct;

							break;
						case 'I':
							if (l < 5)
								return VariableDataType.None;
							switch (strType[4])
							{
								case '1':
									return VariableDataType.SByte;
								case '2':
									return VariableDataType.Int16;
								case '4':
									return VariableDataType.Int32;
							}
							break;
						case 'R':
							if (l < 5)
								return VariableDataType.None;
							switch (strType[4])
							{
								case '4':
									return VariableDataType.Single;
								case '8':
									return VariableDataType.Double;
							}
							break;
						case 'B':
							if (l < 5)
								return VariableDataType.None;
							switch (strType[4])
							{
								case 'I':
								case 'O':
									return VariableDataType.Boolean;
							}
							if (strType[4] == 'S')
								return VariableDataType.String;

							break;
						case 'D':
							if (l < 5)
								return VariableDataType.None;
							if (strType[4] == 'A')
								return VariableDataType.DateTime;
							break;
					}
					return VariableDataType.None;
				}
				if (strType == "Struct")
					return VariableDataType.Struct;
				return VariableDataType.None;
			}
			catch (Exception)
			{
				return VariableDataType.None;
			}
		}

		/// <summary>
		/// The default "R/W" yields Read and Write. The exact value "1xR" gives ReadOnce plus
		/// Write. Any other value grants Read if it contains an uppercase R and Write if it
		/// contains an uppercase W, so "R" is read-only and an empty string gives None.
		/// </summary>
		static AccessRight ReadAccessRights(XmlReader reader)
		{
			string str = XmlHelper.ReadStringAttribute(reader, "Acc", "R/W");
			var accessRight = AccessRight.None;
			if (!string.IsNullOrEmpty(str))
			{
				if (str == "1xR")
				{
					accessRight = AccessRight.ReadOnce;
					accessRight |= AccessRight.Write;
				}
				else
				{
					if (str.IndexOf('R') > -1)
						accessRight |= AccessRight.Read;

					if (str.IndexOf('W') > -1)
						accessRight |= AccessRight.Write;
				}
			}
			return accessRight;
		}

        /// <summary>
        /// Name, UnitDisp and UnitProc use GetAttribute directly, so they are null when absent; the
        /// other fields fall back to defaults. A missing Type reads as "VT_I2", which StringToType
        /// turns into Int16.
        /// </summary>
        internal static Variable ReadItemAttributes(XmlReader reader)
		{
			var v = new Variable
			{
				Name = reader.GetAttribute("Name"),
				PLCAddress = XmlHelper.ReadStringAttribute(reader, "ID", ""),
				AccessPath = XmlHelper.ReadStringAttribute(reader, "Path", ""),
				VariableStructureName = XmlHelper.ReadStringAttribute(reader, "Struct", ""),
				DataType = StringToType(XmlHelper.ReadStringAttribute(reader, "Type", "VT_I2")),
				StringLength = XmlHelper.ReadIntAttribute(reader, "Len", -1),
				Enabled = XmlHelper.ReadBoolAttribute(reader, "On", true),
				UnitClassDisplayName = reader.GetAttribute("UnitDisp"),
				UnitClassProcessName = reader.GetAttribute("UnitProc"),
				MaximumValue = XmlHelper.ReadStringAttribute(reader, "Max", "0"),
				MinimumValue = XmlHelper.ReadStringAttribute(reader, "Min", "0"),
				AccessRight = ReadAccessRights(reader),
				GroupName = XmlHelper.ReadStringAttribute(reader, "Group", "Standard"),
			};

			var counter = XmlHelper.ReadIntAttribute(reader, "Cnt", 0);
			var defmode = XmlHelper.ReadIntAttribute(reader, "DefMode", 0);
			var options = XmlHelper.ReadIntAttribute(reader, "Options", 0);
			ReadDefaultValue(reader, v);
			return v;
		}

		/// <summary>
		/// Every node below Groups becomes a VariableGroup. The loop stops on the first node that
		/// is not deeper, normally the Groups end tag, and leaves the reader there.
		/// </summary>
		public static void ReadGroups(XmlReader reader, VariableGroupCollection variableGroups)
		{
			// Check for empty element
			if (reader.IsEmptyElement && !reader.HasAttributes)
				return;

			int origDepth = reader.Depth;
			while (reader.Read() && reader.Depth > origDepth)
			{
				variableGroups.Add(new VariableGroup
				{
					Name = XmlHelper.ReadStringAttribute(reader, "Name", "Standard"),
					ActivationMode = XmlHelper.ReadEnumAttribute(reader, "ActivationMode", VariableGroupActivationMode.Automatic),
					ControlVariableFullName = XmlHelper.ReadStringAttribute(reader, "Activation", ""),
					AsyncRead = XmlHelper.ReadBoolAttribute(reader, "AsyncRead", true), // Default: true
					AsyncWrite = XmlHelper.ReadBoolAttribute(reader, "AsyncWrite",false),
					PercentDeadband = XmlHelper.ReadDoubleAttribute(reader, "PercentDeadband",0.0),
					TimeBias = XmlHelper.ReadIntAttribute(reader, "TimeBias",0),
					UpdateRate = XmlHelper.ReadIntAttribute(reader, "UpdateRate",250),
					Enabled = XmlHelper.ReadBoolAttribute(reader, "On", true),
					Comment = XmlHelper.ReadStringAttribute(reader, "Cmt",""),
				});
				}
			}

        /// <summary>
        /// Process children yield unit classes switched by a variable, and Display children yield
        /// classes switched by language; other names are passed over. On an exception it returns
        /// false, and classes added before it stay in the collection.
        /// </summary>
        public static bool ReadUnitClasses(XmlReader reader, UnitClassCollection unitClasses)
        {
            try
            {
                if (reader.IsEmptyElement && !reader.HasAttributes)
                    return true;

                var originalDepth = reader.Depth;
                while (reader.Read() && reader.Depth > originalDepth)
                {
                    switch (reader.Name)
                    {
                    	case "Process":
                            ReadSpecificUnitClasses(reader, UnitSwitchType.Variable, unitClasses);
                            break;
                    	case "Display":
                            ReadSpecificUnitClasses(reader, UnitSwitchType.Language, unitClasses);
                            break;
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

		static void ReadSpecificUnitClasses(XmlReader reader, UnitSwitchType unitSwitchType, UnitClassCollection unitClasses)
		{
			// Check for empty element
			if (reader.IsEmptyElement && !reader.HasAttributes)
				return;

			int origDepth = reader.Depth;
			while (reader.Read() && reader.Depth > origDepth && reader.NodeType != XmlNodeType.EndElement)
			{
				unitClasses.Add(ReadUnitClass(reader, unitSwitchType));
			}
		}

		/// <summary>
		/// Each child of the class element is a row container, and each element inside a container
		/// becomes one Unit. Missing attributes give SwitchID -1, DecPoint 0, x1 and y1 0.0, and x2
		/// and y2 1.0. A class written as an empty element has no units.
		/// </summary>
		internal static UnitClass ReadUnitClass(XmlReader reader, UnitSwitchType unitSwitchType)
		{
			var newUnitClass = new UnitClass
			{
				Name = reader.GetAttribute("Name"),
				SwitchType = unitSwitchType,
				Switch = XmlHelper.ReadStringAttribute(reader, "Switch", unitSwitchType == UnitSwitchType.Language ? "1031" : "0") // Default: Variable - CurrentValue "0", Language - CurrentLanguage "1031" (German)
			};


			//Check for Grid empty element
			if (reader.IsEmptyElement)
				return newUnitClass;

			int origDepth = reader.Depth;
			while (reader.Read() && reader.Depth > origDepth && reader.NodeType != XmlNodeType.EndElement)
			{
				// Check for element in Grid
				if (reader.IsEmptyElement && !reader.HasAttributes)
					continue;

				// Loop through column items
				int newDepth = reader.Depth;
				while (reader.Read() && reader.Depth > newDepth && reader.NodeType != XmlNodeType.EndElement)
				{
					//Add the new row to the new Grid
					newUnitClass.Units.Add(new Unit
					{
						SwitchId = XmlHelper.ReadIntAttribute(reader, "SwitchID", -1),
						DecimalPoint = XmlHelper.ReadIntAttribute(reader, "DecPoint", 0),
						UnitText = XmlHelper.ReadStringAttribute(reader, "UnitText", ""),
						X1 = XmlHelper.ReadDoubleAttribute(reader, "x1", 0.0),
						Y1 = XmlHelper.ReadDoubleAttribute(reader, "y1", 0.0),
						X2 = XmlHelper.ReadDoubleAttribute(reader, "x2", 1.0),
						Y2 = XmlHelper.ReadDoubleAttribute(reader, "y2", 1.0),
					});
				}
			}
			return newUnitClass;
		}

		/// <summary>
		/// A null reader or an empty Structures element counts as success with nothing read. Empty
		/// structure elements are skipped without creating a Structure.
		/// </summary>
		public static bool ReadStructures(XmlReader reader, StructureCollection structureDefinitions)
		{
			try
			{
				if (reader == null || reader.IsEmptyElement)
					return true;

				int origDepth = reader.Depth;
				while (reader.Read() && reader.Depth > origDepth)
				{
					if (reader.IsEmptyElement)
						continue;
					structureDefinitions.Add(ReadStructDef(reader));
				}
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// After reading the attributes, it steps into the first child and takes that child's depth
		/// as the limit, so members are the nodes nested inside this one wrapper element.
		/// </summary>
		public static Structure ReadStructDef(XmlReader reader)
		{
			var s = new Structure
			{
				Name = reader.GetAttribute("Name"),
				OrderByOffset = XmlHelper.ReadBoolAttribute(reader, "OrderByOffset", false)
			};
			reader.Read();
			int origDepth = reader.Depth;
			while (reader.Read() && reader.Depth > origDepth)
			{
				s.Members.Add(ReadStructMemberDef(reader));
			}

			return s;
		}

		/// <summary>
		/// OrderNum holds two values: the integer part is the order number and the first decimal
		/// digit is the bit number. So "12.5" gives OrderNumber 12 and BitNumber 5, and "3" gives 3
		/// and 0.
		/// </summary>
		static StructureMember ReadStructMemberDef(XmlReader reader)
		{
			var d = XmlHelper.ReadDoubleAttribute(reader, "OrderNum", 0.0);
			var newMember = new StructureMember
			{
				Name = reader.GetAttribute("Name"),
				VariableStructureName = XmlHelper.ReadStringAttribute(reader, "Struct", ""),
				DataType = StringToType(XmlHelper.ReadStringAttribute(reader, "Type", "VT_I2")),
				StringLength = XmlHelper.ReadIntAttribute(reader, "Len", -1),
				UnitClassDisplayName = reader.GetAttribute("UnitDisp"),
				UnitClassProcessName = reader.GetAttribute("UnitProc"),
				MaximumValue = XmlHelper.ReadStringAttribute(reader, "Max", "0"),
				MinimumValue = XmlHelper.ReadStringAttribute(reader, "Min", "0"),
				OrderNumber = (int)d,
				BitNumber = (int)(d % 1 * 10),
			};
			var counter = XmlHelper.ReadIntAttribute(reader, "Cnt", 0);
			var defmode = XmlHelper.ReadIntAttribute(reader, "DefMode", 0);
			var options = XmlHelper.ReadIntAttribute(reader, "Options", 0);
			return newMember;
		}

		/// <summary>
		/// Reads sibling Multiplexer elements and stops at the first end tag or other name, leaving
		/// the reader on that node.
		/// </summary>
		public static void ReadMultiplexers(XmlReader reader, MultiplexerCollection multiplexers)
		{
			while (reader.Read())
			{
				if (reader.NodeType == XmlNodeType.EndElement || reader.Name != "Multiplexer")
					break;

				ReadMultiplexer(reader, multiplexers);
			}
		}

		/// <summary>
		/// An element without attributes is ignored and not added. Each State's Value serves both
		/// as its name and, through Convert.ToInt32, as its number. A non-numeric Value throws a
		/// FormatException that nothing here catches.
		/// </summary>
		public static void ReadMultiplexer(XmlReader reader, MultiplexerCollection multiplexers)
		{
			if (!reader.HasAttributes)
			{
				return;
			}

			var mplx = new Multiplexer
			{
				Name = reader.GetAttribute("Name"),
				SwitchVariableFullName = XmlHelper.ReadStringAttribute(reader, "SwitchItem", string.Empty),
				DefaultStateName = XmlHelper.ReadStringAttribute(reader, "DefState", ""),
				Comment = XmlHelper.ReadStringAttribute(reader, "Cmt", "")
			};
			multiplexers.Add(mplx);

			if (!reader.IsEmptyElement)
			{
				while (reader.Read())
				{
					if (reader.NodeType == XmlNodeType.EndElement)
						break;

					switch (reader.Name)
					{
						case "States":
							// Stops on the first node not named State, such as the States end tag,
							// and the outer loop then reads past it.
							while (reader.Read() && reader.Name == "State")
							{
								mplx.States.Add(new MultiplexerState
								{
									Name = reader.GetAttribute("Value"),
									Value = Convert.ToInt32(reader.GetAttribute("Value"))
								});
							}
							break;
						case "Items":
							while (reader.Read() && reader.Name == "Item")
							{
								ReadMultiplexItem(reader, mplx.Items);
							}
							break;
					}
				}
			}

		}

		/// <summary>
		/// Skips forward to States and adds one state per State child. ReadEndElement then consumes
		/// the node that loop stopped on, and throws an XmlException if that node is not an end
		/// tag.
		/// </summary>
		public static void ReadMultiplexItem(XmlReader reader, MultiplexerItemCollection multiplexerItems)
		{
			if (!reader.HasAttributes)
			{
				return;
			}

			var item = new MultiplexerItem() { Name = reader.GetAttribute("Name") };
			multiplexerItems.Add(item);

			if (!reader.IsEmptyElement)
			{
				// Move to the state elements.
				while (reader.Read() && reader.Name != "States")
				{
				}

				while (reader.Read() && reader.Name == "State")
				{
					item.States.Add(new MultiplexerItemState
					{
						StateName = reader.GetAttribute("Value"),
						VariableFullName = reader.GetAttribute("Item")
					});
				}
				reader.ReadEndElement();
			}
		}

		/// <summary>
		/// The Def value is stored as its raw string, with no conversion to the variable's
		/// DataType.
		/// </summary>
		static void ReadDefaultValue(XmlReader reader, Variable variable)
		{
			// If attribute absent, it defaults to "0"
			variable.DefaultValue = XmlHelper.ReadStringAttribute(reader, "Def", "0");
		}
	}
}
