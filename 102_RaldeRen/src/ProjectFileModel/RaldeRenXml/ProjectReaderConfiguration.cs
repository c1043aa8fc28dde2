/*
 * Reads the project's configuration section from a forward-only XmlReader into one ProjectSystem,
 * filling global, client and server-component settings from element attributes with fixed
 * defaults. ReadProjectConfig moves through the nodes and acts on the element names Global,
 * ClientConfig, Settings and ServerComponents. For a client project, ClientConfig hands the same
 * reader to ReadServerProject, which fills a server entry from that element's attributes. Element
 * order matters: the server list is only built when Global was read before ClientConfig, and a
 * later element replaces what an earlier one set in the same property.
 */
using System;

using System.Xml;



using RaldeRen.ProjectFileModel.Internals;



namespace RaldeRen.ProjectFileModel.RaldeRenXml

{

	static class ProjectReaderConfiguration

	{

		/// <summary>
		/// Reads one node per pass and tests it against each element name in turn. The loop ends at
		/// the Configuration end tag, or when NodeType is None, which is what the reader shows once
		/// the input is used up. Either way the ProjectSystem is returned as far as it was filled,
		/// and a section whose element never appeared keeps whatever the ProjectSystem constructor
		/// set.
		/// </summary>
		public static ProjectSystem ReadProjectConfig(XmlReader xmlReader, string projectName)

		{
		    var ps = new ProjectSystem();

            do

			{

				xmlReader.Read();



				if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "Global")

				{

					// Any exception from the Global attributes is swallowed. Because the object
					// initializer finishes before the assignment, GlobalConfig then keeps its
					// previous value rather than a half-filled object.
					try

					{

						GlobalConfig gc = new GlobalConfig();

						// Several XML names differ from the property names: RaldeRenVersion comes
						// from MelveLorVersion, and Licensee and LicenseKey from CN and CK. Trace
						// a value by its attribute string.
						ps.GlobalConfig = new GlobalConfig

						{

							Lcid = XmlHelper.ReadIntAttribute(xmlReader, "LCID", 1031), // DE

							RaldeRenVersion = XmlHelper.ReadStringAttribute(xmlReader, "MelveLorVersion", "7.0"), // RaldeRen version

							DBVersion = XmlHelper.ReadStringAttribute(xmlReader, "DBVersion", "7.0.0.0"), // File version



							UIType = XmlHelper.ReadStringAttribute(xmlReader, "UIType", "WPF"), // Default: WPF

							ProjectType = XmlHelper.ReadStringAttribute(xmlReader, "ProjectType", "Single"), // Default: Single

							DesignerType = XmlHelper.ReadStringAttribute(xmlReader, "DesignerType", "C#"), // Default: "C#"

							DesignerProject = XmlHelper.ReadStringAttribute(xmlReader, "DesignerProject", string.Empty), // Default: ""

							ProductType = XmlHelper.ReadStringAttribute(xmlReader, "ProductType", "SybeRen"), // Default SybeRen

							RuntimeType = XmlHelper.ReadStringAttribute(xmlReader, "RuntimeType", string.Empty), // Default: ""

							UserTemplate = XmlHelper.ReadStringAttribute(xmlReader, "UserTemplate", "Single"), // Default: Single

							ProjectTemplate = XmlHelper.ReadStringAttribute(xmlReader, "ProjectTemplate", "Client C# XML"), // Default: "Client C# XML"

							DateLastModified = XmlHelper.ReadStringAttribute(xmlReader, "DateLastModified", string.Empty),	// Default: ""

							DateCreated = XmlHelper.ReadStringAttribute(xmlReader, "DataCreated", ""),				// Default: ""

							ProjectVersion = XmlHelper.ReadStringAttribute(xmlReader, "ProjectVersion", string.Empty),		// Default; ""

							Customer =  XmlHelper.ReadStringAttribute(xmlReader, "Customer", string.Empty),					// Default: "",

							Developer = XmlHelper.ReadStringAttribute(xmlReader, "Developer", string.Empty),					// Default: "",

							Comment = XmlHelper.ReadStringAttribute(xmlReader, "Comment", string.Empty),						// Default: "",

							
							Licensee = XmlHelper.ReadStringAttribute(xmlReader, "CN", string.Empty),				// Default: "",

							LicenseKey = XmlHelper.ReadStringAttribute(xmlReader, "CK", string.Empty),				// Default: "",

                        };

					}

					catch (Exception)

					{

					}



				}



				if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "ClientConfig")

				{

					ClientConfig client = new ClientConfig();
					// ServerStartDelay is copied from a default-constructed ClientConfig, and
					// DefaultServerName and MultipleServerEnabled are fixed, so none of these
					// three comes from the XML. Nothing in this branch catches exceptions, so a
					// failing attribute read leaves the method.
					ps.ClientConfig = new ClientConfig
					{

						CurrentLcid = XmlHelper.ReadIntAttribute(xmlReader, "CurrentLCID", 1031), // DE

						EventViewDisabled = XmlHelper.ReadBoolAttribute(xmlReader, "EventViewDisabled", false), // Default: 0 = false

						EventViewFlags = XmlHelper.ReadUlongAttributs(xmlReader, "EventView", 0x80df), // Default: 0x80df

						EventLogFlags = XmlHelper.ReadUlongAttributs(xmlReader, "EventLog", 0xffff), // Default: 0xffff

						EventViewPosition = XmlHelper.ReadEnumAttribute(xmlReader, "EventViewPosition", EventViewPosition.CenterVCenter), // Default: CenterVCenter

						EventViewTopmost = XmlHelper.ReadBoolAttribute(xmlReader, "EventViewTopmost", true), // Default: 1 = EventView Form_Topmost

						EventLogMaxSize = XmlHelper.ReadIntAttribute(xmlReader, "EventLogMaxSize", 256 * 1024), // Default: 256 kb

						EventLogPath = XmlHelper.ReadStringAttribute(xmlReader, "EventLogFile", string.Empty), // Default: ""

						EventLogClearOnStartup = XmlHelper.ReadBoolAttribute(xmlReader, "EventLogClear", true), // Default: 1 = LogClear on StartUp



						EatsF1 = XmlHelper.ReadBoolAttribute(xmlReader, "EatsF1", false),

						EatsF10 = XmlHelper.ReadBoolAttribute(xmlReader, "EatsF10", false),

						DeferredActivationEnabled = XmlHelper.ReadBoolAttribute(xmlReader, "IsDeferredActivationEnabled", false),

						SingleInstanceApplication = XmlHelper.ReadBoolAttribute(xmlReader, "SingleInstanceApplication", false),

						KeepViewsLoaded = XmlHelper.ReadBoolAttribute(xmlReader, "KeepViewsLoaded", false),

						SwitchMarkupXmlLanguage = XmlHelper.ReadBoolAttribute(xmlReader, "SwitchMarkupXmlLanguage", true),

						UnitConversionInTexts =  XmlHelper.ReadBoolAttribute(xmlReader, "UnitConversionInTexts", false),



						// SybeRen Settings,

						SybeRenDefaultBorderStyle = XmlHelper.ReadBoolAttribute(xmlReader, "SybeRenDefaultBorderStyle", false),

						OptimizedItemActivation = XmlHelper.ReadBoolAttribute(xmlReader, "OptimizedItemActivation", false),

						PropertyBindingEvaluatesQuality =  XmlHelper.ReadBoolAttribute(xmlReader, "PropertyBindingEvaluatesOPCQuality", false),



						DebugLevel = XmlHelper.ReadIntAttribute(xmlReader, "DebugLevel", 0),

						BlinkCycle = TimeSpan.FromMilliseconds(XmlHelper.ReadIntAttribute(xmlReader, "BlinkCycle", 300)),

						TopAlarmToggleNormal = XmlHelper.ReadBoolAttribute(xmlReader, "TopAlarmToggleNormal", false),

						ToggleAlarmLineCycle = TimeSpan.FromSeconds(XmlHelper.ReadIntAttribute(xmlReader, "ToggleAlarmLineCycle", 3)),



						ClientAccessMode = XmlHelper.ReadEnumAttribute(xmlReader, "ClientType", ClientAccessMode.Full),

						DefaultServerName = ClientConfig.DEFAULT_SERVER_NAME,

						MultipleServerEnabled = false,

						ServerStartDelay = client.ServerStartDelay,

					};

					string strRedundantServerMachineName = XmlHelper.ReadStringAttribute(xmlReader, "SlaveComputerName", string.Empty);



					// Runs only when a Global element with ProjectType Client was read earlier in
					// the document. If Global comes later, or ProjectType keeps its default
					// Single, the client gets no server entries.
					if (ps.GlobalConfig != null && ps.GlobalConfig.ProjectType == "Client")

					{

						ps.ClientConfig.MultipleServerSystemConfigs.Add(new MultipleServerSystemConfig { DefaultServerName = ClientConfig.DEFAULT_SERVER_NAME, SystemName = "UserManagerServer" });

						//Add Default Server



						

						//add servers

						if (string.IsNullOrEmpty(strRedundantServerMachineName))

						{

							// With no SlaveComputerName the client gets one plain server.
							// Otherwise ReadServerProject fills a RedundancyServerProjectConfig
							// like a plain one, and the slave fields are set after it.
							ServerProjectConfig serverProject = new ServerProjectConfig();

							ReadServerProject(xmlReader, serverProject);

							ps.ClientConfig.ServerProjectConfigs.Add(serverProject);

						}

						else

						{

							RedundancyServerProjectConfig defaultRedundancyServer = new RedundancyServerProjectConfig();

							RedundancyServerProjectConfig redundancyServerProject = new RedundancyServerProjectConfig();

							ReadServerProject(xmlReader, redundancyServerProject);

							redundancyServerProject.SlaveServerMachine = strRedundantServerMachineName;

							// SlaveServerPort is only assigned when its value differs from 4001.
							// An absent attribute and an explicit 4001 both keep the constructor
							// default, while SlaveServerPort="4005" sets 4005.
							if (XmlHelper.ReadIntAttribute(xmlReader, "SlaveServerPort", 4001) != 4001) //seems to be 4001, if not used

								redundancyServerProject.SlaveServerPort = XmlHelper.ReadIntAttribute(xmlReader, "SlaveServerPort", 4001);

							redundancyServerProject.ConnectSlaveAtStartUp = XmlHelper.ReadBoolAttribute(xmlReader, "ConnectSlaveAtStartUp", false);

							// Both delays are copied from a fresh RedundancyServerProjectConfig,
							// so they always carry the class defaults and are never read from the
							// element.
							redundancyServerProject.RedundancyVariableInitializationDelay = defaultRedundancyServer.RedundancyVariableInitializationDelay;

							redundancyServerProject.SlaveConnectDelay = defaultRedundancyServer.SlaveConnectDelay;

							ps.ClientConfig.ServerProjectConfigs.Add(redundancyServerProject);

						}

					}

				}

				if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "Settings")

				{

					try

					{

						// Replaces ps.ClientConfig with a new object, so nothing an earlier
						// ClientConfig element set is kept, including its server lists. Only these
						// six values come from the XML, and the defaults here differ: BlinkCycle
						// is 500 ms instead of 300 ms, and ToggleAlarmLineCycle is 2 s instead of
						// 3 s.
						ps.ClientConfig = new ClientConfig

						{

							SybeRenDefaultBorderStyle = XmlHelper.ReadBoolAttribute(xmlReader, "SybeRenDefaultBorderStyle", false),

							OptimizedItemActivation = XmlHelper.ReadBoolAttribute(xmlReader, "OptimizedItemActivation", false),

							PropertyBindingEvaluatesQuality = XmlHelper.ReadBoolAttribute(xmlReader, "PropertyBindingEvaluatesOPCQuality", false),



							BlinkCycle = TimeSpan.FromMilliseconds(XmlHelper.ReadIntAttribute(xmlReader, "BlinkCycle", 500)),

							TopAlarmToggleNormal = XmlHelper.ReadBoolAttribute(xmlReader, "TopAlarmToggleNormal", false),

							ToggleAlarmLineCycle = TimeSpan.FromSeconds(XmlHelper.ReadIntAttribute(xmlReader, "ToggleAlarmLineCycle", 2))

						};

					}

					catch (Exception)

					{

					}

				}



				if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "ServerComponents" && xmlReader.HasAttributes)

				{

					// Each fixed name is looked up as an attribute of the same name and defaults
					// to active, so a missing Alarm attribute still yields an active Alarm
					// component. Attributes with other names are ignored.
					string[] arrServerComponents = new string[] { "Kernel", "Language", "Alarm", "Recipe", "UserManager", "Logbook", "Trend" };

					ps.ServerConfig = new ServerConfig();

					foreach (string name in arrServerComponents)

					{

						ps.ServerConfig.ServerComponents.Add(new ServerComponent() {Name = name, Active = XmlHelper.ReadBoolAttribute(xmlReader, name, true)});

					}

				}



				if (xmlReader.NodeType == XmlNodeType.EndElement && xmlReader.Name == "Configuration")

				{

					break;

				}

			} while (xmlReader.NodeType != XmlNodeType.None);

			return ps;

		}



        /// <summary>
        /// Fills the caller's object in place, whether plain or redundancy, from the current
        /// element's attributes. Name is always DEFAULT_SERVER_NAME, and the last four fields are
        /// copied from a default instance rather than read. An exception is swallowed, so the
        /// fields set before the failing read keep their new values.
        /// </summary>
        private static void ReadServerProject(XmlReader xmlReader, ServerProjectConfig serverConfig)

        {

	        var serverDefConfig = new ServerProjectConfig();



	        try


	        {

				serverConfig.Name = ClientConfig.DEFAULT_SERVER_NAME;

				serverConfig.ConnectionAttempts = XmlHelper.ReadIntAttribute(xmlReader, "ConnectionAttempts", 1);

				serverConfig.ConnectionTimeout = XmlHelper.ReadTimeSpanAttribute(xmlReader, "ConnectionTimeout", TimeSpan.FromMilliseconds(60000)); // 60000

				serverConfig.Timeout = XmlHelper.ReadTimeSpanAttribute(xmlReader, "RPCTimeOut", TimeSpan.FromSeconds(20)); // 20000

				serverConfig.ServerProjectName = XmlHelper.ReadStringAttribute(xmlReader, "ServerProject", string.Empty); // "Computer Server" "Redundancy Server"'

				serverConfig.ServerMachine = XmlHelper.ReadStringAttribute(xmlReader, "ServerComputerName", string.Empty);

				// Same rule as SlaveServerPort: an absent attribute or "4001" keeps the default,
				// and any other value replaces it.
				if (XmlHelper.ReadIntAttribute(xmlReader, "ServerPort", 4001) != 4001) //seems to be 4001, if not used

					serverConfig.ServerPort = XmlHelper.ReadIntAttribute(xmlReader, "ServerPort", 4001);

				serverConfig.MaxReconnect = XmlHelper.ReadIntAttribute(xmlReader, "MaxReconnect", -1);

				serverConfig.Enabled = serverDefConfig.Enabled; //this attribute does not exist

				serverConfig.WaitRunningOnStartUp = serverDefConfig.WaitRunningOnStartUp; //this attribute does not exist

				serverConfig.ServerProjectVersion = serverDefConfig.ServerProjectVersion; //Setting Default-Value

				serverConfig.ReconnectDelay = serverDefConfig.ReconnectDelay; //set Default ReconnectDelay



	        }

			catch (Exception)

			{

			}

        }

	}

}
