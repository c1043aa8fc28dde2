/*
 * Builds a comparison tree for one channel held by two systems, and later writes the chosen values
 * back into those systems. The constructor adds several kinds of child: property entries for the
 * channel's settings, containers for its driver configs (each with one key-value child per config
 * parameter), and one child per variable. While building, it records flags in channelCompareState
 * describing how the two channels relate. Save reads those flags to pick how the channel is
 * written, then writes the variables. The flags are set during construction and read by
 * AddGeneralChannelProperties and Save, so the order of those calls matters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RaldeRen.ProjectCompare.Extensions;
using RaldeRen.Provider;

namespace RaldeRen.ProjectCompare.Model
{
    public class CompareChannel: CompareContainer
    {
        /// <summary>
        /// Names of every property reflected from Channel; the constructor passes a SortedSet built
        /// from them to the base class. The Select is deferred, so the names are read again each
        /// time the set is built.
        /// </summary>
        private static readonly IEnumerable<string> cp = typeof(Channel).GetPropertyInfos().Select(p => p.Name);

        /// <summary>
        /// These are the constructor's systems cast with "as", so either is null when its system
        /// does not implement IVariableSystem; the variable and channel methods below use them
        /// without a null check.
        /// </summary>
        private readonly IVariableSystem systemLeft;
        private readonly IVariableSystem systemRight;
        /// <summary>
        /// Flags gathered while the tree is built (SameType from ChannelCompare, SameDriver from
        /// AddChannelConfigs). They start at the enum's default value, and SaveChannel and
        /// AddGeneralChannelProperties read them.
        /// </summary>
        private ChannelCompareState channelCompareState;
        /// <summary>
        /// Decides only whether Save writes the channel itself; the variables are saved either way.
        /// This is separate from the "Intern" name test in the constructor.
        /// </summary>
        private readonly bool isInternal;
        
        /// <summary>
        /// Hard casts of the base objects: a null side stays null, but an object that is not a
        /// Channel throws InvalidCastException when either accessor is read.
        /// </summary>
        private Channel ChannelLeft => (Channel)this.ObjectLeft;
        private Channel ChannelRight => (Channel)this.ObjectRight;

        /// <summary>
        /// These browser settings are left out of the property comparison unless the state is
        /// Identical. WriteDriverDependentPropertiesAndConfig copies them together with the device
        /// id instead.
        /// </summary>
        private static readonly string[] BROWSER_PROPERTY_NAMES =
        {
            "Browser",
            "BrowserConfig",
            "BrowserProperties",
            "BrowserStructurePrefix",
        };

        /// <summary>
        /// These properties get no generic CompareProperty entry: Name identifies the compare node,
        /// configs become child containers, DeviceId and ChannelType have their own property types,
        /// and DevelopmentPath is copied with the driver settings.
        /// </summary>
        private static readonly string[] generalPropsToIgnore =
        {
            "Name",
            "DevelopmentPath",
            "ChannelConfigs",
            "DeviceId",
            "ChannelType",
        };

        /// <summary>
        /// The base constructor runs first and sets ObjectLeft and ObjectRight, which the
        /// ChannelLeft and ChannelRight accessors used below depend on.
        /// </summary>
        public CompareChannel(
            ISystem systemLeft,
            ISystem systemRight,
            object objectLeft,
            object objectRight,
            string name,
            bool isInternal,
            CompareBase parent)
            : base(
                  systemLeft,
                  systemRight,
                  objectLeft,
                  objectRight,
                  name,
                  parent,
                  CompareObjectType.Channel,
                  new SortedSet<string>(cp))
        {
            this.systemLeft = systemLeft as IVariableSystem;
            this.systemRight = systemRight as IVariableSystem;

            this.isInternal = isInternal;

            // A channel named "Intern" is compared by its variables alone: it gets no channel
            // properties, configs or state flags.
            if(name == "Intern")
            {
                this.AddChannelVariables();
            }
            else
            {
                this.ChannelCompare();
            }
        }

        /// <summary>
        /// Picks the children to add from which sides hold a channel. When both exist, a matching
        /// type leads to config containers, and a differing type adds one
        /// CompareChannelTypeProperty instead. If the left channel is null, the RightOnly branch
        /// runs whatever the right side holds. Variables and general properties are added in every
        /// branch, and the general properties come last because they read the flags set here.
        /// </summary>
        private void ChannelCompare()
        {
            ChannelType? typeLeft = this.ChannelLeft?.ChannelType;
            ChannelType? typeRight = this.ChannelRight?.ChannelType;

            if(this.ChannelLeft != null && this.ChannelRight != null)
            {
                if (typeLeft == typeRight)
                {
                    // The flag is OR-ed in so that AddChannelConfigs can add SameDriver to it
                    // later.
                    this.channelCompareState |= ChannelCompareState.SameType;
                    this.AddChannelConfigs();
                }
                else
                {
                    // Configs of two different channel types cannot be paired, so this one entry
                    // stands for the type difference and no config containers are built.
                    this.Properties.Add(new CompareChannelTypeProperty(this.SystemLeft, this.SystemRight, this.ChannelLeft, this.ChannelRight, this));
                }

                this.AddChannelVariables();
                this.AddGeneralChannelProperties();
            }
            else if (this.ChannelLeft == null)
            {
                this.State = CompareState.RightOnly;
                this.AddChannelVariables();
                this.AddGeneralChannelProperties();
            }
            else if (this.ChannelRight == null)
            {
                this.State = CompareState.LeftOnly;
                this.AddChannelVariables();
                this.AddGeneralChannelProperties();
            }            
        }

        /// <summary>
        /// Writes the channel according to the state flags unless the channel is internal, and then
        /// always writes each variable child.
        /// </summary>
        internal void Save()
        {
            if (!this.isInternal)
            {
                this.SaveChannel();
            }

            this.SaveChannelVariables();
        }

        /// <summary>
        /// Compares the flags for exact equality, so a combination of flags that is not one of
        /// these three values matches no case and writes nothing.
        /// </summary>
        private void SaveChannel()
        {
            switch (this.channelCompareState)
            {
                case ChannelCompareState.Identical:
                    this.SaveIdenticalChannalStateChannels();
                    break;
                case ChannelCompareState.SameType:
                    this.SaveSameTypeChannels();
                    break;
                case ChannelCompareState.Different:
                    this.SaveDifferentChannels();
                    break;
            }
        }

        /// <summary>
        /// Pastes the chosen values into both Channel objects, rebuilds their config lists from the
        /// compare children, and then updates each system's channel in place under this node's
        /// name.
        /// </summary>
        private void SaveIdenticalChannalStateChannels()
        {
            CopyState copyState = this.CopyState;
            this.PastePropertiesToObjects();
            this.SaveChannelConfiguration();
            this.systemLeft.UpdateChannel(Name, ChannelLeft);
            this.systemRight.UpdateChannel(Name, ChannelRight);
        }

        /// <summary>
        /// Only first-level children of the six config types take part. Every other child, such as
        /// a variable or a property, is filtered out before the switch.
        /// </summary>
        private void SaveChannelConfiguration()
        {           
            // Where is deferred, so this query runs again for the foreach and for every Any check
            // further down.
            IEnumerable<CompareBase> channelConfigs = 
                this.GetAllFirstLevelChilds().
                    Where(o => 
                        o.ObjectType == CompareObjectType.OPCChannelConfig ||
                        o.ObjectType == CompareObjectType.OPCUAChannelConfig ||
                        o.ObjectType == CompareObjectType.RaldeRen32DriverChannelConfig || 
                        o.ObjectType == CompareObjectType.RaldeRenDriverChannelConfig ||
                        o.ObjectType == CompareObjectType.RaldeRenOPCChannelConfig ||
                        o.ObjectType == CompareObjectType.RaldeRenOPCUAChannelConfig);

            List<ChannelConfig> configsLeft = new List<ChannelConfig>();
            List<ChannelConfig> configsRight = new List<ChannelConfig>();

            foreach(var channelConfig in channelConfigs)
            {
                // RaldeRen containers get their parameter values saved and are collected for each
                // side that holds one. Plain OPC and OPC UA configs are collected only when both
                // sides hold the same config type.
                switch (channelConfig.ObjectType)
                {
                    case CompareObjectType.RaldeRen32DriverChannelConfig:
                    case CompareObjectType.RaldeRenDriverChannelConfig:
                    case CompareObjectType.RaldeRenOPCChannelConfig:
                    case CompareObjectType.RaldeRenOPCUAChannelConfig:
                        // RaldeRen configs carry a parameter collection. Their pasted parameter
                        // values are written back into the config objects before those objects are
                        // collected.
                        if (channelConfig is CompareContainer configCon)
                        {
                            configCon.PastePropertiesToObjects();
                            // This runs after PastePropertiesToObjects so that the parameter
                            // values written to the collections come after the container's own
                            // pasted properties.
                            this.SaveKeyValues(configCon);

                            var configLeft = channelConfig.ObjectLeft as ChannelConfig;
                            if(configLeft != null)
                            {
                                configsLeft.Add(configLeft);
                            }

                            var configRight = channelConfig.ObjectRight as ChannelConfig;
                            if(configRight != null)
                            {
                                configsRight.Add(configRight);
                            }
                        }                      

                        break;
                    case CompareObjectType.OPCChannelConfig:
                    case CompareObjectType.OPCUAChannelConfig:
                        if (channelConfig is CompareContainer plainCon)
                        {
                            plainCon.PastePropertiesToObjects();
                        }

                        // The OPC UA type is tested before the plain OPC type. A pair whose sides
                        // differ in type matches neither test, so it is not added here and is not
                        // treated as a leftover either.
                        if (channelConfig is CompareObject co && co.ObjectLeft is OPCUAChannelConfig && co.ObjectRight is OPCUAChannelConfig)
                        {
                            configsLeft.Add((OPCUAChannelConfig)co.ObjectLeft);
                            configsRight.Add((OPCUAChannelConfig)co.ObjectRight);
                        }
                        else if (channelConfig is CompareObject co2 && co2.ObjectLeft is OPCChannelConfig && co2.ObjectRight is OPCChannelConfig)
                        {
                            configsLeft.Add((OPCChannelConfig)co2.ObjectLeft);
                            configsRight.Add((OPCChannelConfig)co2.ObjectRight);
                        }

                        break;
                    default:
                        // The filter above lets through only the six types handled in the cases,
                        // so this is reached only if the two lists drift apart.
                        throw new InvalidOperationException("Encountered an non channel config object");
                }
            }

            // Each channel's config list is replaced by the configs gathered above, in child
            // order, followed by the configs not represented by a compare child.
            configsLeft.AddRange(this.ChannelLeft.ChannelConfigs.Where(c => !channelConfigs.Any(o => ReferenceEquals(o.ObjectLeft, c))));
            configsRight.AddRange(this.ChannelRight.ChannelConfigs.Where(c => !channelConfigs.Any(o => ReferenceEquals(o.ObjectRight, c))));

            // AddRange has already copied the leftover configs into the separate list, so clearing
            // the channel's list here loses none of them. Swapping this order would drop every
            // config that has no compare child.
            this.ChannelLeft.ChannelConfigs.Clear();
            this.ChannelLeft.ChannelConfigs.AddRange(configsLeft);

            this.ChannelRight.ChannelConfigs.Clear();
            this.ChannelRight.ChannelConfigs.AddRange(configsRight);
        }

        /// <summary>
        /// Uses the left object to choose the handler, or the right object when the left is null.
        /// If both are null, no type test matches and ArgumentException is thrown.
        /// </summary>
        private void SaveKeyValues(CompareContainer r_config)
        {
            var config = r_config.ObjectLeft ?? r_config.ObjectRight;
            if(config is RaldeRenOPCChannelConfig)
            {
                this.SaveParametersForRaldeRenOPCChannelConfig(r_config);
            }
            else if(config is RaldeRenDriverChannelConfig)
            {
                this.SaveParametersForRaldeRenDriverChannelConfig(r_config);
            }
            else if (config is RaldeRen32DriverChannelConfig)
            {
                this.SaveParametersForRaldeRen32DriverChannelConfig(r_config);
            }
            else if (config is RaldeRenOPCUAChannelConfig)
            {
                this.SaveParametersForOPCUAChannelConfig(r_config);
            }
            else
            {
                throw new ArgumentException("Unknown Channelconfig");
            }
        }

        /// <summary>
        /// This method and the three below cast both sides directly and read their parameter
        /// collections. The Add methods create containers of these types only when both sides
        /// exist, and that guarantee is what these casts rely on.
        /// </summary>
        private void SaveParametersForOPCUAChannelConfig(CompareContainer r_config)
        {
            RaldeRenOPCUAChannelConfig configLeft = (RaldeRenOPCUAChannelConfig)r_config.ObjectLeft;
            RaldeRenOPCUAChannelConfig configRight = (RaldeRenOPCUAChannelConfig)r_config.ObjectRight;

            this.SaveParameters(
                r_config,
                configLeft.RaldeRenConfigParameterCollection,
                configRight.RaldeRenConfigParameterCollection);
        }

        private void SaveParametersForRaldeRen32DriverChannelConfig(CompareContainer r_config)
        {
            RaldeRen32DriverChannelConfig configLeft = (RaldeRen32DriverChannelConfig)r_config.ObjectLeft;
            RaldeRen32DriverChannelConfig configRight = (RaldeRen32DriverChannelConfig)r_config.ObjectRight;

            this.SaveParameters(
                r_config,
                configLeft.RaldeRenConfigParameterCollection,
                configRight.RaldeRenConfigParameterCollection);
        }

        private void SaveParametersForRaldeRenDriverChannelConfig(CompareContainer r_config)
        {
            RaldeRenDriverChannelConfig configLeft = (RaldeRenDriverChannelConfig)r_config.ObjectLeft;
            RaldeRenDriverChannelConfig configRight = (RaldeRenDriverChannelConfig)r_config.ObjectRight;

            this.SaveParameters(
                r_config, 
                configLeft.RaldeRenConfigParameterCollection,
                configRight.RaldeRenConfigParameterCollection);
        }

        private void SaveParametersForRaldeRenOPCChannelConfig(CompareContainer r_config)
        {
            RaldeRenOPCChannelConfig configLeft = (RaldeRenOPCChannelConfig)r_config.ObjectLeft;
            RaldeRenOPCChannelConfig configRight = (RaldeRenOPCChannelConfig)r_config.ObjectRight;

            this.SaveParameters(r_config, configLeft.RaldeRenConfigParameterCollection, configRight.RaldeRenConfigParameterCollection);
        }

        /// <summary>
        /// Each child of the container is one paired parameter. Its value is first pasted into the
        /// parameter objects and then copied into the matching collection entry, which is found by
        /// Key.
        /// </summary>
        private void SaveParameters(CompareContainer r_config, RaldeRenConfigParameterCollection dicLeft, RaldeRenConfigParameterCollection dicRight)
        {
            foreach (CompareObject o in r_config.Objects)
            {
                var kvLeft = o.ObjectLeft as RaldeRenConfigParameter;
                var kvRight = o.ObjectRight as RaldeRenConfigParameter;
                o.PastePropertiesToObjects();

                // After pasting, the value of each compared parameter is written into the
                // collection entry with the same key, for each side that holds the parameter.
                if (kvLeft != null)
                {
                    dicLeft[kvLeft.Key].Value = kvLeft.Value;
                }

                if (kvRight != null)
                {
                    dicRight[kvRight.Key].Value = kvRight.Value;
                }
            }
        }

        /// <summary>
        /// The channel types already match, but the drivers differ. The CompareDeviceIdProperty is
        /// added by AddChannelConfigs exactly in that case, and its copy direction decides which
        /// channel takes the other's driver settings.
        /// </summary>
        private void SaveSameTypeChannels()
        {
            CopyState copyState = this.PastePropertiesToObjects();

            var driverProperty = this.Properties.OfType<CompareDeviceIdProperty>().FirstOrDefault();
            this.WriteDriverDependentPropertiesAndConfig(driverProperty.CopyState);
            // The driver property's direction is merged in so that a change made only to the
            // device id still reaches WriteChannels.
            copyState |= driverProperty.CopyState;

            this.WriteChannels(copyState);
        }

        /// <summary>
        /// Replaces the channel in the system by deleting and inserting it rather than updating it.
        /// A null channel (a side that did not hold it) leaves only the delete.
        /// </summary>
        private void WriteChannel(Channel channel, IVariableSystem system)
        {
            // Nothing is written to a read-only project, not even the delete.
            if (system.Project.IsReadOnly == true)
            {
                return;
            }

            // The variables are read before the delete so that they can be inserted again under
            // the same channel name once the channel has been re-inserted.
            var variables = System.Linq.Enumerable.Empty<Variable>();

            if(channel != null)
            {
                variables = system.GetVariables(Name);
            }

            system.DeleteChannel(Name);

            if(channel != null)
            {
                system.InsertChannel(channel);
                system.InsertVariables(this.Name, variables);
            }
        }

        /// <summary>
        /// Both systems are written whenever either direction was copied, so the side that received
        /// no values is also deleted and re-inserted.
        /// </summary>
        private void WriteChannels(CopyState copyState)
        {
            if(copyState != CopyState.NotCopied)
            {
                this.WriteChannel(this.ChannelLeft, this.systemLeft);
                this.WriteChannel(this.ChannelRight, this.systemRight);
            }            
        }

        /// <summary>
        /// The channel types differ. After pasting, the target channel takes the source channel's
        /// type, then every copy state is merged, including this node's own.
        /// </summary>
        private void SaveDifferentChannels()
        {
            var copyState = this.PastePropertiesToObjects();
            CompareChannelTypeProperty typeProperty = this.Properties.OfType<CompareChannelTypeProperty>().FirstOrDefault();
            // When no type property exists, this falls back to NotCopied, which
            // GetTargetAndSourceChannel handles like any other state that is not CopiedToLeft.
            var typeCopyState = typeProperty?.CopyState ?? CopyState.NotCopied;

            this.GetTargetAndSourceChannel(typeCopyState, out var target, out var source);
            target.ChannelType = source.ChannelType;

            copyState |= typeCopyState;
            copyState |= this.CopyState;
            this.WriteChannels(copyState);
        }

        /// <summary>
        /// Copies every driver-bound setting from the source channel to the target: the device id,
        /// development path, config list and browser settings. This happens only when a direction
        /// was chosen.
        /// </summary>
        private void WriteDriverDependentPropertiesAndConfig(CopyState copyState)
        {
            if(copyState != CopyState.NotCopied)
            {
                this.GetTargetAndSourceChannel(copyState, out var target, out var source);
                target.DevelopmentPath = source.DevelopmentPath;
                target.DeviceId = source.DeviceId;
                target.ChannelConfigs.Clear();
                // Both channels now hold the same ChannelConfig instances, because List.AddRange
                // copies the references and not the objects.
                target.ChannelConfigs.AddRange(source.ChannelConfigs);
                target.Browser = source.Browser;
                target.BrowserConfig = source.BrowserConfig;
                target.BrowserProperties = source.BrowserProperties;
                target.BrowserStructurePrefix = source.BrowserStructurePrefix;
            }
        }

        /// <summary>
        /// CopiedToLeft makes the left channel the target. Every other state, NotCopied included,
        /// makes the right channel the target. A missing side is replaced by a new Channel, so
        /// assignments to it still run but reach neither system.
        /// </summary>
        private void GetTargetAndSourceChannel(CopyState copyState, out Channel targetChannel, out Channel sourceChannel)
        {
            if(copyState == CopyState.CopiedToLeft)
            {
                targetChannel = this.ChannelLeft ?? new Channel();
                sourceChannel = this.ChannelRight ?? new Channel();
            }
            else
            {
                targetChannel = this.ChannelRight ?? new Channel();
                sourceChannel = this.ChannelLeft ?? new Channel();
            }
        }

        /// <summary>
        /// Handles each first-level Variable child separately. Its own copy state and its pasted
        /// properties are merged, and the text infos add to that state only when both databases
        /// support the property.
        /// </summary>
        private void SaveChannelVariables()
        {
            var varContainers = this.FindAllOfFirstLevelChilds(CompareObjectType.Variable);

            foreach (CompareObject r_varCon in varContainers)
            {
                Variable varLeft = (Variable)r_varCon.ObjectLeft;
                Variable varRight = (Variable)r_varCon.ObjectRight;

                // Merging with OR means a copy recorded on the node, or one produced by pasting,
                // is enough to trigger a write.
                var copyState = r_varCon.CopyState | r_varCon.PastePropertiesToObjects();

                var coTextInfos = (CompareTextInfos)r_varCon.FindFirstOf(CompareObjectType.TextInfos);
                if(typeof(Variable).
                    GetProperty(nameof(Variable.TextInfos)).
                    IsSupportedByBoth(DbInfo))
                {
                    copyState |= coTextInfos.SaveTextInfos(varLeft, varRight, (o, v) => o.TextInfos = v);
                }                
                

                // The helper gets the get, delete, insert and update steps as lambdas. Each one is
                // keyed by this channel's name and the variable child's name, so the same code
                // serves both systems.
                Lambda.WriteObjToSystems<IVariableSystem, Variable>(
                    systemLeft,
                    systemRight,
                    varLeft,
                    varRight,
                    copyState,
                    s => s.GetVariable(this.Name, r_varCon.Name), 
                    s => s.DeleteVariable(this.Name, r_varCon.Name), 
                    (s, o) => s.InsertVariable(this.Name, o), 
                    (s, o) => s.UpdateVariable(this.Name, r_varCon.Name,  o));
            }
        }        

        /// <summary>
        /// The only caller, ChannelCompare, has already checked that the types match, so the device
        /// id alone decides the branch here. Equal ids add SameDriver and pair the configs of the
        /// channel's type. Different ids add one CompareDeviceIdProperty and no config containers.
        /// </summary>
        private void AddChannelConfigs()
        {
            if(this.ChannelLeft.ChannelType == this.ChannelRight.ChannelType && this.ChannelLeft.DeviceId == this.ChannelRight.DeviceId)
            {
                this.channelCompareState |= ChannelCompareState.SameDriver;

                List<ChannelConfig> configsLeft = this.ChannelLeft.ChannelConfigs;
                List<ChannelConfig> configsRight = this.ChannelRight.ChannelConfigs;

                // An OPC channel may carry a plain OPC config and a RaldeRen OPC config. Both pairs
                // are added when present.
                if (this.ChannelLeft.ChannelType == ChannelType.OPC)
                {
                    this.AddOPCChannelConfig(configsLeft, configsRight);
                    this.AddRaldeRenOPCChannelConfig(configsLeft, configsRight);
                }

                if (this.ChannelLeft.ChannelType == ChannelType.OPCUA)
                {
                    this.AddRaldeRenOPCUAChannelConfig(configsLeft, configsRight);
                    this.AddOPCUAChannelConfig(configsLeft, configsRight);
                }

                if (this.ChannelLeft.ChannelType == ChannelType.RaldeRenDriver)
                {
                    this.AddRaldeRenDriverChannelConfig(configsLeft, configsRight);
                }

                if (this.ChannelLeft.ChannelType == ChannelType.RaldeRen32Driver)
                {
                    this.AddRaldeRen32DriverChannelConfig(configsLeft, configsRight);
                }
            }
            else
            {
                // When the devices differ, the configs belong to different drivers and are not
                // compared field by field. SaveSameTypeChannels copies them as a whole through
                // this property's direction.
                CompareDeviceIdProperty deviceIdProperty = new CompareDeviceIdProperty(this.SystemLeft, this.SystemRight, this.ChannelLeft, this.ChannelRight, this);
                this.Properties.Add(deviceIdProperty);
            }
        }


        /// <summary>
        /// Takes the first plain OPC config on each side. A pair becomes one container with no
        /// ignored properties, and a config on just one side throws ArgumentException.
        /// </summary>
        private void AddOPCChannelConfig(List<ChannelConfig> configsLeft, List<ChannelConfig> configsRight)
        {
            var opcConfigLeft = configsLeft.OfType<OPCChannelConfig>().ToArray().FirstOrDefault();
            var opcConfigRight = configsRight.OfType<OPCChannelConfig>().ToArray().FirstOrDefault();

            if(opcConfigLeft != null && opcConfigRight != null)
            {
                var channelConfigRight = new CompareContainer(
                    this.SystemLeft,
                    this.SystemRight,
                    opcConfigLeft, 
                    opcConfigRight,
                    "RaldeRenOPC Treiber Konfiguration",
                    this,
                    CompareObjectType.OPCChannelConfig, null);

                this.AddContainer(channelConfigRight);
            }
            else if (opcConfigLeft != null || opcConfigRight != null) 
            {
                throw new ArgumentException("There is a missing Config-Object (OPCChannelDriver)");
            }
        }

        /// <summary>
        /// This follows the same rule as the OPC case, applied to OPC UA configs.
        /// </summary>
        private void AddOPCUAChannelConfig(List<ChannelConfig> configsLeft, List<ChannelConfig> configsRight)
        {
            var opcConfigLeft = configsLeft.OfType<OPCUAChannelConfig>().FirstOrDefault();
            var opcConfigRight = configsRight.OfType<OPCUAChannelConfig>().FirstOrDefault();

            if (opcConfigLeft != null && opcConfigRight != null)
            {
                var channelConfigRight = new CompareContainer(
                    this.SystemLeft,
                    this.SystemRight,
                    opcConfigLeft,
                    opcConfigRight,
                    "OPCUA Konfiguration",
                    this,
                    CompareObjectType.OPCUAChannelConfig, 
                    null);

                this.AddContainer(channelConfigRight);
            }
            else if (opcConfigLeft != null || opcConfigRight != null)
            {
                throw new ArgumentException("There is a missing Config-Object (OPCUAChannelDriver)");
            }
        }

        /// <summary>
        /// Pairs the first RaldeRen OPC UA config of each side. The parameter collection is left
        /// out of the container's property comparison, because each parameter is added below as its
        /// own key-value child.
        /// </summary>
        private void AddRaldeRenOPCUAChannelConfig(List<ChannelConfig> configsLeft, List<ChannelConfig> configsRight)
        {
            var channelConfigLeft = configsLeft.
                OfType<RaldeRenOPCUAChannelConfig>().ToArray().FirstOrDefault();

            var channelConfigRight = configsRight.
                OfType<RaldeRenOPCUAChannelConfig>().ToArray().FirstOrDefault();

            // RaldeRen configs present on just one side are skipped without a compare entry, unlike
            // the plain OPC configs, which throw.
            if (channelConfigLeft != null && channelConfigRight != null)
            {
                HashSet<string> ignoredProps =
                    new HashSet<string>(
                        new string[] 
                        {
                            nameof(RaldeRenOPCUAChannelConfig.RaldeRenConfigParameterCollection)
                        });

                var configCon = new CompareContainer(
                    this.SystemLeft,
                    this.SystemRight,
                    channelConfigLeft, 
                    channelConfigRight,
                    "RaldeRen OPCUA Konfiguration",
                    this,
                     CompareObjectType.RaldeRenOPCUAChannelConfig,
                     ignoredProps);

                var keyValueConfigLeft = channelConfigLeft.RaldeRenConfigParameterCollection;
                var keyValueConfigRight = channelConfigRight.RaldeRenConfigParameterCollection;

                // The key-value children are attached before the container is added to this node.
                this.AddKeyValueObjects(keyValueConfigLeft, keyValueConfigRight, configCon);
                this.AddContainer(configCon);
            }
        }

        /// <summary>
        /// This is the same pattern as the OPC UA variant, applied to RaldeRen OPC configs.
        /// </summary>
        private void AddRaldeRenOPCChannelConfig(List<ChannelConfig> configsLeft, List<ChannelConfig> configsRight)
        {           
            var channelConfigLeft = configsLeft.
                OfType<RaldeRenOPCChannelConfig>().ToArray().FirstOrDefault();

            var channelConfigRight = configsRight.
                OfType<RaldeRenOPCChannelConfig>().ToArray().FirstOrDefault();

            if (channelConfigLeft != null && channelConfigRight != null)
            {
                HashSet<string> ignoredProps =
                    new HashSet<string>(
                        new string[]
                        {
                            nameof(RaldeRenOPCChannelConfig.RaldeRenConfigParameterCollection)
                        });

                var configCon = new CompareContainer(
                    this.SystemLeft, 
                    this.SystemRight,
                    channelConfigLeft,
                    channelConfigRight,
                    "RaldeRenOPC Treiber Konfiguration",
                    this,
                    CompareObjectType.RaldeRenOPCChannelConfig,
                    ignoredProps);

                var keyValueConfigLeft = channelConfigLeft.RaldeRenConfigParameterCollection;
                var keyValueConfigRight = channelConfigRight.RaldeRenConfigParameterCollection;

                this.AddKeyValueObjects(keyValueConfigLeft, keyValueConfigRight, configCon);
                this.AddContainer(configCon);
            }
        }

        /// <summary>
        /// This is the same pattern, applied to RaldeRen driver configs.
        /// </summary>
        private void AddRaldeRenDriverChannelConfig(List<ChannelConfig> configsLeft, List<ChannelConfig> configsRight)
        {
            var channelConfigLeft = configsLeft.
                OfType<RaldeRenDriverChannelConfig>().ToArray().FirstOrDefault();

            var channelConfigRight = configsRight.
                OfType<RaldeRenDriverChannelConfig>().ToArray().FirstOrDefault();

            if (channelConfigLeft != null && channelConfigRight != null)
            {
                HashSet<string> ignoredProps =
                    new HashSet<string>(
                        new string[]
                        {
                            nameof(RaldeRenDriverChannelConfig.RaldeRenConfigParameterCollection)
                        });

                var configCon = new CompareContainer(
                    this.SystemLeft,
                    this.SystemRight,
                    channelConfigLeft, 
                    channelConfigRight,
                    "RaldeRen Treiber Konfiguration",
                    this,
                    CompareObjectType.RaldeRenDriverChannelConfig,
                    ignoredProps);

                var keyValueConfigLeft = channelConfigLeft.RaldeRenConfigParameterCollection;
                var keyValueConfigRight = channelConfigRight.RaldeRenConfigParameterCollection;

                this.AddKeyValueObjects(keyValueConfigLeft, keyValueConfigRight, configCon);
                this.AddContainer(configCon);
            }
        }

        /// <summary>
        /// This is the same pattern, applied to RaldeRen32 driver configs.
        /// </summary>
        private void AddRaldeRen32DriverChannelConfig(List<ChannelConfig> configsLeft, List<ChannelConfig> configsRight)
        {
            var channelConfigLeft = configsLeft.
                OfType<RaldeRen32DriverChannelConfig>().FirstOrDefault();

            var channelConfigRight = configsRight.
                OfType<RaldeRen32DriverChannelConfig>().FirstOrDefault();

            if (channelConfigLeft != null && channelConfigRight != null)
            {
                HashSet<string> ignoredProps =
                    new HashSet<string>(
                        new string[]
                        {
                            nameof(RaldeRen32DriverChannelConfig.RaldeRenConfigParameterCollection)
                        });

                var configCon = new CompareContainer(
                    this.SystemLeft,
                    this.SystemRight,
                    channelConfigLeft, 
                    channelConfigRight,
                    "RaldeRen32 Treiber Konfiguration",
                    this,
                    CompareObjectType.RaldeRen32DriverChannelConfig,
                    ignoredProps);

                var keyValueConfigLeft = channelConfigLeft.RaldeRenConfigParameterCollection;
                var keyValueConfigRight = channelConfigRight.RaldeRenConfigParameterCollection;

                this.AddKeyValueObjects(keyValueConfigLeft, keyValueConfigRight, configCon);
                this.AddContainer(configCon);
            }
        }

        /// <summary>
        /// Pairs the parameters of both collections by Key and adds one child per key to the config
        /// container.
        /// </summary>
        private void AddKeyValueObjects(RaldeRenConfigParameterCollection dicLeft, RaldeRenConfigParameterCollection dicRight, CompareContainer configCon)
        {
            // Only a parameter's value-bearing properties are compared. Descriptive metadata is
            // ignored, and so is Key, because it is already the pairing key.
            HashSet<string> ignoredProps = new HashSet<string>(new string[]
                {
                    nameof(RaldeRenConfigParameter.AllowedValueRange),
                    nameof(RaldeRenConfigParameter.AllowedValues), 
                    nameof(RaldeRenConfigParameter.Default),
                    nameof(RaldeRenConfigParameter.Description), 
                    nameof(RaldeRenConfigParameter.Unit),
                    nameof(RaldeRenConfigParameter.Key) 
                });

            var childObjects = Lambda.CreateChildObjects(
                dicLeft,
                dicRight,
                o => o.Key,
                configCon, 
                CompareObjectType.KeyValueObject,
                ignoredProps);

            foreach (var o in childObjects)
            {
                configCon.AddObject(o);
            }
        }

        /// <summary>
        /// Adds one CompareProperty for each remaining public property of the channel. The getter
        /// returns null for a missing side, so a one-sided channel still gets entries.
        /// </summary>
        private void AddGeneralChannelProperties()
        {
            var propsToIgnore = new HashSet<string>(generalPropsToIgnore);

            // This reads the flags set earlier in ChannelCompare, so the method must run after
            // AddChannelConfigs. In any state other than Identical, the browser settings are left
            // to the driver copy.
            if(this.channelCompareState != ChannelCompareState.Identical)
            {
                propsToIgnore.AddAll(BROWSER_PROPERTY_NAMES);
            }

            // The property list comes from the runtime type of whichever channel exists, so
            // properties of a derived channel type are included.
            var propInfos = (this.ChannelLeft ?? this.ChannelRight).GetType().GetPropertyInfos();

            for (int i = 0; i < propInfos.Length; i++)
            {
                // Declaring prop inside the loop gives each getter lambda its own variable.
                // Capturing i instead would make every lambda read the index after the loop had
                // finished.
                var prop = propInfos[i];
                if (!propsToIgnore.Contains(prop.Name))
                {                    
                    var con = new CompareProperty(
                        this.systemLeft,
                        this.systemRight,
                        this.ChannelLeft,
                        this.ChannelRight,
                        o => o == null ? null : prop.GetValue(o),
                        prop.PropertySetterCreator(),
                        prop.Name,
                        this,
                        CompareObjectType.Property);

                    this.Properties.Add(con);
                }
            }
        }

        /// <summary>
        /// Returns without adding anything unless both databases support variables. Otherwise each
        /// side's variables for this channel name are paired by variable name, with no properties
        /// ignored.
        /// </summary>
        private void AddChannelVariables()
        {
            if(!typeof(Variable).IsSupportedByBoth(DbInfo))
            {
                return;
            }

            var varsLeft = Lambda.ThisOrEmpty(this.systemLeft.GetVariables(this.Name));
            var varsRight = Lambda.ThisOrEmpty(this.systemRight.GetVariables(this.Name));

            SortedSet<string> propsToIgnore = new SortedSet<string>(new string[] { });
      
            var childObjects = Lambda.CreateChildObjects(
                varsLeft,
                varsRight,
                o => o.Name,
                this, 
                CompareObjectType.Variable,
                propsToIgnore);

            foreach (var obj in childObjects)
            {
                // Variables of a channel other than "Intern" get the channel name as their
                // FullPath.
                if(Name != "Intern")
                {
                    obj.FullPath = Name;
                }

                this.AddObject(obj);
            }
           
        }
    }
}
