/*
 * Exposes the item's Focused state as a read-write property.
 */
using Produire;

namespace quariLin
{
    public class リストビュー項目 : Produire.WinControl.リストビュー項目
    {
        public bool フォーカス中
        {
            get { return this.Focused; }
            set { this.Focused = value; }
        }
    }
}
