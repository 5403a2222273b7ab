using System.Collections.Generic;
using PELVORIO.Framework;
using PELVORIO.Wpf.Core.Sdk;
using SettlementServerStub;
using Xunit;

namespace PELVORIO.Plugins.SettleDomain.Tests
{
    /// <summary>
    /// The host's part, done once for the process before SettleDomainContext is first touched:
    /// the current operator and the API handler connected to the server stand-in.
    /// </summary>
    public class HostFixture
    {
        public static readonly SettleServer Server = new SettleServer();

        /// <summary>When set, a test answers the calls itself (by default the server stand-in does).</summary>
        public static System.Func<byte[], byte[]> Intercept;

        static HostFixture()
        {
            PelvorioContext.CurrOpeartor = new Operator { OperatorNo = 8001, OperatorBranch = 10, OperatorPassword = "pwd", OperatorStation = "MAC:00-11" };
            PelvorioContext.ApiHandler = new ApiHandler(data => (Intercept ?? Server.Handle)(data));
        }

        /// <summary>Each test starts with a server holding no rows, answering every call itself.</summary>
        public static void Reset()
        {
            Server.Clear();
            Intercept = null;
        }

        public static Dictionary<string, object> Row(params object[] pairs)
        {
            var row = new Dictionary<string, object>();
            for (int i = 0; i < pairs.Length; i += 2)
                row[(string)pairs[i]] = pairs[i + 1];
            return row;
        }
    }

    [CollectionDefinition("host")]
    public class HostCollection : ICollectionFixture<HostFixture>
    {
    }
}
