/*
 * Encodes Code 128 by turning data into a list of code values: a start code, data and switch
 * codes, a mod-103 check and the stop code 106. Each value is drawn as the six widths at value × 6
 * in PatternWidths, and a two-module bar closes the symbol. The character set is fixed by CharSet,
 * or with C128Auto is chosen at the start and switched as the data goes. Fnc1 becomes code 102 in
 * any set.
 */
namespace BarcodeImaging
{
  using Barcodes.Barcode;
  using System.Collections.Generic;

  internal class Pdf417Encoder : BarcodeEncoderBase
  {
    internal byte Columns;
    internal static readonly byte[] PatternWidths = new byte[] { 2, 1, 2, 2, 2, 2, 2, 2, 2, 1, 2, 2, 2, 2, 2, 2, 2, 1, 1, 2, 1, 2, 2, 3, 1, 2, 1, 3, 2, 2, 1, 3, 1, 2, 2, 2, 1, 2, 2, 2, 1, 3, 1, 2, 2, 3, 1, 2, 1, 3, 2, 2, 1, 2, 2, 2, 1, 2, 1, 3, 2, 2, 1, 3, 1, 2, 2, 3, 1, 2, 1, 2, 1, 1, 2, 2, 3, 2, 1, 2, 2, 1, 3, 2, 1, 2, 2, 2, 3, 1, 1, 1, 3, 2, 2, 2, 1, 2, 3, 1, 2, 2, 1, 2, 3, 2, 2, 1, 2, 2, 3, 2, 1, 1, 2, 2, 1, 1, 3, 2, 2, 2, 1, 2, 3, 1, 2, 1, 3, 2, 1, 2, 2, 2, 3, 1, 1, 2, 3, 1, 2, 1, 3, 1, 3, 1, 1, 2, 2, 2, 3, 2, 1, 1, 2, 2, 3, 2, 1, 2, 2, 1, 3, 1, 2, 2, 1, 2, 3, 2, 2, 1, 1, 2, 3, 2, 2, 2, 1, 1, 2, 1, 2, 1, 2, 3, 2, 1, 2, 3, 2, 1, 2, 3, 2, 1, 2, 1, 1, 1, 1, 3, 2, 3, 1, 3, 1, 1, 2, 3, 1, 3, 1, 3, 2, 1, 1, 1, 2, 3, 1, 3, 1, 3, 2, 1, 1, 3, 1, 3, 2, 3, 1, 1, 2, 1, 1, 3, 1, 3, 2, 3, 1, 1, 1, 3, 2, 3, 1, 3, 1, 1, 1, 1, 2, 1, 3, 3, 1, 1, 2, 3, 3, 1, 1, 3, 2, 1, 3, 1, 1, 1, 3, 1, 2, 3, 1, 1, 3, 3, 2, 1, 1, 3, 3, 1, 2, 1, 3, 1, 3, 1, 2, 1, 2, 1, 1, 3, 3, 1, 2, 3, 1, 1, 3, 1, 2, 1, 3, 1, 1, 3, 2, 1, 3, 3, 1, 1, 2, 1, 3, 1, 3, 1, 3, 1, 1, 1, 2, 3, 3, 1, 1, 3, 2, 1, 3, 3, 1, 1, 2, 1, 3, 1, 2, 1, 1, 3, 3, 1, 2, 3, 1, 1, 3, 3, 2, 1, 1, 1, 3, 1, 4, 1, 1, 1, 2, 2, 1, 4, 1, 1, 4, 3, 1, 1, 1, 1, 1, 1, 1, 2, 2, 4, 1, 1, 1, 4, 2, 2, 1, 2, 1, 1, 2, 4, 1, 2, 1, 4, 2, 1, 1, 4, 1, 1, 2, 2, 1, 4, 1, 2, 2, 1, 1, 1, 2, 2, 1, 4, 1, 1, 2, 4, 1, 2, 1, 2, 2, 1, 1, 4, 1, 2, 2, 4, 1, 1, 1, 4, 2, 1, 1, 2, 1, 4, 2, 2, 1, 1, 2, 4, 1, 2, 1, 1, 2, 2, 1, 1, 1, 4, 4, 1, 3, 1, 1, 1, 2, 4, 1, 1, 1, 2, 1, 3, 4, 1, 1, 1, 1, 1, 1, 2, 4, 2, 1, 2, 1, 1, 4, 2, 1, 2, 1, 2, 4, 1, 1, 1, 4, 2, 1, 2, 1, 2, 4, 1, 1, 2, 1, 2, 4, 2, 1, 1, 4, 1, 1, 2, 1, 2, 4, 2, 1, 1, 1, 2, 4, 2, 1, 2, 1, 1, 2, 1, 2, 1, 4, 1, 2, 1, 4, 1, 2, 1, 4, 1, 2, 1, 2, 1, 1, 1, 1, 1, 4, 3, 1, 1, 1, 3, 4, 1, 1, 3, 1, 1, 4, 1, 1, 1, 4, 1, 1, 3, 1, 1, 4, 3, 1, 1, 4, 1, 1, 1, 1, 3, 4, 1, 1, 3, 1, 1, 1, 1, 3, 1, 4, 1, 1, 1, 4, 1, 3, 1, 3, 1, 1, 1, 4, 1, 4, 1, 1, 1, 3, 1, 2, 1, 1, 4, 1, 2, 2, 1, 1, 2, 1, 4, 2, 1, 1, 2, 3, 2, 2, 3, 3, 1, 1, 1 };

    public Pdf417Encoder(BarcodeAttributes barcodeAttrib) : base(barcodeAttrib)
    {
    }

    /// <summary>Stands for FNC1 in the data handed to EncodeCodes.</summary>
    internal const char Fnc1 = (char)0xF1;

    internal override ErrorCodes Encode()
    {
      return this.EncodeCodes(this.Attributes.Data, this.Visible(this.Attributes.Data ?? ""));
    }

    /// <summary>
    /// Code 128: the start set is CharSet (Auto chooses it, and switches to set C for runs of
    /// digits); a character outside the current set switches to the set that holds it.
    /// </summary>
    protected ErrorCodes EncodeCodes(string data, string text)
    {
      this.ModuleBuffer.Clear();
      if (string.IsNullOrEmpty(data))
        return this.Invalid();
      bool auto = this.Attributes.CharSet == Code128CharSets.C128Auto;
      Code128CharSets set = this.Attributes.CharSet;
      if (auto)
      {
        // A leading FNC1 is skipped when choosing the start set, so the digits after it decide.
        int lead = data[0] == Fnc1 ? 1 : 0;
        // Set C is chosen only for an even run of at least four digits; "12345" has an odd run of
        // five, so SetFor picks set B.
        set = DigitRun(data, lead) >= 4 && DigitRun(data, lead) % 2 == 0 ? Code128CharSets.C128C : SetFor(data, lead);
      }
      List<int> codes = new List<int>();
      codes.Add(set == Code128CharSets.C128A ? 103 : set == Code128CharSets.C128B ? 104 : 105);
      for (int i = 0; i < data.Length;)
      {
        char c = data[i];
        if (c == Fnc1)
        {
          codes.Add(102);
          i++;
        }
        else if (set == Code128CharSets.C128C)
        {
          // Set C takes digits in pairs. A lone digit or any other character makes it switch,
          // emitting 101 for set A or 100 for set B; i does not advance, so the same character is
          // read again in the new set.
          if (DigitRun(data, i) >= 2)
          {
            codes.Add((c - '0') * 10 + data[i + 1] - '0');
            i += 2;
          }
          else
          {
            set = SetFor(data, i);
            codes.Add(set == Code128CharSets.C128A ? 101 : 100);
          }
        }
        else if (auto && DigitRun(data, i) >= 4 && DigitRun(data, i) % 2 == 0)
        {
          set = Code128CharSets.C128C;
          codes.Add(99);
        }
        else if (c > 127)
          return this.Invalid();
        else if (set == Code128CharSets.C128A ? c < 96 : c >= 32)
        {
          codes.Add(c < 32 ? c + 64 : c - 32);
          i++;
        }
        else
        {
          // Otherwise the character belongs to the other of A and B: 100 switches from A to B, 101
          // from B to A, and i stays put.
          codes.Add(set == Code128CharSets.C128A ? 100 : 101);
          set = set == Code128CharSets.C128A ? Code128CharSets.C128B : Code128CharSets.C128A;
        }
      }
      int sum = codes[0];
      // Each value is weighted by its position, with the start code weighted 1. For "12345" the
      // sum is 104 + 17 + 99×2 + 23×3 + 45×4 = 568, and 568 % 103 = 53.
      for (int i = 1; i < codes.Count; i++)
        sum += codes[i] * i;
      codes.Add(sum % 103);
      codes.Add(106);
      foreach (int code in codes)
        this.AddWidths(PatternWidths, code * 6, 6, true);
      this.Add(2, true);
      this.Text = text;
      return ErrorCodes.EC_OK;
    }

    private static int DigitRun(string data, int start)
    {
      int end = start;
      while (end < data.Length && data[end] >= '0' && data[end] <= '9')
        end++;
      return end - start;
    }

    /// <summary>Set A when a control character comes before any lower-case one, else set B.</summary>
    private static Code128CharSets SetFor(string data, int start)
    {
      for (int i = start; i < data.Length; i++)
      {
        if (data[i] < 32)
          return Code128CharSets.C128A;
        if (data[i] >= 96 && data[i] < 128)
          return Code128CharSets.C128B;
      }
      return Code128CharSets.C128B;
    }
  }
}
