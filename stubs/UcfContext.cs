// Stand-in for the host's UCF context (TORREBEX.WPF.Core): event aggregator, T2 helpers,
// message-centre subscribers, console logging, opening a plug-in, view-model base and commands.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows.Input;
using TORREBEX.Communication;

namespace TORREBEX.WPF.Core
{
    public static class UcfContext
    {
        public static EventAggregator EventAggregator { get; } = new EventAggregator();

        public static T2Helper T2 { get; } = new T2Helper();

        public static PluginOperator PluginOper { get; } = new PluginOperator();

        public static IMC2Subscriber GetSubscriber(string name, int timeout)
        {
            return new MC2Subscriber();
        }

        public static void LogError(string message, object detail = null)
        {
            Console.WriteLine("[ERROR] " + message + (detail == null ? "" : " " + detail));
        }

        public static void LogException(Exception ex)
        {
            Console.WriteLine("[EXCEPTION] " + ex);
        }
    }

    /// <summary>Hands each published message to the subscribers that implement IHandle of its type.</summary>
    public class EventAggregator
    {
        private readonly List<object> subscribers = new List<object>();

        public void Subscribe(object subscriber, object option)
        {
            lock (subscribers) subscribers.Add(subscriber);
        }

        public void Unsubscribe(object subscriber)
        {
            lock (subscribers) subscribers.RemoveAll(s => ReferenceEquals(s, subscriber));
        }

        public void Publish<T>(T message, string srcHandleID = null)
        {
            object[] all;
            lock (subscribers) all = subscribers.ToArray();
            foreach (var handler in all.OfType<PELVORIO.Framework.Core.Infrastructure.IHandle<T>>())
            {
                handler.MsgHandle(message, srcHandleID);
            }
        }
    }

    public class T2Helper
    {
        public string SelfMac { get; set; } = "00-00-00-00-00-00";

        public IT2UnPacker GetT2UnPacker(byte[] data) => new T2UnPacker(data);

        public void ReleaseT2UnPacker(IT2UnPacker unpacker)
        {
        }
    }

    public enum DockDirection
    {
        RIGHT
    }

    public class PluginOpenParam
    {
        public string DllName { get; set; }
        public string ClassFullName { get; set; }
        public string PluginID { get; set; }
        public DockDirection Direction { get; set; }
    }

    /// <summary>Opens a plug-in: loads its DLL beside the host and creates the named class.</summary>
    public class PluginOperator
    {
        public PluginBase OpenPlugin(PluginOpenParam param)
        {
            var assembly = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, param.DllName));
            return assembly.CreateInstance(param.ClassFullName) as PluginBase;
        }
    }

    /// <summary>A host plug-in view.</summary>
    public class PluginBase : System.Windows.Controls.UserControl
    {
        public string PluginTitle { get; set; }
    }

    /// <summary>View-model base whose properties are stored by name and raise PropertyChanged.</summary>
    public class ViewModelBase : INotifyPropertyChanged
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public event PropertyChangedEventHandler PropertyChanged;

        private static string NameOf<T>(Expression<Func<T>> property) => ((MemberExpression)property.Body).Member.Name;

        protected T GetValue<T>(Expression<Func<T>> property)
        {
            return values.TryGetValue(NameOf(property), out object v) ? (T)v : default(T);
        }

        protected void SetValue<T>(Expression<Func<T>> property, T value)
        {
            string name = NameOf(property);
            values[name] = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }

    public class RelayCommand : ICommand
    {
        private readonly Action execute;

        public RelayCommand(Action execute)
        {
            this.execute = execute;
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => execute();
    }

    public class RelayCommand<T> : ICommand
    {
        private readonly Action<T> execute;

        public RelayCommand(Action<T> execute)
        {
            this.execute = execute;
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => execute((T)parameter);
    }
}
