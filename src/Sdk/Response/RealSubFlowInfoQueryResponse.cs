namespace PELVORIO.Plugins.SettleDomain.Sdk.Response
{
    /// <summary>
    /// Answer of the node transfer variant of the sub-flow information query; its rows are those
    /// of the direct query.
    /// </summary>
    public class RealSubFlowInfoQueryResponse : SubFlowInfoQueryResponse
    {
    }
}
