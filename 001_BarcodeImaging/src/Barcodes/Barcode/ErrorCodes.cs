using System.Web;
        
namespace Barcodes.Barcode
{
    #region Support Enums
    
    /// <summary>
    /// Enumeration of possible errors that may be raised by the component.
    /// </summary>
    public enum ErrorCodes
    {
        /// Everything is just peachy
        EC_OK,
        /// Your guess is as good as mine
        EC_FAIL,
        /// Illegal argument passed to method or property setter
        EC_INVALIDARG,
        /// Character data passed to EncodeC128 was not in the valid range 0 through 127
        EC_INVALIDDATATOENCODE,
        /// Barcode too small to be valid
        EC_INVALIDSIZE
    }
    #endregion
}
