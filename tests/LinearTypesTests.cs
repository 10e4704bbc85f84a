/*
 * Checks the linear barcode output of BarcodeWebControl by rendering each symbol type to a PNG and
 * decoding it with ZXing through the shared Read and Image helpers. The decoded text is compared
 * with values that include the check digits the control adds. Data each type must refuse is
 * checked through IsBarTextOk and the error code from WriteToBinaryStream. Industrial 2 of 5,
 * PostNet and PlaNet are checked by reading bar widths or pixel rows of the image instead.
 */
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
    public class LinearTypesTests
    {
        /// <summary>
        /// Asserts EC_OK at the write, so a drawing failure stops here instead of showing up later
        /// as an empty decode. It then turns the PNG bytes back into a Bitmap for the reader.
        /// </summary>
        static Bitmap Draw(BarcodeTypes type, string data, int width = 500, int height = 150, bool check = false)
        {
            var control = new BarcodeWebControl { BarType = type, BarText = data, CalcCheck = check };
            var stream = new MemoryStream();
            Assert.Equal(ErrorCodes.EC_OK, control.WriteToBinaryStream(stream, width, height, ImageFormat.Png));
            return Image(stream.ToArray());
        }

        [Theory]
        [InlineData(BarcodeTypes.ITF14, "1540014128876", BarcodeFormat.ITF, "15400141288763")]
        [InlineData(BarcodeTypes.EAN8, "9638507", BarcodeFormat.EAN_8, "96385074")]
        [InlineData(BarcodeTypes.EAN13, "590123412345", BarcodeFormat.EAN_13, "5901234123457")]
        [InlineData(BarcodeTypes.UPCA, "03600029145", BarcodeFormat.UPC_A, "036000291452")]
        [InlineData(BarcodeTypes.UPCE, "0425261", BarcodeFormat.UPC_E, "04252614")]
        [InlineData(BarcodeTypes.UPCE, "123455", BarcodeFormat.UPC_E, "01234558")]
        [InlineData(BarcodeTypes.UCCEAN128, "(01)09501101530003(10)ABC", BarcodeFormat.CODE_128, "]C1010950110153000310ABC")]
        [InlineData(BarcodeTypes.UCCEAN128, "(10)AB12(21)123", BarcodeFormat.CODE_128, "]C110AB12\u001d21123")]
        [InlineData(BarcodeTypes.EAN14, "1234567890123", BarcodeFormat.CODE_128, "]C10112345678901231")]
        [InlineData(BarcodeTypes.SSCC18, "00614141123456789", BarcodeFormat.CODE_128, "]C100006141411234567890")]
        [InlineData(BarcodeTypes.MSI, "1234567", BarcodeFormat.MSI, "12345674")]
        public void EncodesEachType(BarcodeTypes type, string data, BarcodeFormat format, string expected)
        {
            // CalcCheck is set only for MSI, yet the expected values show every other type still
            // gets its check digit.
            Assert.Equal(expected, Read(Draw(type, data, check: type == BarcodeTypes.MSI), format));
        }

        /// <summary>
        /// Data is the 13-digit EAN-13 followed by a 2- or 5-digit add-on, drawn 600 pixels wide to
        /// leave room for the supplement.
        /// </summary>
        [Theory]
        [InlineData(BarcodeTypes.EANAdd2, "590123412345712", "12")]
        [InlineData(BarcodeTypes.EANAdd5, "590123412345752495", "52495")]
        public void EncodesEanSupplements(BarcodeTypes type, string data, string supplement)
        {
            var reader = new BarcodeReader();
            reader.Options.PossibleFormats = new[] { BarcodeFormat.EAN_13 };
            // ZXing reports the add-on only when its length is listed here; TryHarder helps it
            // find the add-on.
            reader.Options.AllowedEANExtensions = new[] { 2, 5 };
            reader.Options.TryHarder = true;
            var result = reader.Decode(Draw(type, data, 600));
            // The main symbol and the supplement come back separately: the first 13 characters as
            // the text and the rest in the metadata.
            Assert.Equal(data.Substring(0, 13), result.Text);
            Assert.Equal(supplement, result.ResultMetadata[ResultMetadataType.UPC_EAN_EXTENSION]);
        }

        /// <summary>
        /// Each row breaks one rule: a wrong check digit (…458 instead of …457, ITF …764 instead of
        /// …763, SSCC ending 1 instead of 0), a letter, a wrong length, a UPC-E number system of 2,
        /// an unopened or empty AI, a PostNet or PlaNet digit count, or empty data.
        /// </summary>
        [Theory]
        [InlineData(BarcodeTypes.EAN13, "5901234123458")]
        [InlineData(BarcodeTypes.EAN13, "59012341234A")]
        [InlineData(BarcodeTypes.EAN8, "963850")]
        [InlineData(BarcodeTypes.UPCE, "2425261")]
        [InlineData(BarcodeTypes.ITF14, "15400141288764")]
        [InlineData(BarcodeTypes.UCCEAN128, "01)0950110153000")]
        [InlineData(BarcodeTypes.UCCEAN128, "(01)")]
        [InlineData(BarcodeTypes.SSCC18, "006141411234567891")]
        [InlineData(BarcodeTypes.PostNet, "1234")]
        [InlineData(BarcodeTypes.PlaNet, "12345")]
        [InlineData(BarcodeTypes.Industr25, "12A")]
        [InlineData(BarcodeTypes.Interl25, "")]
        public void RefusesBadData(BarcodeTypes type, string data)
        {
            var control = new BarcodeWebControl { BarType = type, BarText = data };
            Assert.False(control.IsBarTextOk);
            // Bad text makes the write return an error code instead of throwing.
            Assert.Equal(ErrorCodes.EC_INVALIDDATATOENCODE, control.WriteToBinaryStream(new MemoryStream(), 500, 150, ImageFormat.Png));
        }

        [Fact]
        public void Industrial2of5DrawsDigitsInTheBars()
        {
            // With no text, no quiet zone and a wide bar twice a narrow one, the widths become
            // plain W or n.
            var control = new BarcodeWebControl { BarType = BarcodeTypes.Industr25, BarText = "12", ShowText = false, ShowQuietZone = false, Wide2NarrowRatio = 2 };
            var stream = new MemoryStream();
            Assert.Equal(ErrorCodes.EC_OK, control.WriteToBinaryStream(stream, 300, 40, ImageFormat.Png));
            // Letters alternate bar, space, so every space is n and only the bars carry the data.
            // Start is wide, wide, narrow; digit 1 puts wide bars first and last; digit 2 puts
            // them second and last; then comes the stop.
            Assert.Equal("WnWnnn" + "WnnnnnnnWn" + "nnWnnnnnWn" + "WnnnW", Pattern(Image(stream.ToArray()), 20, 31));
        }

        [Theory]
        [InlineData(BarcodeTypes.PostNet, "12345", "123455")]
        [InlineData(BarcodeTypes.PlaNet, "12345678901", "123456789014")]
        public void PostNetAndPlaNetDrawTallAndShortBars(BarcodeTypes type, string data, string withCheck)
        {
            // The PostNet pattern for each digit, 1 meaning a tall bar; PlaNet uses each pattern
            // with tall and short swapped.
            string[] postnet = { "11000", "00011", "00101", "00110", "01001", "01010", "01100", "10001", "10010", "10100" };
            // Tall frame bars open and close the symbol. The check digit brings the digit sum to a
            // multiple of 10: 1+2+3+4+5=15 gives 5.
            string expected = "1";
            foreach (char c in withCheck)
                expected += type == BarcodeTypes.PostNet ? postnet[c - '0'] : postnet[c - '0'].Replace('0', 'x').Replace('1', '0').Replace('x', '1');
            expected += "1";
            var control = new BarcodeWebControl { BarType = type, BarText = data, ShowText = false };
            var stream = new MemoryStream();
            Assert.Equal(ErrorCodes.EC_OK, control.WriteToBinaryStream(stream, 600, 80, ImageFormat.Png));
            Bitmap image = Image(stream.ToArray());
            // Every bar reaches row 75; only the tall ones reach row 20. The border lines are passed over.
            string tall = "";
            // A bar is counted at its left edge, where the pixel is dark and its left neighbour is
            // light, so a bar several pixels wide gives one entry.
            for (int x = 20; x < image.Width - 20; x++)
                if (image.GetPixel(x, 75).R < 128 && image.GetPixel(x - 1, 75).R >= 128)
                    tall += image.GetPixel(x, 20).R < 128 ? "1" : "0";
            Assert.Equal(expected, tall);
        }
    }
}
