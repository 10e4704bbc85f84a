/*
 * Provides an ASP.NET web control that renders as an <img> tag whose src URL carries every Data
 * Matrix setting as query values. The control wraps a single MatrixEncoder. Most properties pass
 * straight through to that encoder and raise their own Changed event only when the value really
 * differs. Setters that can alter the chosen symbol size also compare MatrixFormat before and
 * after, and raise MatrixFormatChanged when it moved. At render time AddAttributesToRender
 * flattens the encoder state, the image format and the control size into the src attribute. The
 * public methods hand drawing, sizing and saving work directly to the encoder.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Web;
using System.Web.UI;
using Barcodes.DataMatrix;
using System.Web.SessionState;
using System.ComponentModel;
using System.Drawing.Design;
using Barcodes.Resources;



namespace Barcodes.DataMatrix
{
	[ToolboxBitmap(typeof(DataMatrixWebControl), "main.bmp")]
	public class DataMatrixWebControl:System.Web.UI.WebControls.WebControl
	{
		#region Defines changed events for each properties
		/// <summary>
		/// Each event is raised through its protected virtual On… method. That method checks for
		/// subscribers first, so raising an event nobody listens to is a no-op, and subclasses can
		/// override the method to intercept the notification.
		/// </summary>
		[Description(""), Browsable(true),
			Category("DataMatrix"), Localizable(false)]
		public event EventHandler DataToEncodeChanged;
		protected virtual void OnDataToEncodeChanged()
		{
			if (DataToEncodeChanged != null)
				DataToEncodeChanged(this, EventArgs.Empty);
		}
		[Description(""), Browsable(true),
			Category("DataMatrix"), Localizable(false)]
		public event EventHandler PreferredFormatChanged;
		protected virtual void OnPreferredFormatChanged()
		{
			if (PreferredFormatChanged != null)
				PreferredFormatChanged(this, EventArgs.Empty);
		}
		[Description(""), Browsable(true),
			Category("DataMatrix"), Localizable(false)]
		public event EventHandler EncodingModeChanged;
		protected virtual void OnEncodingModeChanged()
		{
			if (EncodingModeChanged != null)
				EncodingModeChanged(this, EventArgs.Empty);
		}
		[Description(""), Browsable(true),
			Category("DataMatrix"), Localizable(false)]
		public event EventHandler OrientationChanged;
		protected virtual void OnOrientationChanged()
		{
			if (OrientationChanged != null)
				OrientationChanged(this, EventArgs.Empty);
		}
		[Description(""), Browsable(true),
			Category("DataMatrix"), Localizable(false)]
		public event EventHandler TransparentChanged;
		protected virtual void OnTransparentChanged()
		{
			if (TransparentChanged != null)
				TransparentChanged(this, EventArgs.Empty);
		}
		[Description(""), Browsable(true),
			Category("DataMatrix"), Localizable(false)]
		public event EventHandler QuietZoneChanged;
		protected virtual void OnQuietZoneChanged()
		{
			if (QuietZoneChanged != null)
				QuietZoneChanged(this, EventArgs.Empty);
		}
		[Description(""), Browsable(true),
			Category("DataMatrix"), Localizable(false)]
		public event EventHandler AlignHChanged;
		protected virtual void OnAlignHChanged()
		{
			if (AlignHChanged != null)
				AlignHChanged(this, EventArgs.Empty);
		}
		[Description(""), Browsable(true),
			Category("DataMatrix"), Localizable(false)]
		public event EventHandler AlignVChanged;
		protected virtual void OnAlignVChanged()
		{
			if (AlignVChanged != null)
				AlignVChanged(this, EventArgs.Empty);
		}
		[Description(""), Browsable(true),
			Category("DataMatrix"), Localizable(false)]
		public event EventHandler StructuredAppendChanged;
		protected virtual void OnStructuredAppendChanged()
		{
			if (StructuredAppendChanged != null)
				StructuredAppendChanged(this, EventArgs.Empty);
		}
		[Description(""), Browsable(true),
			Category("DataMatrix"), Localizable(false)]
		public event EventHandler StructuredAppendPosChanged;
		protected virtual void OnStructuredAppendPosChanged()
		{
			if (StructuredAppendPosChanged != null)
				StructuredAppendPosChanged(this, EventArgs.Empty);
		}
		[Description(""), Browsable(true),
			Category("DataMatrix"), Localizable(false)]
		public event EventHandler StructuredAppendTotalChanged;
		protected virtual void OnStructuredAppendTotalChanged()
		{
			if (StructuredAppendTotalChanged != null)
				StructuredAppendTotalChanged(this, EventArgs.Empty);
		}
		[Description(""), Browsable(true),
			Category("DataMatrix"), Localizable(false)]
		public event EventHandler StructuredAppendIDChanged;
		protected virtual void OnStructuredAppendIDChanged()
		{
			if (StructuredAppendIDChanged != null)
				StructuredAppendIDChanged(this, EventArgs.Empty);
		}
		[Description(""), Browsable(true),
			Category("DataMatrix"), Localizable(false)]
		public event EventHandler QuietZoneSizeChanged;
		protected virtual void OnQuietZoneSizeChanged()
		{
			if (QuietZoneSizeChanged != null)
				QuietZoneSizeChanged(this, EventArgs.Empty);
		}
		[Description(""), Browsable(true),
			Category("DataMatrix"), Localizable(false)]
		public event EventHandler MatrixFormatChanged;
		protected virtual void OnMatrixFormatChanged()
		{
			if (MatrixFormatChanged != null)
				MatrixFormatChanged(this, EventArgs.Empty);
		}
		[Description(""), Browsable(true),
			Category("DataMatrix"), Localizable(false)]
		public event EventHandler FreezeEncodeChanged;
		protected virtual void OnFreezeEncodeChanged()
		{
			if (FreezeEncodeChanged != null)
				FreezeEncodeChanged(this, EventArgs.Empty);
		}
		[Description(""), Browsable(true),
			Category("DataMatrix"), Localizable(false)]
		public event EventHandler JPEGQualityChanged;
		protected virtual void OnJPEGQualityChanged()
		{
			if (JPEGQualityChanged != null)
				JPEGQualityChanged(this, EventArgs.Empty);
		}
		#endregion

		#region Public ( = Property) variables
		// DataMatrix API
		private MatrixEncoder m_Matrix;

		[Description(""), Browsable(true),
			Category("DataMatrix"), Localizable(false)]
		public string DataToEncode
		{
			get { return m_Matrix.DataToEncode; }
			// An equal value returns early and raises nothing. On a real change the old
			// MatrixFormat is captured first, because new data can make the encoder choose another
			// symbol size. DataToEncodeChanged fires before MatrixFormatChanged.
			set
			{
				if (m_Matrix.DataToEncode != value)
				{
                    PreferredFormats tfmt = m_Matrix.MatrixFormat;
					m_Matrix.DataToEncode = value;
					OnDataToEncodeChanged();
					if (tfmt != m_Matrix.MatrixFormat)
						OnMatrixFormatChanged();
				}
			}
		}
		[Description(""), Browsable(true),
			Category("DataMatrix"), Localizable(false)]
		public PreferredFormats PreferredFormat
		{
			get { return m_Matrix.PreferredFormat; }
			// This follows the same capture-compare pattern as DataToEncode. The requested format
			// and the resulting MatrixFormat are separate values, and only a change in the latter
			// raises MatrixFormatChanged.
			set
			{
				if (m_Matrix.PreferredFormat != value)
				{
                    PreferredFormats tfmt = m_Matrix.MatrixFormat;
					m_Matrix.PreferredFormat = value;
					OnPreferredFormatChanged();
					if (tfmt != m_Matrix.MatrixFormat)
						OnMatrixFormatChanged();
				}
			}
		}
		[Description(""), Browsable(true),
			Category("DataMatrix"), Localizable(false)]
		public EncodingModes EncodingMode
		{
			get { return m_Matrix.EncodingMode; }
			set
			{
				if (m_Matrix.EncodingMode != value)
				{
                    PreferredFormats tfmt = m_Matrix.MatrixFormat;
					m_Matrix.EncodingMode = value;
					OnEncodingModeChanged();
					if (tfmt != m_Matrix.MatrixFormat)
						OnMatrixFormatChanged();
				}
			}
		}
		[Description(""), Browsable(true),
			Category("DataMatrix"), Localizable(false)]
		public Orientations Orientation
		{
			get { return m_Matrix.Orientation; }
			// Orientation, Transparent, QuietZone, the alignments, QuietZoneSize, FreezeEncode and
			// JPEGQuality skip the MatrixFormat comparison. None of their setters can raise
			// MatrixFormatChanged.
			set
			{
				if (m_Matrix.Orientation != value)
				{
					m_Matrix.Orientation = value;
					OnOrientationChanged();
				}
			}
		}
		[Description(""), Browsable(true),
			Category("DataMatrix"), Localizable(false)]
		public bool Transparent
		{
			get { return m_Matrix.Transparent; }
			set
			{
				if (m_Matrix.Transparent != value)
				{
					m_Matrix.Transparent = value;
					OnTransparentChanged();
				}
			}
		}
		[Description(""), Browsable(true),
			Category("DataMatrix"), Localizable(false)]
		public bool QuietZone
		{
			get { return m_Matrix.QuietZone; }
			set
			{
				if (m_Matrix.QuietZone != value)
				{
					m_Matrix.QuietZone = value;
					OnQuietZoneChanged();
				}
			}
		}
		[Description(""), Browsable(true),
			Category("DataMatrix"), Localizable(false)]
		public HorizontalAlignment AlignH
		{
			get { return m_Matrix.AlignH; }
			set
			{
				if (m_Matrix.AlignH != value)
				{
					m_Matrix.AlignH = value;
					OnAlignHChanged();
				}
			}
		}
		[Description(""), Browsable(true),
			Category("DataMatrix"), Localizable(false)]
		public VerticalAlignment AlignV
		{
			get { return m_Matrix.AlignV; }
			set
			{
				if (m_Matrix.AlignV != value)
				{
					m_Matrix.AlignV = value;
					OnAlignVChanged();
				}
			}
		}
		[Description(""), Browsable(true),
			Category("DataMatrix"), Localizable(false)]
		public bool StructuredAppend
		{
			get { return m_Matrix.StructuredAppend; }
			// The structured-append settings go into the symbol's content, so each of the four
			// setters rechecks MatrixFormat after the change.
			set
			{
				if (m_Matrix.StructuredAppend != value)
				{
                    PreferredFormats tfmt = m_Matrix.MatrixFormat;
					m_Matrix.StructuredAppend = value;
					OnStructuredAppendChanged();
					if (tfmt != m_Matrix.MatrixFormat)
						OnMatrixFormatChanged();
				}
			}
		}
		[Description(""), Browsable(true),
			Category("DataMatrix"), Localizable(false)]
		public int StructuredAppendPos
		{
			get { return m_Matrix.StructuredAppendPos; }
			set
			{
				if (m_Matrix.StructuredAppendPos != value)
				{
                    PreferredFormats tfmt = m_Matrix.MatrixFormat;
					m_Matrix.StructuredAppendPos = value;
					OnStructuredAppendPosChanged();
					if (tfmt != m_Matrix.MatrixFormat)
						OnMatrixFormatChanged();
				}
			}
		}
		[Description(""), Browsable(true),
			Category("DataMatrix"), Localizable(false)]
		public int StructuredAppendTotal
		{
			get { return m_Matrix.StructuredAppendTotal; }
			set
			{
				if (m_Matrix.StructuredAppendTotal != value)
				{
                    PreferredFormats tfmt = m_Matrix.MatrixFormat;
					m_Matrix.StructuredAppendTotal = value;
					OnStructuredAppendTotalChanged();
					if (tfmt != m_Matrix.MatrixFormat)
						OnMatrixFormatChanged();
				}
			}
		}
		[Description(""), Browsable(true),
			Category("DataMatrix"), Localizable(false)]
		public int StructuredAppendID
		{
			get { return m_Matrix.StructuredAppendID; }
			set
			{
				if (m_Matrix.StructuredAppendID != value)
				{
                    PreferredFormats tfmt = m_Matrix.MatrixFormat;
					m_Matrix.StructuredAppendID = value;
					OnStructuredAppendIDChanged();
					if (tfmt != m_Matrix.MatrixFormat)
						OnMatrixFormatChanged();
				}
			}
		}
		[Description(""), Browsable(true),
			Category("DataMatrix"), Localizable(false)]
		public int QuietZoneSize
		{
			get { return m_Matrix.QuietZoneSize; }
			set
			{
				if (m_Matrix.QuietZoneSize != value)
				{
					m_Matrix.QuietZoneSize = value;
					OnQuietZoneSizeChanged();
				}
			}
		}

		#region Read only properties
		/// <summary>
		/// These are computed by the encoder from the current settings and can change after any
		/// setter above; the control caches nothing.
		/// </summary>
		[Description(""), Browsable(true),
			Category("DataMatrix"), Localizable(false)]
		public bool IsDataToEncodeOk
		{
			get { return m_Matrix.IsDataToEncodeOk; }
		}
		[Description(""), Browsable(true),
			Category("DataMatrix"), Localizable(false)]
		public bool IsMatrixSizeOk
		{
			get { return m_Matrix.IsMatrixSizeOk; }
		}
		[Description(""), Browsable(true),
			Category("DataMatrix"), Localizable(false)]
		public PreferredFormats MatrixFormat
		{
			get { return m_Matrix.MatrixFormat; }
		}
		#endregion
		/// <summary>
		/// The value is written to both the encoder and the base WebControl. The getter reads the
		/// encoder, so the base colour is only a mirror. No Changed event exists for either colour.
		/// </summary>
		[Description(""), Browsable(true),
			Category("DataMatrix"), Localizable(false)]
		public override System.Drawing.Color BackColor
		{
			get { return m_Matrix.BackColor; }
			set
			{
				if (m_Matrix.BackColor != value)
				{
					m_Matrix.BackColor = value;
					base.BackColor = value;		// Force control's graphics back color too.
				}
			}
		}
		[Description(""), Browsable(true),
			Category("DataMatrix"), Localizable(false)]
		public override Color ForeColor
		{
			get { return m_Matrix.ForeColor; }
			set
			{
				if (m_Matrix.ForeColor != value)
				{
					m_Matrix.ForeColor = value;
					base.ForeColor = value;		// Force control's graphics fore color too.
				}
			}
		}
		/// <summary>
		/// Only forwards the flag to the encoder and notifies listeners; the control itself never
		/// reads it.
		/// </summary>
		[Description(""), Browsable(true),
			Category("DataMatrix"), Localizable(false)]
		public bool FreezeEncode
		{
			get { return m_Matrix.FreezeEncode; }
			set
			{
				if (m_Matrix.FreezeEncode != value)
				{
					m_Matrix.FreezeEncode = value;
					OnFreezeEncodeChanged();
				}
			}
		}
		// picture file properties
		[Description(""), Browsable(true),
			Category("DataMatrix"), Localizable(false)]
		public int JPEGQuality
		{
			get { return m_Matrix.JPEGQuality; }
			set
			{
				if (m_Matrix.JPEGQuality != value)
				{
					m_Matrix.JPEGQuality = value;
					OnJPEGQualityChanged();
				}
			}
		}
		#endregion

		#region Image file variables
		/// <summary>
		/// Kept in a plain field, like the encoder settings, and emitted verbatim into the image
		/// URL. AlternateText is the only setting stored in ViewState.
		/// </summary>
		private string m_ImgFormat;
		[Description(""), Browsable(true),
			Category("DataMatrix"), Localizable(false)]
		public string ImgFormat
		{
			get { return m_ImgFormat; }
			set { m_ImgFormat = value; }
		}
		#endregion

		#region Alternate text property
		/// <summary>
		/// A missing ViewState entry reads as string.Empty, so a null value is never returned and
		/// AddAttributesToRender can test Length directly.
		/// </summary>
		[Description(""), Browsable(true),
			Category("Appearance"), Localizable(false)]
		public virtual string AlternateText
		{
			get
			{
				string s = (string)ViewState[StringResources.ReadAlternateTextKey()];
				return ((s == null) ? string.Empty : s);
			}
			set
			{
				ViewState[StringResources.ReadAlternateTextKey()] = value;
			}
		}
		#endregion

		#region Public methods
		/// <summary>
		/// Each of these public methods forwards its arguments to the encoder unchanged and returns
		/// the encoder's ErrorCodes result without checking it.
		/// </summary>
		public ErrorCodes SaveToImageFile (
		 double cx,
		 double cy,
		 string sFileName,
		 int lRes,
		 Dimensions dm )
		{
			return m_Matrix.SaveToImageFile(cx,cy,sFileName,lRes,dm);
		
		}	// End of SaveToImageFile(...)

		public ErrorCodes WriteToBinaryStream(Stream stream,int width,int height, ImageFormat fmt)
		{
			return m_Matrix.WriteToBinaryStream(stream,width,height,fmt);
		}	// End of WriteToBinaryStream(...)

		/// <summary>
		/// There are two overloads: one draws onto a native device context handle, the other onto a
		/// GDI+ Graphics. Both position and size the matrix from x, y, cx and cy in the unit given
		/// by dm.
		/// </summary>
		public ErrorCodes DrawMatrixToSize(double x,double y, double cx,double cy,
			Dimensions dm,System.IntPtr hDC)
		{
			return m_Matrix.DrawMatrixToSize(x,y,cx,cy,dm, hDC);
		}	// End of DrawMatrixToSize(...)
		public ErrorCodes DrawMatrixToSize(double x,double y, double cx,double cy,
			Dimensions dm,Graphics gr)
		{
			return m_Matrix.DrawMatrixToSize(x,y,cx,cy,dm, gr);
		}	// End of DrawMatrixToSize(...)

		/// <summary>
		/// Width and height come back through out parameters; the returned ErrorCodes says whether
		/// they are meaningful.
		/// </summary>
		public ErrorCodes GetMatrixSize ( 
			double lModule, int xRes, int yRes,
			Dimensions dmIn,
			Dimensions dmOut,
			out double width,
			out double height)
		{
			return m_Matrix.GetMatrixSize(lModule, xRes,yRes,dmIn,dmOut,out width,out height);
		}	// End of GetMatrixSize(...)

		public string About()
		{
			return(StringResources.ReadAboutText());
		}
		#endregion

		#region Private methods
		/// <summary>
		/// Reports false when the control has no Site, so the check works both outside a designer
		/// and at run time.
		/// </summary>
		private bool DesignMode
		{ get { return ((this.Site == null) ? false : this.Site.DesignMode); } }
		/// <summary>
		/// Formats one colour channel with the resource format string, and prepends the resource
		/// padding whenever the result is a single character long.
		/// </summary>
		private string DecToHex(byte b)
		{
			string hex
				= string.Format(StringResources.ReadHexByteFormat(), b);
			if (hex.Length == 1)
				hex = StringResources.ReadHexPadding() + hex;
			return hex;
		}

		/// <summary>
		/// The base attributes are added first, then src, then alt. An empty AlternateText adds no
		/// alt attribute at all.
		/// </summary>
		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{
			base.AddAttributesToRender(writer);

			string s = StringResources.ReadImageUrlBase();
			string a = StringResources.ReadImageUrlFormat();

			// The format string receives its arguments in this order: URL-encoded data, the three
			// enums as ints, the quiet zone as 1 or 0, the two alignments as ints, the back colour
			// R, G and B, the fore colour R, G and B, JPEG quality, image format, and the
			// control's Width and Height values. An unset Unit gives a Value of 0. Reordering
			// these arguments breaks the URL unless the format string changes with them.
			string s2 = string.Format(a,
				HttpUtility.UrlEncode(m_Matrix.DataToEncode),
				(int)m_Matrix.PreferredFormat,
				(int)m_Matrix.EncodingMode,
				(int)m_Matrix.Orientation,
				m_Matrix.QuietZone?1:0,
				(int)m_Matrix.AlignH,
				(int)m_Matrix.AlignV,
				DecToHex(m_Matrix.BackColor.R),
				DecToHex(m_Matrix.BackColor.G),
				DecToHex(m_Matrix.BackColor.B),
				DecToHex(m_Matrix.ForeColor.R),
				DecToHex(m_Matrix.ForeColor.G),
				DecToHex(m_Matrix.ForeColor.B),
				m_Matrix.JPEGQuality,
				m_ImgFormat,
				this.Width.Value,
				this.Height.Value
				);

			// The formatted query is appended to the fixed base URL to form the final src.
			s += s2;

			// Add alt="" tooltip
			writer.AddAttribute(HtmlTextWriterAttribute.Src, s);
			s = AlternateText;
			if (s.Length > 0)
				writer.AddAttribute(HtmlTextWriterAttribute.Alt, s);
		}
		/// <summary>
		/// Left empty on purpose: the tag is an &lt;img&gt;, and the picture comes entirely from
		/// the src URL.
		/// </summary>
		protected override void RenderContents(HtmlTextWriter writer)
		{
		}
		#endregion

		#region Constructor
		/// <summary>
		/// Passing HtmlTextWriterTag.Img to the base makes the control render as an image element.
		/// </summary>
		public DataMatrixWebControl():base (HtmlTextWriterTag.Img)
		{
			m_Matrix = new MatrixEncoder();
			// The default image format comes from the resources; any value set later is emitted
			// into the URL unchecked.
			m_ImgFormat = StringResources.ReadText01();
		}	// End of constructor 

		#endregion
	}	// End of public class DataMatrixWebControl
}
