using System.Web;
        
namespace Barcodes.Barcode
{
    #region Support Enums

    /// <summary>
    /// Enumeration of how human readable text characters should be aligned under their respective
    /// barcode characters.
    /// </summary>
    public enum TextAlignment
    {
        /// Left Align the Human Readable Text
        TxtLeft,	
        /// Right Align the Human Readable Text
        TxtRight,
        /// Center the Human Readable Text
        TxtCenter,	
        /// Fully Justify the Human Readable Text. The text is adjusted to fit evenly
        /// into the <c>TextLen</c> space.
        TxtFull,
        /// Display text above the barcode. Used with EAN8 and EAN13. The first one or two characters of
        /// human readable text are displayed in the upper left corner of the barcode.
        TxtEAN1, 
        /// Display text above the barcode. Used with EAN8 and EAN13. The first one or two characters of
        /// human readable text are displayed directly above the first character of the barcode.
        TxtEAN2, 
        /// Display text above the barcode. Used with EAN8 and EAN13. The first one or two characters of
        /// human readable text are displayed in the middle of the barcode.
        TxtEAN3, 
    }
    #endregion

}
