/*
 * Shared constants for the settle-domain plugin: a config file path, a subscriber name and three
 * push topic names, user-facing error texts, flow type identifiers and integer log codes. The two
 * char constants for business flow are matched in SettleDomainContext.BusinFlowTypeConverter,
 * which maps both to the same label.
 */
namespace PELVORIO.Plugins.SettleDomain
{
	public sealed class Constant
	{
		public const string FLOW_CUSTOM_FIELD_XML = "Config/FlowCustomField.xml";

		public const string SETTLE_SUBSCRIBER = "sett";

		public const string TOPIC_SETT_FLOW = "secu.sett_flow_push";

		public const string TOPIC_SETT_SUBFLOW = "secu.sett_subflow_push";

		public const string TOPIC_SETT_LOG = "secu.sett_log_push";

		public const string MENU_NOT_EXIST_STR = "菜单不存在";

		public const string SETT_NODE_NOT_EXIST = "未配置有效的清算节点";

		public const string FILE_NOT_EXIST_STR = "文件不存在";

		public const string FILE_RECODE_EMPTY_STR = "文件记录为空";

		public const string FLOW_BUSINFLOW = "BusinFlow";

		/// <summary>
		/// Control characters, so they never clash with the digit codes '0' to '7' that the same
		/// switch in BusinFlowTypeConverter matches.
		/// </summary>
		public const char FLOW_BUSINFLOW_UP = '\u001e';

		public const char FLOW_BUSINFLOW_DOWN = '\u001f';

		public const string FLOW_DATADEAL = "DataDeal";

		public const string FLOW_BANKDATADEAL = "BankDataDeal";

		public const string FLOW_BANKDATAEXPORT = "BankDataExport";

		public const string FLOW_SYSINIT = "SysInit";

		public const string FLOW_SETTFINAL = "SettFinal";

		public const string FLOW_CRDTREPORTDATAEXPORT = "CrdtReportDataExport";

		public const int LOG_PLUG_IN = 9;

		public const int LOG_IGNORESEAT = 101;

		public const int LOG_IGNOREPREFIX = 102;
	}
}
