// Does the host's part for the window-control plug-in: a window that creates its controls and sets them going.
using System;
using System.Windows.Forms;
using quariLin;
using selleFen;

static class Program
{
    [STAThread]
    static void Main()
    {
        // The array form adds unchecked rows, and passing true with a single row adds that row
        // already checked.
        var checkedList = new チェック付きリストボックス { Width = 240, Height = 150 };
        checkedList.加える(new[] { "りんご", "みかん" });
        checkedList.加える("ぶどう", true);

        var listView = new quariLin.リストビュー { View = View.List, HideSelection = false, Width = 240, Height = 150 };
        foreach (string text in new[] { "一", "二", "三" })
            listView.Items.Add(new quariLin.リストビュー項目 { Text = text });

        var input = new 入力ダイアログ { タイトル = "行を加える" };
        var menu = new カスタムコンテキストメニュー();
        menu.Items.Add("行を加える...", null, (sender, e) =>
        {
            // 入力 waits until the dialog closes and returns an empty string after a cancel, so
            // キャンセル is checked before a row is added.
            string text = input.入力("加える行の文字");
            if (!input.キャンセル) checkedList.加える(text);
        });
        checkedList.ContextMenuStrip = menu;

        // The frame fills the form and holds both lists.
        var frame = new 簡易フレーム { Dock = DockStyle.Fill };
        frame.Controls.Add(checkedList);
        frame.Controls.Add(listView);

        var form = new Form { Text = "quariLin", Width = 540, Height = 220 };
        form.Controls.Add(frame);
        // 選択番号 is one-based, so this selects the second row. It is set in Shown, once the list is
        // on screen.
        form.Shown += (sender, e) => listView.選択番号 = 2;
        Application.Run(form);
    }
}
