/*
 * Turns each character of the data into one or two Code 93 symbol values, using a 128-entry lookup
 * table built once by the static constructor. Values walks the string and uses each character's
 * code as the table index. It appends the first byte of that entry's pattern, then the second byte
 * when it is nonzero, into the list handed over by the Code93Encoder base class whose Values this
 * overrides. The table is static, so every instance shares the same mapping, and the constructor
 * does nothing beyond passing the attributes to the base class.
 */
namespace BarcodeImaging
{
    /// <summary>
    /// Adds no state of its own; its only work is supplying the full-ASCII character mapping to the
    /// Code93Encoder base through the Values override and the shared CharacterTable.
    /// </summary>
    internal class AsciiBarcode : Code93Encoder
    {

        /// <summary>
        /// Passes the attributes straight to Code93Encoder; the runtime has already run the static
        /// constructor before the first instance is created, so CharacterTable is filled by then.
        /// </summary>
        public AsciiBarcode(BarcodeAttributes barcodeAttrib)
            : base(barcodeAttrib)
        {
        }

        /// <summary>
        /// One or two Code 93 values a character; a zero second byte means none.
        /// </summary>
        protected override bool Values(string data, System.Collections.Generic.List<int> values)
        {
            // An empty string adds nothing and returns true. Values are appended after whatever
            // the caller's list already holds, because the list is never cleared here.
            foreach (char c in data)
            {
                // Only codes 0 to 127 have entries, so any character from 128 up fails the whole
                // string; values already added for earlier characters remain in the list when
                // false is returned.
                if (c >= CharacterTable.Length)
                    return false;
                // The index is the character code itself, so entry n must describe code n; for
                // example 'K' is code 75 and reads entry 75.
                byte[] pattern = CharacterTable[c].Pattern;
                // The first byte is always added, even when it is 0: the digit '0' maps to {0, 0}
                // and yields the single value 0.
                values.Add(pattern[0]);
                // A second byte of 0 marks a one-value character; no two-value entry in the table
                // uses 0 as its second value, so the test is unambiguous. Example: 'a' gives 46
                // then 10, while 'A' gives only 10.
                if (pattern[1] != 0)
                    values.Add(pattern[1]);
            }
            // True means every character had an entry and its values were appended in order.
            return true;
        }

        /// <summary>
        /// Full ASCII table: symbol values for each character code.
        /// </summary>
        internal static readonly CharacterPattern[] CharacterTable;

        /// <summary>
        /// Fills a local array and assigns it to CharacterTable only at the end, so the field never
        /// holds a partly filled table; the runtime runs this once, before the class is first used.
        /// </summary>
        static AsciiBarcode()
        {
            // One entry for each 7-bit code from 0 to 127; Values depends on the array index
            // equalling the character code, and every index in that range is assigned below.
            CharacterPattern[] table = new CharacterPattern[128];
            // Code 0 is the pair 44, 30.
            table[0] = new CharacterPattern((char)0, new byte[] {
                    (byte)44,
                    (byte)30});
            // Codes 1 to 26 all start with 43, and the second value rises by one per code from 10
            // to 35: index n pairs 43 with n + 9, so index 5 gives 43, 14 and index 26 gives 43,
            // 35.
            table[1] = new CharacterPattern((char)1, new byte[] {
                    (byte)43,
                    (byte)10});
            table[2] = new CharacterPattern((char)2, new byte[] {
                    (byte)43,
                    (byte)11});
            table[3] = new CharacterPattern((char)3, new byte[] {
                    (byte)43,
                    (byte)12});
            table[4] = new CharacterPattern((char)4, new byte[] {
                    (byte)43,
                    (byte)13});
            table[5] = new CharacterPattern((char)5, new byte[] {
                    (byte)43,
                    (byte)14});
            table[6] = new CharacterPattern((char)6, new byte[] {
                    (byte)43,
                    (byte)15});
            table[7] = new CharacterPattern((char)7, new byte[] {
                    (byte)43,
                    (byte)16});
            table[8] = new CharacterPattern((char)8, new byte[] {
                    (byte)43,
                    (byte)17});
            table[9] = new CharacterPattern((char)9, new byte[] {
                    (byte)43,
                    (byte)18});
            table[10] = new CharacterPattern((char)16, new byte[] {
                    (byte)43,
                    (byte)19});
            table[11] = new CharacterPattern((char)17, new byte[] {
                    (byte)43,
                    (byte)20});
            table[12] = new CharacterPattern((char)18, new byte[] {
                    (byte)43,
                    (byte)21});
            table[13] = new CharacterPattern((char)19, new byte[] {
                    (byte)43,
                    (byte)22});
            table[14] = new CharacterPattern((char)20, new byte[] {
                    (byte)43,
                    (byte)23});
            table[15] = new CharacterPattern((char)21, new byte[] {
                    (byte)43,
                    (byte)24});
            table[16] = new CharacterPattern((char)22, new byte[] {
                    (byte)43,
                    (byte)25});
            table[17] = new CharacterPattern((char)23, new byte[] {
                    (byte)43,
                    (byte)26});
            table[18] = new CharacterPattern((char)24, new byte[] {
                    (byte)43,
                    (byte)27});
            table[19] = new CharacterPattern((char)25, new byte[] {
                    (byte)43,
                    (byte)28});
            table[20] = new CharacterPattern((char)32, new byte[] {
                    (byte)43,
                    (byte)29});
            table[21] = new CharacterPattern((char)33, new byte[] {
                    (byte)43,
                    (byte)30});
            table[22] = new CharacterPattern((char)34, new byte[] {
                    (byte)43,
                    (byte)31});
            table[23] = new CharacterPattern((char)35, new byte[] {
                    (byte)43,
                    (byte)32});
            table[24] = new CharacterPattern((char)36, new byte[] {
                    (byte)43,
                    (byte)33});
            table[25] = new CharacterPattern((char)37, new byte[] {
                    (byte)43,
                    (byte)34});
            table[26] = new CharacterPattern((char)38, new byte[] {
                    (byte)43,
                    (byte)35});
            // Indexes 27 to 31 switch the first value to 44, with second values 10 to 14.
            table[27] = new CharacterPattern((char)39, new byte[] {
                    (byte)44,
                    (byte)10});
            table[28] = new CharacterPattern((char)40, new byte[] {
                    (byte)44,
                    (byte)11});
            table[29] = new CharacterPattern((char)41, new byte[] {
                    (byte)44,
                    (byte)12});
            table[30] = new CharacterPattern((char)48, new byte[] {
                    (byte)44,
                    (byte)13});
            table[31] = new CharacterPattern((char)49, new byte[] {
                    (byte)44,
                    (byte)14});
            // The space is the single value 38; its zero second byte keeps it to one value.
            table[32] = new CharacterPattern((char)' ', new byte[] {
                    (byte)38,
                    (byte)0});
            // Indexes 33 to 35 pair 45 with 10, 11 and 12.
            table[33] = new CharacterPattern((char)'!', new byte[] {
                    (byte)45,
                    (byte)10});
            table[34] = new CharacterPattern((char)'"', new byte[] {
                    (byte)45,
                    (byte)11});
            table[35] = new CharacterPattern((char)'#', new byte[] {
                    (byte)45,
                    (byte)12});
            // '$' is the single value 39; in the same way '%' is 42, '+' 41, '-' 36, '.' 37 and
            // '/' 40 in the entries below.
            table[36] = new CharacterPattern((char)'$', new byte[] {
                    (byte)39,
                    (byte)0});
            table[37] = new CharacterPattern((char)'%', new byte[] {
                    (byte)42,
                    (byte)0});
            // '&' to '*' continue the 45 pairs with second values 15 to 19, and ',' follows as 45,
            // 21.
            table[38] = new CharacterPattern((char)'&', new byte[] {
                    (byte)45,
                    (byte)15});
            table[39] = new CharacterPattern((char)'\'', new byte[] {
                    (byte)45,
                    (byte)16});
            table[40] = new CharacterPattern((char)'(', new byte[] {
                    (byte)45,
                    (byte)17});
            table[41] = new CharacterPattern((char)')', new byte[] {
                    (byte)45,
                    (byte)18});
            table[42] = new CharacterPattern((char)'*', new byte[] {
                    (byte)45,
                    (byte)19});
            table[43] = new CharacterPattern((char)'+', new byte[] {
                    (byte)41,
                    (byte)0});
            table[44] = new CharacterPattern((char)',', new byte[] {
                    (byte)45,
                    (byte)21});
            table[45] = new CharacterPattern((char)'-', new byte[] {
                    (byte)36,
                    (byte)0});
            table[46] = new CharacterPattern((char)'.', new byte[] {
                    (byte)37,
                    (byte)0});
            table[47] = new CharacterPattern((char)'/', new byte[] {
                    (byte)40,
                    (byte)0});
            // The digits '0' to '9' (codes 48 to 57) are single values 0 to 9, so value = code -
            // 48; '7' (55) gives 7.
            table[48] = new CharacterPattern((char)'0', new byte[] {
                    (byte)0,
                    (byte)0});
            table[49] = new CharacterPattern((char)'1', new byte[] {
                    (byte)1,
                    (byte)0});
            table[50] = new CharacterPattern((char)'2', new byte[] {
                    (byte)2,
                    (byte)0});
            table[51] = new CharacterPattern((char)'3', new byte[] {
                    (byte)3,
                    (byte)0});
            table[52] = new CharacterPattern((char)'4', new byte[] {
                    (byte)4,
                    (byte)0});
            table[53] = new CharacterPattern((char)'5', new byte[] {
                    (byte)5,
                    (byte)0});
            table[54] = new CharacterPattern((char)'6', new byte[] {
                    (byte)6,
                    (byte)0});
            table[55] = new CharacterPattern((char)'7', new byte[] {
                    (byte)7,
                    (byte)0});
            table[56] = new CharacterPattern((char)'8', new byte[] {
                    (byte)8,
                    (byte)0});
            table[57] = new CharacterPattern((char)'9', new byte[] {
                    (byte)9,
                    (byte)0});
            // ':' is the pair 45, 35.
            table[58] = new CharacterPattern((char)':', new byte[] {
                    (byte)45,
                    (byte)35});
            // ';' to '?' pair 44 with second values 15 to 19, and '@' below pairs 44 with 31.
            table[59] = new CharacterPattern((char)';', new byte[] {
                    (byte)44,
                    (byte)15});
            table[60] = new CharacterPattern((char)'<', new byte[] {
                    (byte)44,
                    (byte)16});
            table[61] = new CharacterPattern((char)'=', new byte[] {
                    (byte)44,
                    (byte)17});
            table[62] = new CharacterPattern((char)'>', new byte[] {
                    (byte)44,
                    (byte)18});
            table[63] = new CharacterPattern((char)'?', new byte[] {
                    (byte)44,
                    (byte)19});
            table[64] = new CharacterPattern((char)'@', new byte[] {
                    (byte)44,
                    (byte)31});
            // Uppercase letters are single values 10 to 35, value = code - 55: 'A' (65) gives 10,
            // 'K' (75) gives 20, 'Z' (90) gives 35.
            table[65] = new CharacterPattern((char)'A', new byte[] {
                    (byte)10,
                    (byte)0});
            table[66] = new CharacterPattern((char)'B', new byte[] {
                    (byte)11,
                    (byte)0});
            table[67] = new CharacterPattern((char)'C', new byte[] {
                    (byte)12,
                    (byte)0});
            table[68] = new CharacterPattern((char)'D', new byte[] {
                    (byte)13,
                    (byte)0});
            table[69] = new CharacterPattern((char)'E', new byte[] {
                    (byte)14,
                    (byte)0});
            table[70] = new CharacterPattern((char)'F', new byte[] {
                    (byte)15,
                    (byte)0});
            table[71] = new CharacterPattern((char)'G', new byte[] {
                    (byte)16,
                    (byte)0});
            table[72] = new CharacterPattern((char)'H', new byte[] {
                    (byte)17,
                    (byte)0});
            table[73] = new CharacterPattern((char)'I', new byte[] {
                    (byte)18,
                    (byte)0});
            table[74] = new CharacterPattern((char)'J', new byte[] {
                    (byte)19,
                    (byte)0});
            table[75] = new CharacterPattern((char)'K', new byte[] {
                    (byte)20,
                    (byte)0});
            table[76] = new CharacterPattern((char)'L', new byte[] {
                    (byte)21,
                    (byte)0});
            table[77] = new CharacterPattern((char)'M', new byte[] {
                    (byte)22,
                    (byte)0});
            table[78] = new CharacterPattern((char)'N', new byte[] {
                    (byte)23,
                    (byte)0});
            table[79] = new CharacterPattern((char)'O', new byte[] {
                    (byte)24,
                    (byte)0});
            table[80] = new CharacterPattern((char)'P', new byte[] {
                    (byte)25,
                    (byte)0});
            table[81] = new CharacterPattern((char)'Q', new byte[] {
                    (byte)26,
                    (byte)0});
            table[82] = new CharacterPattern((char)'R', new byte[] {
                    (byte)27,
                    (byte)0});
            table[83] = new CharacterPattern((char)'S', new byte[] {
                    (byte)28,
                    (byte)0});
            table[84] = new CharacterPattern((char)'T', new byte[] {
                    (byte)29,
                    (byte)0});
            table[85] = new CharacterPattern((char)'U', new byte[] {
                    (byte)30,
                    (byte)0});
            table[86] = new CharacterPattern((char)'V', new byte[] {
                    (byte)31,
                    (byte)0});
            table[87] = new CharacterPattern((char)'W', new byte[] {
                    (byte)32,
                    (byte)0});
            table[88] = new CharacterPattern((char)'X', new byte[] {
                    (byte)33,
                    (byte)0});
            table[89] = new CharacterPattern((char)'Y', new byte[] {
                    (byte)34,
                    (byte)0});
            table[90] = new CharacterPattern((char)'Z', new byte[] {
                    (byte)35,
                    (byte)0});
            // '[' to '_' pair 44 with second values 20 to 24, and '`' below is 44, 32.
            table[91] = new CharacterPattern((char)'[', new byte[] {
                    (byte)44,
                    (byte)20});
            table[92] = new CharacterPattern((char)'\\', new byte[] {
                    (byte)44,
                    (byte)21});
            table[93] = new CharacterPattern((char)']', new byte[] {
                    (byte)44,
                    (byte)22});
            table[94] = new CharacterPattern((char)'^', new byte[] {
                    (byte)44,
                    (byte)23});
            table[95] = new CharacterPattern((char)'_', new byte[] {
                    (byte)44,
                    (byte)24});
            table[96] = new CharacterPattern((char)'`', new byte[] {
                    (byte)44,
                    (byte)32});
            // Each lowercase letter is 46 followed by the single value of its uppercase letter:
            // 'a' gives 46, 10, 'm' gives 46, 22 and 'z' gives 46, 35.
            table[97] = new CharacterPattern((char)'a', new byte[] {
                    (byte)46,
                    (byte)10});
            table[98] = new CharacterPattern((char)'b', new byte[] {
                    (byte)46,
                    (byte)11});
            table[99] = new CharacterPattern((char)'c', new byte[] {
                    (byte)46,
                    (byte)12});
            table[100] = new CharacterPattern((char)'d', new byte[] {
                    (byte)46,
                    (byte)13});
            table[101] = new CharacterPattern((char)'e', new byte[] {
                    (byte)46,
                    (byte)14});
            table[102] = new CharacterPattern((char)'f', new byte[] {
                    (byte)46,
                    (byte)15});
            table[103] = new CharacterPattern((char)'g', new byte[] {
                    (byte)46,
                    (byte)16});
            table[104] = new CharacterPattern((char)'h', new byte[] {
                    (byte)46,
                    (byte)17});
            table[105] = new CharacterPattern((char)'i', new byte[] {
                    (byte)46,
                    (byte)18});
            table[106] = new CharacterPattern((char)'j', new byte[] {
                    (byte)46,
                    (byte)19});
            table[107] = new CharacterPattern((char)'k', new byte[] {
                    (byte)46,
                    (byte)20});
            table[108] = new CharacterPattern((char)'l', new byte[] {
                    (byte)46,
                    (byte)21});
            table[109] = new CharacterPattern((char)'m', new byte[] {
                    (byte)46,
                    (byte)22});
            table[110] = new CharacterPattern((char)'n', new byte[] {
                    (byte)46,
                    (byte)23});
            table[111] = new CharacterPattern((char)'o', new byte[] {
                    (byte)46,
                    (byte)24});
            table[112] = new CharacterPattern((char)'p', new byte[] {
                    (byte)46,
                    (byte)25});
            table[113] = new CharacterPattern((char)'q', new byte[] {
                    (byte)46,
                    (byte)26});
            table[114] = new CharacterPattern((char)'r', new byte[] {
                    (byte)46,
                    (byte)27});
            table[115] = new CharacterPattern((char)'s', new byte[] {
                    (byte)46,
                    (byte)28});
            table[116] = new CharacterPattern((char)'t', new byte[] {
                    (byte)46,
                    (byte)29});
            table[117] = new CharacterPattern((char)'u', new byte[] {
                    (byte)46,
                    (byte)30});
            table[118] = new CharacterPattern((char)'v', new byte[] {
                    (byte)46,
                    (byte)31});
            table[119] = new CharacterPattern((char)'w', new byte[] {
                    (byte)46,
                    (byte)32});
            table[120] = new CharacterPattern((char)'x', new byte[] {
                    (byte)46,
                    (byte)33});
            table[121] = new CharacterPattern((char)'y', new byte[] {
                    (byte)46,
                    (byte)34});
            table[122] = new CharacterPattern((char)'z', new byte[] {
                    (byte)46,
                    (byte)35});
            // '{' to '~' pair 44 with second values 25 to 28, and code 127 below is 44, 29.
            table[123] = new CharacterPattern((char)'{', new byte[] {
                    (byte)44,
                    (byte)25});
            table[124] = new CharacterPattern((char)'|', new byte[] {
                    (byte)44,
                    (byte)26});
            table[125] = new CharacterPattern((char)'}', new byte[] {
                    (byte)44,
                    (byte)27});
            table[126] = new CharacterPattern((char)'~', new byte[] {
                    (byte)44,
                    (byte)28});
            table[127] = new CharacterPattern((char)(ushort)127, new byte[] {
                    (byte)44,
                    (byte)29});
            // After this assignment the array is only read. Readonly stops the field from being
            // reassigned, but the entries and their byte arrays can still be changed in place.
            CharacterTable = table;
        }

        /// <summary>
        /// Couples a character with its two-byte value pair; Values reads only the bytes, finding
        /// the entry by array index.
        /// </summary>
        internal class CharacterPattern
        {

            internal char Character;

            /// <summary>
            /// Always two bytes in this table: the first value, then a second value or 0 for none.
            /// </summary>
            internal byte[] Pattern;

            /// <summary>
            /// Stores the given array itself rather than a copy, so a later change to that array
            /// changes the table entry.
            /// </summary>
            internal CharacterPattern(char character, byte[] pattern)
            {
                this.Character = character;
                this.Pattern = pattern;
            }
        }

    }

} // end namespace
