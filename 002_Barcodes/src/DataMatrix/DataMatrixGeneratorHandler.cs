/*
 * Turns an HTTP request into a Data Matrix image written straight to the response stream.
 * ProcessRequest reads optional query or form values from Request.Params and copies each one onto
 * a fresh MatrixEncoder: size, data, format, encoding mode, orientation, quiet zone, alignment,
 * colours and JPEG quality. It then picks GIF or JPEG output and sets the matching content type.
 * Finally it unfreezes the encoder and asks it to write the picture. Bad numeric input, an
 * oversized picture or a non-Ok error code ends the request with an exception rather than an
 * image.
 */
using System;
using System.Web;
using Barcodes.DataMatrix;
using Barcodes.Resources;

namespace Barcodes.DataMatrix
{
	public class DataMatrixGeneratorHandler:IHttpHandler
	{
		/// <summary>
		/// Created once per handler instance and configured anew by every ProcessRequest call; it
		/// is never reset between calls.
		/// </summary>
		private MatrixEncoder m_Matrix;
		
		public DataMatrixGeneratorHandler()
		{
			m_Matrix = new MatrixEncoder();
		}	// End of constructor

		/// <summary>
		/// Returning false makes ASP.NET create a new handler for each request, so the encoder
		/// settings of one request never leak into the next.
		/// </summary>
		public bool IsReusable
		{
			get
			{
				return false;
			}
		}	// End of IsReusable property

		public void ProcessRequest(HttpContext context)
		{
			// FreezeEncode is held true while every property below is assigned and set false only
			// just before WriteToBinaryStream. Any new setting belongs between these two points so
			// that it is applied while frozen.
			m_Matrix.FreezeEncode = true;

			// Used when the size parameters are absent or equal to ReadText07(). The shown code
			// checks only the upper bound, against MaxPictureSide.
			int width = 100;
			int height = 100;

			// Each optional parameter follows the same rule: it is used only when present and not
			// equal to ReadText07(). Otherwise the encoder keeps its own default. Convert.ToInt32
			// throws FormatException on non-numeric text and OverflowException on values outside
			// int.
			if ( 
				context.Request.Params.Get(StringResources.ReadText25()) != null &&
				context.Request.Params.Get(StringResources.ReadText25()) != StringResources.ReadText07())
				width = Convert.ToInt32(context.Request.Params.Get(StringResources.ReadText25()));

			if ( 
				context.Request.Params.Get(StringResources.ReadText26()) != null &&
                context.Request.Params.Get(StringResources.ReadText26()) != StringResources.ReadText07())
				height = Convert.ToInt32(context.Request.Params.Get(StringResources.ReadText26()));

			// Checked before any encoder property is set, so an oversized request fails before
			// anything is encoded or written.
			if (width > ImageFile.MaxPictureSide || height > ImageFile.MaxPictureSide)
				throw new ApplicationException(StringResources.ReadEncodeErrorMessage());

			// The raw text is passed through unchanged; Request.Params has already URL-decoded it.
			if ( 
				context.Request.Params.Get(StringResources.ReadText27()) != null &&
				context.Request.Params.Get(StringResources.ReadText27()) != StringResources.ReadText07())
				m_Matrix.DataToEncode = context.Request.Params.Get(StringResources.ReadText27());
			// The integer is cast to the enum without a range check. A number with no named member
			// still becomes an enum value and goes on to the encoder as is.
			if ( 
				context.Request.Params.Get(StringResources.ReadText28()) != null &&
                context.Request.Params.Get(StringResources.ReadText28()) != StringResources.ReadText07())
				m_Matrix.PreferredFormat = (PreferredFormats)Convert.ToInt32(context.Request.Params.Get(StringResources.ReadText28()));
			if ( 
				context.Request.Params.Get(StringResources.ReadText29()) != null &&
                context.Request.Params.Get(StringResources.ReadText29()) != StringResources.ReadText07())
				m_Matrix.EncodingMode = (EncodingModes)Convert.ToInt32(context.Request.Params.Get(StringResources.ReadText29()));
			if ( 
				context.Request.Params.Get(StringResources.ReadOrientationParam()) != null &&
                context.Request.Params.Get(StringResources.ReadOrientationParam()) != StringResources.ReadText07())
				m_Matrix.Orientation = (Orientations)Convert.ToInt32(context.Request.Params.Get(StringResources.ReadOrientationParam()));
			// The value is lower-cased and compared with three accepted "on" strings. Any other
			// present value switches the quiet zone off instead of leaving the default.
			if ( 
				context.Request.Params.Get(StringResources.ReadQuietZoneParam()) != null &&
                context.Request.Params.Get(StringResources.ReadQuietZoneParam()) != StringResources.ReadText07())
				m_Matrix.QuietZone = 
					(context.Request.Params.Get(StringResources.ReadQuietZoneParam()).ToLower().Equals(StringResources.ReadQuietZoneOnValue1()) ||
					 context.Request.Params.Get(StringResources.ReadQuietZoneParam()).ToLower().Equals(StringResources.ReadQuietZoneOnValue2()) ||
					 context.Request.Params.Get(StringResources.ReadQuietZoneParam()).ToLower().Equals(StringResources.ReadQuietZoneOnValue3()));
			if ( 
				context.Request.Params.Get(StringResources.ReadAlignHParam()) != null &&
                context.Request.Params.Get(StringResources.ReadAlignHParam()) != StringResources.ReadText07())
				m_Matrix.AlignH = (HorizontalAlignment)Convert.ToInt32(context.Request.Params.Get(StringResources.ReadAlignHParam()));
			if ( 
				context.Request.Params.Get(StringResources.ReadAlignVParam()) != null &&
                context.Request.Params.Get(StringResources.ReadAlignVParam()) != StringResources.ReadText07())
				m_Matrix.AlignV = (VerticalAlignment)Convert.ToInt32(context.Request.Params.Get(StringResources.ReadAlignVParam()));

			uint n;
			// The value is parsed as hex and the alpha byte is forced to opaque. For example,
			// "FF0000" parses to 0x00FF0000, the OR gives 0xFFFF0000, and FromArgb((int)n)
			// receives that bit pattern as a negative int, meaning opaque red. Any alpha digits
			// sent in the value are overwritten by 0xFF.
			if ( 
				context.Request.Params.Get(StringResources.ReadBackColorParam()) != null &&
                context.Request.Params.Get(StringResources.ReadBackColorParam()) != StringResources.ReadText07())
			{
				// File to Url conversion reduces long->int, we now convert back
				n = (uint)(0xFF000000 | 
					Convert.ToInt32(context.Request.Params.Get(StringResources.ReadBackColorParam()),16));
				m_Matrix.BackColor = System.Drawing.Color.FromArgb((int)n);
			}
			if ( 
				context.Request.Params.Get(StringResources.ReadForeColorParam()) != null &&
                context.Request.Params.Get(StringResources.ReadForeColorParam()) != StringResources.ReadText07())
			{
				// Same parsing as the back colour: the hex value is forced fully opaque before
				// FromArgb.
				n = (uint)(0xFF000000 | 
					Convert.ToInt32(context.Request.Params.Get(StringResources.ReadForeColorParam()),16));
				m_Matrix.ForeColor = System.Drawing.Color.FromArgb((int)n);
			}
			if ( 
				context.Request.Params.Get(StringResources.ReadJpegQualityParam()) != null &&
                context.Request.Params.Get(StringResources.ReadJpegQualityParam()) != StringResources.ReadText07())
				m_Matrix.JPEGQuality = Convert.ToInt32(context.Request.Params.Get(StringResources.ReadJpegQualityParam()));

			// Set content type
			context.Response.ContentType = StringResources.ReadDefaultContentType();
			// GIF with the default content type is the fallback. Only the two JPEG names switch
			// both the format and the content type, and any other format value silently keeps GIF.
			System.Drawing.Imaging.ImageFormat fmt = System.Drawing.Imaging.ImageFormat.Gif;
			if (
				context.Request.Params.Get(StringResources.ReadImageFormatParam()) != null &&
                context.Request.Params.Get(StringResources.ReadImageFormatParam()) != StringResources.ReadText07())
			{
				string varFmt = context.Request.Params.Get(StringResources.ReadImageFormatParam()).ToLower();
				if(varFmt.Equals(StringResources.ReadJpegFormatName1()) || varFmt.Equals(StringResources.ReadJpegFormatName2()))
				{
					context.Response.ContentType = StringResources.ReadText18();
					fmt = System.Drawing.Imaging.ImageFormat.Jpeg;
				}
			}
			// Unfrozen before the write so that the encoder works from the settings assigned
			// above.
			m_Matrix.FreezeEncode = false;
			ErrorCodes err = m_Matrix.WriteToBinaryStream(
				context.Response.OutputStream,
				width,height,
				fmt);
			// Any result other than Ok becomes the same generic exception used for the size check,
			// so the caller cannot tell the failure causes apart.
			if (err != ErrorCodes.Ok)
				throw new ApplicationException(StringResources.ReadEncodeErrorMessage());
		}	// End of ProcessRequest(...)

	}	// End of public class DataMatrixGeneratorHandler
}
