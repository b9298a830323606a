// Stand-in for WMI (System.Management), which is a Windows service: Mono's assembly throws on
// every query. Only "SELECT * FROM Win32_BaseBoard" is answered: one board whose Product is the
// trimmed text of the file board_name in the DMI folder (Linux's /sys/class/dmi/id, or the
// folder that the environment variable DMI_ID_DIR names). No such file, no board. Nothing here
// holds a native handle, so Dispose has nothing to release.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace System.Management
{
    public class ObjectQuery
    {
        public ObjectQuery(string queryString)
        {
            QueryString = queryString;
        }

        public string QueryString { get; set; }
    }

    public class ManagementObjectSearcher : IDisposable
    {
        readonly ObjectQuery query;

        public ManagementObjectSearcher(ObjectQuery query)
        {
            this.query = query;
        }

        public ManagementObjectCollection Get()
        {
            List<ManagementObject> found = new List<ManagementObject>();
            string dmiDir = Environment.GetEnvironmentVariable("DMI_ID_DIR") ?? "/sys/class/dmi/id";
            string boardFile = Path.Combine(dmiDir, "board_name");
            if (query.QueryString.Trim().EndsWith("FROM Win32_BaseBoard", StringComparison.OrdinalIgnoreCase) && File.Exists(boardFile))
            {
                ManagementObject board = new ManagementObject();
                board.properties["Product"] = File.ReadAllText(boardFile).Trim();
                found.Add(board);
            }
            return new ManagementObjectCollection(found);
        }

        public void Dispose()
        {
        }
    }

    public class ManagementObjectCollection : IEnumerable, IDisposable
    {
        readonly List<ManagementObject> objects;

        internal ManagementObjectCollection(List<ManagementObject> objects)
        {
            this.objects = objects;
        }

        public IEnumerator GetEnumerator()
        {
            return objects.GetEnumerator();
        }

        public void Dispose()
        {
        }
    }

    public class ManagementObject : IDisposable
    {
        internal readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public object this[string propertyName]
        {
            get { return properties[propertyName]; }
        }

        public void Dispose()
        {
        }
    }
}
