/*
 * Wraps remote settlement calls as reusable work commands, each turning one request object into
 * one typed result. Every property getter builds a new WorkCommand around a lambda that passes the
 * request to the shared ApiHandler's generic Execute, naming the expected response type and a
 * timeout. The lambda then does one of three things: takes one member of the response, calls
 * ToString on the response, or returns a fixed number. Timeouts are either fixed values or the
 * request's own RealFuncTimeOut plus a margin. The stock-check query is the one command that calls
 * Execute more than once: it pages through results by rewriting the start index on the request it
 * was given.
 */
using System.Collections.Generic;
using System.Linq;

using PELVORIO.Wpf.Core.Sdk;
using PELVORIO.Wpf.Core.Threading;
using PELVORIO.Plugins.SettleDomain.Sdk.Request;
using PELVORIO.Plugins.SettleDomain.Sdk.Response;
using PELVORIO.Plugins.SettleDomain.Sdk.Model;

namespace PELVORIO.Plugins.SettleDomain.Sdk
{
    /// <summary>
    /// The only state is the handler, so one instance can hand out any number of commands. Reading
    /// a property does not send anything itself; the Execute call is placed inside the lambda given
    /// to WorkCommand.
    /// </summary>
    public class CommandManager
    {
        /// <summary>
        /// This is the one handler that every command lambda reads when it runs. It is assigned
        /// only in the constructor, so all commands from one manager go through the same handler.
        /// </summary>
        ApiHandler apiHandle;

        /// <summary>
        /// 超时追加,实调用太快导致C#线程执行了，返回不正常
        /// </summary>
        public const int TimeOutAppend = 20000;

        /// <summary>
        /// The handler is stored without any check. A null value is kept as is, and it would fail
        /// only when a command's lambda calls Execute on it.
        /// </summary>
        public CommandManager(ApiHandler apiHandle)
        {
            this.apiHandle = apiHandle;
        }

        /// <summary>
        /// 交收域会话处理
        /// </summary>
        public IWorkCommand<FlowExecuteRequest, int> FlowExecuteCommand
        {
            // This getter, like every getter below, returns a new WorkCommand instance on each
            // read. Two reads never give the same object, so a caller that needs a stable command
            // should keep the instance it received.
            get
            {
                return new WorkCommand<FlowExecuteRequest, int>(
                    (o) =>
                    {
                        // Uses a fixed 30000 timeout instead of the request's RealFuncTimeOut. The
                        // command's int result is only the response's Ordinal; the rest of the
                        // response is dropped.
                        return apiHandle.Execute<FlowExecuteResponse>(o, 30000).Ordinal;
                    });
            }
        }

        /// <summary>
        /// 停止交收主流程
        /// </summary>
        public IWorkCommand<FlowStopRequest, string> FlowStopCommand
        {
            get
            {
                return new WorkCommand<FlowStopRequest, string>(
                    (o) =>
                    {
                        // The timeout is the request's RealFuncTimeOut plus TimeOutAppend (20000),
                        // cast to uint for Execute. For example, a RealFuncTimeOut of 60000 gives
                        // 80000. The string result is the response object's ToString(), not a
                        // field read from it.
                        return apiHandle.Execute<FlowStopResponse>(o, (uint)(o.RealFuncTimeOut + TimeOutAppend)).ToString();
                    });
            }
        }

        /// <summary>
        /// 交收主流程执行信息
        /// </summary>
        public IWorkCommand<FlowInfoQueryRequest, FlowInfo> FlowInfoQueryCommand
        {
            get
            {
                return new WorkCommand<FlowInfoQueryRequest, FlowInfo>(
                    (o) =>
                    {
                        // Returns the response's FlowInfo object directly. It uses the same
                        // request-driven timeout as the stop command.
                        return apiHandle.Execute<FlowInfoQueryResponse>(o, (uint)(o.RealFuncTimeOut + TimeOutAppend)).FlowInfo;
                    });
            }
        }

        /// <summary>
        /// 交收子流程查询
        /// </summary>
        public IWorkCommand<SubFlowInfoQueryRequest, List<SubFlowInfo>> SubFlowInfoQueryCommand
        {
            get
            {
                return new WorkCommand<SubFlowInfoQueryRequest, List<SubFlowInfo>>(
                    (o) =>
                    {
                        // This is the only command here with a fixed 10000 timeout. Unlike
                        // RealSubFlowInfoQueryCommand, it does not read RealFuncTimeOut from the
                        // request.
                        return apiHandle.Execute<SubFlowInfoQueryResponse>(o, 10000).SubFlowInfos;
                    });
            }
        }

        /// <summary>
        /// 交收实子流程查询
        /// </summary>
        public IWorkCommand<RealSubFlowInfoQueryRequest, List<SubFlowInfo>> RealSubFlowInfoQueryCommand
        {
            get
            {
                return new WorkCommand<RealSubFlowInfoQueryRequest, List<SubFlowInfo>>(
                    (o) =>
                    {
                        // Returns the same List<SubFlowInfo> type as the plain sub-flow query, but
                        // the timeout comes from the request.
                        return apiHandle.Execute<RealSubFlowInfoQueryResponse>(o, (uint)(o.RealFuncTimeOut + TimeOutAppend)).SubFlowInfos;
                    });
            }
        }

        /// <summary>
        /// 交收子流程状态查询
        /// </summary>
        public IWorkCommand<SubFlowStatusQueryRequest, List<SubFlowInfo>> SubFlowStatusQueryCommand
        {
            get
            {
                return new WorkCommand<SubFlowStatusQueryRequest, List<SubFlowInfo>>(
                    (o) =>
                    {
                        // The status query also returns List<SubFlowInfo>, so callers get the same
                        // element type from all three sub-flow commands.
                        return apiHandle.Execute<SubFlowStatusQueryResponse>(o, (uint)(o.RealFuncTimeOut + TimeOutAppend)).SubFlowInfos;
                    });
            }
        }

        /// <summary>
        /// 交收业务环节状态查询
        /// </summary>
        public IWorkCommand<SettSubStepStatusQueryRequest, List<SettSubStepStatus>> SettSubStepStatusQueryCommand
        {
            get
            {
                return new WorkCommand<SettSubStepStatusQueryRequest, List<SettSubStepStatus>>(
                            (o) =>
                            {
                                // The fixed 20000 timeout has the same value as TimeOutAppend but
                                // is not tied to it. Changing the constant leaves this call and
                                // the other fixed-20000 commands unchanged.
                                return apiHandle.Execute<SettSubStepStatusQueryResponse>(o, 20000).SettSubStepStatusInfos;
                            });
            }
        }

        /// <summary>
        /// 交收实际业务环节查询
        /// </summary>
        public IWorkCommand<SettBusinStepRequest, List<SettBusinStepInfo>> SettBusinStepInfoQueryCommand
        {
            get
            {
                return new WorkCommand<SettBusinStepRequest, List<SettBusinStepInfo>>(
                             (o) =>
                             {
                                 // Fixed 20000 timeout. Only SettBusinStepInfos is returned from
                                 // the response.
                                 return apiHandle.Execute<SettBusinStepResponse>(o, 20000).SettBusinStepInfos;
                             });
            }
        }

        /// <summary>
        /// 获取交收流程环节状态
        /// </summary>
        public IWorkCommand<SettStepStatusQueryRequest, List<SettStepStatus>> SettStepStatusQueryCommand
        {
            get
            {
                return new WorkCommand<SettStepStatusQueryRequest, List<SettStepStatus>>(
                              (o) =>
                              {
                                  // Returns the SettStepStatusInfos list as is. The command does
                                  // no filtering or sorting of its own.
                                  return apiHandle.Execute<SettStepStatusQueryResponse>(o, 20000).SettStepStatusInfos;
                              });
            }
        }

        /// <summary>
        /// 交收参数文件信息配置
        /// </summary>
        public IWorkCommand<ArgFlowInfoSetRequest, string> ArgFileInfoSetCommand
        {
            get
            {
                return new WorkCommand<ArgFlowInfoSetRequest, string>(
                                (o) =>
                                {
                                    // This is a setting command. The caller receives the
                                    // response's ToString(), so whatever that type produces is the
                                    // command's only result.
                                    return apiHandle.Execute<ArgFlowInfoSetResponse>(o, 20000).ToString();
                                });
            }
        }

        /// <summary>
        /// 查询市场信息
        /// </summary>
        public IWorkCommand<MarketInfoRequest, List<MarketInfo>> QueryMarketInfoCommand
        {
            get
            {
                return new WorkCommand<MarketInfoRequest, List<MarketInfo>>(
                                (o) =>
                                {
                                    // The timeout comes from the request, so a caller that expects
                                    // a large market list can raise RealFuncTimeOut on the
                                    // request.
                                    return apiHandle.Execute<MarketInfoResponse>(o, (uint)(o.RealFuncTimeOut + TimeOutAppend)).MarketInfos;
                                });
            }
        }

        /// <summary>
        /// 查询交收业务日期
        /// </summary>
        public IWorkCommand<SettDateRequest, SettDate> QuerySettDateCommand
        {
            get
            {
                return new WorkCommand<SettDateRequest, SettDate>(
                                (o) =>
                                {
                                    // Returns a single SettDate object rather than a list.
                                    return apiHandle.Execute<SettDateResponse>(o, 20000).SettDate;
                                });
            }
        }

        /// <summary>
        /// 交收流程业务日志查询
        /// </summary>
        public IWorkCommand<SettFlowLogQueryRequest, List<SettBusinLog>> QuerySettFlowLogCommand
        {
            get
            {
                return new WorkCommand<SettFlowLogQueryRequest, List<SettBusinLog>>(
                                (o) =>
                                {
                                    // Returns the FlowLogs list unchanged, with a fixed 20000
                                    // timeout.
                                    return apiHandle.Execute<SettFlowLogQueryResponse>(o, 20000).FlowLogs;
                                });
            }
        }

        /// <summary>
        /// 交收节点明细查询
        /// </summary>
        public IWorkCommand<SettNodeQueryRequest, List<SettNode>> SettNodeQueryCommand
        {
            get
            {
                return new WorkCommand<SettNodeQueryRequest, List<SettNode>>(
                                (o) =>
                                {
                                    // Node details come back as SettNodeList. This command sends
                                    // no paging fields of its own.
                                    return apiHandle.Execute<SettNodeQueryResponse>(o, 20000).SettNodeList;
                                });
            }
        }

        /// <summary>
        /// 证券库存业务校验
        /// </summary>
        public IWorkCommand<StockCheckQueryRequest, List<StockCheckModel>> StockCheckQueryCommand
        {
            get
            {
                return new WorkCommand<StockCheckQueryRequest, List<StockCheckModel>>(
                                (o) =>
                                {
                                    // Collects the rows from every page. The list is returned even
                                    // when the first page is empty, so the result is an empty list
                                    // rather than nothing.
                                    List<StockCheckModel> results = new List<StockCheckModel>();

                                    //分页返回，依次下拉
                                    var resultCount = o.RowCount;
                                    // The loop keeps fetching while the last page was at least as
                                    // large as the requested page size RowCount. Seeding
                                    // resultCount with RowCount makes the first pass always run.
                                    // Example: with RowCount 100 and pages of 100, 100 and 37
                                    // rows, there are three calls and 237 results; the loop ends
                                    // because 100 <= 37 is false.
                                    while (o.RowCount <= resultCount)
                                    {
                                        // Each pass sends the same request object, whose
                                        // BeginIndex was moved forward by the previous pass. Each
                                        // call gets the full request-driven timeout again, so the
                                        // total wait can be several timeouts.
                                        var resultModels = apiHandle.Execute<StockCheckQueryResponse>(o, (uint)(o.RealFuncTimeOut + TimeOutAppend)).StockCheckModels;
                                        // LastOrDefault gives null for an empty page. In that case
                                        // BeginIndex is left as it was.
                                        var last = resultModels.LastOrDefault();
                                        if (last != null)
                                        {
                                            // The next page starts one past the RowIndex of the
                                            // last row received; a last RowIndex of 99 makes
                                            // BeginIndex 100. This writes into the caller's
                                            // request, so after the command finishes, BeginIndex
                                            // still points past the final non-empty page.
                                            o.BeginIndex = last.RowIndex + 1;
                                        }
                                        // The size of this page decides whether another pass runs.
                                        // An empty page sets it to 0, which stops the loop
                                        // whenever RowCount is positive.
                                        resultCount = resultModels.Count;
                                        // Rows are appended in the order the pages arrive, so the
                                        // results keep the server's paging order.
                                        results.AddRange(resultModels);
                                    }

                                    return results;
                                });
            }
        }

        /// <summary>
        /// 证券库存业务校验
        /// </summary>
        public IWorkCommand<StockCheckAdjustRequest, string> StockCheckAdjustCommand
        {
            get
            {
                return new WorkCommand<StockCheckAdjustRequest, string>(
                                (o) =>
                                {
                                    // Has the same summary text as the query above, but this
                                    // command sends a StockCheckAdjustRequest and returns the
                                    // response's ToString() instead of a row list.
                                    return apiHandle.Execute<StockCheckAdjustResponse>(o, (uint)(o.RealFuncTimeOut + TimeOutAppend)).ToString();
                                });
            }
        }

        /// <summary>
        /// 一级市场申报交收校验 
        /// </summary>
        public IWorkCommand<OneLevelCheckQueryRequest, List<OneLevelCheckModel>> OneLevelCheckQueryCommand
        {
            get
            {
                return new WorkCommand<OneLevelCheckQueryRequest, List<OneLevelCheckModel>>(
                                (o) =>
                                {
                                    // Returns OneLevelCheckModels from a single call. Unlike the
                                    // stock check, no paging loop is used.
                                    return apiHandle.Execute<OneLevelCheckQueryResponse>(o, (uint)(o.RealFuncTimeOut + TimeOutAppend)).OneLevelCheckModels;
                                });
            }
        }

        /// <summary>
        /// 交收流程业务校验
        /// </summary>
        public IWorkCommand<CheckFlowResquest, List<CheckFlowModel>> CheckFlowCommand
        {
            get
            {
                return new WorkCommand<CheckFlowResquest, List<CheckFlowModel>>(
                                (o) =>
                                {
                                    // Fixed 30000 timeout; FlowExecuteCommand is the only other
                                    // command with this value.
                                    return apiHandle.Execute<CheckFlowResponse>(o, 30000).CheckFlowModels;
                                });
            }
        }

        /// <summary>
        /// 股票结算校验报表
        /// </summary>
        public IWorkCommand<SettlementCheckQueryRequest, List<SettlementCheckModel>> SettlementCheckQueryCommand
        {
            get
            {
                return new WorkCommand<SettlementCheckQueryRequest, List<SettlementCheckModel>>(
                                (o) =>
                                {
                                    // The report rows come from SettlementCheckModelList in one
                                    // call, with the request-driven timeout.
                                    return apiHandle.Execute<SettlementCheckQueryResponse>(o, (uint)(o.RealFuncTimeOut + TimeOutAppend)).SettlementCheckModelList;
                                });
            }
        }

        /// <summary>
        /// 数据准备查询
        /// </summary>
        public IWorkCommand<SettPreClearQueryRequest, List<SettPreClearInfo>> SettPreClearQueryCommand
        {
            get
            {
                return new WorkCommand<SettPreClearQueryRequest, List<SettPreClearInfo>>((o) =>
                {
                    // Pre-clear data comes back as SettPreClearInfo rows. The duplicate-value and
                    // unposted-data checks below return the same element type.
                    return apiHandle.Execute<SettPreClearQueryResponse>(o, (uint)(o.RealFuncTimeOut + TimeOutAppend)).SettPreClearInfos;
                });
            }
        }

        /// <summary>
        /// 交易匹配修改
        /// </summary>
        public IWorkCommand<MatchStatusModifyRequest, string> MatchStatusModifyCommand
        {
            get
            {
                return new WorkCommand<MatchStatusModifyRequest, string>((o) =>
                    {
                        // This is a modification command. Like the other setting commands, it
                        // returns the response's ToString() rather than a status field.
                        return apiHandle.Execute<MatchStatusModifyResponse>(o, (uint)(o.RealFuncTimeOut + TimeOutAppend)).ToString();
                    });
            }
        }

        /// <summary>
        /// 账户分支数据查询
        /// </summary>
        public IWorkCommand<AcctBranchQueryRequest, List<ClientInfo>> AcctBranchQueryCommand
        {
            get
            {
                return new WorkCommand<AcctBranchQueryRequest, List<ClientInfo>>((o) =>
                    {
                        // The account-branch query returns ClientInfo elements from the response's
                        // ClientInfos.
                        return apiHandle.Execute<AcctBranchQueryResponse>(o, (uint)(o.RealFuncTimeOut + TimeOutAppend)).ClientInfos;
                    });
            }
        }

        /// <summary>
        /// 席位数据查询
        /// </summary>
        public IWorkCommand<SeatArgQueryRequest, List<SeatArg>> SeatArgQueryCommand
        {
            get
            {
                return new WorkCommand<SeatArgQueryRequest, List<SeatArg>>((o) =>
                {
                    // Seat data is read from SeatArgList with the request-driven timeout.
                    return apiHandle.Execute<SeatArgQueryResponse>(o,  (uint)(o.RealFuncTimeOut + TimeOutAppend)).SeatArgList;
                });
            }
        }

        /// <summary>
        /// 证券内外码对照
        /// </summary>
        public IWorkCommand<SettExchArgQueryRequest, List<SettExchArg>> SettExchArgQueryCommand
        {
            get
            {
                return new WorkCommand<SettExchArgQueryRequest, List<SettExchArg>>((o) =>
                {
                    // Returns SettExchArgList, the list of code mappings, as is.
                    return apiHandle.Execute<SettExchArgQueryResponse>(o, (uint)(o.RealFuncTimeOut + TimeOutAppend)).SettExchArgList;
                });
            }
        }

        /// <summary>
        /// 校验重复的值
        /// </summary>
        public IWorkCommand<SettExistRepeatValueRequest, List<SettPreClearInfo>> SettExistRepeatValueCommand
        {
            get
            {
                return new WorkCommand<SettExistRepeatValueRequest, List<SettPreClearInfo>>((o) =>
                {
                    // The duplicate-value check returns its findings as SettPreClearInfo rows, so
                    // callers can show them in the same form as the pre-clear query.
                    return apiHandle.Execute<SettExistRepeatValueReponse>(o, (uint)(o.RealFuncTimeOut + TimeOutAppend)).SettPreClearInfos;
                });
            }
        }

        /// <summary>
        /// 数据检查-未入账
        /// </summary>
        public IWorkCommand<SettUnDataToAcctRequest, List<SettPreClearInfo>> SettUnDataToAcctCommand
        {
            get
            {
                return new WorkCommand<SettUnDataToAcctRequest, List<SettPreClearInfo>>((o) =>
                {
                    // The unposted-data check also reads SettPreClearInfos, with a timeout taken
                    // from the request.
                    return apiHandle.Execute<SettUnDataToAcctResponse>(o, (uint)(o.RealFuncTimeOut + TimeOutAppend)).SettPreClearInfos;
                });
            }
        }

        /// <summary>
        /// 交收业务部署
        /// </summary>
        public IWorkCommand<SettBusinDeployQueryRequest, List<SettBusinDeploy>> SettBusinDeployQueryCommand
        {
            get
            {
                return new WorkCommand<SettBusinDeployQueryRequest, List<SettBusinDeploy>>((o) =>
                {
                    // Deployment entries come from SettBusinDeployList, with a fixed 20000
                    // timeout.
                    return apiHandle.Execute<SettBusinDeployQueryResponse>(o, 20000).SettBusinDeployList;
                });
            }
        }

        /// <summary>
        /// 生成可交收库存
        /// </summary>
        public IWorkCommand<HStockFareCreateRequest, string> HStockFareCreateCommand
        {
            get
            {
                return new WorkCommand<HStockFareCreateRequest, string>((o) =>
                    {
                        // The create command returns the response's ToString(), so it gives no
                        // count of generated records.
                        return apiHandle.Execute<HStockFareCreateResponse>(o, (uint)(o.RealFuncTimeOut + TimeOutAppend)).ToString();
                    });
            }
        }

        /// <summary>
        /// 查询可交收库存
        /// </summary>
        public IWorkCommand<HStockFareQueryRequest, List<HStockFare>> HStockFareQueryCommand
        {
            get
            {
                return new WorkCommand<HStockFareQueryRequest, List<HStockFare>>((o) =>
                    {
                        // Reads the response's Results list.
                        return apiHandle.Execute<HStockFareQueryResponse>(o,(uint)(o.RealFuncTimeOut + TimeOutAppend)).Results;
                    });
            }
        }

        /// <summary>
        /// 清理可交收库存
        /// </summary>
        public IWorkCommand<HStockFareClearRequest, int> HStockFareClearCommand
        {
            get
            {
                return new WorkCommand<HStockFareClearRequest, int>((o) =>
                     {
                         // Sends the clear request and ignores the NoReturnResponse. The 0 that
                         // follows is returned whatever the response holds, so it is not a count
                         // of cleared rows.
                         apiHandle.Execute<NoReturnResponse>(o,(uint)(o.RealFuncTimeOut + TimeOutAppend));
                         return 0;
                     });
            }
        }

        /// <summary>
        /// 最后下标
        /// </summary>
        public IWorkCommand<TableMaxIndexQueryRequest, int> TableMaxIndexQueryCommand
        {
            get
            {
                return new WorkCommand<TableMaxIndexQueryRequest, int>((o) =>
                    {
                        // Returns the single int MaxIndex from the response rather than a list.
                        return apiHandle.Execute<TableMaxIndexQueryResponse>(o, (uint)(o.RealFuncTimeOut + TimeOutAppend)).MaxIndex;
                    });
            }
        }

        /// <summary>
        /// 最大行数
        /// </summary>
        public IWorkCommand<TableMaxRowCountQueryRequest, int> TableMaxRowCountQueryCommand
        {
            get
            {
                return new WorkCommand<TableMaxRowCountQueryRequest, int>((o) =>
                {
                    // Returns the single int MaxRowCount. Callers that need both values must run
                    // this command and the max-index command separately.
                    return apiHandle.Execute<TableMaxRowCountQueryResponse>(o, (uint)(o.RealFuncTimeOut + TimeOutAppend)).MaxRowCount;
                });
            }
        }

        /// <summary>
        /// 下个开市日
        /// </summary>
        public IWorkCommand<SysNextTradeDateRequest, int> SysNextTradeDateCommand
        {
            get
            {
                return new WorkCommand<SysNextTradeDateRequest, int>((o) =>
                {
                    // The next trade date comes back as an int, not a DateTime, so any date
                    // conversion is left to the caller.
                    return apiHandle.Execute<SysNextTradeDateResponse>(o, 20000).NextTradeDate;
                });
            }
        }

        /// <summary>
        /// Runs a SettSqlQueryRequest and returns ResultList as untyped objects. Callers must cast
        /// each element to whatever type the response placed there.
        /// </summary>
        public IWorkCommand<SettSqlQueryRequest, List<object>> SettSqlQueryCommand
        {
            get
            {
                return new WorkCommand<SettSqlQueryRequest, List<object>>((o) =>
                {
                    return apiHandle.Execute<SettSqlQueryResponse>(o, 20000).ResultList;
                });
            }
        }

        /// <summary>
        /// 报表配置查询
        /// </summary>
        public IWorkCommand<DataExportConfigQueryRequest, List<DataExportConfig>> DataExportConfigQueryCommand
        {
            get
            {
                return new WorkCommand<DataExportConfigQueryRequest, List<DataExportConfig>>((o) =>
                {
                    // Report configuration entries come from DataExportConfigList, with a fixed
                    // 20000 timeout.
                    return apiHandle.Execute<DataExportConfigQueryResponse>(o, 20000).DataExportConfigList;
                });
            }
        }

        /// <summary>
        /// 报表配置修改
        /// </summary>
        public IWorkCommand<DataExportConfigUpdateRequest, int> DataExportConfigUpdateCommand
        {
            get
            {
                return new WorkCommand<DataExportConfigUpdateRequest, int>((o) =>
                    {
                        // The update returns the constant 1 once Execute returns, whatever the
                        // DataExportConfigUpdateResponse contains. It is not a count of updated
                        // rows.
                        apiHandle.Execute<DataExportConfigUpdateResponse>(o, (uint)(o.RealFuncTimeOut + TimeOutAppend));
                        return 1;
                    });
            }
        }

        /// <summary>
        /// 报表配置字段查询
        /// </summary>
        public IWorkCommand<DataExportFieldQueryRequest, List<DataExportField>> DataExportFieldQueryCommand
        {
            get
            {
                return new WorkCommand<DataExportFieldQueryRequest, List<DataExportField>>((o) =>
                {
                    // This is the only command that adds 1000 instead of TimeOutAppend to
                    // RealFuncTimeOut. For a RealFuncTimeOut of 5000, the timeout is 6000 rather
                    // than 25000.
                    return apiHandle.Execute<DataExportFieldQueryResponse>(o, (uint)(o.RealFuncTimeOut + 1000)).DataExportFieldList;
                });
            }
        }

        /// <summary>
        /// 交收插入日志
        /// </summary>
        public IWorkCommand<SettLogRecordRequest> SettLogRecordCommand
        {
            get
            {
                // Uses the single-type-argument WorkCommand, so the lambda returns nothing and the
                // SettLogRecordResponse is dropped. Callers get no result to check.
                return new WorkCommand<SettLogRecordRequest>((o) =>
                    {
                        apiHandle.Execute<SettLogRecordResponse>(o, (uint)(o.RealFuncTimeOut + TimeOutAppend));
                    });
            }
        }

        /// <summary>
        /// 交收在交收数据库中执行的外部函数库查询
        /// </summary>
        public IWorkCommand<ExternFuncRequest, List<PELVORIO.Plugins.SettleArg.Model.ExternFuncModel>> ExternFuncQueryCommand
        {
            get
            {
                return new WorkCommand<ExternFuncRequest, List<PELVORIO.Plugins.SettleArg.Model.ExternFuncModel>>((o) =>
                    {
                        // The element type comes from the SettleArg model namespace, which the
                        // using directives do not import, so it is written with its full name.
                        return apiHandle.Execute<ExternFuncResponse>(o, 20000).ExternFuncModelList;
                    });
            }
        }

        /// <summary>
        /// 交收在交收数据库中执行的外部函数库设置
        /// </summary>
        public IWorkCommand<ExternFuncSetRequest, string> ExternFuncSetCommand
        {
            get
            {
                return new WorkCommand<ExternFuncSetRequest, string>((o) =>
                {
                    // The setting command returns the response's ToString(), with a timeout taken
                    // from the request.
                    return apiHandle.Execute<ExternFuncSetResponse>(o, (uint)(o.RealFuncTimeOut + TimeOutAppend)).ToString();
                });
            }
        }

        /// <summary>
        /// Queries node rules with a fixed 20000 timeout. It uses the same response type as
        /// F318504_Command at the end of the class.
        /// </summary>
        public IWorkCommand<SettNodeRuleQueryRequest, List<SettNodeRule>> SettNodeRuleQueryCommand
        {
            get
            {
                return new WorkCommand<SettNodeRuleQueryRequest, List<SettNodeRule>>((o) =>
                {
                    return apiHandle.Execute<SettNodeRuleQueryResponse>(o, 20000).SettNodeRules;
                });
            }
        }

        /// <summary>
        /// 港股交割退递延日期查询
        /// </summary>
        public IWorkCommand<HkDelayDateQueryRequest, List<HKDelayDate>> HkDelayDateQueryCommand
        {
            get
            {
                return new WorkCommand<HkDelayDateQueryRequest, List<HKDelayDate>>((o) =>
                    {
                        // An HkDelayDateQueryRequest is answered through HKDelayDateQueryResponse,
                        // and only its DelayDateList is returned.
                        return apiHandle.Execute<HKDelayDateQueryResponse>(o, (uint)(o.RealFuncTimeOut + TimeOutAppend)).DelayDateList;
                    });
            }
        }

        /// <summary>
        /// 台股日期查询
        /// </summary>
        public IWorkCommand<TSDelayDateQueryRequest, List<TSDelayDate>> TSDelayDateQueryCommand
        {
            get
            {
                return new WorkCommand<TSDelayDateQueryRequest, List<TSDelayDate>>((o) =>
                    {
                        // Same shape as the query above, but it uses the TSDelayDate request,
                        // response and element types.
                        return apiHandle.Execute<TSDelayDateQueryResponse>(o, (uint)(o.RealFuncTimeOut + TimeOutAppend)).DelayDateList;
                    });
            }
        }

        /// <summary>
        /// 台股资金账号查询
        /// </summary>
        public IWorkCommand<TSDelayDateFundAccountQueryRequest, IList<string>> TSDelayDateFundAccountQueryCommand
        {
            get
            {
                return new WorkCommand<TSDelayDateFundAccountQueryRequest, IList<string>>((o) =>
                    {
                        // Unlike the other queries, the result is typed as IList<string> rather
                        // than List<T>. It is read from the response's FundAccoutList.
                        return apiHandle.Execute<TSDelayDateFundAccountQueryResponse>(o, (uint)(o.RealFuncTimeOut + TimeOutAppend)).FundAccoutList;
                    });
            }
        }

        /// <summary>
        /// 港股交割退递延日期处理
        /// </summary>
        public IWorkCommand<TSDelayDateDealRequest, int> TSDelayDateDealCommand
        {
            get
            {
                return new WorkCommand<TSDelayDateDealRequest, int>((o) =>
                {
                    // Sends a TSDelayDateDealRequest, ignores the NoReturnResponse and returns 0
                    // whatever the outcome.
                    apiHandle.Execute<NoReturnResponse>(o, (uint)(o.RealFuncTimeOut + TimeOutAppend));
                    return 0;
                });
            }
        }
        
        /// <summary>
        /// 港股国券递延日期查询
        /// </summary>
        public IWorkCommand<CODelayDateQueryRequest,List<CODelayDate>> CODelayDateQueryCommand
        {
            get
            {
                return new WorkCommand<CODelayDateQueryRequest, List<CODelayDate>>((o) =>
                    {
                         // Returns DelayDateList as List<CODelayDate>, with a timeout taken from
                         // the request.
                         return apiHandle.Execute<CODelayDateQueryResponse>(o, (uint)(o.RealFuncTimeOut + TimeOutAppend)).DelayDateList;
                    });
            }
        }


        /// <summary>
        /// 港股交割退递延日期批量生成
        /// </summary>
        public IWorkCommand<HkDelayDateBacthRequest, int> HkDelayDateBacthCommand
        {
            get
            {
                return new WorkCommand<HkDelayDateBacthRequest, int>((o) =>
                    {
                        // This command and the six action commands that follow (today,
                        // to-init-date, freeze, unfreeze, and the two CO actions) share one
                        // pattern: call Execute with the request-driven timeout, ignore the
                        // NoReturnResponse, and return 0.
                        apiHandle.Execute<NoReturnResponse>(o, (uint)(o.RealFuncTimeOut + TimeOutAppend));
                        return 0;
                    });
            }
        }

        /// <summary>
        /// 港股交割退今日业务直接生成
        /// </summary>
        public IWorkCommand<HkDelayDateTodayRequest, int> HkDelayDateTodayCommand
        {
            get
            {
                return new WorkCommand<HkDelayDateTodayRequest, int>((o) =>
                {
                    apiHandle.Execute<NoReturnResponse>(o, (uint)(o.RealFuncTimeOut + TimeOutAppend));
                    return 0;
                });
            }
        }

        /// <summary>
        /// 港股交割退期顺延至原交收日
        /// </summary>
        public IWorkCommand<HkDelayDateToInitDateRequest, int> HkDelayDateToInitDateCommand
        {
            get
            {
                return new WorkCommand<HkDelayDateToInitDateRequest, int>((o) =>
                {
                    // The target date or any other parameter must be carried in the request
                    // itself, because the command only forwards it.
                    apiHandle.Execute<NoReturnResponse>(o, (uint)(o.RealFuncTimeOut + TimeOutAppend));
                    return 0;
                });
            }
        }

        /// <summary>
        /// 港股交割退延期日证券冻结登记
        /// </summary>
        public IWorkCommand<HkDelayDateTradeFrozenRequest, int> HkDelayDateTradeFrozenCommand
        {
            get
            {
                return new WorkCommand<HkDelayDateTradeFrozenRequest, int>((o) =>
                {
                    // Freeze and unfreeze use different request types but share NoReturnResponse
                    // and the result 0, so the result does not show which action ran.
                    apiHandle.Execute<NoReturnResponse>(o, (uint)(o.RealFuncTimeOut + TimeOutAppend));
                    return 0;
                });
            }
        }

        /// <summary>
        /// 港股交割退延期日证券解冻登记
        /// </summary>
        public IWorkCommand<HkDelayDateTradeUnFrozenRequest, int> HkDelayDateTradeUnFrozenCommand
        {
            get
            {
                return new WorkCommand<HkDelayDateTradeUnFrozenRequest, int>((o) =>
                {
                    apiHandle.Execute<NoReturnResponse>(o, (uint)(o.RealFuncTimeOut + TimeOutAppend));
                    return 0;
                });
            }
        }

        /// <summary>
        /// 港股国债顺延/撤销
        /// </summary>
        public IWorkCommand<CODelayDateAdjuetRequest, int> CODelayDateAdjuetCommand
        {
            get
            {
                return new WorkCommand<CODelayDateAdjuetRequest, int>((o) =>
                {
                    // The command only forwards the request and returns 0, so any choice between
                    // postponing and cancelling must be set on the CODelayDateAdjuetRequest
                    // itself.
                    apiHandle.Execute<NoReturnResponse>(o, (uint)(o.RealFuncTimeOut + TimeOutAppend));
                    return 0;
                });
            }
        }

        /// <summary>
        /// 港股国债顺延申报
        /// </summary>
        public IWorkCommand<CODelayDateBatchRequest, int> CODelayDateBatchCommand
        {
            get
            {
                return new WorkCommand<CODelayDateBatchRequest, int>((o) =>
                {
                    apiHandle.Execute<NoReturnResponse>(o, (uint)(o.RealFuncTimeOut + TimeOutAppend));
                    return 0;
                });
            }
        }

        /// <summary>
        /// 交收业务数据备份 
        /// </summary>
        public IWorkCommand<SettNodeTableBackRequest, int> SettNodeTableBackCommand
        {
            get
            {
                return new WorkCommand<SettNodeTableBackRequest, int>((o) =>
                {
                    // Unlike the delay-date actions, the backup reports the response's RowCount
                    // rather than a fixed 0, with a fixed 20000 timeout.
                    return apiHandle.Execute<SettNodeTableBackResponse>(o, 20000).RowCount;
                });
            }
        }

        /// <summary>
        /// 系统配置查询
        /// </summary>
        public IWorkCommand<SysConfigQueryRequest, List<SysConfig>> SysConfigQueryQueryCommand
        {
            get
            {
                return new WorkCommand<SysConfigQueryRequest, List<SysConfig>>((o) =>
                {
                    // System configuration entries come from SysConfigList, with a fixed 20000
                    // timeout.
                    return apiHandle.Execute<SysConfigQueryResponse>(o, 20000).SysConfigList;
                });
            }
        }

        /// <summary>
        /// 交收批任务定时任务查询
        /// </summary>
        public IWorkCommand<SettBatchInfoQueryRequest, List<BatchInfo>> SettBatchInfoQueryCommand
        {
            get
            {
                return new WorkCommand<SettBatchInfoQueryRequest, List<BatchInfo>>((o) =>
                {
                    // The three batch queries (info, items, dependencies) each use their own
                    // request type and a fixed 20000 timeout. Nothing here links items or
                    // dependencies to a batch beyond what each request carries.
                    return apiHandle.Execute<SettBatchInfoQueryResponse>(o, 20000).BatchInfos;
                });
            }
        }

        /// <summary>
        /// 交收批任务定时任务下层批明细
        /// </summary>
        public IWorkCommand<SettBatchItemQueryRequest, List<BatchItem>> SettBatchItemQueryCommand
        {
            get
            {
                return new WorkCommand<SettBatchItemQueryRequest, List<BatchItem>>((o) =>
                {
                    return apiHandle.Execute<SettBatchItemQueryResponse>(o, 20000).BatchItems;
                });
            }
        }

        /// <summary>
        /// 交收批任务定时任务依赖
        /// </summary>
        public IWorkCommand<SettBatchDepQueryRequest, List<BatchDep>> SettBatchDepQueryCommand
        {
            get
            {
                return new WorkCommand<SettBatchDepQueryRequest, List<BatchDep>>((o) =>
                {
                    // Returns BatchDeps as is. Resolving dependency order is left to the caller.
                    return apiHandle.Execute<SettBatchDepQueryResponse>(o, 20000).BatchDeps;
                });
            }
        }

        /// <summary>
        /// 交收节点规则查询（初始化）
        /// </summary>
        public IWorkCommand<F318504_Request, List<SettNodeRule>> F318504_Command
        {
            get
            {
                return new WorkCommand<F318504_Request, List<SettNodeRule>>((o) =>
                {
                    // Reuses SettNodeRuleQueryResponse with a different request type, so it
                    // returns the same List<SettNodeRule> shape as SettNodeRuleQueryCommand.
                    return apiHandle.Execute<SettNodeRuleQueryResponse>(o, 20000).SettNodeRules;
                });
            }
        }
    }
}
