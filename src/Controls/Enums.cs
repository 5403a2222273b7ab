/*
 * Direction picks a line's orientation; ArrowWeight is a Flags enum, so Start | End (3) marks both
 * ends.
 */
using System;

namespace PELVORIO.Plugins.SettleDomain.Controls
{
    /// <summary>
    /// 线的方向
    /// </summary>
    public enum Direction
    {
        Horizontal,
        Vertical
    }

    /// <summary>
    /// 箭头位置，可同时设置起点和终点
    /// </summary>
    [Flags]
    public enum ArrowWeight
    {
        None = 0,
        Start = 1,
        End = 2
    }
}
