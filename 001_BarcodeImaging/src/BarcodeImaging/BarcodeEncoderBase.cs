namespace BarcodeImaging
{
  using System.Drawing;

  internal abstract class BarcodeEncoderBase
  {
    internal const byte Value2 = 2;
    internal const byte Value0 = 0;
    internal const byte Value3 = 3;
    internal const byte Value1 = 1;
    internal const byte Value5 = 5;
    internal const byte Value4 = 4;
    internal const byte Value7 = 7;
    internal const byte Value6 = 6;
    internal const byte Value8 = 8;
    internal const byte Value9 = 9;
    internal const byte Value10 = 10;
    internal const byte Value11 = 11;
    internal const byte Value12 = 12;
    internal const byte Value13 = 13;
    private static readonly byte Factor2 = 2;
    private static readonly byte Factor3 = 3;
    private static readonly byte Factor4 = 4;
    private static readonly byte Factor10 = 10;
    internal CapacityList ModuleBuffer;
    internal BarcodeAttributes Attributes;
    private int moduleWidth;
    internal int Width;
    internal int Height;
    private bool isDrawn;
    private double scale;
    private Rectangle drawArea;
    private SolidBrush barBrush;
    private SolidBrush backBrush;
    private SolidBrush textBrush;

    public BarcodeEncoderBase(BarcodeAttributes barcodeAttrib)
    {
      // Starting capacity for the encoded module sequence, sized larger than the attributes' image
      // buffer because a symbol holds many modules per character.
      this.ModuleBuffer = new CapacityList(700);
      this.Attributes = barcodeAttrib;
      // A scale of 1.0 and a module width of 1 mean one module maps to one unit until a drawing
      // pass changes them.
      this.scale = 1.0;
      this.Width = 200;
      this.Height = 100;
      this.moduleWidth = 1;
      this.isDrawn = false;
      // Brushes take the colours at construction time. Changing the colours in Attributes
      // afterwards does not recolour these brushes unless they are rebuilt.
      this.barBrush = new SolidBrush(this.Attributes.BarColor);
      this.backBrush = new SolidBrush(this.Attributes.BackColor);
      this.textBrush = new SolidBrush(this.Attributes.TextColor);
      this.drawArea = new Rectangle();
    }
  }
}
