/*
 * Defines the data exchanged between the managed API and the native scanner library. Managed
 * settings classes such as DeviceParameters, with four image sides and ten snippets, are mirrored
 * by Native* structs whose field order and widths set their marshalled layout. Copied image data
 * comes back in ImagesStruct and SnippetImagesStruct, which event args carry to listeners.
 * NativeFunctionStrings rewrites decorated export names for 64-bit processes. The enums give every
 * setting a name, and many members are aliases that share one value.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Eldalix.VisionAPI
{
    /// <summary>
    /// Severity of a trace line; BuildLogLineEntry tags each value.
    /// </summary>
    public static class LogDLL
    {
        /// <summary>
        /// Implicit values 0 to 3, not the 0/10/20/40 of the Everest log enums, so casting one of
        /// these into that scheme only gets Info right.
        /// </summary>
        public enum LogEntryType
        {
            Info,
            Warn,
            Error,
            Fatal
        }
    }

    /// <summary>
    /// Maps the decorated entry-point names written in NativeMethods to the names the library
    /// exports for the architecture of this process.
    /// </summary>
    public static class NativeFunctionStrings
    {
        /// <summary>
        /// The names are written in their 32-bit form (@@YG, PA/PB pointers). A 64-bit process
        /// looks up the 64-bit form: @@YA, and PEA/PEB pointers in the argument codes.
        /// </summary>
        public static string ResolveEntryPointForArchitecture(string name)
        {
            // An ordinal search that finds the first "@@YG" only; a name without it is returned
            // unchanged even in a 64-bit process.
            int split = name.IndexOf("@@YG", StringComparison.Ordinal);
            // A 32-bit process (IntPtr.Size 4) keeps the name as written.
            if (IntPtr.Size != 8 || split < 0)
            {
                return name;
            }
            // Only the text after the marker is rewritten, and every "PA" and "PB" in it changes.
            // For example, "?Scan@@YGHPAHPBD@Z" becomes "?Scan@@YAHPEAHPEBD@Z". "PEA" contains no
            // "PB", so the second Replace never touches the output of the first.
            string args = name.Substring(split + 4).Replace("PA", "PEA").Replace("PB", "PEB");
            // The part before the marker, such as "?Scan", is kept as it is, and the
            // calling-convention code "YG" becomes "YA".
            return name.Substring(0, split) + "@@YA" + args;
        }
    }

    /// <summary>
    /// Format None (0) means that side is not captured: SetDataNeededForDocs tests exactly that.
    /// Field order differs from NativeImageProperties, so any conversion must map fields by name.
    /// </summary>
    public class ImageProperties
    {
        public int ColorDepth { get; set; }
        public ImageFormat Format { get; set; }
        public ImagePaging Paging { get; set; }
        public ImageResolution Resolution { get; set; }
        public int Threshold { get; set; }
    }

    /// <summary>
    /// Millimeters is a bool here but a uint in NativeSnippet, and the int positions and sizes
    /// become uint there, so negative values do not survive that conversion unchanged.
    /// </summary>
    public class Snippet
    {
        public SnippetColor Color { get; set; }
        public uint Compression { get; set; }
        public int Height { get; set; }
        public bool Millimeters { get; set; }
        public SnippetOrientation Orientation { get; set; }
        public int Width { get; set; }
        public int Xposition { get; set; }
        public int Yposition { get; set; }
    }

    public class SnippetProperties
    {
        /// <summary>
        /// Defaults to Disabled (0), so a new SnippetProperties adds no snippet need until Enable
        /// is set.
        /// </summary>
        public SnippetEnable Enable { get; set; }
        public bool Front { get; set; }
        /// <summary>
        /// Initialised to a new Snippet, so reading the settings of a fresh instance never gives
        /// null.
        /// </summary>
        public Snippet SnippetPropertySettings { get; set; } = new Snippet();
    }

    /// <summary>
    /// Every nested image and snippet object starts as a new instance, so SetDataNeededForDocs can
    /// read them right after construction. A caller that assigns null to an image side makes that
    /// method throw; a null snippet is skipped.
    /// </summary>
    public class DeviceParameters
    {
        public bool EnableMicr { get; set; }
        public bool SaveMicrSamples { get; set; }
        public bool OneDocMode { get; set; }
        /// <summary>
        /// PrintType here, but a 64-bit bPrintEnable in NativeDeviceParameters.
        /// </summary>
        public PrintType EnablePrint { get; set; }
        public bool Reserved { get; set; }
        /// <summary>
        /// Kept under this spelling, and mirrored by the one-byte cRejectSymbol in the native
        /// struct.
        /// </summary>
        public char RejectSymol { get; set; }
        public FeedingMode FeedMode { get; set; }
        public MicrFont MicrFont { get; set; }
        public MicrSpace MicrSpaces { get; set; }
        public int NReserved { get; set; }
        /// <summary>
        /// Front1, Front2, Rear1, Rear2: the same four sides and order as ImagesStruct and
        /// NativeDeviceParameters.
        /// </summary>
        public ImageProperties ImagePropertiesFront1 { get; set; } = new ImageProperties();
        public ImageProperties ImagePropertiesFront2 { get; set; } = new ImageProperties();
        public ImageProperties ImagePropertiesRear1 { get; set; } = new ImageProperties();
        public ImageProperties ImagePropertiesRear2 { get; set; } = new ImageProperties();
        /// <summary>
        /// Numbered from 0 to 9, while the engine's CheckSnippet engines are numbered from 1 to 10;
        /// SnippetProperties0 pairs with CheckSnippet1Engine.
        /// </summary>
        public SnippetProperties SnippetProperties0 { get; set; } = new SnippetProperties();
        public SnippetProperties SnippetProperties1 { get; set; } = new SnippetProperties();
        public SnippetProperties SnippetProperties2 { get; set; } = new SnippetProperties();
        public SnippetProperties SnippetProperties3 { get; set; } = new SnippetProperties();
        public SnippetProperties SnippetProperties4 { get; set; } = new SnippetProperties();
        public SnippetProperties SnippetProperties5 { get; set; } = new SnippetProperties();
        public SnippetProperties SnippetProperties6 { get; set; } = new SnippetProperties();
        public SnippetProperties SnippetProperties7 { get; set; } = new SnippetProperties();
        public SnippetProperties SnippetProperties8 { get; set; } = new SnippetProperties();
        public SnippetProperties SnippetProperties9 { get; set; } = new SnippetProperties();
    }

    public class VisionXAPIEventArgs : EventArgs
    {
        /// <summary>
        /// int here, while NativeImagesStruct.DocNumber is a long, so a native value outside the
        /// int range cannot be held unchanged.
        /// </summary>
        public int DocNumber { get; set; }
    }

    public class VisionXAPIDeviceEventArgs : EventArgs
    {
        /// <summary>
        /// Both are 64-bit and carry the raw values of a device event; no meaning is assigned to
        /// them in these types.
        /// </summary>
        public long EventParam1 { get; set; }
        public long EventParam2 { get; set; }
    }

    public class VisionXAPISorterExceptionEventArgs : EventArgs
    {
        public DeviceErrorCode ErrorCode { get; set; }
    }

    public class VisionXAPIStandbyEventArgs : EventArgs
    {
        public bool IsInStandby { get; set; }
    }

    public class VisionXAPIMagReadEventArgs : EventArgs
    {
        public MagCardResult ReadResult { get; set; }
    }

    public class VisionXAPIImageReadyEventArgs : EventArgs
    {
        /// <summary>
        /// Holds the ImagesStruct object itself, so every listener receiving the same args sees the
        /// same arrays.
        /// </summary>
        public ImagesStruct Images { get; set; }
    }

    public class VisionXAPISnippetsReadyEventArgs : EventArgs
    {
        public SnippetImagesStruct Images { get; set; }
    }

    /// <summary>
    /// The four images of one document, copied out of the library's buffers.
    /// </summary>
    public class ImagesStruct
    {
        /// <summary>
        /// Setters are private; values enter only through the Set methods, which store the given
        /// array itself, not a copy.
        /// </summary>
        public int DocNumber { get; private set; }
        public byte[] FrontImage1 { get; private set; }
        public byte[] FrontImage2 { get; private set; }
        public byte[] RearImage1 { get; private set; }
        /// <summary>
        /// The four images match the four entries of NativeCompressedImages and the four image
        /// sides of DeviceParameters.
        /// </summary>
        public byte[] RearImage2 { get; private set; }

        public void SetDocNumber(int value) { DocNumber = value; }
        public void SetFrontImage1(byte[] value) { FrontImage1 = value; }
        public void SetFrontImage2(byte[] value) { FrontImage2 = value; }
        public void SetRearImage1(byte[] value) { RearImage1 = value; }
        public void SetRearImage2(byte[] value) { RearImage2 = value; }
    }

    /// <summary>
    /// The ten snippets of one document, copied out of the library's buffers.
    /// </summary>
    public class SnippetImagesStruct
    {
        public int DocNumber { get; private set; }
        /// <summary>
        /// One flag for all ten snippets of the document, set from the native SnippetFront value.
        /// </summary>
        public bool SnippetIsFront { get; private set; }
        public byte[] Snippet0 { get; private set; }
        public byte[] Snippet1 { get; private set; }
        public byte[] Snippet2 { get; private set; }
        public byte[] Snippet3 { get; private set; }
        public byte[] Snippet4 { get; private set; }
        public byte[] Snippet5 { get; private set; }
        public byte[] Snippet6 { get; private set; }
        public byte[] Snippet7 { get; private set; }
        public byte[] Snippet8 { get; private set; }
        /// <summary>
        /// Ten arrays, matching the ten entries of NativeSnippetCompressedImages and
        /// SnippetProperties0 to 9.
        /// </summary>
        public byte[] Snippet9 { get; private set; }

        public void SetDocNumber(int value) { DocNumber = value; }
        public void SetSnippetIsFront(bool value) { SnippetIsFront = value; }
        public void SetSnippet0(byte[] value) { Snippet0 = value; }
        public void SetSnippet1(byte[] value) { Snippet1 = value; }
        public void SetSnippet2(byte[] value) { Snippet2 = value; }
        public void SetSnippet3(byte[] value) { Snippet3 = value; }
        public void SetSnippet4(byte[] value) { Snippet4 = value; }
        public void SetSnippet5(byte[] value) { Snippet5 = value; }
        public void SetSnippet6(byte[] value) { Snippet6 = value; }
        public void SetSnippet7(byte[] value) { Snippet7 = value; }
        public void SetSnippet8(byte[] value) { Snippet8 = value; }
        public void SetSnippet9(byte[] value) { Snippet9 = value; }
    }

    /// <summary>
    /// Min, Max and Default are only stored; nothing here keeps Value inside Min..Max.
    /// </summary>
    public class AParameter
    {
        public int Default { get; set; }
        public string Description { get; set; }
        public int Max { get; set; }
        public int Min { get; set; }
        public string Unit { get; set; }
        public int Value { get; set; }
    }

    public class PrinterCartridgeInfo
    {
        /// <summary>
        /// The public fields can be written directly, while the properties below only read them.
        /// </summary>
        public int cartridgeid;
        public bool inserted;

        public int CartridgeID
        {
            get { return cartridgeid; }
        }

        public bool Inserted
        {
            get { return inserted; }
        }
    }

    public class Devices
    {
        /// <summary>No printer: the value DeviceInformation.PrinterType holds then.</summary>
        public const int VN_NONE = 0;

        /// <summary>
        /// Flags are bool here but uint in NativeDevices; Description has no counterpart in the
        /// native struct.
        /// </summary>
        public string Description { get; set; }
        public FeederLimit FeederLimit { get; set; }
        public bool ImageFront { get; set; }
        public bool ImageFrontClr { get; set; }
        public bool ImageFrontDropOut { get; set; }
        public bool ImageRear { get; set; }
        public bool ImageRearClr { get; set; }
        public bool ImageRearDropOut { get; set; }
        public bool Inkjet { get; set; }
        public bool InkjetGraphic { get; set; }
        public int InkjetLines { get; set; }
        public bool InkjetMultiline { get; set; }
        public DpmValue MaxDpm { get; set; }
        public bool MicrAuto { get; set; }
        public bool MicrCmc7 { get; set; }
        public bool MicrE13b { get; set; }
        public bool OcrAB { get; set; }
        public bool OcrBarcode1D { get; set; }
        public bool OcrBarcode2D { get; set; }
        public bool OcrMicr { get; set; }
        public string SerialNumber { get; set; }
    }

    // The structures below are exchanged with the native library. Every one is laid out
    // sequentially with natural alignment; 64-bit fields are ulong/long, 32-bit fields uint/int.

    [StructLayout(LayoutKind.Sequential)]
    public struct NativeImageProperties
    {
        /// <summary>
        /// Five 32-bit fields, 20 bytes, with enum values carried as plain uints.
        /// </summary>
        public uint Format;
        public uint Paging;
        public uint Resolution;
        public uint ColorDepth;
        public uint Threshold;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct NativeSnippet
    {
        /// <summary>
        /// Eight 32-bit fields, 32 bytes; Millimeters is 0 for false and non-zero for true.
        /// </summary>
        public uint Millimeters;
        public uint Xposition;
        public uint Yposition;
        public uint Width;
        public uint Height;
        public uint Orientation;
        public uint Color;
        public uint Compression;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct NativeSnippetProperties
    {
        /// <summary>
        /// Enable is 64-bit and Front 32-bit, so the snippet block that follows sits after both and
        /// any padding the marshaller adds for alignment.
        /// </summary>
        public ulong Enable;
        public uint Front;
        public NativeSnippet Properties;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct NativeDeviceParameters
    {
        /// <summary>
        /// The flags are 32-bit integers, 0 for false, not one-byte bools.
        /// </summary>
        public uint bMICREnable;
        public uint bMICRSaveSamples;
        public uint bOneDoc;
        /// <summary>
        /// The only 64-bit field among the leading flags. Its width fixes the offsets of everything
        /// after it, including any padding inserted to align it.
        /// </summary>
        public ulong bPrintEnable;
        public uint bReserved;
        /// <summary>
        /// Marshalled as one unsigned byte, not as a 16-bit managed char.
        /// </summary>
        [MarshalAs(UnmanagedType.U1)]
        public char cRejectSymbol;
        public uint nFeedingMode;
        public uint nMICRFont;
        public uint nMICRSpaces;
        public uint nReserved;
        /// <summary>
        /// Four 20-byte image blocks and then ten snippet blocks, in the same order as
        /// DeviceParameters.
        /// </summary>
        public NativeImageProperties ImagePropertiesFront1;
        public NativeImageProperties ImagePropertiesFront2;
        public NativeImageProperties ImagePropertiesRear1;
        public NativeImageProperties ImagePropertiesRear2;
        public NativeSnippetProperties SnippetProperties0;
        public NativeSnippetProperties SnippetProperties1;
        public NativeSnippetProperties SnippetProperties2;
        public NativeSnippetProperties SnippetProperties3;
        public NativeSnippetProperties SnippetProperties4;
        public NativeSnippetProperties SnippetProperties5;
        public NativeSnippetProperties SnippetProperties6;
        public NativeSnippetProperties SnippetProperties7;
        public NativeSnippetProperties SnippetProperties8;
        public NativeSnippetProperties SnippetProperties9;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct NativeDevice
    {
        /// <summary>
        /// Stored inline as a fixed 32-byte ANSI field; ByValTStr counts the terminating null, so
        /// at most 31 characters get through.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string DeviceSerialNumber;
        public int DeviceType;
        public int DeviceID;
        /// <summary>
        /// UnmanagedType.Bool marshals as a 4-byte integer, not one byte.
        /// </summary>
        [MarshalAs(UnmanagedType.Bool)]
        public bool Connected;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct NativeDeviceList
    {
        /// <summary>
        /// The native list always holds eight device slots inline.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public NativeDevice[] devices;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct NativeImagesStruct
    {
        /// <summary>
        /// DocNumber and SnippetFront are fixed 64-bit fields, while Images is pointer-sized, 4 or
        /// 8 bytes depending on the process.
        /// </summary>
        public long DocNumber;
        public IntPtr Images;
        public long SnippetFront;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct NativeCompressedImage
    {
        /// <summary>
        /// Declared long rather than IntPtr, so it stays 8 bytes in a 32-bit process as well.
        /// </summary>
        public long pBuffer;
        /// <summary>
        /// A 32-bit length, so one buffer is limited to int.MaxValue.
        /// </summary>
        public int BufferLen;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct NativeCompressedImages
    {
        /// <summary>
        /// Exactly four entries inline, one per image side.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public NativeCompressedImage[] images;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct NativeSnippetCompressedImages
    {
        /// <summary>
        /// Exactly ten entries inline, one per snippet.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public NativeCompressedImage[] images;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct NativeAParameter
    {
        /// <summary>
        /// The native order is Value, Default, Min, Max, unlike AParameter's property order. The
        /// inline ANSI strings hold at most 63 and 15 characters.
        /// </summary>
        public int Value;
        public int Default;
        public int Min;
        public int Max;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string Description;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string Unit;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct NativeDevices
    {
        /// <summary>
        /// Each capability is a 32-bit integer (InkjetLines signed); the serial number comes last
        /// as a 32-byte inline ANSI string.
        /// </summary>
        public uint FeederLimit;
        public uint ImageFront;
        public uint ImageFrontClr;
        public uint ImageFrontDropOut;
        public uint ImageRear;
        public uint ImageRearClr;
        public uint ImageRearDropOut;
        public uint Inkjet;
        public uint InkjetGraphic;
        public int InkjetLines;
        public uint InkjetMultiline;
        public uint MaxDPM;
        public uint MicrAUTO;
        public uint MicrCMC7;
        public uint MicrE13B;
        public uint OcrAB;
        public uint OcrBarcode1D;
        public uint OcrBarcode2D;
        public uint OcrMicr;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string SerialNumber;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct RECT
    {
        /// <summary>
        /// Four 32-bit ints in left, top, right, bottom order, the layout of the Win32 RECT.
        /// </summary>
        public int _Left;
        public int _Top;
        public int _Right;
        public int _Bottom;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct COLORREF
    {
        /// <summary>
        /// Red in the low byte, then green, then blue, with the top byte zero: the Win32 COLORREF
        /// layout.
        /// </summary>
        public uint ColorDWORD;

        public COLORREF(Color color)
        {
            // Alpha is dropped. For example, R 0x12, G 0x34, B 0x56 gives 0x00563412.
            ColorDWORD = (uint)color.R + (((uint)color.G) << 8) + (((uint)color.B) << 16);
        }

        public Color GetColor()
        {
            // Reverses the packing with masks and shifts; Color.FromArgb with three arguments sets
            // alpha to 255, so 0x00563412 becomes an opaque color with R 0x12, G 0x34 and B 0x56.
            return Color.FromArgb((int)(0x000000FFU & ColorDWORD), (int)(0x0000FF00U & ColorDWORD) >> 8, (int)(0x00FF0000U & ColorDWORD) >> 16);
        }
    }

    /// <summary>
    /// Declared as a class, so it is passed by reference when marshalled. The fields follow the
    /// Win32 LOGFONTA order.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class LOGFONT
    {
        public int lfHeight;
        public int lfWidth;
        public int lfEscapement;
        public int lfOrientation;
        public int lfWeight;
        /// <summary>
        /// Each of these is a single byte, matching LOGFONT's BYTE fields.
        /// </summary>
        public byte lfItalic;
        public byte lfUnderline;
        public byte lfStrikeOut;
        public byte lfCharSet;
        public byte lfOutPrecision;
        public byte lfClipPrecision;
        public byte lfQuality;
        public byte lfPitchAndFamily;
        /// <summary>
        /// A 32-byte ANSI face name, so at most 31 characters.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string lfFaceName;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct VApiFont
    {
        /// <summary>
        /// The enum fields marshal at their underlying int size, 4 bytes each, while italic and
        /// underline are single bytes.
        /// </summary>
        public int height;
        public int width;
        public VApiFontWeight weight;
        public byte italic;
        public byte underline;
        public VApiCharSet characterSet;
        public VApiCharFamily characterFamily;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string lfFaceName;
    }

    /// <summary>
    /// Members without an initializer count up from None = 0 in order, so each gets its position as
    /// value. Values below are aliases of those numbers and are not distinct formats.
    /// </summary>
    [Flags]
    public enum ImageFormat
    {
        None,
        BMPUncompressedColor,
        BMPUncompressedOpenMag,
        BMPUncompressedOpenMagColor,
        BMPUncompressedRA4,
        BMPUncompressedRA4OpenMag,
        BilevelBitmap,
        BilevelPng,
        Bmp,
        BmpColor,
        BmpNative,
        BmpTrueColor,
        ColorJpegEx,
        ColorLetterBitmap,
        Giv,
        GivDropOutBlue,
        GivDropOutBlueTrueColor,
        GivDropOutGreen,
        GivDropOutGreenTrueColor,
        GivDropOutIr,
        GivDropOutRed,
        GivDropOutRedTrueColor,
        GivUv,
        GivUvNegative,
        GrayBitmap,
        GrayExJpeg,
        GrayPng,
        ImageFormat_Blob,
        ImageFormat_DibBinary,
        ImageFormat_DibEncodedBinary,
        ImageFormat_DibEncodedGray,
        ImageFormat_DibGray,
        ImageFormat_DibGrayInverted,
        ImageFormat_IomBlob,
        ImageFormat_JBig2Encoded,
        ImageFormat_JpegBinary,
        ImageFormat_JpegGray,
        ImageFormat_PngBinary,
        ImageFormat_PngGray,
        JPGUncompressedColor,
        JPGUncompressedOpenMag,
        JPGUncompressedOpenMagRA4Mag,
        JPGUncompressedRA4,
        JPGUncompressedRA4OpenMag,
        Jpeg,
        JpegColor,
        JpegTrueColor,
        JpegUv,
        JpegUvNegative,
        LetterColorJpeg,
        LetterColorJpegEx,
        LetterGreyJpeg,
        PNGUncompressedOpenMag,
        PNGUncompressedOpenMagRA4Mag,
        Png,
        PngColor,
        PngTrueColor,
        bitmap,
        bitmapColor,
        bitmapP1,
        bitmapP2,
        headerBM,
        headerBMLE,
        headerDS,
        headerJS,
        jpeg,
        jpegBack,
        jpegColor,
        jpegGray,
        jpegGrey,
        jpegHigh,
        pngColor,
        pngGray,
        pngGrey,
        tiff,
        tiffBack,
        tiffDecimal,
        tiffG3i,
        tiffG3iColor,
        tiffG4i,
        tiffG4iColor,
        tiffGray,
        tiffGrey,
        tiffP1,
        tiffP2,
        tiffSFGG4,
        tiffSFGG4Color,
        // The same formats under the names that other pieces use.
        IF_NONE = None,
        TIF = tiff,
        GrayScale = tiffGray,
        // GIV, with or without drop-out or UV, is a Group 4 TIFF; so is a bitonal image.
        IF_GIV = tiffG4i,
        IF_GIV_DROPOUT_BLUE = tiffG4i,
        IF_GIV_DROPOUT_BLUE_TRUE_COLOR = tiffG4i,
        IF_GIV_DROPOUT_GREEN = tiffG4i,
        IF_GIV_DROPOUT_GREEN_TRUE_COLOR = tiffG4i,
        IF_GIV_DROPOUT_IR = tiffG4i,
        IF_GIV_DROPOUT_RED = tiffG4i,
        IF_GIV_DROPOUT_RED_TRUE_COLOR = tiffG4i,
        IV_GIV_UV = tiffG4i,
        IV_GIV_UV_NEGATIVE = tiffG4i,
        Bitonal = tiffG4i,
        /// <summary>
        /// All JPEG aliases collapse to jpeg, and the PNG and BMP groups below to pngColor and
        /// bitmapColor.
        /// </summary>
        IF_JPEG = jpeg,
        IF_JPEG_COLOR = jpeg,
        IF_JPEG_TRUE_COLOR = jpeg,
        IV_JPEG_UV = jpeg,
        IV_JPEG_UV_NEGATIVE = jpeg,
        JPGUncompressed = jpeg,
        ColorJpeg = jpeg,
        ImageFormat_JpegColor = jpeg,
        IF_PNG = pngColor,
        IF_PNG_COLOR = pngColor,
        IF_PNG_TRUE_COLOR = pngColor,
        PNGUncompressed = pngColor,
        ColorPng = pngColor,
        ImageFormat_PngColor = pngColor,
        IF_BMP = bitmapColor,
        IF_BMP_COLOR = bitmapColor,
        IF_BMP_TRUE_COLOR = bitmapColor,
        IF_NATIVE_BMP = bitmapColor,
        BMPUncompressed = bitmapColor,
        ColorBitmap = bitmapColor,
        ImageFormat_DibColor = bitmapColor,
        // Combined with a format: the image carries its header (franking).
        header = 0x10000
    }

    public enum ImageResolution
    {
        /// <summary>
        /// AUTO is 0 and thus the default resolution.
        /// </summary>
        AUTO,
        Dpi200,
        IR_100,
        IR_200,
        IR_300,
        IR_600
    }

    public enum ImagePaging
    {
        IP_MULTI,
        IP_SINGLE,
        IP_SINGLE_MULTI,
        Multi,
        NormalPaging,
        Simplex,
        Single,
        SingleMulti
    }

    public enum PrintType
    {
        /// <summary>
        /// None is 0, the default value of PrintArea2PrintType to PrintArea4PrintType.
        /// </summary>
        None,
        Dynamic,
        PT_LEADINGINLINE,
        PT_TRAILINGINLINE,
        enable
    }

    public enum AgpPrintQuality
    {
        AGP_PRINTQUALITY_DRAFT_MODE,
        AGP_PRINTQUALITY_HIGH_MODE,
        AGP_PRINTQUALITY_NORMAL_MODE
    }

    public enum FeedingMode
    {
        Auto,
        Continuous,
        FeederDrop,
        FeederHopper,
        Manual,
        Singles,
        Standard,
        inHand
    }

    public enum MicrFont
    {
        AnyMicrFontNonOCR,
        Auto,
        AutoOcr,
        Autodetect,
        CMC7,
        Cmc7,
        Cmc7Ocr,
        E13B,
        E13BOcr,
        UsFont
    }

    public enum MicrSpace
    {
        AcceptAllSpaces,
        AcceptNoSpaces,
        AcceptSingleSpaces,
        All,
        Blank,
        Both,
        Default,
        None,
        One
    }

    public enum SnippetEnable
    {
        /// <summary>
        /// Disabled is 0; SetDataNeededForDocs counts every other value as enabled.
        /// </summary>
        Disabled,
        Enabled,
        EnabledForDecision,
        Disable = Disabled,
        ENABLE = Enabled,
        Enable = Enabled,
        No = Disabled,
        Yes = Enabled,
        /// <summary>
        /// With no initializer, this takes the value after Yes (Enabled = 1), that is 2, the same
        /// value as EnabledForDecision; TrueTrue is 3.
        /// </summary>
        FalseTrue,
        TrueTrue
    }

    public enum SnippetColor
    {
        Bilevel,
        Gray,
        Color,
        // Other names of the same colours.
        BlackWhite = Bilevel,
        MONOCHROME = Bilevel,
        mrBitmap = Bilevel,
        GrayScale = Gray,
        PVECFormatGray = Gray,
        mrJpegBlacknWhite = Gray,
        COLOR = Color,
        PVECFormatColor = Color,
        mrJpegColor = Color
    }

    public enum SnippetOrientation
    {
        Ccw90Rotate,
        Ccw90RotateVerticalMirror,
        Cw90Rotate,
        Cw90RotateVerticalMirror,
        Landscape,
        Normal,
        UpsideDown,
        UpsideDownVerticalMirror,
        VerticalMirror,
        VerticalMirrorEffect,
        YManusToRight,
        YMinusToRightVerticalMirror,
        YPlusToRight,
        YPlusToRightVerticalMirror
    }

    public enum DeviceType
    {
        Agp,
        Agp4,
        Combo,
        Moab,
        RDM_A100,
        RDM_CX5,
        RDM_SABRE,
        RDM_SN200,
        RDM_SN200_Lite,
        X920,
        iDeal
    }

    public enum DeviceState
    {
        OFFLINE,
        ONLINE,
        /// <summary>
        /// Same value as ONLINE (1).
        /// </summary>
        deviceOnline = ONLINE
    }

    public enum DeviceErrorCode
    {
        /// <summary>
        /// Value 0, the default of VisionXAPISorterExceptionEventArgs.ErrorCode.
        /// </summary>
        DEVICE_ERROR_NONE,
        AGP_AUTO_PAPER_ERROR,
        AGP_IMAGE_QUALITY_UNSUPPORTED,
        AGP_IMAGE_SCALING_FORBIDDEN,
        AGP_METADATA_ERROR,
        BAD_GLOBAL_DATA,
        DEVICE_ERROR_BATTERY_LEVEL_LOW,
        DEVICE_ERROR_BLACK_PAGE,
        DEVICE_ERROR_BLANK_PAGE,
        DEVICE_ERROR_BLOCKAGE,
        DEVICE_ERROR_CHECK_INSTALLED,
        DEVICE_ERROR_CHECK_OCR_BAND_DURING_OCR,
        DEVICE_ERROR_CHECK_OCR_BAND_REQUIRED,
        DEVICE_ERROR_COVER_OPEN,
        DEVICE_ERROR_CPU_STACK,
        DEVICE_ERROR_DEVICE_MODEL_DEPENDENT,
        DEVICE_ERROR_DOUBLE,
        DEVICE_ERROR_ENDORSING_FAILED,
        DEVICE_ERROR_FULL,
        DEVICE_ERROR_GENERIC_ERROR,
        DEVICE_ERROR_IGNORE,
        DEVICE_ERROR_IMAGES_EXCEEDED,
        DEVICE_ERROR_INTERNAL_1,
        DEVICE_ERROR_INTERNAL_2,
        DEVICE_ERROR_INTERNAL_3,
        DEVICE_ERROR_IR_PACK_TOO_THICK,
        DEVICE_ERROR_JOB_CONTROL,
        DEVICE_ERROR_JOB_CONTROL_JOB_DELETED,
        DEVICE_ERROR_JOB_CONTROL_NO_JOB_FOUND,
        DEVICE_ERROR_JOB_CONTROL_RECORD_SEQUENCE_CORRUPTED_NEXT,
        DEVICE_ERROR_LEFT_JAM,
        DEVICE_ERROR_LOW_VOLTAGE,
        DEVICE_ERROR_MEMORY_NOT_FOUND,
        DEVICE_ERROR_MODULE_NOT_READY,
        DEVICE_ERROR_NO_LRC_KEY,
        DEVICE_ERROR_NO_RESOURCE,
        DEVICE_ERROR_OCR_GENERIC_ERROR,
        DEVICE_ERROR_OCR_ROI_OUT_OF_RANGE,
        DEVICE_ERROR_OUT_OF_SEQUENCE,
        DEVICE_ERROR_PAPER_MISSMATCH,
        DEVICE_ERROR_RESISTOR_NOT_FOUND,
        DEVICE_ERROR_RETRACTED,
        DEVICE_ERROR_RIGHT_JAM,
        DEVICE_ERROR_SCRATCH_SURFACE,
        DEVICE_ERROR_SKEW_JAM,
        DEVICE_ERROR_SORTER_SPECIFIC,
        DEVICE_ERROR_STAPLE_JAM,
        DEVICE_ERROR_STORAGE_FULL,
        DEVICE_ERROR_UNASSIGNED,
        DEVICE_ERROR_UNEXPECTED_STOP1,
        DVC_BAD_CONFIG,
        DVC_BAD_PROPERTY,
        DVC_CANT_SCAN_PROCESSING,
        DVC_CMC7,
        DVC_DEVICE_NOT_INIT,
        DVC_DOUBLE_DOC,
        DVC_FILE_NOT_FOUND,
        DVC_GENERAL_ERROR,
        DVC_ILLEGAL_CALL,
        DVC_INVALID_DEVICE,
        DVC_LENGTH,
        DVC_LISI2,
        DVC_LISI2_NOT_AVAILABLE,
        DVC_MAGFWD_DISABLED,
        DVC_MAGFWD_UNAVAILABLE,
        DVC_MFD,
        DVC_MICR_NOT_DETECTED,
        DVC_NOT_SORTER_COMMAND,
        DVC_OPERATION_CANCELED,
        DVC_PARAMETER_FAILED,
        DVC_PERIPHERAL_FAILED,
        DVC_PROTECTED_MODE,
        DVC_READER,
        DVC_RESOURCES_NOT_FOUND,
        DVC_SORTER,
        DVC_SORTER_INVALID_FORMAT,
        DVC_SORTER_PARAMETERS_REJECTED,
        DVC_SORTER_PROPERTY,
        DVC_SORTER_STANDARD_CHANGED,
        DVC_TOO_LONG,
        DVC_UNABLE_TO_SCAN,
        DVC_UNITS_NEED_DELIVERY,
        DVC_USING_SIM,
        E13B_ADJUSTMENT_NOT_COMPLETED,
        E13B_NO_FONT_MATCH,
        GENERAL_IO,
        ImageScan,
        MEMORY_ALLOCATION_FAILED,
        PhotoPath,
        Quality,
        SOCKET_DISCONNECTED,
        Sorter
    }

    public enum UsbErrorCode
    {
        /// <summary>
        /// Value 0 and thus the default.
        /// </summary>
        USB_ERROR_NONE,
        BL_CK_IN,
        BUBL_CK_IN,
        BU_CK_IN,
        B_CM_IN,
        DVC_GENERAL_ERROR_USB,
        D_CK_IN,
        INVALID_SCN_ACE_HW,
        I_CM_IN,
        I_TBL_ERR,
        JAM_D_ERR,
        JAM_M_ERR,
        JAM_Y_ERR,
        LISI_UNREAD,
        MP_ERR,
        MYLAR_ERR,
        SCANIO_COM_ERR,
        SCANIO_COM_ERR_READ,
        SCANIO_DET_ERR,
        SORTER_SCANNER_NOT_READY,
        SORTER_SCANNER_READY,
        TL_CK_IN,
        TUTL_CK_IN,
        TU_CK_IN,
        T_CM_IN,
        USB_DWN_ERROR,
        USB_ENCODER_ERROR,
        USB_ERROR_COMMUNICATION_TIMEOUT,
        USB_ERROR_INCOMPLETE_REPLY_RECEIVED,
        USB_ERROR_NO_REPLY_RECEIVED,
        USB_ERROR_PC_ADAPTER_NOT_FOUND,
        USB_ERROR_SEND_MESSAGE_FAILURE,
        USB_ERROR_SEQUENCE_FAILURE,
        USB_ERROR_SORTER_ALREADY_CONNECTED,
        USB_ERROR_SORTER_FOUND_ALREADY_CONNECTED_USB,
        USB_ERROR_SORTER_FOUND_CONNECTION_ERROR,
        USB_ERROR_SORTER_FOUND_INIT_EP_ERROR,
        USB_ERROR_SORTER_FOUND_INVALID_SEND,
        USB_ERROR_SORTER_FOUND_LIB_ABORT_ERROR,
        USB_ERROR_SORTER_FOUND_MALLOC_ERROR,
        USB_ERROR_SORTER_FOUND_READ_ERROR,
        USB_ERROR_SORTER_FOUND_READ_SEND_ERROR,
        USB_ERROR_SORTER_FOUND_THREAD_EXIT,
        USB_ERROR_SORTER_FOUND_TIMEOUT_ERROR,
        USB_ERROR_SORTER_FOUND_TIMEOUT_SEND_ERROR,
        USB_ERROR_SORTER_FOUND_WRITE_ERROR,
        USB_ERROR_SORTER_FOUND_WRITE_SEND_ERROR,
        USB_ERROR_SORTER_NOT_CONNECTED,
        USB_ERROR_TRANSFER_FEED_POCKET_EMPTY,
        USB_ERROR_TRANSFER_STACK_POCKET_FULL,
        USB_ERROR_TRANSPORT_FAILURE,
        USB_ERROR_USB_DEVICE_DEVICE_FAILED,
        USB_ERROR_USB_DEVICE_DEVICE_INVALID_ENDPOINT,
        USB_ERROR_USB_DEVICE_GENERIC_ERROR,
        USB_ERROR_USB_DEVICE_HUNG,
        USB_ERROR_USB_DEVICE_MEM_ALLOC_FAIL,
        USB_ERROR_USB_DEVICE_NOT_SUPPORTED,
        USB_ERROR_USB_DEVICE_NO_DEVICE,
        USB_ERROR_USB_DEVICE_UNKOWN_MESSAGE,
        USB_INCOMPLETE_DATA,
        USB_PIPE_ERROR,
        USB_RESCAN,
        USB_TIMEOUT_ERROR,
        USB_TR_ERROR,
        USB_UP_ERROR
    }

    /// <summary>
    /// With no members, only the value 0 has a name, but any int can still be cast into these
    /// types.
    /// </summary>
    public enum SorterErrorCode
    {

    }

    public enum ApiErrorCode
    {

    }

    public enum VApiErrorCode
    {

    }

    public enum DeviceFeature
    {
        AGP_13_PRESENT,
        Adf,
        Cards,
        CardsImageFrontDpi,
        CardsImageRearDpi,
        Cmc7,
        ConnectedDeviceType,
        DeviceType,
        Dpm,
        E13bN,
        ExternalIdCard,
        ExternalIdCardSerialNumber,
        FeederLimit,
        FeederSd,
        Franking,
        FrankingLength,
        FrontImageDpi,
        HARDWARE_FLAG,
        IQA,
        IdCardSerialNumber,
        ImageFront,
        ImageFrontFastColor,
        ImageFrontFastDropout,
        ImageFrontFastDropoutIr,
        ImageFrontTrueColor,
        ImageFrontUV,
        ImageRear,
        ImageRearFastColor,
        ImageRearFastDropout,
        ImageRearFastDropoutIr,
        ImageRearTrueColor,
        ImageRearUV,
        MagCard,
        MicrAuto,
        OcrAb,
        OcrBarcode1D,
        OcrBarcode1DEngine,
        OcrBarcode2D,
        OcrBarcode2DEngine,
        OcrEngine,
        OcrMicr,
        OcrMicrCmc7Engine,
        OcrMicrE13BEngine,
        OcrMicrEngine,
        OcrPage,
        Pages,
        PagesImageFrontDpi,
        PagesImageRearDpi,
        PhysicalPockets,
        Pockets,
        PrinterBitmap,
        PrinterBitmapHeight,
        PrinterLines,
        PrinterService,
        PrinterType,
        RearImageDpi,
        Reserved1,
        RoHs,
        SerialNumber,
        SmartJet,
        UltraSonicDfd,
        // Other names of the same features.
        ImageFrontDpi = FrontImageDpi,
        ImageRearDpi = RearImageDpi,
        PrinterServiceAvailable = PrinterService,
        SerialNumberIdCard = IdCardSerialNumber
    }

    public enum DeviceEngine
    {

    }

    public enum DocumentType
    {
        CHECK,
        DEPOSIT,
        FullPage,
        FullPage1bit,
        RIGID,
        VXDT_GRAY200_IR500,
        // The same types under the names that other pieces use.
        Check = CHECK,
        Rigid = RIGID
    }

    public enum DocumentProcessingParameter
    {
        CsOutputImageFrontColorDepth,
        CsOutputImageFrontEnable,
        CsOutputImageFrontMicrColorDepth,
        CsOutputImageFrontMicrEnable,
        CsOutputImageFrontMicrPaging,
        CsOutputImageFrontMicrResolution,
        CsOutputImageFrontMicrThreshold,
        CsOutputImageFrontPaging,
        CsOutputImageFrontResolution,
        CsOutputImageFrontThreshold,
        CsOutputImageRearColorDepth,
        CsOutputImageRearEnable,
        CsOutputImageRearMicrColorDepth,
        CsOutputImageRearMicrEnable,
        CsOutputImageRearMicrPaging,
        CsOutputImageRearMicrResolution,
        CsOutputImageRearMicrThreshold,
        CsOutputImageRearPaging,
        CsOutputImageRearResolution,
        CsOutputImageRearThreshold,
        CsOutputSnip1ColorMode,
        CsOutputSnip1Compression,
        CsOutputSnip1Height,
        CsOutputSnip1MmSpec,
        CsOutputSnip1Rotate,
        CsOutputSnip1SideCode,
        CsOutputSnip1Width,
        CsOutputSnip1X,
        CsOutputSnip1Y,
        CsOutputSnipEnable,
        ParamImageIndicator1,
        ParamImageIndicator2,
        ParamImageIndicator3,
        ParamImageIndicator4,
        ParamOCRRead1Status,
        ParamOutputImage1Color,
        ParamOutputImage1Compression,
        ParamOutputImage1Resolution,
        ParamOutputImage1Threshold,
        ParamOutputImage2Color,
        ParamOutputImage2Compression,
        ParamOutputImage2Resolution,
        ParamOutputImage2Threshold,
        ParamOutputImage3Color,
        ParamOutputImage3Compression,
        ParamOutputImage3Resolution,
        ParamOutputImage3Threshold,
        ParamOutputImage4Color,
        ParamOutputImage4Compression,
        ParamOutputImage4Resolution,
        ParamOutputImage4Threshold,
        ParamSnipReadColor1,
        ParamSnipReadCompression1,
        ParamSnipReadHeight1,
        ParamSnipReadOrientation1,
        ParamSnipReadScale1,
        ParamSnipReadSide1,
        ParamSnipReadWidth1,
        ParamSnipReadX1,
        ParamSnipReadY1,
        SETDOC_DETECT_LENGTH,
        SETDOC_DETECT_SENSITIVITY1,
        SETDOC_DETECT_SENSITIVITY2,
        SETDOC_FILM_DETECT_LENGTH,
        SETDOC_FILM_VERIFY_LENGTH,
        SETDOC_SENSOR_SPEED,
        SETDOC_SENSOR_VERIFY_LENGTH,
        SETDOC_THRESHOLD_TO_START,
        SETDOC_THRESHOLD_TO_START_FILM_SPEED
    }

    public enum DocumentProcessingParameterValue
    {
        COLORMODE_BINARY,
        COLORMODE_COLOR,
        COLORMODE_GRAYSCALE,
        DETECT_LENGTH_SETTING2,
        DISABLED,
        ENABLED,
        FILM_DETECT_LENGTH6,
        FILM_VERIFY_LENGTH1,
        FRONT,
        GRAYSCALE_16,
        IDT_THRESHOLD_CHECK1E13B,
        ImageColor,
        ImageNoCompression,
        ImageNot,
        ImageResolution200,
        ImageThreshold5,
        ImageYes,
        MAX_THRESHOLD,
        MAX_THRESHOLD_FOR_START_OF_FILM_SPEED,
        MODERATE_SENSITIVITY,
        NO_SENSITIVITY,
        ORIENTATION_CCW90R,
        ORIENTATION_CCW90RVM,
        ORIENTATION_CW90R,
        ORIENTATION_CW90RVM,
        ORIENTATION_NONE,
        ORIENTATION_UD,
        ORIENTATION_UDVM,
        ORIENTATION_VM,
        OcrImageFormatBinary,
        OcrImageFormatColor,
        OcrImageFormatGray,
        OcrScaleInches,
        OcrScaleMillimeters,
        OcrSideFront,
        OcrSideRear,
        PAGING_OFF,
        REAR,
        RESOLUTION_200,
        SLOW_SENSOR_SPEED,
        SnipRead90RotationCcw,
        SnipRead90RotationCcwVm,
        SnipRead90RotationCw,
        SnipRead90RotationCwVm,
        SnipReadInvert,
        SnipReadInvertVm,
        SnipReadNone,
        SnipReadVm,
        StatusDisabled,
        StatusEnabled,
        UNDEFINED
    }

    public enum EdgeAlignment
    {
        LEAD,
        Leading,
        LeadingEdge,
        Trailing,
        TrailingEdge
    }

    public enum OcrEnumEngine1Font
    {
        /// <summary>
        /// None is 0, the default engine and the value SetDataNeededForDocs tests against. Disable
        /// is a separate non-zero member, so a snippet whose engine is Disable still sets
        /// ocrneeded.
        /// </summary>
        None,
        AutoDetect1D,
        AutoDetect2D,
        BC128_A,
        BC_2DIGIT,
        BC_2DIGIT_DISC,
        BC_AUTO,
        BC_AUTO2D,
        BC_CODABAR,
        BC_CODE_39,
        BC_CODE_93,
        BC_DATABAR,
        BC_DATAMATRIX,
        BC_EAN_13,
        BC_EAN_8,
        BC_PATCH,
        BC_PDF417,
        BC_UCC_EAN_128,
        BC_UPC_A,
        BC_UPC_E,
        BarCode128Font,
        BarCode2of5Font,
        BarCode2of5NIFont,
        BarCode39Font,
        BarCode93Font,
        BarCodeAuto2DFont,
        BarCodeAutoFont,
        BarCodeCODABARFont,
        BarCodeEAN13Font,
        BarCodeEAN8Font,
        BarCodePDF417Font,
        BarCodeUCCEAN128Font,
        BarCodeUPCAFont,
        BarCodeUPCEFont,
        CMC7,
        CMC7OCRFont,
        Cmc7O,
        Codabar,
        Code128,
        Code2Of5,
        Code2Of5NonIntleave,
        Code3Of9,
        Code93,
        Code9814,
        DataBarFont,
        DataMatrix,
        DataMatrixFont,
        Disable,
        Ean3,
        Ean8,
        Eng,
        OCRA,
        OCRA1Font,
        OCRA1FontAlphaNum,
        OCRAALNUM,
        OCRAB,
        OCRAB1Font,
        OCRABFonts,
        OCRAFont,
        OCRAN,
        OCRANFont,
        OCRAalNumFont,
        OCRB,
        OCRB1403,
        OCRB1403Fonts,
        OCRB1FontAlphaNum,
        OCRB1FontE13B,
        OCRBALNUM,
        OCRBFont,
        OCRBFontSet1,
        OCRBUK,
        OCRBUK1Font,
        OCRBalNumFont,
        OCRBukFont,
        OCRE13BO,
        OCRE13BOFont,
        OCRE13BOXOCRBUK,
        OCRE13BOxOCRBUKFonts,
        OcrA,
        OcrAALnum,
        OcrAB,
        OcrAN,
        OcrB,
        OcrB1403,
        OcrBALnum,
        OcrBC128,
        OcrBC2of5,
        OcrBC2of5NI,
        OcrBC39,
        OcrBC93,
        OcrBCAuto,
        OcrBCAuto2D,
        OcrBCCodabar,
        OcrBCEAN13,
        OcrBCEAN8,
        OcrBCPDF417,
        OcrBCUCCEAN128,
        OcrBCUPCA,
        OcrBCUPCE,
        OcrBUK,
        OcrCMC7O,
        OcrDataBar,
        OcrDataMatrix,
        OcrE13BO,
        OcrE13BOxOCRBUK,
        OcrPatch,
        PatchCodes,
        PatchFont,
        Pdf417,
        UccEan128,
        UpcA,
        UpcE
    }

    public enum OcrRejectThreshold
    {
        /// <summary>
        /// The only member, value 0, is the default of every snippet threshold property.
        /// </summary>
        OCR_REJECT_THRESHOLD_MEDIUM
    }

    public enum MultiLinePrintingGroup
    {
        GROUP_NOTSET,
        GROUP_END_ROW,
        GROUP_FOOTER,
        GROUP_MIDDLE_ROW,
        GROUP_TOP_ROW,
        MultiLinePrintingGroup1,
        MultiLinePrintingGroup2,
        MultiLinePrintingGroup3,
        MultiLinePrintingGroup4,
        MultiLinePrintingGroup5
    }

    public enum MultiLinePrintingParameter
    {
        Done,
        Enable,
        Font,
        Image,
        ImagePosition,
        ImgSrcType,
        PARAM_FONT,
        PARAM_IMAGE_OFFSET,
        PARAM_IMG,
        PARAM_MICR_CHAR,
        PARAM_OFFSET,
        PARAM_PRINTER_ENABLE,
        PARAM_PRINT_ON_FRONT,
        PARAM_SOURCE_TYPE,
        PARAM_SPACE_BETWEEN_LINES,
        PARAM_TEXT,
        PrintQuality,
        Text,
        TextPosition,
        TrailingEdge,
        mlpp1_data,
        mlpp1_font,
        mlpp1_img,
        mlpp1_imgoffset,
        mlpp1_invert,
        mlpp1_pos,
        mlpp1_printon,
        mlpp1_scale,
        mlpp1_src,
        mlpp1_universaldistancepost
    }

    public enum VirtualEndorsementArea
    {

    }

    public enum VirtualEndorsementProperty
    {
        ERectangle,
        ETextColor,
        ETextFont
    }

    public enum VirtualEndorsementValue
    {

    }

    public enum IqaImage
    {

    }

    public enum IqaTest
    {
        /// <summary>
        /// Disable is 0, the default.
        /// </summary>
        Disable,
        Enable
    }

    public enum IqaParameter
    {

    }

    public enum IqaValueType
    {

    }

    public enum IqaResult
    {
        /// <summary>
        /// NotTested is 0, so an unset result reads as not tested.
        /// </summary>
        NotTested,
        DefectNotPresent,
        DefectPresent
    }

    public enum CounterType
    {

    }

    public enum DpmValue
    {

    }

    public enum FeederLimit
    {

    }

    public enum AgpLines
    {

    }

    public enum SorterParameter
    {
        SPCM_DOCUMENT_MAXIMUM_LENGTH,
        SPCM_DOCUMENT_MAX_SYMBOLS,
        SPCM_DOCUMENT_MINIMUM_LENGTH,
        SPCM_DOUBLE_FEED_CONFIDENCE_THRESHOLD,
        SPCM_DOUBLE_FEED_DELAY_THRESHOLD,
        SPCM_DOUBLE_FEED_DETECTION,
        SPCM_DOUBLE_FEED_POWER_THRESHOLD,
        SPCM_FULL_POCKET_DETECTION,
        SPCM_HOLE_FILTERING_MAXIMUM_LENGTH,
        SPCM_START_DELAY
    }

    public enum SorterParameterValue
    {
        /// <summary>
        /// Disabled (0) and SORTER_Disabled (2) are different values, as are Enabled (1) and
        /// SORTER_Enabled (3), so code comparing against one name does not match the other.
        /// </summary>
        Disabled,
        Enabled,
        SORTER_Disabled,
        SORTER_Enabled
    }

    public enum ExtendedParameter
    {

    }

    public enum ExtendedParameterValues
    {

    }

    public enum PrintSource
    {
        Image,
        psExternal
    }

    public enum VisionSFeedingMode
    {

    }

    public enum MagCardResult
    {

    }

    public enum VApiCharSet
    {
        /// <summary>
        /// Each of these single-member enums has value 0; used as VApiFont fields, they still take
        /// 4 bytes each.
        /// </summary>
        VAPI_ANSI_CHARSET
    }

    public enum VApiFontWeight
    {
        VAPI_NORMAL_WEIGHT
    }

    public enum VApiCharFamily
    {
        VAPI_FAMILY_NONE
    }

}
