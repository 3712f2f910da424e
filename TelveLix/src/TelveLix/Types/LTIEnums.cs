namespace TelveLix.Types
{
    /// <summary>Sample data types; the values are the engine's.</summary>
    public enum LTIDataType { Unspecified = 0, UInt8, SInt8, UInt16, SInt16, UInt32, SInt32, Float32, Float64 }

    /// <summary>Colour spaces; the values are the engine's.</summary>
    public enum LTIColorSpace { unknownColorSpace = 0, Grayscale, RGB, YIQ, RGBK, CMYK, YIQK, Multispectral }

    /// <summary>The colour of one sample of a pixel.</summary>
    public enum LTIColor { Unknown }

    /// <summary>Mouse buttons and modifier keys held during a mouse or key event.</summary>
    public enum LTIMouseKey { }

    /// <summary>What a click in the viewer does.</summary>
    public enum LTIViewerAction { Pan, ZoomIn2, ZoomOut2, CenterAndZoomRect }
}
