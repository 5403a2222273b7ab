/*
 * Pages check records that are spread over several settlement nodes. Initialized rebuilds each
 * node's index table through the abstract clear and insert calls. BuildPagesConfig then sums the
 * per-node index row counts and cuts the combined rows into pages of PageSize, each page holding
 * sections that name a node and a row range on it. QueryDatas fetches a page by calling
 * GetSectionDatas once per section and joining the rows. NodeInfo carries allocation state across
 * pages, so the pages of one build are cut in order, each continuing where the last stopped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Model;
using PELVORIO.Plugins.SettleDomain.Sdk.Request;
using System.Threading.Tasks;

namespace PELVORIO.Plugins.SettleDomain.Model
{
    public abstract class CheckedItemBase
    {
        /// <summary>
        /// 账户侧节点编号
        /// </summary>
        public int NodeId { get; set; }

        /// <summary>
        /// 本次记录在节点上的编号
        /// </summary>
        public int RowIndex { get; set; }

        public abstract void ParseUnpack(IT2UnPacker unpacker);
    }

    public abstract class CheckedProviderBase<T> : IDisposable
        where T : CheckedItemBase
    {
        #region class

        /// <summary>
        /// Tracks one node's share of the index rows: IndexMaxRowCount is the node's total and an
        /// unallocated count shrinks as pages claim rows from the front, so the next free row is
        /// total minus unallocated.
        /// </summary>
        public class NodeInfo
        {
            /// <summary>
            /// 系统通知节点
            /// </summary>
            public SettNode SettNode { get; set; }

            /// <summary>
            /// 源表格的记录数量
            /// </summary>
            public int SourceMaxCount { get; set; }

            /// <summary>
            /// 索引表记录的数量
            /// </summary>
            public int IndexMaxRowCount
            {
                get
                {
                    return _indexMaxRowCount;
                }

                // Setting the total also resets the unallocated count, restarting allocation at
                // row 0; BuildPagesConfig relies on this to cut pages afresh on each rebuild.
                set
                {
                    _indexMaxRowCount = value;
                    _unUseIndexMaxRowCount = value;
                }
            }

            /// <summary>
            /// Rows already handed to sections; with a total of 150 and 50 still unallocated this
            /// returns 100, the begin index of the next section.
            /// </summary>
            public int GetOffset()
            {
                return IndexMaxRowCount - _unUseIndexMaxRowCount;
            }

            private volatile int _unUseIndexMaxRowCount;
            private int _indexMaxRowCount;

            private object lockObj = new object();

            /// <summary>
            /// Claims up to limitCnt rows from what is left and returns how many were claimed, 0
            /// once the node is used up; with 50 left, Allot(100) returns 50 and leaves 0.
            /// </summary>
            public int Allot(int limitCnt)
            {
                int allotCount = 0;
                lock (lockObj)
                {
                    if (_unUseIndexMaxRowCount >= limitCnt)
                    {
                        allotCount = limitCnt;
                    }
                    else
                    {
                        allotCount = _unUseIndexMaxRowCount;
                    }

                    _unUseIndexMaxRowCount -= allotCount;
                }

                return allotCount;
            }
        }

        /// <summary>
        /// 索引表按单个节点划分的当前页明细记录段落
        /// 对于每个段落表明了该节点上从某个记录号开始去获取指定数量的记录
        /// </summary>
        public class Section
        {
            /// <summary>
            /// BeginIndex plus SectionCount equals EndIndex, since BuildSections reads the node's
            /// offset just before and just after one Allot.
            /// </summary>
            public int NodeId { get; set; }
            /// <summary>
            /// 要在此节点上查找交易的开始记录号
            /// </summary>
            public int BeginIndex { get; set; }
            /// <summary>
            /// 要在此节点查找交易的结束记录号
            /// </summary>
            public int EndIndex { get; set; }
            /// <summary>
            /// 要获取的数量
            /// </summary>
            public int SectionCount { get; set; }
        }

        /// <summary>
        /// One page of the combined index; BuildPagesConfig sets PageRowCount before BuildSections
        /// splits it over the nodes.
        /// </summary>
        public class PageInfo
        {
            public List<Section> Sections { get; set; }
            public bool IsPageInit { get; set; }
            public bool IsLoad { get; set; }
            public int PageRowCount { get; set; }

            /// <summary>
            /// Walks the nodes in list order, asking each for the rows the page still needs, and
            /// adds a section for each node that gives some. Example with nodes A, B, C holding
            /// 150, 30 and 70 rows and pages of 100: page 0 is A 0..100; page 1 is A 100..150, B
            /// 0..30, C 0..20; page 2 is C 20..70.
            /// </summary>
            public void BuildSections(List<NodeInfo> nodeInfos)
            {
                // With a null or empty node list nothing changes: Sections and IsPageInit keep
                // their prior values.
                if (nodeInfos?.Count > 0)
                {
                    int pageRowCount = PageRowCount;

                    if (Sections == null)
                    {
                        Sections = new List<Section>();
                    }

                    Sections.Clear();

                    foreach (var item in nodeInfos)
                    {
                        // Read before Allot so it marks the first row this page takes from the
                        // node.
                        var beginOffset = item.GetOffset();
                        var allotCount = item.Allot(pageRowCount);

                        if (allotCount > 0)
                        {
                            var endIndex = item.GetOffset();
                            var section = new Section()
                            {
                                NodeId = item.SettNode.NodeId,
                                SectionCount = allotCount,
                                BeginIndex = beginOffset,
                                EndIndex = endIndex,
                            };

                            Sections.Add(section);

                            // A node that supplies all remaining rows ends the page; the nodes
                            // after it are left for later pages.
                            if (allotCount == pageRowCount)
                            {
                                break;
                            }

                            pageRowCount -= allotCount;
                        }
                    }

                    IsPageInit = true;
                }
            }
        }

        #endregion

        /// <summary>
        /// Order comes from the constructor and decides which node's rows fill the earliest pages.
        /// </summary>
        private List<NodeInfo> nodeInfos;
        private List<PageInfo> pageInfos;
        protected int _menId;
        protected bool isDisposed;


        /// <summary>
        /// A null or empty node list leaves nodeInfos empty, which makes Initialized throw.
        /// </summary>
        public CheckedProviderBase(int menId, List<SettNode> availableNodes)
        {
            _menId = menId;
            IsInit = false;
            isDisposed = false;
            nodeInfos = new List<NodeInfo>();
            pageInfos = new List<PageInfo>();
            // Equals the field's initial 100, so the setter does not rebuild pages here and no
            // index table is queried during construction.
            PageSize = 100;

            if (availableNodes != null && availableNodes.Count > 0)
            {
                foreach (var item in availableNodes)
                {
                    var node = new NodeInfo()
                    {
                        SettNode = item
                    };

                    nodeInfos.Add(node);
                }
            }
        }


        #region events

        public class CheckedProviderEventArgs : EventArgs
        {
        }

        /// <summary>
        /// Raised by Initialized after IsInit is set, so handlers may call QueryDatas.
        /// </summary>
        public event EventHandler<CheckedProviderEventArgs> ProviderInitialized;

        protected virtual void OnProviderInitialized(object sender, CheckedProviderEventArgs e)
        {
            ProviderInitialized?.Invoke(sender, e);
        }

        public event EventHandler<CheckedProviderEventArgs> ProviderSourceChanged;

        protected virtual void OnProviderSourceChanged(object sender, CheckedProviderEventArgs e)
        {
            ProviderSourceChanged?.Invoke(sender, e);
        }

        #endregion

        #region abstract

        protected abstract string SourceTableName { get; }

        protected abstract string IndexTableName { get; }

        /// <summary>
        /// Initialized calls these per node with the node's NodeId, clearing before inserting; an
        /// IsError result stops that node and fails the whole initialisation.
        /// </summary>
        protected abstract ITaskResult ClearIndexTable(int settId);
        protected abstract ITaskResult InsertIndexTable(int settId);
        protected abstract ITaskResult<List<T>> GetSectionDatas(Section section);

        #endregion

        /// <summary>
        /// Runs the query synchronously with the menu id attached; the callback stores the result
        /// only on success, so an error returns 0, the same as an empty table.
        /// </summary>
        protected int GetTableMaxIndex(string tableName, int nodeId)
        {
            int result = 0;
            var request = new TableMaxIndexQueryRequest
            {
                TableName = tableName,
                TargetSystemId = nodeId,
                MenuId = _menId
            };
            SettleDomainContext.CommandManager.TableMaxIndexQueryCommand.ExecuteSync(request, wr =>
            {
                if (!wr.IsError)
                {
                    result = wr.Result;
                }
            });
            return result;
        }

        protected int GetTableRowCount(string tableName, int nodeId)
        {
            int result = 0;
            var request = new TableMaxRowCountQueryRequest()
            {
                TableName = tableName,
                TargetSystemId = nodeId,
                MenuId = _menId,
            };

            SettleDomainContext.CommandManager.TableMaxRowCountQueryCommand.ExecuteSync(request, wr =>
            {
                if (!wr.IsError)
                {
                    result = wr.Result;
                }
            });

            return result;
        }

        protected class CheckedProviderException : Exception
        {
            public CheckedProviderException()
            {
            }

            public CheckedProviderException(string message) : base(message)
            {
            }

            public CheckedProviderException(string message, Exception innerException) : base(message, innerException)
            {
            }
        }

        #region properties

        /// <summary>
        /// 记录总数
        /// </summary>
        public int MaxRecordCount { get; protected set; }
        /// <summary>
        /// 总页数
        /// </summary>
        public int TotalPageCount { get; protected set; }

        private int _pageSize = 100; //每页的数量
        /// <summary>
        /// Changing the size rebuilds all pages at once, querying every node's index row count; a
        /// value of 0 or less makes that rebuild throw. Setting the same value does nothing.
        /// </summary>
        public int PageSize
        {
            get => _pageSize;
            set
            {
                if (_pageSize != value)
                {
                    _pageSize = value;
                    this.BuildPagesConfig();
                }
            }
        }

        public bool IsInit { get; set; }

        #endregion

        /// <summary>
        /// 初始化
        /// </summary>
        public void Initialized()
        {
            // A second call does nothing; the index tables are rebuilt again only if IsInit is set
            // back to false.
            if (this.IsInit)
            {
                return;
            }

            if (!(this.nodeInfos?.Count > 0))
            {
                throw new CheckedProviderException("获取不到任何节点!");
            }

            // Each node's index is cleared and then refilled; the pages are built only after all
            // nodes finish, so the row counts reflect the new index. A failed clear skips that
            // node's insert, and any failure is thrown before the pages are built.
            string error = null;
            Parallel.ForEach(this.nodeInfos, new ParallelOptions() { MaxDegreeOfParallelism = 8 }, node =>
            {
                var result = this.ClearIndexTable(node.SettNode.NodeId);
                if (!result.IsError)
                    result = this.InsertIndexTable(node.SettNode.NodeId);
                if (result.IsError)
                    error = result.ErrorInfo;
            });
            if (error != null)
            {
                throw new CheckedProviderException(error);
            }

            this.BuildPagesConfig();
            this.IsInit = true;

            this.OnProviderInitialized(this, new CheckedProviderEventArgs());
        }


        /// <summary>
        /// Sums each node's current index row count and compares it with MaxRecordCount from the
        /// last page build; a mismatch raises ProviderSourceChanged and returns true. With no
        /// records from the last build it returns false without querying.
        /// </summary>
        public bool IsSourceChanged()
        {
            if (this.MaxRecordCount == 0)
            {
                return false;
            }
            else
            {
                try
                {
                    int indexCount = 0;

                    foreach (var node in this.nodeInfos)
                    {
                        indexCount += this.GetTableRowCount(IndexTableName, node.SettNode.NodeId);
                    }

                    if (indexCount != this.MaxRecordCount)
                    {
                        this.OnProviderSourceChanged(this, new CheckedProviderEventArgs());
                        return true;
                    }

                }
                catch
                {
                    // Any exception during the queries counts as changed, but the event is not
                    // raised.
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// 根据页码获取数据
        /// </summary>
        /// <param name="pageIndex"></param>
        /// <returns></returns>
        public ITaskResult<List<T>> QueryDatas(int pageIndex)
        {
            // Without initialisation the result carries an error; an out-of-range page index or a
            // page with no sections returns no error and a null Result.
            var result = new TaskResult<List<T>>();

            if (!this.IsInit)
            {
                result.IsError = true;
                result.ErrorInfo = "未进行初始化操作，无法获取数据";
                return result;
            }

            if (this.pageInfos != null && pageIndex >= 0 && this.pageInfos.Count > pageIndex)
            {
                PageInfo page = this.pageInfos[pageIndex];

                if (page.Sections?.Count > 0)
                {
                    foreach (var section in page.Sections)
                    {
                        var sectionData = this.GetSectionDatas(section);
                        // Each section overwrites the error fields, so a loop that completes ends
                        // with the last section's passing state.
                        result.IsError = sectionData.IsError;
                        result.ErrorInfo = sectionData.ErrorInfo;
                        if (result.Result == null)
                        {
                            result.Result = new List<T>();
                        }
                        if (!sectionData.IsError)
                        {
                            if (sectionData.Result?.Count > 0)
                            {
                                result.Result?.AddRange(sectionData.Result);
                            }
                        }
                        else
                        {
                            // The first failing section ends the query; rows from earlier sections
                            // stay in Result alongside its error.
                            return result;
                        }
                    }
                }
            }

            return result;
        }

        public void Dispose()
        {
            if (this.isDisposed)
            {
                return;
            }

            this.isDisposed = true;

            if (this.pageInfos != null)
            {
                this.pageInfos.Clear();
            }

            GC.Collect();
        }

        /// <summary>
        /// Recomputes paging from scratch: fetching each node's index row count also resets its
        /// allocation, and the counts sum into MaxRecordCount. With 250 rows and PageSize 100 there
        /// are 2 full pages plus 1 partial, so 3 pages.
        /// </summary>
        protected void BuildPagesConfig()
        {
            if (this._pageSize > 0)
            {
                this.MaxRecordCount = 0;
                foreach (var item in this.nodeInfos)
                {
                    item.IndexMaxRowCount = this.GetTableRowCount(this.IndexTableName, item.SettNode.NodeId);
                    this.MaxRecordCount += item.IndexMaxRowCount;
                }

                if (this.MaxRecordCount == 0)
                {
                    this.TotalPageCount = 0;
                }

                if (this.MaxRecordCount <= this._pageSize)
                {
                    this.TotalPageCount = 1;
                }
                else
                {
                    var fullPages = this.MaxRecordCount / this._pageSize;
                    var partPage = this.MaxRecordCount % this._pageSize == 0 ? 0 : 1;

                    this.TotalPageCount = fullPages + partPage;
                }

                if (this.pageInfos == null)
                {
                    this.pageInfos = new List<PageInfo>();
                }

                this.pageInfos.Clear();

                for (int i = 0; i < this.TotalPageCount; i++)
                {
                    var p = new PageInfo();

                    // The last page takes the rest: 250 - 100 * 2 gives 50 rows; when every row
                    // fits on one page it takes MaxRecordCount.
                    if (this.TotalPageCount - 1 == i) //此时为末页
                    {
                        p.PageRowCount = this._pageSize >= this.MaxRecordCount
                            ? this.MaxRecordCount
                            : this.MaxRecordCount - this._pageSize * i;
                    }
                    else
                    {
                        p.PageRowCount = this._pageSize;
                    }

                    this.pageInfos.Add(p);
                    // Pages must be built in index order, as each BuildSections continues from
                    // where the nodes' allocation stopped.
                    p.BuildSections(nodeInfos);
                }
            }
            else
            {
                throw new CheckedProviderException("每页显示的数量PageSize必须大于0!");
            }
        }
    }
}
