namespace PELVORIO.Plugins.SettleDomain.Utils
{
    /// <summary>
    /// 工具命名空间（请求类引用此命名空间）
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}
