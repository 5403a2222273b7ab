/*
 * Property bag with no logic, carrying settlement batch, flow and sub-flow identifiers, service
 * number and name, ordering, timeout, condition and parameter strings, and status values.
 * StageFlag and EnableStatus hold single-character codes whose meanings are not defined here.
 */
namespace PELVORIO.Plugins.SettleArg.Model
{
	public class ExternFuncModel
	{
		public int SettBatchNo
		{
			get;
			set;
		}

		public string BusiflowID
		{
			get;
			set;
		}

		public string SubBusiflowID
		{
			get;
			set;
		}

		public string SubBusiflowName
		{
			get;
			set;
		}

		public int ServiceNo
		{
			get;
			set;
		}

		public string ServiceName
		{
			get;
			set;
		}

		public string BusinessCategory
		{
			get;
			set;
		}

		public char StageFlag
		{
			get;
			set;
		}

		public int OrderNo
		{
			get;
			set;
		}

		public int TimeOut
		{
			get;
			set;
		}

		public string Condition
		{
			get;
			set;
		}

		public string ConditionStr
		{
			get;
			set;
		}

		public string ParamData
		{
			get;
			set;
		}

		public string ExtParamData
		{
			get;
			set;
		}

		public string ControlName
		{
			get;
			set;
		}

		public string PreStepStr
		{
			get;
			set;
		}

		public char EnableStatus
		{
			get;
			set;
		}

		/// <summary>
		/// Kept as a string rather than a DateTime, so any format check is left to whoever reads or
		/// fills it.
		/// </summary>
		public string LastExcuteDate
		{
			get;
			set;
		}
	}
}
