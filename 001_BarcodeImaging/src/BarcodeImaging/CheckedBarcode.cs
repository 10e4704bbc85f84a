namespace BarcodeImaging
{
    /// <summary>
    /// Adds nothing to Pdf417Encoder beyond its own type.
    /// </summary>
    internal class CheckedBarcode : Pdf417Encoder   
    {

        /// <summary>
        /// Passes the attributes straight to Pdf417Encoder.
        /// </summary>
        public CheckedBarcode(BarcodeAttributes barcodeAttrib)
            : base(barcodeAttrib)
        {
        }

    }

} // end namespace
