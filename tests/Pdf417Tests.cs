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
            var request = Request.Run(new PDF417GeneratorHandler(), "PDF417GeneratorHandler.ashx?data=Hello%20PDF417&w=400&h=200");
            Assert.Equal("image/gif", request.ContentType);
            Assert.Equal("Hello PDF417", Read(request.Image, BarcodeFormat.PDF_417));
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
    }
}
