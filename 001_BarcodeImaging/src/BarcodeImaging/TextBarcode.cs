/*
 * Builds PostNet or PlaNet bar sequences, five bars per digit plus a computed check digit between
 * tall frame bars, and draws tall and short bars on a shared base line. Encode records each bar
 * twice: as a bar and a following space in ModuleBuffer, and as one height flag in tall. DrawBars
 * walks the bar elements in steps of two and looks up the height at index / 2.
 */
namespace BarcodeImaging
{
    using Barcodes.Barcode;
    using System.Collections.Generic;
    using System.Drawing;

    /// <summary>
    /// PostNet and PlaNet: five bars a digit, tall and short, between frame bars, with the mod-10
    /// check digit.
    /// </summary>
    internal sealed class TextBarcode : BarcodeEncoderBase 
    {
        /// <summary>The PostNet digits, 1 for a tall bar; PlaNet swaps the heights.</summary>
        private static readonly byte[][] Digits = new byte[][] {
            new byte[] { 1, 1, 0, 0, 0 }, new byte[] { 0, 0, 0, 1, 1 }, new byte[] { 0, 0, 1, 0, 1 },
            new byte[] { 0, 0, 1, 1, 0 }, new byte[] { 0, 1, 0, 0, 1 }, new byte[] { 0, 1, 0, 1, 0 },
            new byte[] { 0, 1, 1, 0, 0 }, new byte[] { 1, 0, 0, 0, 1 }, new byte[] { 1, 0, 0, 1, 0 },
            new byte[] { 1, 0, 1, 0, 0 } };

        private List<bool> tall = new List<bool>();

        public TextBarcode(BarcodeAttributes barcodeAttrib)
            : base(barcodeAttrib)
        {
        }

        internal override ErrorCodes Encode()
        {
            this.ModuleBuffer.Clear();
            this.tall.Clear();
            string data = this.Attributes.Data ?? "";
            bool planet = this.Attributes.BarcodeType == BarcodeTypes.PlaNet;
            // Accepted lengths before the check digit: 5, 9 or 11 for PostNet, and 11 or 13 for
            // PlaNet.
            int[] lengths = planet ? new int[] { 11, 13 } : new int[] { 5, 9, 11 };
            if (!IsDigits(data) || System.Array.IndexOf(lengths, data.Length) < 0)
                return this.Invalid();
            int sum = 0;
            foreach (char c in data)
                sum += c - '0';
            // The digit that brings the digit sum to a multiple of 10: '12345' sums to 15, so the
            // check is 5; a sum of 20 gives 0.
            char check = (char)('0' + (10 - sum % 10) % 10);
            this.AddBar(true);
            // PlaNet inverts each flag, so its digits have three tall bars and two short ones.
            foreach (char c in data + check)
                foreach (byte flag in Digits[c - '0'])
                    this.AddBar((flag == 1) != planet);
            this.AddBar(true);
            // Drops the space after the closing frame bar so the symbol ends on a bar; the bars
            // keep their even indexes.
            this.ModuleBuffer.RemoveAt(this.ModuleBuffer.Count - 1);
            this.Text = data + (this.Attributes.ShowCheckSum ? check.ToString() : "");
            return ErrorCodes.EC_OK;
        }

        private void AddBar(bool isTall)
        {
            this.Add(1, true);
            this.Add(1, false);
            this.tall.Add(isTall);
        }

        /// <summary>Short bars are two fifths of the tall ones, on the same base line.</summary>
        protected override void DrawBars(Graphics g)
        {
            for (int i = 0; i < this.ModuleBuffer.Count; i += 2)
            {
                int width;
                int x = this.ElementX(i, out width);
                // Integer arithmetic: a 50-pixel area gives 20-pixel short bars, and a 37-pixel
                // one gives 14.
                int height = this.tall[i / 2] ? this.drawArea.Height : this.drawArea.Height * 2 / 5;
                this.FillBar(g, x, width, this.drawArea.Bottom - height, height);
            }
        }
    }

} // end namespace
