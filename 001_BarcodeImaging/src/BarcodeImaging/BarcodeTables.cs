/*
 * Static lookup tables that ParityBarcode indexes by digit value.
 */
namespace BarcodeImaging
{
    internal class BarcodeTables
    {
        /// <summary>
        /// 40 widths, four per digit starting at digit * 4; each group of four adds up to 7
        /// modules.
        /// </summary>
        internal static readonly byte[] BarWidths = new byte[]{ 3, 2, 1, 1, 2, 2, 2, 1, 2, 1,
            2, 2, 1, 4, 1, 1, 1, 1, 3, 2, 1, 2, 3, 1,
            1, 1, 1, 4, 1, 3, 1, 2, 1, 2, 1, 3, 3, 1,
            1, 2};

        /// <summary>
        /// Six parity flags per digit at digit * 6, read for UPC-E and 5-digit supplements.
        /// </summary>
        internal static readonly byte[] ModulePattern = new byte[]{ 0, 0, 0, 1, 1, 1, 0, 0, 1, 0,
            1, 1, 0, 0, 1, 1, 0, 1, 0, 0, 1, 1, 1, 0,
            0, 1, 0, 0, 1, 1, 0, 1, 1, 0, 0, 1, 0, 1,
            1, 1, 0, 0, 0, 1, 0, 1, 0, 1, 0, 1, 0, 1,
            1, 0, 0, 1, 1, 0, 1, 0};

        /// <summary>
        /// Six flags per leading digit for the EAN-13 and UPC-A left half; 1 means odd.
        /// </summary>
        internal static readonly byte[] SpaceFlags = new byte[]{ 1, 1, 1, 1, 1, 1, 1, 1, 0, 1,
            0, 0, 1, 1, 0, 0, 1, 0, 1, 1, 0, 0, 0, 1,
            1, 0, 1, 1, 0, 0, 1, 0, 0, 1, 1, 0, 1, 0,
            0, 0, 1, 1, 1, 0, 1, 0, 1, 0, 1, 0, 1, 0,
            0, 1, 1, 0, 0, 1, 0, 1};
    }
} // end namespace
