/*
 * Exercises the domain models against the fixture's Server: settlement dates, node and
 * account-node selection, sub-menu switches, the heartbeat, the paged checked provider, sub-flow
 * change notification, and the static log and code helpers of SettleDomainContext. Each test
 * queues answers per function number and reads back both the model's state and the calls the
 * server received.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using PELVORIO.Plugins.SettleDomain.Model;
using PELVORIO.Plugins.SettleDomain.Sdk.Model;
using TORREBEX.Communication;
using Xunit;
using static PELVORIO.Plugins.SettleDomain.Tests.HostFixture;

namespace PELVORIO.Plugins.SettleDomain.Tests
{
    [Collection("host")]
    public class DomainTests
    {
        public DomainTests()
        {
            Reset();
        }

        [Fact]
        public void SettleDateUpdateFillsTheDatesAndFallsBackWhenTheNextDateFails()
        {
            // init_date 20241216 becomes SettDate 20241216 and InitDate 2024-12-16. The next trade
            // date 20241217 gives NextSettDate and NextInitDate the same way.
            Server.Rows(315023, Row("init_date", 20241216, "execute_date", 20241213));
            Server.Rows(110147, Row("next_trade_date", 20241217));
            var date = new SettleDate();
            Assert.True(date.Update(9, out string err), err);
            Assert.Equal(new object[] { 20241216, new DateTime(2024, 12, 16), 20241213, 20241217, new DateTime(2024, 12, 17) },
                new object[] { date.SettDate, date.InitDate, date.ExecuteDate, date.NextSettDate, date.NextInitDate });
            // The next-date query is the last call and carries the init date just read, so it runs
            // after the date query.
            Assert.Equal(20241216, Server.Received.Last().Fields["init_date"]);

            Server.Fail(110147, "交易日历缺失");
            Assert.False(date.Update(9, out err));
            Assert.StartsWith("交易日历缺失", err);
            // When the next-date query fails, the next dates fall back to the init date 20241216
            // rather than keeping 20241217.
            Assert.Equal(new object[] { 20241216, new DateTime(2024, 12, 16) }, new object[] { date.NextSettDate, date.NextInitDate });
        }

        [Fact]
        public void SettleNodeUpdateKeepsAvailableNodesAndAccountNodesFromRules()
        {
            // Only nodes with status "1" count, so node 2 is dropped and the available nodes are
            // expected in ascending order, 1 then 3.
            Server.Rows(315020, Row("node_id", 3, "sysnode_status", "1"), Row("node_id", 2, "sysnode_status", "0"), Row("node_id", 1, "sysnode_status", "1"));
            Server.Rows(315031, Row("busin_flow", "1", "enable_status", "1"));
            // Account nodes come out as [3]: node 3 once despite two rule rows, node 2 left out as
            // unavailable, and node 1 left out by its rule "1".
            Server.Rows(318504, Row("node_id", 3, "node_match_rule", "8"), Row("node_id", 3, "node_match_rule", "8"),
                Row("node_id", 2, "node_match_rule", "8"), Row("node_id", 1, "node_match_rule", "1"));
            var node = new SettleNode();
            Assert.True(node.Update(9, out string err), err);
            Assert.Equal(new[] { 1, 3 }, node.AvailableNodes.Select(n => n.NodeId));
            Assert.Equal(1, node.MainNode.NodeId);
            Assert.Equal(new[] { 3 }, node.BusiAvailableNode.AcctAvailableNodes.Select(n => n.NodeId));

            // A disabled deploy alone keeps the account-node rules from being queried: every available node serves accounts.
            Server.Rows(315031, Row("busin_flow", "1", "enable_status", "0"));
            Assert.True(node.Update(9, out err), err);
            // Only the first Update sent the rule query, so the count stays at one.
            Assert.Equal(1, Server.Received.Count(r => r.FunctionNo == 318504));
            Assert.Equal(new[] { 1, 3 }, node.BusiAvailableNode.AcctAvailableNodes.Select(n => n.NodeId));

            Server.Rows(315031, Row("busin_flow", "1", "enable_status", "1"));
            Server.Fail(318504, "规则查询失败");
            Assert.False(node.Update(9, out err));
            Assert.StartsWith("规则查询失败", err);

            // The rule query would still fail here, yet the exact message is the no-valid-node
            // one. The node check therefore decides first.
            Server.Rows(315020, Row("node_id", 2, "sysnode_status", "0"));
            Assert.False(node.Update(9, out err));
            Assert.Equal("未配置有效的清算节点", err);
        }

        [Fact]
        public void SubMenuShowTurnsTheSwitchStringIntoSlots()
        {
            var show = new SubMenuShow();
            // Only config 7643 shapes the slots. '1' gives true and any other char false, so
            // "1x01" yields true, false, false, true. The list is padded with false to 30 slots.
            Server.Rows(110006, Row("config_no", 7000, "str_config", "1111"), Row("config_no", 7643, "str_config", "1x01"));
            show.Refresh(9);
            Assert.Equal(new[] { true, false, false, true, false }, show.MenuShow.Take(5));
            Assert.Equal(30, show.MenuShow.Count);

            // A string longer than 30 makes the list as long as the string, 32 here.
            Server.Rows(110006, Row("config_no", 7643, "str_config", "0" + new string('1', 31)));
            show.Refresh(9);
            Assert.Equal(32, show.MenuShow.Count);
            Assert.False(show.MenuShow[0]);
            Assert.True(show.MenuShow[31]);
        }

        [Fact]
        public void HeartBeatRaisesAfterMaxFailuresInARowAndStops()
        {
            int calls = 0, failsInARow = 0, failsAtAlert = 0;
            bool failAll = false;
            Intercept = data =>
            {
                // Two failures, then a success, until failAll: never MaxFailCount failures in a row.
                bool success = Interlocked.Increment(ref calls) % 3 == 0 && !failAll;
                failsInARow = success ? 0 : failsInARow + 1;
                if (success)
                    Server.Rows(300902, Row("flow_status", "5"));
                else
                    Server.Fail(300902, "连接断开");
                return Server.Handle(data);
            };
            var raised = new ManualResetEventSlim();
            string message = null;
            // With a 50 ms interval, the 12 calls awaited below take well under the 5 s limit.
            var beat = new HeartBeat(9) { Interval = 50, MaxFailCount = 3 };
            beat.HeartBeatException += msg => { message = msg; failsAtAlert = failsInARow; raised.Set(); };
            beat.Execute();
            try
            {
                // Failures never reach three in a row during this phase, so no alert may fire.
                Assert.True(SpinWait.SpinUntil(() => calls >= 12, 5000));
                Assert.False(raised.IsSet);
                failAll = true;
                Assert.True(raised.Wait(5000));
                Assert.Equal("清算服务器连接异常，请检查。", message);
                // The alert fires on exactly the third failure in a row, not later.
                Assert.Equal(3, failsAtAlert);
                Assert.False(beat.HeartBeatState);
                // After the alert the heartbeat stops polling. At 50 ms, 200 ms would otherwise
                // add about four calls.
                Thread.Sleep(100);
                int stoppedAt = calls;
                Thread.Sleep(200);
                Assert.Equal(stoppedAt, calls);
                Assert.Equal("SysInit", Server.Received.Last().Fields["flow_id"]);

                // Resumed, each tick sends one query.
                beat.Interval = 1000;
                beat.Execute();
                // Execute restarts polling. One call within 3 s, then none in the next 300 ms at a
                // 1000 ms interval, shows that resuming sends a single query per tick.
                Assert.True(SpinWait.SpinUntil(() => calls > stoppedAt, 3000));
                Thread.Sleep(300);
                Assert.Equal(stoppedAt + 1, calls);
            }
            finally
            {
                // Stop runs even when an assertion fails, so polling does not go on into later
                // tests.
                beat.Stop();
            }
        }

        /// <summary>
        /// ParseUnpack has nothing to do because GetSectionDatas below builds the items directly.
        /// </summary>
        private class Item : CheckedItemBase
        {
            public override void ParseUnpack(IT2UnPacker unpacker)
            {
            }
        }

        /// <summary>A caller's provider: one row per index record of each section.</summary>
        private class Provider : CheckedProviderBase<Item>
        {
            public Provider(List<SettNode> nodes) : base(9, nodes)
            {
            }

            protected override string SourceTableName => "stock_check";

            protected override string IndexTableName => "stock_check_idx";

            /// <summary>
            /// When set, ClearIndexTable returns an error carrying this text.
            /// </summary>
            public string ClearError;

            public int Inserts;

            protected override ITaskResult ClearIndexTable(int settId) => new TaskResult { IsError = ClearError != null, ErrorInfo = ClearError };

            protected override ITaskResult InsertIndexTable(int settId)
            {
                Interlocked.Increment(ref Inserts);
                return new TaskResult();
            }

            /// <summary>
            /// Makes one item per row index from BeginIndex for SectionCount rows, tagged with the
            /// section's node, so pages can be checked by node and index.
            /// </summary>
            protected override ITaskResult<List<Item>> GetSectionDatas(Section section) => new TaskResult<List<Item>>
            {
                Result = Enumerable.Range(section.BeginIndex, section.SectionCount).Select(i => new Item { NodeId = section.NodeId, RowIndex = i }).ToList()
            };
        }

        [Fact]
        public void CheckedProviderCutsPagesAcrossNodes()
        {
            // Node 1 has 70 rows and node 2 has 50, 120 in all. At 100 rows a page that is two
            // pages.
            Server.Rows(314963, Row("@TargetSystemId", 1, "rowcount", 70), Row("@TargetSystemId", 2, "rowcount", 50));
            var provider = new Provider(new List<SettNode> { new SettNode { NodeId = 1 }, new SettNode { NodeId = 2 } });
            var early = provider.QueryDatas(0);
            Assert.True(early.IsError);
            Assert.Equal("未进行初始化操作，无法获取数据", early.ErrorInfo);

            provider.Initialized();
            Assert.Equal(2, provider.TotalPageCount);
            Assert.Equal(120, provider.MaxRecordCount);
            var first = provider.QueryDatas(0).Result;
            Assert.Equal(100, first.Count);
            // Page 0 takes node 1 rows 0–69, then node 2 rows 0–29. Page 1 then takes node 2 rows
            // 30–49.
            Assert.Equal(new[] { "1:0", "1:69", "2:0", "2:29" }, new[] { first[0], first[69], first[70], first[99] }.Select(i => $"{i.NodeId}:{i.RowIndex}"));
            var second = provider.QueryDatas(1).Result;
            Assert.Equal(Enumerable.Range(30, 20), second.Select(i => i.RowIndex));
            Assert.All(second, i => Assert.Equal(2, i.NodeId));
            Assert.Equal("stock_check_idx", Server.Received.Last().Fields["table_name"]);

            var failing = new Provider(new List<SettNode> { new SettNode { NodeId = 1 } }) { ClearError = "清空索引表失败" };
            // A failed clear throws with its message, leaves IsInit false and never reaches
            // InsertIndexTable.
            Assert.Equal("清空索引表失败", Assert.ThrowsAny<Exception>(() => failing.Initialized()).Message);
            Assert.False(failing.IsInit);
            Assert.Equal(0, failing.Inserts);
        }

        [Fact]
        public void SubFlowStatusIsNewWhenItsChangeIsAnnounced()
        {
            var sub = new SubFlowModel();
            FlowStatus seen = FlowStatus.Normal;
            // The handler reads the property, so the new value must be stored before
            // PropertyChanged is raised.
            sub.PropertyChanged += (s, e) => seen = sub.SubFlowStatus;
            sub.SubFlowStatus = FlowStatus.Play;
            Assert.Equal(FlowStatus.Play, seen);
        }

        [Fact]
        public void LogRulesSortSplitAndMapCodes()
        {
            var logs = new System.Collections.ObjectModel.ObservableCollection<FlowLog>();
            // The expected order 7, 6, 5, 9 puts the later day first and, within a day, the higher
            // id first, whatever the insertion order.
            foreach (var (day, id) in new[] { (16, "5"), (16, "7"), (15, "9"), (16, "6") })
                SettleDomainContext.FlowLogSort(logs, new FlowLog { LogTime = new DateTime(2024, 12, day), LogId = id });
            Assert.Equal(new[] { "7", "6", "5", "9" }, logs.Select(l => l.LogId));

            var log = new CustomLog { LogContent = "处理文件[A.dbf]完成" };
            log.FlowLogContenSplit("[");
            // The front keeps the marker and the back keeps the closing bracket. Without a closing
            // bracket the back is null, and without the marker the front stays null.
            Assert.Equal(new[] { "处理文件[", "A.dbf", "]完成" }, new[] { log.LogContentFront, log.LogContentMid, log.LogContentBehind });
            var open = new CustomLog { LogContent = "处理文件[A.dbf" };
            open.FlowLogContenSplit("[");
            Assert.Equal(new[] { "处理文件[", "A.dbf", null }, new[] { open.LogContentFront, open.LogContentMid, open.LogContentBehind });
            var none = new CustomLog { LogContent = "无标记" };
            none.FlowLogContenSplit("[");
            Assert.Null(none.LogContentFront);

            // '1', '2', '4' and '9' map to Play, '5' to Finished, and '3', '6' and '7' to Failed.
            // '0' and any unlisted char such as 'x' map to Normal.
            Assert.Equal("Play Play Play Play Finished Failed Failed Failed Normal Normal",
                string.Join(" ", "124953670x".Select(SettleDomainContext.CharToFlowStatus)));
            Assert.Equal(new[] { "主流程", "融资融券日终", "业务流程", "业务流程", "未知" },
                new[] { '0', '7', '\u001e', '\u001f', '8' }.Select(SettleDomainContext.BusinFlowTypeConverter));
        }
    }
}
