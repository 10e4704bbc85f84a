/*
 * Checks PDF417WebControl and PDF417GeneratorHandler by producing symbols through the control's
 * stream, file and Graphics output and through handler requests, then decoding them with ZXing.
 * The tests cover each compaction mode and error correction level, and the size GetPDF417Size
 * reports for given column and row counts. They also cover compact and Macro PDF417, and the error
 * code or exception returned for data or sizes the control refuses. The Stream helper writes a
 * PNG, asserts success and returns the decoded text.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Barcodes.PDF417;
using Xunit;
using ZXing;
using static Barcodes.Tests.Helpers;

namespace Barcodes.Tests
{
    public class Pdf417Tests
    {
        static string Stream(PDF417WebControl control, int width = 400, int height = 200)
        {
            var stream = new MemoryStream();
            Assert.Equal(ErrorCodes.EC_OK, control.WriteToBinaryStream(stream, width, height, ImageFormat.Png));
            return Read(Image(stream.ToArray()), BarcodeFormat.PDF_417);
        }

        [Fact]
        public void HandlerAnswersAnAddressWrittenByHand()
        {
            // Request.Run passes a query string to the handler as if from a browser. data, w and h
            // are enough for a symbol.
            var request = Request.Run(new PDF417GeneratorHandler(), "PDF417GeneratorHandler.ashx?data=Hello%20PDF417&w=400&h=200");
            // The handler answers with a GIF even though the other tests write PNG.
            Assert.Equal("image/gif", request.ContentType);
            Assert.Equal("Hello PDF417", Read(request.Image, BarcodeFormat.PDF_417));
            Assert.False(new PDF417GeneratorHandler().IsReusable);
        }

        [Theory]
        [InlineData(CompactionModes.cmAuto, "Mixed 1234567890123456 text & bytes \u00e9\u00e8 ~{}")]
        [InlineData(CompactionModes.cmText, "Text; with PUNCT: (a) [b] and lower/UPPER 42!")]
        [InlineData(CompactionModes.cmNumeric, "12345678901234567890123456789012345678901234567890123")]
        [InlineData(CompactionModes.cmByte, "bytes\u0001\u00ff")]
        public void EncodesEachCompactionMode(CompactionModes mode, string data)
        {
            var control = new PDF417WebControl { DataToEncode = data, CompactionMode = mode };
            Assert.Equal(data, Stream(control, 600, 300));
        }
    
        [Fact]
        public void ControlAddressDrawsTheControlsSymbol()
        {
            // Level 4, three columns and a 400x300 size all go into the address Src builds.
            var control = new PDF417WebControl { DataToEncode = "A+B&C=D", ErrorCorrectionLevel = ErrorCorrectionLevels.Level4, DataColumns = 3, Width = 400, Height = 300 };
            string src = Src(control);
            // Characters with meaning in a query (+, &, =) are percent-encoded so the handler
            // receives the data unchanged.
            Assert.StartsWith("PDF417GeneratorHandler.ashx?data=A%2bB%26C%3dD&", src);
            Assert.Equal("A+B&C=D", Read(Request.Run(new PDF417GeneratorHandler(), src).Image, BarcodeFormat.PDF_417));
        }

        [Fact]
        public void EncodesEachErrorCorrectionLevel()
        {
            var control = new PDF417WebControl { DataToEncode = "Levels 0 to 8" };
            // Each pass rebuilds the symbol at a new level. The 900x900 image leaves room for the
            // highest level, where the EC codeword count, 2 to the power level+1, reaches 512.
            foreach (ErrorCorrectionLevels level in Enum.GetValues(typeof(ErrorCorrectionLevels)))
            {
                control.ErrorCorrectionLevel = level;
                Assert.Equal("Levels 0 to 8", Stream(control, 900, 900));
            }
        }

        [Fact]
        public void KeepsGivenColumnsAndRows()
        {
            // 1 length descriptor + 8 text codewords + 8 EC codewords (level 2) fit 2 columns x 9 rows.
            var control = new PDF417WebControl { DataToEncode = "Columns and rows", ErrorCorrectionLevel = ErrorCorrectionLevels.Level2, DataColumns = 2, QuietZone = true };
            double width, height;
            Assert.Equal(ErrorCodes.EC_OK, control.GetPDF417Size(1, 100, 100, Dimensions.dmPixels, Dimensions.dmPixels, out width, out height));
            // With 2 data columns a row is start, left indicator, 2 data, right indicator and 17
            // for the stop, plus 1 more module for the stop: 17*6+1. The +4 is the quiet zone on
            // both sides.
            Assert.Equal(17 * 6 + 1 + 4, width);
            // Nine rows, each 3 modules high, plus the quiet zone above and below.
            Assert.Equal(9 * 3 + 4, height);
            Assert.Equal("Columns and rows", Stream(control));
            control.DataRows = 3;
            control.DataColumns = 0;
            // With 3 rows and no column count, 17 codewords need 6 columns, so the row is 17*10+1
            // modules. At 10 mils each that is 0.01 inch per module.
            Assert.Equal(ErrorCodes.EC_OK, control.GetPDF417Size(10, 100, 100, Dimensions.dmMils, Dimensions.dmInches, out width, out height));
            Assert.Equal((17 * 10 + 1 + 4) * 0.01, width, 6);
            Assert.Equal((3 * 3 + 4) * 0.01, height, 6);
            Assert.Equal("Columns and rows", Stream(control, 600, 200));
            // 3 columns x 3 rows hold only 9 codewords, too few for 17.
            control.DataColumns = 3;
            Assert.Equal(ErrorCodes.EC_COLUMNSANDROWS0, control.WriteToBinaryStream(new MemoryStream(), 600, 200, ImageFormat.Png));
            // PDF417 allows at most 30 data columns and 90 rows, so 31 and 91 are refused.
            control.DataColumns = 31;
            Assert.Equal(ErrorCodes.EC_COLUMNSCOUNT, control.WriteToBinaryStream(new MemoryStream(), 600, 200, ImageFormat.Png));
            control.DataColumns = 2;
            control.DataRows = 91;
            Assert.Equal(ErrorCodes.EC_ROWSCOUNT, control.WriteToBinaryStream(new MemoryStream(), 600, 200, ImageFormat.Png));
        }

        [Fact]
        public void DrawsCompactPdf417()
        {
            var control = new PDF417WebControl { DataToEncode = "Compact PDF417", CompactPDF = true, DataColumns = 2, QuietZone = false };
            double width, height;
            Assert.Equal(ErrorCodes.EC_OK, control.GetPDF417Size(1, 100, 100, Dimensions.dmPixels, Dimensions.dmPixels, out width, out height));
            // Compact PDF417 drops the right row indicator and cuts the stop pattern to one
            // module: start, left indicator and 2 data columns give 17*4, plus 1. QuietZone is
            // off, so nothing is added.
            Assert.Equal(17 * 4 + 1, width);
            Assert.Equal("Compact PDF417", Stream(control));
        }

        [Fact]
        public void EncodesTheMacroPdf417ControlBlock()
        {
            // The segment index counts from zero, so index 2 of 3 is the last segment, which the
            // decoder reports through IsLastSegment.
            var control = new PDF417WebControl
            {
                DataToEncode = "Segment data", MacroPDF = true, MacroPDFSegmentIdx = 2, MacroPDFSegmentCount = 3, MacroPDFFileID = "017053",
                MacroPDFFileName = "file.txt", MacroPDFSender = "Sender", MacroPDFAddressee = "Addressee", MacroPDFFileSize = 1234,
                MacroPDFChecksum = 4321, MacroPDFTimeStamp = "1700000000"
            };
            var stream = new MemoryStream();
            Assert.Equal(ErrorCodes.EC_OK, control.WriteToBinaryStream(stream, 600, 400, ImageFormat.Png));
            var reader = new BarcodeReader();
            reader.Options.PossibleFormats = new[] { BarcodeFormat.PDF_417 };
            var result = reader.Decode(Image(stream.ToArray()));
            Assert.Equal("Segment data", result.Text);
            var macro = (ZXing.PDF417.PDF417ResultMetadata)result.ResultMetadata[ResultMetadataType.PDF417_EXTRA_METADATA];
            Assert.Equal(2, macro.SegmentIndex);
            Assert.Equal("017053", macro.FileId);
            Assert.True(macro.IsLastSegment);
            Assert.Equal(3, macro.SegmentCount);
            Assert.Equal("file.txt", macro.FileName);
            Assert.Equal("Sender", macro.Sender);
            Assert.Equal("Addressee", macro.Addressee);
            Assert.Equal(1234, macro.FileSize);
            Assert.Equal(4321, macro.Checksum);
            Assert.Equal(1700000000, macro.Timestamp);
            // Index 3 is past the last segment of a 3-segment file.
            control.MacroPDFSegmentIdx = 3;
            Assert.Equal(ErrorCodes.EC_MACROPDFINVALIDSEGMENTIDXORCOUNT, control.WriteToBinaryStream(stream, 600, 400, ImageFormat.Png));
            control.MacroPDFSegmentIdx = 0;
            // The six-digit ID above decodes unchanged, while this four-digit one is refused.
            control.MacroPDFFileID = "1234";
            Assert.Equal(ErrorCodes.EC_MACROPDFINVALIDFILEID, control.WriteToBinaryStream(stream, 600, 400, ImageFormat.Png));
        }

        [Fact]
        public void ReportsDataTheModeCannotHoldAndPicturesTooSmallOrTooLarge()
        {
            var control = new PDF417WebControl { DataToEncode = "12a4", CompactionMode = CompactionModes.cmNumeric };
            var stream = new MemoryStream();
            // Each case sets data the mode cannot hold: a letter in numeric mode, then a control
            // character in text mode.
            Assert.Equal(ErrorCodes.EC_INVALIDDATAFORNUMERIC, control.WriteToBinaryStream(stream, 400, 200, ImageFormat.Png));
            control.CompactionMode = CompactionModes.cmText;
            control.DataToEncode = "\u0001";
            Assert.Equal(ErrorCodes.EC_INVALIDDATAFORTEXT, control.WriteToBinaryStream(stream, 400, 200, ImageFormat.Png));
            control.CompactionMode = CompactionModes.cmByte;
            control.DataToEncode = new string('x', 1200);
            // 1200 bytes are more than one symbol holds.
            Assert.Equal(ErrorCodes.EC_DATATOLARGE, control.WriteToBinaryStream(stream, 400, 200, ImageFormat.Png));
            control.DataToEncode = "small";
            // A 40x20 picture is too small for any symbol and is reported as an invalid argument.
            Assert.Equal(ErrorCodes.EC_INVALIDARG, control.WriteToBinaryStream(stream, 40, 20, ImageFormat.Png));
            // The handler does not return an error code for a bad request but throws
            // ApplicationException, here for cmode=2 with this data and for a 5000-pixel height.
            Assert.Throws<ApplicationException>(() => Request.Run(new PDF417GeneratorHandler(), "x.ashx?data=abc&cmode=2&w=400&h=200"));
            Assert.Throws<ApplicationException>(() => Request.Run(new PDF417GeneratorHandler(), "x.ashx?data=abc&w=400&h=5000"));
        }

        [Fact]
        public void SavesDrawsTurnsAndColours()
        {
            var control = new PDF417WebControl { DataToEncode = "Saved PDF417", Orientation = Orientations.Degrees90, ForeColor = Color.Navy, BackColor = Color.Yellow };
            string file = Path.Combine(Path.GetTempPath(), "pdf417-test.bmp");
            // 1 by 2 inches at 200 dots per inch gives the 200x400 image.
            Assert.Equal(ErrorCodes.EC_OK, control.SaveToImageFile(1, 2, file, 200, Dimensions.dmInches));
            using (var image = new Bitmap(file))
            {
                Assert.Equal(new Size(200, 400), image.Size);
                // 200 dots per inch as the BMP header's pixels per metre
                Assert.Equal(7874, BitConverter.ToInt32(File.ReadAllBytes(file), 38));
                // The corner pixel is background, so it shows BackColor.
                Assert.Equal(Color.Yellow.ToArgb(), image.GetPixel(1, 1).ToArgb());
                // Turning by 270 degrees undoes the 90-degree orientation so ZXing can read the
                // symbol.
                image.RotateFlip(RotateFlipType.Rotate270FlipNone);
                Assert.Equal("Saved PDF417", Read(image, BarcodeFormat.PDF_417));
            }
            // sizes in units round to whole pixels: 4.1 x 100 is 409.99... in floating point
            Assert.Equal(ErrorCodes.EC_OK, control.SaveToImageFile(4.1, 2.3, file, 100, Dimensions.dmInches));
            using (var image = new Bitmap(file))
                Assert.Equal(new Size(410, 230), image.Size);
            // a streamed image has no resolution: its JPEG carries no density of 0
            var stream = new MemoryStream();
            Assert.Equal(ErrorCodes.EC_OK, control.WriteToBinaryStream(stream, 400, 200, ImageFormat.Jpeg));
            byte[] jpeg = stream.ToArray();
            // In a JFIF file, bytes 14 and 15 hold the horizontal density, big-endian, after the
            // APP0 marker, length, identifier, version and units byte.
            Assert.NotEqual(0, jpeg[14] << 8 | jpeg[15]);
            control.Orientation = Orientations.Degrees0;
            control.Transparent = true;
            // The same drawing runs once through a Graphics object and once through its device
            // context handle.
            for (int hdc = 0; hdc < 2; hdc++)
            using (var image = new Bitmap(500, 300))
            {
                using (var g = Graphics.FromImage(image))
                {
                    g.Clear(Color.White);
                    if (hdc == 0)
                        Assert.Equal(ErrorCodes.EC_OK, control.DrawPDF417ToSize(50, 50, 400, 200, Dimensions.dmPixels, g));
                    else
                    {
                        IntPtr dc = g.GetHdc();
                        Assert.Equal(ErrorCodes.EC_OK, control.DrawPDF417ToSize(50, 50, 400, 200, Dimensions.dmPixels, dc));
                        // The handle must be released before the Graphics is disposed or the
                        // bitmap is read, because the Graphics cannot be used while its handle is
                        // held.
                        g.ReleaseHdc(dc);
                    }
                }
                // The symbol spans x 50 to 450 and y 50 to 250, so this pixel below it keeps the
                // white fill.
                Assert.Equal(Color.White.ToArgb(), image.GetPixel(450, 290).ToArgb());
                Assert.Equal("Saved PDF417", Read(image, BarcodeFormat.PDF_417));
            }
        }
    }
}
