/*
 * Runs the commands of SettleDomainContext.CommandManager against the fixture's Server. Each test
 * queues answer rows or a failure for a function number, runs a command through Run, then checks
 * the parsed result and the calls recorded in Server.Received.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using PELVORIO.Plugins.SettleDomain.Sdk.Model;
using PELVORIO.Plugins.SettleDomain.Sdk.Request;
using PELVORIO.Wpf.Core.Threading;
using Xunit;
using static PELVORIO.Plugins.SettleDomain.Tests.HostFixture;

namespace PELVORIO.Plugins.SettleDomain.Tests
{
    /// <summary>
    /// Tests in the "host" collection run one at a time, which they need because they share the
    /// static Server and SettleDomainContext.
    /// </summary>
    [Collection("host")]
    public class CommandManagerTests
    {
        public CommandManagerTests()
        {
            // xUnit builds a new instance for each test, so Reset runs before every test.
            Reset();
        }

        private static IWorkResult<T> Run<TReq, T>(IWorkCommand<TReq, T> command, TReq request)
        {
            IWorkResult<T> result = null;
            command.ExecuteSync(request, r => result = r);
            return result;
        }

        [Fact]
        public void SettDateQueryFillsTheDateFromTheServerRowAndDefaultsWhatIsMissing()
        {
            // system_type and settsys_mode are sent as the strings "1" and "2" and are expected
            // back as the chars '1' and '2'.
            Server.Rows(315023, Row("init_date", 20240105, "execute_date", 20240104, "system_type", "1", "system_name", "清算", "settsys_mode", "2"));
            var full = Run(SettleDomainContext.CommandManager.QuerySettDateCommand, new SettDateRequest { MenuId = 7 });
            Assert.False(full.IsError);
            Assert.Equal(new object[] { 20240105, 20240104, '1', "清算", '2' },
                new object[] { full.Result.InitDate, full.Result.ExecuteDate, full.Result.SystemType, full.Result.SystemName, full.Result.SettsysMode });
            Assert.Equal(7, Server.Received.Single().Fields["menu_id"]);

            // This answer has only init_date. The missing system_type and settsys_mode are
            // expected as '0', and the missing system_name as "".
            Server.Rows(315023, Row("init_date", 20240105));
            var bare = Run(SettleDomainContext.CommandManager.QuerySettDateCommand, new SettDateRequest { MenuId = 7 });
            Assert.Equal(new object[] { '0', "", '0' }, new object[] { bare.Result.SystemType, bare.Result.SystemName, bare.Result.SettsysMode });
        }

        [Fact]
        public void TransferCallCarriesTheRealFunctionTheOperatorAndTheRequestFieldsWithAChecksum()
        {
            // An answer with no rows still counts as success.
            Server.Rows(300901);
            var first = new FlowStopRequest { MenuId = 5, FlowId = "SysInit", FlowName = "系统初始化" };
            Assert.False(Run(SettleDomainContext.CommandManager.FlowStopCommand, first).IsError);
            var second = new FlowStopRequest { MenuId = 5, FlowId = "SettFinal", FlowName = "结算完成" };
            Run(SettleDomainContext.CommandManager.FlowStopCommand, second);

            // Received[0] is the SysInit call. Its request fields repeat function_id 300901 beside
            // the operator fields.
            var got = Server.Received[0];
            Assert.Equal(300901, got.FunctionNo);
            Assert.Equal("清算流程停止", got.Fields["RealFuncName"]);
            Assert.Equal(new object[] { 10, 8001, '1', "pwd", "MAC:00-11", '4', 5, 300901, "SysInit", "系统初始化" },
                new[] { "op_branch_no", "operator_no", "user_type", "op_password", "op_station", "op_entrust_way", "menu_id", "function_id", "flow_id", "flow_name" }.Select(f => got.Fields[f]).ToArray());

            // "02", the hash of the pipe-joined header, the hash of the parameter packet: each from what the server received.
            string Hash(byte[] bytes) => BitConverter.ToString(new SHA256Managed().ComputeHash(bytes)).Replace("-", "");
            // BitConverter gives uppercase hex with dashes, and the dashes are removed. Each hash
            // is 64 characters, so every expected checksum is 130.
            foreach (var call in Server.Received)
            {
                // flow_id and flow_name are not header fields, so they reach the checksum only
                // through RealFuncParam.
                string header = string.Join("|", new[] { "op_branch_no", "operator_no", "user_type", "op_password", "op_station", "op_entrust_way", "menu_id",
                    "RealFuncId", "RealFuncName", "TargetSystemId", "TargetSubSystemId", "TargetNodeName", "RealFuncTimeOut", "CheckAccessFlag", "CallMode" }.Select(f => call.Fields[f]));
                Assert.Equal("02" + Hash(Encoding.UTF8.GetBytes(header)) + Hash((byte[])call.Fields["RealFuncParam"]), call.Fields["InternalCheckSum"]);
            }
            // Both calls share the same header values, so the differing checksums come from the
            // differing RealFuncParam packets.
            Assert.NotEqual(got.Fields["InternalCheckSum"], Server.Received[1].Fields["InternalCheckSum"]);
        }

        [Fact]
        public void NodeServiceAnswersAreReadUnderTheNodeServiceNames()
        {
            Server.Rows(300903, Row("flow_id", "DataDeal", "sub_flow_id", "D1", "sub_flow_name", "读文件", "sub_flow_param", "{}"));
            var sub = Run(SettleDomainContext.CommandManager.RealSubFlowInfoQueryCommand, new RealSubFlowInfoQueryRequest { MenuId = 1, FlowId = "DataDeal" }).Result.Single();
            Assert.Equal(new[] { "DataDeal", "D1", "读文件", "{}" }, new[] { sub.FlowId, sub.SubFlowId, sub.SubFlowName, sub.SubFlowParam });

            Server.Rows(300911, Row("flow_id", "DataDeal", "sub_flow_id", "D1", "sub_flow_name", "读文件", "check_result", "文件未到", "param_data", "{}"));
            var check = Run(SettleDomainContext.CommandManager.CheckFlowCommand, new CheckFlowResquest { MenuId = 1, FlowId = "DataDeal" }).Result.Single();
            Assert.Equal(new[] { "DataDeal", "D1", "读文件", "文件未到", "{}" }, new[] { check.FlowId, check.SubFlowId, check.SubFlowName, check.CheckResult, check.ParamData });
        }

        [Fact]
        public void StockCheckQueryPullsPagesUntilAShortOne()
        {
            // Five rows with RowCount 2 give pages of 2, 2 and 1 rows. The third page is short, so
            // no fourth request is sent.
            Server.Rows(314012, Enumerable.Range(0, 5).Select(i => Row("row_index", i, "stock_code", "60000" + i)).ToArray());
            var result = Run(SettleDomainContext.CommandManager.StockCheckQueryCommand, new StockCheckQueryRequest { MenuId = 3, RowCount = 2 });
            Assert.Equal(3, Server.Received.Count);
            Assert.Equal(new[] { 0, 2, 4 }, Server.Received.Select(r => (int)r.Fields["begin_index"]));
            Assert.Equal(Enumerable.Range(0, 5).Select(i => "60000" + i), result.Result.Select(m => m.StockCode));
        }

        [Fact]
        public void RequestWithoutMenuAndServerErrorComeBackAsErrors()
        {
            // The missing MenuId is rejected before any call is sent.
            var noMenu = Run(SettleDomainContext.CommandManager.QuerySettDateCommand, new SettDateRequest());
            Assert.True(noMenu.IsError);
            Assert.StartsWith("菜单号不能为空", noMenu.ErrorMessage);
            Assert.Empty(Server.Received);

            Server.Fail(315023, "日期服务不可用");
            var failed = Run(SettleDomainContext.CommandManager.QuerySettDateCommand, new SettDateRequest { MenuId = 1 });
            Assert.True(failed.IsError);
            Assert.Equal("日期服务不可用", failed.ErrorMessage);
        }
    }
}
