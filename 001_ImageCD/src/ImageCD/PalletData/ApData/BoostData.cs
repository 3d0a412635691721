/*
 * Holds three flags set by the constructors or while reading, where the letters c, l and d in a
 * "Type" value each turn one on.
 */
using System;
using System.Linq;
using System.IO;

namespace ImageCD.PalletData.ApData {
	public class BoostData:ApDataPrime {
		public BoostData(){}
		public BoostData( bool c,bool l ) { IsCloud = c; IsLight = l; }
		public BoostData( bool c,bool l,bool d ) { IsCloud = c; IsLight = l; IsDual = d; }
		public bool IsCloud { get; private set; }
		public bool IsLight { get; private set; }
		public bool IsDual { get; private set; }

		protected override void EachRead( string st,TextReader sr ) {
			DalnoBex.MyMatchA.WordEqualAction( st,"Type",( String code ) => {
				// Flags are only set here, never cleared.
				if ( code.Contains( "c" ) == true ) { IsCloud = true; }
				if ( code.Contains( "l" ) == true ) { IsLight = true; }
				if ( code.Contains( "d" ) == true ) { IsDual = true; }
			} );
		}

	}//Class
}
