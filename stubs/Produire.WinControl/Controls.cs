// Stand-in for the host's library Produire.WinControl: the script engine can't be had. These are the
// script-visible controls that the plug-ins derive from, with no members of their own.
using System.Windows.Forms;

namespace Produire.WinControl
{
    public class リストビュー : ListView, IProduireClass { }

    public class リストビュー項目 : ListViewItem, IProduireClass { }

    /// <summary>A panel that lays its children out by itself.</summary>
    public class 自動配置パネル : FlowLayoutPanel, IProduireClass { }

    public class コンテキストメニュー : ContextMenuStrip, IProduireClass { }
}
