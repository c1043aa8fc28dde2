/*
 * Generates, per service interface, a command enum and a serializer subclass in a collectible
 * dynamic assembly, then closes a sync, async or stream generic base over serializer, interface
 * and enum for derived proxy and stub builders. CommandMap numbers the interfaces' accessors,
 * methods and events, and that map both defines the enum literals and answers GetCommandId.
 * Initialize must run first, and its order matters: module, then IsStream, then the enum, then
 * IsAsync, then the serializer, then BaseType. Generated types are shared through a static cache
 * unless ignoreCache is set, and fixed tables give precompiled types for known interfaces.
 */
namespace RaldeRen.Communication.NetCommands.Builder;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Threading;
using Extensions;
using NetCommand;
using NetCommand.Commands;
using static RaldeRen.Communication.NetCommand.Commands.NetCommandSerializer;
using RuntimeManagement;
using RuntimeManagement.Diagnostics;
using RaldeRen.Diagnostics.Communication;
using ProjectDeployment;
using RaldeRen.Diagnostics;

#region enums

/// <summary>
/// Maps command names to the integer ids used as a command enum's literals; base commands keep
/// their enum values and interface members are numbered after them.
/// </summary>
public class CommandMap : Dictionary<string, int>
{
    private static readonly Dictionary<string, int> BaseCommandMap;
    private static readonly Dictionary<string, int> StreamBaseCommandMap;

    /// <summary>
    /// Built once per process. The base map holds AsyncCommandBase's names and values with its
    /// FirstCustomCommand name filtered out by Without, and the stream map adds StreamCommandBase's
    /// the same way; Dictionary.Add throws if a stream name is already in the base map.
    /// </summary>
    static CommandMap()
    {
        var firstCustomCommand = Enum.GetName(typeof(AsyncCommandBase), AsyncCommandBase.FirstCustomCommand);
        BaseCommandMap = EnumUtil.GetNameValueMap<AsyncCommandBase>().Without(firstCustomCommand);

        StreamBaseCommandMap = new Dictionary<string, int>(BaseCommandMap);
        var streamFirstCustomCommand = Enum.GetName(typeof(StreamCommandBase), StreamCommandBase.FirstCustomCommand);
        var streamCommandBaseValues = EnumUtil.GetNameValueMap<StreamCommandBase>().Without(streamFirstCustomCommand);
        foreach (var kvp in streamCommandBaseValues)
        {
            StreamBaseCommandMap.Add(kvp.Key, kvp.Value);
        }
    }

    /// <summary>
    /// The chained constructor runs the field initializer first, so currentCmdId is 6 here, and the
    /// stream case then raises it to 11 for its first custom command.
    /// </summary>
    private CommandMap(bool isStream)
        : this(isStream ? StreamBaseCommandMap : BaseCommandMap)
    {
        if (isStream)
        {
            this.currentCmdId = 11;
        }
    }

    /// <summary>
    /// Copies the given pairs, so adding commands never alters the static base maps.
    /// </summary>
    private CommandMap(IDictionary<string, int> dict) : base(dict) { }

    public static CommandMap FromInterface<TItf>(bool isStream = false)
    {
        return FromInterface(typeof(TItf), null, isStream);
    }

    /// <summary>
    /// Returns null for a non-interface type. When baseCmdMap is given, the new names are appended
    /// to that map and isStream is ignored, so ids continue where an earlier interface stopped.
    /// </summary>
    public static CommandMap FromInterface(Type interfaceType, CommandMap baseCmdMap = null, bool isStream = false)
    {
        if (!interfaceType.IsInterface)
        {
            DebugTrace.WriteLine(DebugTraceLevel.Error, "ProxyStubBuilder", ProxyStubBuilderTraceGroups.CommandMap, "fehler: es dürfen nur interfaces verwendet werden");
            return null;
        }

        var result = baseCmdMap ?? new CommandMap(isStream);

        // Accessor names such as get_Value and set_Value are added first; an accessor name that is
        // already in the map makes Add throw.
        foreach (var pi in interfaceType.GetProperties().SelectMany(pi => pi.GetAccessors()))
        {
            result.AddCommand(pi.Name);
        }
        foreach (var method in interfaceType.GetMethods())
        {
            // Accessors and event add/remove methods have special names and are skipped here, as
            // is a method name already present, so overloads share one id. Example: for a
            // non-stream map, if reflection returns get_Value, set_Value, then Reset, they become
            // 6, 7 and 8.
            if (!result.ContainsKey(method.Name) && !method.IsSpecialName)
            {
                result.AddCommand(method.Name);
            }
        }
        // Each event takes one id under its own name; a name already present throws.
        foreach (var eventInfo in interfaceType.GetEvents())
        {
            result.AddCommand(eventInfo.Name);
        }

        return result;
    }

    /// <summary>
    /// Starts a single map with the stream or non-stream base and passes it through FromInterface
    /// for each type, so ids run on across all interfaces in enumeration order.
    /// </summary>
    public static CommandMap FromInterfaces(IEnumerable<Type> interfaceTypes, bool isStream = false)
    {
        var result = new CommandMap(isStream);

        foreach (var itfType in interfaceTypes)
        {
            result = FromInterface(itfType, result);
        }

        return result;
    }

    private int currentCmdId = 6;

    private void AddCommand(string commandName)
    {
        this.Add(commandName, this.currentCmdId++);
    }

    internal static CommandMap FromEnum(Type enumType)
    {
        if (!enumType.IsEnum) return null;
        // Used when the enum already exists, so commands resolve to that enum's own values rather
        // than to freshly numbered ones; a non-enum type yields null.
        return new CommandMap(EnumUtil.GetNameValueMap(enumType));
    }

    public override string ToString()
    {
        var sb = new System.Text.StringBuilder().AppendLine("CommandMap:");
        foreach (var kvp in this)
        {
            // Writes one tab-indented "value = name" line per entry, e.g. "6 = get_Value".
            sb.AppendLine(string.Format("\t{0} = {1}", kvp.Value, kvp.Key));
        }
        return sb.ToString();
    }
}
#endregion

#region BuilderBase
public abstract class BuilderBase
{
    #region memberfields
    protected readonly ProxyStubBuilderTraceSource TraceSource = new ProxyStubBuilderTraceSource();
    private readonly Type serviceType; // The interface type.
    private readonly bool persistModule;
    private readonly AssemblyName AssemblyName = new("MyRuntimeTypes");

    private readonly static Type SyncSerializerBaseType = typeof(NetCommandSerializer);
    private readonly static Type AsyncSerializerBaseType = typeof(AsyncNetCommandSerializer);
    private readonly static Type StreamSerializerBaseType = typeof(StreamNetCommandSerializer);

    protected CommandMap commandMap;
    /// <summary>
    /// Handed to TypeUtil.GetAllInterfaces in the constructor when the service's interfaces are
    /// collected.
    /// </summary>
    protected readonly static Type[] NotAllowedInterfaces = new Type[] { typeof(IDisposable), typeof(INetCommandClient), typeof(IAsyncNetCommandClient), typeof(INetCommandServiceServer), typeof(INetCommandServiceClient), typeof(INetCommandChannelInfo) };
    /// <summary>
    /// Static and shared by every builder; each key is a kind prefix plus the interface's
    /// assembly-qualified name, and all access goes through the collection's SyncRoot lock.
    /// </summary>
    protected readonly static Dictionary<string, Type> builtTypeCache = [];

    private readonly string CommandEnumTypeKey;
    private readonly string SerializerTypeKey;

    protected readonly string ProxyTypeKey;
    protected readonly string StubTypeKey;

    /// <summary>
    /// Appended to generated enum names so that repeated builds for one interface get distinct
    /// names; it is only incremented while the cache lock is held.
    /// </summary>
    private static int enumCounter = 0;
    private static int serializerCounter = 0;

    private int initialized;

    protected AssemblyBuilder assemblyBuilder;
    protected ModuleBuilder moduleBuilder;
    #endregion

    #region constants
    [Obsolete("", true)]
    private const string ModuleFileName = "GeneratedModule.dll";
    private const string ModuleName = "MyRuntimeTypes";
    private const string NamespacePrefix = "RaldeRen.RuntimeTypes";

    protected readonly string Namespace;
    protected readonly string CmdEnumTypeName;
    protected readonly string SerializerTypeName;
    protected readonly string ProxyTypeName;
    protected readonly string StubTypeName;
    #endregion

    private enum MethodName { OnAddInterfaceTypes }

    /// <summary>
    /// Interfaces with a precompiled command enum; these are used even when ignoreCache is set, and
    /// their command map is read from that enum.
    /// </summary>
    private static readonly Dictionary<Type, Type> KnownCommandEnums = new Dictionary<Type, Type>
    {
        [typeof(IDebugTraceViewer)] = typeof(DebugTraceViewerCommand),
        [typeof(IDebugTrace)] = typeof(DebugTraceCommand),
        [typeof(IDebugTraceConfiguration)] = typeof(DebugTraceConfigurationCommand),
        [typeof(IProjectRegistration)] = typeof(ProjectRegistrationCommand),
        [typeof(IRuntimeControl)] = typeof(RuntimeControlCommand),
        [typeof(IServerManagerConfiguration)] = typeof(ServerManagerConfigurationCommand),
        [typeof(IServerProjectDiagnostics)] = typeof(ServerProjectDiagnosticsCommand),
        [typeof(IServerProjectManager)] = typeof(ServerProjectManagerCommand),
    };

    /// <summary>
    /// Precompiled serializers, checked before the cache and regardless of ignoreCache; the three
    /// debug-trace interfaces share one type.
    /// </summary>
    protected static readonly Dictionary<Type, Type> KnownNetCommandSerializers = new Dictionary<Type, Type>
    {
        [typeof(IDebugTraceViewer)] = typeof(DebugTraceNetCommandSerializer),
        [typeof(IDebugTrace)] = typeof(DebugTraceNetCommandSerializer),
        [typeof(IDebugTraceConfiguration)] = typeof(DebugTraceNetCommandSerializer),
        [typeof(IProjectRegistration)] = typeof(ProjectRegistrationNetCommandSerializer),
        [typeof(IRuntimeControl)] = typeof(RuntimeControlNetCommandSerializer),
        [typeof(IServerManagerConfiguration)] = typeof(ServerManagerConfigurationNetCommandSerializer),
        [typeof(IServerProjectDiagnostics)] = typeof(ServerProjectDiagnosticsNetCommandSerializer),
        [typeof(IServerProjectManager)] = typeof(ServerProjectManagerNetCommandSerializer),
    };

    /// <summary>
    /// Extra types registered in a generated serializer, looked up by the exact service interface.
    /// </summary>
    protected static readonly Dictionary<Type, Type[]> AdditionalKnownTypesForSerializers = new Dictionary<Type, Type[]>
    {
        [typeof(IProjectDeployment)] =
        [
            typeof(Version),
            typeof(ReadOnlyStreamWrapper),
            typeof(RemStreamInfo)
        ]
    };

    /// <summary>
    /// Initializes a new instance of the <see cref="BuilderBase"/> class.
    /// </summary>
    /// <param name="serviceType">Type of the service. Interface for which proxy and stub should be created</param>
    protected BuilderBase(Type serviceType, bool persistModule = false)
    {
        this.serviceType = serviceType;
        this.persistModule = persistModule;

        // The keys differ only in prefix, e.g. "Command#" or "Serializer#" followed by the
        // assembly-qualified name, so one interface has one cache slot per kind.
        this.CommandEnumTypeKey = "Command#" + serviceType.AssemblyQualifiedName;
        this.SerializerTypeKey = "Serializer#" + serviceType.AssemblyQualifiedName;
        this.ProxyTypeKey = "Proxy#" + serviceType.AssemblyQualifiedName;
        this.StubTypeKey = "Stub#" + serviceType.AssemblyQualifiedName;

        this.Namespace = NamespacePrefix + serviceType.Namespace;
        // TrimStart drops leading 'I' characters, so IRuntimeControl in namespace N gives
        // "RaldeRen.RuntimeTypes.N.RuntimeControlCommand".
        this.CmdEnumTypeName = $"{NamespacePrefix}.{serviceType.Namespace}.{serviceType.Name.TrimStart('I')}Command";
        this.SerializerTypeName = $"{NamespacePrefix}.{serviceType.Namespace}.{serviceType.Name.TrimStart('I')}Serializer";
        this.ProxyTypeName = $"{NamespacePrefix}.{serviceType.Namespace}.{serviceType.Name.TrimStart('I')}Proxy";
        this.StubTypeName = $"{NamespacePrefix}.{serviceType.Namespace}.{serviceType.Name.TrimStart('I')}Stub";

        this.Interfaces = TypeUtil.GetAllInterfaces(serviceType, NotAllowedInterfaces);
    }

    protected void Initialize(bool ignoreCache)
    {
        // Only the first call on an instance does the work; any later call returns at once.
        if (Interlocked.Exchange(ref this.initialized, 1) == 1)
            return;

        // The module must exist before GenerateBaseTypeParameters, which defines the enum and the
        // serializer in it.
        this.InitializeModuleBuilder();

        this.GenerateBaseTypeParameters(ignoreCache);

        var unconstructedBaseType = this.IsStream ? this.StreamUnconstructedBaseType : (this.IsAsync ? this.AsyncUnconstructedBaseType : this.SyncUnconstructedBaseType);
        // Stream wins over async and async over sync; the chosen open generic is closed over
        // serializer, service interface and command enum, in that order.
        this.BaseType = unconstructedBaseType.MakeGenericType(this.NetCommandSerializerType, this.serviceType, this.CommandEnumType);

        OnInitialized();
    }

    /// <summary>
    /// Post processing per concrete builder just before returning the new service object in the CreateProxy/-Stub methods
    /// </summary>
    protected virtual void OnInitialized() { }

    private void InitializeModuleBuilder()
    {
        this.TraceSource.TraceVerbose(ProxyStubBuilderTraceGroups.Base, "InitializeModuleBuilder");
        using (this.TraceSource.GetDurationTracker(ProxyStubBuilderTraceGroups.Performance, "InitializeModuleBuilder"))
        {
            this.assemblyBuilder = AssemblyBuilder.DefineDynamicAssembly(this.AssemblyName, AssemblyBuilderAccess.RunAndCollect);
            this.moduleBuilder = assemblyBuilder.DefineDynamicModule(ModuleName);
        }
    }

    protected abstract Type SyncUnconstructedBaseType { get; }
    protected abstract Type AsyncUnconstructedBaseType { get; }
    protected abstract Type StreamUnconstructedBaseType { get; }

    /// <summary>
    /// Set in the constructor and fixed afterwards; every member scan and dependent-type analysis
    /// works on this set.
    /// </summary>
    protected IEnumerable<Type> Interfaces { get; private set; }
    protected Type CommandEnumType { get; private set; }
    protected Type NetCommandSerializerType { get; private set; }
    protected Type BaseType { get; set; }

    internal void SaveAssembly(ImageFileMachine platform, string directory = null)
    {
    }

    protected virtual void OnSaveAssembly()
    {
    }

    protected virtual string AssemblyFileName
    {
        get { throw new NotSupportedException(); }
    }

    protected bool IsAsync { get; private set; }
    protected bool IsStream { get; private set; }

    protected static FieldBuilder BuildPrivateNameField(TypeBuilder typeBuilder)
    {
        return typeBuilder.DefineField(FieldName.name.ToString(), typeof(string), FieldAttributes.Private);
    }

    /// <summary>
    /// Reads the map built or loaded in Initialize; an unknown name throws KeyNotFoundException.
    /// </summary>
    protected int GetCommandId(string cmdName)
    {
        this.TraceSource.WriteLine(DebugTraceLevel.Verbose, ProxyStubBuilderTraceGroups.Base, "GetCommandId({0})", cmdName);
        return this.commandMap[cmdName];
    }

    private void GenerateBaseTypeParameters(bool ignoreCache)
    {
        this.TraceSource.TraceVerbose(ProxyStubBuilderTraceGroups.Base, "Generating command-enum & serializer for interface '{0}'", this.serviceType.Name);

        using (this.TraceSource.GetDurationTracker(ProxyStubBuilderTraceGroups.Performance, "GenerateBaseTypeParameters"))
        {
            IEnumerable<Type> knownTypes;
            using (this.TraceSource.GetDurationTracker(ProxyStubBuilderTraceGroups.Performance, "GenerateBaseTypeParameters->TypeUtil.GetDependentTypes"))
            {
                knownTypes = TypeUtil.GetDependentTypesV2(this.Interfaces);
            }
            // IsStream is set when a dependent type is a construction of IReadOnlyStream<> or
            // IDynamicReadOnlyStream<>, or is a CancellationToken. It has to be known before
            // BuildCommands, because it picks the base map and the first custom id.
            foreach (var knownType in knownTypes)
            {
                if (knownType.IsGenericType)
                {
                    var genTypeDef = knownType.GetGenericTypeDefinition();
                    if (genTypeDef == typeof(IReadOnlyStream<>) || genTypeDef == typeof(IDynamicReadOnlyStream<>))
                    {
                        this.IsStream = true;
                        break;
                    }
                }
                else if (knownType == typeof(CancellationToken))
                {
                    this.IsStream = true;
                    break;
                }
            }

            // BuildCommands runs before IsAsync is read, because IsAsync comes from the enum type
            // it produces or finds, and BuildSerializer needs IsAsync to pick its base type.
            this.BuildCommands(ignoreCache);

            // Async command base enum has more commands.
            this.IsAsync = this.CommandEnumType.IsAsyncCommandBase();

            // Generate serializer.
            this.BuildSerializer(ignoreCache);
        }
    }

    private void BuildSerializer(bool ignoreCache)
    {
        this.TraceSource.TraceVerbose(ProxyStubBuilderTraceGroups.Base, "BuildSerializer");

        using (this.TraceSource.GetDurationTracker(ProxyStubBuilderTraceGroups.Performance, "BuildSerializer"))
        {
            // The lock spans lookup, generation and insertion, so two builders for one interface
            // cannot both add the key, which Dictionary.Add would reject.
            lock (((ICollection)builtTypeCache).SyncRoot)
            {
                // A precompiled serializer is taken even with ignoreCache; the cache is consulted
                // only when ignoreCache is false.
                if (KnownNetCommandSerializers.TryGetValue(this.serviceType, out var serializerType)
                    || (!ignoreCache && builtTypeCache.TryGetValue(this.SerializerTypeKey, out serializerType)))
                {
                    this.TraceSource.TraceVerbose(ProxyStubBuilderTraceGroups.Base, "\tusing existing serializer type '{0}'", serializerType.Name);
                    this.NetCommandSerializerType = serializerType;
                }
                else
                {
                    this.TraceSource.TraceVerbose(ProxyStubBuilderTraceGroups.Base, "\tanalyze interface to find used types");

                    // Analyze interface: Get all dependend types.
                    var knownTypes = TypeUtil.GetDependentTypesV2(this.Interfaces);
                    if (AdditionalKnownTypesForSerializers.TryGetValue(this.serviceType, out var additionalKnownTypes))
                    {
                        knownTypes = knownTypes.Concat(additionalKnownTypes);
                    }

                    // Stream serializers also always know the stream info, change, status and
                    // cancellation types.
                    if (this.IsStream)
                    {
                        knownTypes = knownTypes.Concat(new[]
                        {
                            typeof(RemStreamInfo),
                            typeof(StreamChangedEventArgs),
                            typeof(StreamOperationStatus),
                            typeof(RemCancellationToken),
                        });
                    }
                    // DateTimeOffset is registered for every generated serializer.
                    knownTypes = knownTypes.Concat(new[] { typeof(DateTimeOffset) });

                    // Create serializer type.
                    this.NetCommandSerializerType = this.BuildNetCommandSerializerType(knownTypes);

                    // With ignoreCache, the new type serves only this builder and is never reused.
                    if (!ignoreCache)
                    {
                        builtTypeCache.Add(this.SerializerTypeKey, this.NetCommandSerializerType);
                    }
                }
            }
        }
    }

    private void BuildCommands(bool ignoreCache)
    {
        this.TraceSource.TraceVerbose(ProxyStubBuilderTraceGroups.Base, "Build command-enum type");

        using (this.TraceSource.GetDurationTracker(ProxyStubBuilderTraceGroups.Performance, "BuildCommands"))
        {
            // Build command enum type from interfaces.
            lock (((ICollection)builtTypeCache).SyncRoot)
            {
                // The order of precedence matches the serializer's: known enum, then the cache
                // unless ignoreCache is set, otherwise generate. The map of a known or cached enum
                // comes from FromEnum, so the ids match that enum.
                if (KnownCommandEnums.TryGetValue(this.serviceType, out var commandEnumType)
                    || (!ignoreCache && builtTypeCache.TryGetValue(CommandEnumTypeKey, out commandEnumType)))
                {
                    this.TraceSource.TraceVerbose(ProxyStubBuilderTraceGroups.Base, "\tusing existing command-enum type '{0}'", commandEnumType.Name);
                    this.CommandEnumType = commandEnumType;
                    this.commandMap = CommandMap.FromEnum(this.CommandEnumType);
                }
                else
                {
                    this.TraceSource.TraceVerbose(ProxyStubBuilderTraceGroups.Base, "\tanalyzing interface members to build command-enum");

                    this.commandMap = CommandMap.FromInterfaces(this.Interfaces, this.IsStream);
                    this.CommandEnumType = this.BuildEnumType(this.commandMap);

                    if (!ignoreCache)
                    {
                        builtTypeCache.Add(this.CommandEnumTypeKey, this.CommandEnumType);
                    }
                }
            }

            this.TraceSource.TraceVerbose(ProxyStubBuilderTraceGroups.CommandMap, this.commandMap.ToString());
        }
    }

    private Type BuildEnumType(IDictionary<string, int> nameValueDict)
    {
        // With the counter at 3, an interface IValueService in namespace N gets an enum named
        // "RaldeRen.RuntimeTypes.N.ValueServiceCommand3".
        var typeName = CmdEnumTypeName + enumCounter++;
        var enumBuilder = this.moduleBuilder.DefineEnum(typeName, TypeAttributes.Public, typeof(int));

        // Literals are defined from the map pairs, so each enum value equals its command id.
        nameValueDict
            .ForEach(kvp => enumBuilder.DefineLiteral(kvp.Key, kvp.Value));

        return enumBuilder.CreateTypeInfo().AsType();
    }

    protected Type BuildNetCommandSerializerType(IEnumerable<Type> knownTypes)
    {
        this.TraceSource.TraceVerbose(ProxyStubBuilderTraceGroups.Base, "BuildNetCommandSerializerType; knownTypes={0}", knownTypes.JoinNames(", "));
        // The base is picked as for BaseType: the stream serializer, then async, then sync.
        var baseTypeToUse = this.IsStream ? StreamSerializerBaseType : (this.IsAsync ? AsyncSerializerBaseType : SyncSerializerBaseType);
        var typeName = NamespacePrefix + serviceType.FullName + "NetCmdSerializer" + serializerCounter++;
        var typeBuilder = this.moduleBuilder.DefineType(SerializerTypeName,
                                                        TypeAttributes.Public,
                                                        baseTypeToUse);

        typeBuilder.DefineDefaultConstructor(System.Reflection.MethodAttributes.Public);

        // protected override void OnAddInterfaceTypes(KnownTypeCache types)
        const MethodAttributes MethodAttributes = MethodAttributes.Family
                                                  | MethodAttributes.Private
                                                  | MethodAttributes.Final
                                                  | MethodAttributes.Virtual
                                                  | MethodAttributes.HideBySig
                                                  | MethodAttributes.NewSlot;

        var onAddInterfacesMethodBuilder = typeBuilder.DefineMethod(MethodName.OnAddInterfaceTypes.ToString(), MethodAttributes, typeof(void),
                                                                    new[] { typeof(KnownTypeCache) });

        // For each known type the IL loads argument 1, the KnownTypeCache (argument 0 is this),
        // pushes the constant 1 and calls AddType<T> closed over that type; e.g. two known types
        // give two such calls before the return.
        var methodILGenerator = onAddInterfacesMethodBuilder.GetILGenerator();
        foreach (var knownType in knownTypes)
        {
            methodILGenerator
                .LoadArgument(1)
                .LoadConstant(1)
                .CallVirtual(MethodInfos.KnownTypeCache_AddType.MakeGenericMethod(knownType));
        }
        methodILGenerator.Return();

        // Binds the generated method as the override of
        // AsyncNetCommandSerializer.OnAddInterfaceTypes, so the base serializer reaches it through
        // that virtual.
        typeBuilder.DefineMethodOverride(onAddInterfacesMethodBuilder, MethodInfos.AsyncNetCommandSerializer_OnAddInterfaceTypes);

        return typeBuilder.CreateTypeInfo().AsType();
    }
}
#endregion
