namespace BarcodeImaging
{
  internal sealed class CodabarEncoder : BarcodeEncoderBase
  {
    /// <summary>
    /// Each Codabar character has seven elements (four bars and three spaces, alternating). A 1
    /// marks a wide element and a 0 a narrow one, e.g. '0' is six elements then two wide ones at
    /// the end. The table holds only the uppercase start/stop letters A to D.
    /// </summary>
    private static readonly CodabarPattern[] Patterns = new CodabarPattern[] { new CodabarPattern('0', new byte[] { 0, 0, 0, 0, 0, 1, 1 }), new CodabarPattern('1', new byte[] { 0, 0, 0, 0, 1, 1, 0 }), new CodabarPattern('2', new byte[] { 0, 0, 0, 1, 0, 0, 1 }), new CodabarPattern('3', new byte[] { 1, 1, 0, 0, 0, 0, 0 }), new CodabarPattern('4', new byte[] { 0, 0, 1, 0, 0, 1, 0 }), new CodabarPattern('5', new byte[] { 1, 0, 0, 0, 0, 1, 0 }), new CodabarPattern('6', new byte[] { 0, 1, 0, 0, 0, 0, 1 }), new CodabarPattern('7', new byte[] { 0, 1, 0, 0, 1, 0, 0 }), new CodabarPattern('8', new byte[] { 0, 1, 1, 0, 0, 0, 0 }), new CodabarPattern('9', new byte[] { 1, 0, 0, 1, 0, 0, 0 }), new CodabarPattern('-', new byte[] { 0, 0, 0, 1, 1, 0, 0 }), new CodabarPattern('$', new byte[] { 0, 0, 1, 1, 0, 0, 0 }), new CodabarPattern(':', new byte[] { 1, 0, 0, 0, 1, 0, 1 }), new CodabarPattern('/', new byte[] { 1, 0, 1, 0, 0, 0, 1 }), new CodabarPattern('.', new byte[] { 1, 0, 1, 0, 1, 0, 0 }), new CodabarPattern('+', new byte[] { 0, 0, 1, 0, 1, 0, 1 }), new CodabarPattern('A', new byte[] { 0, 0, 1, 1, 0, 1, 0 }), new CodabarPattern('B', new byte[] { 0, 1, 0, 1, 0, 0, 1 }), new CodabarPattern('C', new byte[] { 0, 0, 0, 1, 0, 1, 1 }), new CodabarPattern('D', new byte[] { 0, 0, 0, 1, 1, 1, 0 }) };
    /// <summary>
    /// The start/stop letters are listed in both cases, so 'a' and 'A' are both accepted as a
    /// start/stop character even though the pattern table keys only the uppercase form.
    /// </summary>
    private static readonly char[] StartStopCharacters = new char[] { 'a', 'A', 'b', 'B', 'c', 'C', 'd', 'D' };

    public CodabarEncoder(BarcodeAttributes barcodeAttrib) : base(barcodeAttrib)
    {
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
