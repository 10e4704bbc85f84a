/*
 * Renders a PDF417 barcode in an ASP.NET page as one img element whose src points to
 * PDF417GeneratorHandler.ashx, with the barcode settings in the query string. Nearly all settings
 * live in fields of a single Pdf417Writer that the control owns. Each property reads and writes
 * those fields directly, and most setters raise a matching change event. AddAttributesToRender
 * reads the same fields at render time, so any value set before rendering ends up in the URL. The
 * public save, draw and sizing methods pass their arguments unchanged to that writer and return
 * its ErrorCodes result.
 */
using System;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using Barcodes.PDF417.Support;

namespace Barcodes.PDF417
{
	/// <summary>
	/// Web server control shown in the toolbox with the main.bmp image; apart from the img element
	/// and its attributes it writes no markup, because RenderContents is empty.
	/// </summary>
	[ToolboxBitmap(typeof(PDF417WebControl), @"main.bmp")]   
	public class PDF417WebControl : WebControl
	{
		/// <summary>
		/// Holds every barcode setting the properties expose except ImgFormat and AlternateText. It
		/// is created once in the constructor and never reassigned here, so the getters, setters,
		/// rendering and delegating methods all share this one instance.
		/// </summary>
		private Pdf417Writer m_oPdf417;
		/// <summary>
		/// Image format name sent as the img parameter of the handler URL. It is kept outside the
		/// writer, starts as gif, and is inserted into the URL as is, without URL encoding.
		/// </summary>
		private string m_sImgFormat;

		/// <summary>
		/// Passing HtmlTextWriterTag.Img to the base constructor makes the control render as an img
		/// element, which AddAttributesToRender then fills with src and, when set, alt.
		/// </summary>
		public PDF417WebControl() : base (HtmlTextWriterTag.Img)
		{
			// The writer's own initial field values become the control's defaults, because every
			// getter reads straight from it.
			m_oPdf417 = new Pdf417Writer();
			m_sImgFormat = "gif";
		}

		#region public event DataToEncodeChanged
		/// <summary>
		/// Private backing delegate for DataToEncodeChanged; the public add and remove accessors
		/// only forward to it. Every other change event below follows the same pattern: a private
		/// delegate, forwarding accessors and a protected virtual raiser.
		/// </summary>
		private event EventHandler DataToEncodeChangedEvent;

		[Browsable(true),
		LocalizableAttribute(false),
		DescriptionAttribute(""),
		CategoryAttribute("PDF417")]
		public event EventHandler DataToEncodeChanged
		{
			// Adding the same handler twice subscribes it twice, so it runs twice per change;
			// remove takes off one occurrence.
			add {DataToEncodeChangedEvent += value;}
			remove {DataToEncodeChangedEvent -= value;}
		}
	
		/// <summary>
		/// Called by the DataToEncode setter after a real change, with this control as sender and
		/// EventArgs.Empty; it does nothing when no handler is attached. An override must call the
		/// base method or subscribers stop being notified.
		/// </summary>
		protected virtual void OnDataToEncodeChanged()
		{
			if(DataToEncodeChangedEvent != null)
			{
				DataToEncodeChangedEvent(this, EventArgs.Empty);
			}
		}
		#endregion

		#region public event CompactionModeChanged
		/// <summary>
		/// Backing delegate for CompactionModeChanged, raised only through OnCompactionModeChanged
		/// from the CompactionMode setter.
		/// </summary>
		private event EventHandler CompactionModeChangedEvent;
		[Browsable(true),
		LocalizableAttribute(false),
		DescriptionAttribute(""),
		CategoryAttribute("PDF417")]
		public event EventHandler CompactionModeChanged
		{
			add {CompactionModeChangedEvent += value;}
			remove {CompactionModeChangedEvent -= value;}
		}
	
		/// <summary>
		/// Called by the CompactionMode setter once the new enum value differs and has been stored.
		/// </summary>
		protected virtual void OnCompactionModeChanged()
		{
			if(CompactionModeChangedEvent != null)
			{
				CompactionModeChangedEvent(this, EventArgs.Empty);
			}
		}
		#endregion

		#region public event ErrorCorrectionLevelChanged
		/// <summary>
		/// Backing delegate for ErrorCorrectionLevelChanged, raised by the ErrorCorrectionLevel
		/// setter.
		/// </summary>
		private event EventHandler ErrorCorrectionLevelChangedEvent;
		[Browsable(true),
		LocalizableAttribute(false),
		DescriptionAttribute(""),
		CategoryAttribute("PDF417")]
		public event EventHandler ErrorCorrectionLevelChanged
		{
			add {ErrorCorrectionLevelChangedEvent += value;}
			remove {ErrorCorrectionLevelChangedEvent -= value;}
		}
	
		protected virtual void OnErrorCorrectionLevelChanged()
		{
			if(ErrorCorrectionLevelChangedEvent != null)
			{
				ErrorCorrectionLevelChangedEvent(this, EventArgs.Empty);
			}
		}
		#endregion

		#region public event DataColumnsChanged
		/// <summary>
		/// Backing delegate for DataColumnsChanged, raised by the DataColumns setter.
		/// </summary>
		private event EventHandler DataColumnsChangedEvent;
		[Browsable(true),
		LocalizableAttribute(false),
		DescriptionAttribute(""),
		CategoryAttribute("PDF417")]
		public event EventHandler DataColumnsChanged
		{
			add {DataColumnsChangedEvent += value;}
			remove {DataColumnsChangedEvent -= value;}
		}
	
		protected virtual void OnDataColumnsChanged()                                                                                   
		{
			if(DataColumnsChangedEvent != null)
			{
				DataColumnsChangedEvent(this, EventArgs.Empty);
			}
		}
		#endregion

		#region public event DataRowsChanged
		/// <summary>
		/// Backing delegate for DataRowsChanged, raised by the DataRows setter.
		/// </summary>
		private event EventHandler DataRowsChangedEvent;
		[Browsable(true),
		LocalizableAttribute(false),
		DescriptionAttribute(""),
		CategoryAttribute("PDF417")]
		public event EventHandler DataRowsChanged
		{
			add {DataRowsChangedEvent += value;}
			remove {DataRowsChangedEvent -= value;}
		}
	
		protected virtual void OnDataRowsChanged()
		{
			if(DataRowsChangedEvent != null)
			{
				DataRowsChangedEvent(this, EventArgs.Empty);
			}
		}
		#endregion

		#region public event CompactPDFChanged
		/// <summary>
		/// Backing delegate for CompactPDFChanged, raised by the CompactPDF setter when the flag
		/// flips.
		/// </summary>
		private event EventHandler CompactPDFChangedEvent;
		[Browsable(true),
		LocalizableAttribute(false),
		DescriptionAttribute(""),
		CategoryAttribute("PDF417")]
		public event EventHandler CompactPDFChanged
		{
			add {CompactPDFChangedEvent += value;}
			remove {CompactPDFChangedEvent -= value;}
		}
	
		protected virtual void OnCompactPDFChanged()
		{
			if(CompactPDFChangedEvent != null)
			{
				CompactPDFChangedEvent(this, EventArgs.Empty);
			}
		}
		#endregion

		#region public event QuietZoneChanged
		/// <summary>
		/// Backing delegate for QuietZoneChanged, raised by the QuietZone setter when the flag
		/// flips.
		/// </summary>
		private event EventHandler QuietZoneChangedEvent;
		[Browsable(true),
		LocalizableAttribute(false),
		DescriptionAttribute(""),
		CategoryAttribute("PDF417")]
		public event EventHandler QuietZoneChanged
		{
			add {QuietZoneChangedEvent += value;}
			remove {QuietZoneChangedEvent -= value;}
		}
	
		protected virtual void OnQuietZoneChanged()
		{
			if(QuietZoneChangedEvent != null)
			{
				QuietZoneChangedEvent(this, EventArgs.Empty);
			}
		}
		#endregion

		#region public event Y2XRatioChanged
		/// <summary>
		/// Backing delegate for Y2XRatioChanged, raised by the Y2XRatio setter on any exact
		/// difference of the double.
		/// </summary>
		private event EventHandler Y2XRatioChangedEvent;
		[Browsable(true),
		LocalizableAttribute(false),
		DescriptionAttribute(""),
		CategoryAttribute("PDF417")]
		public event EventHandler Y2XRatioChanged
		{
			add {Y2XRatioChangedEvent += value;}
			remove {Y2XRatioChangedEvent -= value;}
		}
	
		protected virtual void OnY2XRatioChanged()
		{
			if(Y2XRatioChangedEvent != null)
			{
				Y2XRatioChangedEvent(this, EventArgs.Empty);
			}
		}
		#endregion

		#region public event OrientationChanged
		/// <summary>
		/// Backing delegate for OrientationChanged, raised by the Orientation setter.
		/// </summary>
		private event EventHandler OrientationChangedEvent;
		[Browsable(true),
		LocalizableAttribute(false),
		DescriptionAttribute(""),
		CategoryAttribute("PDF417")]
		public event EventHandler OrientationChanged
		{
			add {OrientationChangedEvent += value;}
			remove {OrientationChangedEvent -= value;}
		}
	
		protected virtual void OnOrientationChanged()
		{
			if(OrientationChangedEvent != null)
			{
				OrientationChangedEvent(this, EventArgs.Empty);
			}
		}
		#endregion

		#region public event TransparentChanged
		/// <summary>
		/// Backing delegate for TransparentChanged, raised by the Transparent setter.
		/// </summary>
		private event EventHandler TransparentChangedEvent;
		[Browsable(true),
		LocalizableAttribute(false),
		DescriptionAttribute(""),
		CategoryAttribute("PDF417")]
		public event EventHandler TransparentChanged
		{
			add {TransparentChangedEvent += value;}
			remove {TransparentChangedEvent -= value;}
		}
	
		protected virtual void OnTransparentChanged()
		{
			if(TransparentChangedEvent != null)
			{
				TransparentChangedEvent(this, EventArgs.Empty);
			}
		}
		#endregion

		#region public event AlignHChanged
		/// <summary>
		/// Backing delegate for AlignHChanged, raised by the AlignH setter.
		/// </summary>
		private event EventHandler AlignHChangedEvent;
		[Browsable(true),
		LocalizableAttribute(false),
		DescriptionAttribute(""),
		CategoryAttribute("PDF417")]
		public event EventHandler AlignHChanged
		{
			add {AlignHChangedEvent += value;}
			remove {AlignHChangedEvent -= value;}
		}
	
		protected virtual void OnAlignHChanged()
		{
			if(AlignHChangedEvent != null)
			{
				AlignHChangedEvent(this, EventArgs.Empty);
			}
		}
		#endregion

		#region public event AlignVChanged
		/// <summary>
		/// Backing delegate for AlignVChanged, raised by the AlignV setter.
		/// </summary>
		private event EventHandler AlignVChangedEvent;
		[Browsable(true),
		LocalizableAttribute(false),
		DescriptionAttribute(""),
		CategoryAttribute("PDF417")]
		public event EventHandler AlignVChanged
		{
			add {AlignVChangedEvent += value;}
			remove {AlignVChangedEvent -= value;}
		}
	
		protected virtual void OnAlignVChanged()
		{
			if(AlignVChangedEvent != null)
			{
				AlignVChangedEvent(this, EventArgs.Empty);
			}
		}
		#endregion

		#region public event MacroPDFChanged
		/// <summary>
		/// Backing delegate for MacroPDFChanged, raised by the MacroPDF setter.
		/// </summary>
		private event EventHandler MacroPDFChangedEvent;
		[Browsable(true),
		LocalizableAttribute(false),
		DescriptionAttribute(""),
		CategoryAttribute("PDF417")]
		public event EventHandler MacroPDFChanged{
			add {MacroPDFChangedEvent += value;}
			remove {MacroPDFChangedEvent -= value;}
		}
	
		protected virtual void OnMacroPDFChanged()
		{
			if(MacroPDFChangedEvent != null)
			{
				MacroPDFChangedEvent(this, EventArgs.Empty);
			}
		}
		#endregion

		#region public event MacroPDFSegmentCountChanged
		/// <summary>
		/// Backing delegate for MacroPDFSegmentCountChanged, raised by the MacroPDFSegmentCount
		/// setter.
		/// </summary>
		private event EventHandler MacroPDFSegmentCountChangedEvent;
		[Browsable(true),
		LocalizableAttribute(false),
		DescriptionAttribute(""),
		CategoryAttribute("PDF417")]
		public event EventHandler MacroPDFSegmentCountChanged
		{
			add {MacroPDFSegmentCountChangedEvent += value;}
			remove {MacroPDFSegmentCountChangedEvent -= value;}
		}
	
		protected virtual void OnMacroPDFSegmentCountChanged()
		{
			if(MacroPDFSegmentCountChangedEvent != null)
			{
				MacroPDFSegmentCountChangedEvent(this, EventArgs.Empty);
			}
		}
		#endregion

		#region public event MacroPDFSegmentIdxChanged
		/// <summary>
		/// Backing delegate for MacroPDFSegmentIdxChanged, raised by the MacroPDFSegmentIdx setter.
		/// </summary>
		private event EventHandler MacroPDFSegmentIdxChangedEvent;
		[Browsable(true),
		LocalizableAttribute(false),
		DescriptionAttribute(""),
		CategoryAttribute("PDF417")]
		public event EventHandler MacroPDFSegmentIdxChanged
		{
			add {MacroPDFSegmentIdxChangedEvent += value;}
			remove {MacroPDFSegmentIdxChangedEvent -= value;}
		}
	
		protected virtual void OnMacroPDFSegmentIdxChanged()
		{
			if(MacroPDFSegmentIdxChangedEvent != null)
			{
				MacroPDFSegmentIdxChangedEvent(this, EventArgs.Empty);
			}
		}
		#endregion

		#region public event MacroPDFFileIDChanged
		/// <summary>
		/// Backing delegate for MacroPDFFileIDChanged, raised by the MacroPDFFileID setter.
		/// </summary>
		private event EventHandler MacroPDFFileIDChangedEvent;
		[Browsable(true),
		LocalizableAttribute(false),
		DescriptionAttribute(""),
		CategoryAttribute("PDF417")]
		public event EventHandler MacroPDFFileIDChanged
		{
			add {MacroPDFFileIDChangedEvent += value;}
			remove {MacroPDFFileIDChangedEvent -= value;}
		}
	
		protected virtual void OnMacroPDFFileIDChanged()
		{
			if(MacroPDFFileIDChangedEvent != null)
			{
				MacroPDFFileIDChangedEvent(this, EventArgs.Empty);
			}
		}
		#endregion

		#region public event MacroPDFFileNameChanged
		/// <summary>
		/// Backing delegate for MacroPDFFileNameChanged, raised by the MacroPDFFileName setter.
		/// </summary>
		private event EventHandler MacroPDFFileNameChangedEvent;
		[Browsable(true),
		LocalizableAttribute(false),
		DescriptionAttribute(""),
		CategoryAttribute("PDF417")]
		public event EventHandler MacroPDFFileNameChanged
		{
			add {MacroPDFFileNameChangedEvent += value;}
			remove {MacroPDFFileNameChangedEvent -= value;}
		}
	
		protected virtual void OnMacroPDFFileNameChanged()
		{
			if(MacroPDFFileNameChangedEvent != null)
			{
				MacroPDFFileNameChangedEvent(this, EventArgs.Empty);
			}
		}
		#endregion

		#region public event MacroPDFTimeStampChanged
		/// <summary>
		/// Backing delegate for MacroPDFTimeStampChanged, raised by the MacroPDFTimeStamp setter.
		/// </summary>
		private event EventHandler MacroPDFTimeStampChangedEvent;
		[Browsable(true),
		LocalizableAttribute(false),
		DescriptionAttribute(""),
		CategoryAttribute("PDF417")]
		public event EventHandler MacroPDFTimeStampChanged
		{
			add {MacroPDFTimeStampChangedEvent += value;}
			remove {MacroPDFTimeStampChangedEvent -= value;}
		}
	
		protected virtual void OnMacroPDFTimeStampChanged()
		{
			if(MacroPDFTimeStampChangedEvent != null)
			{
				MacroPDFTimeStampChangedEvent(this, EventArgs.Empty);
			}
		}
		#endregion

		#region public event MacroPDFSenderChanged
		/// <summary>
		/// Backing delegate for MacroPDFSenderChanged, raised by the MacroPDFSender setter.
		/// </summary>
		private event EventHandler MacroPDFSenderChangedEvent;
		[Browsable(true),
		LocalizableAttribute(false),
		DescriptionAttribute(""),
		CategoryAttribute("PDF417")]
		public event EventHandler MacroPDFSenderChanged
		{
			add {MacroPDFSenderChangedEvent += value;}
			remove {MacroPDFSenderChangedEvent -= value;}
		}
	
		protected virtual void OnMacroPDFSenderChanged()
		{
			if(MacroPDFSenderChangedEvent != null)
			{
				MacroPDFSenderChangedEvent(this, EventArgs.Empty);
			}
		}
		#endregion

		#region public event MacroPDFAddresseeChanged
		/// <summary>
		/// Backing delegate for MacroPDFAddresseeChanged, raised by the MacroPDFAddressee setter.
		/// </summary>
		private event EventHandler MacroPDFAddresseeChangedEvent;
		[Browsable(true),
		LocalizableAttribute(false),
		DescriptionAttribute(""),
		CategoryAttribute("PDF417")]
		public event EventHandler MacroPDFAddresseeChanged
		{
			add {MacroPDFAddresseeChangedEvent += value;}
			remove {MacroPDFAddresseeChangedEvent -= value;}
		}
	
		protected virtual void OnMacroPDFAddresseeChanged()
		{
			if(MacroPDFAddresseeChangedEvent != null)
			{
				MacroPDFAddresseeChangedEvent(this, EventArgs.Empty);
			}
		}
		#endregion

		#region public event MacroPDFFileSizeChanged
		/// <summary>
		/// Backing delegate for MacroPDFFileSizeChanged, raised by the MacroPDFFileSize setter.
		/// </summary>
		private event EventHandler MacroPDFFileSizeChangedEvent;
		[Browsable(true),
		LocalizableAttribute(false),
		DescriptionAttribute(""),
		CategoryAttribute("PDF417")]
		public event EventHandler MacroPDFFileSizeChanged
		{
			add {MacroPDFFileSizeChangedEvent += value;}
			remove {MacroPDFFileSizeChangedEvent -= value;}
		}
	
		protected virtual void OnMacroPDFFileSizeChanged()
		{
			if(MacroPDFFileSizeChangedEvent != null)
			{
				MacroPDFFileSizeChangedEvent(this, EventArgs.Empty);
			}
		}
		#endregion

		#region public event MacroPDFChecksumChanged
		/// <summary>
		/// Backing delegate for MacroPDFChecksumChanged, raised by the MacroPDFChecksum setter.
		/// </summary>
		private event EventHandler MacroPDFChecksumChangedEvent;
		[Browsable(true),
		LocalizableAttribute(false),
		DescriptionAttribute(""),
		CategoryAttribute("PDF417")]
		public event EventHandler MacroPDFChecksumChanged
		{
			add {MacroPDFChecksumChangedEvent += value;}
			remove {MacroPDFChecksumChangedEvent -= value;}
		}
	
		protected virtual void OnMacroPDFChecksumChanged()
		{
			if(MacroPDFChecksumChangedEvent != null)
			{
				MacroPDFChecksumChangedEvent(this, EventArgs.Empty);
			}
		}
		#endregion

		#region public event JPEGQualityChanged
		/// <summary>
		/// Backing delegate for JPEGQualityChanged, raised by the JPEGQuality setter.
		/// </summary>
		private event EventHandler JPEGQualityChangedEvent;
		[Browsable(true),
		LocalizableAttribute(false),
		DescriptionAttribute(""),
		CategoryAttribute("PDF417")]
		public event EventHandler JPEGQualityChanged
		{
			add {JPEGQualityChangedEvent += value;}
			remove {JPEGQualityChangedEvent -= value;}
		}
	
		protected virtual void OnJPEGQualityChanged()
		{
			if(JPEGQualityChangedEvent != null)
			{
				JPEGQualityChangedEvent(this, EventArgs.Empty);
			}
		}
		#endregion

		#region public event FreezeEncodeChanged
		/// <summary>
		/// Backing delegate for FreezeEncodeChanged, raised by the FreezeEncode setter.
		/// </summary>
		private event EventHandler FreezeEncodeChangedEvent;
		[Browsable(true),
		LocalizableAttribute(false),
		DescriptionAttribute(""),
		CategoryAttribute("PDF417")]
		public event EventHandler FreezeEncodeChanged
		{
			add {FreezeEncodeChangedEvent += value;}
			remove {FreezeEncodeChangedEvent -= value;}
		}
	
		protected virtual void OnFreezeEncodeChanged()
		{
			if(FreezeEncodeChangedEvent != null)
			{
				FreezeEncodeChangedEvent(this, EventArgs.Empty);
			}
		}
		#endregion

		#region public string DataToEncode
		[Browsable(true),
		LocalizableAttribute(false),
		DescriptionAttribute(""),
		CategoryAttribute("PDF417")]
		public string DataToEncode
		{
			get
			{
				// Reads the writer's field directly, so the text returned is exactly what
				// AddAttributesToRender will URL-encode into the data parameter.
				return m_oPdf417.m_sDataToEncode;
			}
			set
			{
				// Each setter raises its change event only when the value differs, and raises it
				// after storing the new value, so handlers see the new value through the getter.
				if(m_oPdf417.m_sDataToEncode != value)
				{
					m_oPdf417.m_sDataToEncode = value;
					OnDataToEncodeChanged();
				}
			}
		}
		#endregion

		#region public CompactionModes CompactionMode
		[Browsable(true),
		LocalizableAttribute(false),
		DescriptionAttribute(""),
		CategoryAttribute("PDF417")]
		public CompactionModes CompactionMode
		{
			get
			{
				return m_oPdf417.m_eCompactionMode;
			}
			set
			{
				// Enum values compare by their underlying number, so assigning the current mode
				// again raises no event.
				if(m_oPdf417.m_eCompactionMode != value)
				{
					m_oPdf417.m_eCompactionMode = value;
					OnCompactionModeChanged();
				}
			}
		}
		#endregion

		#region public ErrorCorrectionLevels ErrorCorrectionLevel
		[Browsable(true),
		LocalizableAttribute(false),
		DescriptionAttribute(""),
		CategoryAttribute("PDF417")]
		public ErrorCorrectionLevels ErrorCorrectionLevel
		{
			get
			{
				return m_oPdf417.m_eErrorCorrectionLevel;
			}
			set
			{
				if(m_oPdf417.m_eErrorCorrectionLevel != value)
				{
					m_oPdf417.m_eErrorCorrectionLevel = value;
					OnErrorCorrectionLevelChanged();
				}
			}
		}
		#endregion

		#region public int DataColumns
		[Browsable(true),
		LocalizableAttribute(false),
		DescriptionAttribute(""),
		CategoryAttribute("PDF417")]
		public int DataColumns
		{
			get
			{
				return m_oPdf417.m_nDataColumns;
			}
			set
			{
				// No range check is made here; any int is stored and later sent unchanged as the
				// col parameter, and the same holds for DataRows as row.
				if(m_oPdf417.m_nDataColumns != value)
				{
					m_oPdf417.m_nDataColumns = value;
					OnDataColumnsChanged();
				}
			}
		}
		#endregion

		#region public int DataRows
		[Browsable(true),
		LocalizableAttribute(false),
		DescriptionAttribute(""),
		CategoryAttribute("PDF417")]
		public int DataRows
		{
			get
			{
				return m_oPdf417.m_nDataRows;
			}
			set
			{
				if(m_oPdf417.m_nDataRows != value)
				{
					m_oPdf417.m_nDataRows = value;
					OnDataRowsChanged();
				}
			}
		}
		#endregion

		#region public bool CompactPDF
		[Browsable(true),
		LocalizableAttribute(false),
		DescriptionAttribute(""),
		CategoryAttribute("PDF417")]
		public bool CompactPDF
		{
			get
			{
				return m_oPdf417.m_bCompactPDF;
			}
			set
			{
				// The flag is sent to the handler as cpdf, with true as 1 and false as 0.
				if(m_oPdf417.m_bCompactPDF != value)
				{
					m_oPdf417.m_bCompactPDF = value;
					OnCompactPDFChanged();
				}
			}
		}
		#endregion

		#region public bool QuietZone
		[Browsable(true),
		LocalizableAttribute(false),
		DescriptionAttribute(""),
		CategoryAttribute("PDF417")]
		public bool QuietZone
		{
			get
			{
				return m_oPdf417.m_bQuietZone;
			}
			set
			{
				// Sent as quiet in the URL, with true as 1 and false as 0.
				if(m_oPdf417.m_bQuietZone != value)
				{
					m_oPdf417.m_bQuietZone = value;
					OnQuietZoneChanged();
				}
			}
		}
		#endregion

		#region public double Y2XRatio
		[Browsable(true),
		LocalizableAttribute(false),
		DescriptionAttribute(""),
		CategoryAttribute("PDF417")]
		public double Y2XRatio
		{
			get
			{
				return m_oPdf417.m_dY2XRatio;
			}
			set
			{
				// The comparison is on the exact double, so changing 2.3 to 2.3000001 raises the
				// event even though both values are sent as 230 in the URL.
				if(m_oPdf417.m_dY2XRatio != value)
				{
					m_oPdf417.m_dY2XRatio = value;
					OnY2XRatioChanged();
				}
			}              
		}
		#endregion

		#region public Orientations Orientation
		[Browsable(true),
		LocalizableAttribute(false),
		DescriptionAttribute(""),
		CategoryAttribute("PDF417")]
		public Orientations Orientation
		{
			get
			{
				return m_oPdf417.m_eOrientation;
			}
			set
			{
				// The enum's numeric value is what goes into the URL, under the angle parameter.
				if(m_oPdf417.m_eOrientation != value)
				{
					m_oPdf417.m_eOrientation = value;
					OnOrientationChanged();
				}
			}
		}
		#endregion

		#region public bool Transparent
		[Browsable(true),
		LocalizableAttribute(false),
		DescriptionAttribute(""),
		CategoryAttribute("PDF417")]
		public bool Transparent
		{
			get
			{
				return m_oPdf417.m_bTransparent;
			}
			set
			{
				// This flag is stored and raises its event, but it is not one of the values
				// AddAttributesToRender puts into the handler URL.
				if(m_oPdf417.m_bTransparent != value)
				{
					m_oPdf417.m_bTransparent = value;
					OnTransparentChanged();
				}
			}
		}
		#endregion

		#region public Color BackColor
		[Browsable(true),
		LocalizableAttribute(false),
		DescriptionAttribute(""),
		CategoryAttribute("PDF417")]
		public override Color BackColor
		{
			get
			{
				// The getter reads the writer's color rather than the base style, so the value
				// seen here is the one AddAttributesToRender encodes as bcolor.
				return m_oPdf417.m_oBackColor;
			}
			set
			{
				// Unlike most setters, this one raises no change event; it keeps the writer and
				// the base control style in step. System.Drawing Color equality also compares the
				// named-color state, so Color.Red and Color.FromArgb(255, 0, 0) count as different
				// here.
				if(m_oPdf417.m_oBackColor != value)
				{
					m_oPdf417.m_oBackColor = value;
					base.BackColor = value;				
				}
			}
		}
		#endregion

		#region public Color ForeColor
		[Browsable(true),
		LocalizableAttribute(false),
		DescriptionAttribute(""),
		CategoryAttribute("PDF417")]
		public override Color ForeColor
		{
			get
			{
				return m_oPdf417.m_oForeColor;
			}
			set
			{
				// Same arrangement as BackColor: the writer field and the base style are both
				// updated, no event is raised, and the writer's value becomes fcolor in the URL.
				if(m_oPdf417.m_oForeColor != value)
				{
					m_oPdf417.m_oForeColor = value;
					base.ForeColor = value;				
				}
			}
		}
		#endregion

		#region public HorizontalAlignment AlignH
		[Browsable(true),
		LocalizableAttribute(false),
		DescriptionAttribute(""),
		CategoryAttribute("PDF417")]
		public HorizontalAlignment AlignH
		{
			get
			{
				return m_oPdf417.m_eAlignH;
			}
			set
			{
				// Sent as the alignh parameter using the enum's numeric value.
				if(m_oPdf417.m_eAlignH != value)
				{
					m_oPdf417.m_eAlignH = value;
					OnAlignHChanged();
				}
			}
		}
		#endregion

		#region public VerticalAlignment AlignV
		[Browsable(true),
		LocalizableAttribute(false),
		DescriptionAttribute(""),
		CategoryAttribute("PDF417")]
		public VerticalAlignment AlignV
		{
			get
			{
				return m_oPdf417.m_eAlignV;
			}
			set
			{
				// Sent as the alignv parameter using the enum's numeric value.
				if(m_oPdf417.m_eAlignV != value)
				{
					m_oPdf417.m_eAlignV = value;
					OnAlignVChanged();
				}
			}
		}
		#endregion
	
		#region public bool MacroPDF
		[Browsable(true),
		LocalizableAttribute(false),
		DescriptionAttribute(""),
		CategoryAttribute("PDF417")]
		public bool MacroPDF{
			get
			{
				return m_oPdf417.m_bMacroPDF;
			}
			set
			{
				// This setting and all the MacroPDF values below are kept in the writer and raise
				// their events, but none of them appears in the handler URL built by
				// AddAttributesToRender.
				if(m_oPdf417.m_bMacroPDF != value)
				{
					m_oPdf417.m_bMacroPDF = value;
					OnMacroPDFChanged();
				}
			}
		}
		#endregion

		#region public int MacroPDFSegmentCount
		[Browsable(true),
		LocalizableAttribute(false),
		DescriptionAttribute(""),
		CategoryAttribute("PDF417")]
		public int MacroPDFSegmentCount
		{
			get
			{
				return m_oPdf417.m_nMacroPDFSegmentCount;
			}
			set
			{
				if(m_oPdf417.m_nMacroPDFSegmentCount != value)
				{
					m_oPdf417.m_nMacroPDFSegmentCount = value;
					OnMacroPDFSegmentCountChanged();
				}
			}
		}
		#endregion

		#region public int MacroPDFSegmentIdx
		[Browsable(true),
		LocalizableAttribute(false),
		DescriptionAttribute(""),
		CategoryAttribute("PDF417")]
		public int MacroPDFSegmentIdx
		{
			get
			{
				return m_oPdf417.m_nMacroPDFSegmentIdx;
			}
			set
			{
				if(m_oPdf417.m_nMacroPDFSegmentIdx != value)
				{
					m_oPdf417.m_nMacroPDFSegmentIdx = value;
					OnMacroPDFSegmentIdxChanged();
				}
			}
		}
		#endregion

		#region public string MacroPDFFileID
		[Browsable(true),
		LocalizableAttribute(false),
		DescriptionAttribute(""),
		CategoryAttribute("PDF417")]
		public string MacroPDFFileID
		{
			get
			{
				return m_oPdf417.m_sMacroPDFFileID;
			}
			set
			{
				if(m_oPdf417.m_sMacroPDFFileID != value)
				{
					m_oPdf417.m_sMacroPDFFileID = value;
					OnMacroPDFFileIDChanged();
				}
			}
		}
		#endregion

		#region public string MacroPDFFileName
		[Browsable(true),
		LocalizableAttribute(false),
		DescriptionAttribute(""),
		CategoryAttribute("PDF417")]
		public string MacroPDFFileName
		{
			get
			{
				return m_oPdf417.m_sMacroPDFFileName;
			}
			set
			{
				if(m_oPdf417.m_sMacroPDFFileName != value)
				{
					m_oPdf417.m_sMacroPDFFileName = value;
					OnMacroPDFFileNameChanged();
				}
			}
		}
		#endregion

		#region public string MacroPDFTimeStamp
		[Browsable(true),
		LocalizableAttribute(false),
		DescriptionAttribute(""),
		CategoryAttribute("PDF417")]
		public string MacroPDFTimeStamp
		{
			get
			{
				return m_oPdf417.m_sMacroPDFTimeStamp;
			}
			set
			{
				if(m_oPdf417.m_sMacroPDFTimeStamp != value)
				{
					m_oPdf417.m_sMacroPDFTimeStamp = value;
					OnMacroPDFTimeStampChanged();
				}
			}
		}
		#endregion

		#region public string MacroPDFSender
		[Browsable(true),
		LocalizableAttribute(false),
		DescriptionAttribute(""),
		CategoryAttribute("PDF417")]
		public string MacroPDFSender
		{
			get
			{
				return m_oPdf417.m_sMacroPDFSender;
			}
			set
			{
				if(m_oPdf417.m_sMacroPDFSender != value)
				{
					m_oPdf417.m_sMacroPDFSender = value;
					OnMacroPDFSenderChanged();
				}
			}
		}
		#endregion

		#region public string MacroPDFAddressee
		[Browsable(true),
		LocalizableAttribute(false),
		DescriptionAttribute(""),
		CategoryAttribute("PDF417")]
		public string MacroPDFAddressee
		{
			get
			{
				return m_oPdf417.m_sMacroPDFAddressee;
			}
			set
			{
				if(m_oPdf417.m_sMacroPDFAddressee != value)
				{
					m_oPdf417.m_sMacroPDFAddressee = value;
					OnMacroPDFAddresseeChanged();
				}
			}
		}
		#endregion
	
		#region public int MacroPDFFileSize
		[Browsable(true),
		LocalizableAttribute(false),
		DescriptionAttribute(""),
		CategoryAttribute("PDF417")]
		public int MacroPDFFileSize
		{
			get
			{
				return m_oPdf417.m_nMacroPDFFileSize;
			}
			set
			{
				if(m_oPdf417.m_nMacroPDFFileSize != value)
				{
					m_oPdf417.m_nMacroPDFFileSize = value;
					OnMacroPDFFileSizeChanged();
				}
			}
		}
		#endregion

		#region public int MacroPDFChecksum
		[Browsable(true),
		LocalizableAttribute(false),
		DescriptionAttribute(""),
		CategoryAttribute("PDF417")]
		public int MacroPDFChecksum
		{
			get
			{
				return m_oPdf417.m_nMacroPDFChecksum;
			}
			set
			{
				if(m_oPdf417.m_nMacroPDFChecksum != value)
				{
					m_oPdf417.m_nMacroPDFChecksum = value;
					OnMacroPDFChecksumChanged();
				}
			}
		}
		#endregion
	
		#region public int JPEGQuality
		[Browsable(true),
		LocalizableAttribute(false),
		DescriptionAttribute(""),
		CategoryAttribute("PDF417")]
		public int JPEGQuality
		{
			get
			{
				return m_oPdf417.m_nJPEGQuality;
			}
			set
			{
				// No range check is made; the value is sent unchanged as qjpeg whatever ImgFormat
				// is.
				if(m_oPdf417.m_nJPEGQuality != value)
				{
					m_oPdf417.m_nJPEGQuality = value;
					OnJPEGQualityChanged();
				}
			}
		}
		#endregion

		#region public bool FreezeEncode
		[Browsable(true),
		LocalizableAttribute(false),
		DescriptionAttribute(""),
		CategoryAttribute("PDF417")]
		public bool FreezeEncode
		{
			get
			{
				return m_oPdf417.m_bFreezeEncode;
			}
			set
			{
				// Stored and announced like the other flags, but not part of the handler URL.
				if(m_oPdf417.m_bFreezeEncode != value)
				{
					m_oPdf417.m_bFreezeEncode = value;
					OnFreezeEncodeChanged();
				}
			}
		}
		#endregion

		#region public string ImgFormat
		[Browsable(true),
		LocalizableAttribute(false),
		DescriptionAttribute(""),
		CategoryAttribute("PDF417")]
		public string ImgFormat
		{
			get
			{
				return m_sImgFormat;
			}
			set
			{
				// Unlike the writer-backed properties, this setter makes no comparison and raises
				// no event, and null is stored as given.
				m_sImgFormat = value;
			}
		}
		#endregion

		[Description(""),
		Category("Appearance"),
		Browsable(true),
		Localizable(false)]
		public virtual string AlternateText
		{
			get 
			{
				// Alternate text is kept in ViewState, so it survives postbacks; when nothing is
				// stored, the getter returns an empty string instead of null.
				string s = (string) ViewState["AlternateText"];
				return ((s == null) ? String.Empty : s);
			}
			set 
			{
				// A null or empty value leads AddAttributesToRender to omit the alt attribute
				// entirely.
				ViewState["AlternateText"] = value;
			}
		}

		#region public ErrorCodes SaveToImageFile
		public ErrorCodes SaveToImageFile(double cx, double cy, string sFileName, int lRes, Dimensions dm)
		{
			// Pure pass-through: the arguments go to the writer unchanged and its ErrorCodes
			// result is returned without further checks.
			return m_oPdf417.SaveToImageFile(cx, cy, sFileName, lRes, dm);
		}
		#endregion

		#region public ErrorCodes WriteToBinaryStream
		public ErrorCodes WriteToBinaryStream(System.IO.Stream stream, int width, int height, System.Drawing.Imaging.ImageFormat fmt)
		{
			// Pass-through to the writer; the caller owns the stream and picks the System.Drawing
			// image format, independent of ImgFormat.
			return m_oPdf417.WriteToBinaryStream(stream, width, height, fmt);
		}
		#endregion

		#region public ErrorCodes DrawPDF417ToSize
		public ErrorCodes DrawPDF417ToSize(double x, double y, double cx, double cy, Dimensions dm, IntPtr hDC)
		{
			// This overload takes a raw device context handle, and the next one takes a Graphics
			// object; both forward their arguments unchanged.
			return m_oPdf417.DrawPDF417ToSize(x, y, cx, cy, dm, hDC);
		}

		public ErrorCodes DrawPDF417ToSize(double x, double y, double cx, double cy, Dimensions dm, System.Drawing.Graphics gr)
		{
			return m_oPdf417.DrawPDF417ToSize(x,y,cx,cy,dm,gr);
		}
		#endregion

		#region public ErrorCodes GetPDF417Size
		public ErrorCodes GetPDF417Size(double xDim, int xRes, int yRes, Dimensions dmIn, Dimensions dmOut, out double width, out double height)
		{
			// The writer fills width and height; this method adds nothing beyond returning its
			// ErrorCodes value.
			return m_oPdf417.GetPDF417Size(xDim, xRes, yRes, dmIn, dmOut, out width, out height);
		}
		#endregion

		#region public string About()
		public string About()
		{
			// Returns a fixed text from the ResourceStrings helper.
			return ResourceStrings.GetTextAt190();
		}
		#endregion

		#region private string GetHex(byte)
		private string GetHex(byte byt)
		{
			// The X format gives uppercase hex without padding, so 10 becomes "A" and is padded
			// below to "0A", while 255 gives "FF" and stays as is. This keeps every color channel
			// exactly two characters wide.
			string hex = String.Format("{0:X}", byt);
			if(hex.Length == 1)
				hex = "0"+hex;
			return hex;
		}
		#endregion

		#region protected override void AddAttributesToRender(HtmlTextWriter)
		// Override AddAttributesToRender
		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{
			// Call the base class AddAttributesToRender
			// to render any attributes given to server controls.
			base.AddAttributesToRender(writer);

			// Add the img tag along with the source attribute.
			string renderstring = "PDF417GeneratorHandler.ashx?";
			// The 21 placeholders, {0} through {20}, match the 21 slots of args by index. Adding a
			// parameter means growing the array and numbering the new slot; a placeholder with no
			// matching slot makes String.Format throw a FormatException.
			string format = "data={0}&cmode={1}&ecl={2}&col={3}&row={4}&cpdf={5}&quiet={6}&y2x={7}&angle={8}&bcolor={9}{10}{11}&fcolor={12}{13}{14}&alignh={15}&alignv={16}&qjpeg={17}&img={18}&w={19}&h={20}";
			string formatstring;
			object[]args = new object[21];
			// Only the data text is URL-encoded, because it is the one free-form value; the
			// numbers and hex digits in the other slots need no escaping.
			args[0] = HttpUtility.UrlEncode(m_oPdf417.m_sDataToEncode);
			args[1] = (int)m_oPdf417.m_eCompactionMode;
			args[2] = (int)m_oPdf417.m_eErrorCorrectionLevel;
			args[3] = m_oPdf417.m_nDataColumns;
			args[4] = m_oPdf417.m_nDataRows;
			// Boolean flags become 1 or 0 so that the handler receives plain digits.
			args[5] = (m_oPdf417.m_bCompactPDF==true)?1:0;
			args[6] = (m_oPdf417.m_bQuietZone==true)?1:0;
			// The ratio is scaled by 100 and rounded to send an integer, so 2.3 becomes 230, 2.345
			// becomes 235 and detail past the second decimal is lost.
			args[7] = Convert.ToString((int)Math.Round(m_oPdf417.m_dY2XRatio*100));
			args[8] = (int)m_oPdf417.m_eOrientation;
			// The three channels of each color are joined into six hex digits with the alpha
			// channel left out; white gives FFFFFF and Color.Red gives FF0000.
			args[9] = GetHex(m_oPdf417.m_oBackColor.R);
			args[10] = GetHex(m_oPdf417.m_oBackColor.G);
			args[11] = GetHex(m_oPdf417.m_oBackColor.B);
			args[12] = GetHex(m_oPdf417.m_oForeColor.R);
			args[13] = GetHex(m_oPdf417.m_oForeColor.G);
			args[14] = GetHex(m_oPdf417.m_oForeColor.B);
			args[15] = (int)m_oPdf417.m_eAlignH;
			args[16] = (int)m_oPdf417.m_eAlignV;
			args[17] = m_oPdf417.m_nJPEGQuality;
			args[18] = m_sImgFormat;
			// Only the numeric part of each Unit is sent, so a width of 50% goes out as w=50. An
			// unset Width or Height is the empty Unit, whose value is 0.
			args[19] = this.Width.Value;
			args[20] = this.Height.Value;
			// String.Format renders the double values in this array with the current thread
			// culture.
			formatstring = String.Format(format, args);

			renderstring += formatstring;
			// The src is a relative URL, so the browser resolves the handler against the path of
			// the page that contains the control.
			writer.AddAttribute(HtmlTextWriterAttribute.Src, renderstring);

			string altText = AlternateText;
			// alt is written only when the text is non-empty, so an empty AlternateText produces
			// an img element with no alt attribute.
			if (altText.Length > 0)
				writer.AddAttribute(HtmlTextWriterAttribute.Alt, altText);
		}
		#endregion
          
		#region protected override void RenderContents(HtmlTextWriter)
		/// <summary>
		/// Left empty because an img element has no inner content; everything the control outputs
		/// comes from its attributes.
		/// </summary>
		protected override void RenderContents(HtmlTextWriter writer)
		{
		}
		#endregion
	}
}
