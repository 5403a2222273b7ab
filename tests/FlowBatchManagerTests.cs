/*
 * Checks how FlowBatchManager loads and arranges settlement batches from the server's
 * configuration. The constructor queues a full set of answers: steps with their type, DLL and
 * entry, batch groups with begin times, the flows of each batch, dependencies between flows, and
 * the date, node, deploy and menu answers an Update also reads. The tests cover ordering of
 * groups, batches and flows, the branch-group layout built from dependencies, default step DLLs,
 * loading flow entries from a DLL in detail mode, cycle detection, and status refresh with group
 * progress. FlowEntryBase and FlowEntry give detail mode entry classes to find in this assembly.
 */
using System;
using System.Linq;
using PELVORIO.Plugins.SettleDomain.Interface;
using PELVORIO.Plugins.SettleDomain.Model;
using Xunit;
using static PELVORIO.Plugins.SettleDomain.Tests.HostFixture;

namespace PELVORIO.Plugins.SettleDomain.Tests
{
    /// <summary>A flow DLL's entries (this assembly stands in for one): an abstract base before the entry itself.</summary>
    public abstract class FlowEntryBase : IFlowEntry
    {
        public abstract IFlow GetFlowModel(IBatch batch, StepInfo step);
    }

    /// <summary>
    /// The only concrete entry in this assembly. The detail-mode test expects just this type, not
    /// its abstract base.
    /// </summary>
    public class FlowEntry : FlowEntryBase
    {
        public override IFlow GetFlowModel(IBatch batch, StepInfo step) => new FlowModel(batch, step);
    }

    [Collection("host")]
    public class FlowBatchManagerTests
    {
        public FlowBatchManagerTests()
        {
            Reset();
            Server.Rows(315002,
                Row("busin_flow", "0", "busiflow_id", "Init", "busiflow_name", "初始化", "dll_name", "", "assembly_entry", "Own.Entry"),
                Row("busin_flow", "0", "busiflow_id", "Prep", "busiflow_name", "准备", "dll_name", "FlowPrep", "assembly_entry", "FlowPrep.View"),
                Row("busin_flow", "2", "busiflow_id", "Bank", "busiflow_name", "存管"),
                Row("busin_flow", "1", "busiflow_id", "Acct", "busiflow_name", "账户"),
                Row("busin_flow", "0", "busiflow_id", "Final", "busiflow_name", "完成"),
                Row("busin_flow", "0", "busiflow_id", "Report", "busiflow_name", "报表"),
                Row("busin_flow", "0", "busiflow_id", "Extra", "busiflow_name", "附加"));
            // Begin time and batch number disagree (the later group has batch 1), and batch 3 comes before batch 2:
            // the groups, the batches and the branches are each in order only through their own sort.
            Server.Rows(315083,
                Row("sett_batch_no", 3, "group_name", "日初", "begin_time", 80000),
                Row("sett_batch_no", 1, "group_name", "日终", "begin_time", 153000),
                Row("sett_batch_no", 2, "group_name", "日初", "begin_time", 80000));
            Server.Rows(315084,
                Row("sett_batch_no", 2, "busiflow_id", "Init"), Row("sett_batch_no", 3, "busiflow_id", "Report"), Row("sett_batch_no", 3, "busiflow_id", "Extra"),
                Row("sett_batch_no", 1, "busiflow_id", "Final"), Row("sett_batch_no", 1, "busiflow_id", "Bank"),
                Row("sett_batch_no", 1, "busiflow_id", "Acct"), Row("sett_batch_no", 1, "busiflow_id", "Prep"));
            // Bank and Acct each depend on Prep, and Final depends on both. This forms a diamond
            // inside batch 1.
            Server.Rows(315085,
                Row("sett_batch_no", 1, "busiflow_id", "Bank", "dep_sett_batch_no", 1, "dep_busiflow_id", "Prep"),
                Row("sett_batch_no", 1, "busiflow_id", "Acct", "dep_sett_batch_no", 1, "dep_busiflow_id", "Prep"),
                Row("sett_batch_no", 1, "busiflow_id", "Final", "dep_sett_batch_no", 1, "dep_busiflow_id", "Acct"),
                Row("sett_batch_no", 1, "busiflow_id", "Final", "dep_sett_batch_no", 1, "dep_busiflow_id", "Bank"));
            Server.Rows(315023, Row("init_date", 20241216, "execute_date", 20241217));
            Server.Rows(110147, Row("next_trade_date", 20241218));
            Server.Rows(315020, Row("node_id", 1, "sysnode_status", "1"));
            Server.Rows(315031);
            Server.Rows(110006, Row("config_no", 7643, "str_config", "1"));
        }

        [Fact]
        public void UpdateGroupsBatchesAndOrdersFlowsWithBranchGroups()
        {
            var manager = new FlowBatchManager(1001, false);
            Assert.True(manager.Update(out string err), err);

            var groups = manager.BatchGroups.Cast<FlowBatchGroup>().ToList();
            Assert.Equal(new[] { "日初", "日终" }, groups.Select(g => g.BatchGroupName));
            // 日初 (batches 3 and 2, at 08:00) sorts before 日终 (batch 1, at 15:30) by begin time,
            // not by batch number.
            Assert.Equal(new TimeSpan(8, 0, 0), groups[0].GroupTime.TimeOfDay);
            Assert.Equal(new[] { 2, 3 }, groups[0].SettBatches.Keys);
            // Within a batch, Flows keeps the order of the answer rows: Report before Extra.
            Assert.Equal(new[] { "Report", "Extra" }, manager.AllBatch[3].Flows.Keys);

            var sort = ((SettBatch)manager.AllBatch[1]).SortFlows.Cast<FlowModel>().ToList();
            // The two parallel branches between Prep and Final are wrapped in one group node with
            // id "BusinFlow", laid out in the centre.
            Assert.Equal(new[] { "Prep", "BusinFlow", "Final" }, sort.Select(f => f.FlowID));
            Assert.Equal("Top Center Bottom", string.Join(" ", sort.Select(f => f.Layout)));
            Assert.Equal(new[] { "Acct", "Bank" }, sort[2].PreFlows.Select(f => f.FlowID));
            // The branches under the group node are ordered by business flow type: 账户 ('1') before 存管 ('2').
            Assert.Equal(new[] { "Acct", "Bank" }, sort[1].Children.Select(b => b.Children.Single().FlowID));
            Assert.All(sort[1].Children, b => Assert.Equal("BusinFlow", b.FlowID));

            Assert.Equal("PELVORIO.Plugins.SettleFlow.dll", manager.StepInfos["Init"].DllName);
            Assert.Equal("PELVORIO.Plugins.SettleFlow.View.SettleFlowDetailView", manager.StepInfos["Init"].AssemblyEntry);
            Assert.Equal("FlowPrep.dll", manager.StepInfos["Prep"].DllName);
        }

        [Fact]
        public void UpdateInDetailModeTakesTheFlowsFromTheStepDll()
        {
            string dll = System.IO.Path.GetFileName(typeof(FlowEntry).Assembly.Location);
            Server.Rows(315002, Row("busin_flow", "0", "busiflow_id", "Prep", "busiflow_name", "准备", "dll_name", dll, "assembly_entry", "Own.Entry"));
            var manager = new FlowBatchManager(1001, true);
            Assert.True(manager.Update(out string err), err);
            Assert.Equal(new[] { "FlowEntry" }, manager.StepInfos["Prep"].FlowEntries.Select(e => e.GetType().Name));
            // Batch 1 still lists four flows, but only Prep has a step row now, and only Prep is
            // expected.
            Assert.Equal(new[] { "Prep" }, manager.AllBatch[1].Flows.Keys);
        }

        [Fact]
        public void UpdateKeepsTheFlowsAfterAJoinWhenTheLastBranchEndsEarly()
        {
            Server.Rows(315084, Row("sett_batch_no", 2, "busiflow_id", "Init"), Row("sett_batch_no", 3, "busiflow_id", "Report"),
                Row("sett_batch_no", 1, "busiflow_id", "Final"), Row("sett_batch_no", 1, "busiflow_id", "Bank"),
                Row("sett_batch_no", 1, "busiflow_id", "Acct"), Row("sett_batch_no", 1, "busiflow_id", "Prep"), Row("sett_batch_no", 1, "busiflow_id", "Extra"));
            Server.Rows(315085,
                Row("sett_batch_no", 1, "busiflow_id", "Bank", "dep_sett_batch_no", 1, "dep_busiflow_id", "Prep"),
                Row("sett_batch_no", 1, "busiflow_id", "Acct", "dep_sett_batch_no", 1, "dep_busiflow_id", "Prep"),
                Row("sett_batch_no", 1, "busiflow_id", "Extra", "dep_sett_batch_no", 1, "dep_busiflow_id", "Prep"),
                Row("sett_batch_no", 1, "busiflow_id", "Final", "dep_sett_batch_no", 1, "dep_busiflow_id", "Acct"),
                Row("sett_batch_no", 1, "busiflow_id", "Final", "dep_sett_batch_no", 1, "dep_busiflow_id", "Bank"));
            var manager = new FlowBatchManager(1001, false);
            Assert.True(manager.Update(out string err), err);
            var sort = ((SettBatch)manager.AllBatch[1]).SortFlows.ToList();
            Assert.Equal(new[] { "Prep", "BusinFlow", "Final" }, sort.Select(f => f.FlowID));
            // Extra's step type '0' puts its branch before Acct ('1') and Bank ('2'), and Final
            // still follows the group node.
            Assert.Equal(new[] { "Extra", "Acct", "Bank" }, sort[1].Children.Select(b => b.Children.Single().FlowID));
        }

        [Fact]
        public void UpdateRefusesACycleAndAnEmptyBatchList()
        {
            var manager = new FlowBatchManager(1001, false);
            Assert.False(manager.UpdateAllFlowStatus(out string err));
            Assert.Equal("批次信息未加载", err);
            Assert.True(manager.Update(out err), err);

            Server.Rows(315085,
                Row("sett_batch_no", 1, "busiflow_id", "Acct", "dep_sett_batch_no", 1, "dep_busiflow_id", "Final"),
                Row("sett_batch_no", 1, "busiflow_id", "Final", "dep_sett_batch_no", 1, "dep_busiflow_id", "Acct"));
            // A cycle is thrown as an ArgumentException rather than returned as false.
            var cycle = Assert.Throws<ArgumentException>(() => new FlowBatchManager(1001, false).Update(out _));
            Assert.Equal("流程配置异常，发现循环引用。", cycle.Message);
            // A cycle between two other batches, reached from batch 1 through a cross-batch dependency.
            Server.Rows(315085,
                Row("sett_batch_no", 1, "busiflow_id", "Final", "dep_sett_batch_no", 2, "dep_busiflow_id", "P"),
                Row("sett_batch_no", 2, "busiflow_id", "P", "dep_sett_batch_no", 3, "dep_busiflow_id", "Q"),
                Row("sett_batch_no", 3, "busiflow_id", "Q", "dep_sett_batch_no", 2, "dep_busiflow_id", "P"));
            cycle = Assert.Throws<ArgumentException>(() => new FlowBatchManager(1001, false).Update(out _));
            Assert.Equal("流程配置异常，发现循环引用。", cycle.Message);

            // A failed reload leaves no groups behind, and there is then nothing to refresh.
            Server.Rows(315083);
            // The manager loaded successfully above, yet a reload with no groups clears
            // BatchGroups.
            Assert.False(manager.Update(out err));
            Assert.Equal("批次信息配置不存在", err);
            Assert.Null(manager.BatchGroups);
            Assert.False(manager.UpdateAllFlowStatus(out err));
        }

        [Fact]
        public void UpdateAllFlowStatusSetsEachFlowAndTheGroupProgress()
        {
            var manager = new FlowBatchManager(1001, false);
            Assert.True(manager.Update(out string err), err);
            Server.Rows(315004,
                Row("@sett_batch_no", 2, "busiflow_id", "Init", "status", "5", "begin_date", 20241217, "begin_time", 80001, "end_date", 20241217, "end_time", 80105),
                Row("@sett_batch_no", 3, "busiflow_id", "Report", "status", "5"),
                Row("@sett_batch_no", 3, "busiflow_id", "Extra", "status", "2"),
                Row("@sett_batch_no", 1, "busiflow_id", "Prep", "status", "5"),
                Row("@sett_batch_no", 1, "busiflow_id", "Acct", "status", "3"),
                Row("@sett_batch_no", 1, "busiflow_id", "Bank", "status", "2"),
                Row("@sett_batch_no", 1, "busiflow_id", "Final", "status", "0"));

            Assert.True(manager.UpdateAllFlowStatus(out err), err);
            IFlow Flow(int batch, string id) => manager.AllBatch[batch].Flows[id];
            // Status "5" maps to Finished, "3" to Failed, "2" to Play and "0" to Normal, as in
            // CharToFlowStatus.
            Assert.Equal("Finished Failed Play Normal", string.Join(" ", new[] { "Prep", "Acct", "Bank", "Final" }.Select(id => Flow(1, id).FlowStatus)));
            var init = (FlowModel)Flow(2, "Init");
            // Dates are yyyymmdd and times HHMMSS, so 20241217 with 80001 gives 08:00:01 and 80105
            // gives 08:01:05.
            Assert.Equal(new DateTime(2024, 12, 17, 8, 0, 1), init.StartTime);
            Assert.Equal(new DateTime(2024, 12, 17, 8, 1, 5), init.EndTime);
            // The status query carries execute_date 20241217 from the date answer queued in the
            // constructor.
            Assert.Equal(20241217, (int)Server.Received.Last(r => r.FunctionNo == 315004).Fields["execute_date"]);

            var early = manager.BatchGroups.Cast<FlowBatchGroup>().First();
            Assert.Equal(FlowStatus.Play, early.FlowStatus);
            // The early group holds Init, Report and Extra. Two of three are finished and Extra is
            // playing, so the group is Play. Its progress 2/3 is expected as exactly 0.66, cut to
            // two decimals rather than rounded to 0.67.
            Assert.Equal(0.66, early.ProgressValue);
        }
    }
}
