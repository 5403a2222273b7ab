/*
 * Runs the settlement library against a local SettleServer filled from server-rows.json. It first
 * sets the current operator and an ApiHandler that hands requests to the server's Handle, which
 * the manager's requests need. It then initialises the plug-in entry and publishes a login event.
 * A FlowBatchManager then loads the batch groups and prints them down to each flow's links.
 * Finally it refreshes flow statuses and prints the settlement dates and nodes.
 */
using System;
using System.IO;
using System.Linq;
using PELVORIO.Framework;
using PELVORIO.Framework.Models;
using PELVORIO.Plugins.SettleDomain;
using PELVORIO.Plugins.SettleDomain.Interface;
using PELVORIO.Plugins.SettleDomain.Model;
using PELVORIO.Wpf.Core.Sdk;
using SettlementServerStub;
using TORREBEX.WPF.Core;

namespace SettleDomain.Example
{
    /// <summary>
    /// The start: does the host's part (operator, server connection, loading the plug-in, a
    /// login), then uses the library as a sibling settlement plug-in does.
    /// </summary>
    internal static class Program
    {
        private const int MenuId = 1001;

        private static void Main()
        {
            // The host's part.
            var server = new SettleServer();
            // The path is resolved against the executable's folder, not the working directory, so
            // the file must sit next to the built program.
            server.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "server-rows.json"));
            PelvorioContext.CurrOpeartor = new Operator { OperatorNo = 8001, OperatorBranch = 10, OperatorPassword = "8888", OperatorStation = "MAC:00-16-3E-00-00-01" };
            PelvorioContext.ApiHandler = new ApiHandler(server.Handle);

            var entry = new AssemblyEntry();
            // Each step goes through Try, so an exception in DoInit is printed and LoadResources
            // still runs.
            Try("DoInit", entry.DoInit);
            Try("LoadResources", entry.LoadResources);
            UcfContext.EventAggregator.Publish(new LoginSuccessEvent());
            Console.WriteLine($"SystemName: {PelvorioContext.SystemName}");

            // A sibling settlement plug-in's part.
            var manager = new FlowBatchManager(MenuId, false);
            // On failure the reason comes back in err and Main returns before printing anything.
            if (!manager.Update(out string err))
            {
                // A sibling plug-in does not go on after a failed load.
                Console.WriteLine($"Update failed: {err}");
                return;
            }
            foreach (FlowBatchGroup group in manager.BatchGroups)
            {
                Console.WriteLine($"Group {group.BatchGroupName} {group.GroupTime:HH:mm:ss}");
                foreach (SettBatch batch in group.SettBatches.Values)
                {
                    Console.WriteLine($"  Batch {batch.BatchNo} {batch.BatchName}");
                    foreach (FlowModel flow in batch.SortFlows)
                        Console.WriteLine($"    {flow.FlowID} {flow.FlowName} {flow.Layout} pre=[{Ids(flow.PreFlows)}] children=[{Ids(flow.Children)}]");
                }
            }

            // A failed status refresh is only printed; the loop below still runs and shows
            // whatever statuses the flows hold.
            if (!manager.UpdateAllFlowStatus(out err))
                Console.WriteLine($"UpdateAllFlowStatus failed: {err}");
            foreach (FlowBatchGroup group in manager.BatchGroups)
            {
                foreach (var flow in group.SettBatches.Values.SelectMany(b => b.Flows.Values))
                    Console.WriteLine($"  {flow.FlowID}: {flow.FlowStatus}");
                Console.WriteLine($"Group {group.BatchGroupName}: {group.FlowStatus} {group.ProgressValue}");
            }

            // The cast to the concrete SettleDate is needed because InitDate and NextInitDate are
            // not on ISettleDate; it throws InvalidCastException for any other implementation.
            var date = (SettleDate)manager.SettleDate;
            Console.WriteLine($"InitDate {date.InitDate:yyyy-MM-dd}, NextInitDate {date.NextInitDate:yyyy-MM-dd}");
            var node = manager.AllBatch.Values.FirstOrDefault()?.SettleNode;
            // With no batch, no node or no node list, the ?? fallback prints an empty list instead
            // of throwing.
            Console.WriteLine($"Available nodes: {string.Join(", ", node?.AvailableNodes?.Select(n => $"{n.NodeId} {n.SysNodeName}") ?? new string[0])}");
        }

        private static string Ids(System.Collections.Generic.IEnumerable<IFlow> flows) => string.Join(",", flows.Select(f => f.FlowID));

        /// <summary>
        /// Catches any exception, prints the step with the exception type and message, and returns
        /// normally so Main goes on.
        /// </summary>
        private static void Try(string step, Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                Console.WriteLine($"{step}: {ex.GetType().Name}: {ex.Message}");
            }
        }
    }
}
