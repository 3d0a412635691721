/*
 * Creates blank images at the project's size and writes them out as PNG or as a new PSD, and wraps
 * the open and save dialogs these exports use. OutBlank_Image draws the blank frame and the center
 * line at the project's full size. BlankOut saves that image as PNG. NewPsdCreate wraps it in an
 * IceBank, writes a PSD, and can then point a RawBar at the new file and refresh the view.
 * DialogChangePath moves an existing file to a path the user picks.
 */
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using ImageCD;
using ImageConvert;
using IceDatas;

using DropTray.Datas;
using DropTray.OnView;
using DropTray.Raws;

namespace DropTray.Files.Out
{
	internal static class ImageOut
	{
		internal static void BlankOut()
		{
			// The using disposes the bitmap whether or not the user picks a path; cancelling the
			// dialog gives null and nothing is saved.
			using ( Bitmap bmp = OutBlank_Image() ) {
				if ( bmp == null ) { MessageBox.Show( "画像作成失敗" ); return; }
				string path = DialogSavePath( "pngファイル|*.png", "blank" );
				if ( path != null ) {
					bmp.Save( path );
				}
			}
		}
		internal static string DialogOpenPath()
		{
			OpenFileDialog ofd = new OpenFileDialog();
			ofd.InitialDirectory = ProjectPath.SaveDefaultFolder;
			if ( ofd.ShowDialog() == DialogResult.OK ) {
				return ofd.FileName;
			}
			return null;
		}
		internal static string DialogSavePsdPath()
		{
			return DialogSavePath( null, null );
		}
		internal static string DialogSavePath( string exTxt, string name )
		{
			if ( exTxt == null ) exTxt = "psdファイル|*.psd";
			// A null name gets a default from DalnoBex.MyRandom.Get( 8 ), and a null filter falls
			// back to PSD, which is all DialogSavePsdPath relies on.
			if ( name == null ) name = DalnoBex.MyRandom.Get( 8 );
			SaveFileDialog savefd = new SaveFileDialog();
			savefd.Filter = exTxt;
			savefd.FileName = name;
			savefd.InitialDirectory = ProjectPath.SaveDefaultFolder;
			if ( savefd.ShowDialog() == DialogResult.OK ) {
				return savefd.FileName;
			}
			else {
				return null;
			}
		}
		internal static string DialogChangePath( string prime )
		{
			if ( prime == null ) return null;
			if ( !File.Exists( prime ) ) return null;
			SaveFileDialog savefd = new SaveFileDialog();
			savefd.InitialDirectory = Path.GetDirectoryName( prime );
			savefd.FileName = Path.GetFileNameWithoutExtension( prime );
			savefd.DefaultExt = Path.GetExtension( prime );
			if ( savefd.ShowDialog() == DialogResult.OK ) {
				string path = savefd.FileName;
				// The source is checked again after the dialog closes. A different file already at
				// the chosen path is deleted so File.Move can succeed. The full-path comparison
				// ignores case, so choosing the source itself, even typed as "A.PSD" for "a.psd",
				// never deletes it.
				if ( File.Exists( prime ) ) {
					if ( File.Exists( path ) && !string.Equals( Path.GetFullPath( path ), Path.GetFullPath( prime ), System.StringComparison.OrdinalIgnoreCase ) ) File.Delete( path );
					File.Move( prime, path );
				}
				return path;
			}
			else {
				return null;
			}
		}

		#region PSD の書き出し

		static Bitmap OutBlank_Image( float zoom = 1f )
		{
			ViewParams pro = IceForm.MyProj;
			int w = pro.FullWidth;
			int h = pro.FullHeight;
			Bitmap output = new Bitmap( w, h );
			using ( Graphics newGrp = Graphics.FromImage( output ) ) {
				float x = output.Width / 2f;
				float y = output.Height / 2f;
				BlankDraw.OnBlank( newGrp, 0f, 0f, w, h, pro.W, pro.H, 255 );
				BlankDraw.CenterLine( newGrp, x, y, w, h, 0 );
			}
			// zoom is applied as its inverse: zoom 2 passes 0.5 to BitmapConvert.ZoomChange and
			// zoom 0.5 passes 2; at 1 the full-size bitmap is returned untouched.
			if ( zoom != 1f ) {
				output = BitmapConvert.ZoomChange( output, 1f / zoom );
			}
			return output;
		}

		internal static void NewPsdCreate( float zoom, RawBar rw )
		{
			Bitmap bmp = OutBlank_Image( zoom );
			if ( bmp == null ) {
				MessageBox.Show( "Size Error" );
				return;
			}
			IceByte dat = new IceByte( bmp, Point.Empty );

			string path = ImageOut.DialogSavePsdPath();
			if ( path == null ) return;
			IceBank bank = new IceBank();
			// The bank holds a ZeroSizeData entry first and the blank image second; the PSD header
			// takes its size from the bitmap after zooming.
			bank.Datas.Add( new ZeroSizeData() );
			bank.Datas.Add( dat );
			Size s = new Size( bmp.Width, bmp.Height );
			PsdConvert.PsdHeader header = new PsdConvert.PsdHeader( s );
			PsdFileCreateD.FileWrite( bank, header, path );
			// When a RawBar is given, its SourcePath is pointed at the new PSD and the view is
			// rebuilt so that it shows the file.
			if ( rw != null ) {
				rw.SourcePath = path;
				IceForm.ReFree( ViewReflect.Freeze );
				IceForm.IcePartsRefresh();
			}
		}

		#endregion
	}
}
