/*
 * Base NUnit fixture for tests against a live AppFabric cache. Once per fixture it reads the host,
 * port and cache name from app settings, builds a factory through AppFabricHelper and opens the
 * named cache; it disposes the factory when the fixture ends. After each test it removes every key
 * recorded in _addedKeys and, when Debug is set, prints the keys in each system region.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using Microsoft.ApplicationServer.Caching;
using NUnit.Framework;
using Fenlalio.CommonLibrary.AppFabric;

namespace Fenlalio.Practices.AppFabric.Tests
{
    public abstract class AppFabricBaseTest
    {
        protected DataCacheFactory _cacheFactory;
        protected DataCache _cache;
        protected string _cacheServerHost;
        protected int _cacheServerPort;
        protected string _cacheName;
        /// <summary>
        /// Tests append each key they add here so that TearDown removes it from the cache.
        /// </summary>
        protected List<string> _addedKeys = new List<string>();

        [TestFixtureSetUp]
        public virtual void TestFixtureSetUp()
        {
            _cacheServerHost = ConfigurationManager.AppSettings["CacheServerHost"];
            // If the CacheServerPort setting is missing, the port becomes 0 instead of raising an
            // error.
            _cacheServerPort = Convert.ToInt32(ConfigurationManager.AppSettings["CacheServerPort"]);
            _cacheName = ConfigurationManager.AppSettings["CacheName"];
            _cacheFactory = AppFabricHelper.CreateDataCacheFactory(_cacheServerHost, _cacheServerPort);
            _cache = _cacheFactory.GetCache(_cacheName);
        }

        [TestFixtureTearDown]
        public virtual void TestFixtureTearDown()
        {
            if (_cacheFactory != null)
            {
                _cacheFactory.Dispose();
            }
        }

        [TearDown]
        public virtual void TearDown()
        {
            if (_addedKeys.Count > 0)
            {
                foreach (string key in _addedKeys)
                {
                    _cache.Remove(key);
                }
            }

            // If the Debug setting is missing, it converts to false and the key listing is
            // skipped.
            var debug = Convert.ToBoolean(ConfigurationManager.AppSettings["Debug"]);
            if (debug)
            {
                foreach (string region in _cache.GetSystemRegions())
                {
                    foreach (var item in _cache.GetObjectsInRegion(region))
                    {
                        Console.WriteLine("\t-" + item.Key);
                    }
                }
            }
        }

    }
}
