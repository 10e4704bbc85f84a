/*
 * Holds every drawing and encoding setting as plain mutable fields, shared by reference between
 * BarcodeRenderer and the encoder it currently owns. The constructor fills in defaults, and
 * BarcodeEncoderBase's constructor sets the Encoder field. The two helper properties that call
 * Encode work only after an encoder has been built over this object. Each read of them re-encodes,
 * which replaces that encoder's ModuleBuffer and Text.
 */
namespace BarcodeImaging
{
  using Barcodes.Barcode;
  using System.Drawing;

  internal class BarcodeAttributes
  {
    internal BarcodeTypes BarcodeType;
    internal string Data;
    internal CapacityList ImageBuffer;
    internal string AlternateText;
    internal bool AddChecksum;
    internal Color TextColor;
    internal Color BarColor;
    internal Color BackColor;
    internal BarAlignment BarAlignment;
    internal Orientations Orientation;
    internal bool ShowTopText;
    internal bool ShowBottomText;
    internal bool ShowLeftBorder;
    internal bool ShowRightBorder;
    internal TextAlignment TextAlignment;
    internal bool UseSmallFont;
    internal bool ShowStartStop;
    internal bool ShowCaption;
    internal bool AutoSize;
    internal Font Font;
    internal Code128CharSets CharSet;
    /// <summary>
    /// Width of a wide element in modules, used by AddFlags for each wide flag; at a 1-pixel module
    /// the default 2.5 rounds to 3 pixels.
    /// </summary>
    internal double BarWidthRatio;
    internal bool IsEncodingEnabled;
    internal int BarcodeHeight;
    /// <summary>
    /// Pixels added before the symbol in PixelWidth and Draw; the module count used by
    /// GetBarcodeWidth leaves it out.
    /// </summary>
    internal int Margin;
    internal bool ShowCheckSum;
    internal bool ExtendGuardBars;
    internal bool ShowBarcodeMargin;
    internal bool ShowTextBorder;
    internal bool HideZeroValues;
    internal bool HideUPCANGuardBars;
    /// <summary>
    /// Percentage of one module that FillBar trims from each bar, split across both edges; when the
    /// trim would swallow the bar, one pixel is kept.
    /// </summary>
    internal int BarWidth;
    internal bool TxtFullIndents;
    internal bool NonPrintingToTxt;
    internal int JPEGQuality;
    internal bool Transparent;
    /// <summary>
    /// Back reference written by the encoder's constructor; setting BarcodeRenderer.BarType
    /// replaces it with a new encoder built over this same object.
    /// </summary>
    internal BarcodeEncoderBase Encoder;

    internal bool ShowBarcodeBorder
    {
      get { return ShowLeftBorder && ShowRightBorder; }
      set { ShowLeftBorder = value; ShowRightBorder = value; }
    }

    /// <summary>True when the data can be encoded with the current type.</summary>
    internal bool IsBarTextOk { get { return Encoder.Encode() == ErrorCodes.EC_OK; } }

    /// <summary>The smallest width in pixels that draws every module (one pixel a module).</summary>
    internal int MinBarcodeWidth { get { return Encoder.Encode() == ErrorCodes.EC_OK ? Encoder.PixelWidth(1) : 0; } }

    internal BarcodeAttributes()
    {
      this.BarcodeType = BarcodeTypes.Interl25;
      this.Data = "1234567";
      this.AlternateText = "1234567";
      this.AddChecksum = false;
      this.TextColor = Color.Black;
      this.BarColor = Color.Black;
      this.BackColor = Color.White;
      this.BarAlignment = BarAlignment.BarCenter;
      this.Orientation = Orientations.Degrees0;
      this.ShowTopText = true;
      this.ShowBottomText = true;
      this.ShowLeftBorder = true;
      this.ShowRightBorder = true;
      this.TextAlignment = TextAlignment.TxtLeft;
      this.UseSmallFont = false;
      this.ShowStartStop = true;
      this.ShowCaption = true;
      this.AutoSize = false;
      this.Font = new Font("Arial", 12f, GraphicsUnit.Point);
      this.CharSet = Code128CharSets.C128Auto;
      this.BarWidthRatio = 2.5;
      this.IsEncodingEnabled = true;
      this.BarcodeHeight = 100;
      this.Margin = 0;
      this.ShowCheckSum = true;
      this.ExtendGuardBars = true;
      this.ShowBarcodeMargin = true;
      this.HideZeroValues = true;
      this.JPEGQuality = 100;
      this.ImageBuffer = new CapacityList(200);
    }
  }
}
