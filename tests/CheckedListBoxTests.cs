/*
 * Exercises the checked list box through one-based row numbers: adding, inserting, checking,
 * selecting, searching, removing and sorting rows, then reading back texts, checks and selections.
 * NewBox creates the control's handle before adding rows, and key and mouse input reach the box
 * through QuariLinTests.CallProtected.
 */
using System.Linq;
using System.Windows.Forms;
using selleFen;
using Xunit;

public class CheckedListBoxTests
{
    static チェック付きリストボックス NewBox(params string[] rows)
    {
        var box = new チェック付きリストボックス();
        box.CreateControl();
        foreach (string row in rows) box.加える(row);
        return box;
    }

    [Fact]
    public void RowsAreAddedMarkedFoundAndRemoved()
    {
        var box = NewBox("a");
        int selections = 0;
        box.選択された += (s, e) => selections++;
        // With true the added rows are checked. Traced through, the box ends as y a x b c d, with
        // a, b and c checked at rows 2, 4 and 5.
        box.加える(new[] { "b", "c" }, true);
        box.一括追加(new[] { "d" });
        box.挿入(2, "x");
        box.挿入(1, new[] { "y" });
        box.チェック状態を変える(2, true);
        Assert.Equal(new[] { "y", "a", "x", "b", "c", "d" }, box.一覧);
        Assert.Equal(new[] { "a", "b", "c" }, box.チェック一覧);
        Assert.Equal(new[] { 2, 4, 5 }, box.チェック番号一覧);
        Assert.True(selections > 0);

        // Space toggles the current row's check and so does a double click, so d at row 6 gains
        // its mark and b at row 4 loses it.
        box.番号 = 6;
        QuariLinTests.CallProtected(box, "OnKeyDown", new KeyEventArgs(Keys.Space));
        box.番号 = 4;
        QuariLinTests.CallProtected(box, "OnMouseDoubleClick", new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0));
        Assert.Equal(new[] { 2, 5, 6 }, box.チェック番号一覧);

        box.消す("x");
        box.消す(1);
        Assert.Equal(new[] { "a", "b", "c", "d" }, box.一覧);
        box.探す("c", 1);
        Assert.Equal(3, box.番号);

        box.選択方法 = SelectionMode.MultiExtended;
        box.選択全解除();
        box.選択(1);
        box.選択(4);
        Assert.Equal(new[] { 1, 4 }, box.選択番号一覧);
        Assert.Equal(new[] { "a", "d" }, box.選択一覧);

        box.すべて消す();
        Assert.Equal(0, box.個数);
    }

    [Fact]
    public void RemovingByTextRemovesTheRowFromTheControl()
    {
        var box = NewBox("a", "b");
        box.消す("a");
        Assert.Equal(1, box.個数);
        Assert.Equal(new[] { "b" }, box.一覧);
    }

    [Fact]
    public void SelectedRowsAreReadWhicheverWayTheyWereAdded()
    {
        var box = NewBox("a");
        box.挿入(2, "b", true);
        box.選択方法 = SelectionMode.MultiExtended;
        box.選択(1);
        box.選択(2);
        Assert.Equal(new[] { "a", "b" }, box.選択一覧);
    }

    [Fact]
    public void SelectedNumbersAreOneBasedAndCanBeHandedBack()
    {
        var box = NewBox("a", "b", "c");
        box.選択(2);
        int[] numbers = box.選択番号一覧;
        Assert.Equal(new[] { 2 }, numbers);
        Assert.True(box.選択されているかどうか(numbers[0]));
    }

    [Fact]
    public void SearchStartsFromTheGivenRowAndKeepsTheSelectionWhenNothingMatches()
    {
        var box = NewBox("apple", "Pineapple", "grape");
        Assert.Equal("", box.内容);
        // Matching ignores case and finds the text inside a row, so APPLE from row 2 stops at
        // Pineapple. From row 3 nothing matches and the selection stays, and a start of 0 still
        // reaches row 1.
        box.検索("APPLE", 2);
        Assert.Equal(2, box.番号);
        box.検索("apple", 3);
        Assert.Equal(2, box.番号);
        box.検索("apple", 0);
        Assert.Equal(1, box.番号);
        Assert.Equal("apple", box.内容);
    }

    [Fact]
    public void SortedRowsKeepTheirTextAndMarks()
    {
        var box = NewBox("b", "a");
        // With sorting on, checked rows carry a prefix in Items, as the last assertion shows, and
        // sort ahead of unchecked ones. Checking a row moves it, and the selection follows its
        // text.
        box.並び替え = true;
        box.加える("c", true);
        Assert.Equal(new[] { "c", "a", "b" }, box.一覧);

        box.チェック状態を変える(3, true);
        Assert.Equal("b", box.内容);
        Assert.Equal(new[] { "b", "c" }, box.チェック一覧);
        Assert.Equal(new[] { 1, 2 }, box.チェック番号一覧);

        box.加える(new[] { "e", "d" });
        box.チェック番号一覧 = new[] { 5, 4 };
        Assert.Equal(new[] { "b", "c", "d", "e" }, box.チェック一覧);
        Assert.Equal("b", box.内容);

        box.消す("a");
        Assert.Equal(new[] { "チェック  b", "チェック  c", "チェック  d", "チェック  e" }, box.Items.Cast<string>());
    }
}
