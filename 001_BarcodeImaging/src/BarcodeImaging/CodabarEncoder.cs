/*
 * Builds a Codabar symbol by passing each character's seven wide/narrow flags to AddCharacter,
 * which adds them as alternating bars and spaces followed by one narrow gap. When the data's first
 * and last characters are both A to D in either case, they become the start and stop. Otherwise A
 * is used at both ends. The gap after the stop character is removed so the symbol ends on a bar.
 */
namespace BarcodeImaging
{
  using Barcodes.Barcode;
  using System;

  internal sealed class CodabarEncoder : BarcodeEncoderBase
  {
    private static readonly CodabarPattern[] Patterns = new CodabarPattern[] { new CodabarPattern('0', new byte[] { 0, 0, 0, 0, 0, 1, 1 }), new CodabarPattern('1', new byte[] { 0, 0, 0, 0, 1, 1, 0 }), new CodabarPattern('2', new byte[] { 0, 0, 0, 1, 0, 0, 1 }), new CodabarPattern('3', new byte[] { 1, 1, 0, 0, 0, 0, 0 }), new CodabarPattern('4', new byte[] { 0, 0, 1, 0, 0, 1, 0 }), new CodabarPattern('5', new byte[] { 1, 0, 0, 0, 0, 1, 0 }), new CodabarPattern('6', new byte[] { 0, 1, 0, 0, 0, 0, 1 }), new CodabarPattern('7', new byte[] { 0, 1, 0, 0, 1, 0, 0 }), new CodabarPattern('8', new byte[] { 0, 1, 1, 0, 0, 0, 0 }), new CodabarPattern('9', new byte[] { 1, 0, 0, 1, 0, 0, 0 }), new CodabarPattern('-', new byte[] { 0, 0, 0, 1, 1, 0, 0 }), new CodabarPattern('$', new byte[] { 0, 0, 1, 1, 0, 0, 0 }), new CodabarPattern(':', new byte[] { 1, 0, 0, 0, 1, 0, 1 }), new CodabarPattern('/', new byte[] { 1, 0, 1, 0, 0, 0, 1 }), new CodabarPattern('.', new byte[] { 1, 0, 1, 0, 1, 0, 0 }), new CodabarPattern('+', new byte[] { 0, 0, 1, 0, 1, 0, 1 }), new CodabarPattern('A', new byte[] { 0, 0, 1, 1, 0, 1, 0 }), new CodabarPattern('B', new byte[] { 0, 1, 0, 1, 0, 0, 1 }), new CodabarPattern('C', new byte[] { 0, 0, 0, 1, 0, 1, 1 }), new CodabarPattern('D', new byte[] { 0, 0, 0, 1, 1, 1, 0 }) };
    /// <summary>
    /// Lower-case forms are accepted here and upper-cased by Encode, because Patterns holds only
    /// the upper-case letters.
    /// </summary>
    private static readonly char[] StartStopCharacters = new char[] { 'a', 'A', 'b', 'B', 'c', 'C', 'd', 'D' };

    public CodabarEncoder(BarcodeAttributes barcodeAttrib) : base(barcodeAttrib)
    {
    }

    /// <summary>
    /// Data that begins and ends with A to D uses them as start and stop; other data gets A at both
    /// ends.
    /// </summary>
    internal override ErrorCodes Encode()
    {
      this.ModuleBuffer.Clear();
      string data = this.Attributes.Data ?? "";
      string body = data;
      char start = 'A', stop = 'A';
      if (data.Length >= 2 && Array.IndexOf(StartStopCharacters, data[0]) >= 0 && Array.IndexOf(StartStopCharacters, data[data.Length - 1]) >= 0)
      {
        start = char.ToUpperInvariant(data[0]);
        stop = char.ToUpperInvariant(data[data.Length - 1]);
        body = data.Substring(1, data.Length - 2);
      }
      // Data such as "AB" leaves an empty body once the start and stop are taken off, so it is
      // rejected; a single "A" is not stripped and is then rejected by the loop below.
      if (body.Length == 0)
        return this.Invalid();
      this.AddCharacter(Bars(start));
      foreach (char c in body)
      {
        // Start/stop letters may not appear inside the body. A character with no pattern makes
        // Bars return null, so AddCharacter returns false.
        if (Array.IndexOf(StartStopCharacters, c) >= 0 || !this.AddCharacter(Bars(c)))
          return this.Invalid();
      }
      this.AddCharacter(Bars(stop));
      this.ModuleBuffer.RemoveAt(this.ModuleBuffer.Count - 1);
      // ShowStartStop decides whether the caption includes the start and stop letters, which
      // appear upper-cased even when the data had them in lower case.
      this.Text = this.Attributes.ShowStartStop ? start + body + stop : body;
      return ErrorCodes.EC_OK;
    }

    private static byte[] Bars(char c)
    {
      return Array.Find(Patterns, p => p.Character == c)?.Bars;
    }

    private class CodabarPattern
    {
      internal char Character;
      internal byte[] Bars;

      internal CodabarPattern(char character, byte[] bars)
      {
        this.Character = character;
        this.Bars = bars;
      }
    }
  }
}
