/*
 * Encodes 7-bit character codes with Code 39 by replacing each character with its one- or
 * two-symbol entry in ExtendedMappings, indexed by character code, and passing the result to
 * EncodeSymbols. For example, 'a' (97) becomes "+A". The caption keeps the original data.
 */
namespace BarcodeImaging
{
  using Barcodes.Barcode;

  internal sealed class Code39ExtendedEncoder : Code39Encoder
  {
    private static readonly string[] ExtendedMappings = new string[] {
      "%U", "$A", "$B", "$C", "$D", "$E", "$F", "$G", "$H", "$I", "$J", "$K", "$L", "$M", "$N", "$O",
      "$P", "$Q", "$R", "$S", "$T", "$U", "$V", "$W", "$X", "$Y", "$Z", "%A", "%B", "%C", "%D", "%E",
      " ", "/A", "/B", "/C", "/D", "/E", "/F", "/G", "/H", "/I", "/J", "/K", "/L", "-", ".", "/O",
      "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", "/Z", "%F", "%G", "%H", "%I", "%J",
      "%V", "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O",
      "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z", "%K", "%L", "%M", "%N", "%O",
      "%W", "+A", "+B", "+C", "+D", "+E", "+F", "+G", "+H", "+I", "+J", "+K", "+L", "+M", "+N", "+O",
      "+P", "+Q", "+R", "+S", "+T", "+U", "+V", "+W", "+X", "+Y", "+Z", "%P", "%Q", "%R", "%S", "%T" };

    public Code39ExtendedEncoder(BarcodeAttributes barcodeAttrib) : base(barcodeAttrib)
    {
    }

    internal override ErrorCodes Encode()
    {
      System.Text.StringBuilder symbols = new System.Text.StringBuilder();
      foreach (char c in this.Attributes.Data ?? "")
      {
        // Codes 128 and above have no entry and fail the encode; null data becomes empty and is
        // then rejected by EncodeSymbols.
        if (c >= ExtendedMappings.Length)
          return this.Invalid();
        symbols.Append(ExtendedMappings[c]);
      }
      return this.EncodeSymbols(symbols.ToString(), this.Attributes.Data);
    }
  }
}
