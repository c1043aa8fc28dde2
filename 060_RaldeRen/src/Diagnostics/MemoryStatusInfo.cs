/*
 * Queries system memory figures through the Windows GlobalMemoryStatus call and exposes them in
 * kilobytes, alongside managed-heap sizes from the garbage collector, for building plain-text
 * memory and assembly reports. The native result is cached in static fields: most properties fill
 * the cache on first read and then return those same figures until UpdateInfo runs again.
 * CreateMemoryReport calls UpdateInfo first so its figures are current.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using RaldeRen.Runtime.Shared;

namespace RaldeRen.Diagnostics
{
    internal class MemoryStatusInfo
    {
        /// <summary>
        /// Fields are laid out in declaration order to mirror the native memory status structure,
        /// so their order and widths must not change.
        /// </summary>
        private struct MemoryStatus
        {
            internal uint dwLength;
            public int MemoryLoad;
            /// <summary>
            /// Byte counts held in pointer-sized unsigned fields, matching the native SIZE_T
            /// members.
            /// </summary>
            public UIntPtr TotalPhysical;
            public UIntPtr AvailablePhysical;
            public UIntPtr TotalPageFile;
            public UIntPtr AvailablePageFile;
            public UIntPtr TotalVirtual;
            public UIntPtr AvailableVirtual;
        }

        /// <summary>
        /// The native call fills the struct passed by reference and returns no value.
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern void GlobalMemoryStatus(out MemoryStatus msce);

        private static MemoryStatus m_mem;
        private static bool m_bValid;

        /// <summary>
        /// Private constructor: all members are static, so the class is never instantiated.
        /// </summary>
        private MemoryStatusInfo() { }

        internal static void UpdateInfo()
        {
            GlobalMemoryStatus(out m_mem);
            m_bValid = true;
        }

        internal static double TotalMemForCurrentProcess          
        {
            get
            {
                if (!m_bValid)
                    UpdateInfo();
                return ((double)m_mem.TotalVirtual.ToUInt64()) / 1024;
            }
        } 

        internal static double AvailableMemForCurrentProcess      // in kBytes
        {
            get
            {
                if (!m_bValid)
                    UpdateInfo();
                return ((double)m_mem.AvailableVirtual.ToUInt64()) / 1024;
            }
        }
        internal static double MemUsedByCurrentProcess  // in kBytes
        {
            get
            {
                if (!m_bValid)
                    UpdateInfo();
                // Total minus available virtual memory, e.g. 2097152 kB total and 1572864 kB
                // available give 524288 kB in use.
                return TotalMemForCurrentProcess - AvailableMemForCurrentProcess;
            }
        }
        internal static double GCEstimatedAllocatedMem           // in kBytes -> full allocated memory by gc
        {
            get
            {
                // Passing true makes the GC collect before measuring, so reading this can be slow;
                // the report uses the non-collecting variant below.
                return ((double)GC.GetTotalMemory(true)) / 1024;
            }
        }
        internal static double GCEstimatedAllocatedMemDontCollect  // in kBytes -> full allocated memory by gc
        {
            get
            {
                return ((double)GC.GetTotalMemory(false)) / 1024;
            }
        }
        internal static double TotalPhysicalMem                      // in kBytes
        {
            get
            {
                if (!m_bValid)
                    UpdateInfo();
                return ((double)m_mem.AvailablePhysical.ToUInt64()) / 1024;
            }
        }
        internal static Int32 PercentMemLoad                       // percentage
        {
            get
            {
                if (!m_bValid)
                    UpdateInfo();
                // Percentage of physical memory in use, as reported by the native call, without
                // conversion.
                return m_mem.MemoryLoad;
            }
        }

        public static string CreateMemoryReport()
        {
            // Placeholder {5:F0} rounds the managed size to whole kilobytes; the other double
            // values print in default format.
            string _formatstring = "Memory Report\r\n" +
                                    "Global: Max. Progr.: {0} kB, used percent: {1}%\r\n" +
                                    "Application: Max. total: {2} kB, used: {3} kB, free: {4} kB, managed: {5:F0} kB\r\n" +
                                    "Info in headers: (A:free in kB M:managed in kB)";
            UpdateInfo();
            return String.Format(_formatstring, 
                MemoryStatusInfo.TotalPhysicalMem,
                MemoryStatusInfo.PercentMemLoad,
                MemoryStatusInfo.TotalMemForCurrentProcess,
                MemoryStatusInfo.MemUsedByCurrentProcess, 
                MemoryStatusInfo.AvailableMemForCurrentProcess,
                MemoryStatusInfo.GCEstimatedAllocatedMemDontCollect);                
        }

        public static string CreateAssemblyReport()
        {
            System.Reflection.Assembly[] asms = AppDomain.CurrentDomain.GetAssemblies();
            // Each assembly loaded in the current AppDomain adds one line: display name, assembly
            // version, file version in parentheses, then GAC or its directory.
            StringBuilder builder = new StringBuilder("Assembly Report\r\nAssemblyname, Version, Source\r\n");
            foreach(System.Reflection.Assembly asm in asms)
            {
                builder.Append(asm.GetName());
                builder.Append(", ");
                builder.Append(VersionInfo.GetAssemblyVersion(asm));
                builder.Append(" (");
                builder.Append(VersionInfo.GetAssemblyFileVersion(asm));
                builder.Append("), ");
                builder.Append(asm.GlobalAssemblyCache ? "GAC" : DirectoryUtil.GetDirectory(asm) );
                builder.Append("\r\n");
            }
            return builder.ToString();
        }
    }
}
