namespace BarcodeImaging
{
  using Barcodes.Barcode;
  using System;
  using System.Drawing;
  using System.Drawing.Drawing2D;
  using System.Text;

  internal abstract class BarcodeEncoderBase
  {
    internal CapacityList ModuleBuffer;
    internal BarcodeAttributes Attributes;
    protected int moduleWidth;
    internal int Width;
    internal int Height;
    private bool isDrawn;
    private double scale;
    protected Rectangle drawArea;
    protected SolidBrush barBrush;
    private SolidBrush backBrush;
    protected SolidBrush textBrush;
    /// <summary>The human-readable text of the last encode.</summary>
    internal string Text = "";
    /// <summary>The symbology's quiet zone at each side, in modules.</summary>
    internal int QuietZone = 10;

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
      // Brushes take the colours at construction time; Draw rebuilds them from the colours in
      // Attributes, so they follow later changes.
      this.barBrush = new SolidBrush(this.Attributes.BarColor);
      this.backBrush = new SolidBrush(this.Attributes.BackColor);
      this.textBrush = new SolidBrush(this.Attributes.TextColor);
      this.drawArea = new Rectangle();
      this.Attributes.Encoder = this;
    }

    /// <summary>
    /// Encodes Attributes.Data into ModuleBuffer (element widths in modules, bars positive and
    /// spaces negative) and Text.
    /// </summary>
    internal virtual ErrorCodes Encode()
    {
      return this.Invalid();
    }

    protected ErrorCodes Invalid()
    {
      this.ModuleBuffer.Clear();
      return ErrorCodes.EC_INVALIDDATATOENCODE;
    }

    protected void Add(double width, bool bar)
    {
      this.ModuleBuffer.Add(bar ? width : -width);
    }

    /// <summary>Adds elements from wide (1) / narrow (0) flags, alternating from a bar or a space.</summary>
    protected void AddFlags(byte[] flags, bool bar)
    {
      foreach (byte flag in flags)
      {
        this.Add(flag == 1 ? this.Attributes.BarWidthRatio : 1, bar);
        bar = !bar;
      }
    }

    /// <summary>Adds a character's wide/narrow bars and the narrow gap after it; false for none.</summary>
    protected bool AddCharacter(byte[] bars)
    {
      if (bars == null)
        return false;
      this.AddFlags(bars, true);
      this.Add(1, false);
      return true;
    }

    /// <summary>Adds count module widths from table at start, alternating from a bar or a space.</summary>
    protected void AddWidths(byte[] table, int start, int count, bool bar)
    {
      for (int i = start; i < start + count; i++)
      {
        this.Add(table[i], bar);
        bar = !bar;
      }
    }

    /// <summary>The text as shown: control characters in caret form, or left out.</summary>
    protected string Visible(string data)
    {
      StringBuilder text = new StringBuilder();
      foreach (char c in data)
      {
        if (c >= ' ' && c != (char)127)
          text.Append(c);
        else if (this.Attributes.NonPrintingToTxt)
          text.Append('^').Append(c == (char)127 ? '?' : (char)(c + 64));
      }
      return text.ToString();
    }

    protected static bool IsDigits(string data)
    {
      foreach (char c in data)
        if (c < '0' || c > '9')
          return false;
      return data.Length > 0;
    }

    /// <summary>Mod-10 check digit with weights 3 and 1 from the right.</summary>
    protected static char Mod10(string digits)
    {
      int sum = 0;
      for (int i = 0; i < digits.Length; i++)
        sum += (digits[digits.Length - 1 - i] - '0') * (i % 2 == 0 ? 3 : 1);
      return (char)('0' + (10 - sum % 10) % 10);
    }

    private static int Pixels(double width, int module)
    {
      return (int)(Math.Abs(width) * module + 0.5);
    }

    /// <summary>The symbol's width in modules, quiet zones left out.</summary>
    internal double SymbolModules()
    {
      double modules = 0;
      foreach (double width in this.ModuleBuffer)
        modules += Math.Abs(width);
      return modules;
    }

    internal double Modules()
    {
      return (this.Attributes.ShowBarcodeMargin ? 2 * this.QuietZone : 0) + this.SymbolModules();
    }

    /// <summary>The width in pixels at the given module size, quiet zones and margin included.</summary>
    internal int PixelWidth(int module)
    {
      int width = this.Attributes.Margin + (this.Attributes.ShowBarcodeMargin ? 2 * this.QuietZone * module : 0);
      foreach (double element in this.ModuleBuffer)
        width += Pixels(element, module);
      return width;
    }

    /// <summary>
    /// Draws the symbol into area (pixels of g): the largest whole module that fits, turned by the
    /// orientation, with the text bands above and below.
    /// </summary>
    internal ErrorCodes Draw(Graphics g, RectangleF area)
    {
      ErrorCodes result = this.Encode();
      if (result != ErrorCodes.EC_OK)
        return result;
      BarcodeAttributes a = this.Attributes;
      bool turned = a.Orientation == Orientations.Degrees90 || a.Orientation == Orientations.Degrees270;
      this.Width = (int)(turned ? area.Height : area.Width);
      this.Height = (int)(turned ? area.Width : area.Height);
      int textHeight = a.ShowCaption ? (int)Math.Ceiling(a.Font.GetHeight(g)) : 0;
      int top = a.ShowTopText ? textHeight : 0;
      int bottom = a.ShowBottomText ? textHeight : 0;
      this.moduleWidth = 0;
      for (int module = 1; this.PixelWidth(module) <= this.Width; module++)
        this.moduleWidth = module;
      if (this.moduleWidth == 0 || this.Height - top - bottom < 1)
        return ErrorCodes.EC_INVALIDSIZE;
      this.scale = this.moduleWidth;
      this.barBrush = new SolidBrush(a.BarColor);
      this.backBrush = new SolidBrush(a.BackColor);
      this.textBrush = new SolidBrush(a.TextColor);

      GraphicsState state = g.Save();
      g.TranslateTransform(area.X + (a.Orientation == Orientations.Degrees90 || a.Orientation == Orientations.Degrees180 ? area.Width : 0),
        area.Y + (a.Orientation == Orientations.Degrees180 || a.Orientation == Orientations.Degrees270 ? area.Height : 0));
      g.RotateTransform((int)a.Orientation);
      if (!a.Transparent)
        g.FillRectangle(this.backBrush, 0, 0, this.Width, this.Height);
      int quiet = a.ShowBarcodeMargin ? this.QuietZone * this.moduleWidth : 0;
      int symbol = this.PixelWidth(this.moduleWidth) - a.Margin - 2 * quiet;
      int x = a.Margin + quiet;
      if (a.BarAlignment == BarAlignment.BarRight)
        x = this.Width - quiet - symbol;
      else if (a.BarAlignment == BarAlignment.BarCenter)
        x = a.Margin + (this.Width - a.Margin - symbol) / 2;
      this.drawArea = new Rectangle(x, top, symbol, this.Height - top - bottom);
      this.DrawBars(g);
      if (a.ShowLeftBorder)
        g.FillRectangle(this.barBrush, 0, top, this.moduleWidth, this.drawArea.Height);
      if (a.ShowRightBorder)
        g.FillRectangle(this.barBrush, this.Width - this.moduleWidth, top, this.moduleWidth, this.drawArea.Height);
      if (a.ShowCaption && top > 0)
        this.DrawText(g, new Rectangle(x, 0, symbol, top));
      if (a.ShowCaption && bottom > 0)
        this.DrawText(g, new Rectangle(x, this.Height - bottom, symbol, bottom));
      g.Restore(state);
      this.isDrawn = true;
      return ErrorCodes.EC_OK;
    }

    /// <summary>The left edge and width in pixels of each element, in drawArea.</summary>
    protected int ElementX(int index, out int width)
    {
      int x = this.drawArea.X;
      for (int i = 0; i < index; i++)
        x += Pixels((double)this.ModuleBuffer[i], this.moduleWidth);
      width = Pixels((double)this.ModuleBuffer[index], this.moduleWidth);
      return x;
    }

    protected void FillBar(Graphics g, int x, int width, int y, int height)
    {
      int reduction = (int)(this.moduleWidth * this.Attributes.BarWidth / 100.0 + 0.5);
      if (reduction >= width)
        reduction = width - 1;
      g.FillRectangle(this.barBrush, x + reduction / 2, y, width - reduction, height);
    }

    protected virtual void DrawBars(Graphics g)
    {
      int x = this.drawArea.X;
      foreach (double element in this.ModuleBuffer)
      {
        int width = Pixels(element, this.moduleWidth);
        if (element > 0)
          this.FillBar(g, x, width, this.drawArea.Y, this.drawArea.Height);
        x += width;
      }
    }

    protected virtual void DrawText(Graphics g, Rectangle band)
    {
      BarcodeAttributes a = this.Attributes;
      StringFormat format = new StringFormat(StringFormatFlags.NoWrap | StringFormatFlags.NoClip);
      format.LineAlignment = StringAlignment.Center;
      if (a.TextAlignment == TextAlignment.TxtFull && this.Text.Length > 0)
      {
        format.Alignment = StringAlignment.Center;
        float indent = a.TxtFullIndents ? g.MeasureString(this.Text, a.Font).Width / this.Text.Length / 2 : 0;
        float slot = (band.Width - 2 * indent) / this.Text.Length;
        for (int i = 0; i < this.Text.Length; i++)
          g.DrawString(this.Text[i].ToString(), a.Font, this.textBrush,
            new RectangleF(band.X + indent + i * slot, band.Y, slot, band.Height), format);
      }
      else
      {
        format.Alignment = a.TextAlignment == TextAlignment.TxtLeft ? StringAlignment.Near
          : a.TextAlignment == TextAlignment.TxtRight ? StringAlignment.Far : StringAlignment.Center;
        g.DrawString(this.Text, a.Font, this.textBrush, band, format);
      }
      if (a.ShowTextBorder)
        g.DrawRectangle(new Pen(a.TextColor), band.X, band.Y, band.Width - 1, band.Height - 1);
    }
  }
}
