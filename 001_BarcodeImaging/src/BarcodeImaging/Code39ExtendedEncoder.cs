namespace BarcodeImaging
{
  using Barcodes.Barcode;

  internal sealed class Code39ExtendedEncoder : Code39Encoder
  {
    /// <summary>
    /// One mapping string per entry. The array position is the lookup key, so the order must be
    /// kept. Adding or removing an entry moves every later mapping to the wrong key.
    /// </summary>
    private static readonly string[] ExtendedMappings = new string[] { StringTable.І(), StringTable.Ї(), StringTable.Ј(), StringTable.Љ(), StringTable.Њ(), StringTable.Ћ(), StringTable.Ќ(), StringTable.Ў(), StringTable.Џ(), StringTable.А(), StringTable.Б(), StringTable.В(), StringTable.Г(), StringTable.Д(), StringTable.Е(), StringTable.Ж(), StringTable.З(), StringTable.И(), StringTable.Й(), StringTable.К(), StringTable.Л(), StringTable.М(), StringTable.Н(), StringTable.О(), StringTable.П(), StringTable.Р(), StringTable.С(), StringTable.Т(), StringTable.У(), StringTable.Ф(), StringTable.Ч(), StringTable.Ц(), StringTable.DecodeStringAt1114(), StringTable.Ш(), StringTable.Щ(), StringTable.Ъ(), StringTable.Ы(), StringTable.Ь(), StringTable.Э(), StringTable.Ю(), StringTable.Я(), StringTable.а(), StringTable.б(), StringTable.в(), StringTable.г(), StringTable.д(), StringTable.е(), StringTable.ж(), StringTable.Τ(), StringTable.Μ(), StringTable.з(), StringTable.и(), StringTable.й(), StringTable.к(), StringTable.л(), StringTable.м(), StringTable.н(), StringTable.о(), StringTable.п(), StringTable.р(), StringTable.с(), StringTable.т(), StringTable.у(), StringTable.ф(), StringTable.ч(), StringTable.ц(), StringTable.DecodeStringAt612(), StringTable.ш(), StringTable.щ(), StringTable.ъ(), StringTable.ы(), StringTable.ь(), StringTable.э(), StringTable.ю(), StringTable.я(), StringTable.ё(), StringTable.ђ(), StringTable.ѓ(), StringTable.є(), StringTable.ѕ(), StringTable.і(), StringTable.ї(), StringTable.ј(), StringTable.љ(), StringTable.њ(), StringTable.ћ(), StringTable.ќ(), StringTable.ў(), StringTable.џ(), StringTable.Ґ(), StringTable.ґ(), StringTable.Ғ(), StringTable.ғ(), StringTable.Җ(), StringTable.җ(), StringTable.Қ(), StringTable.қ(), StringTable.Ҝ(), StringTable.ҝ(), StringTable.Ң(), StringTable.ң(), StringTable.Ү(), StringTable.ү(), StringTable.Ұ(), StringTable.ұ(), StringTable.Ҳ(), StringTable.ҳ(), StringTable.Ҹ(), StringTable.ҹ(), StringTable.Һ(), StringTable.һ(), StringTable.Ә(), StringTable.ә(), StringTable.Ө(), StringTable.ө(), StringTable.DecodeStringAt482(), StringTable.DecodeStringAt2604(), StringTable.DecodeStringAt2334(), StringTable.DecodeStringAt2326(), StringTable.DecodeStringAt2296(), StringTable.DecodeStringAt2288(), StringTable.DecodeStringAt2260(), StringTable.DecodeStringAt2228(), StringTable.DecodeStringAt1866(), StringTable.DecodeStringAt1858(), StringTable.DecodeStringAt1832(), StringTable.DecodeStringAt1824(), StringTable.DecodeStringAt1258() };

    public Code39ExtendedEncoder(BarcodeAttributes barcodeAttrib) : base(barcodeAttrib)
    {
    }

    internal override ErrorCodes Encode()
    {
      System.Text.StringBuilder symbols = new System.Text.StringBuilder();
      foreach (char c in this.Attributes.Data ?? "")
      {
        if (c >= ExtendedMappings.Length)
          return this.Invalid();
        symbols.Append(ExtendedMappings[c]);
      }
      return this.EncodeSymbols(symbols.ToString(), this.Attributes.Data);
    }
  }
}
