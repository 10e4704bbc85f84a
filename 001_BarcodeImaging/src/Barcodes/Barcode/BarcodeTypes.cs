/*
 * Lists the selectable barcode symbologies as an enum whose members take default values counting
 * up from zero in declaration order, so inserting or reordering members renumbers every later one.
 */
using System.Web;
        
namespace Barcodes.Barcode
{
    /// Enumeration of the available barcode types
    public enum BarcodeTypes
    {
        Interl25,
        Industr25,
        Code39,
        Code39Ext,
        Code11,
        Codabar,
        MSI,
        Code128,
        EANAdd2,
        EANAdd5,
        EAN8,
        EAN13,
        EAN14,
        UPCA,
        UPCE,
        UCCEAN128,
        SSCC18,
        PostNet,
        PlaNet,
        Code93,
        Code93Ext,
        ITF14
    };
}
