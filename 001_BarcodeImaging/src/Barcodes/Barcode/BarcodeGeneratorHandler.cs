/*
 * Serves barcode images over HTTP. It reads request parameters from the query string, form,
 * cookies or server variables, copies them into a BarcodeRenderer's options, builds the caption
 * font, picks GIF or JPEG, and streams the rendered image into the response. Missing or empty
 * parameters leave the renderer's values or the handler's own defaults (250x100 picture, Arial 12)
 * in place, while every boolean flag is assigned on each request through BooleanParse with its own
 * default. Numeric text goes through Convert.ToInt32, so a non-numeric value throws before any
 * image is written. An oversized picture or a renderer error ends the request with
 * ApplicationException.
 */
using System;
using System.Web;
using System.Drawing;
using System.Drawing.Imaging;

namespace Barcodes.Barcode
{
    /// <summary>
    /// ASP.NET calls ProcessRequest once per request, and because IsReusable is false each instance
    /// serves a single request.
    /// </summary>
    public class BarcodeGeneratorHandler : IHttpHandler
    {
        /// <summary>
        /// Holds every setting ProcessRequest collects, then renders the image from them.
        /// </summary>
        private BarcodeImaging.BarcodeRenderer renderer;


        // Constructs a new instance of this class. Because this class implements IHttpHandler 
        // instances of this class are reusable. ASP.NET creates and destroys instances of 
        // this class as a performance optimization. This can result in undesired behaviors
        // if you maintain state across successive requests.
        public BarcodeGeneratorHandler()
        {
            // Create an instance of BarcodeRenderer.
            this.renderer = new BarcodeImaging.BarcodeRenderer();
        }


        #region IHttpHandler members

        // This property must be implemented in order for ASP.NET to determine whether this 
        // IHttpHandler implementation is reusable. It is not: the renderer keeps the options
        // of the request it served, which would leak into the next request.
        public bool IsReusable
        {
            get { return false; }
        }


        // Converts string parameter into boolean value
        private bool BooleanParse(string value, bool _default)
        {
            // Null and empty both mean the parameter is absent, so the caller's default is used.
            if (value != null && value != string.Empty)
            {
                // The match is exact and case-sensitive: "true", "1" and "yes" give true, but
                // "True", "on" or "0" give false rather than the default.
                return value.Equals("true") ||
                       value.Equals("1") ||
                       value.Equals("yes");
            }
            return _default;
        }


        // Converts string parameter to GraphicsUnit value
        private GraphicsUnit TextGraphicsUnitParse(string value)
        {
            // Matches GraphicsUnit member names exactly, one per branch.
            if (value == "World")
                return GraphicsUnit.World;

            if (value == "Display")
                return GraphicsUnit.Display;

            if (value == "Document")
                return GraphicsUnit.Document;

            if (value == "Inch")
                return GraphicsUnit.Inch;

            if (value == "Millimeter")
                return GraphicsUnit.Millimeter;

            if (value == "Pixel")
                return GraphicsUnit.Pixel;

            if (value == "Point")
                return GraphicsUnit.Point;

            // Any unknown or null name falls back to Point, the same as an explicit "Point".
            return GraphicsUnit.Point;
        }


        // This function handles all requests to the barcode generator 
        // requested resource.
        public void ProcessRequest(HttpContext context)
        {
            // Set default picture parameteres 	
            int pictureWidth = 250;
            // Both sizes are in the unit the renderer uses for its output image, and both are
            // passed to WriteToBinaryStream at the end.
            int pictureHeight = 100;


            #region Set image coding standard parameters
            // Set barcode parameters
            if (context.Request.Params.Get("pictureWidth") != null && context.Request.Params.Get("pictureWidth") != string.Empty)
                pictureWidth = Convert.ToInt32(context.Request.Params.Get("pictureWidth"));

            if (context.Request.Params.Get("pictureHeight") != null && context.Request.Params.Get("pictureHeight") != string.Empty)
                pictureHeight = Convert.ToInt32(context.Request.Params.Get("pictureHeight"));

            // Only the upper bound is checked here, before any option is touched. For example, a
            // width one above ImageFile.MaxPictureSide stops the request with the same message as
            // a failed render.
            if (pictureWidth > ImageFile.MaxPictureSide || pictureHeight > ImageFile.MaxPictureSide)
                throw new System.ApplicationException("Cannot generate barcode image.");

            // The barcode text is copied as given. Without a value the renderer keeps whatever
            // Data it already had.
            if (context.Request.Params.Get("value") != null && context.Request.Params.Get("value") != string.Empty)
                this.renderer.Options.Data = context.Request.Params.Get("value");

            // The integer is cast straight to the enum, so callers send the enum's numeric value,
            // not its name, and the cast itself rejects no number.
            if (context.Request.Params.Get("type") != null && context.Request.Params.Get("type") != string.Empty)
                this.renderer.BarType = (BarcodeTypes)Convert.ToInt32(context.Request.Params.Get("type"));

            if (context.Request.Params.Get("orientation") != null && context.Request.Params.Get("orientation") != string.Empty)
                this.renderer.Options.Orientation = (Orientations)Convert.ToInt32(context.Request.Params.Get("orientation"));

            if (context.Request.Params.Get("barAlignment") != null && context.Request.Params.Get("barAlignment") != string.Empty)
                this.renderer.Options.BarAlignment = (BarAlignment)Convert.ToInt32(context.Request.Params.Get("barAlignment"));

            // Unlike the optional numeric fields, these flags are always overwritten. An absent
            // calcCheck turns the checksum off and an absent showCheckSum turns it on.
            this.renderer.Options.AddChecksum = BooleanParse(context.Request.Params.Get("calcCheck"), false);
            this.renderer.Options.ShowCheckSum = BooleanParse(context.Request.Params.Get("showCheckSum"), true);

            if (context.Request.Params.Get("code128CharSet") != null && context.Request.Params.Get("code128CharSet") != string.Empty)
                this.renderer.Options.CharSet = (Code128CharSets)Convert.ToInt32(context.Request.Params.Get("code128CharSet"));

            if (context.Request.Params.Get("barForeColor") != null && context.Request.Params.Get("barForeColor") != string.Empty)
            {
                // The parameter is read as hex without a leading '#', and the alpha byte is forced
                // to opaque. For example, "FF0000" gives 0x00FF0000 | 0xFF000000 = 0xFFFF0000,
                // opaque red, which is then cast to int for Color.FromArgb.
                uint ColorValue = (uint)(0xff000000 | Convert.ToInt32(context.Request.Params.Get("barForeColor"), 16));
                this.renderer.Options.BarColor = Color.FromArgb((int)ColorValue);
            }

            if (context.Request.Params.Get("barBackColor") != null && context.Request.Params.Get("barBackColor") != string.Empty)
            {
                uint ColorValue = (uint)(0xff000000 | Convert.ToInt32(context.Request.Params.Get("barBackColor"), 16));
                this.renderer.Options.BackColor = Color.FromArgb((int)ColorValue);
            }

            if (context.Request.Params.Get("textForeColor") != null && context.Request.Params.Get("textForeColor") != string.Empty)
            {
                uint ColorValue = (uint)(0xff000000 | Convert.ToInt32(context.Request.Params.Get("textForeColor"), 16));
                this.renderer.Options.TextColor = Color.FromArgb((int)ColorValue);
            }

            if (context.Request.Params.Get("textPosition") != null && context.Request.Params.Get("textPosition") != string.Empty)
                this.renderer.Options.TextAlignment = (TextAlignment)Convert.ToInt32(context.Request.Params.Get("textPosition"));

            // Each flag's second argument is the value used when the parameter is missing or
            // empty. The parameter names differ from the option names in several places, such as
            // showText for ShowCaption and mirrorText for ShowTopText.
            this.renderer.Options.ShowBarcodeBorder = BooleanParse(context.Request.Params.Get("showBarcodeBorder"), true);
            this.renderer.Options.ShowCaption = BooleanParse(context.Request.Params.Get("showText"), true);
            this.renderer.Options.HideZeroValues = BooleanParse(context.Request.Params.Get("hideZeroValues"), true);
            this.renderer.Options.ExtendGuardBars = BooleanParse(context.Request.Params.Get("extendGuardBars"), true);
            this.renderer.Options.ShowTextBorder = BooleanParse(context.Request.Params.Get("showTextBorder"), false);
            this.renderer.Options.ShowTopText = BooleanParse(context.Request.Params.Get("mirrorText"), true);
            this.renderer.Options.ShowBarcodeMargin = BooleanParse(context.Request.Params.Get("barcodeMargin"), true);
            this.renderer.Options.HideUPCANGuardBars = BooleanParse(context.Request.Params.Get("hideUPCANGuardBars"), true);
            this.renderer.Options.ShowStartStop = BooleanParse(context.Request.Params.Get("showStartStop"), true);
            this.renderer.Options.TxtFullIndents = BooleanParse(context.Request.Params.Get("txtFullIndents"), false);
            this.renderer.Options.NonPrintingToTxt = BooleanParse(context.Request.Params.Get("nonPrintingToTxt"), false);

            if (context.Request.Params.Get("barWidth") != null && context.Request.Params.Get("barWidth") != string.Empty)
                this.renderer.Options.BarWidth = Convert.ToInt32(context.Request.Params.Get("barWidth"));

            if (context.Request.Params.Get("hMargin") != null && context.Request.Params.Get("hMargin") != string.Empty)
                this.renderer.Options.Margin = Convert.ToInt32(context.Request.Params.Get("hMargin"));

            if (context.Request.Params.Get("jpegQuality") != null && context.Request.Params.Get("jpegQuality") != string.Empty)
                this.renderer.Options.JPEGQuality = Convert.ToInt32(context.Request.Params.Get("jpegQuality"));

            // shrink is a whole percentage turned into a ratio with floating division. For
            // example, 75 becomes 0.75, whereas integer division would give 0.
            if (context.Request.Params.Get("shrink") != null && context.Request.Params.Get("shrink") != string.Empty)
                this.renderer.Options.BarWidthRatio = Convert.ToInt32(context.Request.Params.Get("shrink")) / 100.0;
            #endregion


            #region Set barcode text font parameters
            string fontFamily = "Arial";
            FontStyle style = FontStyle.Regular;

            // The style flags combine bitwise, so fntBold=1 and fntItalic=yes give Bold | Italic.
            if (BooleanParse(context.Request.Params.Get("fntBold"), false))
                style |= FontStyle.Bold;

            if (BooleanParse(context.Request.Params.Get("fntItalic"), false))
                style |= FontStyle.Italic;

            if (BooleanParse(context.Request.Params.Get("fntStrike"), false))
                style |= FontStyle.Strikeout;

            if (BooleanParse(context.Request.Params.Get("fntUnderline"), false))
                style |= FontStyle.Underline;

            // The family name is passed to Font as given. No check is made here that it exists.
            if (context.Request.Params.Get("fntFamily") != null && context.Request.Params.Get("fntFamily") != string.Empty)
                fontFamily = context.Request.Params.Get("fntFamily");

            // The size is read as a whole number and, with the Pixel unit below, means pixels
            // rather than points.
            int fntSize = 12;
            if (context.Request.Params.Get("fntSize") != null && context.Request.Params.Get("fntSize") != string.Empty)
                fntSize = Convert.ToInt32(context.Request.Params.Get("fntSize"));

            // Construct barcode Font
            Font barcodeFont = new Font(fontFamily, fntSize, style, this.TextGraphicsUnitParse("Pixel"), 1, false);
            // The font is built after the style and family parameters are read, because Font takes
            // all of them in its constructor.
            this.renderer.Options.Font = barcodeFont;

            #endregion

            // Set response picture content type
            context.Response.ContentType = "image/gif";
            // Set default image format
            ImageFormat imgFormat = System.Drawing.Imaging.ImageFormat.Gif;

            // Parse output parameter
            if (context.Request.Params.Get("output") != null && context.Request.Params.Get("output") != string.Empty)
            {
                // Lower-casing lets "JPG" and "Jpeg" match too. Any other value, including "png",
                // leaves the GIF defaults in place.
                string output = context.Request.Params.Get("output").ToLower();
                if (output.Equals("jpg") || output.Equals("jpeg"))
                {
                    // The content type and the encoder format change together so the header
                    // matches the bytes that WriteToBinaryStream writes.
                    context.Response.ContentType = "image/jpeg";
                    imgFormat = System.Drawing.Imaging.ImageFormat.Jpeg;
                }
            }


            // Generate barcode image and stream it to output buffer
            ErrorCodes encodeResult = this.renderer.WriteToBinaryStream(context.Response.OutputStream, pictureWidth, pictureHeight, imgFormat);

            // throws application exception if some errors occur
            if (encodeResult != ErrorCodes.EC_OK)
                throw new System.ApplicationException("Cannot generate barcode image.");
        }


        #endregion
    }
}
