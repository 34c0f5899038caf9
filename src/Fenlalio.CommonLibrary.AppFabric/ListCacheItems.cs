/*
 * Lists item keys from one named cache on the given host and port, writing one string per item in
 * each of the cache's system regions to the pipeline. The factory is disposed once listing ends.
 */
using System.Management.Automation;

namespace Fenlalio.CommonLibrary.AppFabric
{
    /// <summary>
    /// Writes one line, "\t-" and the key, for every item in every system region of the cache.
    /// </summary>
    [Cmdlet(VerbsCommon.Get, "CacheItems")]
    public class ListCacheItems : Cmdlet
    {
        [Parameter(Mandatory = true)]
        public string CacheName { get; set; }

        [Parameter(Mandatory = true)]
        public string CacheServerHost { get; set; }

        [Parameter(Mandatory = true)]
        public int CacheServerPort { get; set; }

        protected override void ProcessRecord()
        {
            // A new factory is created and disposed for every record processed.
            using (var cacheFactory = AppFabricHelper.CreateDataCacheFactory(CacheServerHost, CacheServerPort))
            {
                var cache = cacheFactory.GetCache(CacheName);
                foreach (string region in cache.GetSystemRegions())
                {
                    // Items in regions outside the system regions are not listed.
                    foreach (var item in cache.GetObjectsInRegion(region))
                    {
                        WriteObject("\t-" + item.Key);
                    }
                }
            }
        }
    }
}
