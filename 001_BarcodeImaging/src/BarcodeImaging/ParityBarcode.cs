namespace BarcodeImaging
{
    /// <summary>
    /// Adds nothing to BarcodeEncoderBase beyond its own type.
    /// </summary>
    internal sealed class ParityBarcode : BarcodeEncoderBase 
    {

        /// <summary>
        /// Passes the attributes straight to BarcodeEncoderBase.
        /// </summary>
        public ParityBarcode(BarcodeAttributes barcodeAttrib)
            : base(barcodeAttrib)
        {
        }

    }

} // end namespace
