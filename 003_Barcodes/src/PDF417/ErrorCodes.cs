namespace Barcodes.PDF417
{
  /// <summary>
  /// List of error codes
  /// </summary>
  public enum ErrorCodes
  {
    /// <summary>
    /// no Errors
    /// </summary>
    EC_OK = 0,
    /// <summary>
    /// error
    /// </summary>
    EC_FAIL,
    /// <summary>
    /// one of the input arguments is invalid
    /// </summary>
    EC_INVALIDARG,
    /// <summary>
    /// all data to be encoded is invalid, so it can't be encoded as text, numeric or bytes
    /// </summary>
    EC_INVALIDDATATOENCODE,
    /// <summary>
    /// could not find any mode for encoding the input data
    /// </summary>
    EC_INVALIDENCODINGMODE,
    /// <summary>
    /// error in encoding
    /// </summary>
    EC_DATAOVERHEAD,
    /// <summary>
    /// input for text mode is invalid
    /// </summary>
    EC_INVALIDDATAFORTEXT,
    /// <summary>
    /// input for numeric mode is invalid
    /// </summary>
    EC_INVALIDDATAFORNUMERIC,
    /// <summary>
    /// input for columns count is invalid
    /// </summary>
    EC_COLUMNSCOUNT,
    /// <summary>
    /// input for rows count is invalid
    /// </summary>
    EC_ROWSCOUNT,
    /// <summary>
    /// can't encode in binary mode in this implemenation
    /// </summary>
    EC_CANTENCODEINTHISRC,
    /// <summary>
    /// wrong pair column-row 
    /// </summary>
    EC_COLUMNSANDROWS0,
    /// <summary>
    /// error in encoding
    /// </summary>
    EC_DATATOLARGE,
    /// <summary>
    /// you have to reduce number of columns
    /// </summary>
    EC_REDUCECOLUMNSCOUNT,
    /// <summary>
    /// you have to reduce number of rows
    /// </summary>
    EC_REDUCEROWSCOUNT,
    /// <summary>
    /// invalid segment index in Macro PDF417 encoding
    /// </summary>
    EC_MACROPDFINVALIDSEGMENTIDX,
    /// <summary>
    /// invalid segments count in Macro PDF417 encoding
    /// </summary>
    EC_MACROPDFINVALIDSEGMENTCOUNT,
    /// <summary>
    /// invalid parameters for segments count in Macro PDF417 encoding
    /// </summary>
    EC_MACROPDFINVALIDSEGMENTIDXORCOUNT,
    /// <summary>
    /// invalid file id in Macro PDF417 encoding
    /// </summary>
    EC_MACROPDFINVALIDFILEID,
    /// <summary>
    /// invalid file name in Macro PDF417 encoding
    /// </summary>
    EC_MACROPDFINVALIDFILENAME,
    /// <summary>
    /// invalid file size in Macro PDF417 encoding
    /// </summary>
    EC_MACROPDFINVALIDFILESIZE,
    /// <summary>
    /// invalid CRC32 in Macro PDF417 encoding
    /// </summary>
    EC_MACROPDFINVALIDFILECHECKSUM,
    /// <summary>
    /// invalid time in Macro PDF417 encoding
    /// </summary>
    EC_MACROPDFINVALIDTIMESTAMP,

  }

  /// <summary>
  /// Compaction Modes of PDF417 encoding
  /// </summary>
  public enum CompactionModes
  {
    /// <summary>
    /// util can detect which mode is better by itself
    /// </summary>
    cmAuto = 0,
    /// <summary>
    /// the "text" compaction mode used in this serie of classes for encoding ASCII data (data are presented as unicode strings)
    /// </summary>
    cmText,
    /// <summary>
    /// the "numeric" compaction mode used in this serie of classes for encoding ASCII numbers (data are presented as unicode strings)
    /// </summary>
    cmNumeric,
    /// <summary>
    /// the "byte" compaction mode used in this serie of classes for encoding binary data (data are presented as byte arrays)
    /// </summary>
    cmByte,
  }

  /// <summary>
  /// Error Correction Levels
  /// </summary>
  public enum ErrorCorrectionLevels
  {
    /// <summary>
    /// Error Correction Level 0
    /// </summary>
    Level0 = 0,
    /// <summary>
    /// Error Correction Level 1
    /// </summary>
    Level1,
    /// <summary>
    /// Error Correction Level 2
    /// </summary>
    Level2,
    /// <summary>
    /// Error Correction Level 3
    /// </summary>
    Level3,
    /// <summary>
    /// Error Correction Level 4
    /// </summary>
    Level4,
    /// <summary>
    /// Error Correction Level 5
    /// </summary>
    Level5,
    /// <summary>
    /// Error Correction Level 6
    /// </summary>
    Level6,
    /// <summary>
    /// Error Correction Level 7
    /// </summary>
    Level7,
    /// <summary>
    /// Error Correction Level 8
    /// </summary>
    Level8,
    /// <summary>
    /// let me choose myself
    /// </summary>
    eclAuto,
  }

  /// <summary>
  /// Rotation angles (deg)
  /// </summary>
  public enum Orientations
  {
    /// <summary>
    /// no rotation
    /// </summary>
    Degrees0 = 0,
    /// <summary>
    /// 90 deg
    /// </summary>
    Degrees90 = 90,
    /// <summary>
    /// 180 deg
    /// </summary>
    Degrees180 = 180,
    /// <summary>
    /// 270 deg
    /// </summary>
    Degrees270 = 270,
  }

  /// <summary>
  /// Units for symbol sizes. Members take the implicit values 0 to 3 in declaration order, so
  /// reordering them changes what any stored or cast integer means.
  /// </summary>
  public enum Dimensions
  {
    /// <summary>
    /// milli inch
    /// </summary>
    dmMils,
    /// <summary>
    /// inches
    /// </summary>
    dmInches,
    /// <summary>
    /// mm
    /// </summary>
    dmMM,
    /// <summary>
    /// pixels
    /// </summary>
    dmPixels
  }

  /// <summary>
  /// Horizontal Alignment of symbol
  /// </summary>
  public enum HorizontalAlignment
  {
    /// <summary>
    /// aligment "left"
    /// </summary>
    hLeft = 0,
    /// <summary>
    /// aligment "center"
    /// </summary>
    hCenter,
    /// <summary>
    /// aligment "right"
    /// </summary>
    hRight,
  }

  /// <summary>
  /// Vertical Alignment of symbol
  /// </summary>
  public enum VerticalAlignment
  {
    /// <summary>
    /// aligment "top"
    /// </summary>
    vTop = 0,
    /// <summary>
    /// aligment "center"
    /// </summary>
    vCenter,
    /// <summary>
    /// aligment "bottom"
    /// </summary>
    vBottom,
  }
}
