/*
 * Holds the settings and working state of a PDF417 writer: the data text, compaction, error
 * correction and orientation, the colours, alignment, scale, quiet zone, bitmap and caption
 * options, and the current row and column counts. The constructor gives most fields defaults,
 * builds brushes from the default colours, allocates the bit matrix, encoding state and lookup
 * tables, and last fills the powers-of-ten table.
 */
using System.Drawing;

namespace Barcodes
{
	namespace PDF417
	{
		namespace Support
		{
			using ColorPalette = System.Drawing.Imaging.ColorPalette;

			/// <summary>Internal use.</summary>
			internal sealed partial class Pdf417Writer
			{
				/// <summary>Internal use.</summary>
				internal const ushort TextLatch         = 900;
				/// <summary>Internal use.</summary>
				internal const ushort ByteLatch         = 901;
				/// <summary>Internal use.</summary>
				internal const ushort ByteLatchSixPack  = 924;
				/// <summary>Internal use.</summary>
				internal const ushort NumericLatch      = 902;
				/// <summary>Internal use.</summary>
				internal const ushort ByteShift         = 913;

				/// <summary>
				/// PDF417 allows 3 to 90 rows and 1 to 30 data columns per symbol, and these bounds
				/// hold those limits.
				/// </summary>
				private static readonly ushort MIN_ROWS             = 3;
				private static readonly ushort MAX_ROWS             = 90;
				private static readonly ushort MIN_COLUMNS          = 1;
				private static readonly ushort MAX_COLUMNS          = 30;
				/// <summary>
				/// Values 921 through 928 sit in the reserved range above the data codewords 0 to
				/// 899, as do the internal latch constants 900 to 924 declared above.
				/// </summary>
				private static readonly ushort READER_INIT          = 921;
				private static readonly ushort CONTINUE_FIELD       = 928;
				private static readonly ushort END_OF_FIELDS        = 922;
				private static readonly ushort END_OF_BARCODE       = 923;
				private static readonly ushort FILE_ID              = 925;
				private static readonly ushort SEGMENT_INDEX        = 926;
				private static readonly ushort PREV_BARCODE_CHAIN   = 927;
				private static readonly double ROW_HEIGHT_RATIO     = 3d;
				/// <summary>
				/// Converts between millimetres and inches; for example, 300 dots per inch divided
				/// by 25.4 gives about 11.81 dots per millimetre.
				/// </summary>
				private static readonly double MM_PER_INCH          = 25.4;
				// bits corresponding to each pattern
				private const byte   BIT1                 = 8;
				/// <summary>
				/// These are the weights of a four-bit nibble, highest first: BIT1 | BIT2 | BIT3 |
				/// BIT4 is 15, and a nibble of 10 holds BIT1 and BIT3.
				/// </summary>
				private const byte   BIT2                 = 4;
				private const byte   BIT3                 = 2;
				private const byte   BIT4                 = 1;

				private string						msData;
				private Barcodes.PDF417.CompactionModes	mcCompaction;
				private Barcodes.PDF417.Orientations		mcOrientation;
				private int							miErrCorrLevel;
				private int							miQuietZone;
				private bool						mbBorderIsBar;
				private Color						mcBackColor;
				private Color						mcForeColor;
				private bool						mbUseBackColor;
				private bool						mbPureBarCode;
				private Barcodes.PDF417.ErrorCorrectionLevels	mcECLevel;
				private Barcodes.PDF417.HorizontalAlignment		mcHAlign;
				private Barcodes.PDF417.VerticalAlignment		mcVAlign;
				private double						mdScale;
				private bool						mbKeepRatio;
				private int							miQRO;			// QuiteZone Offset
				private int							miBQRO;			// Bitmap QuiteZone Offset
				private string						msBitmapFile;
				private string						msCaption;
				private string						msFontName;
				private string						msResolution;
				private string						msResolutionUnits;
				private int							miSizeContraint;
				private int							miStepSize;
				private bool						mbSmallProfile;
				private int							miSmallWidth;
				private ErrorCodes					mcLastError;
				private bool						mbOptimalLayout;
				private int							miOptimalColumns;
				private SolidBrush					mcBackBrush;
				private SolidBrush					mcForeBrush;
				private ErrorCodes					mcLast2DError;
				private ErrorCodes					mcLastBmpError;
				/// <summary>
				/// Row and column counts start at zero and are short, so they hold up to 32767,
				/// well above the 90-row and 30-column limits.
				/// </summary>
				private short						mnRowCount;
				private short						mnColumnCount;
				private CapacityArrayList			mcBitMatrix;
				private LookupTables				mcLookupTables;
				private EncodingState				mcECEngine;
				private bool						mbBarCodeIsValid;
				private Bitmap						mcLocalBitmap;
				/// <summary>
				/// Powers of ten in base 900, filled by SetUpPowersOfTen; each of the 50 rows holds 16
				/// digits.
				/// </summary>
				private int[,]						powersOfTen = new int[50, 16];

				/// <summary>Internal use.</summary>
				public Pdf417Writer()
				{
					msData = "1234567";
					mcOrientation = Barcodes.PDF417.Orientations.Degrees0;
					mcCompaction = Barcodes.PDF417.CompactionModes.cmAuto;
					miErrCorrLevel = 3;
					miQuietZone = 0;
					mbBorderIsBar = false;
					mcBackColor = Color.White;
					mcForeColor = Color.Black;
					mbUseBackColor = true;
					mbPureBarCode = false;
					mcECLevel = Barcodes.PDF417.ErrorCorrectionLevels.eclAuto;
					mcHAlign = Barcodes.PDF417.HorizontalAlignment.hCenter;
					mcVAlign = Barcodes.PDF417.VerticalAlignment.vCenter;
					mdScale = 4d;
					mbKeepRatio = false;
					miQRO = 2;	// QuiteZone Offset
					miBQRO = 1;	// Bitmap QuiteZone Offset
					msBitmapFile = "#001";
					miSizeContraint = -1;	// initialize
					miStepSize = -1;		// initialize
					msCaption = "";
					msFontName = "";
					msResolution = "";
					msResolutionUnits = "";
					mnRowCount = 0;
					mnColumnCount = 0;
					mbBarCodeIsValid = false;
					mbSmallProfile = false;
					miSmallWidth = 100;
					mbOptimalLayout = false;
					miOptimalColumns = 0;
					// Both error fields start at EC_FAIL and the valid flag at false, so the
					// writer begins in a failed, not-valid state.
					mcLast2DError = ErrorCodes.EC_FAIL;
					mcLastBmpError = ErrorCodes.EC_FAIL;
					mcBitMatrix = new CapacityArrayList(200);
					mcECEngine = new EncodingState();
					mcLocalBitmap = null;
					// Color is a value type, so each brush gets its own copy of the colour, and
					// assigning mcForeColor or mcBackColor later leaves these brushes as they are.
					mcForeBrush = new SolidBrush(mcForeColor);
					mcBackBrush = new SolidBrush(mcBackColor);

					// Each writer builds its own coefficient tables, so constructing a
					// LookupTables runs SetupMatricies once per writer instance.
					mcLookupTables = new LookupTables();

					// The 50 by 16 array already exists here because field initializers run before
					// the constructor body, so SetUpPowersOfTen can write into it directly.
					SetUpPowersOfTen();
			   }
			}
		}
	}
}
