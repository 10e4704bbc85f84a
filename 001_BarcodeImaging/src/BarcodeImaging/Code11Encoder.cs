/*
 * Builds a Code 11 symbol from digits and dashes, framed by the pattern stored under 'S', so
 * Encode refuses data containing 'S'. Optional check characters are computed from each character's
 * position in Patterns before anything is drawn, and the caption shows them only with
 * ShowCheckSum.
 */
namespace BarcodeImaging
{
  using Barcodes.Barcode;
  using System;

  internal sealed class Code11Encoder : BarcodeEncoderBase
  {
    private static readonly Code11Pattern[] Patterns = new Code11Pattern[] { new Code11Pattern('0', new byte[] { 0, 0, 0, 0, 1 }), new Code11Pattern('1', new byte[] { 1, 0, 0, 0, 1 }), new Code11Pattern('2', new byte[] { 0, 1, 0, 0, 1 }), new Code11Pattern('3', new byte[] { 1, 1, 0, 0, 0 }), new Code11Pattern('4', new byte[] { 0, 0, 1, 0, 1 }), new Code11Pattern('5', new byte[] { 1, 0, 1, 0, 0 }), new Code11Pattern('6', new byte[] { 0, 1, 1, 0, 0 }), new Code11Pattern('7', new byte[] { 0, 0, 0, 1, 1 }), new Code11Pattern('8', new byte[] { 1, 0, 0, 1, 0 }), new Code11Pattern('9', new byte[] { 1, 0, 0, 0, 0 }), new Code11Pattern('-', new byte[] { 0, 0, 1, 0, 0 }), new Code11Pattern('S', new byte[] { 0, 0, 1, 1, 0 }) };

    public Code11Encoder(BarcodeAttributes barcodeAttrib) : base(barcodeAttrib)
    {
    }

    /// <summary>
    /// Digits and dashes between the start/stop patterns; AddChecksum appends the C check, and the
    /// K check too for ten or more characters.
    /// </summary>
    internal override ErrorCodes Encode()
    {
      this.ModuleBuffer.Clear();
      string data = this.Attributes.Data ?? "";
      string checks = "";
      if (data.Length == 0 || data.IndexOf('S') >= 0)
        return this.Invalid();
      if (this.Attributes.AddChecksum)
      {
        checks += Check(data, 10);
        if (data.Length >= 10)
          checks += Check(data + checks, 9);
      }
      this.AddCharacter(Bars('S'));
      foreach (char c in data + checks)
      {
        if (!this.AddCharacter(Bars(c)))
          return this.Invalid();
      }
      this.AddCharacter(Bars('S'));
      // Drops the narrow gap that AddCharacter put after the stop pattern.
      this.ModuleBuffer.RemoveAt(this.ModuleBuffer.Count - 1);
      this.Text = data + (this.Attributes.ShowCheckSum ? checks : "");
      return ErrorCodes.EC_OK;
    }

    /// <summary>Weighted sum mod 11, weights 1 to maxWeight from the right; 10 is the dash.</summary>
    private static char Check(string data, int maxWeight)
    {
      int sum = 0;
      for (int i = 0; i < data.Length; i++)
        sum += Array.FindIndex(Patterns, p => p.Character == data[data.Length - 1 - i]) * (i % maxWeight + 1);
      return Patterns[sum % 11].Character;
    }

    private static byte[] Bars(char c)
    {
      return Array.Find(Patterns, p => p.Character == c)?.Bars;
    }

    private class Code11Pattern
    {
      internal char Character;
      internal byte[] Bars;

      internal Code11Pattern(char character, byte[] bars)
      {
        this.Character = character;
        this.Bars = bars;
      }
    }
  }
}
