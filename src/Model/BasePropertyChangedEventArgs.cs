/*
 * Extends the standard property-change event arguments so a notification can also carry the
 * property's old and new values, stored once at construction and exposed read-only.
 */
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Windows;

namespace PELVORIO.Plugins.SettleDomain.Model
{
    /// <summary>
    /// NotifyPropertyChanged 事件参数
    /// </summary>
    public class BasePropertyChangedEventArgs : PropertyChangedEventArgs
    {
        private object _newValue;
        private object _oldValue;

        /// <summary>
        /// With only the name given, NewValue and OldValue both stay null.
        /// </summary>
        public BasePropertyChangedEventArgs(string PropertyName)
            : base(PropertyName)
        { }

        /// <summary>
        /// Chains to the name-only constructor so the base receives the name, then stores both
        /// values.
        /// </summary>
        public BasePropertyChangedEventArgs(string PropertyName , object NewValue,object OldValue)
            :this(PropertyName)
        {
            _newValue = NewValue;
            _oldValue = OldValue;
        }

        public virtual object NewValue
        {
            get
            {
                return _newValue;
            }
        }

        public virtual object OldValue
        {
            get { return _oldValue; }
        }
    }
}
