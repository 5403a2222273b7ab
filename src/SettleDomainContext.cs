/*
 * Holds static state and helpers shared across the settle-domain plugin. The static constructor
 * builds the command manager from the host's API handler, packs a one-field package and stores its
 * SHA-256 hex digest, and captures the operator station. Dictionary properties load their entries
 * through Tools.GetDictEntry on first access and cache them. The helpers order flow logs newest
 * first, map status and flow-type chars to enums or labels, wrap a synchronous deploy query in a
 * task result, hash strings or bytes, and export a DataGrid to CSV.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using PELVORIO.Framework;
using PELVORIO.Framework.Models.LocalStorage;
using TORREBEX.Communication;
using TORREBEX.WPF.Core;
using PELVORIO.Plugins.SettleDomain.Interface;
using PELVORIO.Plugins.SettleDomain.Model;
using PELVORIO.Plugins.SettleDomain.Sdk;
using PELVORIO.Wpf.Core.Threading;

namespace PELVORIO.Plugins.SettleDomain
{
	public class SettleDomainContext
	{
		private static List<UfcDictionaryItem> exchangeDict;

		private static List<UfcDictionaryItem> branchDict;

		private static List<UfcDictionaryItem> stockStatusDict;

		private static List<UfcDictionaryItem> stockTypeDict;

		private static List<UfcDictionaryItem> shfundSubjectDict;

		private static List<UfcDictionaryItem> szfundSubjectDict;

		private static List<UfcDictionaryItem> moneyTypeDict;

		private static int totalModel;

		/// <summary>
		/// One shared SHA-256 instance; both HashTransfer overloads lock on it because a single
		/// HashAlgorithm instance cannot compute two hashes at once.
		/// </summary>
		private static readonly SHA256Managed CryptoProvider;

		public static string HashEmpty;

		public static byte[] PackEmpty;

		public static string MacStation;

		public static Sdk.CommandManager CommandManager
		{
			get;
			private set;
		}

		public static SubMenuShow SubMenuShow;

		public static FlowMC FlowMC
		{
			get;
			set;
		}

		/// <summary>
		/// Getter-only, so it can be assigned only in the static constructor.
		/// </summary>
		public static object LockObj
		{
			get;
		}

		public static List<UfcDictionaryItem> ExchangeDict
		{
			get
			{
				// A null result is not cached as loaded, so the next access queries again; the
				// same pattern holds for every dictionary property below.
				if (exchangeDict == null)
				{
					exchangeDict = Tools.GetDictEntry("", "1301");
				}
				return exchangeDict;
			}
		}

		public static List<UfcDictionaryItem> BranchDict
		{
			get
			{
				if (branchDict == null)
				{
					branchDict = Tools.GetDictEntry("", "100");
				}
				return branchDict;
			}
		}

		public static List<UfcDictionaryItem> StockStatusDict
		{
			get
			{
				if (stockStatusDict == null)
				{
					stockStatusDict = Tools.GetDictEntry("", "1265");
				}
				return stockStatusDict;
			}
		}

		public static List<UfcDictionaryItem> StockTypeDict
		{
			get
			{
				if (stockTypeDict == null)
				{
					stockTypeDict = Tools.GetDictEntry("", "1206");
				}
				return stockTypeDict;
			}
		}

		public static List<UfcDictionaryItem> ShfundSubjectDict
		{
			get
			{
				if (shfundSubjectDict == null)
				{
					shfundSubjectDict = Tools.GetDictEntry("", "1414");
				}
				return shfundSubjectDict;
			}
		}

		public static List<UfcDictionaryItem> SzfundSubjectDict
		{
			get
			{
				if (szfundSubjectDict == null)
				{
					szfundSubjectDict = Tools.GetDictEntry("", "1415");
				}
				return szfundSubjectDict;
			}
		}

		public static List<UfcDictionaryItem> MoneyTypeDict
		{
			get
			{
				if (moneyTypeDict == null)
				{
					moneyTypeDict = Tools.GetDictEntry("", "1101");
				}
				return moneyTypeDict;
			}
		}

		public static int TotalModel
		{
			get
			{
				return totalModel;
			}
			private set
			{
				totalModel = value;
			}
		}

		/// <summary>
		/// Runs on first access to any member, so PelvorioContext.ApiHandler and CurrOpeartor must
		/// already be set; if it throws, every later access raises TypeInitializationException.
		/// </summary>
		static SettleDomainContext()
		{
			CryptoProvider = new SHA256Managed();
			CommandManager = new Sdk.CommandManager(PelvorioContext.ApiHandler);
			using (IT2Packer packer = new T2Packer())
			{
				packer.BeginPack();
				packer.AddField("NCQS", T2PackerFieldType.String, 16000000, 4);
				packer.EndPack();
				// The buffer is read before the using block disposes the packer.
				PackEmpty = packer.PackerBuffer;
			}
			// Must follow the PackEmpty assignment, since the digest is taken from those bytes.
			HashEmpty = HashTransfer(PackEmpty);
			MacStation = PelvorioContext.CurrOpeartor.OperatorStation;
			LockObj = new object();
			SubMenuShow = new SubMenuShow();
		}

		/// <summary>
		/// Keeps the collection in descending key order by inserting the item before the first log
		/// whose key is smaller, or appending it when none is. With keys in order K3, K1 and a new
		/// K2, the first smaller key is K1 at index 1, so K2 lands between them. An item whose key
		/// equals existing ones goes after them, and a null collection or item is ignored.
		/// </summary>
		public static void FlowLogSort<T>(ObservableCollection<T> FlowLogs, T item) where T : IFlowLog
		{
			if (FlowLogs != null && item != null)
			{
				int index = FlowLogs.Count;
				// Key is the log date as yyyyMMdd followed by LogId padded with zeros to a fixed
				// width, so id "10" sorts above "9" on the same day.
				string key = $"{item.LogTime:yyyyMMdd}{item.LogId?.PadLeft(20, '0')}";
				// A null LogId adds nothing to the key, so such a log compares below same-day logs
				// that have an id.
				T smaller = FlowLogs.FirstOrDefault((T i) => $"{i.LogTime:yyyyMMdd}{i.LogId?.PadLeft(20, '0')}".CompareTo(key) < 0);
				if (smaller != null)
				{
					index = FlowLogs.IndexOf(smaller);
				}
				FlowLogs.Insert(index, item);
			}
		}

		public static FlowStatus CharToFlowStatus(char flow_status)
		{
			// '0' and any char not listed below both yield Normal.
			FlowStatus result = FlowStatus.Normal;
			switch (flow_status)
			{
			case '1':
			case '2':
			case '4':
			case '9':
				result = FlowStatus.Play;
				break;
			case '5':
				result = FlowStatus.Finished;
				break;
			case '3':
			case '6':
			case '7':
				result = FlowStatus.Failed;
				break;
			case '0':
				break;
			}
			return result;
		}

		/// <summary>
		/// ExecuteSync runs the callback before returning, so the result is filled by the time it
		/// is returned; on error only ErrorInfo is set and Result keeps its default.
		/// </summary>
		public static ITaskResult<List<Sdk.Model.SettBusinDeploy>> QuerySettBusinDeploy(int menuid = 0, char businflow = ' ')
		{
			ITaskResult<List<Sdk.Model.SettBusinDeploy>> result = new TaskResult<List<Sdk.Model.SettBusinDeploy>>();
			CommandManager.SettBusinDeployQueryCommand.ExecuteSync(new Sdk.Request.SettBusinDeployQueryRequest
			{
				BusinFlow = businflow,
				MenuId = menuid
			}, delegate(IWorkResult<List<Sdk.Model.SettBusinDeploy>> res)
			{
				result.IsError = res.IsError;
				if (!res.IsError)
				{
					result.Result = res.Result;
				}
				else
				{
					result.ErrorInfo = res.ErrorMessage;
				}
			});
			return result;
		}

		/// <summary>
		/// Hashes the UTF-8 bytes and returns 64 uppercase hex characters without dashes; for
		/// example digest bytes 0xAB, 0x01 give "AB-01", then "AB01".
		/// </summary>
		public static string HashTransfer(string str)
		{
			lock (CryptoProvider)
			{
				byte[] bytes = Encoding.UTF8.GetBytes(str);
				return BitConverter.ToString(CryptoProvider.ComputeHash(bytes)).Replace("-", "").ToUpper();
			}
		}

		public static string HashTransfer(byte[] bytes)
		{
			lock (CryptoProvider)
			{
				return BitConverter.ToString(CryptoProvider.ComputeHash(bytes)).Replace("-", "").ToUpper();
			}
		}

		/// <summary>
		/// Each get builds a new RelayCommand; its parameter is the grid to export, and a null grid
		/// does nothing.
		/// </summary>
		public static ICommand ExportFlowLogCommand
		{
			get
			{
				return new RelayCommand<DataGrid>(delegate(DataGrid grid)
				{
					if (grid != null)
					{
						System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog
						{
							Title = "保存日志",
							DefaultExt = ".csv",
							Filter = "CSV (逗号分隔)(*.csv)|*.csv",
							FileName = "日志" + DateTime.Now.ToString("yyyyMMddHHmmss")
						};
						// The using block disposes the dialog whether or not the user confirms.
						using (saveFileDialog)
						if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
						{
							StringBuilder stringBuilder = new StringBuilder();
							// The header row is written first, one field per column, ending in
							// CRLF.
							for (int i = 0; i < grid.Columns.Count; i++)
							{
								string header = grid.Columns[i].Header.ToString();
								FormatContent(ref header, i == grid.Columns.Count - 1);
								stringBuilder.Append(header);
							}
							for (int j = 0; j < grid.Items.Count; j++)
							{
								// Scrolling and UpdateLayout make the grid create the row
								// container so ContainerFromIndex can find it; a row whose cells
								// presenter is still not found produces no line at all.
								grid.ScrollIntoView(grid.Items[j]);
								grid.UpdateLayout();
								if (Tools.FindSingleVisualChildren<DataGridCellsPresenter>((DataGridRow)grid.ItemContainerGenerator.ContainerFromIndex(j)) != null)
								{
									for (int k = 0; k < grid.Columns.Count; k++)
									{
										// Plain text cells are read from their TextBlock; template
										// cells count only if the template holds an element named
										// "txtlogcontent", and any other cell appends nothing, not
										// even a separator.
										if (grid.Columns[k].GetCellContent(grid.Items[j]) is TextBlock textBlock)
										{
											string text = textBlock.Text;
											FormatContent(ref text, k == grid.Columns.Count - 1);
											stringBuilder.Append(text);
										}
										else
										{
											FrameworkElement cellContent = grid.Columns[k].GetCellContent(grid.Items[j]);
											if (grid.Columns[k] is DataGridTemplateColumn templateColumn && templateColumn.CellTemplate.FindName("txtlogcontent", cellContent) is TextBlock logTextBlock)
											{
												string logText = logTextBlock.Text;
												FormatContent(ref logText, k == grid.Columns.Count - 1);
												stringBuilder.Append(logText);
											}
										}
									}
								}
							}
							// Encoding.UTF8 makes File.WriteAllText write a byte order mark ahead
							// of the text, and an existing file at that path is overwritten.
							File.WriteAllText(saveFileDialog.FileName, stringBuilder.ToString(), Encoding.UTF8);
						}
					}
				});
			}
		}

		/// <summary>
		/// Digits '0' to '7' map to flow-type labels, both business-flow control chars map to
		/// "业务流程", and anything else gives "未知".
		/// </summary>
		public static string BusinFlowTypeConverter(char businFlowType)
		{
			string result = "";
			switch (businFlowType)
			{
			case '0':
				result = "主流程";
				break;
			case '1':
				result = "账户日终";
				break;
			case '2':
				result = "存管日终";
				break;
			case '3':
				result = "期权日终";
				break;
			case '4':
				result = "产品日终";
				break;
			case '5':
				result = "证券日终";
				break;
			case '6':
				result = "转融通日终";
				break;
			case '7':
				result = "融资融券日终";
				break;
			case Constant.FLOW_BUSINFLOW_UP:
			case Constant.FLOW_BUSINFLOW_DOWN:
				result = "业务流程";
				break;
			default:
				result = "未知";
				break;
			}
			return result;
		}

		/// <summary>
		/// Quotes values containing a comma, a quote or a line break, e.g. a,b becomes "a,b", with
		/// embedded quotes doubled, then adds a comma separator or CRLF for the last column.
		/// </summary>
		private static void FormatContent(ref string value, bool isLast)
		{
			if (value.IndexOfAny(new[] { ',', '"', '\r', '\n' }) >= 0)
			{
				value = $"\"{value.Replace("\"", "\"\"")}\"";
			}
			value += (isLast ? "\r\n" : ",");
		}
	}
}
