/*
 * Test support: Request runs an IHttpHandler in process on a SimpleWorkerRequest and keeps the
 * response body and content type. Helpers extracts the img src from a rendered control, decodes
 * barcodes with ZXing, measures element widths along one pixel row, and loads bitmaps from bytes.
 */
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Hosting;
using System.Web.UI;
using ZXing;

namespace Barcodes.Tests
{
    /// <summary>An in-process request whose response body and content type are kept.</summary>
    class Request : SimpleWorkerRequest
    {
        public MemoryStream Body = new MemoryStream();
        public string ContentType;

        /// <summary>
        /// The application is rooted at "/" on the temp folder. Output goes to TextWriter.Null
        /// because the overrides below capture the response.
        /// </summary>
        Request(string page, string query) : base("/", Path.GetTempPath(), page, query, TextWriter.Null) { }

        public override void SendResponseFromMemory(byte[] data, int length) { Body.Write(data, 0, length); }

        public override void SendKnownResponseHeader(int index, string value)
        {
            // HeaderContentType is the worker request's index for Content-Type; all other headers
            // are ignored.
            if (index == HeaderContentType) ContentType = value;
        }

        /// <summary>Runs handler on an address such as "X.ashx?a=1".</summary>
        public static Request Run(IHttpHandler handler, string address)
        {
            // Splits at the first '?' only, so the query stays whole; an address without '?' gets
            // an empty query.
            string[] parts = address.Split(new[] { '?' }, 2);
            var request = new Request(parts[0], parts.Length > 1 ? parts[1] : "");
            var context = new HttpContext(request);
            handler.ProcessRequest(context);
            // Flush pushes the buffered response through SendResponseFromMemory, so Body is
            // complete when returned.
            context.Response.Flush();
            return request;
        }

        /// <summary>
        /// Each read builds a new Bitmap from a copy of the body, and the caller owns it.
        /// </summary>
        public Bitmap Image { get { return new Bitmap(new MemoryStream(Body.ToArray())); } }
    }

    static class Helpers
    {
        /// <summary>The src address of a rendered control's img tag.</summary>
        public static string Src(Control control)
        {
            var text = new StringWriter();
            control.RenderControl(new HtmlTextWriter(text));
            // Takes the first src attribute and HTML-decodes it, so "&amp;" becomes "&". Without a
            // match the result is an empty string.
            return HttpUtility.HtmlDecode(Regex.Match(text.ToString(), "src=\"([^\"]*)\"").Groups[1].Value);
        }

        public static string Read(Bitmap image, params BarcodeFormat[] formats)
        {
            var reader = new BarcodeReader();
            reader.Options.TryHarder = true;
            reader.Options.AssumeGS1 = true;
            reader.Options.PossibleFormats = formats;
            // AutoRotate and TryHarder let turned symbols be found; the result is null when
            // nothing is read.
            reader.AutoRotate = true;
            var result = reader.Decode(image);
            return result == null ? null : result.Text;
        }

        /// <summary>
        /// The elements along row y after the left border line and its space, narrow as n and
        /// twice as wide as W.
        /// </summary>
        public static string Pattern(Bitmap image, int y, int count)
        {
            var runs = new System.Collections.Generic.List<int>();
            // Splits the row into runs of dark (red below 128) and light pixels. runs[0] and
            // runs[1] are skipped.
            for (int x = 0; x < image.Width;)
            {
                int start = x;
                bool bar = image.GetPixel(x, y).R < 128;
                while (x < image.Width && (image.GetPixel(x, y).R < 128) == bar) x++;
                runs.Add(x - start);
            }
            int narrow = System.Linq.Enumerable.Min(runs.GetRange(2, count));
            string pattern = "";
            for (int i = 2; i < 2 + count; i++)
                pattern += runs[i] == narrow ? "n" : runs[i] == 2 * narrow ? "W" : "?";
            return pattern;
        }

        public static Bitmap Image(byte[] bytes) { return new Bitmap(new MemoryStream(bytes)); }
    }
}
