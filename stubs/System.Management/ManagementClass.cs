// Stand-in for WMI's System.Management, which Mono does not implement. Each processor block of
// /proc/cpuinfo is one win32_processor instance; ProcessorId is made from its flags, cpu family,
// model and stepping as Windows makes it from CPUID leaf 1: EDX, then EAX, in hex.
using System.Collections.Generic;
using System.IO;

namespace System.Management
{
    public class ManagementClass
    {
        // The leaf-1 EDX feature bits in order; "-" marks the reserved bits 10 and 20.
        private static readonly string[] EdxFlags = ("fpu vme de pse tsc msr pae mce cx8 apic - sep mtrr pge mca cmov pat pse36 pn clflush"
            + " - dts acpi mmx fxsr sse sse2 ss ht tm ia64 pbe").Split(' ');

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
                    if (pair.Length == 2)
                    {
                        fields[pair[0].Trim()] = pair[1].Trim();
                    }
                }
                if (fields.TryGetValue("flags", out string flags))
                {
                    var mo = new ManagementObject();
                    mo.Properties["ProcessorId"] = new PropertyData { Value = ProcessorId(fields, new HashSet<string>(flags.Split(' '))) };
                    yield return mo;
                }
            }
        }

        private static string ProcessorId(Dictionary<string, string> fields, HashSet<string> flags)
        {
            uint edx = 0;
            for (int i = 0; i < EdxFlags.Length; i++)
            {
                if (flags.Contains(EdxFlags[i]))
                {
                    edx |= 1u << i;
                }
            }
            int family = int.Parse(fields["cpu family"]);
            int model = int.Parse(fields["model"]);
            int eax = int.Parse(fields["stepping"]) | (model & 0xF) << 4 | Math.Min(family, 15) << 8
                | (model >> 4) << 16 | Math.Max(family - 15, 0) << 20;
            return edx.ToString("X8") + eax.ToString("X8");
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
