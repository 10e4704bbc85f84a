namespace BarcodeImaging
{
    using Barcodes.Barcode;

    /// <summary>
    /// Adds nothing to BarcodeEncoderBase beyond its own type.
    /// </summary>
    internal sealed class PatternBarcode : BarcodeEncoderBase 
    {

        /// <summary>
        /// Passes the attributes straight to BarcodeEncoderBase.
        /// </summary>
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
            string check = this.Attributes.AddChecksum ? Mod10(data).ToString() : "";
            return this.Interleaved(data, check);
        }

        /// <summary>
        /// Interleaved 2 of 5: digit pairs, the first in the bars and the second in the spaces; an
        /// odd count gets a leading zero.
        /// </summary>
        private ErrorCodes Interleaved(string data, string check)
        {
            string digits = data + check;
            string pad = digits.Length % 2 == 1 ? "0" : "";
            digits = pad + digits;
            this.AddFlags(new byte[] { 0, 0, 0, 0 }, true);
            for (int i = 0; i < digits.Length; i += 2)
            {
                byte[] bars = Digits[digits[i] - '0'];
                byte[] spaces = Digits[digits[i + 1] - '0'];
                for (int j = 0; j < bars.Length; j++)
                    this.AddFlags(new byte[] { bars[j], spaces[j] }, true);
            }
            this.AddFlags(new byte[] { 1, 0, 0 }, true);
            this.Text = (this.Attributes.HideZeroValues ? "" : pad) + data + (this.Attributes.ShowCheckSum ? check : "");
            return ErrorCodes.EC_OK;
        }

    }

} // end namespace
