/*
 * Loads and saves the two settings files named by ProjectPath. The path-setting file holds the
 * user project list and the apply paths. Projects_Load routes each section head to UserProjList or
 * ExStarter using the same reader, and Projects_Save deletes the file when both lists are empty.
 * The main setting file is a list of words, some followed by one value line. Setting_Write emits
 * words only for settings turned on or changed, and Setting_Read maps each word it finds onto the
 * matching static setting.
 */
using System;

using System.IO;

namespace DropTray.Files
{
	internal static class SettingSaveLoad
	{
		/// <summary>
		/// Setting_Read matches these mode words as whole lines. The old master word is still
		/// accepted on reading, but only MASTER_WORD is written.
		/// </summary>
		const string MASTER_WORD = "MasterModeY23897e904";
		const string MASTER_WORD_OLD = "MasterModeYttk";
		const string ADVANCE_WORD = "AdvanceModeD310649";

		public static void Projects_Load()
		{
			string path = ProjectPath.PathSettingPath;
			// A missing file leaves the lists as they are.
			if ( File.Exists( path ) )
			using ( FileStream f = new FileStream(path,FileMode.Open,FileAccess.Read,FileShare.ReadWrite) )
			using ( StreamReader sr = new StreamReader( f ) ) {
				string head = sr.ReadLine();
				while ( head != null ) {
					// Each section reader is handed the same reader and consumes its own lines.
					// Any other line is passed to UserProjList.Projects_Read as the head already
					// read.
					if ( head == "<ApplyPaths>" ) {
						ExStarter.Applies_Read( sr );
					}
					else if ( head == "<UserProjects>" ) {
						UserProjList.Projects_Read( sr, null );
					}
					else {
						UserProjList.Projects_Read( sr, head );
					}
					head = sr.ReadLine();
				}
			}
		}
		public static void Projects_Save()
		{
			string[] prjs = UserProjList.GetSaveTexts();
			string[] exApp = ExStarter.GetSaveTexts();
			string path = ProjectPath.PathSettingPath;
			// With nothing to store, the file is removed rather than left empty. Otherwise project
			// lines are written before apply-path lines, each exactly as GetSaveTexts returns it.
			if ( prjs.Length == 0 && exApp.Length == 0 ) {
				if ( File.Exists( path ) ) {
					File.Delete( path );
				}
			}
			else {
				using ( FileStream f = new FileStream( path, FileMode.Create, FileAccess.Write, FileShare.ReadWrite ) )
				using ( StreamWriter sw = new StreamWriter( f ) ) {

					Action<string[]> act = delegate( string[] list )
					{
						foreach ( string st in list ) {
							sw.WriteLine( st );
						}
					};

					act( prjs );
					act( exApp );
				}
			}
		}

		public static void MainSetting_Load()
		{
			string path = ProjectPath.MainSettingPath;
			if ( File.Exists( path ) ) {
				using ( FileStream f = new FileStream( path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite ) )
				using ( StreamReader sr = new StreamReader( f ) ) {
					Setting_Read( sr );
				}
			}
		}
		public static void MainSetting_Save()
		{
			// FileMode.Create rewrites the file from scratch, so any word that Setting_Write does
			// not emit is gone after saving.
			using ( FileStream f = new FileStream( ProjectPath.MainSettingPath, FileMode.Create, FileAccess.Write, FileShare.ReadWrite ) )
			using(StreamWriter sw = new StreamWriter(f)){
				Setting_Write( sw );
			}
		}

		/// <summary>
		/// MainSettingのstreamReaderを読む
		/// </summary>
		static void Setting_Read( StreamReader sr )
		{
			// Every line is tested against every word, and each word only moves its setting to one
			// fixed value, so a setting absent from the file keeps its current value. Words that
			// carry a value read the next line, and a bad value is skipped by the empty catch.
			for ( string head = sr.ReadLine(); head != null; head = sr.ReadLine() ) {
				if ( head == MASTER_WORD || head == MASTER_WORD_OLD ) {
					ImageCD.IceConnect.IsMasterMode = true;
				}
				if ( head == ADVANCE_WORD) {
					ImageCD.IceConnect.AdvanceOn();
				}
				if ( head == "GrayNumbersDraw" ) {
					IceParam.GrayNumbersDraw = true;
				}
				if ( head == "UseB_View" ) {
					IceParam.UseCrossVerB_View = true;
				}
				if ( head == "UseB_Output" ) {
					IceParam.UseCrossVerB_OutPut = true;
				}
				if ( head == "NotPallarel" ) {
					IceParam.NotPallarelCompo = true;
				}
				if ( head == "AutoTraceOn" ) {
					IceParam.AutoTrace = true;
				}
				if ( head == "RenewSelect" ) {
					IceParam.DefaultRenewSelect = true;
				}
				if ( head == "OutPut_IsFrame" ) {
					DropTray.Forms.OutputForm.IsFrame = true;
				}
				if ( head == "OutPut_NotOverCut" ) {
					DropTray.Forms.OutputForm.OverCut = false;
				}
				if ( head == "ReadZoom" ) {
					try {
						IceDatas.IceKeeping.ReadDefault = float.Parse(sr.ReadLine());
					} catch {}
				}
				if ( head == "StepMode" ) {
					// Any StepMode value other than 1 turns frame skipping off, the same as
					// FrameSkipOFF.
					try {
						if ( int.Parse(sr.ReadLine()) != 1 ) {
							IceParam.FrameSkip = false;
						}
					} catch {}
				}
				if ( head == "FrameSkipOFF" ) {
					IceParam.FrameSkip = false;
				}
				if ( head == "CurrentFolder" ) {
					UserProjList.CurrentFolder = sr.ReadLine();
				}
				if ( head == "WindowSizeActive" ) {
					IceParam.WindowSizeSave = true;
				}
				if ( head == "WindowSize---" ) {
					IceForm.MainForm.WindowSizeRead( sr );
				}
				if ( head=="ToolTabSelect" ) {
					try {
						IceForm.ToolTabIndex = int.Parse( sr.ReadLine() );
					} catch { }
				}
			}
		}
		static void Setting_Write( StreamWriter sw )
		{
			// Setting_Read does not depend on the order of words. A ReadZoom of 1 is not written
			// at all.
			if ( IceDatas.IceKeeping.ReadDefault != 1f ) {
				sw.WriteLine( "ReadZoom" );
				sw.WriteLine( IceDatas.IceKeeping.ReadDefault.ToString() );
			}
			if ( IceParam.FrameSkip == false ) {
				sw.WriteLine( "FrameSkipOFF" );
			}
			if ( UserProjList.CurrentFolder != ProjectPath.IceTopFolder ) {
				sw.WriteLine( "CurrentFolder" );
				sw.WriteLine( UserProjList.CurrentFolder );
			}
			if ( DropTray.Forms.OutputForm.IsFrame ) {
				sw.WriteLine( "OutPut_IsFrame" );
			}
			if ( !DropTray.Forms.OutputForm.OverCut ) {
				sw.WriteLine( "OutPut_NotOverCut" );
			}
			if ( IceParam.DefaultRenewSelect ) {
				sw.WriteLine( "RenewSelect" );
			}
			// Master mode wins: when both master and advance mode are on, only the master word is
			// saved.
			if ( IceParam.MasterMode ) {
				sw.WriteLine( MASTER_WORD );
			}
			else if ( IceParam.AdvanceMode ) {
				sw.WriteLine( ADVANCE_WORD );
			}
			if ( IceParam.GrayNumbersDraw ) {
				sw.WriteLine( "GrayNumbersDraw" );
			}
			if ( IceParam.UseCrossVerB_View ) {
				sw.WriteLine( "UseB_View" );
			}
			if ( IceParam.UseCrossVerB_OutPut ) {
				sw.WriteLine( "UseB_Output" );
			}
			if ( IceParam.NotPallarelCompo ) {
				sw.WriteLine( "NotPallarel" );
			}
			if ( IceParam.AutoTrace ) {
				sw.WriteLine( "AutoTraceOn" );
			}
			// WindowSizeWrite writes its lines right after WindowSizeActive in the same stream.
			if ( IceParam.WindowSizeSave ) {
				sw.WriteLine( "WindowSizeActive" );
				IceForm.MainForm.WindowSizeWrite( sw );
			}
			if ( IceForm.ToolTabIndex != 0 ) {
				sw.WriteLine( "ToolTabSelect" );
				sw.WriteLine( IceForm.ToolTabIndex );
			}
		}
	}
}
