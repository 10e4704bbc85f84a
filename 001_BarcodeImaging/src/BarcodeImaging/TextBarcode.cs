namespace BarcodeImaging
{
    /// <summary>
    /// Adds nothing to BarcodeEncoderBase beyond its own type.
    /// </summary>
    internal sealed class TextBarcode : BarcodeEncoderBase 
    {

        /// <summary>
        /// Passes the attributes straight to BarcodeEncoderBase.
        /// </summary>
        public TextBarcode(BarcodeAttributes barcodeAttrib)
            : base(barcodeAttrib)
        {
        }

    }

} // end namespace
