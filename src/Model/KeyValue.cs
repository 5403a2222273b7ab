/*
 * A generic bindable key/value pair with a display brush. Each setter raises PropertyChanged under
 * its own property name, so bound views refresh when Key, Value or Color is reassigned.
 */
using System.Windows.Media;

namespace PELVORIO.Plugins.SettleDomain.Model
{
    public class KeyValue<TKey, TValue> : BaseNotifyPropertyChanged
    {
        #region 字段
        private TKey key;
        private TValue val;
        /// <summary>
        /// Defaults to black when the two-argument constructor is used.
        /// </summary>
        private Brush color = Brushes.Black;
        #endregion
        public KeyValue(TKey key, TValue value)
        {
            this.Key = key;
            this.Value = value;
        }
        /// <summary>
        /// Chains to the two-argument constructor, so Key and Value are assigned before Color
        /// replaces the default brush.
        /// </summary>
        public KeyValue(TKey key, TValue value, Brush color) : this(key, value)
        {
            this.Color = color;
        }
        /// <summary>
        /// KEY
        /// </summary>
        public TKey Key
        {
            get { return this.key; }
            set
            {
                this.key = value;
                OnPropertyChanged("Key");
            }
        }
        /// <summary>
        /// Value
        /// </summary>
        public TValue Value
        {
            get { return this.val; }
            set
            {
                this.val = value;
                OnPropertyChanged("Value");
            }
        }
        /// <summary>
        /// 颜色
        /// </summary>
        public Brush Color
        {
            get { return this.color; }
            set
            {
                this.color = value;
                OnPropertyChanged("Color");
            }
        }
    }
}
