using Produire;

namespace quariLin
{
    public class リストビュー : Produire.WinControl.リストビュー
    {
        /// <summary>
        /// One-based: the first item is 1, and -1 means nothing is selected.
        /// </summary>
        public int 選択番号
        {
            get { return this.SelectedIndices.Count == 0 ? -1 : this.SelectedItems[0].Index + 1; }
            set
            {
                // The value must be 1 to Items.Count. Any earlier selection is cleared first, so the
                // getter gives back the number just set.
                this.SelectedItems.Clear();
                this.Items[value - 1].Selected = true;
                this.Items[value - 1].Focused = true;
            }
        }
    }
}
