/*
 * Turns objects into a tagged binary stream and back for net commands. Each value is written as a
 * one-byte kind marker (null, plain, enum, array, array of arrays) and a four-byte type id taken
 * from KnownTypeCache, followed by its payload. Serialize and Deserialize dispatch on the same
 * markers in mirrored order, recursing into array items and, through GenericSerializer, into the
 * public properties and fields of registered types. Type ids are list positions fixed on the first
 * cache lookup, when the built-in types and the subclass's OnAddInterfaceTypes registrations are
 * added, so both ends must register the same types in the same order; the arrayOptimizationEnabled
 * flag is not written to the stream and must match on both sides.
 */
namespace RaldeRen.Communication.NetCommand.Commands;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using RaldeRen.NetCommands;

/// <summary>
/// Subclasses supply their own message types through OnAddInterfaceTypes. Each instance owns its
/// own cache, so ids are per instance, but identical registrations give identical ids.
/// </summary>
public abstract class NetCommandSerializer
{
    /// <summary>
    /// Id written after a Null marker. int.MaxValue can never be a list position, and Deserialize
    /// returns null before looking it up.
    /// </summary>
    public const int NoneType = int.MaxValue;

    private readonly KnownTypeCache knownTypeCache = new();

    public NetCommandSerializer()
    {
        // Only wires the callback. Registration waits until the cache is first indexed, so the
        // subclass's OnAddInterfaceTypes runs lazily inside Initialize, under its lock, not during
        // construction.
        knownTypeCache.OnAddInterfaceTypesAction = OnInternalAddInterfaceTypes;
    }

    /// <summary>
    /// Two-way map between types and wire ids, where an id is the type's position in knownTypeList.
    /// Any lookup triggers one-time initialization; after that the set is frozen and AddType
    /// throws.
    /// </summary>
    public class KnownTypeCache
    {
        private readonly Dictionary<Type, int> indexCache = new();
        private readonly List<Type> knownTypeList = new();
        private readonly object thisLock = new();
        /// <summary>
        /// The indexers read this without the lock. Being volatile, together with the re-check
        /// inside Initialize, means one thread builds the lists while others block on the lock and
        /// then return once it is done.
        /// </summary>
        private volatile bool isInitialized;
        /// <summary>
        /// Set by the outer constructor to the subclass hook. It is called once, between the
        /// built-in types and the two trailing ones.
        /// </summary>
        internal Action<KnownTypeCache> OnAddInterfaceTypesAction;

        public void AddType<T>() => AddType<T>(false);

        /// <summary>
        /// With saveAdd true, a type already present is skipped. With false, a duplicate type makes
        /// Dictionary.Add throw ArgumentException.
        /// </summary>
        public void AddType<T>(bool saveAdd)
        {
            if (isInitialized)
            {
                throw new InvalidOperationException("TypeCache already initialized");
            }

            var type = typeof(T);
            if (saveAdd && indexCache.ContainsKey(type))
            {
                return;
            }
            knownTypeList.Add(type);
            // The stored index is the position just appended. For example, the first type added
            // gets 0 and the tenth gets 9.
            indexCache.Add(type, knownTypeList.Count - 1);
        }

        /// <summary>
        /// Maps an id to a type. Any id outside the list, including -1 and NoneType, yields null
        /// instead of throwing.
        /// </summary>
        public Type this[int index]
        {
            get
            {
                if (!isInitialized)
                {
                    Initialize();
                }

                if (index >= 0 && index < knownTypeList.Count)
                {
                    return knownTypeList[index];
                }
                return null;
            }
        }

        /// <summary>
        /// Maps a type to an id. Unregistered types give -1, which IsWellKnownType uses as its
        /// test.
        /// </summary>
        public int this[Type type]
        {
            get
            {
                if (!isInitialized)
                {
                    Initialize();
                }

                if (indexCache.ContainsKey(type))
                {
                    return indexCache[type];
                }
                return -1;
            }
        }

        private void Initialize()
        {
            lock (thisLock)
            {
                if (isInitialized)
                {
                    return;
                }

                // The order here defines the wire ids: bool is 0, byte 1, and so on up to
                // CommandVersion at 22. Inserting or reordering a line shifts every id after it,
                // so streams written with the old order no longer decode.
                AddType<bool>();
                AddType<byte>();
                AddType<char>();
                AddType<DateTime>();
                AddType<double>();
                AddType<short>();
                AddType<int>();
                AddType<long>();
                AddType<object>();
                AddType<sbyte>();
                AddType<float>();
                AddType<string>();
                AddType<ushort>();
                AddType<uint>();
                AddType<ulong>();
                AddType<Guid>();
                AddType<Uri>();
                AddType<TimeSpan>();
                AddType<CommandDataFormat>();
                AddType<CommandDirection>();
                AddType<CommandFrameVersion>();
                AddType<CommandType>();
                AddType<CommandVersion>();
                // Subclass types start at id 23. AddType calls made from the callback pass the
                // isInitialized check because the flag is still false here.
                if (OnAddInterfaceTypesAction != null)
                {
                    OnAddInterfaceTypesAction(this);
                }
                // These two are added after the subclass types, so their ids depend on how many
                // the subclass registered. With three subclass types, DateTimeOffset gets 26 and
                // decimal 27. A subclass that already added either one keeps its own id because
                // saveAdd skips the duplicate.
                AddType<DateTimeOffset>(true);
                AddType<decimal>(true);
                // Set last, so lock-free readers see true only once the lists are complete.
                isInitialized = true;
            }
        }
    }

    #region Deserialize

    /// <summary>
    /// For a value-type T, a Null marker on the stream makes the unboxing cast throw. Reference and
    /// nullable types receive null instead.
    /// </summary>
    public T Deserialize<T>(BinaryReader reader, bool arrayOptimizationEnabled = false)
    {
        if (reader == null)
        {
            throw new ArgumentNullException(nameof(reader));
        }

        return (T)Deserialize(reader, arrayOptimizationEnabled);
    }

    public void Deserialize<T>(BinaryReader reader, out T parameter, bool arrayOptimizationEnabled = false)
    {
        if (reader == null)
        {
            throw new ArgumentNullException(nameof(reader));
        }

        parameter = (T)Deserialize(reader, arrayOptimizationEnabled);
    }

    /// <summary>
    /// Reads the five-byte header, then branches in a fixed order: null, arrays, enums, simple
    /// types, and then any other registered id, which is decoded member by member. Ids that map to
    /// no type fall through to the exception.
    /// </summary>
    public object Deserialize(BinaryReader reader, bool arrayOptimizationEnabled = false)
    {
        if (reader == null)
        {
            throw new ArgumentNullException(nameof(reader));
        }

        DeserializeDataType(reader, out var serializedDataTypeExt, out var serializedDataTypeId);

        if (serializedDataTypeExt == SerializedDataTypeExt.Null)
        {
            return null;
        }
        if (serializedDataTypeExt == SerializedDataTypeExt.Array || serializedDataTypeExt == SerializedDataTypeExt.ArrayArray)
        {
            return DeserializeArray(reader, serializedDataTypeId, serializedDataTypeExt, arrayOptimizationEnabled);
        }
        if (serializedDataTypeExt == SerializedDataTypeExt.Enum)
        {
            return DeserializeEnum(reader, serializedDataTypeId, arrayOptimizationEnabled);
        }
        if (IsSimpleType(serializedDataTypeId))
        {
            return DeserializeSimple(reader, serializedDataTypeId);
        }
        // Reached only for registered ids that are not simple, such as the Command* types or
        // subclass message types. A fresh GenericSerializer creates the instance and reads its
        // members in Order-attribute order.
        if (IWellKnownType(serializedDataTypeId))
        {
            return GenericSerializer.GetSerializer(knownTypeCache[serializedDataTypeId], this).Deserialize(reader, arrayOptimizationEnabled);
        }
        throw new InvalidOperationException("Unsupported parameter type. Type=" + serializedDataTypeId);
    }

    /// <summary>
    /// Reads only the payload, with no header, so both the header path and optimized array items
    /// can use it. Returns null for an unknown id or for a registered type that no branch below
    /// handles.
    /// </summary>
    public object DeserializeSimple(BinaryReader reader, int serializedDataTypeId)
    {
        var type = knownTypeCache[serializedDataTypeId];
        if (type != null)
        {
            // Guid, Uri, TimeSpan and DateTimeOffset all have TypeCode.Object, so they must be
            // matched before the switch. Each one mirrors the layout SerializeSimple writes; for
            // example, a Guid is exactly 16 raw bytes.
            if (type == typeof(Guid))
            {
                return new Guid(reader.ReadBytes(16));
            }
            if (type == typeof(Uri))
            {
                return new Uri(reader.ReadString(), UriKind.RelativeOrAbsolute);
            }
            if (type == typeof(TimeSpan))
            {
                return new TimeSpan(reader.ReadInt64());
            }
            // The first long is DateTime.ToBinary of the offset's clock time, and the second is
            // the offset in ticks.
            if (type == typeof(DateTimeOffset))
            {
                var ticks = reader.ReadInt64();
                var offset = reader.ReadInt64();
                return new DateTimeOffset(DateTime.FromBinary(ticks), new TimeSpan(offset));
            }
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Boolean:
                    return reader.ReadBoolean();
                case TypeCode.Byte:
                    return reader.ReadByte();
                case TypeCode.Char:
                    return reader.ReadChar();
                case TypeCode.DateTime:
                    return DateTime.FromBinary(reader.ReadInt64());
                case TypeCode.Decimal:
                    return reader.ReadDecimal();
                case TypeCode.Double:
                    return reader.ReadDouble();
                case TypeCode.Int16:
                    return reader.ReadInt16();
                case TypeCode.Int32:
                    return reader.ReadInt32();
                case TypeCode.Int64:
                    return reader.ReadInt64();
                case TypeCode.SByte:
                    return reader.ReadSByte();
                case TypeCode.Single:
                    return reader.ReadSingle();
                case TypeCode.String:
                    return reader.ReadString();
                case TypeCode.UInt16:
                    return reader.ReadUInt16();
                case TypeCode.UInt32:
                    return reader.ReadUInt32();
                case TypeCode.UInt64:
                    return reader.ReadUInt64();
            }
        }
        return null;
    }

    /// <summary>
    /// After the header, the layout is an Int32 count followed by the items. Items are read either
    /// bare through DeserializeSimple or each with its own header through Deserialize, matching the
    /// choice SerializeEnumerable made.
    /// </summary>
    public Array DeserializeArray(BinaryReader reader, int serializedDataTypeId, SerializedDataTypeExt serializedDataTypeExt, bool arrayOptimizationEnabled)
    {
        var arrayLength = reader.ReadInt32();
        // Negative counts are rejected. On seekable streams, a count larger than the bytes left is
        // rejected too, since every item takes at least one byte. For example, a count of 1000
        // with 10 bytes remaining throws before any array is allocated.
        if (arrayLength < 0 || (reader.BaseStream.CanSeek && arrayLength > reader.BaseStream.Length - reader.BaseStream.Position))
        {
            throw new InvalidDataException("Invalid array length. Length=" + arrayLength);
        }
        var type = knownTypeCache[serializedDataTypeId];
        // For ArrayArray the id names the innermost element type, so the items are themselves
        // arrays. Id 6 (int) gives items of int[] and a result of int[][]. The array type is
        // looked up by name in the element type's assembly.
        if (serializedDataTypeExt == SerializedDataTypeExt.ArrayArray)
        {
            type = type.Assembly.GetType(type.FullName + "[]");
        }
        // Optimization never applies to arrays of arrays. The flag comes from the caller, not the
        // stream, so a mismatch with the writer misreads every item.
        var useOptimization = arrayOptimizationEnabled && IsSimpleType(type) && serializedDataTypeExt == SerializedDataTypeExt.Array;
        if (useOptimization && knownTypeCache[serializedDataTypeId] == typeof(byte))
        {
            // Byte arrays are stored as raw bytes, one per item, and are read in a single call.
            return reader.ReadBytes(arrayLength);
        }
        var array = Array.CreateInstance(type, arrayLength);
        for (var i = 0; i < arrayLength; i++)
        {
            var item = useOptimization ? DeserializeSimple(reader, serializedDataTypeId) : Deserialize(reader, arrayOptimizationEnabled);
            array.SetValue(item, i);
        }
        return array;
    }

    /// <summary>
    /// The stream holds the enum's id followed by a full value of the underlying type, header
    /// included. Enum.ToObject converts that integral value to the enum type.
    /// </summary>
    public Enum DeserializeEnum(BinaryReader reader, int serializedDataTypeId, bool arrayOptimizationEnabled)
    {
        var type = knownTypeCache[serializedDataTypeId];
        var item = Deserialize(reader, arrayOptimizationEnabled);
        return (Enum)Enum.ToObject(type, item);
    }

    /// <summary>
    /// Header layout: one marker byte, then a little-endian Int32 id, five bytes in all.
    /// </summary>
    public void DeserializeDataType(BinaryReader reader, out SerializedDataTypeExt serializedDataTypeExt, out int serializedDataTypeId)
    {
        serializedDataTypeExt = (SerializedDataTypeExt)reader.ReadByte();
        serializedDataTypeId = reader.ReadInt32();
    }

    #endregion Deserialize

    #region Serialize

    /// <summary>
    /// Branch order matters here. A string implements IEnumerable&lt;char&gt;, but the simple-type
    /// test catches it first, so it is written as a string, not a char array. Null becomes a bare
    /// Null header with no payload.
    /// </summary>
    public void Serialize(BinaryWriter writer, object parameter, bool arrayOptimizationEnabled = false)
    {
        if (parameter == null)
        {
            SerializeDataType(writer, SerializedDataTypeExt.Null, NoneType);
            return;
        }

        var parameterType = parameter.GetType();
        if (IsSimpleType(parameterType))
        {
            SerializeSimple(writer, parameter, parameterType, true);
        }
        else if (parameter is IEnumerable enumerable)
        {
            SerializeEnumerable(writer, enumerable, arrayOptimizationEnabled);
        }
        else if (parameterType.IsEnum)
        {
            var elementEnum = (Enum)parameter;
            SerializeEnum(writer, elementEnum);
        }
        else if (IsWellKnownType(parameterType))
        {
            // Registered non-simple types get a None header with their id, followed by each
            // eligible member serialized recursively.
            SerializeDataType(writer, SerializedDataTypeExt.None, knownTypeCache[parameterType]);
            GenericSerializer.GetSerializer(parameterType, this).Serialize(writer, parameter, arrayOptimizationEnabled);
        }
        else
        {
            throw new InvalidOperationException("Unsupported parameter type. Type=" + parameterType);
        }
    }

    public void SerializeDataType(BinaryWriter writer, SerializedDataTypeExt serializedDataTypeExt, int serializedDataTypeId)
    {
        writer.Write((byte)serializedDataTypeExt);
        writer.Write(serializedDataTypeId);
    }

    /// <summary>
    /// With includeDataTypeInformations false, only the payload is written; optimized array items
    /// use this because the array header already carries their type. A null string is written as
    /// empty, so inside an optimized array it reads back as an empty string.
    /// </summary>
    public void SerializeSimple(BinaryWriter writer, object parameter, Type parameterType, bool includeDataTypeInformations)
    {
        if (includeDataTypeInformations)
        {
            var serializedDataTypeExt = SerializedDataTypeExt.None;
            var serializedDataTypeId = knownTypeCache[parameterType];
            SerializeDataType(writer, serializedDataTypeExt, serializedDataTypeId);
        }
        if (parameterType == typeof(bool))
        {
            writer.Write((bool)parameter);
        }
        else if (parameterType == typeof(byte))
        {
            writer.Write((byte)parameter);
        }
        else if (parameterType == typeof(char))
        {
            writer.Write((char)parameter);
        }
        else if (parameterType == typeof(DateTime))
        {
            var dateTime = (DateTime)parameter;
            writer.Write(dateTime.ToBinary());
        }
        else if (parameterType == typeof(DateTimeOffset))
        {
            var dateTimeOffset = (DateTimeOffset)parameter;
            // The first value is the offset's clock time. The offset ticks follow so that
            // DeserializeSimple can rebuild the same moment.
            writer.Write(dateTimeOffset.DateTime.ToBinary());
            writer.Write(dateTimeOffset.Offset.Ticks);
        }
        else if (parameterType == typeof(decimal))
        {
            writer.Write((decimal)parameter);
        }
        else if (parameterType == typeof(double))
        {
            writer.Write((double)parameter);
        }
        else if (parameterType == typeof(short))
        {
            writer.Write((short)parameter);
        }
        else if (parameterType == typeof(int))
        {
            writer.Write((int)parameter);
        }
        else if (parameterType == typeof(long))
        {
            writer.Write((long)parameter);
        }
        else if (parameterType == typeof(sbyte))
        {
            writer.Write((sbyte)parameter);
        }
        else if (parameterType == typeof(float))
        {
            writer.Write((float)parameter);
        }
        else if (parameterType == typeof(string))
        {
            writer.Write((string)parameter ?? String.Empty);
        }
        else if (parameterType == typeof(ushort))
        {
            writer.Write((ushort)parameter);
        }
        else if (parameterType == typeof(uint))
        {
            writer.Write((uint)parameter);
        }
        else if (parameterType == typeof(ulong))
        {
            writer.Write((ulong)parameter);
        }
        else if (parameterType == typeof(Guid))
        {
            var guid = (Guid)parameter;
            // ToByteArray yields 16 bytes, the fixed count DeserializeSimple reads back.
            writer.Write(guid.ToByteArray());
        }
        else if (parameterType == typeof(Uri))
        {
            var uri = (Uri)parameter;
            writer.Write(uri?.ToString() ?? String.Empty);
        }
        else if (parameterType == typeof(TimeSpan))
        {
            var timeSpan = (TimeSpan)parameter;
            writer.Write(timeSpan.Ticks);
        }
    }


    /// <summary>
    /// Writes an Enum header with the enum's own id, then the numeric value with a full header for
    /// its underlying type. An int-based enum registered at 23 produces marker Enum, id 23, marker
    /// None, id 6, then four value bytes. An unregistered enum gets id -1.
    /// </summary>
    public void SerializeEnum(BinaryWriter writer, Enum elementEnum)
    {
        GetSerializedDataType(elementEnum.GetType(), out var serializedDataTypeExt, out var serializedDataTypeId);
        SerializeDataType(writer, SerializedDataTypeExt.Enum, serializedDataTypeId);
        var enumUnderlyingType = Enum.GetUnderlyingType(elementEnum.GetType());
        SerializeSimple(writer, elementEnum, enumUnderlyingType, true);
    }

    /// <summary>
    /// The header uses the element type's id. An int[] is written as Array with id 6, an int[][] as
    /// ArrayArray with id 6, and an untyped collection as Array with the object id 8. The Int32
    /// count follows, then the items.
    /// </summary>
    public void SerializeEnumerable(BinaryWriter writer, IEnumerable enumerable, bool arrayOptimizationEnabled)
    {
        var listType = enumerable.GetType();
        var useOptimization = IsTypedEnumerable(listType, out var elementType);
        GetSerializedDataType(elementType, out var serializedDataTypeExt, out var serializedDataTypeId);
        serializedDataTypeExt = serializedDataTypeExt == SerializedDataTypeExt.Array ? SerializedDataTypeExt.ArrayArray : SerializedDataTypeExt.Array;
        SerializeDataType(writer, serializedDataTypeExt, serializedDataTypeId);
        // Sequences that are not ICollection are enumerated twice, once here and once below. They
        // must yield the same items both times, or the count will not match the items written.
        var count = Count(enumerable);
        writer.Write(count);
        // Items are written bare only when the caller asks, the element type is known and that
        // type is simple. Otherwise each item carries its own header, which also lets untyped
        // collections hold mixed or null values.
        var simpleTypeOptimization = arrayOptimizationEnabled && useOptimization && IsSimpleType(elementType);
        if (simpleTypeOptimization && elementType == typeof(byte))
        {
            // An array whose element type is byte is a byte[] and is written directly; other byte
            // sequences are copied to an array first. BinaryWriter.Write(byte[]) writes no length
            // and relies on the count already written.
            if (enumerable is Array)
            {
                writer.Write((byte[])enumerable);
            }
            else
            {
                var enumerableByte = (IEnumerable<byte>)enumerable;
                var bytes = enumerableByte.ToArray();
                writer.Write(bytes);
            }
        }
        else
        {
            foreach (var item in enumerable)
            {
                if (simpleTypeOptimization)
                {
                    SerializeSimple(writer, item, elementType, false);

                }
                else
                {
                    Serialize(writer, item, arrayOptimizationEnabled);
                }
            }
        }
    }

    /// <summary>
    /// An ICollection gives its count without enumerating. Anything else is walked once, and the
    /// enumerator is disposed if it supports that.
    /// </summary>
    public static int Count(IEnumerable data)
    {
        if (data is ICollection collection)
        {
            return collection.Count;
        }

        var result = 0;
        var enumerator = data.GetEnumerator();
        using var disper = enumerator as IDisposable;
        while (enumerator.MoveNext())
        {
            result++;
        }
        return result;
    }

    /// <summary>
    /// Finds the element type from the array, from the type itself when it is IEnumerable&lt;T&gt;,
    /// or from the first IEnumerable&lt;T&gt; among its interfaces; List&lt;string&gt; gives
    /// string. Non-generic collections fall back to object and return false, which turns
    /// optimization off.
    /// </summary>
    private bool IsTypedEnumerable(Type listType, out Type elementType)
    {
        if (listType.IsArray)
        {
            elementType = listType.GetElementType();
            return true;
        }
        if (listType.IsGenericType && listType.GetGenericTypeDefinition() == typeof(IEnumerable<>))
        {
            elementType = listType.GetGenericArguments()[0];
            return true;
        }

        var enumerableInterface = listType.GetInterfaces().FirstOrDefault(t => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(IEnumerable<>));
        if (enumerableInterface != null)
        {
            // IEnumerable<T>
            elementType = enumerableInterface.GetGenericArguments()[0];
            return true;
        }
        elementType = typeof(object);
        return false;
    }

    /// <summary>
    /// Unknown ids map to null and therefore count as not simple.
    /// </summary>
    public bool IsSimpleType(int serializedDataTypeId)
    {
        var parameterType = knownTypeCache[serializedDataTypeId];
        return parameterType != null && IsSimpleType(parameterType);
    }

    /// <summary>
    /// These are the types written as bare payloads by SerializeSimple and read by
    /// DeserializeSimple, and all of them are registered in the cache. Adding a type here needs
    /// matching branches in both of those methods.
    /// </summary>
    public bool IsSimpleType(Type parameterType)
    {
        if (parameterType != null && (parameterType == typeof(bool) ||
                                      parameterType == typeof(byte) ||
                                      parameterType == typeof(char) ||
                                      parameterType == typeof(DateTime) ||
                                      parameterType == typeof(DateTimeOffset) ||
                                      parameterType == typeof(decimal) ||
                                      parameterType == typeof(double) ||
                                      parameterType == typeof(short) ||
                                      parameterType == typeof(int) ||
                                      parameterType == typeof(long) ||
                                      parameterType == typeof(sbyte) ||
                                      parameterType == typeof(float) ||
                                      parameterType == typeof(string) ||
                                      parameterType == typeof(ushort) ||
                                      parameterType == typeof(uint) ||
                                      parameterType == typeof(ulong) ||
                                      parameterType == typeof(Guid) ||
                                      parameterType == typeof(Uri) ||
                                      parameterType == typeof(TimeSpan)))
        {
            return true;
        }
        return false;
    }


    /// <summary>
    /// True for any registered type, including simple ones and object. Serialize reaches this check
    /// only after the simple, enumerable and enum branches.
    /// </summary>
    public bool IsWellKnownType(Type parameterType)
    {
        return knownTypeCache[parameterType] >= 0;
    }

    /// <summary>
    /// Id-based counterpart of IsWellKnownType: true for any id that maps to a registered type.
    /// </summary>
    private bool IWellKnownType(int serializedDataTypeId)
    {
        return knownTypeCache[serializedDataTypeId] != null;
    }

    /// <summary>
    /// Works out the marker and id for a type: enums give Enum, one level of array gives Array, and
    /// arrays of arrays give ArrayArray, always with the innermost element's id. Called on an array
    /// of enums or on a three-level array, it throws, because the element's marker is then neither
    /// None nor Array.
    /// </summary>
    public void GetSerializedDataType(Type parameterType, out SerializedDataTypeExt serializedDataTypeExt, out int serializedDataTypeId)
    {
        if (parameterType.IsEnum)
        {
            serializedDataTypeExt = SerializedDataTypeExt.Enum;
            serializedDataTypeId = knownTypeCache[parameterType];
        }
        else if (parameterType.IsArray)
        {
            serializedDataTypeExt = SerializedDataTypeExt.Array;
            var elementType = parameterType.GetElementType();
            GetSerializedDataType(elementType, out var localSerializedDataTypeExt, out var localSerializedDataTypeId);
            if (localSerializedDataTypeExt == SerializedDataTypeExt.Array)
            {
                serializedDataTypeExt = SerializedDataTypeExt.ArrayArray;
            }
            else if (localSerializedDataTypeExt != SerializedDataTypeExt.None)
            {
                throw new InvalidOperationException("localSerializedDataTypeExt != SerializedDataTypeExt.None. ParamterType=" + parameterType);
            }
            serializedDataTypeId = localSerializedDataTypeId;
        }
        else
        {
            serializedDataTypeExt = SerializedDataTypeExt.None;
            serializedDataTypeId = knownTypeCache[parameterType];
        }
    }

    /// <summary>
    /// Returns the full type, unlike DeserializeArray, which builds the element type. With id 6 it
    /// gives int, int[] or int[][] for None, Array or ArrayArray, and an Enum marker returns the
    /// enum type itself.
    /// </summary>
    public Type GetSystemDataType(SerializedDataTypeExt serializedDataTypeExt, int serializedDataTypeId)
    {
        var type = knownTypeCache[serializedDataTypeId];
        if (serializedDataTypeExt == SerializedDataTypeExt.Array)
        {
            type = type.Assembly.GetType(type.FullName + "[]");
        }
        if (serializedDataTypeExt == SerializedDataTypeExt.ArrayArray)
        {
            type = type.Assembly.GetType(type.FullName + "[][]");
        }
        return type;
    }

    /// <summary>
    /// Subclasses register their own types here with AddType. It runs once, on the first cache
    /// lookup, and the order of the calls fixes their ids from 23 upward.
    /// </summary>
    protected abstract void OnAddInterfaceTypes(KnownTypeCache typeCache);

    /// <summary>
    /// Lets a derived class intercept registration; by default it simply forwards to
    /// OnAddInterfaceTypes.
    /// </summary>
    protected internal virtual void OnInternalAddInterfaceTypes(KnownTypeCache typeCache)
    {
        OnAddInterfaceTypes(typeCache);
    }
    #endregion Serialize

    /// <summary>
    /// Reads and writes a registered type member by member: first the eligible public instance
    /// properties, then the eligible public fields. Each group is sorted by its OrderAttribute
    /// value (0 if absent), and each member is written as a full tagged value. Reflection results
    /// are cached statically and shared across instances.
    /// </summary>
    internal class GenericSerializer
    {
        private static readonly ConcurrentDictionary<Type, PropertyInfo[]> propertyInfosCache = new();
        private static readonly ConcurrentDictionary<Type, FieldInfo[]> fieldInfosCache = new();
        /// <summary>
        /// Order values are keyed by declaring type and member name, so inherited members share one
        /// entry.
        /// </summary>
        private static readonly ConcurrentDictionary<Tuple<Type, string>, int> propertyOrderCache = new();
        private static readonly ConcurrentDictionary<Tuple<Type, string>, int> fieldOrderCache = new();

        private NetCommandSerializer netCommandSerializer;
        public GenericSerializer(Type type, NetCommandSerializer serializer)
        {
            if (type == null)
            {
                throw new ArgumentNullException(nameof(type));
            }

            if (serializer == null)
            {
                throw new ArgumentNullException(nameof(serializer));

            }
            netCommandSerializer = serializer;
            Type = type;
        }

        public Type Type { get; private set; }

        public void Serialize(BinaryWriter writer, object objToSerialize, bool arrayOptimizationEnabled)
        {
            if (writer == null)
            {
                throw new ArgumentNullException(nameof(writer));
            }

            if (objToSerialize == null)
            {
                throw new ArgumentNullException(nameof(objToSerialize));
            }

            // OrderBy is stable, so members with equal Order keep the sequence reflection
            // returned. Only readable properties with a public setter are written, so the reader
            // can assign them in the same order.
            foreach (var prop in GetProperties(Type).OrderBy(p => GetPropertyOrder(p)))
            {
                if (prop.CanRead && prop.CanWrite && prop.GetSetMethod() != null)
                {
                    var value = prop.GetValue(objToSerialize, null);
                    netCommandSerializer.Serialize(writer, value, arrayOptimizationEnabled);
                }
            }

            foreach (var prop in GetFields(Type).OrderBy(p => GetFieldOrder(p)))
            {
                // Readonly fields are skipped because Deserialize could not assign them, and the
                // reader uses the same filter.
                if (prop.IsPublic && !prop.IsInitOnly)
                {
                    var value = prop.GetValue(objToSerialize);
                    netCommandSerializer.Serialize(writer, value, arrayOptimizationEnabled);
                }
            }
        }

        public object Deserialize(BinaryReader reader, bool arrayOptimizationEnabled)
        {
            if (reader == null)
            {
                throw new ArgumentNullException(nameof(reader));
            }

            // The type needs a public parameterless constructor or must be a value type. Its
            // members are then filled in place, and the instance is returned.
            var instance = Activator.CreateInstance(Type);

            // Members must be visited in exactly the order Serialize wrote them, because values
            // carry only type headers, not member names.
            foreach (var prop in GetProperties(Type).OrderBy(p => GetPropertyOrder(p)))
            {
                if (prop.CanWrite && prop.GetSetMethod() != null)
                {
                    var deserializeDataParameter = netCommandSerializer.Deserialize(reader, arrayOptimizationEnabled);
                    prop.SetValue(instance, deserializeDataParameter, null);
                }
            }

            foreach (var prop in GetFields(Type).OrderBy(p => GetFieldOrder(p)))
            {
                if (prop.IsPublic && !prop.IsInitOnly)
                {
                    var deserializeDataParameter = netCommandSerializer.Deserialize(reader, arrayOptimizationEnabled);
                    prop.SetValue(instance, deserializeDataParameter);
                }
            }
            return instance;
        }

        /// <summary>
        /// Returns a new, lightweight instance on each call; the expensive reflection lookups live
        /// in the static caches.
        /// </summary>
        public static GenericSerializer GetSerializer(Type type, NetCommandSerializer serializer)
        {
            return new GenericSerializer(type, serializer);
        }

        private static PropertyInfo[] GetProperties(Type type) =>
            propertyInfosCache.GetOrAdd(type, t => t.GetProperties(BindingFlags.Instance | BindingFlags.Public));
        private static FieldInfo[] GetFields(Type type) =>
            fieldInfosCache.GetOrAdd(type, t => t.GetFields(BindingFlags.Instance | BindingFlags.Public));

        /// <summary>
        /// Reads the attribute once per member, without inheritance; a member with no attribute
        /// sorts as 0.
        /// </summary>
        private static int GetPropertyOrder(PropertyInfo propInfo) => propertyOrderCache.GetOrAdd(Tuple.Create(propInfo.DeclaringType, propInfo.Name),
            _ => ((OrderAttribute)propInfo.GetCustomAttributes(typeof(OrderAttribute), false)?.FirstOrDefault())?.Order ?? 0);
        private static int GetFieldOrder(FieldInfo fieldInfo) => fieldOrderCache.GetOrAdd(Tuple.Create(fieldInfo.DeclaringType, fieldInfo.Name),
            _ => ((OrderAttribute)fieldInfo.GetCustomAttributes(typeof(OrderAttribute), false)?.FirstOrDefault())?.Order ?? 0);
    }
}
