/*
 * Groups a fund account, branch number and client id; data only.
 */
namespace PELVORIO.Plugins.SettleDomain.Sdk.Model
{
    public class ClientInfo
    {
        public string FundAccount { get; set; }

        public int BranchNo { get; set; }

        public string ClientId { get; set; }
    }
}
