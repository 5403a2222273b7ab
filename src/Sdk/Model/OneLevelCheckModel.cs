namespace PELVORIO.Plugins.SettleDomain.Sdk.Model
{
/// <summary>
/// 上海一档行情核对模型
/// </summary>
public class OneLevelCheckModel
{
	/// <summary>
	/// 股份ID
	/// </summary>
	public int SettId { get; set; }

	/// <summary>
	/// 市场代码
	/// </summary>
	public string ExchangeType { get; set; }

	/// <summary>
	/// 证券代码
	/// </summary>
	public string StockCode { get; set; }

	/// <summary>
	/// 席位号
	/// </summary>
	public string SeatNo { get; set; }

	/// <summary>
	/// 系统买入的总金额
	/// </summary>
	public double SysBuyBalance { get; set; }

	/// <summary>
	/// 系统卖出清算的总金额
	/// </summary>
	public double SysSellBalance { get; set; }

	/// <summary>
	/// 系统买入清算股数
	/// </summary>
	public double SysBuyAmount { get; set; }

	/// <summary>
	/// 系统卖出清算的数量
	/// </summary>
	public double SysSellAmount { get; set; }

	/// <summary>
	/// 股交所试运行提供的买入清算股数合计
	/// </summary>
	public double BuyAmount { get; set; }

	/// <summary>
	/// 股交所试运行提供的买入清算金额合计
	/// </summary>
	public double BuyBalance { get; set; }

	/// <summary>
	/// 股交所试运行提供的卖出清算股数合计
	/// </summary>
	public double SellAmount { get; set; }

	/// <summary>
	/// 股交所试运行提供的卖出清算金额合计
	/// </summary>
	public double SellBalance { get; set; }

	/// <summary>
	/// 系统融资买入宽限期采集的经手费
	/// </summary>
	public double SysFirstFare1 { get; set; }

	/// <summary>
	/// 系统证券公司宽限期采集的证券经手费
	/// </summary>
	public double SysFirstFare2 { get; set; }

	/// <summary>
	/// 系统一级交易商宽限期采集的证券经手费
	/// </summary>
	public double SysFirstFare3 { get; set; }

	/// <summary>
	/// 系统基金管理人宽限期应收取的证券经手费
	/// </summary>
	public double SysFirstFare4 { get; set; }

	/// <summary>
	/// 系统投资者宽限期应收取的证券经手费
	/// </summary>
	public double SysFirstFare5 { get; set; }

	/// <summary>
	/// 系统其他经手费应收取的证券经手费
	/// </summary>
	public double SysFirstFarex { get; set; }

	/// <summary>
	/// 融资买入宽限期采集的经手费
	/// </summary>
	public double FirstFare1 { get; set; }

	/// <summary>
	/// 证券公司宽限期采集的证券经手费
	/// </summary>
	public double FirstFare2 { get; set; }

	/// <summary>
	/// 一级交易商宽限期采集的证券经手费
	/// </summary>
	public double FirstFare3 { get; set; }

	/// <summary>
	/// 基金管理人宽限期应收取的证券经手费
	/// </summary>
	public double FirstFare4 { get; set; }

	/// <summary>
	/// 投资者宽限期应收取的证券经手费
	/// </summary>
	public double FirstFare5 { get; set; }

	/// <summary>
	/// 其他经手费应收取的证券经手费
	/// </summary>
	public double FirstFarex { get; set; }
}
}
