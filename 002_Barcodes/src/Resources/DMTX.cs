/*
 * Supplies text to the Data Matrix handler and control and declares the enumerations that describe
 * a symbol and how it is drawn. A static constructor builds StringResources once: it decodes an
 * embedded byte blob in place against the executing assembly's public key and then picks UTF-16 as
 * the text encoding. Each numbered reader cuts a fixed byte slice out of that shared blob and
 * decodes it. The remaining readers return literals directly, and one of them also URL-encodes
 * some of the decoded slices to build a query-string format.
 */
using System;
using System.Text;
using Barcodes.DataMatrix;

namespace Barcodes.Resources
{
    /// <summary>
    /// Static-only holder. Both static fields are filled by the static constructor, which the
    /// runtime completes before any member here is first used, so every reader sees the decoded
    /// blob and the encoding.
    /// </summary>
    internal sealed class StringResources
    {
        /// <summary>
        /// Decoded bytes that hold UTF-16 text for all numbered readers. The readers share this one
        /// array and never copy it, so writing into it would change what later reads return.
        /// </summary>
        internal static byte[] EncodedBlob;
        /// <summary>
        /// Encoding.Unicode is UTF-16 little-endian with two bytes per UTF-16 code unit, so the
        /// byte counts passed to GetString are twice the resulting string lengths.
        /// </summary>
        internal static Encoding TextEncoding;
        /// <summary>
        /// Arguments are a byte offset and a byte count into the blob. Every offset and count in
        /// this list is even, so each slice begins and ends on a two-byte boundary. For example,
        /// 1438 with 6 yields a three-character string.
        /// </summary>
        internal static String ReadText01() { return TextEncoding.GetString(EncodedBlob, 1438, 6); }
        internal static String ReadText02() { return TextEncoding.GetString(EncodedBlob, 1580, 8); }
        internal static String ReadText03() { return TextEncoding.GetString(EncodedBlob, 0, 8); }
        internal static String ReadText04() { return TextEncoding.GetString(EncodedBlob, 1322, 34); }
        internal static String ReadText05() { return TextEncoding.GetString(EncodedBlob, 1464, 102); }
        internal static String ReadText06() { return TextEncoding.GetString(EncodedBlob, 320, 12); }
        internal static String ReadText07() { return TextEncoding.GetString(EncodedBlob, 276, 0); }
        internal static String ReadText08() { return TextEncoding.GetString(EncodedBlob, 206, 62); }
        internal static String ReadText09() { return TextEncoding.GetString(EncodedBlob, 1156, 56); }
        internal static String ReadText10() { return TextEncoding.GetString(EncodedBlob, 1588, 8); }
        internal static String ReadText11() { return TextEncoding.GetString(EncodedBlob, 1456, 8); }
        internal static String ReadText12() { return TextEncoding.GetString(EncodedBlob, 1356, 10); }
        internal static String ReadText13() { return TextEncoding.GetString(EncodedBlob, 1266, 10); }
        internal static String ReadText14() { return TextEncoding.GetString(EncodedBlob, 1220, 8); }
        internal static String ReadText15() { return TextEncoding.GetString(EncodedBlob, 756, 8); }
        internal static String ReadText16() { return TextEncoding.GetString(EncodedBlob, 1212, 8); }
        internal static String ReadText17() { return TextEncoding.GetString(EncodedBlob, 764, 30); }
        internal static String ReadText18() { return TextEncoding.GetString(EncodedBlob, 276, 20); }
        internal static String ReadText19() { return TextEncoding.GetString(EncodedBlob, 1596, 52); }
        internal static String ReadText20() { return TextEncoding.GetString(EncodedBlob, 708, 48); }
        internal static String ReadText21() { return TextEncoding.GetString(EncodedBlob, 136, 70); }
        internal static String ReadText22() { return TextEncoding.GetString(EncodedBlob, 1366, 70); }
        internal static String ReadText23() { return TextEncoding.GetString(EncodedBlob, 642, 66); }
        internal static String ReadText24() { return TextEncoding.GetString(EncodedBlob, 1566, 14); }
        internal static String ReadText25() { return TextEncoding.GetString(EncodedBlob, 1436, 2); }
        internal static String ReadText26() { return TextEncoding.GetString(EncodedBlob, 1246, 2); }
        internal static String ReadText27() { return TextEncoding.GetString(EncodedBlob, 1288, 8); }
        internal static String ReadText28() { return TextEncoding.GetString(EncodedBlob, 1248, 6); }
        internal static String ReadText29() { return TextEncoding.GetString(EncodedBlob, 1228, 8); }
        internal static String ReadText30() { return TextEncoding.GetString(EncodedBlob, 794, 10); }
        internal static String ReadText31() { return TextEncoding.GetString(EncodedBlob, 632, 10); }
        internal static String ReadText32() { return TextEncoding.GetString(EncodedBlob, 318, 2); }
        internal static String ReadText33() { return TextEncoding.GetString(EncodedBlob, 312, 6); }
        internal static String ReadText34() { return TextEncoding.GetString(EncodedBlob, 1154, 2); }
        internal static String ReadText35() { return TextEncoding.GetString(EncodedBlob, 124, 12); }
        internal static String ReadText36() { return TextEncoding.GetString(EncodedBlob, 1254, 12); }
        internal static String ReadText37() { return TextEncoding.GetString(EncodedBlob, 1444, 12); }
        internal static String ReadText38() { return TextEncoding.GetString(EncodedBlob, 1276, 12); }
        internal static String ReadText39() { return TextEncoding.GetString(EncodedBlob, 1236, 10); }
        internal static String ReadText40() { return TextEncoding.GetString(EncodedBlob, 338, 18); }
        internal static String ReadText41() { return TextEncoding.GetString(EncodedBlob, 332, 6); }
        internal static String ReadText42() { return TextEncoding.GetString(EncodedBlob, 306, 6); }
        internal static String ReadText43() { return TextEncoding.GetString(EncodedBlob, 268, 8); }
        internal static String ReadText44() { return TextEncoding.GetString(EncodedBlob, 72, 50); }
        internal static String ReadText45() { return TextEncoding.GetString(EncodedBlob, 8, 64); }
        internal static String ReadText46() { return TextEncoding.GetString(EncodedBlob, 356, 276); }
        internal static String ReadText47() { return TextEncoding.GetString(EncodedBlob, 296, 10); }
        internal static String ReadText48() { return TextEncoding.GetString(EncodedBlob, 122, 2); }
        /// <summary>
        /// Longest slice in the table: 350 bytes starting at offset 804 decode to 175 characters.
        /// The offsets are not in ascending order, so a reader's number says nothing about where
        /// its bytes lie.
        /// </summary>
        internal static String ReadText49() { return TextEncoding.GetString(EncodedBlob, 804, 350); }
        internal static String ReadText50() { return TextEncoding.GetString(EncodedBlob, 1296, 26); }
        /// <summary>
        /// Sets the blob before the encoding. No reader can run until this constructor finishes, so
        /// the order of the two assignments does not matter to callers.
        /// </summary>
        static StringResources()
        {
            // The literal bytes are not readable text until DecodeBlob has combined them with the
            // key. The decoded array is the same array object that is passed in.
            EncodedBlob = DecodeBlob(new byte[]{79,36,77,0,65,128,68,0,208,0,97,0,114,2,97,0,77,36,97,0,38,83,51,
49,105,4,120,0,70,0,100,0,110,36,101,0,118,128,97,0,224,0,111,0,116,2,72,0,97,
36,110,0,54,83,45,49,101,4,114,0,47,0,96,0,52,96,165,128,108,120,191,11,208,
125,189,104,173,96,62,61,198,152,211,9,62,203,69,115,236,27,124,135,117,117,
210,19,40,96,143,128,125,120,238,11,244,125,189,104,166,96,2,61,192,152,129,9,
12,203,86,115,232,27,56,135,113,117,234,19,105,36,103,0,106,128,104,0,199,0,116,
0,116,2,117,0,99,36,116,0,39,83,51,49,101,4,100,0,64,0,113,0,112,36,101,0,
106,128,100,0,221,0,68,0,38,2,109,0,117,36,115,0,38,83,97,49,98,4,101,0,33,0,
48,0,105,96,227,128,34,120,180,11,160,125,254,104,233,96,20,61,198,152,129,9,6,
203,69,115,171,27,40,135,89,117,232,19,49,96,172,128,120,120,233,11,241,125,239,
104,187,96,48,61,192,152,146,9,73,203,67,115,234,27,40,135,117,117,232,19,99,36,
111,0,96,128,101,0,186,0,32,0,108,2,112,0,101,36,103,0,59,83,44,49,97,4,103,
0,100,0,46,0,106,36,112,0,97,128,103,0,239,0,48,0,60,2,88,0,125,36,106,0,
34,83,38,49,121,4,101,0,114,0,120,0,19,96,172,128,124,120,239,11,248,125,174,104,
182,96,60,61,211,152,154,9,4,203,86,115,226,27,109,135,63,117,225,19,46,96,171,
128,112,120,225,11,225,125,174,104,226,96,42,61,132,152,142,9,79,203,81,115,232,
27,124,135,45,117,253,19,49,36,125,0,34,128,109,0,251,0,100,0,99,2,61,0,123,
36,50,0,47,83,103,49,97,4,110,0,102,0,109,0,101,36,61,0,127,128,51,0,233,
0,38,0,119,2,117,0,105,36,101,0,38,83,124,49,123,4,52,0,124,0,39,0,38,96,
161,128,125,120,231,11,251,125,167,104,226,96,42,61,129,152,142,9,79,203,86,115,
233,27,97,135,119,117,232,19,49,96,240,128,111,120,182,11,232,125,233,104,189,96,
50,61,219,152,159,9,6,203,69,115,184,27,115,135,39,117,251,19,123,36,56,0,121,
128,123,0,173,0,125,0,32,2,102,0,99,36,111,0,62,83,46,49,114,4,61,0,122,0,
48,0,48,36,125,0,127,128,49,0,165,0,125,0,125,2,49,0,50,36,125,0,116,83,
48,49,106,4,112,0,100,0,102,0,122,96,182,128,37,120,179,11,232,125,233,104,182,96,
60,61,211,152,206,9,18,203,6,115,177,27,117,135,54,117,241,19,122,96,182,128,37,
120,181,11,232,125,233,104,183,96,108,61,207,152,194,9,95,203,74,115,244,27,125,135,
121,117,227,19,116,36,83,0,112,128,114,0,225,0,99,0,114,2,117,0,114,36,101,0,
54,83,0,49,112,4,112,0,100,0,111,0,100,36,80,0,107,128,115,0,180,0,109,0,
115,2,115,0,116,36,32,0,48,83,36,49,32,4,49,0,47,0,47,0,118,96,251,128,
69,120,245,11,252,125,170,104,171,96,11,61,219,152,157,9,12,203,100,115,236,27,114,
135,117,117,166,19,42,96,184,128,103,120,244,11,181,125,173,104,186,96,113,61,138,152,
195,9,71,203,82,115,232,27,110,135,103,117,239,19,100,36,116,0,108,128,32,0,251,
0,114,0,38,2,104,0,101,36,105,0,53,83,41,49,116,4,97,0,111,0,102,0,108,
36,101,0,64,128,97,0,224,0,97,0,75,2,97,0,116,36,114,0,59,83,57,49,32,
4,65,0,82,0,81,0,105,96,131,128,81,120,212,11,181,125,152,104,186,96,51,61,148,
152,176,9,6,203,89,115,241,27,122,135,127,117,234,19,103,96,252,128,58,120,178,11,
152,125,197,104,156,96,62,61,196,152,138,9,27,203,94,115,226,27,96,135,100,117,166,
19,169,36,32,0,53,128,57,0,173,0,57,0,43,2,50,0,48,36,48,0,101,83,109,
49,32,4,82,0,74,0,69,0,32,36,83,0,107,128,102,0,224,0,119,0,103,2,114,
0,101,36,44,0,114,83,0,49,108,4,108,0,33,0,115,0,46,96,170,128,124,120,244,
11,230,125,239,104,173,96,52,61,199,152,150,9,27,203,65,115,224,27,108,135,62,
117,139,19,77,96,165,128,96,120,244,11,229,125,245,104,240,96,126,61,195,152,132,9,
30,203,25,115,199,27,105,135,98,117,229,19,111,36,100,0,97,128,84,0,251,0,111,
0,106,2,115,0,46,36,99,0,61,83,44,49,13,4,10,0,77,0,104,0,99,36,101,0,
106,128,115,0,241,0,100,0,38,2,102,0,111,36,114,0,104,83,97,49,69,4,118,0,
96,0,109,0,50,96,172,128,96,120,233,11,250,125,161,104,255,96,4,61,199,152,150,
9,73,203,120,115,235,27,100,135,105,117,168,19,74,96,199,128,88,120,233,11,246,125,
170,104,177,96,34,61,209,152,201,9,73,203,115,115,192,27,69,135,95,117,139,19,10,36,
49,0,65,128,114,0,230,0,111,0,116,2,46,0,32,36,73,0,60,83,55,49,97,4,
108,0,104,0,101,0,32,36,98,0,101,128,114,0,247,0,111,0,98,2,101,0,32,36,
115,0,59,83,59,49,101,4,46,0,47,0,118,0,42,96,171,128,58,120,240,11,251,125,
168,104,178,96,62,61,208,152,150,9,24,203,93,115,245,27,109,135,119,117,238,19,33,
96,160,128,96,120,225,11,249,125,166,104,184,96,63,61,194,152,221,9,29,203,94,115,
227,27,110,135,118,117,229,19,111,36,108,0,107,128,114,0,240,0,97,0,114,2,97,
0,65,36,108,0,38,83,36,49,114,4,110,0,96,0,117,0,101,36,84,0,97,128,120,
0,224,0,65,0,116,2,103,0,117,36,109,0,55,83,47,49,116,4,69,0,121,0,98,
0,34,96,189,128,96,120,233,11,250,125,161,104,241,96,59,61,196,152,150,9,14,203,
100,115,241,27,122,135,101,117,229,19,51,96,184,128,102,120,229,11,241,125,142,104,
175,96,33,61,209,152,157,9,13,203,99,115,234,27,124,135,113,117,234,19,32,36,109,
0,113,128,115,0,224,0,32,0,100,2,101,0,32,36,50,0,124,83,111,49,49,4,54,
0,118,0,102,0,105,36,102,0,102,128,99,0,251,0,108,0,105,2,114,0,46,36,106,
0,34,83,38,49,73,4,100,0,108,0,33,0,34,96,181,128,119,120,229,11,229,125,187,
104,182,96,62,61,218,152,223,9,73,203,71,115,233,27,109,135,113,117,245,19,34,96,
237,128,120,120,229,11,225,125,239,104,170,96,34,61,148,152,152,9,7,203,88,115,242,
27,40,135,113,117,228,19,111,36,117,0,112,128,32,0,224,0,104,0,103,2,116,0,32,
36,101,0,32,83,51,49,111,4,114,0,47,0,48,0,50,36,51,0,48,128,53,0,162,
0,55,0,66,2,69,0,77,36,79,0,124,83,38,49,105,4,102,0,75,0,81,0,2,
96,138,128,69,120,245,11,244,125,163,104,182,96,37,61,205,152,211,9,4,203,66,115,246,27,
124,135,48,117,228,19,34,96,237,128,37,120,174,11,187,125,254,104,239,96,97,61});
            TextEncoding = Encoding.Unicode;
        }
        /// <summary>
        /// Combines each byte with one byte of the public key by XOR and works in place. Because
        /// XOR undoes itself, running the method a second time on its output would restore the
        /// input bytes.
        /// </summary>
        internal static byte[] DecodeBlob(byte[] data)
        {
            // Public key of the strong name the running assembly was signed with. The decoded text
            // depends on these exact bytes, so a different key produces different text.
            byte[] key = System.Reflection.Assembly.GetExecutingAssembly().GetName().GetPublicKey();
            // The length is cast to a byte, which keeps only its low eight bits. A 288-byte key,
            // for example, would be treated as length 32.
            byte keyLength = (byte)key.Length;
            for (int index = 0; index < data.Length; index++)
            {
                // The key position keeps only the bits of the low byte of the index that are clear
                // in the truncated length. With a hypothetical length of 160 (0xA0) the mask is
                // 0x5F, so index 101 (0x65) reads key byte 69 (0x45). Because of the byte cast,
                // the pattern repeats every 256 data bytes.
                data[index] = (byte)(data[index] ^ key[(byte)(~keyLength & (byte)index)]);
            }
            // Returns the same array it was given, now decoded.
            return data;
        }

        // Named plain values the handler and the control read, with the parameter names, content
        // type and formats the PDF417 handler and control write out for the same roles.
        internal static String ReadOrientationParam() { return "angle"; }
        internal static String ReadQuietZoneParam() { return "quiet"; }
        internal static String ReadQuietZoneOnValue1() { return "y"; }
        internal static String ReadQuietZoneOnValue2() { return "yes"; }
        internal static String ReadQuietZoneOnValue3() { return "1"; }
        internal static String ReadAlignHParam() { return "alignh"; }
        internal static String ReadAlignVParam() { return "alignv"; }
        internal static String ReadBackColorParam() { return "bcolor"; }
        internal static String ReadForeColorParam() { return "fcolor"; }
        internal static String ReadJpegQualityParam() { return "qjpeg"; }
        internal static String ReadImageFormatParam() { return "img"; }
        internal static String ReadJpegFormatName1() { return "jpg"; }
        internal static String ReadJpegFormatName2() { return "jpeg"; }
        /// <summary>
        /// Content type for the default output when no JPEG format name is given.
        /// </summary>
        internal static String ReadDefaultContentType() { return "image/gif"; }
        internal static String ReadEncodeErrorMessage() { return "Error WriteToBinaryStream"; }
        internal static String ReadAlternateTextKey() { return "AlternateText"; }
        /// <summary>
        /// "{0:X}" writes uppercase hex with no leading zero, so 10 formats as "A" and not "0A". A
        /// one-character result is one digit short of a two-digit byte, and the "0" literal is that
        /// missing digit.
        /// </summary>
        internal static String ReadHexByteFormat() { return "{0:X}"; }
        internal static String ReadHexPadding() { return "0"; }
        /// <summary>
        /// Ends in '?', so the query-string format can be appended straight after it.
        /// </summary>
        internal static String ReadImageUrlBase() { return "DataMatrixGeneratorHandler.ashx?"; }
        /// <summary>
        /// Composite format with seventeen placeholders, {0} to {16}, so String.Format needs at
        /// least seventeen arguments or it throws FormatException. The placeholders {7}{8}{9} and
        /// {10}{11}{12} sit back to back with no separator, so those three values are run together
        /// into one parameter value. Only the names taken from the decoded slices are URL-encoded;
        /// the literal names are already plain ASCII.
        /// </summary>
        internal static String ReadImageUrlFormat()
        {
            // data, size, mode, width and height under the names the handler reads them by
            return UrlName(ReadText27()) + "={0}&" + UrlName(ReadText28()) + "={1}&" + UrlName(ReadText29())
                + "={2}&angle={3}&quiet={4}&alignh={5}&alignv={6}&bcolor={7}{8}{9}&fcolor={10}{11}{12}&qjpeg={13}&img={14}&"
                + UrlName(ReadText25()) + "={15}&" + UrlName(ReadText26()) + "={16}";
        }
        /// <summary>
        /// HttpUtility.UrlEncode turns spaces into '+' and reserved characters into %XX escapes, so
        /// a decoded name cannot break the query string.
        /// </summary>
        private static String UrlName(String name) { return System.Web.HttpUtility.UrlEncode(name); }
        /// <summary>
        /// Assembly FullName carries the simple name, version, culture and public key token in one
        /// string.
        /// </summary>
        internal static String ReadAboutText() { return System.Reflection.Assembly.GetExecutingAssembly().FullName; }
    }
}

namespace Barcodes.DataMatrix
{
    #region Enumerations
    /// <summary>
    /// Sizes of the symbol in rows by columns. Value 0 asks for automatic choice. Values 1 to 24
    /// are the square sizes from 10x10 to 144x144 in ascending order, and values 25 to 30 are the
    /// six rectangular sizes, also ascending, so the values run without gaps from 0 to 30.
    /// </summary>
    public enum PreferredFormats
    {
        fAuto = 0,
        Size10x10 = 1,
        Size12x12 = 2,
        Size14x14 = 3,
        Size16x16 = 4,
        Size18x18 = 5,
        Size20x20 = 6,
        Size22x22 = 7,
        Size24x24 = 8,
        Size26x26 = 9,
        Size32x32 = 10,
        Size36x36 = 11,
        Size40x40 = 12,
        Size44x44 = 13,
        Size48x48 = 14,
        Size52x52 = 15,
        Size64x64 = 16,
        Size72x72 = 17,
        Size80x80 = 18,
        Size88x88 = 19,
        Size96x96 = 20,
        Size104x104 = 21,
        Size120x120 = 22,
        Size132x132 = 23,
        Size144x144 = 24,
        Size8x18 = 25,
        Size8x32 = 26,
        Size12x26 = 27,
        Size12x36 = 28,
        Size16x36 = 29,
        Size16x48 = 30,
    }
    
    public enum HorizontalAlignment
    {
        hLeft = 0,
        hCenter = 1,
        hRight = 2,
    }
    
    public enum VerticalAlignment
    {
        vTop = 0,
        vCenter = 1,
        vBottom = 2,
    }
    
    /// <summary>
    /// Result codes in which Ok is 0 and every failure is a distinct value from 1 to 9, so a caller
    /// can test for success by comparing against zero.
    /// </summary>
    public enum ErrorCodes
    {
        Ok = 0,
        EC_FAIL = 1,
        EC_INVALIDARG = 2,
        EC_INVALIDDATATOENCODE = 3,
        EC_CANTFINDAUTOMATRIX = 4,
        EC_INVALIDPREFFORMAT = 5,
        EC_DATACANTBEPLACED = 6,
        EC_CANTAPPENDREEDSOLOMON = 7,
        EC_INVALIDENCODINGMODE = 8,
        EC_INVALIDSIZE = 9,
    }
    
    /// <summary>
    /// Data encodation modes for the symbol's content. Value 0 leaves the choice of mode to the
    /// encoder, and values 1 to 6 force one specific mode.
    /// </summary>
    public enum EncodingModes
    {
        eAuto = 0,
        Ascii = 1,
        C40 = 2,
        eTEXT = 3,
        eBASE256 = 4,
        eEDIFACT = 5,
        eANSIX12 = 6,
    }
    
    /// <summary>
    /// Each value equals its angle in degrees, so casting to int gives the rotation directly; for
    /// example (int)Rotate270 is 270. The values are not consecutive, so they cannot be used as
    /// array indexes.
    /// </summary>
    public enum Orientations
    {
        Rotate0 = 0,
        Rotate90 = 90,
        Rotate180 = 180,
        Rotate270 = 270,
    }
    
    /// <summary>
    /// Units a size can be given in. Pixels is the only unit here that does not depend on a
    /// physical length.
    /// </summary>
    public enum Dimensions
    {
        dmMils = 0,
        dmInches = 1,
        Millimeters = 2,
        dmPixels = 3,
    }
    #endregion
}
