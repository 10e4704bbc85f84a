/*
 * Encodes EAN-8, EAN-13, UPC-A and UPC-E numbers, optionally followed by a 2- or 5-digit
 * supplement, into element widths, then draws them with lengthened guard bars and grouped digits.
 * Encode checks the digits and the check digit and fills ModuleBuffer through AddDigits and
 * AddGuard. It keeps the guards list in step with ModuleBuffer element for element, and records
 * each text group as a range of modules. DrawBars and DrawText read these three lists, so what
 * they draw always reflects the last Encode call.
 */
namespace BarcodeImaging
{
    using Barcodes.Barcode;
    using System.Collections.Generic;
    using System.Drawing;

    /// <summary>
    /// EAN-8, EAN-13 (with 2- or 5-digit supplement), UPC-A and UPC-E: digit widths and parities
    /// from BarcodeTables.
    /// </summary>
    internal sealed class ParityBarcode : BarcodeEncoderBase 
    {
        /// <summary>Whether each element of ModuleBuffer belongs to a guard pattern.</summary>
        private List<bool> guards = new List<bool>();

        /// <summary>The text groups: first and last module under which each is drawn.</summary>
        private List<KeyValuePair<string, Point>> groups = new List<KeyValuePair<string, Point>>();

        public ParityBarcode(BarcodeAttributes barcodeAttrib)
            : base(barcodeAttrib)
        {
            // Eleven modules of quiet zone leave room for the digits that the groups place at
            // modules -7 to 0, left of the bars.
            this.QuietZone = 11;
        }

        internal override ErrorCodes Encode()
        {
            // The three lists are cleared together: guards must index the same elements as
            // ModuleBuffer, and leftover groups would be drawn a second time.
            this.ModuleBuffer.Clear();
            this.guards.Clear();
            this.groups.Clear();
            BarcodeTypes type = this.Attributes.BarcodeType;
            string data = this.Attributes.Data ?? "";
            int addOnLength = type == BarcodeTypes.EANAdd2 ? 2 : type == BarcodeTypes.EANAdd5 ? 5 : 0;
            // Data too short to hold the main number plus the supplement is treated as having
            // none: with EANAdd5, 13 characters keep all 13 as the main number, while 17 split
            // into 12 + 5.
            if (data.Length < addOnLength + 12)
                addOnLength = 0;
            string addOn = data.Substring(data.Length - addOnLength);
            data = data.Substring(0, data.Length - addOnLength);
            // The full length including the check digit; EAN-13 and both supplement types fall
            // through to 13.
            int length = type == BarcodeTypes.EAN8 || type == BarcodeTypes.UPCE ? 8 : type == BarcodeTypes.UPCA ? 12 : 13;
            // A 6-digit UPC-E number gets number system 0 in front, so data then holds the system
            // digit, six digits and, later, the check digit.
            if (type == BarcodeTypes.UPCE && data.Length == 6)
                data = "0" + data;
            // Besides digits only, the main part needs at least length - 1 digits, and UPC-E
            // accepts only number system 0 or 1.
            if (!IsDigits(data) || (addOnLength > 0 && !IsDigits(addOn)) || data.Length < length - 1
                || (type == BarcodeTypes.UPCE && data[0] > '1'))
                return this.Invalid();
            // UPC-E computes its check over the expanded 11-digit UPC-A form, not over its own
            // digits.
            char check = Mod10(type == BarcodeTypes.UPCE ? ExpandUpcE(data) : data.Substring(0, length - 1));
            // One digit short gets the check appended, the exact length must end with that check,
            // and anything longer is rejected.
            if (data.Length == length - 1)
                data += check;
            else if (data.Length != length || data[length - 1] != check)
                return this.Invalid();

            // Start guard of three unit elements; AddGuard flags each one so DrawBars lengthens
            // it.
            this.AddGuard(new byte[] { 1, 1, 1 }, true);
            switch (type)
            {
                // EAN-8 layout: guard at modules 0–2, four 7-module digits at 3–30, centre guard
                // at 31–35, right digits at 36–63; each group's second number is where its text
                // area ends.
                case BarcodeTypes.EAN8:
                    this.AddDigits(data, 0, 4, null);
                    this.AddGuard(new byte[] { 1, 1, 1, 1, 1 }, false);
                    this.AddDigits(data, 4, 4, "");
                    this.Group(data.Substring(0, 4), 3, 31);
                    this.Group(data.Substring(4), 36, 64);
                    break;
                // UPC-E has no right half: six left digits whose parities encode the number system
                // and check digit, then a 6-module end guard.
                case BarcodeTypes.UPCE:
                    for (int i = 1; i <= 6; i++)
                    {
                        // Picks the parity row by check digit. With number system 0 a flag of 1
                        // means odd, with system 1 a flag of 0 does. Example: check 0 and system 0
                        // read 0,0,0,1,1,1, giving three even digits, then three odd.
                        bool odd = BarcodeTables.ModulePattern[(data[7] - '0') * 6 + i - 1] == (data[0] == '0' ? 1 : 0);
                        this.AddDigits(data, i, 1, odd ? null : "G");
                    }
                    this.AddGuard(new byte[] { 1, 1, 1, 1, 1, 1 }, false);
                    // The system digit and check digit are printed outside the bars, at modules
                    // -7..0 and 51..58; the bars end at module 51.
                    this.Group(data.Substring(0, 1), -7, 0);
                    this.Group(data.Substring(1, 6), 3, 45);
                    this.Group(data.Substring(7), 51, 58);
                    break;
                default:
                    // UPC-A is encoded as EAN-13 with a leading 0; left[0] is never drawn as bars
                    // and only selects the left-half parities.
                    string left = type == BarcodeTypes.UPCA ? "0" + data : data;
                    // Leading 0 reads six 1s from SpaceFlags, so every UPC-A left digit is odd.
                    for (int i = 1; i <= 6; i++)
                        this.AddDigits(left, i, 1, BarcodeTables.SpaceFlags[(left[0] - '0') * 6 + i - 1] == 1 ? null : "G");
                    this.AddGuard(new byte[] { 1, 1, 1, 1, 1 }, false);
                    // Right-hand digits are left[7..12], after the 5-module centre guard.
                    this.AddDigits(left, 7, 6, "");
                    this.Group(data.Substring(0, 1), -7, 0);
                    if (type == BarcodeTypes.UPCA)
                    {
                        // UPC-A prints its first and last digits outside, at -7..0 and 95..102;
                        // the inner groups skip the modules of the first and last encoded digits
                        // (3–9 and 85–91).
                        this.Group(data.Substring(1, 5), 10, 45);
                        this.Group(data.Substring(6, 5), 50, 85);
                        this.Group(data.Substring(11), 95, 102);
                    }
                    else
                    {
                        this.Group(data.Substring(1, 6), 3, 45);
                        this.Group(data.Substring(7), 50, 92);
                    }
                    break;
            }
            // UPC-E already ended with its own 6-module guard.
            if (type != BarcodeTypes.UPCE)
                this.AddGuard(new byte[] { 1, 1, 1 }, true);
            if (addOnLength > 0)
                this.AddSupplement(addOn);
            // Text is the completed number, including a computed check digit, followed by the
            // supplement.
            this.Text = data + addOn;
            return ErrorCodes.EC_OK;
        }

        /// <summary>The UPC-A number (less its check digit) that a UPC-E number stands for.</summary>
        private static string ExpandUpcE(string data)
        {
            // data holds the system digit, six digits and possibly the check; the result is always
            // 11 digits.
            string d = data.Substring(1, 6);
            // The last of the six digits decides where the zeros go: 0 123450 gives 0 + 12 + 0 +
            // 0000 + 345 = 01200000345, and 0 123457 gives 0 + 12345 + 0000 + 7.
            switch (d[5])
            {
                case '0': case '1': case '2': return data[0] + d.Substring(0, 2) + d[5] + "0000" + d.Substring(2, 3);
                case '3': return data[0] + d.Substring(0, 3) + "00000" + d.Substring(3, 2);
                case '4': return data[0] + d.Substring(0, 4) + "00000" + d[4];
                default: return data[0] + d.Substring(0, 5) + "0000" + d[5];
            }
        }

        /// <summary>
        /// Adds count digits from start: right-hand (bar first) when code is "", even parity when
        /// it is "G", else odd parity (left-hand).
        /// </summary>
        private void AddDigits(string data, int start, int count, string code)
        {
            for (int i = start; i < start + count; i++)
            {
                // Each digit owns four widths in BarWidths starting at digit * 4.
                int offset = (data[i] - '0') * 4;
                for (int j = 0; j < 4; j++)
                {
                    // Even parity reads the widths in reverse order. The flag is true at j = 0 and
                    // 2 for right-hand digits and at j = 1 and 3 otherwise, and null, "" and "G"
                    // compare as different strings. Digit 1 (2,2,2,1) is odd 2,2,2,1, even
                    // 1,2,2,2, right 2,2,2,1 with flags inverted.
                    this.Add(BarcodeTables.BarWidths[offset + (code == "G" ? 3 - j : j)], code == "" ? j % 2 == 0 : j % 2 == 1);
                    this.guards.Add(false);
                }
            }
        }

        private void AddGuard(byte[] widths, bool bar)
        {
            this.AddWidths(widths, 0, widths.Length, bar);
            // Pads guards with true up to ModuleBuffer's count, which flags exactly the elements
            // AddWidths just added, provided both lists were the same length before the call.
            while (this.guards.Count < this.ModuleBuffer.Count)
                this.guards.Add(true);
        }

        private void Group(string text, int first, int last)
        {
            // The Point is used only as a pair of module numbers, X the first module and Y the end
            // of the text area, not as coordinates.
            this.groups.Add(new KeyValuePair<string, Point>(text, new Point(first, last)));
        }

        /// <summary>
        /// The 2- or 5-digit supplement after a 9-module gap; parities from the value mod 4 or from
        /// the 5-digit check (BarcodeTables.ModulePattern).
        /// </summary>
        private void AddSupplement(string addOn)
        {
            // start is the first module after the 9-module gap added next.
            int start = (int)this.SymbolModules() + 9;
            // The gap and the supplement's start and separator patterns go through AddGuard, so
            // they are guard elements too.
            this.AddGuard(new byte[] { 9 }, false);
            this.AddGuard(new byte[] { 1, 1, 2 }, true);
            // Weights 3 and 9 alternate from the left: '12345' gives 3 + 18 + 9 + 36 + 15 = 81, so
            // check % 10 is 1.
            int check = 0;
            for (int i = 0; i < addOn.Length; i++)
                check += (addOn[i] - '0') * (i % 2 == 0 ? 3 : 9);
            for (int i = 0; i < addOn.Length; i++)
            {
                if (i > 0)
                    this.AddGuard(new byte[] { 1, 1 }, false);
                // Two digits: value mod 4, with % applied before &. The first digit is odd when
                // bit 2 is clear, the second when bit 1 is clear, so '34' (34 % 4 = 2) gives even,
                // then odd. Five digits read row check % 10 at positions 1 to 5; check 1 reads
                // indexes 7–11, flags 0,1,0,1,1.
                bool odd = addOn.Length == 2 ? (int.Parse(addOn) % 4 & (i == 0 ? 2 : 1)) == 0
                    : BarcodeTables.ModulePattern[check % 10 * 6 + i + 1] == 1;
                this.AddDigits(addOn, i, 1, odd ? null : "G");
            }
            // The supplement text spans from after the gap to the last module.
            this.Group(addOn, start, (int)this.SymbolModules());
        }

        /// <summary>Guard bars reach into the text band below unless HideUPCANGuardBars.</summary>
        protected override void DrawBars(Graphics g)
        {
            // Guard elements grow by half the space between the bar area's bottom and the
            // control's height: height 100 with bars ending at 80 adds 10.
            int extra = this.Attributes.ExtendGuardBars && !this.Attributes.HideUPCANGuardBars ? (this.Height - this.drawArea.Bottom) / 2 : 0;
            for (int i = 0; i < this.ModuleBuffer.Count; i++)
            {
                int width;
                int x = this.ElementX(i, out width);
                // Only elements with a positive ModuleBuffer value are filled; the others stay
                // background.
                if ((double)this.ModuleBuffer[i] > 0)
                    this.FillBar(g, x, width, this.drawArea.Y, this.drawArea.Height + (this.guards[i] ? extra : 0));
            }
        }

        /// <summary>
        /// The digits in their groups under the bars; with TxtEAN1-3 the first group goes to the
        /// band above, at the upper left corner, above the first digit, or in the middle.
        /// </summary>
        protected override void DrawText(Graphics g, Rectangle band)
        {
            TextAlignment position = this.Attributes.TextAlignment;
            // Relies on the TxtEAN values coming after every other alignment in the enum.
            bool ean = position >= TextAlignment.TxtEAN1;
            // True for the upper text band: it starts at the top and the bars start below it.
            bool top = band.Y == 0 && this.drawArea.Y > 0;
            StringFormat format = new StringFormat(StringFormatFlags.NoWrap | StringFormatFlags.NoClip);
            format.Alignment = StringAlignment.Center;
            format.LineAlignment = StringAlignment.Center;
            for (int i = 0; i < this.groups.Count; i++)
            {
                bool lead = ean && i == 0;
                // In EAN modes the first group goes only to the upper band and every other group
                // only to the lower band; otherwise each group is drawn in whatever band is
                // passed.
                if (ean && lead != top)
                    continue;
                Point modules = this.groups[i].Value;
                // TxtEAN2 centres the lead digit over the first seven modules of the second group,
                // modules 3–10 for EAN-13; TxtEAN3 centres it over the whole symbol.
                if (lead && position == TextAlignment.TxtEAN2)
                    modules = new Point(this.groups[1].Value.X, this.groups[1].Value.X + 7);
                else if (lead && position == TextAlignment.TxtEAN3)
                    modules = new Point(0, (int)this.SymbolModules());
                // Module numbers become pixels: x = drawArea.X + first * moduleWidth, so a first
                // of -7 lands in the quiet zone left of the bars.
                RectangleF area = new RectangleF(this.drawArea.X + modules.X * this.moduleWidth, band.Y,
                    (modules.Y - modules.X) * this.moduleWidth, band.Height);
                // TxtEAN1 pins the lead text to the control's left edge; the Near alignment then
                // stays set, but the lead group is the only one drawn in this band.
                if (lead && position == TextAlignment.TxtEAN1)
                {
                    format.Alignment = StringAlignment.Near;
                    area.X = 0;
                }
                g.DrawString(this.groups[i].Key, this.Attributes.Font, this.textBrush, area, format);
            }
        }
    }

} // end namespace
