using System.Web;
        
namespace Barcodes.Barcode
{
    /// Determines whether a distance property should be measured in mils, inches, or pixels
    public enum Dimensions
    {
        /// Measure distance in mils. A mil is .001 inches.
        dmMils,
        /// Measure distance in inches.
        dmInches,
        /// Measure distance in millimeters.
        dmMM,
        /// Measure distance in pixels.
        dmPixels
    }
    
}
