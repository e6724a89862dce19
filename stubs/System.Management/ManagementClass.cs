// Stand-in for WMI, which Mono lacks: win32_processor instances read from /proc/cpuinfo.
using System.Collections.Generic;
using System.IO;

namespace System.Management
{
    public class ManagementClass
    {
        // ProcessorId is CPUID leaf 1's EDX, these flags in bit order ("-" is reserved), then EAX.
        private static readonly string[] EdxFlags = "fpu vme de pse tsc msr pae mce cx8 apic - sep mtrr pge mca cmov pat pse36 pn clflush - dts acpi mmx fxsr sse sse2 ss ht tm ia64 pbe".Split(' ');

        /// <summary>
        /// The path is ignored here, unlike System.Management, which binds to the named WMI class;
        /// whatever class is named, the instances come from /proc/cpuinfo.
        /// </summary>
        public ManagementClass(string path)
        {
        }

        public IEnumerable<ManagementObject> GetInstances()
        {
            foreach (string block in File.ReadAllText("/proc/cpuinfo").Split(new[] { "\n\n" }, StringSplitOptions.RemoveEmptyEntries))
            {
                var fields = new Dictionary<string, string>();
                foreach (string line in block.Split('\n'))
                {
                    string[] pair = line.Split(new[] { ':' }, 2);
                    fields[pair[0].Trim()] = pair.Length == 2 ? pair[1].Trim() : "";
                }
                if (fields.TryGetValue("flags", out string flags))
                {
                    var names = new HashSet<string>(flags.Split(' '));
                    uint edx = 0;
                    for (int i = 0; i < EdxFlags.Length; i++)
                    {
                        edx |= names.Contains(EdxFlags[i]) ? 1u << i : 0;
                    }
                    int family = int.Parse(fields["cpu family"]);
                    int model = int.Parse(fields["model"]);
                    int eax = int.Parse(fields["stepping"]) | (model & 0xF) << 4 | Math.Min(family, 15) << 8
                        | (model >> 4) << 16 | Math.Max(family - 15, 0) << 20;
                    var mo = new ManagementObject();
                    mo.Properties["ProcessorId"] = new PropertyData { Value = edx.ToString("X8") + eax.ToString("X8") };
                    yield return mo;
                }
            }
        }
    }

    public class ManagementObject
    {
        public Dictionary<string, PropertyData> Properties { get; } = new Dictionary<string, PropertyData>(StringComparer.OrdinalIgnoreCase);
    }

    public class PropertyData
    {
        public object Value { get; set; }
    }
}
