/*
 * Shows a list box whose rows each carry a check state, drawn as a text prefix in front of the
 * stored value. Items holds only the display strings, while _check_list holds the value and state
 * for the same row position, so each add, insert, remove and state change updates both and then
 * realigns them with 並び順を合わせる when sorting is on. Space and double-click both toggle the selected
 * row through チェック状態を変える, which rebuilds that row's text and then selects the row. Row numbers in
 * and out are 1-based and become 0-based by subtracting one.
 */
using Produire;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace selleFen
{
    /// <summary>
    /// The toolbox shows the standard ListBox icon, and the class is kept out of the designer
    /// toolbox.
    /// </summary>
    [ToolboxBitmap(typeof(ListBox))]
    [ToolboxItem(false)]
    public class チェック付きリストボックス : ListBox, IProduireClass
    {
        /// <summary>
        /// Parallel list to Items: entry i here holds the text and check state for row i of the
        /// control, so every add, insert and remove must touch both lists at the same position.
        /// While 並び替え is on, the control places rows itself, and 並び順を合わせる puts this list in
        /// the same order.
        /// </summary>
        private List<リストボックス項目> _check_list;

        public チェック付きリストボックス()
        {
            this._check_list = new List<リストボックス項目>();
        }

        public Color 背景色
        {
            get { return this.BackColor; }
            set { this.BackColor = value; }
        }

        public Color 文字色
        {
            get { return this.ForeColor; }
            set { this.ForeColor = value; }
        }

        public string 内容
        {
            get
            {
                // With no selection this returns an empty string.
                return this.SelectedIndex < 0 ? "" : this._check_list[this.SelectedIndex].new_value;
            }
            set
            {
            }
        }

        /// <summary>
        /// Maps 1-based numbers onto SelectedIndex: with no selection the getter gives 0, and
        /// setting 0 gives SelectedIndex -1, which clears the selection.
        /// </summary>
        public int 番号
        {
            get
            {
                return this.SelectedIndex + 1;
            }
            set
            {
                this.SelectedIndex = (value - 1);
            }
        }

        public int 個数
        {
            get
            {
                return this.Items.Count;
            }
        }

        public string[] 一覧
        {
            get
            {
                string[] values = new string[this.Items.Count];
                // The array is sized from Items and filled from _check_list; the two have equal
                // counts while they stay parallel.
                for (int i = 0; i < this._check_list.Count; i++)
                {
                    values[i] = this._check_list[i].new_value;
                }

                return values;
            }
            // Replaces all rows; a null value leaves the control empty.
            set
            {
                this._check_list.Clear();
                this.Items.Clear();

                if (value != null)
                {
                    加える(value);
                }
            }
        }

        public BorderStyle 枠
        {
            get { return BorderStyle; }
            set { BorderStyle = value; }
        }

        public int 列幅
        {
            get { return ColumnWidth; }
            set { ColumnWidth = value; }
        }

        public int 横スクロール幅
        {
            get { return HorizontalExtent; }
            set { HorizontalExtent = value; }
        }

        public bool 横スクロールバー
        {
            get { return HorizontalScrollbar; }
            set { HorizontalScrollbar = value; }
        }

        public bool 縦スクロールバー
        {
            get { return ScrollAlwaysVisible; }
            set { ScrollAlwaysVisible = value; }
        }

        public bool 自動調整
        {
            get { return IntegralHeight; }
            set { IntegralHeight = value; }
        }

        public int 項目高さ
        {
            get { return ItemHeight; }
            set { ItemHeight = value; }
        }

        public bool 複数列
        {
            get { return MultiColumn; }
            set { MultiColumn = value; }
        }

        public int 高さ総数
        {
            get { return PreferredHeight; }
        }

        public int[] 選択番号一覧
        {
            get
            {
                // 1-based like the other numbers on this control, so each can be handed back.
                return SelectedIndices.Cast<int>().Select(i => i + 1).ToArray();
            }
        }

        public int[] チェック番号一覧
        {
            get
            {
                // 1-based positions of checked rows, in display order.
                List<int> lst = new List<int>();

                for (int i = 0; i < this._check_list.Count; i++)
                {
                    if (this._check_list[i].checkState)
                    {
                        lst.Add(i + 1);
                    }
                }

                return lst.ToArray();
            }
            set
            {
                // チェック状態を変える selects every row it touches, so the selection is saved here and
                // restored after the loop. Rows are kept by item, as 並び替え may move them.
                int index = this.SelectedIndex;
                リストボックス項目 selected = index < 0 ? null : this._check_list[index];
                // Entries are captured before the loop because each state change can reorder the
                // list; each call then finds the row's current position with IndexOf. Only rows in
                // value are checked, and others keep their state.
                リストボックス項目[] items = value.Select(n => this._check_list[n - 1]).ToArray();

                for (int i = 0; i < value.Length; i++)
                {
                    // The +1 converts back to the 1-based number that チェック状態を変える expects.
                    this.チェック状態を変える(this._check_list.IndexOf(items[i]) + 1, true);
                }

                // With no saved selection, IndexOf(null) gives -1, which leaves nothing selected.
                this.SelectedIndex = this._check_list.IndexOf(selected);
            }
        }

        public string[] 選択一覧
        {
            get
            {
                // The stored values, without the check-mark prefix, like the other value lists.
                return SelectedIndices.Cast<int>().Select(i => this._check_list[i].new_value).ToArray();
            }
        }

        public string[] チェック一覧
        {
            get
            {
                List<string> lst = new List<string>();

                for (int i = 0; i < this._check_list.Count; i++)
                {
                    if (this._check_list[i].checkState)
                    {
                        lst.Add(this._check_list[i].new_value);
                    }
                }

                return lst.ToArray();
            }
        }

        /// <summary>
        /// Each member takes the matching SelectionMode value, so a cast between the two types
        /// keeps its meaning.
        /// </summary>
        [列挙体(typeof(SelectionMode))]
        public enum 選択方法enum
        {
            なし = SelectionMode.None,
            単一 = SelectionMode.One,
            連続 = SelectionMode.MultiSimple,
            複数 = SelectionMode.MultiExtended
        }

        public SelectionMode 選択方法
        {
            get { return SelectionMode; }
            set { SelectionMode = value; }
        }

        public bool 並び替え
        {
            get { return Sorted; }
            set
            {
                Sorted = value;
                // Turning sorting on reorders Items, so _check_list is realigned at once; turning
                // it off keeps the current shared order.
                this.並び順を合わせる();
            }
        }

        /// <summary>
        /// Sorts entries by where their text now sits in Items. OrderBy is stable, so entries with
        /// equal keys keep their order. Example: if Items becomes [text of b, text of a], b gets
        /// key 0 and a gets key 1, and the list becomes [b, a].
        /// </summary>
        private void 並び順を合わせる()
        {
            // Rows with the same display text are the same value and state, so sharing a position
            // keeps the order right.
            if (this.Sorted) this._check_list = this._check_list.OrderBy(r => this.Items.IndexOf(r.ToString())).ToList();
        }

        public int[] タブ幅
        {
            get
            {
                int[] offsets = new int[this.CustomTabOffsets.Count];

                for (int i = 0; i < offsets.Length; i++)
                {
                    offsets[i] = this.CustomTabOffsets[i];
                }

                return offsets;
            }
            // The old offsets are cleared first, so the new array replaces them rather than
            // appending to them.
            set
            {
                this.CustomTabOffsets.Clear();

                this.CustomTabOffsets.AddRange(value);
            }

        }

        public bool カスタムタブ表示
        {
            get { return UseCustomTabOffsets; }
            set { UseCustomTabOffsets = value; }
        }

        public bool タブ文字表示
        {
            get { return UseTabStops; }
            set { UseTabStops = value; }
        }

        public event EventHandler 選択された;

        /// <summary>
        /// アイテムを追加する
        /// </summary>
        /// <param name="内容">追加する文字列</param>
        /// <param name="チェック状態">チェック付きリストボックスのチェック状態</param>
        [自分へ, 動詞("加える", "追加")]
        public void 加える
            (
            [を] string 内容,
            [として, 省略(false)] bool チェック状態 = false
            )
        {
            リストボックス項目 item = new リストボックス項目(チェック状態, 内容);

            // With sorting on, Items.Add places the text at its sorted position while _check_list
            // appends at the end, so the two lists match only after the realignment below.
            this.Items.Add(item.ToString());

            this._check_list.Add(item);

            this.並び順を合わせる();
        }

        /// <summary>
        /// アイテムを追加する
        /// </summary>
        /// <param name="内容">追加する文字列</param>
        /// <param name="チェック状態">チェック付きリストボックスのチェック状態</param>
        [自分へ, 動詞("加える", "追加")]
        public void 加える
        (
            [を] string[] 内容,
            [として, 省略(false)] bool チェック状態 = false
        )
        {
            // All texts are built first and passed to Items in one AddRange call.
            List<string> lst = new List<string>();

            foreach (string s in 内容)
            {
                リストボックス項目 item = new リストボックス項目(チェック状態, s);

                lst.Add(item.ToString());

                this._check_list.Add(item);
            }

            this.Items.AddRange(lst.ToArray());

            this.並び順を合わせる();
        }

        [自分へ]
        public void 一括追加
        (
            [を] string[] 一覧,
            [として, 省略(false)] bool チェック状態 = false
        )
        {
            // Adds the rows as 加える does with a list.
            this.加える(一覧, チェック状態);
        }

        public void 挿入
        (
            [自分序数詞("番", "へ")] int 番号,
            [を] string 内容,
            [として, 省略(false)] bool チェック状態 = false
        )
        {
            // Converts the 1-based position to an index, so 1 inserts before the first row.
            番号--;

            リストボックス項目 item = new リストボックス項目(チェック状態, 内容);

            this.Items.Insert(番号, item.ToString());

            this._check_list.Insert(番号, item);

            this.並び順を合わせる();
        }

        public void 挿入
        (
            [自分序数詞("番", "へ")] int 番号,
            [を] string[] 一覧,
            [として, 省略(false)] bool チェック状態 = false
        )
        {
            番号--;

            for (int i = 0; i < 一覧.Length; i++)
            {
                リストボックス項目 item = new リストボックス項目(チェック状態, 一覧[i]);

                // Rows go to consecutive positions in their given order: inserting ["x","y"] at 2
                // puts x at index 1 and y at index 2.
                this.Items.Insert(番号 + i, item.ToString());

                this._check_list.Insert(番号 + i, item);
            }

            this.並び順を合わせる();
        }

        [補語("チェック状態を"), 動詞("変える")]
        public void チェック状態を変える
        (
            [自分序数詞("番", "で")] int 番号,
            [へ] bool チェック状態
        )
        {
            // Drawing is held off until EndUpdate, so the row is not seen missing between its
            // removal and reinsertion.
            this.BeginUpdate();

            番号--;

            // The state is changed before the text is rebuilt, because ToString reads it.
            this._check_list[番号].checkState = チェック状態;

            this.Items.RemoveAt(番号);

            // The row text is taken from ToString, which puts the check mark in front of the
            // value, so a changed state only shows once the row is removed and reinserted at the
            // same position, or, while 並び替え is on, where the control sorts it.
            this.Items.Insert(番号, this._check_list[番号].ToString());

            // The entry is kept before realigning, since sorting can move it to a new index.
            リストボックス項目 item = this._check_list[番号];

            this.並び順を合わせる();

            // The changed row always becomes selected, which raises 選択された and replaces any earlier
            // single selection.
            base.SelectedIndex = this._check_list.IndexOf(item);

            this.EndUpdate();
        }

        [自分から, 動詞("消す", "削除")]
        public void 消す
        (
            [を] string 項目
        )
        {
            // Only the first row with this value is removed, even when several rows share the
            // same text.
            for (int i = 0; i < this._check_list.Count; i++)
            {
                if (this._check_list[i].new_value == 項目)
                {
                    this.Items.RemoveAt(i);
                    this._check_list.RemoveAt(i);
                    break;
                }
            }
        }

        [動詞("消す", "削除")]
        public void 消す
        (
            [自分序数詞("番", "を")] int 番号
        )
        {
            // Removing one row from both lists keeps their order, so no realignment is needed.
            this.Items.RemoveAt(番号 - 1);

            this._check_list.RemoveAt(番号 - 1);
        }

        [動詞("すべて消す", "クリア")]
        [自分を]
        public void すべて消す()
        {
            this.Items.Clear();

            this._check_list.Clear();
        }

        [動詞("検索", "探す")]
        public void 検索
        (
            [を] string キーワード,
            [から, 省略(1)] int 開始位置
        )
        {
            // Positions of zero or below start the search at the first row.
            if (開始位置 <= 0) 開始位置 = 1;

            開始位置--;

            for (int i = 開始位置; i < this._check_list.Count; i++)
            {
                // Case-insensitive ordinal substring match on the stored value, so the check-mark
                // prefix is never matched. Example: start 3 searches from index 2. With no match
                // the selection is unchanged.
                if (this._check_list[i].new_value.IndexOf(キーワード, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    base.SelectedIndex = i;
                    break;
                }
            }
        }

        [補語("完全一致で"), 動詞("検索", "探す")]
        public void 探す
        (
             [を] string キーワード,
            [から, 省略(1)] int 開始位置
        )
        {
            if (開始位置 <= 0) 開始位置 = 1;

            開始位置--;

            for (int i = 開始位置; i < this._check_list.Count; i++)
            {
                // Exact, case-sensitive ordinal comparison against the stored value; the first
                // match at or after the start is selected.
                if (this._check_list[i].new_value == キーワード)
                {
                    base.SelectedIndex = i;
                    break;
                }
            }
        }

        /// <summary>
        /// These selection helpers take 1-based numbers and pass index 番号 - 1 to the ListBox
        /// methods.
        /// </summary>
        [自分から]
        public void 選択([を] int 番号)
        {
            this.SetSelected(番号 - 1, true);
        }

        [自分から]
        public void 解除([を] int 番号)
        {
            this.SetSelected(番号 - 1, false);
        }

        public void 選択設定
        (
            [を] int 番号,
            [へ] bool 状態
        )
        {
            this.SetSelected(番号 - 1, 状態);
        }

        [自分が]
        public bool 選択されているかどうか
        (
            [を] int 番号
        )
        {
            return this.GetSelected(番号 - 1);
        }

        [自分を]
        public void 選択全解除()
        {
            this.ClearSelected();
        }

        [自分から, 手順名("番号を", "取得")]
        public int 番号を取得
        (
            [助詞("にあたる")] Point 座標
        )
        {
            // IndexFromPoint gives -1 when no row is under the point, so the result is then 0.
            return this.IndexFromPoint(座標) + 1;
        }

        public Rectangle 項目の大きさ([既定] int 番号)
        {
            return this.GetItemRectangle(番号 - 1);
        }

        public int 項目の高さ([既定] int 番号)
        {
            return this.GetItemHeight(番号 - 1);
        }

        /// <summary>
        /// Each call should be paired with 更新終了, since redrawing stays held off until EndUpdate.
        /// </summary>
        [自分を]
        public void 更新開始()
        {
            this.BeginUpdate();
        }

        [自分を]
        public void 更新終了()
        {
            this.EndUpdate();
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);

            // Raised after the base handlers, and for selection changes made in code as well as by
            // the user.
            if (選択された != null) 選択された(this, e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Space)
            {
                // Only the row at SelectedIndex is toggled; nothing happens when no row is
                // selected.
                int i = this.SelectedIndex;

                if (i >= 0)
                {
                    if (this._check_list[i].checkState)
                    {
                        this.チェック状態を変える(i + 1, false);
                    }
                    else
                    {
                        this.チェック状態を変える(i + 1, true);
                    }
                }
            }

            // The toggle runs before base key handling, so KeyDown handlers see the new state.
            base.OnKeyDown(e);
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            // Toggles the row at SelectedIndex at the time of the double-click, using the same
            // path as the Space key.
            int i = this.SelectedIndex;

            if (i >= 0)
            {
                if (this._check_list[i].checkState)
                {
                    this.チェック状態を変える(i + 1, false);
                }
                else
                {
                    this.チェック状態を変える(i + 1, true);
                }
            }

            base.OnMouseDoubleClick(e);
        }
    }

    /// <summary>
    /// Holds one row's value and check state; 内容 and チェック状態 read and write the same fields as
    /// new_value and checkState.
    /// </summary>
    public class リストボックス項目
    {
        private string _value;
        private bool _checkState;

        /// <summary>
        /// An entry with an empty value that is not checked.
        /// </summary>
        public リストボックス項目()
        {
            this._value = "";
            this._checkState = false;
        }

        public リストボックス項目(string value)
        {
            this._value = value;
            this._checkState = false;
        }

        public リストボックス項目(bool checkState, string value)
        {
            this._value = value;
            this._checkState = checkState;
        }

        //プロパティ
        public string new_value
        {
            get { return this._value; }
            set { this._value = value; }
        }

        public string 内容
        {
            get { return this.new_value; }
            set { this.new_value = value; }
        }

        public bool checkState
        {
            get { return this._checkState; }
            set { this._checkState = value; }
        }

        public bool チェック状態
        {
            get { return this.checkState; }
            set { this.checkState = value; }
        }

        public override string ToString()
        {
            // The display text is the state prefix followed by the value, so entries with equal
            // value and state give equal text; 並び順を合わせる relies on this to find rows in Items.
            return this._checkState ? "チェック  " + this._value : "チェックなし  " + this._value;
        }
    }
}
