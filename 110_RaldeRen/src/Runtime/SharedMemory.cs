/*
 * Maps named, typed properties onto an existing named memory-mapped file shared with other
 * processes. A subclass registers its properties in order with AddProperty, and
 * PropertyTypeCollection gives each one the next free byte offset, so the order of registration
 * sets the memory layout. The constructor opens the mapping at once. If that fails, the accessor
 * stays null, reads give default values or empty strings, and writes do nothing. Writes hold a
 * named mutex derived from the mapping name, while reads take no lock.
 */
using System;
using System.Collections.ObjectModel;
using System.IO.MemoryMappedFiles;
using System.Linq.Expressions;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using RaldeRen.Runtime.Shared;

namespace RaldeRen.Runtime
{
    public class SharedMemory : DisposableBase
    {
        /// <summary>
        /// The byte width of one element, which is multiplied by the element count to get a
        /// property's size.
        /// </summary>
        protected enum IdentSize
        {
            OneByte = 1,
            TwoBytes = 2,
            FourBytes = 4,
            EigthBytes = 8,
        }

        public class PropertyType
        {
            public string Name { get; set; }

            public UnmanagedType UnmanagedType { get; set; }

            public int Offset { get; set; }

            public int Size { get; set; }

            public int IdentSize { get; set; }
        }

        public class PropertyTypeCollection : KeyedCollection<string, PropertyType>
        {
            private int currentOffset = 0;

            protected override string GetKeyForItem(PropertyType item)
            {
                return item.Name;
            }

            /// <summary>
            /// Each item starts where the previous one ended. For example, a FourBytes value at
            /// offset 0 moves the next property to offset 4, and a string of 32 TwoBytes elements
            /// then takes bytes 4 to 67.
            /// </summary>
            protected override void InsertItem(int index, PropertyType item)
            {
                item.Offset = currentOffset;
                currentOffset += item.Size * item.IdentSize;
                base.InsertItem(index, item);
            }
        }
        private readonly string name;

        private readonly int size;

        private MemoryMappedViewAccessor accessor;
        /// <summary>
        /// Receives the createdNew result of the Mutex constructor.
        /// </summary>
        private bool locked;
        private Mutex memoryLock;

        private MemoryMappedFile mmf;

        private PropertyTypeCollection propertyTypes = new PropertyTypeCollection();

        /// <summary>
        /// The result of Open is not checked; a failed open leaves an object that can be called but
        /// does nothing.
        /// </summary>
        public SharedMemory(string name, int memSize)
        {
            this.name = name;
            size = memSize;
            Open();
        }

        /// <summary>
        /// Size is the element count, 1 by default. The lambda must be a plain member access such
        /// as () =&gt; Name, and registering the same name again throws.
        /// </summary>
        protected void AddProperty<T>(Expression<Func<T>> propertyExpression, IdentSize identSize, int size = 1)
        {
            var memberExpression = propertyExpression.Body as MemberExpression;
#pragma warning disable CA1307
            propertyTypes.Add(new PropertyType { Name = memberExpression.Member.Name, IdentSize = ((int)identSize), Size = size });
#pragma warning restore CA1307
        }

        /// <summary>
        /// Reads a TMem at the property's offset and converts it to T, for example an int 1 read as
        /// bool gives true.
        /// </summary>
        protected T GetProperty<T, TMem>(Expression<Func<T>> propertyExpression)
            where T : IConvertible
            where TMem : struct
            {
            var memberexpression = propertyExpression.Body as MemberExpression;

            if (memberexpression != null)
            {
                var prop = propertyTypes[memberexpression.Member.Name];
                var result = GetData<TMem>(prop.Offset);
                return (T)Convert.ChangeType(result, typeof(T));
            }

            return default(T);
        }

        protected void SetProperty<T, TMem>(Expression<Func<T>> propertyExpression, TMem value)
            where T : IConvertible
            where TMem : struct
            {
            var memberexpression = propertyExpression.Body as MemberExpression;

            if (memberexpression != null)
            {
                var prop = propertyTypes[memberexpression.Member.Name];
                SetData(value, prop.Offset);
            }
        }

        /// <summary>
        /// The buffer spans Size times IdentSize bytes, so 32 TwoBytes elements hold up to 32
        /// UTF-16 characters.
        /// </summary>
        protected string GetStringProperty(Expression<Func<string>> propertyExpression)
        {
            var memberexpression = propertyExpression.Body as MemberExpression;

            if (memberexpression != null)
            {
                var prop = propertyTypes[memberexpression.Member.Name];
                return GetString(prop.Offset, prop.Size * prop.IdentSize);
            }

            return string.Empty;
        }

        protected void SetStringProperty(Expression<Func<string>> propertyExpression, string value)
        {
            var memberexpression = propertyExpression.Body as MemberExpression;

            if (memberexpression == null)
            {
                return;
            }

            var prop = propertyTypes[memberexpression.Member.Name];
            SetString(value, prop.Offset, prop.Size * prop.IdentSize);
        }

        protected T GetData<T>(int pos) where T : struct
        {
            if (accessor == null)
            {
                return default(T);
            }

            accessor.Read(pos, out T result);
            return result;
        }

        protected void SetData<T>(T value, int pos) where T : struct
        {
            if (accessor == null)
            {
                return;
            }

            // The mutex is named after the mapping, so writers in every process that opens the
            // same name take turns.
            memoryLock.WaitOne();
            try
            {
                accessor.Write(pos, ref value);
            }
            finally
            {
                memoryLock.ReleaseMutex();
            }
        }

        protected void SetString(string value, int pos, int bufferSize)
        {
            if (accessor == null)
            {
                return;
            }

            memoryLock.WaitOne();
            try
            {
                // UTF-16 uses two bytes per character, so "ABC" fills 6 bytes of an 8-byte buffer
                // and the last 2 stay zero.
                var bytes = Encoding.Unicode.GetBytes(value);
                // Text longer than the buffer is cut to the buffer size. A shorter value is padded
                // with zero bytes up to the buffer size.
                var buffer = new byte[bufferSize];
                Array.Copy(bytes, buffer, bytes.Length > bufferSize ? bufferSize : bytes.Length);
                accessor.WriteArray(pos, buffer, 0, bufferSize);
            }
            finally
            {
                memoryLock.ReleaseMutex();
            }
        }

        protected string GetString(int pos, int bufferSize)
        {
            if (accessor == null)
            {
                return string.Empty;
            }

            var bytes = new byte[bufferSize];
            accessor.ReadArray(pos, bytes, 0, bytes.Length);
            // The buffer is decoded and the text up to the first null character is returned.
            var text = Encoding.Unicode.GetString(bytes);
            var end = text.IndexOf('\0');
            // A buffer with no null character is returned in full.
            return end < 0 ? text : text.Substring(0, end);
        }

        /// <summary>
        /// Each member is null-checked, so Close also works after a failed Open.
        /// </summary>
        public void Close()
        {
            accessor?.Dispose();

            mmf?.Dispose();

            memoryLock?.Close();
        }

        public bool Open()
        {
            try
            {
                // OpenExisting throws when no mapping of that name exists, and the catch turns
                // that into false.
                mmf = MemoryMappedFile.OpenExisting(name);

                if (mmf == null)
                {
                    return false;
                }

                accessor = mmf.CreateViewAccessor(0, size, MemoryMappedFileAccess.ReadWrite);

                // The mutex is created without initial ownership, so this process holds it only
                // while a write is running.
                memoryLock = new Mutex(false, name + "SM_LOCK", out locked);
            }
            catch
            {
                return false;
            }

            return true;
        }

        protected override void OnDisposeUnmanaged()
        {
            Close();
            base.OnDisposeUnmanaged();
        }
    }
}
