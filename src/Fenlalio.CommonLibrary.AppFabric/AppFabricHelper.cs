using Microsoft.ApplicationServer.Caching;

namespace Fenlalio.CommonLibrary.AppFabric
{
    public static class AppFabricHelper
    {
        /// <summary>
        /// Creates a cache factory whose configuration names the one given cache server.
        /// </summary>
        public static DataCacheFactory CreateDataCacheFactory(string host, int port)
        {
            var configuration = new DataCacheFactoryConfiguration
                                    {
                                        Servers = new[] { new DataCacheServerEndpoint(host, port) }
                                    };
            return new DataCacheFactory(configuration);
        }
    }
}
