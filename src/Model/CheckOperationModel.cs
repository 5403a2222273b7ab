/*
 * Base class for models that query and adjust reconciliation rows across settlement nodes. The
 * constructor builds grid columns for T through Tools.GetFieldColumn and passes the condition to
 * SetQueryCondition. AsyncQuery calls the QueryBegin hook, clears DataSource, turns
 * CheckedBankList into the comma-joined _enBankNo, runs QueryData on the thread pool for each
 * node, merges the rows and then calls SaveQueryCondition. AsyncAdjust takes the checked,
 * not-yet-adjusted ICheckAdjust rows from DataSource and passes each to Adjust. GetBankCondition
 * and IsFilter resolve bank keys against BankList.
 */
using PELVORIO.Plugins.SettleDomain.Interface;
using PELVORIO.Plugins.SettleDomain.Sdk.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;

namespace PELVORIO.Plugins.SettleDomain.Model
{
    /// <summary>
    /// T is the row type shown in DataSource and must raise PropertyChanged; Z is the condition
    /// object that SetQueryCondition and SaveQueryCondition receive.
    /// </summary>
    public abstract class CheckOperationModel<T, Z> : BaseNotifyPropertyChanged where T : INotifyPropertyChanged where Z : class
    {
        /// <summary>
        /// Checked bank keys, each followed by a comma: keys "01" and "02" give "01,02,". It is
        /// empty when nothing is checked. SetBanks rebuilds it at the start of every query, so
        /// QueryData overrides can read it.
        /// </summary>
        protected string _enBankNo;

        #region prop

        ObservableCollection<KeyValue<string, string>> m_BankList;
        /// <summary>
        /// Lookup source for GetBankCondition and IsFilter; assigning a new collection raises
        /// PropertyChanged for the bindings.
        /// </summary>
        public ObservableCollection<KeyValue<string, string>> BankList
        {
            get { return m_BankList; }
            set
            {
                m_BankList = value;
                OnPropertyChanged("BankList");
            }
        }

        ObservableCollection<KeyValue<string, string>> m_CheckedBankList;
        /// <summary>
        /// Only the Key of each entry is used, by SetBanks.
        /// </summary>
        public ObservableCollection<KeyValue<string, string>> CheckedBankList
        {
            get
            {
                return m_CheckedBankList;
            }
            set
            {
                m_CheckedBankList = value;
                OnPropertyChanged("CheckedBankList");
            }
        }

        /// <summary>
        /// The same instance goes to SetQueryCondition in the constructor and to SaveQueryCondition
        /// after queries.
        /// </summary>
        Z condition;
        public ISettleNode SettleNode { get; set; }
        public ObservableCollection<AppendColumn> FieldColumns { get; }

        public List<T> DataSource { get; }
        /// <summary>
        /// When an override returns true, AsyncQuery runs a single query for MainNode.NodeId.
        /// AvailableNodes must still be non-empty to get that far.
        /// </summary>
        public virtual bool IsSingleNode
        {
            get
            {
                return false;
            }
        }

        public int MenuId { get; set; }
        #endregion

        #region ctor

        /// <summary>
        /// SetQueryCondition is virtual and runs from this base constructor, so a derived override
        /// runs before the derived constructor body and cannot rely on anything that body sets.
        /// </summary>
        public CheckOperationModel(Z condition)
        {
            DataSource = new List<T>();
            this.condition = condition;
            FieldColumns = Tools.GetFieldColumn<T>();
            SetQueryCondition(condition);
        }
        #endregion

        #region method

        /// <summary>
        /// 异步查询对账数据
        /// </summary>
        public virtual async Task<ITaskResult> AsyncQuery()
        {
            QueryBegin();

            // Clearing first stops rows from piling up across queries.
            DataSource.Clear();

            ITaskResult result = new TaskResult();

            SetBanks();

            // With no usable nodes the result is an error, but the condition is still saved.
            if (SettleNode?.AvailableNodes == null || SettleNode?.AvailableNodes.Count == 0)
            {
                result.IsError = true;
                result.ErrorInfo = Constant.SETT_NODE_NOT_EXIST;
                SaveQueryCondition(condition);
                return result;
            }

            IList<Task<ITaskResult<IList<T>>>> taskList = new List<Task<ITaskResult<IList<T>>>>();
        
            if (IsSingleNode)
            {
                Task<ITaskResult<IList<T>>> single = Task.Run(() =>
                {
                    return QueryData(SettleNode.MainNode.NodeId);
                });
                taskList.Add(single);
            }
            else
            {
                // Each iteration captures its own node, so every task queries a different NodeId
                // concurrently.
                foreach (SettNode node in this.SettleNode.AvailableNodes)
                {
                    Task<ITaskResult<IList<T>>> task = Task.Run(() =>
                    {
                        return QueryData(node.NodeId);
                    });
                    taskList.Add(task);
                }
            }


            // WhenAll returns results in taskList order, so rows are merged in node order. An
            // exception thrown inside QueryData surfaces here.
            IEnumerable<ITaskResult<IList<T>>> results = await Task.WhenAll(taskList);

            // The first failed node ends the merge. With three nodes where the second fails, the
            // first node's rows stay in DataSource, the third's are dropped, and
            // SaveQueryCondition is skipped.
            foreach (ITaskResult<IList<T>> item in results)
            {
                if (item.IsError)
                {
                    result.IsError = item.IsError;
                    result.ErrorInfo = item.ErrorInfo;
                    return result;
                }
                DataSource.AddRange(item.Result);
            }

            SaveQueryCondition(condition);

            return result;
        }
        /// <summary>
        /// If T does not implement ICheckAdjust, the exception is stored in the returned Task
        /// because the method is async, so it appears when the caller awaits.
        /// </summary>
        public virtual async Task<ITaskResult> AsyncAdjust()
        {
            if (typeof(ICheckAdjust).IsAssignableFrom(typeof(T)))
            {
                ITaskResult _result = new TaskResult();
                if (DataSource == null || DataSource.Count == 0)
                {
                    _result.IsError = true;
                    _result.ErrorInfo = "记录为空";
                    return _result;
                }
                // The query is lazy: Count() and the later foreach each evaluate it again.
                var list = DataSource.OfType<ICheckAdjust>().AsParallel().Where(i => i.IsChecked);
                if (list?.Count() > 0)
                {
                    _result = await Task.Run(() =>
                    {
                        ITaskResult result = new TaskResult();
                        foreach (var item in list)
                        {
                            // Rows already marked adjusted are skipped, and null counts as not
                            // adjusted. A rerun therefore retries only rows that failed, which are
                            // set to false below.
                            if (!(item.IsAdjust ?? false))
                            {
                                ITaskResult r = Adjust((T)item);
                                item.IsAdjust = !r.IsError;
                                if (r.IsError)
                                {
                                    item.AdjustInfo = r.ErrorInfo;
                                    result.IsError = true;
                                    // Concatenating onto a null ErrorInfo yields just the new
                                    // text, and each message is followed by a blank line.
                                    result.ErrorInfo = result.ErrorInfo + r.ErrorInfo + "\n\n";
                                }
                                else
                                {
                                    item.AdjustInfo = "调账成功";
                                }
                            }
                        }
                        return result;
                    });
                }
                else
                {
                    _result.IsError = true;
                    _result.ErrorInfo = "未勾选记录";
                }
                return _result;
            }
            else
            {
                throw new NotSupportedException(string.Format("类型{0}不支持调账,请实现{1}接口", typeof(T).ToString(), typeof(ICheckAdjust).ToString()));
            }
        }

        #endregion

        #region virtual method

        protected virtual void QueryBegin() { }

        protected abstract ITaskResult Adjust(T model);
        /// <summary>
        /// Called on thread-pool threads, possibly for several nodes at once.
        /// </summary>
        protected abstract ITaskResult<IList<T>> QueryData(int SettId);


        protected virtual void SetQueryCondition(Z model)
        {

        }

        /// <summary>
        /// Called after a successful merge and after the missing-node error, not after a node
        /// reports an error.
        /// </summary>
        protected abstract void SaveQueryCondition(Z model);

        #endregion

        /// <summary>
        /// Splits _enBankNo, dropping the empty piece after the trailing comma, and keeps the
        /// BankList entries in key order. "01,02," with only "01" in BankList gives one entry; a
        /// null BankList gives an empty collection.
        /// </summary>
        public ObservableCollection<KeyValue<string, string>> GetBankCondition()
        {
            ObservableCollection<KeyValue<string, string>> result = new ObservableCollection<KeyValue<string, string>>();
            if (!string.IsNullOrEmpty(_enBankNo))
            {
                string[] banks = _enBankNo.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                if (banks != null && banks.Length > 0)
                {
                    foreach (string item in banks)
                    {
                        KeyValue<string, string> kv = BankList?.FirstOrDefault(k => k.Key.Equals(item));
                        if (kv != null)
                        {
                            result.Add(kv);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Keys A and B give "A,B,"; with an empty or null CheckedBankList the result is "".
        /// </summary>
        protected void SetBanks()
        {
            string banks = "";
            if (CheckedBankList != null && CheckedBankList.Count > 0)
            {
                foreach (var item in CheckedBankList)
                {
                    banks = banks + item.Key + ",";
                }
            }
            _enBankNo = banks;
        }
        /// <summary>
        /// Returns true when bankNo is not a key in BankList, including when BankList is null.
        /// </summary>
        protected bool IsFilter(string bankNo)
        {
            KeyValue<string, string> kv = BankList?.FirstOrDefault(k => k.Key.Equals(bankNo));
            if (kv == null)
            {
                return true;
            }
            return false;
        }
    }
}
