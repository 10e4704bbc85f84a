using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Barcodes.Barcode;
using Xunit;
using ZXing;
using static Barcodes.Tests.Helpers;

namespace Barcodes.Tests
{
    public class LinearTests
    {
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
            Assert.Equal("HELLO", Handler("value=HELLO&type=2&pictureWidth=300&pictureHeight=100", BarcodeFormat.CODE_39, out request));
            Assert.Equal("image/gif", request.ContentType);
            Assert.Equal(ImageFormat.Gif.Guid, request.Image.RawFormat.Guid);
            Assert.Equal("Jpeg 42", Handler("value=Jpeg%2042&type=7&output=jpg&pictureWidth=300&pictureHeight=100", BarcodeFormat.CODE_128, out request));
            Assert.Equal("image/jpeg", request.ContentType);
        }

        [Fact]
        public void HandlerThrowsOnDataTheTypeCannotEncode()
        {
            Assert.Throws<ApplicationException>(() => Request.Run(new BarcodeGeneratorHandler(), "x.ashx?value=abc&type=2&pictureWidth=300&pictureHeight=100"));
        }

        [Fact]
        public void ControlAddressDrawsTheControlsBarcode()
        {
            var control = Control(BarcodeTypes.Code128, "A+B&C d");
            control.Width = 400;
            control.Height = 120;
            string src = Src(control);
            Assert.StartsWith("BarcodeGeneratorHandler.ashx?", src);
            Assert.Equal("A+B&C d", Read(Request.Run(new BarcodeGeneratorHandler(), src).Image, BarcodeFormat.CODE_128));
        }
    }
}
