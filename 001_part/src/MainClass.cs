/*
 * Starts the program by loading library assemblies embedded as resources, registering them with a
 * plugin manager and running script sources kept in the entry assembly. The static constructor
 * runs first: it hooks assembly resolution and loads each embedded library into the shared list,
 * keyed by full name. Main then calls RunCode, which unhooks resolution, passes the list entries
 * to the plugin manager in a fixed order, configures the script engine and runs it. The list is
 * the state these steps share.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using Produire;
using Produire.Parser;
using Produire.TypeModel;

/// <summary>
/// Application の始点。
/// </summary>
internal partial class MainClass
{
	/// <summary>
	/// Maps a full assembly name to its loaded assembly, or to null when resolving that name
	/// failed.
	/// </summary>
	public static Dictionary<String, Assembly> list = new Dictionary<String, Assembly>();
	private static ScriptEngine se;

	/// <summary>
	/// Each embedded assembly is read back as a byte array stored under its full assembly name.
	/// </summary>
	private static ResourceManager rm =
		new ResourceManager("FileListMaker.PApplication", typeof(MainClass).Assembly);

	/// <summary>
	/// 埋め込まれた resource から assembly を解決する。
	/// </summary>
	private static Assembly Resolve( Object sender, ResolveEventArgs args )
	{
		String name = args.Name;
		if ( !list.ContainsKey( name ) )
		{
			// Marking the name before loading means a repeat request for it, including one raised
			// while this load is still running, returns null instead of loading again.
			list[name] = null;
			try
			{
				Assembly assembly = Assembly.Load( ( Byte[] ) rm.GetObject( name ) );
				// The entry is keyed by the loaded assembly's own full name; if that differs from
				// the requested name, list[name] stays null and the runtime reports the load as
				// failed. A missing resource or bad image ends in the empty catch with the same
				// null result.
				list[assembly.FullName] = assembly;
			}
			catch
			{
			}
		}
		return list[name];
	}

	/// <summary>
	/// 実行開始時には RunCode メソッドが呼び出されます. 変更しないでください.
	/// </summary>
	/// <param name="args">起動時の引数リスト.</param>
	internal void RunCode( String[] args )
	{
		// The lookups below index list by exact full names, so if the returned dictionary lacks
		// one of them, the indexer throws KeyNotFoundException.
		list = PluginManager.GetResourceAssemblies(list);

		// CLR の assmbly 解決処理の登録を解除する。
		AppDomain.CurrentDomain.AssemblyResolve -= MainClass.Resolve;

		PluginManager.LoadBaseLibrary();	// core lib の設定
		// Libraries are registered in three groups, base, then core, then standard, each with its
		// assembly and file name.
		PluginManager pluginManager = new PluginManager();
		// base library
		pluginManager.LoadAsStandard( list["utopiat.Host, Version=0.1.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"],
			@"utopiat.Host.dll" );
		pluginManager.LoadAsStandard( list["Produire.Core, Version=0.1.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"],
			@"Produire.Core.dll" );
		pluginManager.LoadAsStandard( list["Produire.WinControl, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"],
			@"Produire.WinControl.dll" );
		pluginManager.LoadAsStandard( list["utopiat.Control, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"],
			@"utopiat.Control.dll" );

		// core library
		pluginManager.LoadAsStandard( list["Produire.CoreLibrary, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"],
			@"Produire.CoreLibrary.dll" );

		// standard libraries
		pluginManager.LoadAsStandard( list["Produire.Crypto, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"],
			@"Produire.Crypto.dll" );
		pluginManager.LoadAsStandard( list["Produire.Data, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"],
			@"Produire.Data.dll" );
		pluginManager.LoadAsStandard( list["Produire.File, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"],
			@"Produire.File.dll" );
		pluginManager.LoadAsStandard( list["Produire.SystemInfo, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"],
			@"Produire.SystemInfo.dll" );
		pluginManager.LoadAsStandard( list["Produire.Network, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"],
			@"Produire.Network.dll" );

		// The entry assembly holds the script sources passed to Run below.
		Assembly entryAssembly = Assembly.GetEntryAssembly();
		// engine に渡す情報を準備する
		{
			// The name points at a type inside the WinControl assembly loaded earlier.
			ScriptEngine.SetMessageNotifierName( @"Produire.CoreLibrary.WinFormMessageNotifier, Produire.WinControl, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11" );
			se = new ScriptEngine();
			se.ApplicationArguments = args;
			se.SetDreamer();

			// WinControl
			se.SetInvokeControl();
		}
		// Run gets nine named script sources under the FileListMaker name, with the plugin manager
		// holding every library registered above.
		se.Run( SourceUnit.Load( entryAssembly, "FileListMaker", "FileListMaker.rdrx", "FileListMaker1.rdrx", "FileListMaker2.rdrx", "FileListMaker3.rdrx", "FileListMaker4.rdrx", "FileListMaker5.rdrx", "FileListMaker6.rdrx", "FileListMaker7.rdrx", "FileListMaker8.rdrx" ), pluginManager );
	}

	/// <summary>
	/// アプリケーションのメイン エントリ ポイントです.
	/// </summary>
	[STAThread]
	public static void Main( String[] args )
	{
		Application.EnableVisualStyles();			// Application.EnableVisualStyles をそのままで実行
		// Both calls must come before the first window is created;
		// SetCompatibleTextRenderingDefault throws InvalidOperationException otherwise.
		Application.SetCompatibleTextRenderingDefault( false );	// Application.SetCompatibleTextRenderingDefault をそのままで実行

		MainClass app = new MainClass();
		app.RunCode( args );
	}

	/// <summary>
	/// Runs before Main starts. Resolve is hooked before anything is loaded so that references
	/// between the libraries loaded here can be served from the resources. A missing resource makes
	/// Assembly.Load throw, which surfaces as TypeInitializationException and ends the program.
	/// </summary>
	static MainClass ()
	{
		// assmbly 解決を登録する
		AppDomain.CurrentDomain.AssemblyResolve += Resolve;

		// エラー処理を登録する。
		AppDomain.CurrentDomain.UnhandledException += HandleException;

		// BaseLibrary の dll を読み込んでおく
		// base library
		Assembly assembly = Assembly.Load( ( Byte[] ) rm.GetObject( "utopiat.Host, Version=0.1.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11" ) );
		// Keying by FullName matches the strings RunCode and Resolve look up.
		list[assembly.FullName] = assembly;
		assembly = Assembly.Load( ( Byte[] ) rm.GetObject( "Produire.Core, Version=0.1.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11" ) );
		list[assembly.FullName] = assembly;
		assembly = Assembly.Load( ( Byte[] ) rm.GetObject( "Produire.WinControl, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11" ) );
		list[assembly.FullName] = assembly;
		assembly = Assembly.Load( ( Byte[] ) rm.GetObject( "utopiat.Control, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11" ) );
		list[assembly.FullName] = assembly;

		// core library
		assembly = Assembly.Load( ( Byte[] ) rm.GetObject( "Produire.CoreLibrary, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11" ) );
		list[assembly.FullName] = assembly;

		// standard library
		assembly = Assembly.Load( ( Byte[] ) rm.GetObject( "Produire.Crypto, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11" ) );
		list[assembly.FullName] = assembly;
		assembly = Assembly.Load( ( Byte[] ) rm.GetObject( "Produire.Data, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11" ) );
		list[assembly.FullName] = assembly;
		assembly = Assembly.Load( ( Byte[] ) rm.GetObject( "Produire.File, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11" ) );
		list[assembly.FullName] = assembly;
		assembly = Assembly.Load( ( Byte[] ) rm.GetObject( "Produire.SystemInfo, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11" ) );
		list[assembly.FullName] = assembly;
		assembly = Assembly.Load( ( Byte[] ) rm.GetObject( "Produire.Network, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11" ) );
		list[assembly.FullName] = assembly;
	}
}
