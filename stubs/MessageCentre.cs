// Stand-in for the host's message-centre subscriber (TORREBEX.Communication), over an in-process
// bus: MessageBus.Publish hands a packet to every subscriber of the topic.
using System;
using System.Collections.Generic;
using System.Linq;

namespace TORREBEX.Communication
{
    public delegate void OnReceivedPubMsgEventHandler(int subscribeID, byte[] data, SubscribeRecvData appendData);

    public interface IMC2SubscribeParameter
    {
        string TopicName { get; set; }
    }

    public class MC2SubscribeParameter : IMC2SubscribeParameter
    {
        public string TopicName { get; set; }
    }

    /// <summary>Extra data delivered with a push.</summary>
    public class SubscribeRecvData : IDisposable
    {
        public void Dispose()
        {
        }
    }

    public interface IMC2Subscriber : IDisposable
    {
        event OnReceivedPubMsgEventHandler OnPublished;
        bool HasSubscribed(string topic);
        int Subscribe(IMC2SubscribeParameter parameter, uint timeout);
        void CancelSubscribe();
        void CancelSubscribe(string topic);
    }

    /// <summary>The in-process bus: subscribers register topics here and publishers push to them.</summary>
    public static class MessageBus
    {
        private static readonly List<MC2Subscriber> subscribers = new List<MC2Subscriber>();

        internal static void Add(MC2Subscriber s)
        {
            lock (subscribers) subscribers.Add(s);
        }

        internal static void Remove(MC2Subscriber s)
        {
            lock (subscribers) subscribers.Remove(s);
        }

        /// <summary>Delivers data to every subscription of the topic; returns how many got it.</summary>
        public static int Publish(string topic, byte[] data)
        {
            MC2Subscriber[] all;
            lock (subscribers) all = subscribers.ToArray();
            return all.Sum(s => s.Deliver(topic, data));
        }
    }

    public class MC2Subscriber : IMC2Subscriber
    {
        private readonly Dictionary<string, int> topics = new Dictionary<string, int>();
        private int nextId;

        public MC2Subscriber()
        {
            MessageBus.Add(this);
        }

        public event OnReceivedPubMsgEventHandler OnPublished;

        public bool HasSubscribed(string topic)
        {
            lock (topics) return topics.ContainsKey(topic);
        }

        public int Subscribe(IMC2SubscribeParameter parameter, uint timeout)
        {
            lock (topics)
            {
                if (topics.ContainsKey(parameter.TopicName))
                    throw new InvalidOperationException("主题已订阅：" + parameter.TopicName);
                topics[parameter.TopicName] = ++nextId;
                return nextId;
            }
        }

        public void CancelSubscribe()
        {
            lock (topics) topics.Clear();
        }

        public void CancelSubscribe(string topic)
        {
            lock (topics) topics.Remove(topic);
        }

        internal int Deliver(string topic, byte[] data)
        {
            int id;
            lock (topics)
            {
                if (!topics.TryGetValue(topic, out id))
                    return 0;
            }
            OnPublished?.Invoke(id, data, new SubscribeRecvData());
            return 1;
        }

        public void Dispose()
        {
            CancelSubscribe();
            MessageBus.Remove(this);
        }
    }
}
