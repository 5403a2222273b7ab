// Stand-in for the host client's framework (PELVORIO.Framework*): the current operator, the API
// handler, the system name, the code tables, the infrastructure interfaces and the login event.
using System;
using System.Collections.Generic;
using PELVORIO.Framework.Models.LocalStorage;
using PELVORIO.Wpf.Core.Sdk;

namespace PELVORIO.Framework
{
    public class Operator
    {
        public int OperatorNo { get; set; }
        public int OperatorBranch { get; set; }
        public string OperatorPassword { get; set; }
        public string OperatorStation { get; set; }
    }

    public static class PelvorioContext
    {
        public static Operator CurrOpeartor { get; set; }

        public static ApiHandler ApiHandler { get; set; }

        public static string SystemName { get; set; }

        public static UfcDic UfcDic { get; } = new UfcDic();
    }

    /// <summary>The code tables the host loads; this stand-in loads none, so every look-up finds nothing.</summary>
    public class UfcDic
    {
        public List<UfcDictionaryItem> GetSysDictionaryByDictEntry(string dictEntry) => new List<UfcDictionaryItem>();

        public UfcDictionaryItem GetSysDictionaryByDictEntry(string dictEntry, string subEntry) => null;

        public List<UfcDictionaryItem> GetSysDictionaryByEnglishName(string englishName) => new List<UfcDictionaryItem>();

        public UfcDictionaryItem GetSysDictionaryByEnglishName(string englishName, string subEntry) => null;
    }

    public static class Utility
    {
        /// <summary>yyyyMMdd as an int to a date, e.g. 20230705 to 2023-07-05.</summary>
        public static DateTime InttoDate(int date)
        {
            return new DateTime(date / 10000, date / 100 % 100, date % 100);
        }
    }

    public class MenuInfo
    {
        public string Id { get; set; }
        public List<MenuInfo> Children { get; set; }
    }
}

namespace PELVORIO.Framework.Models.LocalStorage
{
    public class UfcDictionaryItem
    {
        public string SubEntry { get; set; }
        public string DictPrompt { get; set; }
    }
}

namespace PELVORIO.Framework.Models
{
    /// <summary>Published by the host after each login.</summary>
    public class LoginSuccessEvent
    {
    }
}

namespace PELVORIO.Framework.Core.MC
{
    /// <summary>Names the message field a property is mapped to.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class MC2ElementAttribute : Attribute
    {
        public MC2ElementAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}

namespace PELVORIO.Framework.Core.Infrastructure
{
    /// <summary>A plug-in's start, called by the host when it loads the assembly.</summary>
    public interface IInitialize
    {
        void DoInit();
        void LoadResources();
    }

    /// <summary>Receives messages of type T from the event aggregator.</summary>
    public interface IHandle<T>
    {
        void MsgHandle(T value, string srcHandleID = null);
    }
}
