/*
 * Describes a market data source by file type, names, source and Order. CompareTo sorts MarketInfo
 * entries by Order alone.
 */
namespace PELVORIO.Plugins.SettleDomain.Sdk.Model
{
using System;

public class MarketInfo : IComparable<MarketInfo>
{
	public int FileType { get; set; }

	public string ShortName { get; set; }

	public string Caption { get; set; }

	public string FileSource { get; set; }

	public int Order { get; set; }

	/// <summary>
	/// Maps a source name to a rank from 1 to 6, and any other string, null included, gives 0. It
	/// neither reads nor sets Order, so a caller must assign the result itself.
	/// </summary>
	public int MarketToOrder(string fileSource)
	{
		int order = 0;
		switch (fileSource)
		{
		case "ShangHaiExchange":
			order = 1;
			break;
		case "ShenZhenExchange":
			order = 2;
			break;
		case "EquitiesExchange":
			order = 3;
			break;
		case "OTCExchange":
			order = 4;
			break;
		case "Bank":
			order = 5;
			break;
		case "ExternSystem":
			order = 6;
			break;
		}
		return order;
	}

	public int CompareTo(MarketInfo other)
	{
		// The difference of Order values gives the sign a sort needs: Order 2 against 5 gives -3,
		// so the first entry sorts earlier. other must not be null.
		return this.Order - other.Order;
	}
}
}
