/*
 * Wraps one InputDialog for the Produire host, reusing it on every call. 入力 shows the dialog with
 * a message, notes whether it ended in Cancel and returns the text. The other properties read or
 * write the dialog directly.
 */
using System.Windows.Forms;
using Produire;
using Host.Extensibility;

namespace quariLin
{
    ///<summary>入力*|にゅうりょく*ダイアログクラス</summary>
    public class 入力ダイアログ : IProduireClass
    {
        [自分で]
        [動詞("入力")]
        public string 入力([を] string メッセージ)
        {
            DialogResult result = dialog.ShowDialog(メッセージ);
            cancelled = result == DialogResult.Cancel;
            // Enter, Esc, the buttons or the title-bar close end the dialog; on Cancel the text is
            // cleared, so 入力 returns "" and 内容 then reads "".
            if(cancelled){ dialog.Value = ""; }
            return dialog.Value;
        }

        public string 内容
        {
            get { return dialog.Value; }
            set { dialog.Value = value; }
        }

        public string タイトル
        {
            get { return dialog.Title; }
            set { dialog.Title = value; }
        }

        public bool パスワード入力
        {
            get { return dialog.Password; }
            set { dialog.Password = value; }
        }

        public bool キャンセル
        {
            get { return cancelled; }
        }

        InputDialog dialog = new InputDialog();
        bool cancelled = false;
    }
}
