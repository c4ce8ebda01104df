// Stand-in for WMI (System.Management): this machine has no WMI service. It serves
// root\cimv2 of this machine only, and of it the class Win32_NetworkAdapterConfiguration,
// read from System.Net.NetworkInformation. Any other computer is unreachable.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;

namespace System.Management
{
    public class ManagementException : SystemException
    {
        public ManagementException(string message) : base(message)
        {
        }
    }

    public class ManagementScope
    {
        internal string Path;

        public ManagementScope(string path)
        {
            Path = path;
        }
    }

    public class ObjectQuery
    {
        internal string QueryString;

        public ObjectQuery(string queryString)
        {
            QueryString = queryString;
        }
    }

    public class ManagementBaseObject
    {
        internal Dictionary<string, object> Properties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public object this[string propertyName]
        {
            get
            {
                if (!Properties.ContainsKey(propertyName))
                {
                    throw new ManagementException("Not found: " + propertyName);
                }
                return Properties[propertyName];
            }
        }
    }

    public class ManagementObject : ManagementBaseObject
    {
    }

    public class ManagementObjectCollection : IDisposable
    {
        private readonly List<ManagementBaseObject> _objects;

        internal ManagementObjectCollection(List<ManagementBaseObject> objects)
        {
            _objects = objects;
        }

        public ManagementObjectEnumerator GetEnumerator()
        {
            return new ManagementObjectEnumerator(_objects.GetEnumerator());
        }

        public void Dispose()
        {
            _objects.Clear();
        }

        public class ManagementObjectEnumerator : IDisposable
        {
            private List<ManagementBaseObject>.Enumerator _inner;

            internal ManagementObjectEnumerator(List<ManagementBaseObject>.Enumerator inner)
            {
                _inner = inner;
            }

            public ManagementBaseObject Current
            {
                get { return _inner.Current; }
            }

            public bool MoveNext()
            {
                return _inner.MoveNext();
            }

            public void Dispose()
            {
                _inner.Dispose();
            }
        }
    }

    public class ManagementObjectSearcher : System.ComponentModel.Component
    {
        private readonly ManagementScope _scope;
        private readonly ObjectQuery _query;

        public ManagementObjectSearcher(ManagementScope scope, ObjectQuery query)
        {
            _scope = scope;
            _query = query;
        }

        public ManagementObjectCollection Get()
        {
            // Unlike WMI, which also accepts a bare namespace such as root\cimv2 for this machine,
            // this stub needs a path that starts with \\computer\ and throws otherwise.
            var path = Regex.Match(_scope.Path, @"^\\\\([^\\]*)\\(.*)$");
            if (!path.Success || path.Groups[1].Value == "")
            {
                throw new ManagementException("Invalid computer name in path: " + _scope.Path);
            }
            if (!IsThisMachine(path.Groups[1].Value))
            {
                throw new System.Runtime.InteropServices.COMException("The RPC server is unavailable.", unchecked((int)0x800706BA));
            }
            if (!string.Equals(path.Groups[2].Value, @"root\cimv2", StringComparison.OrdinalIgnoreCase))
            {
                throw new ManagementException("Invalid namespace: " + path.Groups[2].Value);
            }
            // Only SELECT * FROM one class, with at most one WHERE name = word test, is parsed
            // here; WMI takes fuller WQL, such as quoted literals or AND, which this stub rejects
            // as an invalid query.
            var query = Regex.Match(_query.QueryString, @"^\s*SELECT\s+\*\s+FROM\s+(\w+)(?:\s+WHERE\s+(\w+)\s*=\s*(\w+))?\s*$", RegexOptions.IgnoreCase);
            if (!query.Success)
            {
                throw new ManagementException("Invalid query: " + _query.QueryString);
            }
            if (!string.Equals(query.Groups[1].Value, "Win32_NetworkAdapterConfiguration", StringComparison.OrdinalIgnoreCase))
            {
                throw new ManagementException("Invalid class: " + query.Groups[1].Value);
            }
            var objects = new List<ManagementBaseObject>();
            foreach (var adapter in NetworkInterface.GetAllNetworkInterfaces())
            {
                var mac = adapter.GetPhysicalAddress().GetAddressBytes();
                if (adapter.NetworkInterfaceType == NetworkInterfaceType.Loopback || mac.Length == 0)
                {
                    continue;
                }
                var mo = new ManagementObject();
                // Only MACAddress and IPEnabled are set, so reading any other property of
                // Win32_NetworkAdapterConfiguration, which WMI provides, throws
                // ManagementException in this stub.
                mo.Properties["MACAddress"] = string.Join(":", mac.Select(b => b.ToString("X2")));
                mo.Properties["IPEnabled"] = adapter.GetIPProperties().UnicastAddresses.Count > 0;
                if (!query.Groups[2].Success || Matches(mo[query.Groups[2].Value], query.Groups[3].Value))
                {
                    objects.Add(mo);
                }
            }
            return new ManagementObjectCollection(objects);
        }

        private static bool Matches(object value, string literal)
        {
            if (value is bool)
            {
                return (bool)value == (literal == "1" || string.Equals(literal, "TRUE", StringComparison.OrdinalIgnoreCase));
            }
            return string.Equals(value.ToString(), literal, StringComparison.OrdinalIgnoreCase);
        }

        private static bool IsThisMachine(string computer)
        {
            if (computer == "." || string.Equals(computer, "localhost", StringComparison.OrdinalIgnoreCase) || string.Equals(computer, Dns.GetHostName(), StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            IPAddress address;
            return IPAddress.TryParse(computer, out address) && NetworkInterface.GetAllNetworkInterfaces().Any(n => n.GetIPProperties().UnicastAddresses.Any(u => u.Address.Equals(address)));
        }
    }
}
