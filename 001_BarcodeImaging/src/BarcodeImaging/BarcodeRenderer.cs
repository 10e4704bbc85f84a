namespace BarcodeImaging
{
  using Barcodes.Barcode;
  using System;
  using System.Drawing;
  using System.Drawing.Imaging;
  using System.IO;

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
        this.encoder = this.fh(this.Options);
      }
    }

    internal BarcodeTypes Barcode
    {
      get { return this.BarType; }
      set { this.BarType = value; }
    }

    /// <summary>The encoder for the attributes' barcode type.</summary>
    private BarcodeEncoderBase fh(BarcodeAttributes barcodeAttrib)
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

    internal ErrorCodes GenerateImage(Stream stream, int width, int height, ImageFormat fmt)
    {
      return this.WriteToBinaryStream(stream, width, height, fmt);
    }

    internal ErrorCodes WriteToBinaryStream(Stream stream, int width, int height, ImageFormat fmt)
    {
      ErrorCodes result = this.Render(width, height, 0);
      if (result == ErrorCodes.EC_OK)
        this.Save(stream, fmt);
      return result;
    }

    internal ErrorCodes SaveToImageFile(double cx, double cy, string sFileName, int lRes, Dimensions dm)
    {
      ImageFormat fmt = FormatOf(sFileName);
      if (fmt == null || lRes <= 0)
        return ErrorCodes.EC_INVALIDARG;
      ErrorCodes result = this.Render((int)ToPixels(cx, dm, lRes), (int)ToPixels(cy, dm, lRes), lRes);
      if (result == ErrorCodes.EC_OK)
        using (FileStream file = File.Create(sFileName))
          this.Save(file, fmt);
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
      RectangleF area = new RectangleF((int)ToPixels(x, dm, gr.DpiX), (int)ToPixels(y, dm, gr.DpiY),
        (int)ToPixels(cx, dm, gr.DpiX), (int)ToPixels(cy, dm, gr.DpiY));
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
        width = ToPixels(lModule, dmIn, xRes) * this.encoder.Modules() / ToPixels(1, dmOut, xRes);
      return result;
    }

    /// <summary>A size in dm as pixels at res dots per inch.</summary>
    private static double ToPixels(double value, Dimensions dm, double res)
    {
      switch (dm)
      {
        case Dimensions.dmMils: return value * res / 1000;
        case Dimensions.dmInches: return value * res;
        case Dimensions.dmMM: return value * res / MillimetersPerInch;
        default: return value;
      }
    }

    private static ImageFormat FormatOf(string fileName)
    {
      switch (Path.GetExtension(fileName ?? "").ToLowerInvariant())
      {
        case ".bmp": return ImageFormat.Bmp;
        case ".gif": return ImageFormat.Gif;
        case ".jpg": case ".jpeg": return ImageFormat.Jpeg;
        case ".png": return ImageFormat.Png;
        case ".tif": case ".tiff": return ImageFormat.Tiff;
        default: return null;
      }
    }

    /// <summary>Draws the symbol on a new bitmap of width by height pixels; res 0 keeps the default.</summary>
    private ErrorCodes Render(int width, int height, int res)
    {
      if (width <= 0 || height <= 0)
        return ErrorCodes.EC_INVALIDSIZE;
      this.bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb);
      if (res > 0)
        this.bitmap.SetResolution(res, res);
      using (Graphics g = Graphics.FromImage(this.bitmap))
        return this.encoder.Draw(g, new RectangleF(0, 0, width, height));
    }

    private void Save(Stream stream, ImageFormat fmt)
    {
      using (MemoryStream buffer = new MemoryStream())
      {
        ImageCodecInfo codec = Array.Find(ImageCodecInfo.GetImageEncoders(), c => c.FormatID == fmt.Guid);
        EncoderParameters parameters = new EncoderParameters(1);
        parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)this.Options.JPEGQuality);
        if (codec != null && fmt.Guid == ImageFormat.Jpeg.Guid)
          this.bitmap.Save(buffer, codec, parameters);
        else
          this.bitmap.Save(buffer, fmt);
        buffer.WriteTo(stream);
      }
    }
  }
}
