/*
 * Holds base and pattern colors, their alpha percentages and an image name; Default and ToOld fill
 * the same preset values, ToOld also turning on RgbUse, and reading overwrites any field whose key
 * comes with a usable value.
 */
using System;
using System.Drawing;
using System.IO;
using DalnoBex;

namespace ImageCD.PalletData.ApData {
	public class CheekData:ApDataPrime {
		public string ImageHead { get; set; }

		public Color BaseColor { get; set; } = Color.Red;
		public Color PtnColor { get; set; } = Color.Red;
		public Boolean RgbUse { get; set; }
		public byte BaseAlphaPer { get; set; }
		public byte PtnAlphaPer { get; set; }

		/// <summary>
		/// Unlike the constructor, which leaves both colors Red and both percentages 0, this preset
		/// sets every value but keeps RgbUse false.
		/// </summary>
		public static CheekData Default() {
			return new CheekData() {
				BaseAlphaPer=20,
				PtnAlphaPer=30,
				BaseColor=Color.FromArgb( 255,164,148 ),
				PtnColor=Color.FromArgb( 255,000,000 ),
				ImageHead="cheek.png"
			};
		}
		public void ToOld() {
			BaseAlphaPer = 20;
			PtnAlphaPer = 30;
			BaseColor = Color.FromArgb( 255,164,148 );
			PtnColor = Color.FromArgb( 255,000,000 );
			ImageHead="cheek.png";
			RgbUse = true;
		}

		protected override void EachRead( string st,TextReader sr ) {
			DalnoBex.MyMatchA.WordEqualMultiAction( st,
				new string[] { "BasePer","PtrnPer","BaseColor","PtrnColor","Image" },
				( string left,string right ) => {
					if ( left == "BasePer" ) { SetByte( right,true ); }
					if ( left == "PtrnPer" ) { SetByte( right,false ); }
					if ( left == "BaseColor" ) { SetColor( right,true ); }
					if ( left == "PtrnColor" ) { SetColor( right,false ); }
					if ( left == "Image" ) {
						ImageHead = right;
					}
				} );
		}
		private void SetByte( string st,bool isBase ) {
			Byte chang;
			// A value that fails to parse, such as "300" or "abc", leaves the current percentage
			// as it was.
			if ( Byte.TryParse( st,out chang ) ) {
				if ( isBase ) { BaseAlphaPer = chang; } else { PtnAlphaPer = chang; }
			}
		}
		private void SetColor( string st,bool isBase ) {
			Color col = ColorBit.StringToColor( st );
			// A result with zero alpha is discarded, so the current color stays.
			if ( col.A != 0 ) {
				if ( isBase ) { BaseColor = col; } else { PtnColor = col; }
			}
		}
	}
}
