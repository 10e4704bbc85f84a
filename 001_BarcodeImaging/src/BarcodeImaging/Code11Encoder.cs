namespace BarcodeImaging
{
  internal sealed class Code11Encoder : BarcodeEncoderBase
  {
    /// <summary>
    /// Each Code 11 character has five elements, where 1 is wide and 0 is narrow. 'S' is the
    /// start/stop pattern rather than a data character.
    /// </summary>
    private static readonly Code11Pattern[] Patterns = new Code11Pattern[] { new Code11Pattern('0', new byte[] { 0, 0, 0, 0, 1 }), new Code11Pattern('1', new byte[] { 1, 0, 0, 0, 1 }), new Code11Pattern('2', new byte[] { 0, 1, 0, 0, 1 }), new Code11Pattern('3', new byte[] { 1, 1, 0, 0, 0 }), new Code11Pattern('4', new byte[] { 0, 0, 1, 0, 1 }), new Code11Pattern('5', new byte[] { 1, 0, 1, 0, 0 }), new Code11Pattern('6', new byte[] { 0, 1, 1, 0, 0 }), new Code11Pattern('7', new byte[] { 0, 0, 0, 1, 1 }), new Code11Pattern('8', new byte[] { 1, 0, 0, 1, 0 }), new Code11Pattern('9', new byte[] { 1, 0, 0, 0, 0 }), new Code11Pattern('-', new byte[] { 0, 0, 1, 0, 0 }), new Code11Pattern('S', new byte[] { 0, 0, 1, 1, 0 }) };

    public Code11Encoder(BarcodeAttributes barcodeAttrib) : base(barcodeAttrib)
    {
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
