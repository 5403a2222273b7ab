namespace PELVORIO.Plugins.SettleDomain.Model
{
    /// <summary>
    /// 流程状态
    /// </summary>
    public enum FlowStatus
    {
        Normal,
        Play,
        Finished,
        Failed
    }

    /// <summary>
    /// 流程布局位置
    /// </summary>
    public enum FlowLayoutEnum
    {
        Top,
        Center,
        Bottom
    }

    /// <summary>
    /// 消息框类型
    /// </summary>
    public enum MessageBoxEm
    {
        None,
        Info,
        Warning,
        Error
    }

    /// <summary>
    /// 列宽单位
    /// </summary>
    public enum WidthUnitType
    {
        Auto,
        Pixel,
        Star
    }

    /// <summary>
    /// 列对齐
    /// </summary>
    public enum ColumnAlign
    {
        Left,
        Center,
        Right
    }
}
