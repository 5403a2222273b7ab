/*
 * Polls a flow information query on a timer to watch the connection to the settlement server.
 * Execute starts the timer, Stop halts it, and each Elapsed tick runs the query synchronously and
 * counts consecutive failures. When the count reaches MaxFailCount, polling stops and
 * HeartBeatException subscribers are called asynchronously with an alert message. Interval is read
 * only in Execute, while MaxFailCount is read on every tick.
 */
using PELVORIO.Plugins.SettleDomain.Sdk.Model;
using PELVORIO.Plugins.SettleDomain.Sdk.Request;
using System.Threading;
using System.Timers;
using System.Runtime.CompilerServices;

namespace PELVORIO.Plugins.SettleDomain.Model
{
    /// <summary>
    /// 引导帧 Model
    /// </summary>
    public class HeartBeat
    {
        #region private fields
        /// <summary>
        /// Consecutive failed queries; any success resets it to zero. With the defaults of 3 and
        /// 5000 ms, three failed ticks in a row, about 15 seconds, raise the alert.
        /// </summary>
        private volatile int failCount = 0;
        /// <summary>
        /// Incremented just before the alert is dispatched and set back to zero right after.
        /// </summary>
        public volatile int MsgCount = 0;
        private FlowInfoQueryRequest flowInfoQueryRequest;
        /// <summary>
        /// True while polling is active; Execute checks it so the Elapsed handler is not attached
        /// twice.
        /// </summary>
        private volatile bool state;
        private System.Timers.Timer timer;
        #endregion

        #region events
        public event HeartBeatExceptionHandler HeartBeatException;
        #endregion
        /// <summary>
        /// 引导帧状态
        /// </summary>

        public bool HeartBeatState
        {
            get { return state; }
        }

        /// <summary>
        /// 发送异常反馈的次数
        /// </summary>
        public int MaxFailCount { get; set; } = 3;

        /// <summary>
        /// 引导帧间隔
        /// </summary>
        public int Interval { get; set; } = 5000;

        public HeartBeat(int menuid)
        {
            // The same request, for the system-init flow and the given menu id, is reused on every
            // tick.
            flowInfoQueryRequest = new FlowInfoQueryRequest()
            {
                FlowId = Constant.FLOW_SYSINIT,
                MenuId = menuid
            };

            timer = new System.Timers.Timer();
        }

        public void Execute()
        {
            // Repeated calls while polling is active do nothing.
            if (!state)
            {
                state = true;
                failCount = 0;
                timer.Interval = Interval;
                timer.Elapsed += Elapsed;
                timer.Enabled = true;
                timer.Start();
            }
        }

        public void Stop()
        {
            state = false;
            failCount = 0;
            timer.Stop();
            timer.Elapsed -= Elapsed;
        }
        private void Elapsed(object sender, ElapsedEventArgs e)
        {
            //执行查询请求
            ITaskResult res = QuerySettService();

            //发送请求失败，累加计数器
            failCount = res.IsError ? failCount+1 : 0;
            //	达到预设值，回调委托
            if (failCount >= MaxFailCount)
            {
                // Polling halts after the alert and resumes only through another Execute call,
                // which attaches this handler again.
                state = false;
                timer.Stop();        
                timer.Elapsed -= Elapsed;
                if(MsgCount <= 1 )
                {

                    Interlocked.Increment(ref MsgCount);
                    // BeginInvoke queues the handler asynchronously, so the tick does not wait for
                    // the alert to be handled.
                    HeartBeatException?.BeginInvoke("清算服务器连接异常，请检查。",null,null);
                    MsgCount = 0;
                }              
            }

        }

        private ITaskResult QuerySettService()
        {
            #region //Command

            ITaskResult result = new TaskResult();
            // The callback copies only the error flag into the result that Elapsed inspects.
            SettleDomainContext.CommandManager.FlowInfoQueryCommand.ExecuteSync(flowInfoQueryRequest, res =>
            {
                result.IsError = res.IsError;
            });
            #endregion
            return result;
        }
    }
}
