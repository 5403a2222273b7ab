/*
 * Exposes a list of log entries for binding; the list is set once in the constructor, which raises
 * a change notification for Logs.
 */
using System.Collections;
using System.Collections.Generic;
using PELVORIO.Plugins.SettleDomain.Model;

namespace PELVORIO.Plugins.SettleDomain.ViewModel
{
    public class FlowDetailLogViewModel : BaseNotifyPropertyChanged
    {
        public FlowDetailLogViewModel(IEnumerable logs)
        {
            this.Logs = logs;
        }

        private IEnumerable _logs;
        public IEnumerable Logs {
            get { return _logs; }
            private set
            {
                _logs = value;
                OnPropertyChanged("Logs");
            }
        }
    }
}
