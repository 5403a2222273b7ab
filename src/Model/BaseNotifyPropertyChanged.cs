using System.ComponentModel;

namespace PELVORIO.Plugins.SettleDomain.Model
{
    /// <summary>
    /// 通知属性改变基类抽象类
    /// </summary>
    public abstract class BaseNotifyPropertyChanged : INotifyPropertyChanged
    {
        /// <summary>
        /// 属性改变事件
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 属性改变事件
        /// </summary>
        /// <param name="PropertyName">属性名</param>
        public void OnPropertyChanged(string PropertyName)
        {
            // Raises a plain notification that carries only the property name.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(PropertyName));
        }

        /// <summary>
        /// 属性改变事件
        /// </summary>
        /// <param name="PropertyName">属性名</param>
        /// <param name="NewValue">新属性</param>
        /// <param name="OldValue">旧属性</param>
        public void OnPropertyChanged(string PropertyName, object NewValue, object OldValue)
        {
            // Listeners that need the old and new values can cast the event args to
            // BasePropertyChangedEventArgs.
            PropertyChanged?.Invoke(this, new BasePropertyChangedEventArgs(PropertyName, NewValue, OldValue));
        }
    }
}
