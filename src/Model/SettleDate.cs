/*
 * Holds the current settlement date, execution date and next trade date, refreshed together by
 * Update through two synchronous queries. Each date is kept as an int and, for the settlement and
 * next dates, as a DateTime converted by Utility.InttoDate; the DateTime setters raise change
 * notifications.
 */
using PELVORIO.Framework;
using PELVORIO.Plugins.SettleDomain.Interface;
using PELVORIO.Plugins.SettleDomain.Sdk.Request;
using System;

namespace PELVORIO.Plugins.SettleDomain.Model
{
    public class SettleDate : BaseNotifyPropertyChanged, ISettleDate
    {
        public SettleDate()
        {
        }

        private DateTime initDate;
        private DateTime nextinitDate;
        /// <summary>
        /// Volatile so that other threads reading IsUpdate see the flag that Update sets and
        /// clears.
        /// </summary>
        private volatile bool isUpdate;

        public bool IsUpdate
        {
            get
            {
                return isUpdate;
            }
        }

        public DateTime InitDate
        {
            get
            {
                return initDate;
            }
            private set
            {
                initDate = value;
                OnPropertyChanged("InitDate");
            }
        }

        public int SettDate
        {
            get;
            private set;
        }

        public int ExecuteDate
        {
            get;
            private set;
        }

        public DateTime NextInitDate
        {
            get
            {
                return nextinitDate;
            }
            private set
            {
                nextinitDate = value;
                OnPropertyChanged("NextInitDate");
            }
        }

        public int NextSettDate
        {
            get;
            private set;
        }

        public bool Update(int menuid, out string errorMsg)
        {
            bool result = false;
            // Locking on the instance serializes concurrent Update calls.
            lock (this)
            {
                isUpdate = true;
                int date, edate;
                // If the settlement date query fails, no property changes and errorMsg holds that
                // query's error.
                if (QuerySettDate(menuid, out date, out edate, out errorMsg))
                {
                    this.SettDate = date;
                    this.InitDate = Utility.InttoDate(date);
                    this.ExecuteDate = edate;

                    int nextDate;
                    // The next trade date is queried from the settlement date just received.
                    if (QueryNextTradeDate(date, menuid, out nextDate, out errorMsg))
                    {
                        this.NextSettDate = nextDate;
                        this.NextInitDate = Utility.InttoDate(nextDate);
                        result = true;
                    }
                    else
                    {
                        // When only the next-date query fails, the next dates fall back to the
                        // current ones, the result stays false, and errorMsg carries the second
                        // query's error.
                        this.NextSettDate = this.SettDate;
                        this.NextInitDate = this.InitDate;
                    }
                }
                isUpdate = false;
            }
            return result;
        }

        /// <summary>
        /// Runs the next-trade-date query for any date without touching this object's state or
        /// taking the lock.
        /// </summary>
        public bool GetNextTradeDate(int initDate, int menuId, out int nextDate, out string errorMsg)
        {
            return QueryNextTradeDate(initDate, menuId, out nextDate, out errorMsg);
        }

        /// <summary>
        /// 查询日期
        /// </summary>
        /// <param name="settdate"></param>
        /// <returns></returns>
        private bool QuerySettDate(int menuId, out int settdate, out int executeDate, out string errorMsg)
        {
            bool result = false;
            // The locals are captured by the callback and copied to the out parameters after
            // ExecuteSync returns; if the callback sets nothing, they stay zero and an empty
            // message.
            int date = 0;
            int edate = 0;
            string msg = "";
            SettleDomainContext.CommandManager.QuerySettDateCommand.ExecuteSync(new SettDateRequest() { MenuId = menuId }, (res) =>
              {
                  result = !res.IsError;
                  if (!res.IsError)
                  {
                      date = res.Result.InitDate;
                      edate = res.Result.ExecuteDate;
                  }
                  else
                  {
                      msg = string.Format("{0} {1}", res.ErrorMessage, res.ErrorPath);
                  }
              });
            settdate = date;
            executeDate = edate;
            errorMsg = msg;
            return result;
        }

        /// <summary>
        /// 获取下一跑批日期
        /// </summary>
        /// <param name="menuId"></param>
        /// <param name="nextDate"></param>
        /// <param name="errorMsg"></param>
        /// <returns></returns>
        private bool QueryNextTradeDate(int initDate, int menuId, out int nextDate, out string errorMsg)
        {
            bool result = false;
            int date = 0;
            string msg = "";
            // Same callback-to-locals pattern as QuerySettDate; the request carries the given date
            // and menu id.
            SettleDomainContext.CommandManager.SysNextTradeDateCommand.ExecuteSync(new SysNextTradeDateRequest() { InitDate = initDate, StageNum = 1, MenuId = menuId }, (res) =>
            {
                result = !res.IsError;
                if (!res.IsError)
                {
                    date = res.Result;
                }
                else
                {
                    msg = string.Format("{0} {1}", res.ErrorMessage, res.ErrorPath);
                }
            });
            nextDate = date;
            errorMsg = msg;
            return result;
        }

    }
}
