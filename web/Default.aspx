<%@ Page Language="C#" %>
<%@ Register TagPrefix="bc" Namespace="Barcodes.Barcode" Assembly="BarcodeImaging" %>
<!DOCTYPE html>
<html>
<head><title>Barcodes</title></head>
<body>
  <h1>Barcodes</h1>
  <p>Linear (Code 128)</p>
  <bc:BarcodeWebControl ID="Linear" runat="server" BarType="Code128" BarText="Barcodes 128" AlternateText="Code 128 barcode" Width="400" Height="120" />
</body>
</html>
