/*
 * Draws Data Matrix symbols with the control and its generator handler, then reads them back with
 * ZXing, so a check passes only when a reader recovers the text. Stream writes the control as PNG
 * through WriteToBinaryStream and decodes it. The handler tests run DataMatrixGeneratorHandler in
 * process through Request.Run and compare its response with what the control writes directly. The
 * other tests cover encoding modes, forced and automatic sizes and the change event, error codes
 * for data that is invalid or does not fit, FreezeEncode, structured append, saving a file with
 * its resolution, and drawing onto Graphics or a device context.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Barcodes.DataMatrix;
using Xunit;
using ZXing;
using static Barcodes.Tests.Helpers;

namespace Barcodes.Tests
{
    public class DataMatrixTests
    {
        /// <summary>
        /// Asserts ErrorCodes.Ok and returns the text ZXing finds in the PNG, or null if it finds
        /// none. PNG is lossless, so the reader sees the modules exactly as drawn.
        /// </summary>
        static string Stream(DataMatrixWebControl control, int width = 300, int height = 300)
        {
            var stream = new MemoryStream();
            Assert.Equal(ErrorCodes.Ok, control.WriteToBinaryStream(stream, width, height, ImageFormat.Png));
            return Read(Image(stream.ToArray()), BarcodeFormat.DATA_MATRIX);
        }

        [Fact]
        public void HandlerAnswersAnAddressWrittenByHand()
        {
            // The width, height, data, size and mode parameter names are hidden strings: the
            // handler draws its defaults for them.
            var request = Request.Run(new DataMatrixGeneratorHandler(), "DataMatrixGeneratorHandler.ashx?angle=90&quiet=1&bcolor=FFFFFF&fcolor=000080");
            Assert.Equal("image/gif", request.ContentType);
            Assert.Equal(new DataMatrixWebControl().DataToEncode, Read(request.Image, BarcodeFormat.DATA_MATRIX));
            // IsReusable false tells ASP.NET not to pool one handler instance across requests.
            Assert.False(new DataMatrixGeneratorHandler().IsReusable);
        }

        [Fact]
        public void HandlerAtTheControlsAddressDrawsTheControlsImageAndRefusesOneTooLarge()
        {
            // The handler at the control's rendered src must return the same GIF bytes as writing
            // the control directly, so the data, format, mode, quiet zone and size all have to
            // survive the trip through the address.
            var control = new DataMatrixWebControl { DataToEncode = "A+B&C EDI", PreferredFormat = PreferredFormats.Size16x36, EncodingMode = EncodingModes.eEDIFACT, QuietZone = true, ImgFormat = "gif", Width = 240, Height = 120 };
            var stream = new MemoryStream();
            Assert.Equal(ErrorCodes.Ok, control.WriteToBinaryStream(stream, 240, 120, ImageFormat.Gif));
            var request = Request.Run(new DataMatrixGeneratorHandler(), Src(control));
            Assert.Equal(stream.ToArray(), request.Body.ToArray());
            Assert.Equal(new Size(240, 120), request.Image.Size);
            // 5000 is above ImageFile.MaxPictureSide (4096), so the handler refuses the request by
            // throwing instead of drawing.
            control.Width = 5000;
            Assert.Throws<ApplicationException>(() => Request.Run(new DataMatrixGeneratorHandler(), Src(control)));
        }

        /// <summary>
        /// Each row encodes in one mode and expects the reader to return the data unchanged;
        /// IsDataToEncodeOk first confirms that the mode accepts the characters.
        /// </summary>
        [Theory]
        [InlineData(EncodingModes.eAuto, "Auto: 1234567890 ABCDEFGHIJ abcdefghij \u00e9\u00e8 EDIFACT !\"#$%&'()*+,-./:;")]
        [InlineData(EncodingModes.Ascii, "ASCII 0123456789 \u00fc")]
        [InlineData(EncodingModes.C40, "C40 DATA MATRIX 123 a")]
        [InlineData(EncodingModes.eTEXT, "text mode data Matrix 9")]
        [InlineData(EncodingModes.eANSIX12, "X12*DATA>123\r")]
        [InlineData(EncodingModes.eEDIFACT, "EDIFACT: <ABC>=123")]
        [InlineData(EncodingModes.eBASE256, "Base 256 \u0001\u00ff\u0080")]
        // end-of-data rules: X12's last two characters in ASCII; EDIFACT's unlatch in the symbol's last two codewords
        [InlineData(EncodingModes.eANSIX12, "X12 ENDS")]
        [InlineData(EncodingModes.eAuto, "C\"4F\u00f530 PQz0gpI$ 2NRb,FT4T9E4")]
        public void EncodesEachMode(EncodingModes mode, string data)
        {
            var control = new DataMatrixWebControl { DataToEncode = data, EncodingMode = mode };
            Assert.True(control.IsDataToEncodeOk);
            Assert.Equal(data, Stream(control));
        }

        [Fact]
        public void EncodesEverySize()
        {
            var control = new DataMatrixWebControl { DataToEncode = "12" };
            // Steps through the enum values from Size10x10 to Size16x48 and relies on their order.
            // "12" fits even the smallest symbol, so every forced size must be accepted, reported
            // by MatrixFormat and read back; 600 pixels leaves room for the largest.
            for (var format = PreferredFormats.Size10x10; format <= PreferredFormats.Size16x48; format++)
            {
                control.PreferredFormat = format;
                Assert.True(control.IsMatrixSizeOk);
                Assert.Equal(format, control.MatrixFormat);
                Assert.Equal("12", Stream(control, 600, 600));
            }
            // 1500 characters exercise the largest symbol, 144x144.
            control.PreferredFormat = PreferredFormats.Size144x144;
            control.DataToEncode = new string('x', 1500);
            Assert.Equal(control.DataToEncode, Stream(control, 600, 600));
        }

        [Fact]
        public void ChoosesTheSmallestSquareAndReportsDataThatDoesNotFit()
        {
            // "123456" packs into three digit-pair codewords, which is the capacity of 10x10.
            var control = new DataMatrixWebControl { DataToEncode = "123456" };
            Assert.Equal(PreferredFormats.Size10x10, control.MatrixFormat);
            int changed = 0;
            control.MatrixFormatChanged += (s, e) => changed++;
            // 16 digits make 8 codewords. That is more than 12x12 holds (5), so the automatic
            // choice grows to 14x14 and the event fires once.
            control.DataToEncode = "1234567890123456";
            Assert.Equal(PreferredFormats.Size14x14, control.MatrixFormat);
            Assert.Equal(1, changed);
            // Forcing 12x12 on 8 codewords cannot fit, which shows up both in IsMatrixSizeOk and
            // in the write's error code.
            control.PreferredFormat = PreferredFormats.Size12x12;
            Assert.False(control.IsMatrixSizeOk);
            Assert.Equal(ErrorCodes.EC_DATACANTBEPLACED, control.WriteToBinaryStream(new MemoryStream(), 200, 200, ImageFormat.Png));
            control.PreferredFormat = PreferredFormats.fAuto;
            // 1600 characters above 127 need more codewords than the largest symbol holds, so the
            // automatic search finds no size.
            control.DataToEncode = new string('\u00ff', 1600);
            Assert.Equal(ErrorCodes.EC_CANTFINDAUTOMATRIX, control.WriteToBinaryStream(new MemoryStream(), 200, 200, ImageFormat.Png));
            control.EncodingMode = EncodingModes.eANSIX12;
            // X12 takes only upper case, digits and a few marks, so lower case is refused before
            // drawing.
            control.DataToEncode = "lower";
            Assert.False(control.IsDataToEncodeOk);
            Assert.Equal(ErrorCodes.EC_INVALIDDATATOENCODE, control.WriteToBinaryStream(new MemoryStream(), 200, 200, ImageFormat.Png));
            control.DataToEncode = "UPPER";
            // A 9×9 picture is smaller than the smallest symbol at one pixel a module.
            Assert.Equal(ErrorCodes.EC_INVALIDSIZE, control.WriteToBinaryStream(new MemoryStream(), 9, 9, ImageFormat.Png));
        }

        [Fact]
        public void FreezeEncodeHoldsReEncoding()
        {
            // FreezeEncode keeps the 10x10 chosen for "12" while the data changes, and re-encoding
            // happens only after it is turned off.
            var control = new DataMatrixWebControl { DataToEncode = "12", FreezeEncode = true };
            control.DataToEncode = new string('9', 40);
            Assert.Equal(PreferredFormats.Size10x10, control.MatrixFormat);
            control.FreezeEncode = false;
            // 40 digits in 20 digit-pair codewords
            Assert.Equal(PreferredFormats.Size20x20, control.MatrixFormat);
        }

        [Fact]
        public void EncodesStructuredAppend()
        {
            var control = new DataMatrixWebControl { DataToEncode = "Part two", StructuredAppend = true, StructuredAppendPos = 2, StructuredAppendTotal = 3, StructuredAppendID = 1000 };
            var stream = new MemoryStream();
            Assert.Equal(ErrorCodes.Ok, control.WriteToBinaryStream(stream, 300, 300, ImageFormat.Png));
            var result = new BarcodeReader { Options = { PossibleFormats = new[] { BarcodeFormat.DATA_MATRIX } } }.Decode(Image(stream.ToArray()));
            // The reader returns the codewords: 233, position 2 of 3 as (2 - 1) * 16 + (17 - 3), file ID 1000 as 4, 238.
            Assert.Equal(new byte[] { 233, 30, 4, 238 }, new ArraySegment<byte>(result.RawBytes, 0, 4));
            // Position 4 is beyond the total of 3, so the control reports an invalid argument.
            control.StructuredAppendPos = 4;
            Assert.Equal(ErrorCodes.EC_INVALIDARG, control.WriteToBinaryStream(stream, 300, 300, ImageFormat.Png));
        }

        [Fact]
        public void SavesDrawsTurnsAndMeasures()
        {
            // "Drawn" takes five ASCII codewords, which is exactly the 12x12 capacity.
            var control = new DataMatrixWebControl { DataToEncode = "Drawn", Orientation = Orientations.Rotate180, QuietZoneSize = 2, ForeColor = Color.Navy, BackColor = Color.Yellow, JPEGQuality = 90 };
            double width, height;
            Assert.Equal(PreferredFormats.Size12x12, control.MatrixFormat);
            // 12 modules plus a 2-module quiet zone on each side gives 16 modules. At 10 mils each
            // that is 160 mils, or 16 × 0.254 mm in millimetres.
            Assert.Equal(ErrorCodes.Ok, control.GetMatrixSize(10, 100, 100, Dimensions.dmMils, Dimensions.Millimeters, out width, out height));
            Assert.Equal(16 * 0.254, width, 6);
            string file = Path.Combine(Path.GetTempPath(), "datamatrix-test.jpg");
            // 1 inch at 150 dpi is 150 pixels. The .jpg extension selects JPEG at JPEGQuality 90,
            // and ImageFile.Save writes 150 dpi into the JFIF header, so the reopened bitmap
            // reports it.
            Assert.Equal(ErrorCodes.Ok, control.SaveToImageFile(1, 1, file, 150, Dimensions.dmInches));
            using (var image = new Bitmap(file))
            {
                Assert.Equal(new Size(150, 150), image.Size);
                Assert.Equal(150, image.HorizontalResolution, 0);
                Assert.Equal("Drawn", Read(image, BarcodeFormat.DATA_MATRIX));
            }
            // With Transparent set, the background is not painted. A pixel left of the symbol,
            // which starts at x 100, must stay white on both paths: pass 0 draws on Graphics, pass
            // 1 draws through a device context.
            control.Transparent = true;
            for (int hdc = 0; hdc < 2; hdc++)
                using (var image = new Bitmap(300, 200))
                {
                    using (var g = Graphics.FromImage(image))
                    {
                        g.Clear(Color.White);
                        if (hdc == 0)
                            Assert.Equal(ErrorCodes.Ok, control.DrawMatrixToSize(100, 20, 150, 150, Dimensions.dmPixels, g));
                        else
                        {
                            IntPtr dc = g.GetHdc();
                            Assert.Equal(ErrorCodes.Ok, control.DrawMatrixToSize(100, 20, 150, 150, Dimensions.dmPixels, dc));
                            // The handle is released before the Graphics is disposed and before
                            // the bitmap is read.
                            g.ReleaseHdc(dc);
                        }
                    }
                    Assert.Equal(Color.White.ToArgb(), image.GetPixel(50, 100).ToArgb());
                    Assert.Equal("Drawn", Read(image, BarcodeFormat.DATA_MATRIX));
                }
        }
    }
}
