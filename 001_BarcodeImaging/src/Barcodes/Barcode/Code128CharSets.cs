using System.Web;
        
namespace Barcodes.Barcode
{
    #region Support Enums
    
    /// <summary>
    /// Enumeration of supported Code128 Startup Character sets.
    /// </summary>
    public enum Code128CharSets
    {
        /// <summary>
        /// First member, so it has value 0 and is the default for any unset field of this type.
        /// </summary>
        C128Auto,
        /// Code 128A startup character
        C128A,
        /// Code 128B startup character
        C128B,
        /// Code 128C startup character
        C128C
    }
    #endregion
}
