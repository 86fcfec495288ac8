using System.Linq;
using System.Windows.Forms;
using Host.Extensibility;
using Produire;
using Produire.WinControl;

namespace quariLin
{
    public class カスタムコンテキストメニュー : コンテキストメニュー
    {
        protected override void OnPreviewKeyDown(PreviewKeyDownEventArgs e)
        {
            // Only Enter combined with Ctrl, Alt or Shift is handled here; plain Enter keeps the
            // default menu behaviour.
            if(e.KeyData.HasFlag(Keys.Control) || e.KeyData.HasFlag(Keys.Alt) || e.KeyData.HasFlag(Keys.Shift))
            {
                if(e.KeyCode == Keys.Return)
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
