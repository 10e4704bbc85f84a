/*
 * Tests the linear barcode control and BarcodeGeneratorHandler by drawing symbols and reading them
 * back with ZXing. Handler runs the handler on a query and decodes its image, Control builds a
 * control of a given type and text, and Stream writes a PNG and decodes it. The tests cover
 * hand-written and control-rendered addresses, refusals, turning, colours and transparency, each
 * output format, saving in each unit at a resolution, drawing on Graphics and on a device context,
 * measured widths and minimum sizes, invalid data, each symbology's text and check characters, and
 * the exact Code 11 element pattern.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Barcodes.Barcode;
using Xunit;
using ZXing;
using static Barcodes.Tests.Helpers;

namespace Barcodes.Tests
{
    public class LinearTests
    {
        /// <summary>
        /// Hands back the request so that callers can check the content type and image format.
        /// </summary>
        static string Handler(string query, BarcodeFormat format, out Request request)
        {
            request = Request.Run(new BarcodeGeneratorHandler(), "BarcodeGeneratorHandler.ashx?" + query);
            return Read(request.Image, format);
        }

        static BarcodeWebControl Control(BarcodeTypes type, string text)
        {
            var control = new BarcodeWebControl();
            control.BarType = type;
            control.BarText = text;
            return control;
        }

        static string Stream(BarcodeWebControl control, BarcodeFormat format, int width = 400, int height = 120)
        {
            var stream = new MemoryStream();
            Assert.Equal(ErrorCodes.EC_OK, control.WriteToBinaryStream(stream, width, height, ImageFormat.Png));
            return Read(Image(stream.ToArray()), format);
        }

        [Fact]
        public void HandlerAnswersAnAddressWrittenByHand()
        {
            Request request;
            // Judging by the formats the reader accepts here, type 2 draws Code 39 and type 7
            // draws Code 128. Without an output parameter the response is GIF.
            Assert.Equal("HELLO", Handler("value=HELLO&type=2&pictureWidth=300&pictureHeight=100", BarcodeFormat.CODE_39, out request));
            Assert.Equal("image/gif", request.ContentType);
            Assert.Equal(ImageFormat.Gif.Guid, request.Image.RawFormat.Guid);
            // "%20" arrives as a space, and output=jpg switches the body and content type to JPEG.
            Assert.Equal("Jpeg 42", Handler("value=Jpeg%2042&type=7&output=jpg&pictureWidth=300&pictureHeight=100", BarcodeFormat.CODE_128, out request));
            Assert.Equal("image/jpeg", request.ContentType);
            Assert.False(new BarcodeGeneratorHandler().IsReusable);
        }

        [Fact]
        public void HandlerThrowsOnDataTheTypeCannotEncodeAndPicturesTooLarge()
        {
            // Lower case cannot be encoded by type 2, and a width of 5000 is above
            // ImageFile.MaxPictureSide (4096); both requests make the handler throw.
            Assert.Throws<ApplicationException>(() => Request.Run(new BarcodeGeneratorHandler(), "x.ashx?value=abc&type=2&pictureWidth=300&pictureHeight=100"));
            Assert.Throws<ApplicationException>(() => Request.Run(new BarcodeGeneratorHandler(), "x.ashx?value=HELLO&type=2&pictureWidth=5000&pictureHeight=100"));
        }

        [Fact]
        public void ControlAddressDrawsTheControlsBarcode()
        {
            // '+', '&' and the space must be escaped in the rendered address for the handler to
            // recover the exact text.
            var control = Control(BarcodeTypes.Code128, "A+B&C d");
            control.Width = 400;
            control.Height = 120;
            string src = Src(control);
            Assert.StartsWith("BarcodeGeneratorHandler.ashx?", src);
            Assert.Equal("A+B&C d", Read(Request.Run(new BarcodeGeneratorHandler(), src).Image, BarcodeFormat.CODE_128));
        }
    
        [Fact]
        public void TurnsColoursAndClearsTheImage()
        {
            Request request;
            // Orientation 90 into a 150×500 picture with blue bars on yellow.
            Assert.Equal("Turned", Handler("value=Turned&type=7&orientation=90&barForeColor=0000FF&barBackColor=FFFF00&pictureWidth=150&pictureHeight=500", BarcodeFormat.CODE_128, out request));
            Bitmap image = request.Image;
            Assert.Equal(new Size(150, 500), image.Size);
            // GIF keeps the colours to its palette's precision.
            Color back = image.GetPixel(75, 20);
            Assert.True(back.R > 240 && back.G > 240 && back.B < 16);
            // The row halfway down must meet at least one near-blue pixel.
            Assert.Contains(Enumerable.Range(0, 150).Select(x => image.GetPixel(x, 250)), c => c.B > 240 && c.R < 16 && c.G < 16);
            var control = Control(BarcodeTypes.Code39, "CLEAR");
            // Transparent leaves the background unpainted, and PNG keeps alpha, so a pixel in the
            // top rows has alpha 0.
            control.Transparent = true;
            var stream = new MemoryStream();
            Assert.Equal(ErrorCodes.EC_OK, control.WriteToBinaryStream(stream, 400, 120, ImageFormat.Png));
            Assert.Equal(0, Image(stream.ToArray()).GetPixel(200, 2).A);
        }

        [Fact]
        public void StreamsEachImageFormat()
        {
            var control = Control(BarcodeTypes.Code39, "FORMATS");
            // Each stream must decode as the format asked for and still read back, JPEG despite
            // its lossy compression.
            foreach (var format in new[] { ImageFormat.Gif, ImageFormat.Jpeg, ImageFormat.Png, ImageFormat.Bmp })
            {
                var stream = new MemoryStream();
                Assert.Equal(ErrorCodes.EC_OK, control.WriteToBinaryStream(stream, 400, 120, format));
                var image = Image(stream.ToArray());
                Assert.Equal(format.Guid, image.RawFormat.Guid);
                Assert.Equal("FORMATS", Read(image, BarcodeFormat.CODE_39));
            }
        }

        [Fact]
        public void SavesFilesSizedInEachUnitAtTheGivenResolution()
        {
            var control = Control(BarcodeTypes.Code128, "Saved");
            string file = Path.Combine(Path.GetTempPath(), "linear-test.png");
            // Every entry is 2 × 0.5 inches; at 300 dpi, ImageFile.ToPixels turns each into 600 ×
            // 150 pixels (2000 mils × 300 / 1000 = 600, 50.8 mm × 300 / 25.4 = 600), and pixel
            // sizes ignore the resolution.
            var sizes = new[] { Tuple.Create(2000.0, 500.0, Dimensions.dmMils), Tuple.Create(2.0, 0.5, Dimensions.dmInches),
                Tuple.Create(50.8, 12.7, Dimensions.dmMM), Tuple.Create(600.0, 150.0, Dimensions.dmPixels) };
            foreach (var size in sizes)
            {
                Assert.Equal(ErrorCodes.EC_OK, control.SaveToImageFile(size.Item1, size.Item2, file, 300, size.Item3));
                using (var image = new Bitmap(file))
                {
                    Assert.Equal(new Size(600, 150), image.Size);
                    Assert.Equal(ImageFormat.Png.Guid, image.RawFormat.Guid);
                    // ImageFile.Save inserts a pHYs chunk of 300 / 0.0254 ≈ 11811 pixels per
                    // metre, which reads back as 300 dpi.
                    Assert.Equal(300, image.HorizontalResolution, 0);
                    Assert.Equal("Saved", Read(image, BarcodeFormat.CODE_128));
                }
            }
            // ImageFile.FormatOf knows no format for ".txt", and the control answers with an
            // invalid argument.
            Assert.Equal(ErrorCodes.EC_INVALIDARG, control.SaveToImageFile(2, 1, "barcode.txt", 300, Dimensions.dmInches));
        }

        [Fact]
        public void DrawsOnGraphicsAndOnADeviceContext()
        {
            var control = Control(BarcodeTypes.Code93, "DRAWN");
            using (var image = new Bitmap(500, 200))
            using (var g = Graphics.FromImage(image))
            {
                g.Clear(Color.White);
                // Drawn at offset (50, 40), so a pixel at x 20 lies outside the symbol and must
                // stay white.
                Assert.Equal(ErrorCodes.EC_OK, control.DrawBarcodeToSize(50, 40, 400, 120, Dimensions.dmPixels, g));
                Assert.Equal(Color.White.ToArgb(), image.GetPixel(20, 100).ToArgb());
                Assert.Equal("DRAWN", Read(image, BarcodeFormat.CODE_93));
            }
            using (var image = new Bitmap(400, 120))
            {
                using (var g = Graphics.FromImage(image))
                {
                    IntPtr hdc = g.GetHdc();
                    Assert.Equal(ErrorCodes.EC_OK, control.DrawBarcodeToSize(0, 0, 400, 120, Dimensions.dmPixels, hdc));
                    // The handle is released before the Graphics is disposed and the bitmap is
                    // read.
                    g.ReleaseHdc(hdc);
                }
                Assert.Equal("DRAWN", Read(image, BarcodeFormat.CODE_93));
            }
        }

        [Fact]
        public void MeasuresTheSymbol()
        {
            // Code 39 "A": start, A and stop of 6 narrow and 3 wide (2.5) elements, two gaps, 10-module quiet zones.
            var control = Control(BarcodeTypes.Code39, "A");
            double width;
            // 62.5 modules (40.5 in the characters, 2 in gaps, 20 in quiet zones) at 10 mils make
            // 625 mils, or 0.625 inch.
            Assert.Equal(ErrorCodes.EC_OK, control.GetBarcodeWidth(10, 300, 300, Dimensions.dmMils, Dimensions.dmInches, out width));
            Assert.Equal(0.625, width, 6);
            // At 2 pixels a module, the 62.5 modules take 125 pixels, which at 300 dpi is 125 /
            // 300 inch, given in millimetres.
            Assert.Equal(ErrorCodes.EC_OK, control.GetBarcodeWidth(2, 300, 300, Dimensions.dmPixels, Dimensions.dmMM, out width));
            Assert.Equal(125 / 300.0 * 25.4, width, 6);
            // At one pixel a module a wide element takes three pixels: 3 x 15 + 2 + 20.
            Assert.Equal(67, control.MinBarcodeWidth);
            var stream = new MemoryStream();
            // One pixel below MinBarcodeWidth is refused, and the minimum itself is accepted.
            Assert.Equal(ErrorCodes.EC_INVALIDSIZE, control.WriteToBinaryStream(stream, 66, 100, ImageFormat.Png));
            Assert.Equal(ErrorCodes.EC_OK, control.WriteToBinaryStream(stream, 67, 100, ImageFormat.Png));
            control.ShowText = true;
            // With the text shown, a height of 30 pixels is refused.
            Assert.Equal(ErrorCodes.EC_INVALIDSIZE, control.WriteToBinaryStream(stream, 200, 30, ImageFormat.Png));
        }

        [Fact]
        public void ReportsDataTheTypeCannotEncode()
        {
            // Code 39 has no lower case, and MinBarcodeWidth is 0 while the text cannot be
            // encoded.
            var control = Control(BarcodeTypes.Code39, "lower case");
            Assert.False(control.IsBarTextOk);
            Assert.Equal(0, control.MinBarcodeWidth);
            Assert.Equal(ErrorCodes.EC_INVALIDDATATOENCODE, control.WriteToBinaryStream(new MemoryStream(), 400, 100, ImageFormat.Png));
            // Extended Code 39 takes full ASCII, so lower case passes but "é" does not.
            control.BarType = BarcodeTypes.Code39Ext;
            Assert.True(control.IsBarTextOk);
            control.BarText = "\u00e9";
            Assert.False(control.IsBarTextOk);
            Assert.Contains("BarcodeImaging", control.About());
        }

        /// <summary>
        /// Code 39 check for "ABC": 10 + 11 + 12 = 33, and 33 mod 43 is "X". Codabar's start B and
        /// stop D are not part of the read text. For Interleaved 2 of 5, "1234567" weighted 3,1,3…
        /// from the right gives 60, so the check digit is 0 and there are eight digits.
        /// </summary>
        [Theory]
        [InlineData(BarcodeTypes.Code39, "ABC", true, Code128CharSets.C128Auto, BarcodeFormat.CODE_39, "ABCX")]
        [InlineData(BarcodeTypes.Code39Ext, "Hello, World!", false, Code128CharSets.C128Auto, BarcodeFormat.CODE_39, "Hello, World!")]
        [InlineData(BarcodeTypes.Code93, "CODE 93/$", false, Code128CharSets.C128Auto, BarcodeFormat.CODE_93, "CODE 93/$")]
        [InlineData(BarcodeTypes.Code93Ext, "Full ascii: ~{x}", false, Code128CharSets.C128Auto, BarcodeFormat.CODE_93, "Full ascii: ~{x}")]
        [InlineData(BarcodeTypes.Codabar, "B31-117.01$D", false, Code128CharSets.C128Auto, BarcodeFormat.CODABAR, "31-117.01$")]
        [InlineData(BarcodeTypes.Code128, "AB\tC", false, Code128CharSets.C128A, BarcodeFormat.CODE_128, "AB\tC")]
        [InlineData(BarcodeTypes.Code128, "set b", false, Code128CharSets.C128B, BarcodeFormat.CODE_128, "set b")]
        [InlineData(BarcodeTypes.Code128, "123456x", false, Code128CharSets.C128C, BarcodeFormat.CODE_128, "123456x")]
        [InlineData(BarcodeTypes.Code128, "ab\t12345678\n", false, Code128CharSets.C128Auto, BarcodeFormat.CODE_128, "ab\t12345678\n")]
        [InlineData(BarcodeTypes.Interl25, "1234567", true, Code128CharSets.C128Auto, BarcodeFormat.ITF, "12345670")]
        public void EncodesEachSymbology(BarcodeTypes type, string data, bool check, Code128CharSets set, BarcodeFormat format, string expected)
        {
            var control = Control(type, data);
            control.CalcCheck = check;
            control.Code128CharSet = set;
            Assert.True(control.IsBarTextOk);
            Assert.Equal(expected, Stream(control, format, 500, 120));
        }

        [Fact]
        public void Code11DrawsItsPatternsAndChecks()
        {
            // "12-3": C check = (3*1 + 10*2 + 2*3 + 1*4) mod 11 = 0; no K check under ten characters.
            var control = Control(BarcodeTypes.Code11, "12-3");
            control.CalcCheck = true;
            // No quiet zone or text, and a ratio of exactly 2, so Pattern can classify each
            // element; row 20 crosses the bars.
            control.ShowQuietZone = false;
            control.ShowText = false;
            control.Wide2NarrowRatio = 2;
            var stream = new MemoryStream();
            Assert.Equal(ErrorCodes.EC_OK, control.WriteToBinaryStream(stream, 200, 40, ImageFormat.Png));
            // Start, four characters, the check and the stop have 5 elements each, and there are 6
            // gaps between them: 35 + 6 = 41.
            string pattern = Pattern(Image(stream.ToArray()), 20, 41);
            Assert.Equal("nnWWn" + "n" + "WnnnW" + "n" + "nWnnW" + "n" + "nnWnn" + "n" + "WWnnn" + "n" + "nnnnW" + "n" + "nnWWn", pattern);
        }
    }
}
