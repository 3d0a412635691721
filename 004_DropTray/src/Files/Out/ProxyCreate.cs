/*
 * Writes a PSD proxy for a JointRaw. The user picks a path, the raw's tree is read into a
 * ReadBlock, and BankCreate turns that tree into nested IceBanks. The file is written at the
 * project's ViewSize, after which the raw's source records the proxy path and the view is
 * refreshed.
 */
using System.Drawing;
using System.Collections.Generic;

using ImageConvert;
using ImageConvert.BankLoad;
using DropTray.Datas;
using DropTray.Raws.Joint;
using DropTray.Raws;
using IceDatas;

using PsdConvert;
using DropTray.Images;
using DropTray.OnView;
using ImageCD;

namespace DropTray.Files.Out
{
	internal static class ProxyCreate
	{
		public static void Start( RawBar rw )
		{
			SourceData source = rw.ThisSource;
			if ( source == null ) return;
			if ( !(rw is JointRaw) ) return;

			string path = ImageOut.DialogSavePsdPath();
			if ( path == null ) return;

			ReadBlock block = CreateReadBlock.LetsGo( rw, true, true );
			IceBank bank = BankCreate(block);
			Size size = IceForm.MyProj.ViewSize;
			PsdFileCreateD.FileWrite( bank, new PsdHeader( size ), path );
			source.ProxyPath = path;
			IceForm.ReFree( ViewReflect.Freeze );
			IceForm.IcePartsRefresh();
		}
		static IceBank BankCreate( ReadBlock block )
		{
			IceBank bank = new IceBank();
			// Each child adds exactly one bank entry, which keeps the layer order equal to the
			// block order. CubePrime children become one image, other raws become nested banks by
			// recursion, and children with no RawBar mirror get a ZeroSizeData placeholder.
			for ( int i = 0; i < block.InDatas.Count; i++ ) {
				ReadBlock child = block.InDatas[i];
				RawBar m = child.Mirror as RawBar;
				if ( m != null ) {
					if ( m is CubePrime ) {
						IceImage img = GetOneView( m );
						bank.Datas.Add( img );
					}
					else {
						IceBank bk = BankCreate( child );
						bank.Datas.Add( bk );
					}
				}
				else {
					IceImage img = new ZeroSizeData();
					bank.Datas.Add( img );
				}
			}
			return bank;
		}
		static IceImage GetOneView( RawBar m )
		{
			List<IceData> list = new List<IceData>();
			// Only the first IceView collected at offset 0,0 is used; if none appears, the layer
			// is left empty.
			CollectMode collect = new CollectMode( true );
			m.DataCollect( 0, 0, list, null, collect );
			foreach ( IceData dat in list ) {
				IceView iv = dat as IceView;
				if ( iv != null ) {
					return ZoomErase( iv );
				}
			}
			return new ZeroSizeData();
		}
		static IceByte ZoomErase( IceImage data )
		{
			Point po = data.Point;
			float mr = data.Pos.PrimeZoom;
			Bitmap bmp = data.Img;
			// An image held at PrimeZoom 0.5 is passed to ZoomChange with 0.5; at 1 the bitmap is
			// kept and only paired with its point.
			if ( mr != 1f ) {
				bmp = BitmapConvert.ZoomChange( bmp, mr );
			}
			return new IceByte( bmp, po );
		}

	}
}
