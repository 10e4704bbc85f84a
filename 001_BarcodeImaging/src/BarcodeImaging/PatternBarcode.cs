namespace BarcodeImaging
{
    /// <summary>
    /// Adds nothing to BarcodeEncoderBase beyond its own type.
    /// </summary>
    internal sealed class PatternBarcode : BarcodeEncoderBase 
    {

        /// <summary>
        /// Passes the attributes straight to BarcodeEncoderBase.
        /// </summary>
        public PatternBarcode(BarcodeAttributes barcodeAttrib)
            : base(barcodeAttrib)
        {
        }

    }

} // end namespace
