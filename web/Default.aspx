<%@ Page Language="C#" %>
<%@ Register TagPrefix="bc" Namespace="Barcodes.Barcode" Assembly="BarcodeImaging" %>
<%@ Register TagPrefix="dm" Namespace="Barcodes.DataMatrix" Assembly="Barcodes.DataMatrix" %>
<%@ Register TagPrefix="pdf" Namespace="Barcodes.PDF417" Assembly="Barcodes.PDF417" %>
<!DOCTYPE html>
<html>
<head><title>Barcodes</title></head>
<body>
  <h1>Barcodes</h1>
  <p>Linear (Code 128)</p>
  <bc:BarcodeWebControl ID="Linear" runat="server" BarType="Code128" BarText="Barcodes 128" AlternateText="Code 128 barcode" Width="400" Height="120" />
  <p>DataMatrix</p>
  <dm:DataMatrixWebControl ID="Matrix" runat="server" DataToEncode="DataMatrix from the page" AlternateText="DataMatrix symbol" Width="200" Height="200" />
  <p>PDF417</p>
  <pdf:PDF417WebControl ID="Pdf417" runat="server" DataToEncode="PDF417 from the page" QuietZone="true" AlternateText="PDF417 symbol" Width="400" Height="200" />
</body>
</html>
