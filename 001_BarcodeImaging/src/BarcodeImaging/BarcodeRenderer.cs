/*
 * Turns the current barcode settings into pixels, either on a new bitmap that is then written to a
 * stream or file, or directly onto a caller's Graphics or device context. It owns one encoder at a
 * time, chosen by CreateEncoder from the barcode type, and reaches the settings through that
 * encoder. Sizes in other units pass through ImageFile.ToPixels and are rounded before
 * BarcodeEncoderBase.Draw does the layout. The stream and file paths save the bitmap that Render
 * left in the bitmap field, and only when drawing returned EC_OK.
 */
namespace BarcodeImaging
{
  using Barcodes.Barcode;
  using System;
  using System.Drawing;
  using System.Drawing.Imaging;
  using System.IO;

  internal sealed partial class BarcodeRenderer
  {
    private static readonly double MillimetersPerInch = 25.4;
    private Bitmap bitmap = null;
    private BarcodeEncoderBase encoder = null;

    public BarcodeRenderer()
    {
      BarcodeAttributes barcodeAttrib = new BarcodeAttributes();
      this.encoder = this.CreateEncoder(barcodeAttrib);
    }

    /// <summary>The attributes the encoder draws with.</summary>
    internal BarcodeAttributes Options
    {
      get { return this.encoder.Attributes; }
    }

    /// <summary>The symbology: storing it makes the matching encoder.</summary>
    internal BarcodeTypes BarType
    {
      get { return this.Options.BarcodeType; }
      set
      {
        this.Options.BarcodeType = value;
        // The new encoder's constructor points Options.Encoder at itself, so the same attributes
        // object and its helper properties follow the switch.
        this.encoder = this.CreateEncoder(this.Options);
      }
    }

    /// <summary>The encoder for the attributes' barcode type.</summary>
    private BarcodeEncoderBase CreateEncoder(BarcodeAttributes barcodeAttrib)
    {
      switch (barcodeAttrib.BarcodeType)
      {
        case BarcodeTypes.Code39: return new Code39Encoder(barcodeAttrib);
        case BarcodeTypes.Code39Ext: return new Code39ExtendedEncoder(barcodeAttrib);
        case BarcodeTypes.Code93: return new Code93Encoder(barcodeAttrib);
        case BarcodeTypes.Code93Ext: return new AsciiBarcode(barcodeAttrib);
        case BarcodeTypes.Codabar: return new CodabarEncoder(barcodeAttrib);
        case BarcodeTypes.Code11: return new Code11Encoder(barcodeAttrib);
        case BarcodeTypes.Code128: return new Pdf417Encoder(barcodeAttrib);
        case BarcodeTypes.UCCEAN128: case BarcodeTypes.EAN14: case BarcodeTypes.SSCC18: return new CheckedBarcode(barcodeAttrib);
        case BarcodeTypes.EAN8: case BarcodeTypes.EAN13: case BarcodeTypes.EANAdd2: case BarcodeTypes.EANAdd5:
        case BarcodeTypes.UPCA: case BarcodeTypes.UPCE: return new ParityBarcode(barcodeAttrib);
        case BarcodeTypes.PostNet: case BarcodeTypes.PlaNet: return new TextBarcode(barcodeAttrib);
        default: return new PatternBarcode(barcodeAttrib);
      }
    }

    internal ErrorCodes WriteToBinaryStream(Stream stream, int width, int height, ImageFormat fmt)
    {
      // A resolution of 0 keeps the bitmap's default resolution; the stream is written only when
      // the data encoded and fit the size.
      ErrorCodes result = this.Render(width, height, 0);
      if (result == ErrorCodes.EC_OK)
        Barcodes.ImageFile.Save(this.bitmap, stream, fmt, this.Options.JPEGQuality);
      return result;
    }

    internal ErrorCodes SaveToImageFile(double cx, double cy, string sFileName, int lRes, Dimensions dm)
    {
      ImageFormat fmt = Barcodes.ImageFile.FormatOf(sFileName);
      // A file name that ImageFile.FormatOf gives no format for, or a non-positive resolution,
      // fails before anything is drawn or created.
      if (fmt == null || lRes <= 0)
        return ErrorCodes.EC_INVALIDARG;
      ErrorCodes result = this.Render((int)Math.Round(Barcodes.ImageFile.ToPixels(cx, (int)dm, lRes, MillimetersPerInch)), (int)Math.Round(Barcodes.ImageFile.ToPixels(cy, (int)dm, lRes, MillimetersPerInch)), lRes);
      // The file is created only after a successful render, so a failed encode or a size too small
      // for one module leaves no file; File.Create overwrites an existing file.
      if (result == ErrorCodes.EC_OK)
        using (FileStream file = File.Create(sFileName))
          Barcodes.ImageFile.Save(this.bitmap, file, fmt, this.Options.JPEGQuality);
      return result;
    }

    internal ErrorCodes DrawBitmap(double x, double y, double cx, double cy, Dimensions dm, IntPtr hDC)
    {
      using (Graphics gr = Graphics.FromHdc(hDC))
        return this.DrawBitmap(x, y, cx, cy, dm, gr);
    }

    internal ErrorCodes DrawBitmap(double x, double y, double cx, double cy, Dimensions dm, Graphics gr)
    {
      if (gr == null)
        return ErrorCodes.EC_INVALIDARG;
      RectangleF area = new RectangleF((int)Math.Round(Barcodes.ImageFile.ToPixels(x, (int)dm, gr.DpiX, MillimetersPerInch)), (int)Math.Round(Barcodes.ImageFile.ToPixels(y, (int)dm, gr.DpiY, MillimetersPerInch)),
        (int)Math.Round(Barcodes.ImageFile.ToPixels(cx, (int)dm, gr.DpiX, MillimetersPerInch)), (int)Math.Round(Barcodes.ImageFile.ToPixels(cy, (int)dm, gr.DpiY, MillimetersPerInch)));
      // Sizes that round to zero pixels stop here. Draw still returns EC_INVALIDSIZE when the area
      // is too narrow for a one-pixel module, or too short once the caption bands are taken out.
      if (area.Width <= 0 || area.Height <= 0)
        return ErrorCodes.EC_INVALIDSIZE;
      return this.encoder.Draw(gr, area);
    }

    /// <summary>The symbol's width, quiet zones included, for a module of lModule in dmIn.</summary>
    internal ErrorCodes GetBarcodeWidth(double lModule, int xRes, int yRes, Dimensions dmIn, Dimensions dmOut, out double width)
    {
      width = 0;
      if (lModule <= 0 || xRes <= 0)
        return ErrorCodes.EC_INVALIDARG;
      ErrorCodes result = this.encoder.Encode();
      if (result == ErrorCodes.EC_OK)
        width = Barcodes.ImageFile.ToPixels(lModule, (int)dmIn, xRes, MillimetersPerInch) * this.encoder.Modules() / Barcodes.ImageFile.ToPixels(1, (int)dmOut, xRes, MillimetersPerInch);
      return result;
    }

    /// <summary>Draws the symbol on a new bitmap of width by height pixels; res 0 keeps the default.</summary>
    private ErrorCodes Render(int width, int height, int res)
    {
      if (width <= 0 || height <= 0)
        return ErrorCodes.EC_INVALIDSIZE;
      // 32-bit ARGB keeps an alpha channel, which matters when Transparent makes Draw skip the
      // background fill.
      this.bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb);
      if (res > 0)
        this.bitmap.SetResolution(res, res);
      using (Graphics g = Graphics.FromImage(this.bitmap))
        return this.encoder.Draw(g, new RectangleF(0, 0, width, height));
    }
  }
}
