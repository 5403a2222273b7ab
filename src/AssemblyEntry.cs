/*
 * Registers this plugin for login-success events and, on each successful login, runs two
 * synchronous queries that set the system name published to the host and the application's
 * "MainColor" resource. The settlement date query supplies the base name and mode label, and the
 * business step query then appends the edition suffix and picks the colour. LoadResources
 * separately merges two XAML resource dictionaries from this assembly into the application
 * resources.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using PELVORIO.Framework;
using TORREBEX.WPF.Core;
using PELVORIO.Framework.Core.Infrastructure;
using PELVORIO.Framework.Models;
using PELVORIO.Plugins.SettleDomain.Model;
using PELVORIO.Plugins.SettleDomain.Sdk.Request;
using PELVORIO.Wpf.Core.Threading;

namespace PELVORIO.Plugins.SettleDomain
{
	public class AssemblyEntry : IInitialize, IHandle<LoginSuccessEvent>
	{
		/// <summary>
		/// Maps the SystemType char from the settlement date query to the mode label appended to
		/// the system name; only the keys '0' to '3' exist.
		/// </summary>
		private Dictionary<char, string> systemTypeNames = new Dictionary<char, string>
		{
			{ '0', "零售" },
			{ '1', "机构" },
			{ '2', "混合" },
			{ '3', "分业务" }
		};

		public void DoInit()
		{
			// Removes any earlier subscription of this instance before adding it again, so calling
			// DoInit more than once goes through the same unsubscribe-then-subscribe step each
			// time.
			UcfContext.EventAggregator.Unsubscribe(this);
			UcfContext.EventAggregator.Subscribe(this, null);
		}

		public void LoadResources()
		{
			ResourceDictionary menuIcons = Application.LoadComponent(new Uri("PELVORIO.Plugins.SettleDomain;component/MenuIcons.xaml", UriKind.Relative)) as ResourceDictionary;
			// Menu icons are merged first; in WPF a later merged dictionary wins on key lookup, so
			// a key defined in both files resolves to Resources.xaml.
			Application.Current.Resources.MergedDictionaries.Add(menuIcons);
			ResourceDictionary resources = Application.LoadComponent(new Uri("PELVORIO.Plugins.SettleDomain;component/Resources.xaml", UriKind.Relative)) as ResourceDictionary;
			Application.Current.Resources.MergedDictionaries.Add(resources);
		}

		private void LoadVersionAndMode()
		{
			// Defaults stay in place when the date query errors or returns no result, so the step
			// query can still append just the edition suffix to an empty name.
			char systemType = '0';
			string systemName = "";
			try
			{
				// Runs synchronously, so systemName is filled before the step query below appends
				// the edition suffix to it.
				SettleDomainContext.CommandManager.QuerySettDateCommand.ExecuteSync(new SettDateRequest
				{
					MenuId = 1
				}, delegate(IWorkResult<Sdk.Model.SettDate> res)
				{
					if (!res.IsError && res.Result != null)
					{
						systemType = res.Result.SystemType;
						// The dictionary indexer throws KeyNotFoundException for a SystemType
						// outside '0'..'3'; the catch below then logs it and systemName is never
						// published.
						systemName = "系统名：" + res.Result.SystemName + "-" + systemTypeNames[systemType];
					}
				});
				// Only the first returned step is consulted; an empty or failed result leaves both
				// the colour and the name unchanged.
				SettleDomainContext.CommandManager.SettBusinStepInfoQueryCommand.ExecuteSync(new SettBusinStepRequest
				{
					MenuId = 1
				}, delegate(IWorkResult<List<Sdk.Model.SettBusinStepInfo>> res)
				{
					if (!res.IsError && res.Result != null && res.Result.Count > 0)
					{
						// Any AppSystemVersion lacking the "标准" marker gets the dark colour and
						// the parallel suffix; only versions containing it get the light colour.
						if (!res.Result[0].AppSystemVersion.Contains("标准"))
						{
							Application.Current.Resources["MainColor"] = (Color)ColorConverter.ConvertFromString("#FF393861");
							systemName += "(平行清算版)";
						}
						else
						{
							Application.Current.Resources["MainColor"] = (Color)ColorConverter.ConvertFromString("#FF1CBBE6");
							systemName += "(标准版)";
						}
					}
				});
				// Published even when empty: if neither query returned data, the host's SystemName
				// becomes "".
				PelvorioContext.SystemName = systemName;
			}
			catch (Exception err)
			{
				// Any exception from either query or the colour conversion lands here; a colour
				// already written to the resources stays changed.
				UcfContext.LogError("加载版本出错：" + err, null);
			}
		}

		public void MsgHandle(LoginSuccessEvent value, string srcHandleID = null)
		{
			// Runs on every login-success event, so a new login recomputes the name and the
			// colour.
			LoadVersionAndMode();
		}
	}
}
