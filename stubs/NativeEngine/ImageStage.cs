// Stand-in for the native engine (not the engine itself): image stages as TelveLix.dll's Pipeline uses them. A reader
// stage holds a System.Drawing image; a drawing filter sits on another stage and burns its text, line and
// rectangle specs into what it reads. Properties (bands, data type, colour space, sizes) are computed from
// the image.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using NativeEngine;

namespace NativeEngine
{
    public class ImageStageState
    {
        /// <summary>The decoded image of a reader stage (null for a filter).</summary>
        public Bitmap Image;
        /// <summary>The stage a filter reads from (null for a reader).</summary>
        public ImageStageState Source;

        public virtual int Width { get { return Source != null ? Source.Width : Image.Width; } }
        public virtual int Height { get { return Source != null ? Source.Height : Image.Height; } }
        public virtual PixelFormat Format { get { return Source != null ? Source.Format : Image.PixelFormat; } }
        public virtual ColorPalette Palette { get { return Source != null ? Source.Palette : Image.Palette; } }

        /// <summary>Gray images have one band, the others are read as RGB (alpha is not kept).</summary>
        public ushort NumBands
        {
            get { return (ushort)(Format == PixelFormat.Format16bppGrayScale || IsGrayPalette() ? 1 : 3); }
        }

        public LTIDataType DataType
        {
            get
            {
                PixelFormat f = Format;
                return f == PixelFormat.Format16bppGrayScale || f == PixelFormat.Format48bppRgb || f == PixelFormat.Format64bppArgb
                    || f == PixelFormat.Format64bppPArgb ? LTIDataType.LTI_DATATYPE_UINT16 : LTIDataType.LTI_DATATYPE_UINT8;
            }
        }

        public LTIColorSpace ColorSpace { get { return NumBands == 1 ? LTIColorSpace.Grayscale : LTIColorSpace.RGB; } }

        /// <summary>Bytes of the whole image, all bands (an alpha band, if the stage had one, counted in).</summary>
        public long NominalSizeWithAlpha { get { return (long)Width * Height * NumBands * (DataType == LTIDataType.LTI_DATATYPE_UINT16 ? 2 : 1); } }

        /// <summary>The stand-in's stages carry no alpha band, so this is the same size.</summary>
        public long NominalSizeWithoutAlpha { get { return NominalSizeWithAlpha; } }

        private bool IsGrayPalette()
        {
            if ((Format & PixelFormat.Indexed) == 0)
                return false;
            foreach (Color c in Palette.Entries)
                if (c.R != c.G || c.G != c.B)
                    return false;
            return true;
        }

        /// <summary>Decodes the whole image through this stage.</summary>
        public virtual Bitmap Read()
        {
            return Source != null ? Source.Read() : new Bitmap(Image);
        }
    }

    public class DrawingFilterState : ImageStageState
    {
        public readonly List<DrawSpecState> Specs = new List<DrawSpecState>();

        public override Bitmap Read()
        {
            Bitmap image = Source.Read();
            using (Graphics g = Graphics.FromImage(image))
            {
                g.SmoothingMode = SmoothingMode.None;
                g.TextRenderingHint = TextRenderingHint.SingleBitPerPixelGridFit;
                foreach (DrawSpecState spec in Specs)
                    spec.Draw(g);
            }
            return image;
        }
    }

    public abstract class DrawSpecState
    {
        public abstract void Draw(Graphics g);
    }

    public class TextSpecState : DrawSpecState
    {
        public string Text;
        public int X, Y;
        public string FontName;
        public float FontSize;

        public override void Draw(Graphics g)
        {
            using (Font font = new Font(FontName, FontSize, GraphicsUnit.Pixel))
                g.DrawString(Text, font, Brushes.Black, X, Y);
        }
    }

    public class LineSpecState : DrawSpecState
    {
        public int X1, Y1, X2, Y2;
        public float Thickness;
        public Color Color;

        public override void Draw(Graphics g)
        {
            using (Pen pen = new Pen(Color, Thickness))
                g.DrawLine(pen, X1, Y1, X2, Y2);
        }
    }

    public class RectangleSpecState : DrawSpecState
    {
        public int X, Y, Width, Height;
        public Color Fill, Border;

        public override void Draw(Graphics g)
        {
            using (Brush brush = new SolidBrush(Fill))
                g.FillRectangle(brush, X, Y, Width, Height);
            using (Pen pen = new Pen(Border))
                g.DrawRectangle(pen, X, Y, Width - 1, Height - 1);
        }
    }
}

namespace TelveLix
{
    public unsafe partial struct LTIImageStage
    {
        /// <summary>A reader stage over a copy of the image.</summary>
        public static LTIImageStage* create(Image image)
        {
            return (LTIImageStage*)NativeHeap.Attach(NativeHeap.Allocate(8), new ImageStageState { Image = new Bitmap(image) });
        }

        /// <summary>A stage with nothing to read yet (filters and readers the engine sets up later).</summary>
        public static LTIImageStage* create()
        {
            return (LTIImageStage*)NativeHeap.Attach(NativeHeap.Allocate(8), new ImageStageState());
        }

        private ImageStageState S { get { fixed (LTIImageStage* p = &this) return NativeHeap.State<ImageStageState>(p); } }
        public uint getWidth() { return (uint)S.Width; }
        public uint getHeight() { return (uint)S.Height; }
        public ushort getNumBands() { return S.NumBands; }
        public LTIDataType getDataType() { return S.DataType; }
        public LTIColorSpace getColorSpace() { return S.ColorSpace; }
        public long getNominalImageSizeWithAlpha() { return S.NominalSizeWithAlpha; }
        public long getNominalImageSizeWithoutAlpha() { return S.NominalSizeWithoutAlpha; }

        /// <summary>Decodes the whole image as this stage delivers it.</summary>
        public Bitmap read() { return S.Read(); }
    }

    public struct LTIDrawSpec { public IntPtr handle; }

    public unsafe struct LTIDrawingFilter
    {
        public IntPtr handle;

        public static LTIDrawingFilter* create()
        {
            return (LTIDrawingFilter*)NativeHeap.Attach(NativeHeap.Allocate(8), new DrawingFilterState());
        }

        public void initialize(LTIImageStage* source)
        {
            fixed (LTIDrawingFilter* p = &this)
                NativeHeap.State<DrawingFilterState>(p).Source = NativeHeap.State<ImageStageState>(source);
        }

        /// <summary>The filter takes the spec over: its drawing is kept, its block freed. A null spec is ignored.</summary>
        public void addSpec(LTIDrawSpec* spec)
        {
            if (spec == null)
                return;
            fixed (LTIDrawingFilter* p = &this)
                NativeHeap.State<DrawingFilterState>(p).Specs.Add(NativeHeap.State<DrawSpecState>(spec));
            NativeHeap.Free(spec);
        }
    }

    public unsafe struct LTITextSpec
    {
        public IntPtr handle;

        /// <summary>Constructs the spec in this block: len ANSI chars of str at (x, y) in the font.</summary>
        public LTITextSpec* Text(sbyte* str, uint len, uint x, uint y, sbyte* fontName, uint fontSize)
        {
            fixed (LTITextSpec* p = &this)
            {
                NativeHeap.Attach(p, new TextSpecState
                {
                    Text = new string(str, 0, (int)len), X = (int)x, Y = (int)y,
                    FontName = new string(fontName), FontSize = fontSize
                });
                return p;
            }
        }

        public void DeletingDestructor(uint size)
        {
            fixed (LTITextSpec* p = &this)
                NativeHeap.Free(p);
        }
    }

    public unsafe struct LTILineSpec
    {
        public IntPtr handle;

        public LTILineSpec* Line(int x1, int y1, int x2, int y2, uint thickness, byte r, byte g, byte b)
        {
            fixed (LTILineSpec* p = &this)
            {
                NativeHeap.Attach(p, new LineSpecState
                {
                    X1 = x1, Y1 = y1, X2 = x2, Y2 = y2, Thickness = thickness, Color = Color.FromArgb(r, g, b)
                });
                return p;
            }
        }

        public void DeletingDestructor(uint size)
        {
            fixed (LTILineSpec* p = &this)
                NativeHeap.Free(p);
        }
    }

    public unsafe struct LTIRectangleSpec
    {
        public IntPtr handle;

        public LTIRectangleSpec* Rectangle(int x, int y, uint w, uint h, byte fillR, byte fillG, byte fillB,
                                           byte borderR, byte borderG, byte borderB)
        {
            fixed (LTIRectangleSpec* p = &this)
            {
                NativeHeap.Attach(p, new RectangleSpecState
                {
                    X = x, Y = y, Width = (int)w, Height = (int)h,
                    Fill = Color.FromArgb(fillR, fillG, fillB), Border = Color.FromArgb(borderR, borderG, borderB)
                });
                return p;
            }
        }

        public void DeletingDestructor(uint size)
        {
            fixed (LTIRectangleSpec* p = &this)
                NativeHeap.Free(p);
        }
    }
}
