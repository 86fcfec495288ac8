/*
 * Shows the unhandled exception's text to the user in an error box titled FileListMaker, with an
 * OK button.
 */
using System;
using System.Windows.Forms;

internal partial class MainClass
{
	/// <summary>
	/// 処理されなかった例外を利用者に知らせる。
	/// </summary>
	private static void HandleException( Object sender, UnhandledExceptionEventArgs e )
	{
		MessageBox.Show( e.ExceptionObject.ToString(), "FileListMaker", MessageBoxButtons.OK, MessageBoxIcon.Error );
	}
}
