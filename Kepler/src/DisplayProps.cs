/*
 * Records a display colour space and four band numbers, one each for red, green, blue and gray.
 * The fields are read and written through Get/Set pairs, which store values without checks. The
 * static Assign, Equals and NotEquals methods work field by field with explicit null handling. The
 * constructor and ResetContent produce the same empty state: ColorSpaceENUM.None and zero bands.
 * ConvertBandToSample maps a band number to a ushort one lower. ReleaseResources is empty, so
 * disposing releases nothing.
 */
using System;
using System.Runtime.InteropServices;

namespace Kepler
{
    public class DisplayProps : IDisposable
    {
        /// <summary>
        /// None with every band at 0 is the reset state. Nothing here ties the band fields to the
        /// chosen colour space.
        /// </summary>
        private ColorSpaceENUM m_displayCS;

        /// <summary>
        /// Band numbers are stored as given. ConvertBandToSample treats them as one-based, so band
        /// 1 becomes sample 0.
        /// </summary>
        private int m_redBand;

        private int m_greenBand;

        private int m_blueBand;

        private int m_grayBand;

        // ***********************************************************************
        public ColorSpaceENUM GetDisplayCS()
        {
            return this.m_displayCS;
        }

        // ***********************************************************************
        public int GetRedBand()
        {
            return this.m_redBand;
        }

        // ***********************************************************************
        public int GetGreenBand()
        {
            return this.m_greenBand;
        }

        // ***********************************************************************
        public int GetBlueBand()
        {
            return this.m_blueBand;
        }

        // ***********************************************************************
        public int GetGrayBand()
        {
            return this.m_grayBand;
        }

        // ***********************************************************************
        public void SetDisplayCS(ColorSpaceENUM cs)
        {
            // Any enum value is accepted, and Equals compares it directly along with the bands.
            this.m_displayCS = cs;
        }

        // ***********************************************************************
        public void SetRedBand(int band)
        {
            this.m_redBand = band;
        }

        // ***********************************************************************
        public void SetGreenBand(int band)
        {
            this.m_greenBand = band;
        }

        // ***********************************************************************
        public void SetBlueBand(int band)
        {
            this.m_blueBand = band;
        }

        // ***********************************************************************
        public void SetGrayBand(int band)
        {
            this.m_grayBand = band;
        }

        // ***********************************************************************
        public DisplayProps()
        {
            // This mirrors ResetContent. The two must stay in step, or a new object would differ
            // from a reset one under Equals.
            this.m_displayCS = ColorSpaceENUM.None;
            this.m_redBand = 0;
            this.m_greenBand = 0;
            this.m_blueBand = 0;
            this.m_grayBand = 0;
        }

        // ***********************************************************************
        private void ReleaseResources()
        {
        }

        // ***********************************************************************
        public static void Assign(DisplayProps p1, DisplayProps p2)
        {
            // Unlike CropDisplayProps.Assign, a null source leaves the target unchanged instead of
            // resetting it. A null target is ignored as well.
            if (p1 != null && p2 != null)
            {
                p1.m_displayCS = p2.m_displayCS;
                p1.m_redBand = p2.m_redBand;
                p1.m_greenBand = p2.m_greenBand;
                p1.m_blueBand = p2.m_blueBand;
                p1.m_grayBand = p2.m_grayBand;
            }
        }

        // ***********************************************************************
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool Equals(DisplayProps p1, DisplayProps p2)
        {
            // Null equals only null. Otherwise all five fields must match, colour space included.
            if (p1 == null)
            {
                return p2 == null;
            }
            if (p2 == null)
            {
                return false;
            }
            return p1.m_displayCS == p2.m_displayCS && p1.m_redBand == p2.m_redBand && p1.m_greenBand == p2.m_greenBand && p1.m_blueBand == p2.m_blueBand && p1.m_grayBand == p2.m_grayBand;
        }

        // ***********************************************************************
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool NotEquals(DisplayProps p1, DisplayProps p2)
        {
            return !DisplayProps.Equals(p1, p2);
        }

        // ***********************************************************************
        public void ResetContent()
        {
            this.m_displayCS = ColorSpaceENUM.None;
            this.m_redBand = 0;
            this.m_greenBand = 0;
            this.m_blueBand = 0;
            this.m_grayBand = 0;
        }

        // ***********************************************************************
        private static ushort ConvertBandToSample(int iBand)
        {
            // Subtracts one, then narrows to ushort, wrapping around in the default unchecked
            // context. Band 3 gives 2, band 0 gives 65535, and band 65537 gives 0.
            ushort text = (ushort)(iBand - 1);
            return text;
        }

        // ***********************************************************************
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Only the disposing path does anything, and ReleaseResources is empty, so the band
            // settings stay readable after Dispose.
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
