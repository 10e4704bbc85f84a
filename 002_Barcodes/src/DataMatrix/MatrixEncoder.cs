/*
 * Turns a string into an ECC 200 Data Matrix module grid and draws it. Setting an encoding
 * property runs Encode unless FreezeEncode is set. Encodation turns the characters into codewords,
 * switching modes by LookAhead when the mode is automatic. Encode then picks the size from the
 * Sizes table, Pad fills the data capacity, ErrorCorrection appends interleaved Reed-Solomon
 * codewords, and Place maps the bits into regions with their finder and clock patterns. The
 * outcome is kept in m_eError and m_Modules, which the drawing methods read; the drawing methods
 * never call Encode. Render draws into m_Bitmap, which the save methods write out.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;

namespace Barcodes.DataMatrix
{
	/// <summary>
	/// ECC 200 Data Matrix (ISO/IEC 16022): encodation, Reed-Solomon error correction, module
	/// placement and drawing, for DataMatrixWebControl and DataMatrixGeneratorHandler.
	/// </summary>
	public class MatrixEncoder
	{
		/// <summary>
		/// The sizes in PreferredFormats order (fAuto first): rows, columns, data region rows and
		/// columns, regions down and across, data codewords, error-correction codewords, blocks.
		/// </summary>
		private static readonly int[,] Sizes = {
			{ 0, 0, 0, 0, 0, 0, 0, 0, 0 },
			{ 10, 10, 8, 8, 1, 1, 3, 5, 1 }, { 12, 12, 10, 10, 1, 1, 5, 7, 1 }, { 14, 14, 12, 12, 1, 1, 8, 10, 1 },
			{ 16, 16, 14, 14, 1, 1, 12, 12, 1 }, { 18, 18, 16, 16, 1, 1, 18, 14, 1 }, { 20, 20, 18, 18, 1, 1, 22, 18, 1 },
			{ 22, 22, 20, 20, 1, 1, 30, 20, 1 }, { 24, 24, 22, 22, 1, 1, 36, 24, 1 }, { 26, 26, 24, 24, 1, 1, 44, 28, 1 },
			{ 32, 32, 14, 14, 2, 2, 62, 36, 1 }, { 36, 36, 16, 16, 2, 2, 86, 42, 1 }, { 40, 40, 18, 18, 2, 2, 114, 48, 1 },
			{ 44, 44, 20, 20, 2, 2, 144, 56, 1 }, { 48, 48, 22, 22, 2, 2, 174, 68, 1 }, { 52, 52, 24, 24, 2, 2, 204, 84, 2 },
			{ 64, 64, 14, 14, 4, 4, 280, 112, 2 }, { 72, 72, 16, 16, 4, 4, 368, 144, 4 }, { 80, 80, 18, 18, 4, 4, 456, 192, 4 },
			{ 88, 88, 20, 20, 4, 4, 576, 224, 4 }, { 96, 96, 22, 22, 4, 4, 696, 272, 4 }, { 104, 104, 24, 24, 4, 4, 816, 336, 6 },
			{ 120, 120, 18, 18, 6, 6, 1050, 408, 6 }, { 132, 132, 20, 20, 6, 6, 1304, 496, 8 }, { 144, 144, 22, 22, 6, 6, 1558, 620, 10 },
			{ 8, 18, 6, 16, 1, 1, 5, 7, 1 }, { 8, 32, 6, 14, 1, 2, 10, 11, 1 }, { 12, 26, 10, 24, 1, 1, 16, 14, 1 },
			{ 12, 36, 10, 16, 1, 2, 22, 18, 1 }, { 16, 36, 14, 16, 1, 2, 32, 24, 1 }, { 16, 48, 14, 22, 1, 2, 49, 28, 1 } };

		/// <summary>
		/// Mode numbers shared by Encodation, IsNative and LookAhead; they index LookAhead's count
		/// arrays and the latch table in Encodation, so their order matters.
		/// </summary>
		private const int ASCII = 0, C40 = 1, TEXT = 2, X12 = 3, EDIFACT = 4, BASE256 = 5;

		private string m_sData = "1234567";
		private PreferredFormats m_ePreferred = PreferredFormats.fAuto;
		private EncodingModes m_eMode = EncodingModes.eAuto;
		private bool m_bStructuredAppend;
		/// <summary>
		/// Structured append position, total and ID; Encode checks their ranges only while
		/// StructuredAppend is set.
		/// </summary>
		private int m_nAppendPos = 1, m_nAppendTotal = 2, m_nAppendID = 1;
		private bool m_bFreeze;
		/// <summary>
		/// Set only once the data encodes: the size used, or the smallest square that would fit
		/// when the preferred size is too small, and fAuto when nothing fits.
		/// </summary>
		private PreferredFormats m_eFormat;
		private ErrorCodes m_eError;
		private bool m_bDataOk, m_bSizeOk;
		/// <summary>
		/// Null whenever encoding failed; otherwise rows by columns of the whole symbol, true for a
		/// dark module.
		/// </summary>
		private bool[,] m_Modules;
		/// <summary>
		/// Index in the codeword list where the final EDIFACT group starts when EDIFACT runs to the
		/// end of the data, or -1; m_sEdifactTail holds that group's characters.
		/// </summary>
		private int m_nEdifactEnd;
		private string m_sEdifactTail;
		/// <summary>
		/// The last bitmap made by Render; each render replaces it.
		/// </summary>
		private Bitmap m_Bitmap;

		/// <summary>
		/// Drawing defaults come first, since they do not encode; the final Encode gives m_eError
		/// and m_Modules for the default data before any setting changes.
		/// </summary>
		public MatrixEncoder()
		{
			Orientation = Orientations.Rotate0;
			QuietZone = true;
			QuietZoneSize = 1;
			AlignH = HorizontalAlignment.hCenter;
			AlignV = VerticalAlignment.vCenter;
			BackColor = Color.White;
			ForeColor = Color.Black;
			JPEGQuality = 100;
			Encode();
		}

		#region Settings
		/// <summary>
		/// Each encoding setting re-encodes at once through Changed, so an invalid value shows in
		/// m_eError right after the assignment.
		/// </summary>
		public string DataToEncode { get { return m_sData; } set { m_sData = value; Changed(); } }
		public PreferredFormats PreferredFormat { get { return m_ePreferred; } set { m_ePreferred = value; Changed(); } }
		public EncodingModes EncodingMode { get { return m_eMode; } set { m_eMode = value; Changed(); } }
		public bool StructuredAppend { get { return m_bStructuredAppend; } set { m_bStructuredAppend = value; Changed(); } }
		public int StructuredAppendPos { get { return m_nAppendPos; } set { m_nAppendPos = value; Changed(); } }
		public int StructuredAppendTotal { get { return m_nAppendTotal; } set { m_nAppendTotal = value; Changed(); } }
		public int StructuredAppendID { get { return m_nAppendID; } set { m_nAppendID = value; Changed(); } }
		/// <summary>
		/// Draw reads these each time it runs, so changing them needs no re-encode.
		/// </summary>
		public Orientations Orientation { get; set; }
		public bool Transparent { get; set; }
		public bool QuietZone { get; set; }
		public int QuietZoneSize { get; set; }
		public HorizontalAlignment AlignH { get; set; }
		public VerticalAlignment AlignV { get; set; }
		public Color BackColor { get; set; }
		public Color ForeColor { get; set; }
		public int JPEGQuality { get; set; }

		/// <summary>While set, changing a setting does not re-encode; clearing it encodes.</summary>
		public bool FreezeEncode
		{
			get { return m_bFreeze; }
			set
			{
				m_bFreeze = value;
				Changed();
			}
		}

		/// <summary>
		/// IsMatrixSizeOk is true only when a symbol was built; IsDataToEncodeOk already when the
		/// codewords were, even if no size held them.
		/// </summary>
		public bool IsDataToEncodeOk { get { return m_bDataOk; } }
		public bool IsMatrixSizeOk { get { return m_bSizeOk; } }
		public PreferredFormats MatrixFormat { get { return m_eFormat; } }

		private void Changed()
		{
			if (!m_bFreeze)
				Encode();
		}
		#endregion

		#region Encoding
		/// <summary>Encodes the data into m_Modules; the result is kept in m_eError.</summary>
		private void Encode()
		{
			m_Modules = null;
			m_bDataOk = m_bSizeOk = false;
			// The preferred format must name a Sizes row: 0 for automatic, 1 to 24 square, 25 to
			// 30 rectangular.
			if ((int)m_ePreferred < 0 || (int)m_ePreferred > 30)
			{
				m_eError = ErrorCodes.EC_INVALIDPREFFORMAT;
				return;
			}
			if (m_eMode < EncodingModes.eAuto || m_eMode > EncodingModes.eANSIX12)
			{
				m_eError = ErrorCodes.EC_INVALIDENCODINGMODE;
				return;
			}
			// Structured append allows 2 to 16 symbols, a position within the total, and an ID
			// that splits into two values of 1 to 254.
			if (m_bStructuredAppend && (m_nAppendTotal < 2 || m_nAppendTotal > 16 || m_nAppendPos < 1
				|| m_nAppendPos > m_nAppendTotal || m_nAppendID < 1 || m_nAppendID > 254 * 254))
			{
				m_eError = ErrorCodes.EC_INVALIDARG;
				return;
			}
			List<int> cw = new List<int>();
			// 233 opens structured append; position 2 of 3 gives 1 << 4 | 14 = 30, and ID 300
			// gives 299 / 254 + 1 = 2 and 299 % 254 + 1 = 46.
			if (m_bStructuredAppend)
				cw.AddRange(new int[] { 233, (m_nAppendPos - 1) << 4 | (17 - m_nAppendTotal), (m_nAppendID - 1) / 254 + 1, (m_nAppendID - 1) % 254 + 1 });
			// Null data counts as empty, which fails like data the mode cannot encode.
			string data = m_sData ?? "";
			if (data.Length == 0 || !Encodation(data, cw))
			{
				m_eError = ErrorCodes.EC_INVALIDDATATOENCODE;
				return;
			}
			m_bDataOk = true;
			int size = (int)m_ePreferred;
			// The preferred size stands only when it is not automatic and holds all the codewords;
			// otherwise the search runs even for a preferred size, so m_eFormat can report a size
			// that fits.
			m_bSizeOk = size != 0 && cw.Count <= Sizes[size, 6];
			if (!m_bSizeOk)
			{
				size = 0;
				// Only the 24 square sizes are searched, smallest first, stopping at the first
				// that holds the codewords; rectangles are used only when preferred.
				for (int s = 1; s <= 24 && size == 0; s++)
					if (cw.Count <= Sizes[s, 6])
						size = s;
			}
			m_eFormat = (PreferredFormats)size;
			if (size == 0)
				m_eError = ErrorCodes.EC_CANTFINDAUTOMATRIX;
			else if (m_ePreferred != PreferredFormats.fAuto && !m_bSizeOk)
				m_eError = ErrorCodes.EC_DATACANTBEPLACED;
			else
			{
				m_bSizeOk = true;
				// This waits for the size, since only now is it known whether the last EDIFACT
				// group starts within two codewords of the capacity.
				if (m_nEdifactEnd >= 0 && Sizes[size, 6] - m_nEdifactEnd <= 2)
				{
					// readers take the last one or two codewords of a symbol as ASCII: the EDIFACT
					// characters after the last whole group go there, with no unlatch
					cw.RemoveRange(m_nEdifactEnd, cw.Count - m_nEdifactEnd);
					foreach (char c in m_sEdifactTail)
						AsciiChar(c, cw);
				}
				// Padding follows the EDIFACT change so it fills from the final count; Place needs
				// exactly the size's data plus error-correction codewords.
				Pad(cw, Sizes[size, 6]);
				m_Modules = Place(size, ErrorCorrection(cw, size));
				m_eError = ErrorCodes.Ok;
			}
		}

		private static bool IsDigit(char c) { return c >= '0' && c <= '9'; }
		/// <summary>
		/// Whether c has a one-value code in the mode; the default case serves EDIFACT, space to
		/// '^'. C40 and Text can still reach other characters through shifts; X12 and EDIFACT
		/// cannot.
		/// </summary>
		private static bool IsNative(int mode, char c)
		{
			switch (mode)
			{
				case C40: return c == ' ' || IsDigit(c) || (c >= 'A' && c <= 'Z');
				case TEXT: return c == ' ' || IsDigit(c) || (c >= 'a' && c <= 'z');
				case X12: return c == '\r' || c == '*' || c == '>' || c == ' ' || IsDigit(c) || (c >= 'A' && c <= 'Z');
				default: return c >= ' ' && c <= '^';
			}
		}

		/// <summary>
		/// Encodes data into codewords: in the chosen mode, or with eAuto switching modes by the
		/// standard's look-ahead test. False when the mode cannot encode the data.
		/// </summary>
		private bool Encodation(string data, List<int> cw)
		{
			// Every character must fit one byte.
			foreach (char c in data)
				if (c > 255)
					return false;
			// Maps the EncodingModes value to a mode number; -1 means automatic, with each switch
			// chosen by LookAhead.
			int fixedMode = new int[] { -1, ASCII, C40, TEXT, BASE256, EDIFACT, X12 }[(int)m_eMode];
			// X12 and EDIFACT have no shifts, so a fixed one of them rejects the data up front.
			if (fixedMode == X12 || fixedMode == EDIFACT)
				foreach (char c in data)
					if (!IsNative(fixedMode, c))
						return false;
			int mode = ASCII;
			m_nEdifactEnd = -1;
			// begin marks where the current non-ASCII segment started, so a segment that took
			// nothing can be caught below.
			for (int p = 0, begin = 0; p < data.Length;)
			{
				if (mode == ASCII)
				{
					int next = fixedMode >= 0 ? fixedMode : LookAhead(data, p, ASCII);
					if (next != ASCII)
					{
						// Latch codeword of the new mode, indexed by mode number.
						cw.Add(new int[] { 0, 230, 239, 238, 240, 231 }[next]);
						mode = next;
						begin = p;
						continue;
					}
					// Two digits share one codeword: "42" gives 130 + 42 = 172.
					if (p + 1 < data.Length && IsDigit(data[p]) && IsDigit(data[p + 1]))
					{
						cw.Add(130 + (data[p] - '0') * 10 + data[p + 1] - '0');
						p += 2;
					}
					else
						AsciiChar(data[p++], cw);
				}
				else if (mode == BASE256)
				{
					// The run reaches the end of the data for a fixed mode, or stops where
					// LookAhead leaves Base 256; it holds at least one byte.
					int end = p + 1;
					while (end < data.Length && (fixedMode >= 0 || LookAhead(data, end, BASE256) == BASE256))
						end++;
					int n = end - p;
					List<int> bytes = new List<int>();
					// 249 bytes or fewer take one length byte; 300 gives 300 / 250 + 249 = 250,
					// then 300 % 250 = 50.
					if (n > 249)
						bytes.Add(n / 250 + 249);
					bytes.Add(n % 250);
					for (; p < end; p++)
						bytes.Add(data[p]);
					foreach (int b in bytes)
						cw.Add((b + 149 * (cw.Count + 1) % 255 + 1) % 256);
				}
				else if (mode == EDIFACT)
				{
					List<int> values = new List<int>();
					// A switch away is considered only at a group boundary, when the count divides
					// by four, so groups fill before leaving.
					while (p < data.Length && IsNative(EDIFACT, data[p]) && (fixedMode >= 0 || values.Count % 4 != 0 || LookAhead(data, p, EDIFACT) == EDIFACT))
						values.Add(data[p++] & 0x3F);
					// 31 unlatches, packed as a value of the last group.
					values.Add(31);
					for (int i = 0; i < values.Count; i += 4)
					{
						// When the data ends here, the last group's start and characters are kept
						// for Encode's end-of-symbol rule; 6 characters give 7 values, so the last
						// group starts at value 4 and holds 7 - 1 - 4 = 2 characters.
						if (p == data.Length && i + 4 >= values.Count)
						{
							m_nEdifactEnd = cw.Count;
							m_sEdifactTail = data.Substring(p - (values.Count - 1 - i));
						}
						int bits = 0;
						for (int j = 0; j < 4; j++)
							bits = bits << 6 | (i + j < values.Count ? values[i + j] : 0);
						// Four 6-bit values make 24 bits, written as up to three bytes; a short
						// last group writes one byte per value, so a lone 31 writes 31 << 2 = 124.
						for (int j = 0; j < Math.Min(3, values.Count - i); j++)
							cw.Add(bits >> (16 - 8 * j) & 0xFF);
					}
				}
				else
				{
					// C40, Text and X12: three values in two codewords
					List<int> values = new List<int>(), starts = new List<int>();
					// The segment ends only on a whole triple and after at least one character,
					// even where LookAhead would leave sooner; X12 also stops at a character it
					// cannot encode.
					while (p < data.Length && (values.Count % 3 != 0 || values.Count == 0 || fixedMode >= 0 || LookAhead(data, p, mode) == mode))
					{
						if (mode == X12 && !IsNative(X12, data[p]))
							break;
						// A character can take one to four values with shifts, so starts keeps
						// where each begins, letting whole characters be dropped below.
						starts.Add(values.Count);
						Values(mode, data[p++], values);
					}
					while (values.Count % 3 == 1 || (mode == X12 && values.Count % 3 == 2))
					{
						// the last characters go back to ASCII, after a pad value where a C40 or Text
						// shift stays (X12 has no pad value)
						values.RemoveRange(starts[starts.Count - 1], values.Count - starts[starts.Count - 1]);
						starts.RemoveAt(starts.Count - 1);
						// One step back per dropped character, so ASCII encodes it next.
						p--;
						// A fixed mode gives way to ASCII so the characters handed back are not
						// latched again.
						if (fixedMode >= 0)
							fixedMode = ASCII;
					}
					// Two left-over values take a 0 pad: "AB" in C40 gives 14, 15, 0, packed as
					// 1600 * 14 + 40 * 15 + 0 + 1 = 23001, codewords 89 and 217.
					if (values.Count % 3 == 2)
						values.Add(0);
					for (int i = 0; i < values.Count; i += 3)
					{
						int v = 1600 * values[i] + 40 * values[i + 1] + values[i + 2] + 1;
						cw.Add(v / 256);
						cw.Add(v % 256);
					}
					// 254 returns to ASCII after each such segment.
					cw.Add(254);
				}
				// after a segment that took no character, that character goes in ASCII
				if (mode != ASCII && p == begin)
					AsciiChar(data[p++], cw);
				// Each segment returns to ASCII, so the next pass decides afresh.
				mode = ASCII;
			}
			return true;
		}

		/// <summary>
		/// Above 127 an upper shift, 235, precedes c - 127; otherwise c + 1, so 'A' (65) gives 66.
		/// </summary>
		private static void AsciiChar(char c, List<int> cw)
		{
			if (c > 127)
				cw.AddRange(new int[] { 235, c - 127 });
			else
				cw.Add(c + 1);
		}

		/// <summary>The C40, Text or X12 values of c, with the shifts they need.</summary>
		private static void Values(int mode, char c, List<int> values)
		{
			// Characters above 127 go as c - 128 after the upper shift values 1 and 30.
			if (c > 127)
			{
				values.AddRange(new int[] { 1, 30 });
				c = (char)(c - 128);
			}
			if (mode == X12)
				values.Add(c == '\r' ? 0 : c == '*' ? 1 : c == '>' ? 2 : c == ' ' ? 3 : IsDigit(c) ? c - 44 : c - 51);
			else if (c == ' ')
				values.Add(3);
			else if (IsDigit(c))
				values.Add(c - 44);
			else if (c >= 'A' && c <= 'Z')
				values.AddRange(mode == C40 ? new int[] { c - 51 } : new int[] { 2, c - 64 });
			else if (c >= 'a' && c <= 'z')
				values.AddRange(mode == TEXT ? new int[] { c - 83 } : new int[] { 2, c - 96 });
			else if (c < 32)
				values.AddRange(new int[] { 0, c });
			else if (c <= 47)
				values.AddRange(new int[] { 1, c - 33 });
			else if (c <= 64)
				values.AddRange(new int[] { 1, c - 43 });
			else if (c <= 95)
				values.AddRange(new int[] { 1, c - 69 });
			else
				values.AddRange(new int[] { 2, c == '`' ? 0 : c - 96 });
		}

		/// <summary>
		/// The standard's look-ahead test: the mode that encodes the data from p in the fewest
		/// codewords, counted character by character from the current mode.
		/// </summary>
		private static int LookAhead(string data, int p, int mode)
		{
			// The current mode starts at zero; from ASCII the others cost one latch, Base 256 a
			// quarter more; from another mode ASCII costs one and the rest two.
			double[] counts = mode == ASCII ? new double[] { 0, 1, 1, 1, 1, 1.25 } : new double[] { 1, 2, 2, 2, 2, 2.25 };
			counts[mode] = 0;
			for (int n = 0; ; n++)
			{
				// At the end ASCII wins any tie: "AAAA" from ASCII rounds ASCII, C40, X12 and
				// EDIFACT to 4 each, so ASCII is kept. Base 256, EDIFACT, Text and X12 win only as
				// the single cheapest, else C40.
				if (p + n == data.Length)
				{
					int[] ceil = Ceilings(counts);
					int min = Min(ceil, ASCII, C40, TEXT, X12, EDIFACT, BASE256);
					if (ceil[ASCII] == min)
						return ASCII;
					foreach (int m in new int[] { BASE256, EDIFACT, TEXT, X12 })
						if (ceil[m] == min && Count(ceil, min) == 1)
							return m;
					return C40;
				}
				char c = data[p + n];
				bool extended = c > 127;
				// A digit adds half a codeword, pairing with the next; any other character first
				// rounds up an open half, then adds one, or two with an upper shift.
				counts[ASCII] = IsDigit(c) ? counts[ASCII] + 0.5 : Math.Ceiling(counts[ASCII]) + (extended ? 2 : 1);
				// Native characters cost two thirds of a codeword; others are charged for their
				// shift sequences, extended ones more.
				counts[C40] += IsNative(C40, c) ? 2.0 / 3 : extended ? 8.0 / 3 : 4.0 / 3;
				counts[TEXT] += IsNative(TEXT, c) ? 2.0 / 3 : extended ? 8.0 / 3 : 4.0 / 3;
				counts[X12] += IsNative(X12, c) ? 2.0 / 3 : extended ? 13.0 / 3 : 10.0 / 3;
				counts[EDIFACT] += IsNative(EDIFACT, c) ? 3.0 / 4 : extended ? 17.0 / 4 : 13.0 / 4;
				counts[BASE256] += 1;
				// From the fourth character on, ASCII must be strictly cheapest and every other
				// mode one codeword cheaper than the rest, which favours ASCII on near ties.
				if (n >= 3)
				{
					int[] ceil = Ceilings(counts);
					if (ceil[ASCII] < Min(ceil, C40, TEXT, X12, EDIFACT, BASE256))
						return ASCII;
					if (ceil[BASE256] < ceil[ASCII] || ceil[BASE256] + 1 < Min(ceil, C40, TEXT, X12, EDIFACT))
						return BASE256;
					if (ceil[EDIFACT] + 1 < Min(ceil, ASCII, C40, TEXT, X12, BASE256))
						return EDIFACT;
					if (ceil[TEXT] + 1 < Min(ceil, ASCII, C40, X12, EDIFACT, BASE256))
						return TEXT;
					if (ceil[X12] + 1 < Min(ceil, ASCII, C40, TEXT, EDIFACT, BASE256))
						return X12;
					if (ceil[C40] + 1 < Min(ceil, ASCII, TEXT, EDIFACT, BASE256))
					{
						// C40 and X12 share capitals, digits and space; on an equal count X12 is
						// chosen only if a CR, '*' or '>' comes before the first character X12
						// cannot encode.
						if (ceil[C40] < ceil[X12])
							return C40;
						if (ceil[C40] == ceil[X12])
						{
							for (int q = p + n + 1; q < data.Length && IsNative(X12, data[q]); q++)
								if (data[q] == '\r' || data[q] == '*' || data[q] == '>')
									return X12;
							return C40;
						}
					}
				}
			}
		}

		private static int[] Ceilings(double[] counts)
		{
			int[] ceil = new int[counts.Length];
			for (int i = 0; i < counts.Length; i++)
				ceil[i] = (int)Math.Ceiling(counts[i]);
			return ceil;
		}

		/// <summary>
		/// Only the listed modes count, so each test can leave out the mode it tests.
		/// </summary>
		private static int Min(int[] values, params int[] modes)
		{
			int min = int.MaxValue;
			foreach (int m in modes)
				min = Math.Min(min, values[m]);
			return min;
		}

		private static int Count(int[] values, int min)
		{
			int n = 0;
			foreach (int v in values)
				if (v == min)
					n++;
			return n;
		}

		/// <summary>Pads to the capacity: 129, then pads scrambled by their position.</summary>
		private static void Pad(List<int> cw, int capacity)
		{
			// The first pad is 129 as it stands; later ones depend on their 1-based position:
			// position 3 gives 149 * 3 % 253 = 194, then (129 + 194) % 254 + 1 = 70.
			if (cw.Count < capacity)
				cw.Add(129);
			while (cw.Count < capacity)
				cw.Add((129 + 149 * (cw.Count + 1) % 253) % 254 + 1);
		}

		/// <summary>Reed-Solomon over GF(256) (0x12D), block by block, interleaved.</summary>
		private static List<int> ErrorCorrection(List<int> data, int size)
		{
			// Block b takes data codewords b, b + blocks and so on, so in 144x144 the 1558
			// codewords give blocks 0 to 7 156 each and blocks 8 and 9 155.
			int blocks = Sizes[size, 8], ecPerBlock = Sizes[size, 7] / blocks;
			int[] exp = new int[512], log = new int[256];
			// Field of generator 2; exp is stored twice over, so a sum of two logs needs no
			// reduction mod 255.
			for (int i = 0, x = 1; i < 255; i++, x = x << 1 ^ (x >= 128 ? 0x12D : 0))
			{
				exp[i] = exp[i + 255] = x;
				log[x] = i;
			}
			int[] g = new int[ecPerBlock + 1];
			g[0] = 1;
			// g is the product of (x + 2^i) for i from 1 to ecPerBlock, g[j] holding x^j; zero
			// coefficients skip the log table, which has no entry for 0.
			for (int i = 1; i <= ecPerBlock; i++)
				for (int j = i; j >= 0; j--)
					g[j] = (j > 0 ? g[j - 1] : 0) ^ (g[j] == 0 ? 0 : exp[log[g[j]] + i]);
			List<int> result = new List<int>(data);
			result.AddRange(new int[Sizes[size, 7]]);
			for (int b = 0; b < blocks; b++)
			{
				int[] ec = new int[ecPerBlock];
				// Division as a shift register: ec[0] is the highest remainder term, and after the
				// block's data ec holds its error-correction codewords in order.
				for (int i = b; i < data.Count; i += blocks)
				{
					int f = data[i] ^ ec[0];
					for (int j = 0; j < ecPerBlock; j++)
						ec[j] = (j + 1 < ecPerBlock ? ec[j + 1] : 0) ^ (f == 0 ? 0 : exp[log[f] + log[g[ecPerBlock - 1 - j]]]);
				}
				// in 144x144 the error correction is read from the ninth block on
				int slot = size == 24 ? (b + 2) % blocks : b;
				for (int j = 0; j < ecPerBlock; j++)
					result[data.Count + slot + j * blocks] = ec[j];
			}
			return result;
		}

		/// <summary>The standard module placement, then the finder and clock patterns of each region.</summary>
		private static bool[,] Place(int size, List<int> cw)
		{
			// The data area alone, region borders removed; it is filled first and the regions
			// rebuilt around it afterwards.
			int rr = Sizes[size, 2], rc = Sizes[size, 3];
			int nrow = rr * Sizes[size, 4], ncol = rc * Sizes[size, 5];
			int[,] bits = new int[nrow, ncol];
			// -1 marks an unset bit, so the sweep skips modules a corner or an earlier codeword
			// took.
			for (int r = 0; r < nrow; r++)
				for (int c = 0; c < ncol; c++)
					bits[r, c] = -1;
			// Bit 1 is the codeword's most significant; positions off the top or left wrap to the
			// far side with the offset the standard gives.
			Action<int, int, int, int> module = (r, c, k, bit) =>
			{
				if (r < 0) { r += nrow; c += 4 - (nrow + 4) % 8; }
				if (c < 0) { c += ncol; r += 4 - (ncol + 4) % 8; }
				bits[r, c] = cw[k] >> (8 - bit) & 1;
			};
			Action<int[], int> corner = (rc8, k) =>
			{
				for (int i = 0; i < 8; i++)
					module(rc8[2 * i] < 0 ? nrow + rc8[2 * i] : rc8[2 * i], rc8[2 * i + 1] < 0 ? ncol + rc8[2 * i + 1] : rc8[2 * i + 1], k, i + 1);
			};
			// Codewords go in order along diagonal strips, up-right then down-left, from row 4,
			// column 0; each corner shape takes the next codeword where its size condition holds.
			int pos = 0, row = 4, col = 0;
			do
			{
				if (row == nrow && col == 0)
					corner(new int[] { -1, 0, -1, 1, -1, 2, 0, -2, 0, -1, 1, -1, 2, -1, 3, -1 }, pos++);
				if (row == nrow - 2 && col == 0 && ncol % 4 != 0)
					corner(new int[] { -3, 0, -2, 0, -1, 0, 0, -4, 0, -3, 0, -2, 0, -1, 1, -1 }, pos++);
				if (row == nrow - 2 && col == 0 && ncol % 8 == 4)
					corner(new int[] { -3, 0, -2, 0, -1, 0, 0, -2, 0, -1, 1, -1, 2, -1, 3, -1 }, pos++);
				if (row == nrow + 4 && col == 2 && ncol % 8 == 0)
					corner(new int[] { -1, 0, -1, -1, 0, -3, 0, -2, 0, -1, 1, -3, 1, -2, 1, -1 }, pos++);
				do
				{
					if (row < nrow && col >= 0 && bits[row, col] < 0)
						Utah(module, row, col, pos++);
					row -= 2;
					col += 2;
				} while (row >= 0 && col < ncol);
				row++;
				col += 3;
				do
				{
					if (row >= 0 && col < ncol && bits[row, col] < 0)
						Utah(module, row, col, pos++);
					row += 2;
					col -= 2;
				} while (row < nrow && col >= 0);
				row += 3;
				col++;
			} while (row < nrow || col < ncol);
			// A bottom-right corner the sweep left empty gets two dark and two light modules.
			if (bits[nrow - 1, ncol - 1] < 0)
			{
				bits[nrow - 1, ncol - 1] = bits[nrow - 2, ncol - 2] = 1;
				bits[nrow - 1, ncol - 2] = bits[nrow - 2, ncol - 1] = 0;
			}
			bool[,] symbol = new bool[Sizes[size, 0], Sizes[size, 1]];
			for (int y = 0; y < Sizes[size, 0]; y++)
				for (int x = 0; x < Sizes[size, 1]; x++)
				{
					// Each region is rr + 2 by rc + 2: solid left column and bottom row,
					// alternating top row and right column, data inside; in 10x10, row 9 is solid.
					int ly = y % (rr + 2), lx = x % (rc + 2);
					symbol[y, x] = ly == rr + 1 || lx == 0 ? true : ly == 0 ? lx % 2 == 0 : lx == rc + 1 ? ly % 2 == 1
						: bits[y / (rr + 2) * rr + ly - 1, x / (rc + 2) * rc + lx - 1] == 1;
				}
			return symbol;
		}

		/// <summary>
		/// The 8-module shape ending at (row, col): bit 1 at (row - 2, col - 2), bit 8 at (row,
		/// col).
		/// </summary>
		private static void Utah(Action<int, int, int, int> module, int row, int col, int k)
		{
			int[] d = { -2, -2, -2, -1, -1, -2, -1, -1, -1, 0, 0, -2, 0, -1, 0, 0 };
			for (int i = 0; i < 8; i++)
				module(row + d[2 * i], col + d[2 * i + 1], k, i + 1);
		}
		#endregion

		#region Drawing
		public ErrorCodes WriteToBinaryStream(Stream stream, int width, int height, ImageFormat fmt)
		{
			// No resolution is set; nothing is written unless drawing worked.
			ErrorCodes result = Render(width, height, 0);
			if (result == ErrorCodes.Ok)
				ImageFile.Save(m_Bitmap, stream, fmt, JPEGQuality);
			return result;
		}

		public ErrorCodes SaveToImageFile(double cx, double cy, string sFileName, int lRes, Dimensions dm)
		{
			// cx and cy in dm units become pixels at lRes, which is also set on the bitmap; the
			// file is created only after a successful render.
			ImageFormat fmt = ImageFile.FormatOf(sFileName);
			if (fmt == null || lRes <= 0)
				return ErrorCodes.EC_INVALIDARG;
			ErrorCodes result = Render((int)Math.Round(ImageFile.ToPixels(cx, (int)dm, lRes, 25.4)), (int)Math.Round(ImageFile.ToPixels(cy, (int)dm, lRes, 25.4)), lRes);
			if (result == ErrorCodes.Ok)
				using (FileStream file = File.Create(sFileName))
					ImageFile.Save(m_Bitmap, file, fmt, JPEGQuality);
			return result;
		}

		public ErrorCodes DrawMatrixToSize(double x, double y, double cx, double cy, Dimensions dm, IntPtr hDC)
		{
			// The Graphics made from the device context is disposed after drawing.
			using (Graphics gr = Graphics.FromHdc(hDC))
				return DrawMatrixToSize(x, y, cx, cy, dm, gr);
		}

		public ErrorCodes DrawMatrixToSize(double x, double y, double cx, double cy, Dimensions dm, Graphics gr)
		{
			if (gr == null)
				return ErrorCodes.EC_INVALIDARG;
			// Position and size become pixels at the device's own horizontal and vertical
			// resolutions.
			return Draw(gr, new Rectangle((int)Math.Round(ImageFile.ToPixels(x, (int)dm, gr.DpiX, 25.4)), (int)Math.Round(ImageFile.ToPixels(y, (int)dm, gr.DpiY, 25.4)),
				(int)Math.Round(ImageFile.ToPixels(cx, (int)dm, gr.DpiX, 25.4)), (int)Math.Round(ImageFile.ToPixels(cy, (int)dm, gr.DpiY, 25.4))));
		}

		/// <summary>The symbol's size, quiet zone included, for a module of lModule in dmIn.</summary>
		public ErrorCodes GetMatrixSize(double lModule, int xRes, int yRes, Dimensions dmIn, Dimensions dmOut, out double width, out double height)
		{
			width = height = 0;
			if (lModule <= 0 || xRes <= 0 || yRes <= 0)
				return ErrorCodes.EC_INVALIDARG;
			if (m_eError != ErrorCodes.Ok)
				return m_eError;
			int quiet = QuietZone ? 2 * QuietZoneSize : 0;
			// Module length in inches, found through pixels at xRes and used for both directions;
			// the totals are then converted into dmOut.
			double inches = ImageFile.ToPixels(lModule, (int)dmIn, xRes, 25.4) / xRes;
			width = (m_Modules.GetLength(1) + quiet) * inches * xRes / ImageFile.ToPixels(1, (int)dmOut, xRes, 25.4);
			height = (m_Modules.GetLength(0) + quiet) * inches * yRes / ImageFile.ToPixels(1, (int)dmOut, yRes, 25.4);
			return ErrorCodes.Ok;
		}

		private ErrorCodes Render(int width, int height, int res)
		{
			if (width <= 0 || height <= 0)
				return ErrorCodes.EC_INVALIDSIZE;
			// A 32-bit ARGB bitmap, so unpainted pixels stay transparent when Transparent is set.
			m_Bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb);
			if (res > 0)
				m_Bitmap.SetResolution(res, res);
			using (Graphics g = Graphics.FromImage(m_Bitmap))
				return Draw(g, new Rectangle(0, 0, width, height));
		}

		/// <summary>
		/// Draws the symbol in area: the largest whole module that fits with the quiet zone,
		/// aligned, turned by the orientation.
		/// </summary>
		private ErrorCodes Draw(Graphics g, Rectangle area)
		{
			// An Ok result also guarantees m_Modules is set.
			if (m_eError != ErrorCodes.Ok)
				return m_eError;
			bool turned = Orientation == Orientations.Rotate90 || Orientation == Orientations.Rotate270;
			// Layout is worked out in the turned frame, so 90 and 270 degrees swap width and
			// height.
			int w = turned ? area.Height : area.Width, h = turned ? area.Width : area.Height;
			int rows = m_Modules.GetLength(0), cols = m_Modules.GetLength(1), quiet = QuietZone ? QuietZoneSize : 0;
			// The largest whole pixel count per module that fits both ways with the quiet zone:
			// 100 by 100 pixels for a 10x10 symbol with a one-module quiet zone gives 100 / 12 =
			// 8.
			int module = Math.Min(w / (cols + 2 * quiet), h / (rows + 2 * quiet));
			if (module < 1)
				return ErrorCodes.EC_INVALIDSIZE;
			// Left and right keep the quiet zone to that edge; centring ignores it and splits the
			// free space.
			int x = AlignH == HorizontalAlignment.hLeft ? quiet * module
				: AlignH == HorizontalAlignment.hRight ? w - (cols + quiet) * module : (w - cols * module) / 2;
			int y = AlignV == VerticalAlignment.vTop ? quiet * module
				: AlignV == VerticalAlignment.vBottom ? h - (rows + quiet) * module : (h - rows * module) / 2;
			GraphicsState state = g.Save();
			// Moves the origin to the corner the rotation brings to the area's top left, then
			// turns by the Orientation value in degrees.
			g.TranslateTransform(area.X + (Orientation == Orientations.Rotate90 || Orientation == Orientations.Rotate180 ? area.Width : 0),
				area.Y + (Orientation == Orientations.Rotate180 || Orientation == Orientations.Rotate270 ? area.Height : 0));
			g.RotateTransform((int)Orientation);
			// The background covers the whole area, not just the symbol.
			if (!Transparent)
				g.FillRectangle(new SolidBrush(BackColor), 0, 0, w, h);
			Brush fore = new SolidBrush(ForeColor);
			for (int r = 0; r < rows; r++)
				for (int c = 0; c < cols; c++)
					if (m_Modules[r, c])
						g.FillRectangle(fore, x + c * module, y + r * module, module, module);
			// Leaves the caller's transform as it was.
			g.Restore(state);
			return ErrorCodes.Ok;
		}
		#endregion
	}
}
