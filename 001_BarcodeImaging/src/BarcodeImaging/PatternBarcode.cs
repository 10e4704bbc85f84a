/*
 * Encodes digit strings as Industrial 2 of 5, Interleaved 2 of 5 (used for ITF-14 and for any type
 * not matched below) or MSI, filling ModuleBuffer through AddFlags or AddWidths. Encode works out
 * the check digit first and then branches on the type. The interleaved paths return from
 * Interleaved, which sets Text itself, while Industrial 2 of 5 and MSI set Text at the end of
 * Encode. DrawBars adds ITF-14 bearer bars on top of the base drawing.
 */
namespace BarcodeImaging
{
    using Barcodes.Barcode;

    internal sealed class PatternBarcode : BarcodeEncoderBase 
    {

        public PatternBarcode(BarcodeAttributes barcodeAttrib)
            : base(barcodeAttrib)
        {
        }

        /// <summary>
        /// The 2 of 5 digit patterns, five elements a digit, 1 wide and 0 narrow.
        /// </summary>
        private static readonly byte[][] Digits = new byte[][] {
            new byte[] { 0, 0, 1, 1, 0 }, new byte[] { 1, 0, 0, 0, 1 }, new byte[] { 0, 1, 0, 0, 1 },
            new byte[] { 1, 1, 0, 0, 0 }, new byte[] { 0, 0, 1, 0, 1 }, new byte[] { 1, 0, 1, 0, 0 },
            new byte[] { 0, 1, 1, 0, 0 }, new byte[] { 0, 0, 0, 1, 1 }, new byte[] { 1, 0, 0, 1, 0 },
            new byte[] { 0, 1, 0, 1, 0 } };

        internal override ErrorCodes Encode()
        {
            this.ModuleBuffer.Clear();
            string data = this.Attributes.Data ?? "";
            if (!IsDigits(data))
                return this.Invalid();
            // The check is computed only when AddChecksum is set; MSI replaces it with its own
            // check below.
            string check = this.Attributes.AddChecksum ? Mod10(data).ToString() : "";
            switch (this.Attributes.BarcodeType)
            {
                case BarcodeTypes.ITF14:
                    // ITF-14 ignores AddChecksum: 13 digits get the Mod10 digit appended, 14 must
                    // already end with it, and any other length fails.
                    if (data.Length == 13)
                        return this.Interleaved(data, Mod10(data).ToString());
                    if (data.Length != 14 || data[13] != Mod10(data.Substring(0, 13)))
                        return this.Invalid();
                    return this.Interleaved(data, "");
                case BarcodeTypes.Industr25:
                    // Industrial 2 of 5 puts each digit's five flags in the bars, each followed by
                    // a 0 space, between fixed start and stop runs.
                    this.AddFlags(new byte[] { 1, 0, 1, 0, 0, 0 }, true);
                    foreach (char c in data + check)
                        foreach (byte flag in Digits[c - '0'])
                            this.AddFlags(new byte[] { flag, 0 }, true);
                    this.AddFlags(new byte[] { 1, 0, 0, 0, 1 }, true);
                    break;
                case BarcodeTypes.MSI:
                    // MSI uses the doubling check from Luhn instead of Mod10.
                    check = this.Attributes.AddChecksum ? Luhn(data) : "";
                    this.AddWidths(new byte[] { 2, 1 }, 0, 2, true);
                    // Four bits per digit, most significant first: a 1 bit adds widths 2, 1 and a
                    // 0 bit adds 1, 2, so digit 5 (0101) gives 1,2 2,1 1,2 2,1.
                    foreach (char c in data + check)
                        for (int bit = 3; bit >= 0; bit--)
                            this.AddWidths(new byte[] { 2, 1, 2 }, ((c - '0') >> bit & 1) == 1 ? 0 : 1, 2, true);
                    this.AddWidths(new byte[] { 1, 2, 1 }, 0, 3, true);
                    break;
                default:
                    return this.Interleaved(data, check);
            }
            // check is empty when AddChecksum is off, so ShowCheckSum then adds nothing.
            this.Text = data + (this.Attributes.ShowCheckSum ? check : "");
            return ErrorCodes.EC_OK;
        }

        /// <summary>The MSI mod-10 check: every other digit from the right doubled.</summary>
        private static string Luhn(string digits)
        {
            int sum = 0;
            for (int i = 0; i < digits.Length; i++)
            {
                // The rightmost digit is position 0 and is doubled; a two-digit product adds its
                // digits, so 14 counts as 1 + 4.
                int value = (digits[digits.Length - 1 - i] - '0') * (i % 2 == 0 ? 2 : 1);
                sum += value / 10 + value % 10;
            }
            // Example '1234': 8 + 3 + 4 + 1 = 16, check (10 - 6) % 10 = 4; a sum ending in 0 gives
            // 0 rather than 10.
            return ((10 - sum % 10) % 10).ToString();
        }

        /// <summary>ITF-14 with ShowBarcodeBorder: bearer bars above and below the bars.</summary>
        protected override void DrawBars(System.Drawing.Graphics g)
        {
            base.DrawBars(g);
            if (this.Attributes.BarcodeType == BarcodeTypes.ITF14 && this.Attributes.ShowBarcodeBorder)
            {
                // Bearer bars two modules thick across the full width at the top and bottom of the
                // bar area, drawn after the base bars so they cover them.
                g.FillRectangle(this.barBrush, 0, this.drawArea.Y, this.Width, 2 * this.moduleWidth);
                g.FillRectangle(this.barBrush, 0, this.drawArea.Bottom - 2 * this.moduleWidth, this.Width, 2 * this.moduleWidth);
            }
        }

        /// <summary>
        /// Interleaved 2 of 5: digit pairs, the first in the bars and the second in the spaces; an
        /// odd count gets a leading zero.
        /// </summary>
        private ErrorCodes Interleaved(string data, string check)
        {
            string digits = data + check;
            // A leading 0 pads an odd count so the digits pair up: data '12' with check '5'
            // becomes '0125'.
            string pad = digits.Length % 2 == 1 ? "0" : "";
            digits = pad + digits;
            this.AddFlags(new byte[] { 0, 0, 0, 0 }, true);
            for (int i = 0; i < digits.Length; i += 2)
            {
                byte[] bars = Digits[digits[i] - '0'];
                byte[] spaces = Digits[digits[i + 1] - '0'];
                // Bars take the first digit's flags and spaces the second digit's, element by
                // element.
                for (int j = 0; j < bars.Length; j++)
                    this.AddFlags(new byte[] { bars[j], spaces[j] }, true);
            }
            this.AddFlags(new byte[] { 1, 0, 0 }, true);
            // The pad shows unless HideZeroValues is set, and the check only with ShowCheckSum.
            this.Text = (this.Attributes.HideZeroValues ? "" : pad) + data + (this.Attributes.ShowCheckSum ? check : "");
            return ErrorCodes.EC_OK;
        }

    }

} // end namespace
