// Stand-in for WMI (System.Management), which this machine lacks. Each class has one instance,
// whose properties come from this Linux machine's /proc/cpuinfo and /sys/class/dmi/id; a
// property with no such source, or whose file can't be read, is null.
using System.IO;

namespace System.Management
{
    public class ManagementClass : IDisposable
    {
        private readonly string className;

        public ManagementClass(string path)
        {
            className = path;
        }

        public ManagementObject[] GetInstances()
        {
            return new ManagementObject[] { new ManagementObject(className) };
        }

        public void Dispose()
        {
        }
    }

    public class ManagementObject
    {
        private readonly string className;

        internal ManagementObject(string className)
        {
            this.className = className;
        }

        public object this[string propertyName]
        {
            get
            {
                switch (className + "." + propertyName)
                {
                    case "Win32_Processor.Name": return CpuInfo("model name", "Processor");
                    case "Win32_Processor.Manufacturer": return CpuInfo("vendor_id", "CPU implementer");
                    case "Win32_BaseBoard.SerialNumber": return Dmi("board_serial");
                    case "Win32_BaseBoard.Manufacturer": return Dmi("board_vendor");
                    case "Win32_BaseBoard.Product": return Dmi("board_name");
                    case "Win32_BIOS.SerialNumber": return Dmi("product_serial");
                    case "Win32_BIOS.Name": return Dmi("bios_version");
                    case "Win32_BIOS.Manufacturer": return Dmi("bios_vendor");
                    case "Win32_BIOS.ReleaseDate": return Dmi("bios_date");
                    default: return null;
                }
            }
        }

        /// <summary>
        /// The value of the first /proc/cpuinfo line whose key is one of the given keys (x86 and
        /// Arm kernels name them differently).
        /// </summary>
        private static string CpuInfo(params string[] keys)
        {
            foreach (string line in File.ReadAllLines("/proc/cpuinfo"))
            {
                string[] parts = line.Split(new char[] { ':' }, 2);
                if (parts.Length == 2 && Array.IndexOf(keys, parts[0].Trim()) >= 0)
                    return parts[1].Trim();
            }
            return null;
        }

        private static string Dmi(string name)
        {
            try
            {
                return File.ReadAllText("/sys/class/dmi/id/" + name).Trim();
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
