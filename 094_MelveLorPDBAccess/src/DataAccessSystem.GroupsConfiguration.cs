/*
 * Builds the column configuration for one data-access node type. A new ConfigurationDictionary,
 * tied to the shared _resTexts resource texts, is filled with two kinds of entry: invisible ones,
 * given a name and sometimes a text key, and visible ones, given a name, a FieldType and usually a
 * text key. A single switch on the node type chooses which entries are added, and each visible
 * entry is tuned through the object its add call returns. Paired types such as Group and Group2000
 * share a branch, and a few branches split again on the exact type. After many text-bearing
 * entries, the code fetches InvalidInputs, and for Variable fields an ItemSelectionDialogFilter,
 * keyed by the node type and the entry's ClipboardName. Each call returns a new dictionary.
 */
using System;
using System.Security;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using MelveLor.PDB.Collections;
using MelveLor.Development;

namespace MelveLor.PDB.Access
{
    internal partial class DataAccessSystem : SystemBase, ISystem
    {
        /// <summary>
        /// Node types that the switch does not list fall to default, and this method adds no
        /// entries for them. Within a branch, entries are added in a fixed sequence. The result
        /// depends only on nodeType and the fields _resTexts and _parentScriptEngine;
        /// _parentScriptEngine is read only in the UnitClassVD and Multiplexer paths.
        /// </summary>
        private ConfigurationDictionary GetGroupsConfiguration(NodeTypes nodeType)
        {
            // Passing _resTexts ties the dictionary to the same resource texts this method reads
            // directly for enumeration labels and clipboard names.
            ConfigurationDictionary configDict = new ConfigurationDictionary(_resTexts);
            // This variable is reassigned after each add whose entry needs tuning. Calls whose
            // result is discarded, such as the Enabled adds, leave it pointing at the previous
            // entry, so a property set after one of them would change the wrong entry.
            ConfigurationEntry entry; // backup for getting ConfigEntries

            // Each case starts from the empty dictionary built above, so only the entries added by
            // the matching branch end up in the result.
            switch (nodeType)
            {
                // Generic channel rows come first in three groups: eleven hidden bookkeeping
                // entries, then the entries added with a FieldType (several hidden again), then
                // hidden browser and driver entries.
                case NodeTypes.Channel:
                    // These bookkeeping entries carry no text key, unlike the hidden entries added
                    // later in this branch, which pass Channel.Parameter keys.
                    configDict.AddInvisibleConfigurationEntry("UniqueDataRow");
                    configDict.AddInvisibleConfigurationEntry("ID");
                    configDict.AddInvisibleConfigurationEntry("IsBrowsed");
                    configDict.AddInvisibleConfigurationEntry("BlobMode");
                    configDict.AddInvisibleConfigurationEntry("WriteSingleFieldElements");
                    configDict.AddInvisibleConfigurationEntry("CreateItems");
                    configDict.AddInvisibleConfigurationEntry("ProgID");
                    configDict.AddInvisibleConfigurationEntry("Security");
                    configDict.AddInvisibleConfigurationEntry("Encryption");
                    configDict.AddInvisibleConfigurationEntry("SecurityAndEncryptionOptions");
                    configDict.AddInvisibleConfigurationEntry("ServerCertificate");

                    // Name is frozen at column index 1 in every branch that adds it as a visible
                    // entry. Its InvalidInputs lookup reads the ClipboardName the entry holds
                    // after the add, so the lookup has to come after the add.
                    entry = configDict.AddVisibleConfigurationEntry("Name", FieldType.String, "Channel.Parameter.Name");
                    entry.FrozenColumnIndex = 1;
                    entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PDB, SystemTypes.DataAccess, nodeType, false, entry.ClipboardName);

                    // Type offers the values 0, 1, 2, 3, 7 and 5, added in that sequence; 4 and 6
                    // are not offered. Each label is read from ChannelTypes.Enum. followed by the
                    // number, so the value 7 gets the text under ChannelTypes.Enum.7. Locked is
                    // set only after all the values are in.
                    entry = configDict.AddVisibleConfigurationEntry("Type", FieldType.Enumeration, "Channel.Parameter.Type");
                    entry.EnumerationValues.Add(0, _resTexts.GetText("ChannelTypes.Enum." + 0.ToString()));
                    entry.EnumerationValues.Add(1, _resTexts.GetText("ChannelTypes.Enum." + 1.ToString()));
                    entry.EnumerationValues.Add(2, _resTexts.GetText("ChannelTypes.Enum." + 2.ToString()));
                    entry.EnumerationValues.Add(3, _resTexts.GetText("ChannelTypes.Enum." + 3.ToString()));
                    entry.EnumerationValues.Add(7, _resTexts.GetText("ChannelTypes.Enum." + 7.ToString()));
                    entry.EnumerationValues.Add(5, _resTexts.GetText("ChannelTypes.Enum." + 5.ToString()));
                    entry.Locked = true;

                    // OpcServerName is the only CollectedString field in this method. Its
                    // validation uses the Channel.Parameter.OPC_DRVName clipboard name.
                    entry = configDict.AddVisibleConfigurationEntry("OpcServerName", FieldType.CollectedString, "Channel.Parameter.OPC_DRVName");
                    entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PDB, SystemTypes.DataAccess, nodeType, false, entry.ClipboardName);
                    // ProgIDConfigTool is hidden, has no text key, and sits right after
                    // OpcServerName in the entry sequence.
                    configDict.AddInvisibleConfigurationEntry("ProgIDConfigTool");

                    entry = configDict.AddVisibleConfigurationEntry("ShortDescriptor", FieldType.String, "Channel.Parameter.Description");

                    // The separator is locked but stays visible, unlike the prefix and the access
                    // path below, which are both hidden and locked.
                    entry = configDict.AddVisibleConfigurationEntry("HierarchBrowseSeparator", FieldType.String, "Channel.Parameter.Separator");
                    entry.Locked = true;

                    // This entry is added with a FieldType and then hidden. A visible-add entry
                    // keeps its String type when not shown, which the invisible-add overload
                    // cannot give, because it takes no FieldType.
                    entry = configDict.AddVisibleConfigurationEntry("BrowserStructurePrefix", FieldType.String, "Channel.Parameter.BrowserStructurePrefix");
                    entry.Visible = false;
                    entry.Locked = true;

                    // DefaultAccesspath is validated, hidden and locked. The order of these three
                    // settings does not matter, because its InvalidInputs lookup reads only
                    // ClipboardName.
                    entry = configDict.AddVisibleConfigurationEntry("DefaultAccesspath", FieldType.String, "Channel.Parameter.DefaultAccesspath");
                    entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PDB, SystemTypes.DataAccess, nodeType, false, entry.ClipboardName);
                    entry.Visible = false;
                    entry.Locked = true;

                    // Comment gets a validation lookup. The Enabled flag after it gets none, and
                    // its entry is not kept.
                    entry = configDict.AddVisibleConfigurationEntry("Comment", FieldType.String, "Channel.Parameter.Comment");
                    entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PDB, SystemTypes.DataAccess, nodeType, false, entry.ClipboardName);
                    configDict.AddVisibleConfigurationEntry("Enabled", FieldType.Boolean, "Channel.Parameter.Enabled");

                    // IsVirtual and IsDefaultChannel are Boolean columns that start hidden, so
                    // they keep a type even though they are not shown.
                    entry = configDict.AddVisibleConfigurationEntry("IsVirtual", FieldType.Boolean, "Channel.Parameter.IsVirtual");
                    entry.Visible = false;
                    entry = configDict.AddVisibleConfigurationEntry("IsDefaultChannel", FieldType.Boolean, "Channel.Parameter.IsDefaultChannel");
                    entry.Visible = false;

                    // These hidden entries pass text keys. The driver settings are stored here
                    // under the name DriverConfiguration, while the specific channel kinds below
                    // use the name Configuration with the same Channel.Parameter.Configuration
                    // key.
                    configDict.AddInvisibleConfigurationEntry("Browser", "Channel.Parameter.Browser");
                    configDict.AddInvisibleConfigurationEntry("BrowserConfig", "Channel.Parameter.BrowserConfig");
                    configDict.AddInvisibleConfigurationEntry("BrowserProperties", "Channel.Parameter.BrowserProperties");
                    configDict.AddInvisibleConfigurationEntry("VariableImportConfig", "Channel.Parameter.VariableImportConfig");
                    configDict.AddInvisibleConfigurationEntry("DriverConfiguration", "Channel.Parameter.Configuration");

                    // ComputerName uses a ChannelOPC text key even in this generic channel branch.
                    // It is hidden but still validated.
                    entry = configDict.AddVisibleConfigurationEntry("ComputerName", FieldType.String, "ChannelOPC.Parameter.ComputerName");
                    entry.Visible = false;
                    entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PDB, SystemTypes.DataAccess, nodeType, false, entry.ClipboardName);

                    break;
                // Group and Group2000 share one layout and the same text keys. nodeType is still
                // passed to each InvalidInputs lookup, so the rules it returns can differ between
                // the two.
                case NodeTypes.Group:
                case NodeTypes.Group2000:
                    configDict.AddInvisibleConfigurationEntry("UniqueDataRow");
                    configDict.AddInvisibleConfigurationEntry("ID");

                    // Name and Comment are validated against the Group.Parameter clipboard names.
                    entry = configDict.AddVisibleConfigurationEntry("Name", FieldType.String, "Group.Parameter.Name");
                    entry.FrozenColumnIndex = 1;
                    entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PDB, SystemTypes.DataAccess, nodeType, false, entry.ClipboardName);
                    entry = configDict.AddVisibleConfigurationEntry("Comment", FieldType.String, "Group.Parameter.Comment");
                    entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PDB, SystemTypes.DataAccess, nodeType, false, entry.ClipboardName);
                    // ActiveMode is an enumeration that starts hidden. It is labelled with the
                    // ActivationMode text key.
                    entry = configDict.AddVisibleConfigurationEntry("ActiveMode", FieldType.Enumeration, "Group.Parameter.ActivationMode");
                    entry.Visible = false;
                    // The loop skips index 2 and stores index 3 under the value 4. The values are
                    // therefore 0, 1 and 4, labelled from EnumValue.0, EnumValue.1 and
                    // EnumValue.3; only for 4 do the stored value and the label index differ.
                    for (int i = 0; i < 4; i++)
                    {
                        if (i != 2)
                        {
                            if (i == 3)
                                entry.EnumerationValues.Add(new EnumerationValue(4, _resTexts.GetText("Group.Parameter.ActiveMode.EnumValue." + i.ToString())));
                            else
                                entry.EnumerationValues.Add(new EnumerationValue(i, _resTexts.GetText("Group.Parameter.ActiveMode.EnumValue." + i.ToString())));
                        }
                    }
                    // Activation is a hidden String with the ControlObject text key. Its
                    // validation lookup is made before it is hidden.
                    entry = configDict.AddVisibleConfigurationEntry("Activation", FieldType.String, "Group.Parameter.ControlObject");
                    entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PDB, SystemTypes.DataAccess, nodeType, false, entry.ClipboardName);
                    entry.Visible = false;
                    // Enabled uses the DefinitionActive text. PercentDeadband is a Double labelled
                    // Hysteresis and has no validation lookup.
                    configDict.AddVisibleConfigurationEntry("Enabled", FieldType.Boolean, "Group.Parameter.DefinitionActive");
                    configDict.AddVisibleConfigurationEntry("PercentDeadband", FieldType.Double, "Group.Parameter.Hysteresis");
                    // Each access mode has a hidden flag, AsyncRead or AsyncWrite, placed right
                    // before its visible enumeration.
                    configDict.AddInvisibleConfigurationEntry("AsyncRead");
                    // ReadMode and WriteMode both get the values 0 and 1, labelled from the same
                    // Group.Parameter.Access.EnumValue keys, so the two columns offer identical
                    // choices.
                    entry = configDict.AddVisibleConfigurationEntry("ReadMode", FieldType.Enumeration, "Group.Parameter.ReadAccess");
                    for (int i = 0; i < 2; i++)
                        entry.EnumerationValues.Add(new EnumerationValue(i, _resTexts.GetText("Group.Parameter.Access.EnumValue." + i.ToString())));

                    configDict.AddInvisibleConfigurationEntry("AsyncWrite");
                    entry = configDict.AddVisibleConfigurationEntry("WriteMode", FieldType.Enumeration, "Group.Parameter.WriteAccess");
                    for (int i = 0; i < 2; i++)
                        entry.EnumerationValues.Add(new EnumerationValue(i, _resTexts.GetText("Group.Parameter.Access.EnumValue." + i.ToString())));

                    // UpdateRate is a Double labelled ScanTime, and TimeBias is a String. Neither
                    // gets a validation lookup.
                    configDict.AddVisibleConfigurationEntry("UpdateRate", FieldType.Double, "Group.Parameter.ScanTime");
                    configDict.AddVisibleConfigurationEntry("TimeBias", FieldType.String, "Group.Parameter.TimeZoneDifference");
                    break;
                // Both unit-class kinds share SwitchType, Name and Comment, and both use the
                // UnitClassVD text keys for Name and Comment. Only the Switch column differs
                // between them.
                case NodeTypes.UnitClassVD:
                case NodeTypes.UnitClassLD:
                    configDict.AddInvisibleConfigurationEntry("UniqueDataRow");
                    configDict.AddInvisibleConfigurationEntry("ID");
                    configDict.AddInvisibleConfigurationEntry("SwitchType");

                    entry = configDict.AddVisibleConfigurationEntry("Name", FieldType.String, "UnitClassVD.Parameter.Name");
                    entry.FrozenColumnIndex = 1;
                    entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PDB, SystemTypes.DataAccess, nodeType, false, entry.ClipboardName);
                    entry = configDict.AddVisibleConfigurationEntry("Comment", FieldType.String, "UnitClassVD.Parameter.Comment");
                    entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PDB, SystemTypes.DataAccess, nodeType, false, entry.ClipboardName);

                    // For UnitClassVD, Switch is a Variable column. Its item-selection filter uses
                    // the current project's type, read through _parentScriptEngine.ProjectInfo, so
                    // that chain must be set up before this branch runs.
                    if (nodeType == NodeTypes.UnitClassVD)
                    {
                        entry = configDict.AddVisibleConfigurationEntry("Switch", FieldType.Variable, "UnitClassVD.Parameter.SwitchVariable");
                        entry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(_parentScriptEngine.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.DataAccessLayerMdb, SystemTypes.DataAccess,
                            nodeType, false, entry.ClipboardName);
                        // The validation lookup follows the filter. Both read the same
                        // ClipboardName and the same false flag.
                        entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PDB, SystemTypes.DataAccess, nodeType, false, entry.ClipboardName);

                    }
                    else if (nodeType == NodeTypes.UnitClassLD)
                    {
                        // For UnitClassLD, Switch is an enumeration instead.
                        // InitUnitClassLanguageEnumeration receives both the dictionary and the
                        // new entry, and this branch adds no values of its own.
                        entry = configDict.AddVisibleConfigurationEntry("Switch", FieldType.Enumeration, "UnitClassLD.Parameter.DefaultLanguage");
                        InitUnitClassLanguageEnumeration(configDict, entry);
                    }
                    break;
                // Structure and ExtendedStructure share Name, Comment and the OrderByOffset flag.
                case NodeTypes.Structure:
                case NodeTypes.ExtendedStructure:
                    configDict.AddInvisibleConfigurationEntry("UniqueDataRow");
                    configDict.AddInvisibleConfigurationEntry("ID");

                    entry = configDict.AddVisibleConfigurationEntry("Name", FieldType.String, "Structure.Parameter.Name");
                    entry.FrozenColumnIndex = 1;
                    entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PDB, SystemTypes.DataAccess, nodeType, false, entry.ClipboardName);

                    entry = configDict.AddVisibleConfigurationEntry("Comment", FieldType.String, "Structure.Parameter.Comment");
                    // This Comment lookup passes true as its fourth argument, the only
                    // InvalidInputs call in this method that does so; every other lookup and
                    // filter call passes false.
                    entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PDB, SystemTypes.DataAccess, nodeType, true, entry.ClipboardName);

                    configDict.AddVisibleConfigurationEntry("OrderByOffset", FieldType.Boolean, "Structure.Parameter.OrderByOffset");

                    break;
                // The three specific channel kinds get no UniqueDataRow or ID entries, and their
                // Name is hidden rather than frozen. In the part all three share,
                // BrowserStructurePrefix is the only entry added with a FieldType.
                case NodeTypes.ChannelOPCDA:
                case NodeTypes.ChannelDRV:
                case NodeTypes.ChannelOPCUA:
                    // Hidden entries such as Comment and Name are still validated, using the
                    // clipboard name given with the invisible add.
                    entry = configDict.AddInvisibleConfigurationEntry("Comment", "Channel.Parameter.Comment");
                    entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PDB, SystemTypes.DataAccess, nodeType, false, entry.ClipboardName);
                    configDict.AddInvisibleConfigurationEntry("Enabled", "Channel.Parameter.Enabled");
                    configDict.AddInvisibleConfigurationEntry("IsVirtual", "Channel.Parameter.IsVirtual");
                    configDict.AddInvisibleConfigurationEntry("IsDefaultChannel", "Channel.Parameter.IsDefaultChannel");
                    configDict.AddInvisibleConfigurationEntry("ShortDescriptor", "Channel.Parameter.ShortDescriptor");

                    entry = configDict.AddInvisibleConfigurationEntry("Name", "Channel.Parameter.Name");
                    entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PDB, SystemTypes.DataAccess, nodeType, false, entry.ClipboardName);
                    entry = configDict.AddInvisibleConfigurationEntry("HierarchBrowseSeparator", "Channel.Parameter.Separator");
                    entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PDB, SystemTypes.DataAccess, nodeType, false, entry.ClipboardName);
                    entry = configDict.AddVisibleConfigurationEntry("BrowserStructurePrefix", FieldType.String, "Channel.Parameter.BrowserStructurePrefix");
                    entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PDB, SystemTypes.DataAccess, nodeType, false, entry.ClipboardName);

                    // All three channel kinds that reach this branch get the Configuration entry
                    // here.
                    if (nodeType == NodeTypes.ChannelOPCDA || nodeType == NodeTypes.ChannelDRV || nodeType == NodeTypes.ChannelOPCUA)
                    {
                        configDict.AddInvisibleConfigurationEntry("Configuration", "Channel.Parameter.Configuration");
                    }
                    configDict.AddInvisibleConfigurationEntry("Browser", "Channel.Parameter.Browser");
                    configDict.AddInvisibleConfigurationEntry("BrowserConfig", "Channel.Parameter.BrowserConfig");
                    configDict.AddInvisibleConfigurationEntry("BrowserProperties", "Channel.Parameter.BrowserProperties");
                    configDict.AddInvisibleConfigurationEntry("VariableImportConfig", "Channel.Parameter.VariableImportConfig");
                    // Here Type is a hidden entry with no values, unlike the generic Channel
                    // branch, where it is a locked, visible enumeration.
                    configDict.AddInvisibleConfigurationEntry("Type", "Channel.Parameter.Type");
                    configDict.AddInvisibleConfigurationEntry("StartSuspended", "Channel.Parameter.StartSuspended");

                    // DA and UA share the block that ends with the seven hidden connection flags,
                    // and DRV skips it to get its own entries below. Because of this, names such
                    // as IgnoreBadQualityValues and DontReadStartValuesSynchronous are added only
                    // once per call.
                    if (nodeType == NodeTypes.ChannelOPCDA || nodeType == NodeTypes.ChannelOPCUA)
                    {
                        if (nodeType == NodeTypes.ChannelOPCDA)
                        {
                            // This StructureAccess is added without a text key, so the next line
                            // sets its ClipboardName from ChannelOPC.Parameter.StructureAccess.
                            // The DA values are 0, 1 and 2.
                            entry = configDict.AddVisibleConfigurationEntry("StructureAccess", FieldType.Enumeration);
                            entry.ClipboardName = _resTexts.GetClipboardName("ChannelOPC.Parameter.StructureAccess");

                            for (int i = 0; i < 3; i++)
                                entry.EnumerationValues.Add(new EnumerationValue(i, _resTexts.GetText("ChannelOPC.Parameter.StructureAccess.EnumValue." + i.ToString())));

                            // Twelve hidden flags that only DA channels get, each with a
                            // ChannelOPC text key.
                            configDict.AddInvisibleConfigurationEntry("UseSimulationOPCServer", "ChannelOPC.Parameter.UseSimulationOPCServer");
                            configDict.AddInvisibleConfigurationEntry("DontConnectOPCShutdownInterface", "ChannelOPC.Parameter.DontConnectOPCShutdownInterface");
                            configDict.AddInvisibleConfigurationEntry("OPCServerUsesUnicodeStrings", "ChannelOPC.Parameter.OPCServerUsesUnicodeStrings");
                            configDict.AddInvisibleConfigurationEntry("ReadDataDirectFromPLC", "ChannelOPC.Parameter.ReadDataDirectFromPLC");
                            configDict.AddInvisibleConfigurationEntry("UseOnlyDataCallbackInterfaceV1_0", "ChannelOPC.Parameter.UseOnlyDataCallbackInterfaceV1_0");
                            configDict.AddInvisibleConfigurationEntry("Byteswapping", "ChannelOPC.Parameter.Byteswapping");
                            configDict.AddInvisibleConfigurationEntry("FloatingpointConversionIEEE_S5_S7", "ChannelOPC.Parameter.FloatingpointConversionIEEE_S5_S7");
                            configDict.AddInvisibleConfigurationEntry("WordSwappingVT_R4__VT_R8", "ChannelOPC.Parameter.WordSwappingVT_R4__VT_R8");
                            configDict.AddInvisibleConfigurationEntry("WordSwappingVT_I4__VT_UI4", "ChannelOPC.Parameter.WordSwappingVT_I4__VT_UI4");
                            configDict.AddInvisibleConfigurationEntry("SaveConfigurationInOPCServerProject", "ChannelOPC.Parameter.SaveConfigurationInOPCServerProject");
                            configDict.AddInvisibleConfigurationEntry("CreateItems", "ChannelOPC.Parameter.CreateItems");
                            configDict.AddInvisibleConfigurationEntry("BooleanSizeOneByte", "ChannelOPC.Parameter.BooleanSizeOneByte");
                        }
                        else
                        {
                            // The UA StructureAccess uses the values 5, 6 and 7, and each label
                            // key carries the same number, for example
                            // ChannelOPCUA.Parameter.StructureAccess.EnumValue.5. The DA and UA
                            // values therefore never overlap.
                            entry = configDict.AddVisibleConfigurationEntry("StructureAccess", FieldType.Enumeration);
                            entry.ClipboardName = _resTexts.GetClipboardName("ChannelOPCUA.Parameter.StructureAccess");
                            for (int i = 5; i < 8; i++)
                                entry.EnumerationValues.Add(new EnumerationValue(i, _resTexts.GetText("ChannelOPCUA.Parameter.StructureAccess.EnumValue." + i.ToString())));

                            // MessageFilter also gets its ClipboardName after the add. The loop
                            // bound uses <= 3, so it offers four values, 0 through 3.
                            entry = configDict.AddVisibleConfigurationEntry("MessageFilter", FieldType.Enumeration);
                            entry.ClipboardName = _resTexts.GetClipboardName("Channel.Parameter.MessageFilter");
                            for (int i = 0; i <= 3; i++)
                                entry.EnumerationValues.Add(new EnumerationValue(i, _resTexts.GetText("Channel.Parameter.MessageFilter.EnumValue." + i.ToString())));

                            // SampleInactiveItems, ValueChangeByTimeStamp and UseHalfScanTime
                            // reuse ChannelOPC text keys, while the other UA flags use
                            // ChannelOPCUA keys.
                            configDict.AddInvisibleConfigurationEntry("SampleInactiveItems", "ChannelOPC.Parameter.SampleInactiveItems");
                            configDict.AddInvisibleConfigurationEntry("OnCreateMonitorItemsDoNotUseRegisterNodes", "ChannelOPCUA.Parameter.OnCreateMonitorItemsDoNotUseRegisterNodes");
                            configDict.AddInvisibleConfigurationEntry("OnReadingWritingVariablesUseNodeId", "ChannelOPCUA.Parameter.OnReadingWritingVariablesUseNodeId");
                            configDict.AddInvisibleConfigurationEntry("SingleAccessFieldElementsWithIndexRange", "ChannelOPCUA.Parameter.SingleAccessFieldElementsWithIndexRange");
                            configDict.AddInvisibleConfigurationEntry("AutodetectSingleAccessToStructureElements", "ChannelOPCUA.Parameter.AutodetectSingleAccessToStructureElements");
                            configDict.AddInvisibleConfigurationEntry("DetermineEncodingInfoOfStructuresOnSystemStart", "ChannelOPCUA.Parameter.DetermineEncodingInfoOfStructuresOnSystemStart");
                            configDict.AddInvisibleConfigurationEntry("InsertComputerNameInApplicationURI", "ChannelOPCUA.Parameter.InsertComputerNameInApplicationURI");
                            configDict.AddInvisibleConfigurationEntry("AcceptCompatibleStructureExtensions", "ChannelOPCUA.Parameter.AcceptCompatibleStructureExtensions");

                            configDict.AddInvisibleConfigurationEntry("ValueChangeByTimeStamp", "ChannelOPC.Parameter.ValueChangeByTimeStamp");
                            configDict.AddInvisibleConfigurationEntry("UseHalfScanTime", "ChannelOPC.Parameter.UseHalfScanTime");

                            // Ten encryption flags follow, then four security flags and the server
                            // certificate, all hidden. Of these, only ServerCertificate gets a
                            // validation lookup.
                            configDict.AddInvisibleConfigurationEntry("EncryptionNone", "ChannelOPC.Parameter.EncryptionNone");
                            configDict.AddInvisibleConfigurationEntry("EncryptionBasic128", "ChannelOPC.Parameter.EncryptionBasic128");
                            configDict.AddInvisibleConfigurationEntry("EncryptionBasic128Rsa15", "ChannelOPC.Parameter.EncryptionBasic128Rsa15");
                            configDict.AddInvisibleConfigurationEntry("EncryptionBasic192", "ChannelOPC.Parameter.EncryptionBasic192");
                            configDict.AddInvisibleConfigurationEntry("EncryptionBasic192Rsa15", "ChannelOPC.Parameter.EncryptionBasic192Rsa15");
                            configDict.AddInvisibleConfigurationEntry("EncryptionBasic256", "ChannelOPC.Parameter.EncryptionBasic256");
                            configDict.AddInvisibleConfigurationEntry("EncryptionBasic256Rsa15", "ChannelOPC.Parameter.EncryptionBasic256Rsa15");
                            configDict.AddInvisibleConfigurationEntry("EncryptionBasic256Sha256", "ChannelOPC.Parameter.EncryptionBasic256Sha256");
                            configDict.AddInvisibleConfigurationEntry("EncryptionAes128Sha256RsaOaep", "ChannelOPC.Parameter.EncryptionAes128Sha256RsaOaep");
                            configDict.AddInvisibleConfigurationEntry("EncryptionAes256Sha256RsaPss", "ChannelOPC.Parameter.EncryptionAes256Sha256RsaPss");
                            configDict.AddInvisibleConfigurationEntry("SecurityUnsafe", "ChannelOPC.Parameter.SecurityUnsafe");
                            configDict.AddInvisibleConfigurationEntry("SecurityIdentifire", "ChannelOPC.Parameter.SecurityIdentifire");
                            configDict.AddInvisibleConfigurationEntry("SecurityIdentifireAndCrypt", "ChannelOPC.Parameter.SecurityIdentifireAndCrypt");
                            configDict.AddInvisibleConfigurationEntry("SecurityTrustAll", "ChannelOPC.Parameter.SecurityTrustAll");
                            entry = configDict.AddInvisibleConfigurationEntry("ServerCertificate", "ChannelOPC.Parameter.ServerCertificate");
                            entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PDB, SystemTypes.DataAccess, nodeType, false, entry.ClipboardName);

                            // SecurityAndEncryptionOptions starts hidden and offers the values 0
                            // and 1, labelled from EnumValue.0 and EnumValue.1.
                            entry = configDict.AddVisibleConfigurationEntry("SecurityAndEncryptionOptions", FieldType.Enumeration, "ChannelOPC.Parameter.SecurityAndEncryptionOptions");
                            entry.Visible = false;
                            for (int i = 0; i < 2; i++)
                                entry.EnumerationValues.Add(new EnumerationValue(i, _resTexts.GetText("ChannelOPC.Parameter.SecurityAndEncryptionOptions.EnumValue." + i.ToString())));

                            // The UA access path uses its own ChannelOPCUA key, unlike the generic
                            // channel's Channel.Parameter.DefaultAccesspath. It is validated and
                            // hidden but not locked.
                            entry = configDict.AddVisibleConfigurationEntry("DefaultAccesspath", FieldType.String, "ChannelOPCUA.Parameter.DefaultAccesspath");
                            entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PDB, SystemTypes.DataAccess, nodeType, false, entry.ClipboardName);
                            entry.Visible = false;
                        }

                        // ComputerName and OpcServerName are shared by DA and UA. Both are hidden
                        // and both are validated.
                        entry = configDict.AddInvisibleConfigurationEntry("ComputerName", "ChannelOPC.Parameter.ComputerName");
                        entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PDB, SystemTypes.DataAccess, nodeType, false, entry.ClipboardName);
                        entry = configDict.AddInvisibleConfigurationEntry("OpcServerName", "ChannelOPC.Parameter.OpcServerName");
                        entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PDB, SystemTypes.DataAccess, nodeType, false, entry.ClipboardName);

                        // Seven hidden connection-behaviour flags shared by DA and UA, all with
                        // ChannelOPC text keys.
                        configDict.AddInvisibleConfigurationEntry("IgnoreBadQualityValues", "ChannelOPC.Parameter.IgnoreBadQualityValues");
                        configDict.AddInvisibleConfigurationEntry("WriteSingleFieldElements", "ChannelOPC.Parameter.WriteSingleFieldElements");
                        configDict.AddInvisibleConfigurationEntry("ActivateItemsStatic", "ChannelOPC.Parameter.ActivateItemsStatic");
                        configDict.AddInvisibleConfigurationEntry("RetryConnectingAfterInitialization", "ChannelOPC.Parameter.RetryConnectingAfterInitialization");
                        configDict.AddInvisibleConfigurationEntry("ReconnectUnavailableVariables", "ChannelOPC.Parameter.ReconnectUnavailableVariables");
                        configDict.AddInvisibleConfigurationEntry("DontReadStartValuesSynchronous", "ChannelOPC.Parameter.DontReadStartValuesSynchronous");
                        configDict.AddInvisibleConfigurationEntry("RepeatReadingInCaseOfReadWriteConflict", "ChannelOPC.Parameter.RepeatReadingInCaseOfReadWriteConflict");
                    }
                    // Entries that only DRV channels get, added after the shared part.
                    if (nodeType == NodeTypes.ChannelDRV)
                    {
                        configDict.AddInvisibleConfigurationEntry("Device", "ChannelDRV.Parameter.Device");
                        configDict.AddInvisibleConfigurationEntry("DriverName", "ChannelDRV.Parameter.DriverName");
                        configDict.AddInvisibleConfigurationEntry("DontReadStartValuesSynchronous", "ChannelDRV.Parameter.DontReadStartValuesSynchronous");
                        configDict.AddInvisibleConfigurationEntry("AllowSynchronousCommunication", "ChannelDRV.Parameter.AllowSynchronousCommunication");
                        // IgnoreBadQualityValues reuses the ChannelOPC text key, while
                        // DontReadStartValuesSynchronous above it uses a ChannelDRV key.
                        configDict.AddInvisibleConfigurationEntry("IgnoreBadQualityValues", "ChannelOPC.Parameter.IgnoreBadQualityValues");
                    }
                    break;
                // Adaptor rows show only Name. Comment is hidden but validated, and the channel
                // lists, column configuration and states are hidden entries.
                case NodeTypes.ItemAdaptor:
                case NodeTypes.ItemAdaptor2000:
                    configDict.AddInvisibleConfigurationEntry("UniqueDataRow");
                    configDict.AddInvisibleConfigurationEntry("ID");
                    configDict.AddInvisibleConfigurationEntry("Channels");
                    configDict.AddInvisibleConfigurationEntry("ColumnConfiguration");

                    entry = configDict.AddVisibleConfigurationEntry("Name", FieldType.String, "ItemAdaptor.Parameter.Name");
                    entry.FrozenColumnIndex = 1;
                    entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PDB, SystemTypes.DataAccess, nodeType, false, entry.ClipboardName);
                    entry = configDict.AddInvisibleConfigurationEntry("Comment", "ItemAdaptor.Parameter.Comment");
                    entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PDB, SystemTypes.DataAccess, nodeType, false, entry.ClipboardName);
                    configDict.AddInvisibleConfigurationEntry("VirtualAdaptor", "ItemAdaptor.Parameter.VirtualAdaptor");
                    configDict.AddInvisibleConfigurationEntry("Enabled", "ItemAdaptor.Parameter.Enabled");
                    configDict.AddInvisibleConfigurationEntry("DeactivatedChannels", "ItemAdaptor.Parameter.DeactivatedChannels");
                    // States is labelled with the MappingStates key, while the multiplexer's
                    // States below uses MultiplexStates.
                    configDict.AddInvisibleConfigurationEntry("States", "ItemAdaptor.Parameter.MappingStates");
                    break;
                // Multiplexer rows share the hidden Channels entry and the hidden, validated
                // Comment with the adaptor rows.
                case NodeTypes.Multiplexer:
                case NodeTypes.Multiplexer2000:
                    configDict.AddInvisibleConfigurationEntry("UniqueDataRow");
                    configDict.AddInvisibleConfigurationEntry("ID");
                    configDict.AddInvisibleConfigurationEntry("Channels");

                    entry = configDict.AddVisibleConfigurationEntry("Name", FieldType.String, "Multiplexer.Parameter.Name");
                    entry.FrozenColumnIndex = 1;
                    entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PDB, SystemTypes.DataAccess, nodeType, false, entry.ClipboardName);
                    entry = configDict.AddInvisibleConfigurationEntry("Comment", "Multiplexer.Parameter.Comment");
                    entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PDB, SystemTypes.DataAccess, nodeType, false, entry.ClipboardName);
                    // Switch is a Variable column with an item-selection filter, built from the
                    // project type as in the UnitClassVD branch, but it starts hidden.
                    entry = configDict.AddVisibleConfigurationEntry("Switch", FieldType.Variable, "Multiplexer.Parameter.Switch");
                    entry.ItemSelectionDialogFilter = ItemSelectionDialogFilter.GetFilter(_parentScriptEngine.ProjectInfo.ProjectType, ItemSelectionDialogFilter.ProviderType.DataAccessLayerMdb, SystemTypes.DataAccess,
                        nodeType, false, entry.ClipboardName);
                    entry.InvalidInputs = InvalidInputs.GetInvalidInputs(InvalidInputs.InvalidInputFileType.PDB, SystemTypes.DataAccess, nodeType, false, entry.ClipboardName);
                    entry.Visible = false;
                    // DefaultValue and States are hidden and carry no validation lookup.
                    configDict.AddInvisibleConfigurationEntry("DefaultValue", "Multiplexer.Parameter.DefaultValue");
                    configDict.AddInvisibleConfigurationEntry("States", "Multiplexer.Parameter.MultiplexStates");
                    break;
                // Unlisted node types get no entries from this method.
                default:
                    // leave the choice to caller
                    break;


            }
            // The dictionary built in this call is returned, filled only by the branch that
            // matched.
            return configDict;
        }
    }
}
