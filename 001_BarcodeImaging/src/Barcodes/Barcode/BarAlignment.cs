using System.Web;
        
namespace Barcodes.Barcode
{
    #region Support Enums

    /// Justification of an aligned bar within a cell
    public enum BarAlignment
    {
        /// <summary>
        /// BarLeft is 0, so it is the default when unset.
        /// </summary>
        BarLeft,
        BarRight,
        BarCenter
    };
    #endregion
}
