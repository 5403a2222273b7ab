// Stand-in for host and sibling namespaces that src/ imports but uses nothing from (see README),
// and for the host's log categories (UCF.LogHelper).
namespace UCF.LogHelper
{
    public enum LogCategory
    {
        OperationSystem = 1,
        Network = 2,
        Service = 3,
        Configuration = 4,
        Exception = 5,
        Message = 6,
        Flow = 7,
        Module = 8,
        Plug = 9,
        Business = 10,
        SeatFilter = 101,
        ContractPrefixFilter = 102
    }
}

namespace PELVORIO.Framework.UI { internal static class NamespaceMarker { } }
namespace PELVORIO.Framework.VarParser { internal static class NamespaceMarker { } }
namespace PELVORIO.Wpf.Ctrls { internal static class NamespaceMarker { } }
namespace TORREBEX.WPF.ControlsCore { internal static class NamespaceMarker { } }
namespace TORREBEX.WPF.Core.Com.Mgr { internal static class NamespaceMarker { } }
namespace de.ZENLERO.UCF.Rule { internal static class NamespaceMarker { } }
namespace PELVORIO.Plugins.SettleFlow.Interface { internal static class NamespaceMarker { } }
