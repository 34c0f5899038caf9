/*
 * Tests a ListCacheItems cmdlet against the cache opened by the base fixture. One test calls the
 * cmdlet directly with zero keys, then one, then two, and checks its output lines in order. The
 * other hosts the cmdlet in a PowerShell session so that parameter validation runs.
 */
using System.Collections;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using NUnit.Framework;
using Fenlalio.CommonLibrary.AppFabric;

namespace Fenlalio.Practices.AppFabric.Tests
{
    [TestFixture]
    public class ListCacheItemTests : AppFabricBaseTest
    {
        [Test]
        public void Execute_ValidArgs_Succeeds()
        {
            //invoke zero
            var cmd = CreateValidCmdlet();
            // The cache must hold no other items when the test starts, or the output is longer
            // than expected.
            string[] expectedResult = new string[]
                                          {
                                          };
            InvokeAndAssert(cmd, expectedResult);

            //generate one record
            _cache.Add("TestKey1", new object());
            // Recorded here so that the base TearDown removes the key even if a later assertion
            // fails.
            _addedKeys.Add("TestKey1");
            cmd = CreateValidCmdlet();
            expectedResult = new string[]
                                 {
                                     "\t-TestKey1",
                                 };
            InvokeAndAssert(cmd, expectedResult);

            //generate second record
            _cache.Add("TestKey2", new object());
            _addedKeys.Add("TestKey2");
            cmd = CreateValidCmdlet();
            // The cmdlet must emit TestKey1 before TestKey2.
            expectedResult = new string[]
                                 {
                                     "\t-TestKey1",
                                     "\t-TestKey2",
                                 };
            InvokeAndAssert(cmd, expectedResult);
        }

        /// <summary>
        /// Run as PowerShell runs it, the command is refused when a mandatory parameter is left out.
        /// </summary>
        [Test]
        public void Execute_MissingCacheServerPort_IsRefused()
        {
            var sessionState = InitialSessionState.Create();
            // This session state contains only this cmdlet, under the name the test invokes; null
            // is passed for the help file.
            sessionState.Commands.Add(new SessionStateCmdletEntry("Get-CacheItems", typeof(ListCacheItems), null));
            using (var powerShell = PowerShell.Create(sessionState))
            {
                powerShell.AddCommand("Get-CacheItems")
                          .AddParameter("CacheName", _cacheName)
                          .AddParameter("CacheServerHost", _cacheServerHost);
                Assert.Throws<ParameterBindingException>(() => powerShell.Invoke());
            }
        }

        private ListCacheItems CreateValidCmdlet()
        {
            return new ListCacheItems
                       {
                           CacheName = _cacheName,
                           CacheServerHost = _cacheServerHost,
                           CacheServerPort = _cacheServerPort
                       };
        }

        /// <summary>
        /// Compares each output item with expectedResult by position, then checks the count. With
        /// two expected and three actual, items 0 and 1 are compared and item 2 is only printed.
        /// outputIndex ends at 3, so the "more outputs" assertion fails.
        /// </summary>
        private static void InvokeAndAssert(ListCacheItems cmd, string[] expectedResult)
        {
            // The properties set in CreateValidCmdlet are used as they are, because no PowerShell
            // parameter binding runs on this path.
            IEnumerator enumerator = cmd.Invoke().GetEnumerator();
            int outputIndex = 0;
            while (enumerator.MoveNext())
            {
                System.Console.WriteLine(enumerator.Current);
                //ignore additional results
                if (outputIndex < expectedResult.Length)
                {
                    Assert.AreEqual(expectedResult[outputIndex], enumerator.Current, "Output order should match");
                }
                outputIndex++;
            }
            if (outputIndex < expectedResult.Length)
            {
                throw new AssertionException("There were less outputs than expected!");
            }
            if (outputIndex > expectedResult.Length)
            {
                throw new AssertionException("There were more outputs than expected!");
            }
        }
    }
}
