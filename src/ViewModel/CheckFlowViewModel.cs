/*
 * Holds the flow name and the check results for the CheckFlowView dialog. Continue and Cancel set
 * DialogResult to true or false; the view listens for that property change and closes itself with
 * the same result.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows.Input;
using TORREBEX.WPF.Core;
using PELVORIO.Framework;
using PELVORIO.Plugins.SettleDomain.Model;
using PELVORIO.Plugins.SettleDomain.Sdk.Model;

namespace PELVORIO.Plugins.SettleDomain.ViewModel
{
    public class CheckFlowViewModel : ViewModelBase
    {
        protected FlowModel flowModel;
        /// <summary>
        /// The FlowModel is kept for subclasses; only its FlowName is copied into a bindable
        /// property, and Title and IsContinue start unset.
        /// </summary>
        public CheckFlowViewModel(FlowModel flowModel, IEnumerable<CheckFlowModel> CheckFlowModels)
        {
            this.flowModel = flowModel;
            this.FlowName = flowModel.FlowName;
            this.CheckFlowModels = CheckFlowModels;
        }
        public string Title
        {
            get { return GetValue(() => Title); }
            set { SetValue(() => Title, value); }
        }

        public string FlowName
        {
            get { return GetValue(() => FlowName); }
            set { SetValue(() => FlowName, value); }
        }

        public bool? DialogResult
        {
            get
            {
                return GetValue(() => DialogResult);
            }
            set
            {
                SetValue(() => DialogResult, value);
            }
        }

        public IEnumerable CheckFlowModels
        {
            get { return GetValue(() => CheckFlowModels); }
            set { SetValue(() => CheckFlowModels, value); }
        }
        public bool IsContinue
        {
            get
            {
                return GetValue(() => IsContinue);
            }
            set
            {
                SetValue(() => IsContinue, value);
            }
        }

        public ICommand ContinueCommand
        {
            get
            {
                // A new command object is built on each read of this property; it only sets
                // DialogResult.
                return new RelayCommand(() =>
                {
                    DialogResult = true;
                });
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    DialogResult = false;
                });
            }
        }
    }
}
