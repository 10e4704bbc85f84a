/*
 * Renders a barcode as an HTML img element whose src address carries every barcode setting as
 * query parameters. Nearly every property reads and writes straight through to the BarcodeRenderer
 * made in the constructor, so that renderer's Options object is the one shared store of state.
 * Setters compare the old and new value first, and most raise a matching Changed event only when
 * the value differs. At render time AddAttributesToRender reads the same options back and encodes
 * them: colors as hex, flags as 0 or 1, enums as integers and the font as separate fields. The
 * drawing, saving, sizing and streaming methods pass their arguments unchanged to the renderer and
 * return its ErrorCodes.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.Text;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using Barcodes;
using Barcodes.Barcode;
using BarcodeImaging;

namespace Barcodes.Barcode
{
	/// <summary>
	/// Passing HtmlTextWriterTag.Img to the base constructor makes the framework write an img
	/// element, and AddAttributesToRender supplies its src and alt.
	/// </summary>
	[ToolboxBitmap(typeof(BarcodeWebControl), "main.bmp")]
	public class BarcodeWebControl : WebControl
	{
		/// <summary>
		/// Held in a plain field, not in the renderer options or ViewState; it is used only as the
		/// output parameter of the image address.
		/// </summary>
		private string _ImgFormat;
		/// <summary>
		/// Owns all barcode state. BarType is stored on the renderer itself, and every other
		/// barcode setting is stored on its Options.
		/// </summary>
		private BarcodeRenderer _BarcodeService;

		/// <summary>
		/// The renderer must exist before any property is touched, because every getter and setter
		/// below dereferences it.
		/// </summary>
		public BarcodeWebControl() : base(HtmlTextWriterTag.Img)
		{
			_BarcodeService = new BarcodeRenderer();
			// Default output format sent in the address unless ImgFormat is set.
			_ImgFormat = "gif";
		}

        [Category("Barcode")]
		[Description("")]
		[Localizable(false), Browsable(true)]
		public event EventHandler BarTextChanged;
		/// <summary>
		/// Invokes the event only when a handler is attached. The setter calls it only after a real
		/// change, and after the new value is stored. The same pattern is used by every
		/// On...Changed method below.
		/// </summary>
		protected virtual void OnBarTextChanged()
		{
			if(this.BarTextChanged!=null)
			{
				this.BarTextChanged(this, EventArgs.Empty);
			}
		}
		[Category("Barcode")]
		[Description("")]
		[Localizable(false), Browsable(true)]
		public event EventHandler BarTypeChanged;
		protected virtual void OnBarTypeChanged()
		{
			if(this.BarTypeChanged!=null)
			{
				this.BarTypeChanged(this, EventArgs.Empty);
			}
		}
        [Category("Barcode")]
		[Description("")]
		[Localizable(false), Browsable(true)]
		public event EventHandler OrientationChanged;
		protected virtual void OnOrientationChanged()
		{
			if(this.OrientationChanged!=null)
			{
				this.OrientationChanged(this, EventArgs.Empty);
			}
		}
		[Category("Barcode")]
		[Description("")]
		[Localizable(false), Browsable(true)]
		public event EventHandler BarAlignChanged;
		protected virtual void OnBarAlignChanged()
		{
			if(this.BarAlignChanged!=null)
			{
				this.BarAlignChanged(this, EventArgs.Empty);
			}
		}
        [Category("Barcode")]
		[Description("")]
		[Localizable(false), Browsable(true)]
		public event EventHandler CalcCheckChanged;
		protected virtual void OnCalcCheckChanged()
		{
			if(this.CalcCheckChanged!=null)
			{
				this.CalcCheckChanged(this, EventArgs.Empty);
			}
		}
        [Category("Barcode")]
		[Description("")]
		[Localizable(false), Browsable(true)]
		public event EventHandler Code128CharSetChanged;
		protected virtual void OnCode128CharSetChanged()
		{
			if(this.Code128CharSetChanged!=null)
			{
				this.Code128CharSetChanged(this, EventArgs.Empty);
			}
		}
        [Category("Barcode")]
		[Description("")]
		[Localizable(false), Browsable(true)]
		public event EventHandler TextColorChanged;
		protected virtual void OnTextColorChanged()
		{
			if(this.TextColorChanged!=null)
			{
				this.TextColorChanged(this, EventArgs.Empty);
			}
		}
		[Category("Barcode")]
		[Description("")]
		[Localizable(false), Browsable(true)]
		public event EventHandler TransparentChanged;
		protected virtual void OnTransparentChanged()
		{
			if(this.TransparentChanged!=null)
			{
				this.TransparentChanged(this, EventArgs.Empty);
			}
		}
        [Category("Barcode")]
		[Description("")]
		[Localizable(false), Browsable(true)]
		public event EventHandler TextAlignChanged;
		protected virtual void OnTextAlignChanged()
		{
			if(this.TextAlignChanged!=null)
			{
				this.TextAlignChanged(this, EventArgs.Empty);
			}
		}
        [Category("Barcode")]
		[Description("")]
		[Localizable(false), Browsable(true)]
		public event EventHandler ShowCheckChanged;
		protected virtual void OnShowCheckChanged()
		{
			if(this.ShowCheckChanged!=null)
			{
				this.ShowCheckChanged(this, EventArgs.Empty);
			}
		}
        [Category("Barcode")]
		[Description("")]
		[Localizable(false), Browsable(true)]
		public event EventHandler ShowGuardChanged;
		protected virtual void OnShowGuardChanged()
		{
			if(this.ShowGuardChanged!=null)
			{
				this.ShowGuardChanged(this, EventArgs.Empty);
			}
		}
        [Category("Barcode")]
		[Description("")]
		[Localizable(false), Browsable(true)]
		public event EventHandler ShowStStChanged;
		protected virtual void OnShowStStChanged()
		{
			if(this.ShowStStChanged!=null)
			{
				this.ShowStStChanged(this, EventArgs.Empty);
			}
		}
        [Category("Barcode")]
		[Description("")]
		[Localizable(false), Browsable(true)]
		public event EventHandler ShowTextChanged;
		protected virtual void OnShowTextChanged()
		{
			if(this.ShowTextChanged!=null)
			{
				this.ShowTextChanged(this, EventArgs.Empty);
			}
		}
		[Category("Barcode")]
		[Description("")]
		[Localizable(false), Browsable(true)]
		public event EventHandler TextBottomTopChanged;
		protected virtual void OnTextBottomTopChanged()
		{
			if(this.TextBottomTopChanged!=null)
			{
				this.TextBottomTopChanged(this, EventArgs.Empty);
			}
		}
		[Category("Barcode")]
		[Description("")]
		[Localizable(false), Browsable(true)]
		public event EventHandler TxtFullIndentsChanged;
		protected virtual void OnTxtFullIndentsChanged()
		{
			if(this.TxtFullIndentsChanged!=null)
			{
				this.TxtFullIndentsChanged(this, EventArgs.Empty);
			}
		}
        [Category("Barcode")]
		[Description("")]
		[Localizable(false), Browsable(true)]
		public event EventHandler ShowQuietZoneChanged;
		protected virtual void OnShowQuietZoneChanged()
		{
			if(this.ShowQuietZoneChanged!=null)
			{
				this.ShowQuietZoneChanged(this, EventArgs.Empty);
			}
		}
		[Category("Barcode")]
		[Description("")]
		[Localizable(false), Browsable(true)]
		public event EventHandler NonPrintingToTxtChanged;
		protected virtual void OnNonPrintingToTxtChanged()
		{
			if(this.NonPrintingToTxtChanged!=null)
			{
				this.NonPrintingToTxtChanged(this, EventArgs.Empty);
			}
		}
        [Category("Barcode")]
		[Description("")]
		[Localizable(false), Browsable(true)]
		public event EventHandler JPEGQualityChanged;
		protected virtual void OnJPEGQualityChanged()
		{
			if(this.JPEGQualityChanged!=null)
			{
				this.JPEGQualityChanged(this, EventArgs.Empty);
			}
		}
        [Category("Barcode")]
		[Description("")]
		[Localizable(false), Browsable(true)]
		public event EventHandler BarWidthReductionChanged;
		protected virtual void OnBarWidthReductionChanged()
		{
			if(this.BarWidthReductionChanged!=null)
			{
				this.BarWidthReductionChanged(this, EventArgs.Empty);
			}
		}
        [Category("Barcode")]
		[Description("")]
		[Localizable(false), Browsable(true)]
		public event EventHandler Wide2NarrowRatioChanged;
		protected virtual void OnWide2NarrowRatioChanged()
		{
			if(this.Wide2NarrowRatioChanged!=null)
			{
				this.Wide2NarrowRatioChanged(this, EventArgs.Empty);
			}
		}
		[Category("Barcode")]
		[Description("")]
		[Localizable(false), Browsable(true)]
		public event EventHandler FontChanged;
		/// <summary>
		/// Raised by the TextFont setter, not by the base control's Font.
		/// </summary>
		protected virtual void OnFontChanged()
		{
			if(this.FontChanged!=null)
			{
				this.FontChanged(this, EventArgs.Empty);
			}
		}
		[Category("Barcode")]
		[Description("")]
		[Localizable(false), Browsable(true)]
		public string BarText
		{
			get
			{
				return _BarcodeService.Options.Data;
			}
			set
			{
				if (_BarcodeService.Options.Data != value)
				{
					// The change event fires after the new value is stored, so handlers that read
					// the property see the new value.
					_BarcodeService.Options.Data = value;
					OnBarTextChanged();
				}
			}
		}

		[Category("Barcode")]
		[Description("")]
		[Localizable(false), Browsable(true)]
		public BarcodeTypes BarType
		{
			get
			{
				// Unlike the other settings, the bar type lives on the renderer rather than on its
				// Options, and is sent as the type parameter.
				return _BarcodeService.BarType;
			}
			set
			{
				if (_BarcodeService.BarType != value)
				{
					this._BarcodeService.BarType = value;
					OnBarTypeChanged();
				}
			}
		}
		[Category("Barcode")]
		[Description("")]
		[Localizable(false), Browsable(true)]
		public Orientations Orientation
		{
			get
			{
				return _BarcodeService.Options.Orientation;
			}
			set
			{
				if (_BarcodeService.Options.Orientation != value)
				{
					_BarcodeService.Options.Orientation = value;
					OnOrientationChanged();
				}
			}
		}
		[Category("Barcode")]
		[Description("")]
		[Localizable(false), Browsable(true)]
		public BarAlignment BarAlign
		{
			get
			{
				return _BarcodeService.Options.BarAlignment;
			}
			set
			{
				if (_BarcodeService.Options.BarAlignment != value)
				{
					_BarcodeService.Options.BarAlignment = value;
					OnBarAlignChanged();
				}
			}
		}
		[Category("Barcode")]
		[Description("")]
		[Localizable(false), Browsable(true)]
		public bool CalcCheck
		{
			get
			{
				return _BarcodeService.Options.AddChecksum;
			}
			set
			{
				if (_BarcodeService.Options.AddChecksum != value)
				{
					_BarcodeService.Options.AddChecksum = value;
					OnCalcCheckChanged();
				}
			}
		}
		[Category("Barcode")]
		[Description("")]
		[Localizable(false), Browsable(true)]
		public Code128CharSets Code128CharSet
		{
			get
			{
				return _BarcodeService.Options.CharSet;
			}
			set
			{
				if (_BarcodeService.Options.CharSet != value)
				{
					_BarcodeService.Options.CharSet = value;
					OnCode128CharSetChanged();
				}
			}
		}
		/// <summary>
		/// Raises no event. The value is written to the renderer and to the base style, so the img
		/// tag can also get a background color from base.AddAttributesToRender, while the address
		/// gets it as barBackColor.
		/// </summary>
		[Category("Barcode")]
		[Description("")]
		[Localizable(false), Browsable(true)]
		public override Color BackColor
		{
			get
			{
				return _BarcodeService.Options.BackColor;
			}
			set
			{
				if (_BarcodeService.Options.BackColor != value)
				{
					_BarcodeService.Options.BackColor = value;
					base.BackColor = value;
				}
			}
		}
		/// <summary>
		/// The foreground color is the bar color. It is stored as Options.BarColor, sent as
		/// barForeColor, and mirrored into the base style.
		/// </summary>
		[Category("Barcode")]
		[Description("")]
		[Localizable(false), Browsable(true)]
		public override Color ForeColor
		{
			get
			{
				return _BarcodeService.Options.BarColor;
			}
			set
			{
				if (_BarcodeService.Options.BarColor != value)
				{
					_BarcodeService.Options.BarColor = value;
					base.ForeColor = value;
				}
			}
		}
		/// <summary>
		/// Sent separately from the bar color, as the textForeColor parameter.
		/// </summary>
		[Category("Barcode")]
		[Description("")]
		[Localizable(false), Browsable(true)]
		public Color TextColor
		{
			get
			{
				return _BarcodeService.Options.TextColor;
			}
			set
			{
				if (_BarcodeService.Options.TextColor != value)
				{
					_BarcodeService.Options.TextColor = value;
					OnTextColorChanged();
				}
			}
		}

		/// <summary>
		/// Whatever font is set here is split at render time into family, size, unit and style
		/// fields in the address.
		/// </summary>
		[Category("Barcode")]
		[Description("")]
		[Localizable(false), Browsable(true)]
		public Font TextFont
		{
			get
			{
				return _BarcodeService.Options.Font;
			}
			set
			{
				if (_BarcodeService.Options.Font != value)
				{
					_BarcodeService.Options.Font = value;
					OnFontChanged();
				}
			}
		}
		[Category("Barcode")]
		[Description("")]
		[Localizable(false), Browsable(true)]
		public bool Transparent
		{
			get
			{
				return _BarcodeService.Options.Transparent;
			}
			set
			{
				if (_BarcodeService.Options.Transparent != value)
				{
					_BarcodeService.Options.Transparent = value;
					OnTransparentChanged();
				}
			}
		}
		/// <summary>
		/// Sent in the address under the name textPosition.
		/// </summary>
		[Category("Barcode")]
		[Description("")]
		[Localizable(false), Browsable(true)]
		public TextAlignment TextAlign
		{
			get
			{
				return _BarcodeService.Options.TextAlignment;
			}
			set
			{
				if (_BarcodeService.Options.TextAlignment != value)
				{
					_BarcodeService.Options.TextAlignment = value;
					OnTextAlignChanged();
				}
			}
		}
		[Category("Barcode")]
		[Description("")]
		[Localizable(false), Browsable(true)]
		public bool ShowCheck
		{
			get
			{
				return _BarcodeService.Options.ShowCheckSum;
			}
			set
			{
				if (_BarcodeService.Options.ShowCheckSum != value)
				{
					_BarcodeService.Options.ShowCheckSum = value;
					OnShowCheckChanged();
				}
			}
		}
		/// <summary>
		/// Stored as ExtendGuardBars and sent as extendGuardBars.
		/// </summary>
		[Category("Barcode")]
		[Description("")]
		[Localizable(false), Browsable(true)]
		public bool ShowGuard
		{
			get
			{
				return _BarcodeService.Options.ExtendGuardBars;
			}
			set
			{
				if (_BarcodeService.Options.ExtendGuardBars != value)
				{
					_BarcodeService.Options.ExtendGuardBars = value;
					OnShowGuardChanged();
				}
			}
		}
		[Category("Barcode")]
		[Description("")]
		[Localizable(false), Browsable(true)]
		public bool ShowStSt
		{
			get
			{
				return _BarcodeService.Options.ShowStartStop;
			}
			set
			{
				if (_BarcodeService.Options.ShowStartStop != value)
				{
					_BarcodeService.Options.ShowStartStop = value;
					OnShowStStChanged();
				}
			}
		}
		/// <summary>
		/// Stored as ShowCaption and sent as showText.
		/// </summary>
		[Category("Barcode")]
		[Description("")]
		[Localizable(false), Browsable(true)]
		public bool ShowText
		{
			get
			{
				return _BarcodeService.Options.ShowCaption;
			}
			set
			{
				if (_BarcodeService.Options.ShowCaption != value)
				{
					_BarcodeService.Options.ShowCaption = value;
					OnShowTextChanged();
				}
			}
		}
		/// <summary>
		/// Stored as ShowTopText and sent in the address as mirrorText.
		/// </summary>
		[Category("Barcode")]
		[Description("")]
		[Localizable(false), Browsable(true)]
		public bool TextBottomTop
		{
			get
			{
				return _BarcodeService.Options.ShowTopText;
			}
			set
			{
				if (_BarcodeService.Options.ShowTopText != value)
				{
					_BarcodeService.Options.ShowTopText = value;
					OnTextBottomTopChanged();
				}
			}
		}
		[Category("Barcode")]
		[Description("")]
		[Localizable(false), Browsable(true)]
		public bool TxtFullIndents
		{
			get
			{
				return _BarcodeService.Options.TxtFullIndents;
			}
			set
			{
				if (_BarcodeService.Options.TxtFullIndents != value)
				{
					_BarcodeService.Options.TxtFullIndents = value;
					OnTxtFullIndentsChanged();
				}
			}
		}
		/// <summary>
		/// Stored as ShowBarcodeMargin and sent as barcodeMargin.
		/// </summary>
		[Category("Barcode")]
		[Description("")]
		[Localizable(false), Browsable(true)]
		public bool ShowQuietZone
		{
			get
			{
				return _BarcodeService.Options.ShowBarcodeMargin;
			}
			set
			{
				if (_BarcodeService.Options.ShowBarcodeMargin != value)
				{
					_BarcodeService.Options.ShowBarcodeMargin = value;
					OnShowQuietZoneChanged();
				}
			}
		}
		[Category("Barcode")]
		[Description("")]
		[Localizable(false), Browsable(true)]
		public bool NonPrintingToTxt
		{
			get
			{
				return _BarcodeService.Options.NonPrintingToTxt;
			}
			set
			{
				if (_BarcodeService.Options.NonPrintingToTxt != value)
				{
					_BarcodeService.Options.NonPrintingToTxt = value;
					OnNonPrintingToTxtChanged();
				}
			}
		}
        /// <summary>
        /// The value is stored and sent as is; this setter applies no range check.
        /// </summary>
        [Category("Barcode")]
		[Description("")]
		[Localizable(false), Browsable(true)]
		public int JPEGQuality
		{
			get
			{
				return _BarcodeService.Options.JPEGQuality;
			}
			set
			{
				if (_BarcodeService.Options.JPEGQuality != value)
				{
					_BarcodeService.Options.JPEGQuality = value;
					OnJPEGQualityChanged();
				}
			}
		}
		/// <summary>
		/// Read-only. The result comes from the renderer options, is not sent in the address and
		/// raises no event.
		/// </summary>
		[Category("Barcode")]
		[Description("")]
		[Localizable(false), Browsable(true)]
		public bool IsBarTextOk
		{
			get
			{
				return _BarcodeService.Options.IsBarTextOk;
			}
		}
		
		/// <summary>
		/// Read-only and not part of the address.
		/// </summary>
		[Category("Barcode")]
		[Description("")]
		[Localizable(false), Browsable(true)]
		public int MinBarcodeWidth
		{
			get
			{
				return _BarcodeService.Options.MinBarcodeWidth;
			}
		}
		/// <summary>
		/// Stored as Options.BarWidth and sent as the barWidth parameter.
		/// </summary>
		[Category("Barcode")]
		[Description("")]
		[Localizable(false), Browsable(true)]
		public int BarWidthReduction
		{
			get
			{
				return _BarcodeService.Options.BarWidth;
			}
			set
			{
				if (_BarcodeService.Options.BarWidth != value)
				{
					_BarcodeService.Options.BarWidth = value;
					OnBarWidthReductionChanged();
				}
			}
		}
		/// <summary>
		/// Sent as the shrink parameter after being scaled to an integer percentage, for example
		/// 2.5 becomes 250.
		/// </summary>
		[Category("Barcode")]
		[Description("")]
		[Localizable(false), Browsable(true)]
		public double Wide2NarrowRatio
		{
			get
			{
				return _BarcodeService.Options.BarWidthRatio;
			}
			set
			{
				if (_BarcodeService.Options.BarWidthRatio != value)
				{
					_BarcodeService.Options.BarWidthRatio = value;
					OnWide2NarrowRatioChanged();
				}
			}
		}
		/// <summary>
		/// The image format is sent as text in the image address; its default, gif, is set when the
		/// control is created.
		/// </summary>
		[Category("Barcode")]
		[Description("")]
		[Localizable(false), Browsable(true)]
		public string ImgFormat
		{
			get
			{
				return _ImgFormat;
			}
			// Unlike the barcode settings, this setter does not compare the old and new value and
			// raises no event.
			set
			{
				_ImgFormat = value;
			}
		}
		/// <summary>
		/// Kept in ViewState, so it survives postbacks. When it was never set, the getter returns
		/// an empty string, which is how AddAttributesToRender decides to leave out alt.
		/// </summary>
		[Category("Appearance")]
		[Description("")]
		[Localizable(false), Browsable(true)]
		public virtual string AlternateText
		{
			get
			{
				object text = this.ViewState["AlternateText"];
				if (text != null)
				{
					return (string)text;
				}
				return string.Empty;
			}
			set
			{
				this.ViewState["AlternateText"] = value;
			}
		}

		/// <summary>
		/// Passes straight through to the renderer, which picks the file output and reports the
		/// outcome as an ErrorCodes value.
		/// </summary>
		public ErrorCodes SaveToImageFile(
			double cx, double cy,
			string sFileName, 
			int lRes, 
			Dimensions dm)
		{
			return _BarcodeService.SaveToImageFile(cx, cy, sFileName, lRes, dm);
        }

#region DRAW BITMAP
		/// <summary>
		/// Draws onto a raw device context handle; the overload below takes a Graphics object. Both
		/// give the renderer the rectangle and its Dimensions unit unchanged.
		/// </summary>
		public ErrorCodes DrawBarcodeToSize(
			double x, 
			double y, 
			double cx, 
			double cy,  
			Dimensions dm,
			System.IntPtr hDC 
			)
		{
			return _BarcodeService.DrawBitmap(x, y, cx, cy, dm, hDC);
		}

		public ErrorCodes DrawBarcodeToSize(
			double x, 
			double y, 
			double cx, 
			double cy,  
			Dimensions dm,
			System.Drawing.Graphics gr 
			)
		{
			return _BarcodeService.DrawBitmap(x, y, cx, cy, dm, gr);
		}
#endregion
		/// <summary>
		/// The renderer fills width through the out parameter, and its ErrorCodes result says
		/// whether that value can be used.
		/// </summary>
		public ErrorCodes GetBarcodeWidth(
			double lModule,		  //[in] Module Size
			int xRes, 
			int yRes, 
			Dimensions dmIn,	  //[in] Input Dimensions
			Dimensions dmOut,	  //[in] Output Dimensions
			out double width	  //[out] Width of Barcode
			)
		{
			return _BarcodeService.GetBarcodeWidth(lModule, xRes, yRes, dmIn, dmOut, out width);	
		}
#region STREAMING	
		/// <summary>
		/// The renderer writes the encoded image into the caller's stream at the given pixel size.
		/// Position and disposal of the stream stay with the caller.
		/// </summary>
		public ErrorCodes WriteToBinaryStream(
			Stream stream		  //[out] Image Binary Stream
			,int width			  //In pixels
			,int height			  //In pixels
			,System.Drawing.Imaging.ImageFormat fmt 
			)
		{
			return _BarcodeService.WriteToBinaryStream(stream, width, height, fmt);
		}

#endregion

        /// <summary>
        /// Outside a designer the control has no Site, so the null check makes this false at run
        /// time.
        /// </summary>
        private bool IsDesignMode
		{
			get
			{
				if(this.Site == null)
				{
					return false;
				}
				return this.Site.DesignMode;
			}
		}

		/// <summary>
		/// The {0:X} format gives uppercase hex without padding, so short results are padded: 10
		/// gives "A" then "0A", and 255 gives "FF". Three channels therefore always form six
		/// characters, RRGGBB; alpha is not sent.
		/// </summary>
		private string Hex(byte val)
		{
			string s = string.Format("{0:X}", val);
			if(s.Length==1) 
				s = "0"+s;
			return s;
		}

		#region ABOUT
		/// <summary>
		/// Returns the name, version and culture of the assembly that holds this control.
		/// </summary>
		public string About()
		{
			return System.Reflection.Assembly.GetExecutingAssembly().FullName;
		}
		#endregion

		/// <summary>
		/// The base call runs first so the id and style attributes are added before src and alt.
		/// </summary>
		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{
			base.AddAttributesToRender(writer);
			
			#region HTML feeding
			// This is a relative address, so the browser resolves the handler against the page's
			// own path.
			string requestString = "BarcodeGeneratorHandler.ashx?";
			
			StringBuilder fontString = new StringBuilder(100);
			fontString.Append("&fntFamily=");
			// The family name is URL-encoded because it can contain spaces, for example "Times New
			// Roman" becomes "Times+New+Roman".
			fontString.Append(HttpUtility.UrlEncode(TextFont.Name));
			fontString.Append("&fntSize=");
			// The cast truncates fractional sizes, so 10.5 is sent as 10.
			fontString.Append((int)TextFont.Size);
			fontString.Append("&fntUnit=");
			// The GraphicsUnit name is lowercased, so Point is sent as "point".
			fontString.Append(TextFont.Unit.ToString().ToLower());
			
			fontString.Append("&fntBold=");		
			fontString.Append(TextFont.Bold ? "1" : "0");

            fontString.Append("&fntItalic=");
			fontString.Append(TextFont.Italic ? "1" : "0") ;
			
			fontString.Append("&fntStrike=");			
			fontString.Append(TextFont.Strikeout ? "1" : "0");

			fontString.Append("&fntUnderline=");			
			fontString.Append(TextFont.Underline ? "1" : "0");

			// Slots {6}{7}{8}, {9}{10}{11} and {12}{13}{14} run together into one six-digit hex
			// color each. Slot {27} is the font builder, which begins with "&fntFamily=", so the
			// font fields follow shrink as their own parameters. Slot positions must match the
			// argument order below.
			string strFormat = "value={0}&type={1}&orientation={2}&barAlignment={3}&calcCheck={4}&code128CharSet={5}"
				+ "&barBackColor={6}{7}{8}&barForeColor={9}{10}{11}&textForeColor={12}{13}{14}&textPosition={15}"
				+ "&showCheckSum={16}&extendGuardBars={17}&showStartStop={18}&showText={19}&mirrorText={20}"
				+ "&txtFullIndents={21}&barcodeMargin={22}&nonPrintingToTxt={23}&jpegQuality={24}&barWidth={25}"
				+ "&shrink={26}{27}&output={28}&pictureWidth={29}&pictureHeight={30}";
			// Only the barcode data and the font family are URL-encoded. The other values are
			// integers, 0 or 1 flags, hex digits and the format string, all inserted as they are.
			requestString += string.Format(strFormat,
				HttpUtility.UrlEncode(_BarcodeService.Options.Data),
				(int)_BarcodeService.BarType, 
				(int)_BarcodeService.Options.Orientation ,
				(int)_BarcodeService.Options.BarAlignment,
				((_BarcodeService.Options.AddChecksum) ? 1 : 0),
				(int)_BarcodeService.Options.CharSet,
				
				Hex(_BarcodeService.Options.BackColor.R), 
				Hex(_BarcodeService.Options.BackColor.G),  
				Hex(_BarcodeService.Options.BackColor.B),
				Hex(_BarcodeService.Options.BarColor.R), 
				Hex(_BarcodeService.Options.BarColor.G), 
				Hex(_BarcodeService.Options.BarColor.B),
				Hex(_BarcodeService.Options.TextColor.R), 
				Hex(_BarcodeService.Options.TextColor.G), 
				Hex(_BarcodeService.Options.TextColor.B),
				
				(int)_BarcodeService.Options.TextAlignment,
				((_BarcodeService.Options.ShowCheckSum) ? 1 : 0),
				((_BarcodeService.Options.ExtendGuardBars) ? 1 : 0),
				((_BarcodeService.Options.ShowStartStop) ? 1 : 0),
				((_BarcodeService.Options.ShowCaption) ? 1 : 0),
				((_BarcodeService.Options.ShowTopText) ? 1 : 0),
				((_BarcodeService.Options.TxtFullIndents) ? 1 : 0),
				((_BarcodeService.Options.ShowBarcodeMargin) ? 1 : 0),
				((_BarcodeService.Options.NonPrintingToTxt) ? 1 : 0),
				_BarcodeService.Options.JPEGQuality,
				_BarcodeService.Options.BarWidth,
				System.Convert.ToString((int)System.Math.Round(_BarcodeService.Options.BarWidthRatio*100)),
				fontString,
				this._ImgFormat ,
				this.Width.Value,
				this.Height.Value);

			// The assembled handler address becomes the image source, so the browser fetches the
			// barcode picture in a separate request.
			writer.AddAttribute(HtmlTextWriterAttribute.Src, requestString);

			string altText = this.AlternateText;
			// With no alternate text set, the alt attribute is left out entirely instead of being
			// written empty.
			if(altText.Length>0)
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Alt, altText);
			}
			#endregion
		}

		/// <summary>
		/// Left empty so nothing is written between the tags; the img element carries everything in
		/// its attributes.
		/// </summary>
		protected override void RenderContents(HtmlTextWriter writer)
		{
		}
	}
}
