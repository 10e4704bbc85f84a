/*
 * Builds Code 39 symbols by looking up each character in Patterns and adding its nine wide/narrow
 * flags through AddCharacter, with a narrow gap after each. The last table entry serves as both
 * start and stop, so it is refused as data. EncodeSymbols is shared with the extended encoder,
 * which passes translated symbols together with the original text for the caption. The mod-43
 * check value is stored in CheckDigit after each successful encode, whether or not it is drawn.
 */
namespace BarcodeImaging
{
  using Barcodes.Barcode;
  using System;

  internal class Code39Encoder : BarcodeEncoderBase
  {
    /// <summary>
    /// Index in Patterns of the mod-43 check character from the last successful encode.
    /// </summary>
    internal byte CheckDigit;
    internal static readonly Code39Pattern[] Patterns = new Code39Pattern[] { new Code39Pattern('0', new byte[] { 0, 0, 0, 1, 1, 0, 1, 0, 0 }), new Code39Pattern('1', new byte[] { 1, 0, 0, 1, 0, 0, 0, 0, 1 }), new Code39Pattern('2', new byte[] { 0, 0, 1, 1, 0, 0, 0, 0, 1 }), new Code39Pattern('3', new byte[] { 1, 0, 1, 1, 0, 0, 0, 0, 0 }), new Code39Pattern('4', new byte[] { 0, 0, 0, 1, 1, 0, 0, 0, 1 }), new Code39Pattern('5', new byte[] { 1, 0, 0, 1, 1, 0, 0, 0, 0 }), new Code39Pattern('6', new byte[] { 0, 0, 1, 1, 1, 0, 0, 0, 0 }), new Code39Pattern('7', new byte[] { 0, 0, 0, 1, 0, 0, 1, 0, 1 }), new Code39Pattern('8', new byte[] { 1, 0, 0, 1, 0, 0, 1, 0, 0 }), new Code39Pattern('9', new byte[] { 0, 0, 1, 1, 0, 0, 1, 0, 0 }), new Code39Pattern('A', new byte[] { 1, 0, 0, 0, 0, 1, 0, 0, 1 }), new Code39Pattern('B', new byte[] { 0, 0, 1, 0, 0, 1, 0, 0, 1 }), new Code39Pattern('C', new byte[] { 1, 0, 1, 0, 0, 1, 0, 0, 0 }), new Code39Pattern('D', new byte[] { 0, 0, 0, 0, 1, 1, 0, 0, 1 }), new Code39Pattern('E', new byte[] { 1, 0, 0, 0, 1, 1, 0, 0, 0 }), new Code39Pattern('F', new byte[] { 0, 0, 1, 0, 1, 1, 0, 0, 0 }), new Code39Pattern('G', new byte[] { 0, 0, 0, 0, 0, 1, 1, 0, 1 }), new Code39Pattern('H', new byte[] { 1, 0, 0, 0, 0, 1, 1, 0, 0 }), new Code39Pattern('I', new byte[] { 0, 0, 1, 0, 0, 1, 1, 0, 0 }), new Code39Pattern('J', new byte[] { 0, 0, 0, 0, 1, 1, 1, 0, 0 }), new Code39Pattern('K', new byte[] { 1, 0, 0, 0, 0, 0, 0, 1, 1 }), new Code39Pattern('L', new byte[] { 0, 0, 1, 0, 0, 0, 0, 1, 1 }), new Code39Pattern('M', new byte[] { 1, 0, 1, 0, 0, 0, 0, 1, 0 }), new Code39Pattern('N', new byte[] { 0, 0, 0, 0, 1, 0, 0, 1, 1 }), new Code39Pattern('O', new byte[] { 1, 0, 0, 0, 1, 0, 0, 1, 0 }), new Code39Pattern('P', new byte[] { 0, 0, 1, 0, 1, 0, 0, 1, 0 }), new Code39Pattern('Q', new byte[] { 0, 0, 0, 0, 0, 0, 1, 1, 1 }), new Code39Pattern('R', new byte[] { 1, 0, 0, 0, 0, 0, 1, 1, 0 }), new Code39Pattern('S', new byte[] { 0, 0, 1, 0, 0, 0, 1, 1, 0 }), new Code39Pattern('T', new byte[] { 0, 0, 0, 0, 1, 0, 1, 1, 0 }), new Code39Pattern('U', new byte[] { 1, 1, 0, 0, 0, 0, 0, 0, 1 }), new Code39Pattern('V', new byte[] { 0, 1, 1, 0, 0, 0, 0, 0, 1 }), new Code39Pattern('W', new byte[] { 1, 1, 1, 0, 0, 0, 0, 0, 0 }), new Code39Pattern('X', new byte[] { 0, 1, 0, 0, 1, 0, 0, 0, 1 }), new Code39Pattern('Y', new byte[] { 1, 1, 0, 0, 1, 0, 0, 0, 0 }), new Code39Pattern('Z', new byte[] { 0, 1, 1, 0, 1, 0, 0, 0, 0 }), new Code39Pattern('-', new byte[] { 0, 1, 0, 0, 0, 0, 1, 0, 1 }), new Code39Pattern('.', new byte[] { 1, 1, 0, 0, 0, 0, 1, 0, 0 }), new Code39Pattern(' ', new byte[] { 0, 1, 1, 0, 0, 0, 1, 0, 0 }), new Code39Pattern('$', new byte[] { 0, 1, 0, 1, 0, 1, 0, 0, 0 }), new Code39Pattern('/', new byte[] { 0, 1, 0, 1, 0, 0, 0, 1, 0 }), new Code39Pattern('+', new byte[] { 0, 1, 0, 0, 0, 1, 0, 1, 0 }), new Code39Pattern('%', new byte[] { 0, 0, 0, 1, 0, 1, 0, 1, 0 }), new Code39Pattern('\0', new byte[] { 0, 1, 0, 0, 1, 0, 1, 0, 0 }) };

    public Code39Encoder(BarcodeAttributes barcodeAttrib) : base(barcodeAttrib)
    {
    }

    internal override ErrorCodes Encode()
    {
      return this.EncodeSymbols(this.Attributes.Data, this.Attributes.Data);
    }

    /// <summary>
    /// Draws the Code 39 characters of symbols between start and stop, with the optional mod-43
    /// check; text is what the caption shows for them.
    /// </summary>
    protected ErrorCodes EncodeSymbols(string symbols, string text)
    {
      this.ModuleBuffer.Clear();
      if (string.IsNullOrEmpty(symbols))
        return this.Invalid();
      // Start and stop share the last pattern. Every data index is 0 to 42, so sum % 43 always
      // names a data character and never the start pattern.
      int start = Patterns.Length - 1;
      this.AddCharacter(Patterns[start].Bars);
      int sum = 0;
      foreach (char c in symbols)
      {
        int index = Array.FindIndex(Patterns, p => p.Character == c);
        // A character missing from the table, or the '\0' that keys the start pattern, fails the
        // whole encode and leaves ModuleBuffer empty.
        if (index < 0 || index == start)
          return this.Invalid();
        // The check sums table indexes: for "A1", 10 + 1 = 11, so CheckDigit is 11 and the check
        // character is 'B'.
        sum += index;
        this.AddCharacter(Patterns[index].Bars);
      }
      this.CheckDigit = (byte)(sum % 43);
      if (this.Attributes.AddChecksum)
        this.AddCharacter(Patterns[this.CheckDigit].Bars);
      this.AddCharacter(Patterns[start].Bars);
      // Removes the narrow gap after the stop pattern so the symbol ends on a bar.
      this.ModuleBuffer.RemoveAt(this.ModuleBuffer.Count - 1);
      // The caption uses the text argument, so extended data shows its original characters rather
      // than the two-symbol pairs that were drawn.
      this.Text = this.Visible(text);
      if (this.Attributes.AddChecksum && this.Attributes.ShowCheckSum)
        this.Text += Patterns[this.CheckDigit].Character;
      if (this.Attributes.ShowStartStop)
        this.Text = "*" + this.Text + "*";
      return ErrorCodes.EC_OK;
    }

    internal class Code39Pattern
    {
      internal char Character;
      internal byte[] Bars;

      internal Code39Pattern(char character, byte[] bars)
      {
        this.Character = character;
        this.Bars = bars;
      }
    }
  }
}
