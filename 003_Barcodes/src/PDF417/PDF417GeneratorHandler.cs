/*
 * Serves a PDF417 barcode image over HTTP by copying optional request parameters onto one
 * Pdf417Writer and streaming the rendered picture into the response. Each parameter that is
 * missing or empty leaves the writer's own default in place, while a non-numeric value for a
 * numeric one makes Convert.ToInt32 throw. The writer's encode flag is raised before any setting
 * is copied and lowered only after all are set, just before WriteToBinaryStream is called.
 */
using System;
using System.Collections; // ArrayList, ...

using System.Web;

using System.Globalization; // CultureInfo

namespace Barcodes.PDF417
{
  public class PDF417GeneratorHandler : System.Web.IHttpHandler
  {
		/// <summary>
		/// Created once per handler; since IsReusable is false, ASP.NET does not hand this handler,
		/// and so this writer, to a second request.
		/// </summary>
		private Support.Pdf417Writer _PDF417 = null;
    public PDF417GeneratorHandler()
    {
      _PDF417 = new Support.Pdf417Writer();
    }

    // Not reusable: the writer keeps the settings of the request it served.
    public bool IsReusable 
    {
      get
      {
        return false;
      }
    }

    public void ProcessRequest(HttpContext context) 
    {
			// Raised while the settings below are assigned one by one; it is cleared again just
			// before the writer renders.
			_PDF417.m_bFreezeEncode = true;

      HttpRequest _Request = context.Request;
      HttpResponse _Response = context.Response;
      
      // parameters
      // ----------
      // name  val
      // ----  ---------
      // 'img' 'jpg'|'jpeg'|'gif'
      // 'w'   width
      // 'h'   height
      // 'qjpeg' JPEG quality
      // 'data'
      // 'cmode'| 0 - auto, 1 - text, 2 - numeric, 3 - byte
      // 'ecl'  | 0..8, 9 - auto
      // 'col'  | columns count
      // 'row'  | rows count
      // 'cpdf' | '' - no compact PDF417, 1 - y, yes - compact PDF417
      // 'quiet'| '' - no quiet zone, 1 - y, yes - quiet zone
      // 'y2x'  | percent, Y/X ratio
      // 'angle'| 0 - no rotation, 90 - 90 degrees, 180, 270
      // 'bcolor', 'fcolor' | hex RGB colour
      // 'alignh', 'alignv' | alignment

      int w = 200;
      // Picture size defaults to 200 by 100 when "w" or "h" is absent or empty.
      int h = 100;
      if (_Request.Params.Get("w")!=null && _Request.Params.Get("w")!="")
      {
        w = Convert.ToInt32(_Request.Params.Get("w"));
      }
      if (_Request.Params.Get("h")!=null && _Request.Params.Get("h")!="")
      {
        h = Convert.ToInt32(_Request.Params.Get("h"));
      }
      // The size limit is checked before any writer setting is copied, so an oversized request
      // fails without touching the writer.
      if (w > ImageFile.MaxPictureSide || h > ImageFile.MaxPictureSide)
      {
        throw new ApplicationException("Error WriteToBinaryStream");
      }
      if (_Request.Params.Get("data")!=null && _Request.Params.Get("data")!="")
      {
				_PDF417.m_sDataToEncode = _Request.Params.Get("data");
      }
      if (_Request.Params.Get("cmode")!=null && _Request.Params.Get("cmode")!="")
      {
        // The integer is cast straight to the enum, so a value outside its listed members is
        // passed on as is.
        _PDF417.m_eCompactionMode = (CompactionModes)Convert.ToInt32(_Request.Params.Get("cmode"));
      }
      if (_Request.Params.Get("ecl")!=null && _Request.Params.Get("ecl")!="")
      {
        _PDF417.m_eErrorCorrectionLevel = (ErrorCorrectionLevels)Convert.ToInt32(_Request.Params.Get("ecl"));
      }
      if (_Request.Params.Get("col")!=null && _Request.Params.Get("col")!="")
      {
        _PDF417.m_nDataColumns = Convert.ToInt32(_Request.Params.Get("col"));
      }
      if (_Request.Params.Get("row")!=null && _Request.Params.Get("row")!="")
      {
        _PDF417.m_nDataRows = Convert.ToInt32(_Request.Params.Get("row"));
      }
      string scpdf;
      if (_Request.Params.Get("cpdf")!=null && _Request.Params.Get("cpdf")!="")
      {
        scpdf = _Request.Params.Get("cpdf").ToLower();
        // Only "y", "yes" or "1", in any letter case, turn the option on; any other non-empty text
        // turns it off.
        _PDF417.m_bCompactPDF = (scpdf.Equals("y") || scpdf.Equals("yes") || scpdf.Equals("1"));
      }

      string squiet;
      if (_Request.Params.Get("quiet")!=null && _Request.Params.Get("quiet")!="")
      {
        squiet = _Request.Params.Get("quiet").ToLower();
        _PDF417.m_bQuietZone = (squiet.Equals("y") || squiet.Equals("yes") || squiet.Equals("1"));
      }
      if (_Request.Params.Get("y2x")!=null && _Request.Params.Get("y2x")!="")// defines y/x ratio
      {
        // Percent becomes a ratio: "300" gives 3.0; integer parsing means "150.5" throws instead.
        _PDF417.m_dY2XRatio = Convert.ToInt32(_Request.Params.Get("y2x"))/100.0; // percent -> ratio
      }
      if (_Request.Params.Get("angle")!=null && _Request.Params.Get("angle")!="")
      {
        _PDF417.m_eOrientation = (Orientations)Convert.ToInt32(_Request.Params.Get("angle")); // must be in {0, 90, 180, 270}
      }
      if (_Request.Params.Get("bcolor")!=null && _Request.Params.Get("bcolor") !="")// 'FFFFFF'
      {
        // The hex text is parsed in base 16 and OR-ed with 0xFF000000 for full opacity, so
        // "FF0000" becomes 0xFFFF0000, opaque red.
        uint bc = (uint)(0xFF000000|Convert.ToInt32(_Request.Params.Get("bcolor"), 16));
        _PDF417.m_oBackColor = System.Drawing.Color.FromArgb((int)bc);
      }
      if (_Request.Params.Get("fcolor")!=null && _Request.Params.Get("fcolor")!="")
      {
        uint fc = (uint)(0xFF000000|Convert.ToInt32(_Request.Params.Get("fcolor"), 16));
        _PDF417.m_oForeColor = System.Drawing.Color.FromArgb((int)fc);
      }
      if (_Request.Params.Get("alignh")!=null && _Request.Params.Get("alignh")!="")
      {
        _PDF417.m_eAlignH = (HorizontalAlignment)Convert.ToInt32(_Request.Params.Get("alignh"));
      }
      if (_Request.Params.Get("alignv")!=null && _Request.Params.Get("alignv")!="")
      {
        _PDF417.m_eAlignV = (VerticalAlignment)Convert.ToInt32(_Request.Params.Get("alignv"));
      }



      if (_Request.Params.Get("qjpeg") != null && _Request.Params.Get("qjpeg") != "")
      {
				_PDF417.m_nJPEGQuality = Convert.ToInt32(_Request.Params.Get("qjpeg"));
      }

      #region Output
      // GIF is the default; only "jpg" or "jpeg" switch to JPEG, and any other "img" value still
      // yields GIF.
      _Response.ContentType = "image/gif";
      System.Drawing.Imaging.ImageFormat format = System.Drawing.Imaging.ImageFormat.Gif;
      if(_Request.Params.Get("img")!=null && _Request.Params.Get("img")!="")
      {
        string simgformat = _Request.Params.Get("img").ToLower();
        if (simgformat.Equals("jpg") || simgformat.Equals("jpeg"))
        {
          _Response.ContentType = "image/jpeg"; // set output format
          format = System.Drawing.Imaging.ImageFormat.Jpeg;
        }
      }
			_PDF417.m_bFreezeEncode = false;
      // write PDF417 to BinaryStream
      ErrorCodes ret = _PDF417.WriteToBinaryStream(_Response.OutputStream, w, h, format);
      // A non-OK code throws after rendering was attempted, so part of the image may already be in
      // the output stream.
      if (ret != ErrorCodes.EC_OK)
      {
        throw new ApplicationException("Error WriteToBinaryStream");
      }
      #endregion

    }
  }
}
