using System.Web;
        
namespace Barcodes.Barcode
{
    #region Support Enums
    /// Rotation of the entire image including the human readable text
    public enum Orientations
    {
        /// No rotation or 0 degrees
        Degrees0 = 0,	
        /// 90 degree rotation. All text is rotated with the bars.
        Degrees90 = 90,	
        /// 180 degree rotation. All text is rotated with the bars.
        Degrees180 = 180,	
        /// 270 degree rotation. All text is rotated with the bars.
        Degrees270 = 270,     
    }
    #endregion
}
