namespace BarcodeImaging
{
  using Barcodes.Barcode;
  using System.Drawing;

  internal sealed partial class BarcodeRenderer
  {
    /// <summary>
    /// Conversion factor for turning a size given in millimetres into inches, e.g. 50.8 mm / 25.4 =
    /// 2 in.
    /// </summary>
    private static readonly double MillimetersPerInch = 25.4;
    private Bitmap bitmap = null;
    private BarcodeEncoderBase encoder = null;

    public BarcodeRenderer()
    {
      // The encoder is built from a fresh set of default attributes, so a new renderer starts from
      // the defaults listed in BarcodeAttributes.
      BarcodeAttributes barcodeAttrib = new BarcodeAttributes();
      this.encoder = this.fh(barcodeAttrib);
    }
  }
}
