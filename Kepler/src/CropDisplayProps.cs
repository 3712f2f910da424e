/*
 * Holds optional drawing settings for a crop outline: a line colour, a highlight colour and a line
 * width, each with a bHas flag beside it. Values are plain integers, and getColor and
 * getHighLightColor turn the RGB triples into System.Drawing colours. The static Assign, Equals
 * and NotEquals methods copy or compare field by field and handle null explicitly. ResetContent
 * defines the empty state the constructor starts from. ReleaseResources is empty, so disposing
 * releases nothing.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Kepler
{
    public class CropDisplayProps : IDisposable
    {
        /// <summary>
        /// Flags and values are independent: a false flag does not zero its values, and Equals
        /// still compares those values.
        /// </summary>
        public bool bHasLineColor;

        public bool bHasHighlightColor;

        public bool bHasLineWidth;

        /// <summary>
        /// Channel values are stored without checks. Color.FromArgb in getColor throws
        /// ArgumentException if any channel is outside 0..255, and the same holds for the highlight
        /// channels.
        /// </summary>
        public int iRed;

        public int iGreen;

        public int iBlue;

        public int iHLRed;

        public int iHLGreen;

        public int iHLBlue;

        public int iLineWidth;

        // ***********************************************************************
        public CropDisplayProps()
        {
            // Starts from the all-false, all-zero state, so a new object equals any other new or
            // reset one.
            ResetContent();
        }

        // ***********************************************************************
        private void ReleaseResources()
        {
        }

        // ***********************************************************************
        public static void Assign(CropDisplayProps p1, CropDisplayProps p2)
        {
            // A null target is ignored. A null source resets the target, so Assign(p, null)
            // behaves like p.ResetContent().
            if (p1 != null)
            {
                if (p2 == null)
                {
                    p1.ResetContent();
                    return;
                }
                p1.bHasLineColor = p2.bHasLineColor;
                p1.bHasHighlightColor = p2.bHasHighlightColor;
                p1.bHasLineWidth = p2.bHasLineWidth;
                p1.iRed = p2.iRed;
                p1.iGreen = p2.iGreen;
                p1.iBlue = p2.iBlue;
                p1.iHLRed = p2.iHLRed;
                p1.iHLGreen = p2.iHLGreen;
                p1.iHLBlue = p2.iHLBlue;
                p1.iLineWidth = p2.iLineWidth;
            }
        }

        // ***********************************************************************
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool Equals(CropDisplayProps p1, CropDisplayProps p2)
        {
            // Two nulls are equal, and null against an instance is not. Otherwise every flag and
            // every value must match.
            if (p1 == null)
            {
                return p2 == null;
            }
            if (p2 == null)
            {
                return false;
            }
            if (p1.bHasLineColor == p2.bHasLineColor && p1.bHasHighlightColor == p2.bHasHighlightColor && p1.bHasLineWidth == p2.bHasLineWidth && p1.iRed == p2.iRed && p1.iGreen == p2.iGreen && p1.iBlue == p2.iBlue && p1.iHLRed == p2.iHLRed && p1.iHLGreen == p2.iHLGreen && p1.iHLBlue == p2.iHLBlue && p1.iLineWidth == p2.iLineWidth)
            {
                return true;
            }
            return false;
        }

        // ***********************************************************************
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool NotEquals(CropDisplayProps p1, CropDisplayProps p2)
        {
            return !CropDisplayProps.Equals(p1, p2);
        }

        // ***********************************************************************
        public void ResetContent()
        {
            this.bHasLineColor = false;
            this.bHasHighlightColor = false;
            this.bHasLineWidth = false;
            this.iRed = 0;
            this.iGreen = 0;
            this.iBlue = 0;
            this.iHLRed = 0;
            this.iHLGreen = 0;
            this.iHLBlue = 0;
            this.iLineWidth = 0;
        }

        // ***********************************************************************
        public Color getColor()
        {
            // The three-argument FromArgb sets alpha to 255. For example, iRed=255, iGreen=128,
            // iBlue=0 gives an opaque orange.
            return Color.FromArgb(this.iRed, this.iGreen, this.iBlue);
        }

        // ***********************************************************************
        public Color getHighLightColor()
        {
            return Color.FromArgb(this.iHLRed, this.iHLGreen, this.iHLBlue);
        }

        // ***********************************************************************
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.ReleaseResources();
            }
        }

        // ***********************************************************************
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
