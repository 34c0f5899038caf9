// Stand-in for the AppFabric caching client and the cache cluster it talks to, which no registry
// serves for .NET. The "cluster" is one store for the whole process, keyed by server and cache name.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.ApplicationServer.Caching
{
    public class DataCacheServerEndpoint
    {
        public DataCacheServerEndpoint(string host, int port)
        {
            Host = host;
            Port = port;
        }

        public string Host { get; }
        public int Port { get; }
    }

    public class DataCacheFactoryConfiguration
    {
        public IEnumerable<DataCacheServerEndpoint> Servers { get; set; }
    }

    public class DataCacheFactory : IDisposable
    {
        private static readonly ConcurrentDictionary<string, DataCache> _cluster = new ConcurrentDictionary<string, DataCache>();
        private readonly DataCacheServerEndpoint _server;

        public DataCacheFactory(DataCacheFactoryConfiguration configuration)
        {
            _server = configuration.Servers.First();
        }

        public DataCache GetCache(string name)
        {
            return _cluster.GetOrAdd(_server.Host + ":" + _server.Port + "/" + name, key => new DataCache());
        }

        public void Dispose()
        {
        }
    }

    public class DataCache
    {
        // Items added without a region all go into this one system region.
        private const string SystemRegion = "Default_Region";
        private readonly OrderedDictionary<string, object> _items = new OrderedDictionary<string, object>();

        public void Add(string key, object value)
        {
            lock (_items)
            {
                // Throws when the key is already there, as the server refuses it.
                _items.Add(key, value);
            }
        }

        public bool Remove(string key)
        {
            lock (_items)
            {
                return _items.Remove(key);
            }
        }

        public IEnumerable<string> GetSystemRegions()
        {
            return new[] { SystemRegion };
        }

        public IEnumerable<KeyValuePair<string, object>> GetObjectsInRegion(string region)
        {
            lock (_items)
            {
                return region == SystemRegion ? _items.ToList() : new List<KeyValuePair<string, object>>();
            }
        }
    }
}
