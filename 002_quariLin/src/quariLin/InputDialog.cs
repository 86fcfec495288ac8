/*
 * A modal Windows Forms dialog that shows a message, one text box, and OK and Cancel buttons.
 * Callers may set Value, Password or AllowEmpty first, then call a ShowDialog overload; the
 * shorter overloads pass null for the title and owner. ShowDialog fills the label, replaces the
 * title only when one is given, readies the text box and blocks until the dialog closes. The
 * entered text is read back through Value afterwards.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

using Produire;
using Host.Extensibility;

namespace quariLin
{
    public class InputDialog : Form
    {
        private Label messageLabel;
        private TextBox inputTextBox;
        private Button okButton;
        private Button cancelButton;
        private Container components;

        bool allowEmpty = true;

        public string Value
        {
            get { return inputTextBox.Text; }
            set { inputTextBox.Text = value; }
        }

        public string Title
        {
            get { return Text; }
            set { Text = value; }
        }

        public bool Password
        {
            get { return inputTextBox.PasswordChar != 0; }
            // A nonzero PasswordChar masks every character as '*', and '\0' turns masking off, so
            // the getter is true exactly while masking is on.
            set { inputTextBox.PasswordChar = value ? '*' : '\0'; }
        }

        public bool AllowEmpty
        {
            get { return allowEmpty; }
            set { allowEmpty = value; }
        }

        public DialogResult ShowDialog(string message)
        { return this.ShowDialog(message, null, null); }

        public DialogResult ShowDialog(string message, string title)
        { return this.ShowDialog(message, title, null); }

        public DialogResult ShowDialog(string message, string title, Form owner)
        {
            messageLabel.Text = message;
            // With a null title the current Title stays, which is "入力" unless it was changed.
            if(title != null) Title = title;
            inputTextBox.SelectAll();
            // Selecting all text and then focusing the box lets the user type straight over a
            // preset Value.
            inputTextBox.Select();
            return base.ShowDialog(owner);
        }

        public InputDialog()
        { InitializeComponent(); }

        protected override void Dispose(bool disposing)
        {
            if(disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            messageLabel = new Label();
            inputTextBox = new TextBox();
            okButton = new Button();
            cancelButton = new Button();
            this.SuspendLayout();

            messageLabel.Anchor = ( AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right );
            messageLabel.Location = new Point(10, 9);
            messageLabel.Name = "label1";
            messageLabel.Size = new Size(324, 24);
            inputTextBox.Anchor = ( AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right );
            inputTextBox.Location = new Point(12, 40);
            inputTextBox.Name = "textBox1";
            inputTextBox.Size = new Size(322, 19);
            inputTextBox.TextChanged += new EventHandler(inputTextBox_TextChanged);

            okButton.Anchor = ( AnchorStyles.Bottom | AnchorStyles.Right );
            okButton.DialogResult = DialogResult.OK;
            okButton.FlatStyle = FlatStyle.System;
            okButton.Location = new Point(152, 67);
            okButton.Name = "okButton";
            okButton.Size = new Size(88, 25);
            okButton.Text = "OK";
            cancelButton.Anchor = ( AnchorStyles.Bottom | AnchorStyles.Right );
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.FlatStyle = FlatStyle.System;
            cancelButton.Location = new Point(246, 67);
            cancelButton.Name = "cancelButton";
            cancelButton.Size = new Size(88, 25);
            cancelButton.Text = "キャンセル";

            AcceptButton = okButton;
            AutoScaleBaseSize = new Size(5, 12);
            CancelButton = cancelButton;
            ClientSize = new Size(346, 104);
            Controls.Add(messageLabel);
            Controls.Add(inputTextBox);
            Controls.Add(okButton);
            Controls.Add(cancelButton);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "InputDialog";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "入力";
            this.ResumeLayout(false);
            PerformLayout();
        }
        private void inputTextBox_TextChanged(object sender, EventArgs e)
        {
            // This runs only on text changes and only when AllowEmpty is false; OK is then
            // disabled while the text is empty or whitespace, such as "  ".
            if(!allowEmpty) okButton.Enabled = (inputTextBox.Text.Trim().Length != 0);
        }
    }
}
