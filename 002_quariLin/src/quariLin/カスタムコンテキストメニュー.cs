using System.Linq;
using System.Windows.Forms;
using Host.Extensibility;
using Produire;
using Produire.WinControl;

namespace quariLin
{
    public class カスタムコンテキストメニュー : コンテキストメニュー
    {
        protected override void OnPreviewKeyDown(System.Windows.Forms.PreviewKeyDownEventArgs e)
        {
            // Only Enter combined with Ctrl, Alt or Shift is handled here; plain Enter keeps the
            // default menu behaviour.
            if(e.KeyData.HasFlag(System.Windows.Forms.Keys.Control) || e.KeyData.HasFlag(System.Windows.Forms.Keys.Alt) || e.KeyData.HasFlag(System.Windows.Forms.Keys.Shift))
            {
                if((e.KeyData & System.Windows.Forms.Keys.KeyCode) == System.Windows.Forms.Keys.Return)
                {
                    // Clicks the highlighted item; nothing happens when no item is highlighted.
                    // Separators and other non-menu items are skipped.
                    this.Items.OfType<ToolStripMenuItem>().Where( r => r.Selected ).FirstOrDefault()?.PerformClick();
                }
            }
        }
        public string ID { get; set; }
    }
}
