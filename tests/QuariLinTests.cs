/*
 * Exercises the input dialog, list view, frame and context menu on real Windows Forms objects.
 * Answer drives the blocking input dialog from a timer that searches Application.OpenForms.
 * CallProtected invokes protected handlers through reflection so that key and mouse input can be
 * fed in directly.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using quariLin;
using selleFen;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class QuariLinTests
{
    internal static void CallProtected(object target, string method, object argument)
    {
        target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, new[] { argument });
    }

    /// <summary>Answers the input dialog from the UI thread once it is shown.</summary>
    static string Answer(入力ダイアログ input, string message, Action<InputDialog> answer)
    {
        // A Windows Forms timer ticks on the UI thread while 入力 waits, so it can reach the dialog
        // that is shown.
        var timer = new Timer { Interval = 50 };
        timer.Tick += (s, e) =>
        {
            InputDialog dialog = Application.OpenForms.OfType<InputDialog>().FirstOrDefault(f => f.Visible);
            // Ticks before the dialog is visible do nothing, and the timer stops at the first hit
            // so the answer is given once.
            if (dialog == null) return;
            timer.Stop();
            answer(dialog);
        };
        timer.Start();
        try { return input.入力(message); }
        finally { timer.Dispose(); }
    }

    [Fact]
    public void InputDialogReturnsTheConfirmedTextOrNothingOnCancel()
    {
        var input = new 入力ダイアログ { タイトル = "名前", 内容 = "既定", パスワード入力 = true };
        string seenTitle = null, seenText = null, seenMessage = null;
        bool masked = false;
        string typed = Answer(input, "名前を入力", dialog =>
        {
            seenTitle = dialog.Text;
            seenText = dialog.Value;
            seenMessage = dialog.Controls.OfType<Label>().Single().Text;
            masked = dialog.Password;
            dialog.Value = "山田";
            ((Button)dialog.AcceptButton).PerformClick();
        });
        Assert.Equal("山田", typed);
        Assert.False(input.キャンセル);
        // The dialog shows タイトル as its caption, 内容 as the starting text and the message as its
        // only label.
        Assert.Equal(new[] { "名前", "既定", "名前を入力" }, new[] { seenTitle, seenText, seenMessage });
        Assert.True(masked);

        string cancelled = Answer(input, "もう一度", dialog =>
        {
            dialog.Value = "捨てる";
            ((Button)dialog.CancelButton).PerformClick();
        });
        // Cancelling returns an empty string even though text was typed, and it sets キャンセル.
        Assert.Equal("", cancelled);
        Assert.True(input.キャンセル);
    }

    [Fact]
    public void ListViewSelectsAndFocusesByOneBasedNumber()
    {
        var view = new quariLin.リストビュー();
        var items = new[] { new quariLin.リストビュー項目 { Text = "a" }, new quariLin.リストビュー項目 { Text = "b" } };
        view.Items.AddRange(items);
        view.CreateControl();
        // 選択番号 is -1 with nothing selected, and setting it to 2 selects, focuses and reports the
        // second item.
        Assert.Equal(-1, view.選択番号);

        view.選択番号 = 2;
        Assert.Equal(2, view.選択番号);
        Assert.True(items[1].Selected);
        Assert.True(items[1].フォーカス中);

        items[0].フォーカス中 = true;
        Assert.True(items[0].Focused);
    }

    [Fact]
    public void FrameIsSeenAsAGroup()
    {
        Assert.Equal(AccessibleRole.Grouping, new 簡易フレーム().AccessibilityObject.Role);
    }

    [Fact]
    public void ContextMenuClicksTheHighlightedItemOnlyOnModifiedEnter()
    {
        var menu = new カスタムコンテキストメニュー();
        int clicks = 0;
        var item = new ToolStripMenuItem("a", null, (s, e) => clicks++);
        menu.Items.Add(new ToolStripMenuItem("b"));
        menu.Items.Add(new ToolStripSeparator());
        menu.Items.Add(item);
        menu.Show(Point.Empty);
        item.Select();

        // Enter alone and Control with another key do nothing. Only Control with Enter clicks the
        // highlighted item.
        CallProtected(menu, "OnPreviewKeyDown", new PreviewKeyDownEventArgs(Keys.Return));
        Assert.Equal(0, clicks);
        CallProtected(menu, "OnPreviewKeyDown", new PreviewKeyDownEventArgs(Keys.Control | Keys.M));
        Assert.Equal(0, clicks);
        CallProtected(menu, "OnPreviewKeyDown", new PreviewKeyDownEventArgs(Keys.Control | Keys.Return));
        Assert.Equal(1, clicks);
        menu.Close();
    }
}
