/*
 * Reads and writes the line-based .ln project format and the small blocks shared inside it. Each
 * section is a marker line followed by one value per line, and each reader loops until its end
 * marker or the end of the stream, so writers and readers must agree on the markers. SaveDict
 * gives each raw type its tag, and SaveText decorates that tag into head, end or state markers.
 * Raw_Load picks the root type from the first line and then reads the project block that Raw_Save
 * appends after the root. PathWrite and PathRead store a path relative to the .ln file when it
 * lies below that file's folder.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using DropTray.Datas;
using DropTray.Raws;
using DropTray.Raws.Joint;
using DropTray.Raws.OldLines;
using DropTray.Rawser.Control;
using ImageConvert;
using ImageConvert.PalletRuns;
using Table = DropTray.Raws.Joint.Table;
using Test = DropTray.Raws.Test;

namespace DropTray.Files
{
	internal static class SaveLoad
	{
		/// <summary>
		/// A type missing from this map is written as "UnKnown" by SaveText. Raw_Load_Core only
		/// recognises the MainTray, NewLine, OpenLine and OldLine heads.
		/// </summary>
		static readonly Dictionary<Type, string> SaveDict
			= new Dictionary<Type, string>
		{
			{ typeof( MainTray ), "TrayM" },
			{ typeof( ChildTray ), "TrayC" },
			{ typeof( NewLine ), "LineN" },
			{ typeof( SpritCube ), "CubeS" },
			{ typeof( ChildLine ), "LineC" },
			{ typeof( ChildCube ), "CubeC" },
			{ typeof( MainCube ), "CubeM" },
			{ typeof( Table.CubeBox ), "CubeB" },
			{ typeof( Table.BoxTable ), "BoxL" },
			{ typeof( Table.DualLine ), "LineD" },
			{ typeof( Table.Tray_ForDual ), "TrayD" },
			{ typeof( Table.DualCube ), "CubeD" },
			{ typeof( Table.Line_ForDual), "Line_FD" },
			{ typeof( Table.Cube_ForDual ), "Cube_FD" },
			{ typeof( WrapBGLine ), "LineBG" },
			{ typeof( Raws.Test.FreeLine ), "FreeL" },

			{ typeof( OldLine ), "Line" },
			{ typeof( OpenLine ), "OpenLine" },
		};

		public static void Raw_Load( string path )
		{
			if ( !File.Exists( path ) ) {
				return;
			}
			// The extension test is exact and case-sensitive, so "a.LN" is ignored like any other
			// file.
			if ( Path.GetExtension( path ) != ".ln" ) {
				return;
			}
			const FileMode fm = FileMode.Open;
			const FileAccess fa = FileAccess.Read;
			// FileShare.ReadWrite lets the file be read while another handle has it open for
			// writing.
			const FileShare fs = FileShare.ReadWrite;
			using ( FileStream fs1 = new FileStream( path, fm, fa, fs ) )
			using ( StreamReader sr = new StreamReader( fs1 ) ) {
				Raw_Load_Step2( sr, path );
			}
		}
		static void Raw_Load_Step2( StreamReader sr, string path )
		{
			IceForm.State.Text = "";
			string first = sr.ReadLine();
			RawBar rw = Raw_Load_Core( sr, path, first );
			// An empty file or an unknown head yields an empty MainTray, and then no project block
			// is looked for. Otherwise the view settings are read only when the line directly
			// after the root body is the Project------ marker.
			if ( rw == null ) {
				rw = new MainTray();
			}
			else if ( sr.ReadLine() == "Project------" ) {
				ViewParams now = ViewParam_Read( sr );
				rw.ViewSet = now;
			}
			rw.LoadFile = path;
			RawAfter.LoadAfter( rw );
			rw.MainWatchChange( null, true );
			IceForm.Freezer_Open( rw );        //Focas生成ないと だめ
			IceForm.State.Text += "完了";
		}
		static RawBar Raw_Load_Core( StreamReader sr, string path, string first )
		{
			RawBar rw = null;

			if ( first == null ) { return rw; }

			// A head is the tag plus "------", as in "TrayM------". A NewLine file is loaded and
			// then wrapped in a new MainTray.
			if ( first == SaveText( typeof( MainTray ), SaveType.Head ) ) {
				rw = new MainTray( sr, path );
			}
			else if ( first == SaveText( typeof( NewLine ), SaveType.Head ) ) {
				NewLine nl = new NewLine( 0 );
				nl.Raw_Load( sr, path, true, false );
				rw = new MainTray( nl );
			}
			else if ( first == SaveText( typeof( OpenLine ), SaveType.Head ) ) {
				rw = OpenLine_Load( sr, new OpenLine(), path );
			}
			else if ( first == SaveText( typeof( OldLine ), SaveType.Head ) ) {
				rw = new OldLine( sr, path );
			}
			return rw;
		}
		static OpenLine OpenLine_Load( StreamReader sr, OpenLine OL, string path )
		{
			// Reads until OpenLineEnd------ or the end of the stream. Name takes the following
			// line as its value, and any other word is handed to OneRaw_Load together with the
			// reader.
			for ( string word = sr.ReadLine(); word != null; word = sr.ReadLine() ) {
				if ( word == "Name" ) {
					word = sr.ReadLine();
					OL.Name = word;
				}
				else if ( word == "Open" ) {
					OL.Open = true;
				}
				else if ( word == "OpenLineEnd------" ) {
					break;
				}
				else if ( word == "Position---" ) {
					OL.Pos = Position_Read( sr );
				}
				else if ( word == "OutPut---" ) {
					OL.OutData = new OutPutData( sr, path );
				}
				else {
					OneRaw_Load( word, sr, path );
				}
			}
			return OL;
		}
		static RawBar OneRaw_Load( string st, StreamReader sr, string path )
		{
			// A word that matches none of the three markers returns null and reads nothing more.
			RawBar rw = null;

			if ( st == "Line------" ) {
				rw = new OldLine( sr, path );
			}
			if ( st == "BG------" ) {
				rw = new Ray( sr, path );
			}
			if ( st == "TopLine------" ) {
				rw = new TopOnLine( sr, path );
			}
			return rw;
		}

		public static void Raw_Save( RawBar rw, bool over )
		{
			string path = null;
			// A save dialog is shown when the raw has never been saved or when over is false.
			// Cancelling leaves LoadFile unchanged and writes nothing.
			if ( ( rw.LoadFile == null ) || !over ) {
				SaveFileDialog sfd = new SaveFileDialog();
				sfd.Filter = "ラインファイル|*.ln";
				sfd.InitialDirectory = ProjectPath.SaveDefaultFolder;
				if ( rw.SourcePath != null ) {
					// The suggested name is the source file's name with .ln, so "scene.psd"
					// becomes "scene.ln".
					string orginal = Path.GetFileName( rw.SourcePath );
					sfd.FileName = Path.ChangeExtension( orginal, ".ln" );
				}
				if ( sfd.ShowDialog() == DialogResult.OK ) {
					path = sfd.FileName;
					rw.LoadFile = path;
				}
				else {
					return;
				}
			}
			else {
				path = rw.LoadFile;
			}
			const FileMode fm = FileMode.Create;
			const FileAccess fa = FileAccess.Write;
			const FileShare fs = FileShare.ReadWrite;
			// FileMode.Create truncates an existing file, and closing the writer also closes the
			// stream under it.
			FileStream fs1 = new FileStream( path, fm, fa, fs );
			StreamWriter sw = new StreamWriter( fs1 );
			Raw_Save( sw, rw, path );
			sw.Close();
		}
		public static void Raw_Save( StreamWriter sw, RawBar rw, string path )
		{
			IceForm.State.Text = "保存";
			IceForm.State.Refresh();
			// OldLine and OpenLine roots write no body, only the project block. Every other root
			// writes its own body first, so the Project------ block follows it as Raw_Load_Step2
			// expects.
			if ( !(rw is OldLine || rw is OpenLine) ) {
				rw.Raw_Save( sw, path, true );
			}
			ViewParam_Write( sw, rw.ViewSet );
			IceForm.State.Text += "完了";
		}
		public static string SaveText( Type t, SaveType sw )
		{
			string name;
			SaveDict.TryGetValue( t , out name );
			if ( name == null ) name = "UnKnown";

			// iiS returns the bare tag; every other SaveType value goes through SaveOption.
			if ( sw != SaveType.iiS ) {
				name = SaveOption( name, sw );
			}
			return name;
		}
		public static string SaveOption( string st, SaveType sw )
		{
			// With tag TrayM, Head gives "TrayM------", End gives "TrayM------End" and State gives
			// "[TrayM]"; any other value returns the tag unchanged.
			if ( sw == SaveType.Head ) {
				st = st + "------";
			}
			if ( sw == SaveType.End ) {
				st = st + "------End";
			}
			if ( sw == SaveType.State ) {
				st = "[" + st + "]";
			}
			return st;
		}

		public static void Position_Write( StreamWriter sw, IceDatas.Pos pos )
		{
			// A Pos equal to Pos.Default writes no block at all. Otherwise only a Point other than
			// Empty, a Zoom other than 100 and an Alpha other than 100 are written, so zoom 50
			// alone writes Position---, Zoom, 50, PosEnd---. Position_Read starts from
			// Pos.Default, so omitted fields come back with Default's values.
			if ( pos.Equals( IceDatas.Pos.Default ) ) { return; }
			sw.WriteLine( "Position---" );
			if ( pos.Point != Point.Empty ) {
				sw.WriteLine( "Point" );
				sw.WriteLine( pos.Point.X.ToString() );
				sw.WriteLine( pos.Point.Y.ToString() );
			}
			if ( pos.Zoom != 100f ) {
				sw.WriteLine( "Zoom" );
				sw.WriteLine( pos.Zoom.ToString() );
			}
			if ( pos.Alpha != 100f ) {
				sw.WriteLine( "Alpha" );
				sw.WriteLine( pos.Alpha.ToString() );
			}
			sw.WriteLine( "PosEnd---" );
		}
		public static IceDatas.Pos Position_Read( StreamReader sr )
		{
			IceDatas.Pos pos = IceDatas.Pos.Default;
			// The Position--- line is not looked for here. A malformed number throws from
			// int.Parse or float.Parse, and reaching the end of the stream ends the loop without
			// PosEnd---.
			for ( string word = sr.ReadLine(); word != null; word = sr.ReadLine() ) {
				if ( word == "Point" ) {
					word = sr.ReadLine();
					int x = int.Parse( word );
					word = sr.ReadLine();
					int y = int.Parse( word );
					pos.Point = new Point( x, y );
				}
				if ( word == "Zoom" ) {
					word = sr.ReadLine();
					pos.Zoom = float.Parse( word );
				}
				if ( word == "Alpha" ) {
					word = sr.ReadLine();
					pos.Alpha = float.Parse( word );
				}
				if ( word == "PosEnd---" ) { break; }
			}
			return pos;
		}

		public static void ViewParam_Write( StreamWriter sw, ViewParams pro )
		{
			// Each key is followed by its value lines, with W before H and width before height,
			// which is the pairing ViewParam_Read expects.
			sw.WriteLine( "Project------" );
			sw.WriteLine( "FPS" );
			sw.WriteLine( pro.FPS );
			sw.WriteLine( "Core" );
			sw.WriteLine( pro.W );
			sw.WriteLine( pro.H );
			sw.WriteLine( "ViewBlank" );
			sw.WriteLine( pro.BlankW );
			sw.WriteLine( pro.BlankH );
			sw.WriteLine( "OutBlank" );
			sw.WriteLine( pro.OutBlankW );
			sw.WriteLine( pro.OutBlankH );
			sw.WriteLine( "ProjectEnd------" );
		}
		public static ViewParams ViewParam_Read( StreamReader sr )
		{
			ViewParams pro = ViewParams.Default;

			// An unparsable value is ignored, so that field keeps its ViewParams.Default value.
			// Keys may come in any order, and reading stops at ProjectEnd------.
			for ( string st = sr.ReadLine(); st != null; st = sr.ReadLine() ) {
				if ( st == "FPS" ) {
					st = sr.ReadLine();
					try { pro.FPS = float.Parse( st ); }
					catch( Exception  ) { }
				}
				if ( st == "Core" ) {
					st = sr.ReadLine();
					try { pro.W = int.Parse( st ); }
					catch( Exception  ) { }
					st = sr.ReadLine();
					try { pro.H = int.Parse( st ); }
					catch( Exception  ) { }
				}
				if ( st == "ViewBlank" ) {
					st = sr.ReadLine();
					try { pro.BlankW = int.Parse( st ); }
					catch( Exception  ) { }
					st = sr.ReadLine();
					try { pro.BlankH = int.Parse( st ); }
					catch( Exception  ) { }
				}
				if ( st == "OutBlank" ) {
					st = sr.ReadLine();
					try { pro.OutBlankW = int.Parse( st ); }
					catch( Exception  ) { }
					st = sr.ReadLine();
					try { pro.OutBlankH = int.Parse( st ); }
					catch( Exception  ) { }
				}
				if ( st == "ProjectEnd------" ) {
					break;
				}
			}
			return pro;
		}

		public static void Pallet_Save( StreamWriter sw, PalletInfo run )
		{
			sw.WriteLine( "PaletteSetting---" );
			// Null fields are left out, so on loading they keep whatever a new PalletInfo holds.
			// Pallet_Load does not check the PaletteSetting--- line and reads from wherever the
			// reader stands.
			if ( run.PalletName != null ) {
				sw.WriteLine( "PaletteName" );
				sw.WriteLine( run.PalletName );
			}
			if ( run.AddCode != null ) {
				sw.WriteLine( "OptionCode" );
				sw.WriteLine( run.AddCode );
			}
			if ( run.Pattern!=null ) {
				sw.WriteLine( "Pattern" );
				sw.WriteLine( run.Pattern );
			}
			sw.WriteLine( "PaletteSettingEnd---" );
		}
		public static PalletInfo Pallet_Load( StreamReader sr )
		{
			PalletInfo pr = new PalletInfo();

			for ( string st = sr.ReadLine(); st != null; st = sr.ReadLine() ) {
				if ( st == "PaletteName" ) {
					pr.PalletName = sr.ReadLine();
				}
				if ( st == "OptionCode" ) {
					pr.AddCode = sr.ReadLine();
				}
				if ( st == "Pattern" ) {
					pr.Pattern = sr.ReadLine();
				}
				if ( st == "PaletteSettingEnd---" ) {
					break;
				}
			}
			return pr;
		}

		public static void PathWrite( StreamWriter sw, string current, string target )
		{
			string fileName = null;
			string sameFolder = null;
			string no1 = null;

			// Example: current C:\p\a.ln and target C:\p\img\b.psd give the folder C:\p. The loop
			// moves img into the name, giving img\b.psd, and stops when the parent equals C:\p, so
			// Relative and img\b.psd are written.
			string curDirectory = _GetDirectory( current );
			// A target without an extension counts as a folder. If it is exactly the current
			// folder, the single word Here is written.
			if ( _IsDirectory( target ) ) {
				if ( curDirectory == target ) {
					sw.WriteLine( "Here" );
					return;
				}
				fileName = "";
				sameFolder = target;
			}
			else {
				fileName = Path.GetFileName( target );
				sameFolder = Path.GetDirectoryName( target );
			}

			while ( true ) {
				if ( string.IsNullOrEmpty( sameFolder ) ) { break; }

				// Folder names are compared ignoring case. Each pass prepends the last folder name
				// to the relative path. Reaching the root with no match leaves no1 null, and the
				// absolute target is written instead.
				if ( string.Compare( curDirectory, sameFolder, true ) == 0 ) {
					no1 = fileName;
					break;
				}
				string addDS = ( fileName.Length == 0 ) ? "" : Path.DirectorySeparatorChar + fileName;
				fileName = Path.GetFileName( sameFolder ) + addDS;
				sameFolder = Path.GetDirectoryName( sameFolder );
			}
			if ( no1 == null ) {
				sw.WriteLine( target );
			}
			else {
				sw.WriteLine( "Relative" );
				sw.WriteLine( no1 );
			}
		}
		public static string PathRead( StreamReader sr, string current )
		{
			const string Here = "Here";
			const string Relative = "Relative";

			string first = sr.ReadLine();
			// Here returns the folder of current, Relative joins the stored path under that
			// folder, and any other line is taken as an absolute path.
			if ( first == Here ) {
				return _GetDirectory( current );
			}
			else if ( first == Relative ) {
				string readLine = sr.ReadLine();

				bool isD = _IsDirectory( readLine );
				string d = _GetDirectory( current );
				// A stored path that ends in a separator loses it, so "img\" becomes "img", before
				// it is joined as d plus a separator plus the path.
				if ( Path.GetFileName( readLine ).Length == 0 ) {
					readLine = ( readLine.Length == 0 ) ? "" : Path.GetDirectoryName( readLine );
				}
				string dS = ( readLine.Length == 0 ) ? "" : Path.DirectorySeparatorChar + readLine;
				string fullpath = d + dS;
				//保存時のフォルダ構造と ロード元のが違う時は強引に検索
				if ( isD == false && File.Exists( fullpath ) == false ) {
					// When a file path no longer exists under the saved layout, every subfolder of
					// the base folder is searched and the first file with the same name is used.
					// With no match, the joined path is still returned.
					string[] all = Directory.GetFiles( d, "*", SearchOption.AllDirectories );
					string target = Path.GetFileName( readLine );
					foreach ( string al in all ) {
						if ( Path.GetFileName( al ) == target ) {
							return al;
						}
					}
				}
				return fullpath;
			}
			else {
				return first;
			}
		}
		static string _GetDirectory( string current )
		{
			string curDirectory = null;
			if ( _IsDirectory( current ) ) {
				curDirectory = current;
			}
			else {
				curDirectory = Path.GetDirectoryName( current );
			}
			return curDirectory;
		}
		static bool _IsDirectory( string path )
		{
			// Any path without an extension is treated as a folder, so an extensionless file such
			// as README is taken as one too.
			if ( Path.GetExtension( path ).Length == 0 ) return true;
			return false;
		}
	}
}
