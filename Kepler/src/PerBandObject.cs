using System;

namespace Kepler
{
	/// <summary>
	/// Summary description for PerBandObject.
	/// </summary>
	public class   PerBandObject : System.Windows.Forms.ListViewItem
	{
		private float	_fEncodeRatio;
		private int		_iSrcBandIndex;
		private int		_iOutBandIndex;
		private bool	_bUseColorTransform;
		private bool _isQuantized;
		public PerBandObject(int srcBandIndex, 
			float encodeRatio, 
			[System.Runtime.InteropServices.MarshalAs( System.Runtime.InteropServices.UnmanagedType.U1 )] bool useColorTransform,
			[System.Runtime.InteropServices.MarshalAs( System.Runtime.InteropServices.UnmanagedType.U1 )] bool isQuantized)
		{
			_iSrcBandIndex = srcBandIndex;
			_fEncodeRatio = encodeRatio;
			// -1 means no output channel has been assigned yet, so no (R)/(G)/(B) suffix is shown
			// until Deserialize sets one.
			_iOutBandIndex = -1;
			_bUseColorTransform = useColorTransform;
			_isQuantized = isQuantized;

			// Blank out the text of the ListViewItem so it won't be displayed.
			this.Text = "";
			// Subitem 1 holds the ratio text; the setters below rewrite SubItems[1], so this must
			// be the first subitem added after the blank item text.
			this.SubItems.Add( this.GetEncodeRatioString() );
			// The band column shows the source band index one-based, e.g. source band 0 is shown
			// as "1".
			this.SubItems.Add(string.Format("{0}", iSrcBandIndex+1));
		}

		private PerBandObject()
		{
		}

		public string GetEncodeRatioString()
		{
			// Quantized takes precedence over any ratio; otherwise a ratio of zero or below reads
			// as "Lossless", e.g. 20 gives "20:1".
			string ratio;
			
			// QUANTIZE
			if (_isQuantized == true)
			{
				ratio = "Quantized";
			}
				// WAVELET compression
			else if ( fEncodeRatio > 0.0 )
				ratio = string.Format("{0}:1", fEncodeRatio);
			else
				ratio = "Lossless";

			//Color transforms are distinguished based on output channel number
			if ( bUseColorTransform )
			{
				// Only output channels 0 to 2 get a suffix; any other index leaves the ratio text
				// unchanged.
				switch ( iOutBandIndex )
				{
					case 0:
						ratio += " (R)";
						break;
					case 1:
						ratio += " (G)";
						break;
					case 2:
						ratio += " (B)";
						break;
				}
			}

			return ratio;
		}

		public float fEncodeRatio
		{
			get{ return _fEncodeRatio;  }
			// Each setter refreshes the ratio text, because the text depends on the ratio, the
			// output index and the colour transform flag together.
			set{
				_fEncodeRatio = value;
				SubItems[1].Text = GetEncodeRatioString();
			}
		}
		public int iSrcBandIndex { get{ return _iSrcBandIndex; } }

		public int iOutBandIndex 
		{ 
			get{ return _iOutBandIndex; } 
			set {
				_iOutBandIndex = value;
				SubItems[1].Text = GetEncodeRatioString();
			}
		}

		public bool bUseColorTransform 
		{ 
			[return: System.Runtime.InteropServices.MarshalAs( System.Runtime.InteropServices.UnmanagedType.U1 )] 
			get{ return _bUseColorTransform; } 
			[param: System.Runtime.InteropServices.MarshalAs( System.Runtime.InteropServices.UnmanagedType.U1 )] 
			set {
				_bUseColorTransform = value;
				SubItems[1].Text = GetEncodeRatioString();
			}
		}


		//Converts a GXCompressionRatio string, as used in an MrSID filter,
		//into an array of PerBandObjects
		public static void Deserialize(int[] bandMap, string pbCR, 
			[System.Runtime.InteropServices.MarshalAs( System.Runtime.InteropServices.UnmanagedType.U1 )] 
			bool isQuantized, 
			ref PerBandObject[] outArray)
		{
			float   ratio;
			char[]  splitter = {','};
			char[]  splitter2 = {':'};
			char[]  splitter3 = {'@'};
			string[]    store;
			string[]    split3;
			string[]    split2;
			int     sel = 0;
			int     i, j;
			int     outback, outfront;

			// On null or empty input outArray is left untouched, so the caller keeps whatever
			// array it passed in.
			if ( bandMap != null && pbCR != null )
			{
				if(bandMap.Length > 0 && pbCR.Length > 0)
				{

					var pbo = new System.Collections.Generic.List<PerBandObject>();

					// initialize the per band object
					for (i = 0; i < bandMap.Length; i++)
					{
						int currBandMap = bandMap[i];
						pbo.Add(new PerBandObject(currBandMap, -1.0f, false, isQuantized));
					}

					outback = 0;
					// Each comma-separated entry has the form "first@ratio" or "first:last@ratio",
					// with one-based band positions and "L" for lossless; e.g. "1:3@20,4@L" gives
					// positions 0 to 2 ratio 20 and position 3 ratio 0.
					store = pbCR.Split(splitter);
					for (i = 0; i < store.Length; i++)
					{
						split3 = store[i].Split(splitter3);
						string str0 = split3[0];
						// An entry without '@' has no second part, so indexing split3[1] throws.
						string str1 = split3[1];

						split2 = str0.Split(splitter2);

						// Band numbers in the text are one-based and index pbo by position in
						// bandMap, not by source band value.
						outfront = (Convert.ToInt32( split2[0] ) -1);
						if ( split2.Length > 1 )
							sel = (Convert.ToInt32( split2[1] ) -1);
						else
							sel = outfront;

						// Output channel numbers are handed out in the order the entries appear,
						// so the first band named becomes channel 0 (R).
						for (j = outfront; j <= sel; j++)
						{
							if ( String.Compare( str1, "L", true ) == 0 )
								ratio = 0.0f;
							else
								ratio = (float)Convert.ToDouble( str1, System.Globalization.CultureInfo.InvariantCulture );
							// A position outside bandMap throws here; positions never named keep
							// the initial ratio of -1, which displays as "Lossless".
							pbo[j].fEncodeRatio = ratio;
							pbo[j].iOutBandIndex = outback++;
						}
					}

					outArray = pbo.ToArray();
				}
			}
		}

			// Used by GetBandRangeStringList().
		private static int GetEndOfRangeIdx(System.Collections.Generic.List<int> toSearch, int beginIndex)
		{
			var endArrayIndex = beginIndex;

			var currentBand = toSearch[ beginIndex ];

			// Step through the list, setting next with each comparison
			int maxBandIndex = toSearch.Count;
			var nextArrayIndex = beginIndex + 1;
			// Sanity check to prevent exceeding the bounds of the array
			if ( nextArrayIndex < maxBandIndex )
			{
				while ( toSearch[ nextArrayIndex ] == currentBand + 1 )
				{
					endArrayIndex = nextArrayIndex;

					// get the next currentBand
					currentBand = toSearch[ nextArrayIndex ];

					nextArrayIndex++;

					// Sanity check to prevent exceeding the bounds of the array
					if (nextArrayIndex >= maxBandIndex)
					{
						break;
					}
				}
			}

			return endArrayIndex;
		}

		private static System.Collections.Generic.List<string> GetBandRangeStringList(
			System.Collections.Generic.List<int> bandList, float cr )
		{
			// Sorting is required so consecutive band numbers sit next to each other and can be
			// merged into a range.
			bandList.Sort();

			var stringsList = new System.Collections.Generic.List<string>();

			int numBands = bandList.Count;

			string crStr;
			// Walk through our array
			for ( int i=0; i != numBands; ) // note the call to GetEndOfRange(i) in that loop !!
			{
				// Builds one entry per run of consecutive bands, e.g. bands [1,2,3,5] at ratio 20
				// give "1:3@20" and "5@20".
				crStr = "";
				int end = GetEndOfRangeIdx( bandList, i );
				// That is the compressionRatio for this section

				// Treat as lossless by default
				if ( cr == 0.0 )
					crStr = "L";
				else
					crStr += cr.ToString( System.Globalization.CultureInfo.InvariantCulture );

				//We can have a few forms here
				string res;
				//Case of a single band
				if ( end == i )
					res = bandList[i] + "@" + crStr;
				else
					res = bandList[i] + ":" + bandList[end] + "@" + crStr;

				stringsList.Add( res );

				// Jumping past the run guarantees progress, since end is never less than i.
				i = end+1;
			}

			return stringsList;
		}

		//Converts an array of PerBandObjects into a GXCompressionRatio that can be 
		//used in an MrSID filter
		public static void Serialize( PerBandObject[] outArray, ref string _pbCR )
		{
			string pbCR = "";

			if( outArray != null )
			{
				// Ratios are grouped by exact float equality; order of groups follows the
				// dictionary enumeration.
				var crToBands = new System.Collections.Generic.Dictionary< float, System.Collections.Generic.List<int>>();
				for ( int i = 0; i < outArray.Length; i++ )
				{
					var pbo = outArray[i];
					if( !crToBands.ContainsKey( pbo.fEncodeRatio ))
					{
						crToBands[pbo.fEncodeRatio] = new System.Collections.Generic.List<int>();
					}
					// Stored one-based to match the text format.
					crToBands[pbo.fEncodeRatio].Add(i + 1);
				}

				var stringsList = new System.Collections.Generic.List<string>();

				foreach ( var kv in crToBands )
				{
					var tmpbnd = new System.Collections.Generic.List<string>(GetBandRangeStringList( kv.Value, kv.Key));
					stringsList.Add( string.Join(",", tmpbnd.ToArray())) ;
				}

				pbCR = string.Join(",", stringsList.ToArray());
			}

			// A null array yields an empty string rather than leaving the caller's string
			// unchanged.
			_pbCR = pbCR;		
		}


	}
}
