/*
 * Turns a string into PDF417 rows of bar patterns and draws them. Encode runs Compact, which
 * chooses text, numeric or byte compaction, builds the optional Macro PDF417 block, and hands both
 * to Layout. Layout picks the error-correction level, columns and rows, pads, appends Reed-Solomon
 * codewords from mcECEngine, and stores one pattern array per row in mcBitMatrix. The settings
 * only store values; encoding happens when Draw or GetPDF417Size runs, or when m_bFreezeEncode is
 * cleared, and Draw passes its area's aspect so the automatic layout can fit it. Results are kept
 * in mcLast2DError and, for drawing, mcLastBmpError.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;

namespace Barcodes
{
	namespace PDF417
	{
		namespace Support
		{
			internal sealed partial class Pdf417Writer
			{
				/// <summary>
				/// Mixed sub-mode characters by value, 0 to 24; space (26) and the latch values are
				/// handled in TextCompaction.
				/// </summary>
				private const string MIXED = "0123456789&\r\t,:#-.$/+%*=^";
				/// <summary>
				/// Punctuation sub-mode characters by value, 0 to 28; 29 returns to alpha.
				/// </summary>
				private const string PUNCT = ";<>@[\\]_`~!\r\t,:\n-.$/\"|*()?{}'";
				/// <summary>
				/// Draw reads the start as 17 modules and the stop, the last pattern of a row, as
				/// 18.
				/// </summary>
				private const int START_PATTERN = 0x1fea8;
				private const int STOP_PATTERN = 0x3fa29;

				private bool mbFreezeEncode;
				/// <summary>
				/// Row height in module widths, used by layout scoring, drawing and GetPDF417Size.
				/// </summary>
				private double mdY2XRatio = ROW_HEIGHT_RATIO;
				internal int m_nJPEGQuality = 100;
				internal bool m_bMacroPDF;
				internal int m_nMacroPDFSegmentIdx;
				internal int m_nMacroPDFSegmentCount = 1;
				internal string m_sMacroPDFFileID = "000";
				internal string m_sMacroPDFFileName = "";
				internal string m_sMacroPDFTimeStamp = "";
				internal string m_sMacroPDFSender = "";
				internal string m_sMacroPDFAddressee = "";
				/// <summary>
				/// -1 leaves the file size, and likewise the checksum, out of the Macro PDF417
				/// block.
				/// </summary>
				internal int m_nMacroPDFFileSize = -1;
				internal int m_nMacroPDFChecksum = -1;

				#region Settings
				/// <summary>
				/// Clearing the freeze encodes at once with no aspect, so an automatic layout aims
				/// at 2:1; setting it only stops Draw and GetPDF417Size from re-encoding.
				/// </summary>
				internal bool m_bFreezeEncode
				{
					get { return mbFreezeEncode; }
					set
					{
						mbFreezeEncode = value;
						if (!value)
							Encode(0);
					}
				}
				/// <summary>
				/// These setters only store; the next Draw or GetPDF417Size encodes, unless
				/// encoding is frozen.
				/// </summary>
				internal string m_sDataToEncode { get { return msData; } set { msData = value; } }
				internal CompactionModes m_eCompactionMode { get { return mcCompaction; } set { mcCompaction = value; } }
				internal ErrorCorrectionLevels m_eErrorCorrectionLevel { get { return mcECLevel; } set { mcECLevel = value; } }
				/// <summary>
				/// 0 columns or rows lets Layout work that dimension out.
				/// </summary>
				internal int m_nDataColumns { get { return mnColumnCount; } set { mnColumnCount = (short)value; } }
				internal int m_nDataRows { get { return mnRowCount; } set { mnRowCount = (short)value; } }
				internal bool m_bCompactPDF { get { return mbSmallProfile; } set { mbSmallProfile = value; } }
				/// <summary>
				/// Kept as 0 or 1 so it can multiply quiet-zone widths.
				/// </summary>
				internal bool m_bQuietZone { get { return miQuietZone != 0; } set { miQuietZone = value ? 1 : 0; } }
				internal double m_dY2XRatio { get { return mdY2XRatio; } set { mdY2XRatio = value; } }
				internal Orientations m_eOrientation { get { return mcOrientation; } set { mcOrientation = value; } }
				internal bool m_bTransparent { get { return !mbUseBackColor; } set { mbUseBackColor = !value; } }
				internal Color m_oBackColor { get { return mcBackColor; } set { mcBackColor = value; } }
				internal Color m_oForeColor { get { return mcForeColor; } set { mcForeColor = value; } }
				internal HorizontalAlignment m_eAlignH { get { return mcHAlign; } set { mcHAlign = value; } }
				internal VerticalAlignment m_eAlignV { get { return mcVAlign; } set { mcVAlign = value; } }
				#endregion

				/// <summary>Fills powersOfTen: row i holds 10^i in base 900, least significant digit first.</summary>
				private void SetUpPowersOfTen()
				{
					// 10^3 = 1 * 900 + 100 gives row 3 as 100, 1; NumericCompaction reads rows 0
					// to 44.
					powersOfTen[0, 0] = 1;
					for (int i = 1; i < 50; i++)
					{
						int carry = 0;
						for (int j = 0; j < 16; j++)
						{
							int v = powersOfTen[i - 1, j] * 10 + carry;
							powersOfTen[i, j] = v % 900;
							carry = v / 900;
						}
					}
				}

				#region Output
				internal ErrorCodes WriteToBinaryStream(Stream stream, int width, int height, ImageFormat fmt)
				{
					// Nothing is written unless drawing worked.
					ErrorCodes result = Render(width, height, 0);
					if (result == ErrorCodes.EC_OK)
						ImageFile.Save(mcLocalBitmap, stream, fmt, m_nJPEGQuality);
					return result;
				}

				internal ErrorCodes SaveToImageFile(double cx, double cy, string sFileName, int lRes, Dimensions dm)
				{
					ImageFormat fmt = ImageFile.FormatOf(sFileName);
					if (fmt == null || lRes <= 0)
						return ErrorCodes.EC_INVALIDARG;
					// cx and cy in dm units become pixels at lRes; the file is created only after
					// the render succeeds.
					ErrorCodes result = Render((int)Math.Round(ImageFile.ToPixels(cx, (int)dm, lRes, MM_PER_INCH)), (int)Math.Round(ImageFile.ToPixels(cy, (int)dm, lRes, MM_PER_INCH)), lRes);
					if (result == ErrorCodes.EC_OK)
						using (FileStream file = File.Create(sFileName))
							ImageFile.Save(mcLocalBitmap, file, fmt, m_nJPEGQuality);
					return result;
				}

				internal ErrorCodes DrawPDF417ToSize(double x, double y, double cx, double cy, Dimensions dm, IntPtr hDC)
				{
					// The Graphics made from the device context is disposed after drawing.
					using (Graphics gr = Graphics.FromHdc(hDC))
						return DrawPDF417ToSize(x, y, cx, cy, dm, gr);
				}

				internal ErrorCodes DrawPDF417ToSize(double x, double y, double cx, double cy, Dimensions dm, Graphics gr)
				{
					if (gr == null)
						return ErrorCodes.EC_INVALIDARG;
					// miQRO goes to Draw as the quiet zone in modules; Draw zeroes it when the
					// quiet zone is off.
					return Draw(gr, new Rectangle((int)Math.Round(ImageFile.ToPixels(x, (int)dm, gr.DpiX, MM_PER_INCH)), (int)Math.Round(ImageFile.ToPixels(y, (int)dm, gr.DpiY, MM_PER_INCH)),
						(int)Math.Round(ImageFile.ToPixels(cx, (int)dm, gr.DpiX, MM_PER_INCH)), (int)Math.Round(ImageFile.ToPixels(cy, (int)dm, gr.DpiY, MM_PER_INCH))), miQRO);
				}

				/// <summary>The symbol's size, quiet zone included, for a module width of xDim in dmIn.</summary>
				internal ErrorCodes GetPDF417Size(double xDim, int xRes, int yRes, Dimensions dmIn, Dimensions dmOut, out double width, out double height)
				{
					width = height = 0;
					if (xDim <= 0 || xRes <= 0 || yRes <= 0)
						return ErrorCodes.EC_INVALIDARG;
					// The size depends on the layout, so changed settings are encoded first, with
					// no aspect.
					if (!mbFreezeEncode)
						Encode(0);
					if (mcLast2DError != ErrorCodes.EC_OK)
						return mcLast2DError;
					// Module width in inches, through pixels at xRes; width counts modules and
					// height rows times the ratio, each with a quiet zone on both sides, then both
					// are converted into dmOut.
					double module = ImageFile.ToPixels(xDim, (int)dmIn, xRes, MM_PER_INCH) / xRes;
					width = (ModulesWide() + 2 * miQuietZone * miQRO) * module * xRes / ImageFile.ToPixels(1, (int)dmOut, xRes, MM_PER_INCH);
					height = (mnRows * mdY2XRatio + 2 * miQuietZone * miQRO) * module * yRes / ImageFile.ToPixels(1, (int)dmOut, yRes, MM_PER_INCH);
					return ErrorCodes.EC_OK;
				}
				#endregion

				#region Encoding
				private int mnColumns;
				private int mnRows;

				/// <summary>
				/// Encodes msData into mcBitMatrix (one array of patterns a row) with the chosen columns
				/// and rows; aspect (width over height, 0 for none) guides the automatic layout. The
				/// result is kept in mcLast2DError.
				/// </summary>
				private void Encode(double aspect)
				{
					// Cleared first so a failed encode leaves no rows.
					mcBitMatrix.Clear();
					// The macro block stays apart so Layout can put the pads before it.
					List<ushort> data = new List<ushort>(), macro = new List<ushort>();
					mcLast2DError = Compact(msData ?? "", data);
					if (mcLast2DError == ErrorCodes.EC_OK && m_bMacroPDF)
						mcLast2DError = MacroBlock(macro);
					if (mcLast2DError == ErrorCodes.EC_OK)
						mcLast2DError = Layout(data, macro, aspect);
					mbBarCodeIsValid = mcLast2DError == ErrorCodes.EC_OK;
				}

				private static bool IsText(char c)
				{
					return (c >= ' ' && c < 127) || c == '\r' || c == '\n' || c == '\t';
				}

				private ErrorCodes Compact(string s, List<ushort> data)
				{
					data.Add(0);	// the length descriptor, set in Layout
					// Every character must be a byte value; empty data fails too, after the
					// placeholder.
					foreach (char c in s)
						if (c > 255)
							return ErrorCodes.EC_INVALIDDATATOENCODE;
					if (s.Length == 0)
						return ErrorCodes.EC_INVALIDDATATOENCODE;
					switch (mcCompaction)
					{
						case CompactionModes.cmText:
							foreach (char c in s)
								if (!IsText(c))
									return ErrorCodes.EC_INVALIDDATAFORTEXT;
							// No latch is written: a symbol begins in text compaction.
							TextCompaction(s, data);
							return ErrorCodes.EC_OK;
						case CompactionModes.cmNumeric:
							foreach (char c in s)
								if (c < '0' || c > '9')
									return ErrorCodes.EC_INVALIDDATAFORNUMERIC;
							data.Add(NumericLatch);
							NumericCompaction(s, data);
							return ErrorCodes.EC_OK;
						case CompactionModes.cmByte:
							// ByteCompaction writes its own latch.
							ByteCompaction(s, data);
							return ErrorCodes.EC_OK;
					}
					// cmAuto: numeric for 13 digits or more, text for 5 text characters or more, else bytes.
					bool text = true;
					// text tracks whether the current mode is text, as it is at the start, so a
					// latch is written only when coming back; "Item 00012345678901" gives five
					// text characters, then numeric for the 14 digits.
					for (int p = 0; p < s.Length;)
					{
						int digits = Run(s, p, c => c >= '0' && c <= '9');
						if (digits >= 13)
						{
							data.Add(NumericLatch);
							NumericCompaction(s.Substring(p, digits), data);
							text = false;
							p += digits;
							continue;
						}
						int t = p;
						while (t < s.Length && IsText(s[t]) && Run(s, t, c => c >= '0' && c <= '9') < 13)
							t++;
						// Five text characters, or a text tail while already in text, go to text;
						// "AB12" alone is all text with no latch.
						if (t - p >= 5 || (t == s.Length && t > p && text))
						{
							if (!text)
								data.Add(TextLatch);
							TextCompaction(s.Substring(p, t - p), data);
							text = true;
							p = t;
							continue;
						}
						// Otherwise bytes run until a 13-digit or 5-character text run begins; at
						// least one byte is taken, so the loop advances.
						int b = p + 1;
						while (b < s.Length && Run(s, b, c => c >= '0' && c <= '9') < 13 && Run(s, b, IsText) < 5)
							b++;
						ByteCompaction(s.Substring(p, b - p), data);
						text = false;
						p = b;
					}
					return ErrorCodes.EC_OK;
				}

				private static int Run(string s, int start, Predicate<char> match)
				{
					int end = start;
					while (end < s.Length && match(s[end]))
						end++;
					return end - start;
				}

				/// <summary>Text compaction from the alpha sub-mode, two values a codeword.</summary>
				private static void TextCompaction(string s, List<ushort> data)
				{
					List<int> v = new List<int>();
					int mode = 0;	// 0 alpha, 1 lower, 2 mixed, 3 punctuation
					for (int i = 0; i < s.Length; i++)
					{
						char c = s[i];
						bool upper = c >= 'A' && c <= 'Z', lower = c >= 'a' && c <= 'z';
						int mixed = c == ' ' ? 26 : MIXED.IndexOf(c), punct = PUNCT.IndexOf(c);
						switch (mode)
						{
							case 0:
							case 1:
								// A letter of the current case or a space is its own value; in
								// lower, a capital takes shift 27 for that letter only.
								if (c == ' ' || (mode == 0 ? upper : lower))
									v.Add(c == ' ' ? 26 : c - (upper ? 'A' : 'a'));
								else if (mode == 1 && upper)
									v.AddRange(new int[] { 27, c - 'A' });
								else if (lower || mixed >= 0)
								{
									// Lowercase latches with 27, mixed with 28, and i-- handles
									// the character again in the new sub-mode; "Ab" gives 0, 27,
									// 1.
									v.Add(lower ? 27 : 28);
									mode = lower ? 1 : 2;
									i--;
								}
								else
									v.AddRange(new int[] { 29, punct });
								break;
							case 2:
								// In mixed, letters latch to alpha (28) or lower (27).
								if (mixed >= 0)
									v.Add(mixed);
								else if (upper || lower)
								{
									v.Add(upper ? 28 : 27);
									mode = upper ? 0 : 1;
									i--;
								}
								else if (i + 1 < s.Length && PUNCT.IndexOf(s[i + 1]) >= 0)
								{
									// Two punctuation characters in a row latch to punctuation
									// (25); a single one takes shift 29.
									v.Add(25);
									mode = 3;
									i--;
								}
								else
									v.AddRange(new int[] { 29, punct });
								break;
							default:
								if (punct >= 0)
									v.Add(punct);
								else
								{
									// Any other character returns to alpha with 29 and is handled
									// again.
									v.Add(29);
									mode = 0;
									i--;
								}
								break;
						}
					}
					// An odd count is completed with 29; pairs make one codeword each, so 0, 27,
					// 1, 29 gives 27 and 59.
					if (v.Count % 2 == 1)
						v.Add(29);
					for (int i = 0; i < v.Count; i += 2)
						data.Add((ushort)(v[i] * 30 + v[i + 1]));
				}

				/// <summary>Groups of up to 44 digits, each with a leading 1, in base 900 (powersOfTen).</summary>
				private void NumericCompaction(string s, List<ushort> data)
				{
					for (int p = 0; p < s.Length; p += 44)
					{
						// Each group's value is 10^length plus its digits: "123" is 1123 = 1 * 900
						// + 223, written 1, 223.
						string group = s.Substring(p, Math.Min(44, s.Length - p));
						int[] sum = new int[16];
						// Each base-900 digit sums the digits' contributions from powersOfTen;
						// carries are settled after.
						for (int j = 0; j < 16; j++)
						{
							sum[j] = powersOfTen[group.Length, j];
							for (int i = 0; i < group.Length; i++)
								sum[j] += (group[i] - '0') * powersOfTen[group.Length - 1 - i, j];
						}
						for (int j = 0; j < 15; j++)
						{
							sum[j + 1] += sum[j] / 900;
							sum[j] %= 900;
						}
						// The leading 1 keeps the value nonzero, so dropping leading zero digits
						// always stops.
						int top = 15;
						while (sum[top] == 0)
							top--;
						for (int j = top; j >= 0; j--)
							data.Add((ushort)sum[j]);
					}
				}

				/// <summary>Byte compaction: six bytes in five codewords, the rest one a codeword.</summary>
				private static void ByteCompaction(string s, List<ushort> data)
				{
					// The latch shows whether the length divides by six; 7 bytes get ByteLatch,
					// five codewords for the first six and one for the seventh.
					data.Add(s.Length % 6 == 0 ? ByteLatchSixPack : ByteLatch);
					int p = 0;
					for (; p + 6 <= s.Length; p += 6)
					{
						long value = 0;
						for (int i = 0; i < 6; i++)
							value = value * 256 + s[p + i];
						ushort[] group = new ushort[5];
						for (int i = 4; i >= 0; i--, value /= 900)
							group[i] = (ushort)(value % 900);
						data.AddRange(group);
					}
					for (; p < s.Length; p++)
						data.Add(s[p]);
				}

				/// <summary>The Macro PDF417 control block: segment index, file ID and the optional fields.</summary>
				private ErrorCodes MacroBlock(List<ushort> data)
				{
					// Index 0 to 99998, count 1 to 99999, index below count.
					if (m_nMacroPDFSegmentIdx < 0 || m_nMacroPDFSegmentIdx > 99998)
						return ErrorCodes.EC_MACROPDFINVALIDSEGMENTIDX;
					if (m_nMacroPDFSegmentCount < 1 || m_nMacroPDFSegmentCount > 99999)
						return ErrorCodes.EC_MACROPDFINVALIDSEGMENTCOUNT;
					if (m_nMacroPDFSegmentIdx >= m_nMacroPDFSegmentCount)
						return ErrorCodes.EC_MACROPDFINVALIDSEGMENTIDXORCOUNT;
					string id = m_sMacroPDFFileID ?? "";
					// Digits in triples, each below 900 becoming one codeword: "000123" gives 0
					// and 123.
					if (id.Length == 0 || id.Length % 3 != 0 || Run(id, 0, c => c >= '0' && c <= '9') != id.Length)
						return ErrorCodes.EC_MACROPDFINVALIDFILEID;
					// Name, sender and addressee must be text characters; a null sender or
					// addressee adds nothing to the concatenation.
					foreach (char c in (m_sMacroPDFFileName ?? "") + m_sMacroPDFSender + m_sMacroPDFAddressee)
						if (!IsText(c))
							return ErrorCodes.EC_MACROPDFINVALIDFILENAME;
					string stamp = m_sMacroPDFTimeStamp ?? "";
					if (Run(stamp, 0, c => c >= '0' && c <= '9') != stamp.Length)
						return ErrorCodes.EC_MACROPDFINVALIDTIMESTAMP;
					if (m_nMacroPDFFileSize < -1)
						return ErrorCodes.EC_MACROPDFINVALIDFILESIZE;
					if (m_nMacroPDFChecksum < -1 || m_nMacroPDFChecksum > 65535)
						return ErrorCodes.EC_MACROPDFINVALIDFILECHECKSUM;
					data.Add(CONTINUE_FIELD);
					// Five digits: index 2 is "00002", 100002 = 111 * 900 + 102, giving 111 and
					// 102.
					NumericCompaction(m_nMacroPDFSegmentIdx.ToString("00000"), data);
					for (int i = 0; i < id.Length; i += 3)
					{
						ushort part = ushort.Parse(id.Substring(i, 3));
						// An error here leaves a partial block, which Encode drops since Layout is
						// not reached.
						if (part >= 900)
							return ErrorCodes.EC_MACROPDFINVALIDFILEID;
						data.Add(part);
					}
					MacroField(0, m_sMacroPDFFileName, true, data);
					// The count is always written; the other fields only when non-empty.
					MacroField(1, m_nMacroPDFSegmentCount.ToString(), false, data);
					MacroField(2, stamp, false, data);
					MacroField(3, m_sMacroPDFSender, true, data);
					MacroField(4, m_sMacroPDFAddressee, true, data);
					MacroField(5, m_nMacroPDFFileSize < 0 ? "" : m_nMacroPDFFileSize.ToString(), false, data);
					MacroField(6, m_nMacroPDFChecksum < 0 ? "" : m_nMacroPDFChecksum.ToString(), false, data);
					// Only the last segment carries the end marker.
					if (m_nMacroPDFSegmentIdx == m_nMacroPDFSegmentCount - 1)
						data.Add(END_OF_FIELDS);
					return ErrorCodes.EC_OK;
				}

				private void MacroField(ushort designator, string value, bool text, List<ushort> data)
				{
					if (string.IsNullOrEmpty(value))
						return;
					data.Add(END_OF_BARCODE);
					data.Add(designator);
					if (text)
						TextCompaction(value, data);
					else
						NumericCompaction(value, data);
				}

				/// <summary>
				/// Chooses the error-correction level, columns and rows, pads, appends the
				/// error correction and builds the rows. The pad codewords go between the data and the
				/// Macro PDF417 control block.
				/// </summary>
				private ErrorCodes Layout(List<ushort> data, List<ushort> macro, double aspect)
				{
					if (mnColumnCount < 0 || mnColumnCount > MAX_COLUMNS)
						return ErrorCodes.EC_COLUMNSCOUNT;
					if (mnRowCount != 0 && (mnRowCount < MIN_ROWS || mnRowCount > MAX_ROWS))
						return ErrorCodes.EC_ROWSCOUNT;
					int n = data.Count + macro.Count;
					// Automatic level by codeword count: 40 or fewer give level 2, 8
					// error-correction codewords; up to 160 level 3, up to 320 level 4, more level
					// 5.
					miErrCorrLevel = mcECLevel != ErrorCorrectionLevels.eclAuto ? (int)mcECLevel
						: n <= 40 ? 2 : n <= 160 ? 3 : n <= 320 ? 4 : 5;
					int k = 2 << miErrCorrLevel;
					// At most 928 codewords, data and error correction together.
					if (n + k > 928)
						return ErrorCodes.EC_DATATOLARGE;
					mnColumns = mnColumnCount;
					mnRows = mnRowCount;
					if (mnColumns == 0 && mnRows == 0)
					{
						// the columns whose symbol comes nearest the aspect (2:1 without a picture)
						double best = double.MaxValue;
						for (int c = MIN_COLUMNS; c <= MAX_COLUMNS; c++)
						{
							// Rows for c columns, rounded up and at least MIN_ROWS.
							int r = Math.Max(MIN_ROWS, (n + k + c - 1) / c);
							// The log of how far width over height misses the target, so twice too
							// wide scores like twice too tall; the strict < keeps the fewest
							// columns on a tie.
							double score = Math.Abs(Math.Log(ModulesWide(c) / (r * mdY2XRatio) / (aspect > 0 ? aspect : 2)));
							if (r <= MAX_ROWS && c * r <= 928 && score < best)
							{
								best = score;
								mnColumns = c;
								mnRows = r;
							}
						}
						miOptimalColumns = mnColumns;
					}
					else if (mnRows == 0)
						mnRows = Math.Max(MIN_ROWS, (n + k + mnColumns - 1) / mnColumns);
					else if (mnColumns == 0)
						mnColumns = (n + k + mnRows - 1) / mnRows;
					// These checks apply to given and computed layouts alike; a grid too small for
					// the codewords fails here.
					if (mnColumns * mnRows > 928)
						return ErrorCodes.EC_REDUCECOLUMNSCOUNT;
					if (mnColumns == 0 || mnColumns > MAX_COLUMNS || mnRows > MAX_ROWS || mnColumns * mnRows < n + k)
						return ErrorCodes.EC_COLUMNSANDROWS0;
					// Pads fill the grid exactly, so each row below has all its columns.
					while (data.Count < mnColumns * mnRows - k - macro.Count)
						data.Add(TextLatch);
					data.AddRange(macro);
					// The length descriptor counts itself, the data, pads and macro block, not the
					// error correction.
					data[0] = (ushort)data.Count;
					data.AddRange(mcECEngine.ErrorCorrection(data, miErrCorrLevel, mcLookupTables));
					for (int row = 0; row < mnRows; row++)
					{
						// The row selects the pattern table; 10 rows, 5 columns, level 2 give row
						// 0 indicators 3 left and 4 right, row 1 6 and 3.
						int cluster = row % 3, first = 30 * (row / 3);
						int[] indicators = {
							first + (mnRows - 1) / 3,
							first + miErrCorrLevel * 3 + (mnRows - 1) % 3,
							first + mnColumns - 1 };
						// Start, left indicator, data columns, right indicator, stop.
						int[] patterns = new int[mnColumns + 4];
						patterns[0] = START_PATTERN;
						patterns[1] = CODEWORD_PATTERNS[cluster][indicators[cluster]];
						for (int c = 0; c < mnColumns; c++)
							patterns[c + 2] = CODEWORD_PATTERNS[cluster][data[row * mnColumns + c]];
						patterns[mnColumns + 2] = CODEWORD_PATTERNS[cluster][indicators[(cluster + 2) % 3]];
						patterns[mnColumns + 3] = STOP_PATTERN;
						mcBitMatrix.Add(patterns);
					}
					return ErrorCodes.EC_OK;
				}

				/// <summary>
				/// 5 columns give 17 * 9 + 1 = 154 modules, or 120 compact.
				/// </summary>
				private int ModulesWide(int columns)
				{
					// start, left row indicator, data, right row indicator and stop; compact PDF417
					// drops the right row indicator and cuts the stop to one bar
					return mbSmallProfile ? 17 * (columns + 2) + 1 : 17 * (columns + 4) + 1;
				}

				private int ModulesWide()
				{
					return ModulesWide(mnColumns);
				}
				#endregion

				#region Drawing
				private ErrorCodes Render(int width, int height, int res)
				{
					// Failures are stored in mcLastBmpError as well as returned.
					if (width <= 0 || height <= 0)
						return mcLastBmpError = ErrorCodes.EC_INVALIDARG;
					mcLocalBitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb);
					if (res > 0)
						mcLocalBitmap.SetResolution(res, res);
					using (Graphics g = Graphics.FromImage(mcLocalBitmap))
						return Draw(g, new Rectangle(0, 0, width, height), miBQRO);
				}

				/// <summary>
				/// Draws the symbol in area: modules as large as fit, rows Y2X times the module
				/// width, the quiet zone of quiet modules when set, aligned and turned.
				/// </summary>
				private ErrorCodes Draw(Graphics g, Rectangle area, int quiet)
				{
					bool turned = mcOrientation == Orientations.Degrees90 || mcOrientation == Orientations.Degrees270;
					int w = turned ? area.Height : area.Width, h = turned ? area.Width : area.Height;
					// The area's width over height guides the layout only when columns or rows are
					// automatic.
					if (!mbFreezeEncode)
						Encode(mnColumnCount == 0 || mnRowCount == 0 ? (double)w / Math.Max(h, 1) : 0);
					if (mcLast2DError != ErrorCodes.EC_OK)
						return mcLastBmpError = mcLast2DError;
					// quiet becomes 0 when the quiet zone is off.
					quiet *= miQuietZone;
					int module = 0, rowHeight = 0;
					// Tries module widths 1, 2 and so on until the symbol with quiet zones no
					// longer fits, keeping the last that did; rows are the ratio times the module,
					// at least one pixel, so ratio 3 and module 2 give 6.
					for (int m = 1; (ModulesWide() + 2 * quiet) * m <= w
						&& mnRows * Math.Max(1, (int)Math.Round(m * mdY2XRatio)) + 2 * quiet * m <= h; m++)
					{
						module = m;
						rowHeight = Math.Max(1, (int)Math.Round(m * mdY2XRatio));
					}
					if (module == 0)
						return mcLastBmpError = ErrorCodes.EC_INVALIDARG;
					mdScale = module;
					int symbolWidth = ModulesWide() * module, symbolHeight = mnRows * rowHeight;
					// Left and right keep the quiet zone to that edge; centring ignores it.
					int x = mcHAlign == HorizontalAlignment.hLeft ? quiet * module
						: mcHAlign == HorizontalAlignment.hRight ? w - quiet * module - symbolWidth : (w - symbolWidth) / 2;
					int y = mcVAlign == VerticalAlignment.vTop ? quiet * module
						: mcVAlign == VerticalAlignment.vBottom ? h - quiet * module - symbolHeight : (h - symbolHeight) / 2;
					mcForeBrush = new SolidBrush(mcForeColor);
					mcBackBrush = new SolidBrush(mcBackColor);
					GraphicsState state = g.Save();
					// Moves the origin to the corner the rotation brings to the area's top left,
					// then turns by the orientation value in degrees.
					g.TranslateTransform(area.X + (mcOrientation == Orientations.Degrees90 || mcOrientation == Orientations.Degrees180 ? area.Width : 0),
						area.Y + (mcOrientation == Orientations.Degrees180 || mcOrientation == Orientations.Degrees270 ? area.Height : 0));
					g.RotateTransform((int)mcOrientation);
					if (mbUseBackColor)
						g.FillRectangle(mcBackBrush, 0, 0, w, h);
					for (int row = 0; row < mnRows; row++)
					{
						int[] patterns = (int[])mcBitMatrix[row];
						int left = x;
						for (int i = 0; i < patterns.Length; i++)
						{
							// Compact PDF417 leaves out the right row indicator and draws the stop
							// as a single bar one module wide.
							if (mbSmallProfile && i == patterns.Length - 2)
								continue;
							int length = i == patterns.Length - 1 ? (mbSmallProfile ? 1 : 18) : 17;
							int pattern = mbSmallProfile && i == patterns.Length - 1 ? 1 : patterns[i];
							// four modules at a time, through the bit masks
							for (int j = length - 1; j >= 0; j -= 4)
							{
								// j counts down from the top bit, so modules run left to right
								// from the most significant; 17 bits give groups at bits 16, 12,
								// 8, 4 and a last single bit.
								int nibble = (pattern >> Math.Max(j - 3, 0)) & (j >= 3 ? 0xF : (1 << (j + 1)) - 1);
								int bits = Math.Min(4, j + 1);
								byte[] masks = { BIT1, BIT2, BIT3, BIT4 };
								for (int b = 0; b < bits; b++)
									if ((nibble & masks[4 - bits + b]) != 0)
										g.FillRectangle(mcForeBrush, left + b * module, y + row * rowHeight, module, rowHeight);
								// left moves past every module, dark or light.
								left += bits * module;
							}
						}
					}
					g.Restore(state);
					return mcLastBmpError = ErrorCodes.EC_OK;
				}
				#endregion
			}
		}
	}
}
