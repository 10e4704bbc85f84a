namespace BarcodeImaging
{
    using Barcodes.Barcode;
    using System;
    using System.Text;

    /// <summary>
    /// UCC/EAN-128 on the Code 128 of Pdf417Encoder: application identifiers in parentheses, FNC1
    /// at the start and after each variable-length field that is not the last. EAN-14 and SSCC-18
    /// are its AI (01) and AI (00).
    /// </summary>
    internal class CheckedBarcode : Pdf417Encoder   
    {
        /// <summary>The first two digits of the AIs whose fields have a predefined length.</summary>
        private static readonly string[] FixedLength = new string[] {
            "00", "01", "02", "03", "04", "11", "12", "13", "14", "15", "16", "17", "18", "19", "20",
            "31", "32", "33", "34", "35", "36", "41" };

        /// <summary>
        /// Passes the attributes straight to Pdf417Encoder.
        /// </summary>
        public CheckedBarcode(BarcodeAttributes barcodeAttrib)
            : base(barcodeAttrib)
        {
        }

        internal override ErrorCodes Encode()
        {
            string data = this.Attributes.Data ?? "";
            BarcodeTypes type = this.Attributes.BarcodeType;
            if (type != BarcodeTypes.UCCEAN128)
            {
                int length = type == BarcodeTypes.EAN14 ? 14 : 18;
                if (!IsDigits(data) || data.Length < length - 1)
                    return this.Invalid();
                char check = Mod10(data.Substring(0, length - 1));
                if (data.Length == length - 1)
                    data += check;
                else if (data.Length != length || data[length - 1] != check)
                    return this.Invalid();
                data = (type == BarcodeTypes.EAN14 ? "(01)" : "(00)") + data;
            }
            StringBuilder symbols = new StringBuilder();
            symbols.Append(Fnc1);
            for (int i = 0; i < data.Length;)
            {
                int close = data.IndexOf(')', i);
                int next = close < 0 ? -1 : data.IndexOf('(', close);
                if (next < 0)
                    next = data.Length;
                if (data[i] != '(' || close < i + 3 || close > i + 5 || !IsDigits(data.Substring(i + 1, close - i - 1)) || next == close + 1)
                    return this.Invalid();
                symbols.Append(data, i + 1, close - i - 1).Append(data, close + 1, next - close - 1);
                if (next < data.Length && Array.IndexOf(FixedLength, data.Substring(i + 1, 2)) < 0)
                    symbols.Append(Fnc1);
                i = next;
            }
            return this.EncodeCodes(symbols.ToString(), this.Visible(data));
        }
    }

} // end namespace
