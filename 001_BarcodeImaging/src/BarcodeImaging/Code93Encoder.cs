/*
 * Builds Code 93 symbols from six-width patterns. The data's table indexes are collected as values
 * and two check values are appended. The start pattern, every value and the stop pattern are then
 * added with AddWidths, each starting from a bar, followed by a final one-module bar. CheckSumC
 * and CheckSumK keep the two checks after each successful encode.
 */
namespace BarcodeImaging
{
  using Barcodes.Barcode;
  using System;
  using System.Collections.Generic;

  internal class Code93Encoder : BarcodeEncoderBase
  {
    /// <summary>
    /// Only the first 43 entries are searched for data characters. Entries 43 to 46 repeat earlier
    /// characters with other widths and are reached only as check values; entries 47 and 48 serve
    /// as start and stop.
    /// </summary>
    internal static readonly Code93Pattern[] Patterns = new Code93Pattern[] { new Code93Pattern('0', new byte[] { 1, 3, 1, 1, 1, 2 }), new Code93Pattern('1', new byte[] { 1, 1, 1, 2, 1, 3 }), new Code93Pattern('2', new byte[] { 1, 1, 1, 3, 1, 2 }), new Code93Pattern('3', new byte[] { 1, 1, 1, 4, 1, 1 }), new Code93Pattern('4', new byte[] { 1, 2, 1, 1, 1, 3 }), new Code93Pattern('5', new byte[] { 1, 2, 1, 2, 1, 2 }), new Code93Pattern('6', new byte[] { 1, 2, 1, 3, 1, 1 }), new Code93Pattern('7', new byte[] { 1, 1, 1, 1, 1, 4 }), new Code93Pattern('8', new byte[] { 1, 3, 1, 2, 1, 1 }), new Code93Pattern('9', new byte[] { 1, 4, 1, 1, 1, 1 }), new Code93Pattern('A', new byte[] { 2, 1, 1, 1, 1, 3 }), new Code93Pattern('B', new byte[] { 2, 1, 1, 2, 1, 2 }), new Code93Pattern('C', new byte[] { 2, 1, 1, 3, 1, 1 }), new Code93Pattern('D', new byte[] { 2, 2, 1, 1, 1, 2 }), new Code93Pattern('E', new byte[] { 2, 2, 1, 2, 1, 1 }), new Code93Pattern('F', new byte[] { 2, 3, 1, 1, 1, 1 }), new Code93Pattern('G', new byte[] { 1, 1, 2, 1, 1, 3 }), new Code93Pattern('H', new byte[] { 1, 1, 2, 2, 1, 2 }), new Code93Pattern('I', new byte[] { 1, 1, 2, 3, 1, 1 }), new Code93Pattern('J', new byte[] { 1, 2, 2, 1, 1, 2 }), new Code93Pattern('K', new byte[] { 1, 3, 2, 1, 1, 1 }), new Code93Pattern('L', new byte[] { 1, 1, 1, 1, 2, 3 }), new Code93Pattern('M', new byte[] { 1, 1, 1, 2, 2, 2 }), new Code93Pattern('N', new byte[] { 1, 1, 1, 3, 2, 1 }), new Code93Pattern('O', new byte[] { 1, 2, 1, 1, 2, 2 }), new Code93Pattern('P', new byte[] { 1, 3, 1, 1, 2, 1 }), new Code93Pattern('Q', new byte[] { 2, 1, 2, 1, 1, 2 }), new Code93Pattern('R', new byte[] { 2, 1, 2, 2, 1, 1 }), new Code93Pattern('S', new byte[] { 2, 1, 1, 1, 2, 2 }), new Code93Pattern('T', new byte[] { 2, 1, 1, 2, 2, 1 }), new Code93Pattern('U', new byte[] { 2, 2, 1, 1, 2, 1 }), new Code93Pattern('V', new byte[] { 2, 2, 2, 1, 1, 1 }), new Code93Pattern('W', new byte[] { 1, 1, 2, 1, 2, 2 }), new Code93Pattern('X', new byte[] { 1, 1, 2, 2, 2, 1 }), new Code93Pattern('Y', new byte[] { 1, 2, 2, 1, 2, 1 }), new Code93Pattern('Z', new byte[] { 1, 2, 3, 1, 1, 1 }), new Code93Pattern('-', new byte[] { 1, 2, 1, 1, 3, 1 }), new Code93Pattern('.', new byte[] { 3, 1, 1, 1, 1, 2 }), new Code93Pattern(' ', new byte[] { 3, 1, 1, 2, 1, 1 }), new Code93Pattern('$', new byte[] { 3, 2, 1, 1, 1, 1 }), new Code93Pattern('/', new byte[] { 1, 1, 2, 1, 3, 1 }), new Code93Pattern('+', new byte[] { 1, 1, 3, 1, 2, 1 }), new Code93Pattern('%', new byte[] { 2, 1, 1, 1, 3, 1 }), new Code93Pattern('$', new byte[] { 1, 2, 1, 2, 2, 1 }), new Code93Pattern('%', new byte[] { 3, 1, 2, 1, 1, 1 }), new Code93Pattern('/', new byte[] { 3, 1, 1, 1, 2, 1 }), new Code93Pattern('+', new byte[] { 1, 2, 2, 2, 1, 1 }), new Code93Pattern('\0', new byte[] { 1, 1, 1, 1, 4, 1 }), new Code93Pattern('\0', new byte[] { 1, 1, 1, 1, 4, 1 }) };
    internal byte CheckSumC = 0;
    internal byte CheckSumK = 0;

    public Code93Encoder(BarcodeAttributes barcodeAttrib) : base(barcodeAttrib)
    {
    }

    /// <summary>The Code 93 values of data; false when a character has none.</summary>
    protected virtual bool Values(string data, List<int> values)
    {
      foreach (char c in data)
      {
        // The search is limited to entries 0 to 42, so '$', '%', '/' and '+' map to their first
        // entries and '\0' matches nothing.
        int index = Array.FindIndex(Patterns, 0, 43, p => p.Character == c);
        if (index < 0)
          return false;
        values.Add(index);
      }
      return true;
    }

    internal override ErrorCodes Encode()
    {
      this.ModuleBuffer.Clear();
      List<int> values = new List<int>();
      if (string.IsNullOrEmpty(this.Attributes.Data) || !this.Values(this.Attributes.Data, values))
        return this.Invalid();
      // C weighs the data values 1 to 20 from the right, and K weighs those values plus C 1 to 15.
      // For "AB" (values 10, 11): C = 11×1 + 10×2 = 31, 'V'; K = 31×1 + 11×2 + 10×3 = 83, and 83 %
      // 47 = 36, '-'.
      this.CheckSumC = Check(values, 20);
      values.Add(this.CheckSumC);
      // K is computed after C is appended, because C is its rightmost weighted value.
      this.CheckSumK = Check(values, 15);
      values.Add(this.CheckSumK);
      this.AddWidths(Patterns[47].Bars, 0, 6, true);
      foreach (int value in values)
        this.AddWidths(Patterns[value].Bars, 0, 6, true);
      this.AddWidths(Patterns[48].Bars, 0, 6, true);
      // This bar ends the symbol after the stop pattern, and SymbolModules and the drawn width
      // include it.
      this.Add(1, true);
      this.Text = this.Visible(this.Attributes.Data);
      if (this.Attributes.ShowCheckSum)
        this.Text += Patterns[this.CheckSumC].Character.ToString() + Patterns[this.CheckSumK].Character;
      if (this.Attributes.ShowStartStop)
        this.Text = "*" + this.Text + "*";
      return ErrorCodes.EC_OK;
    }

    /// <summary>Weighted sum mod 47, weights 1 to maxWeight from the right.</summary>
    private static byte Check(List<int> values, int maxWeight)
    {
      int sum = 0;
      for (int i = 0; i < values.Count; i++)
        sum += values[values.Count - 1 - i] * (i % maxWeight + 1);
      return (byte)(sum % 47);
    }

    internal class Code93Pattern
    {
      internal char Character;
      internal byte[] Bars;

      internal Code93Pattern(char character, byte[] bars)
      {
        this.Character = character;
        this.Bars = bars;
      }
    }
  }
}
