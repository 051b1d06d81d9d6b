/*
 * Custom-drawn slider with a minus button at the left, a plus button at the right and a 20x20
 * thumb travelling between them. Calculate lays out the buttons and the thumb's travel limits from
 * the client size and image sizes, then re-derives the value from the thumb's x; it runs at
 * construction and on every resize. Mouse handlers keep hover flags for highlighting and tooltips,
 * drag the thumb while a press that began on it is held, and step Value on button clicks. The
 * Value setter range-checks, moves the thumb and raises ValueChanged; dragging raises it when the
 * stepped value changes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace peltevo.SportPro3.Windows
{
	public class ZoomTrackBar : UserControl
	{
		private int m_maximum;
		private int m_minimum;
		private Rectangle m_minusRect;
		private string m_minusToolTip;
		private bool m_onMinus;
		private bool m_onPlus;
		private bool m_onSlider;
		private Rectangle m_plusRect;
		private string m_plusToolTip;
		/// <summary>
		/// Used as a horizontal span, not as padding: Left and Right are the x limits of the
		/// thumb's left edge, Top is 0 and Bottom is the thumb height, forming the band where a
		/// click moves the thumb.
		/// </summary>
		private Padding m_sliderBorders;
		/// <summary>
		/// Set while a press that began on the thumb is held; MouseUp and MouseLeave clear it.
		/// </summary>
		private bool m_sliderMouseDown;
		private int m_sliderMousePosition;
		private Rectangle m_sliderRect;
		private bool m_transparent;
		private int m_value;
		/// <summary>
		/// The _hl images are drawn in place of the plain ones while the pointer is over that part.
		/// </summary>
		private Image ms_minus;
		private Image ms_minus_hl;
		private Image ms_plus;
		private Image ms_plus_hl;
		private Image ms_thumb;
		private Image ms_thumb_hl;
		private Size sizeThumb;
		private ToolTip m_tooltip = new global::System.Windows.Forms.ToolTip();
		public event global::System.EventHandler MinusButonClick;
		public event global::System.EventHandler PlusButonClick;
		public event global::System.EventHandler ValueChanged;
		/// <summary>
		/// The thumb size is fixed at 20x20. Calculate runs last, so the image fields must be set
		/// before it.
		/// </summary>
		public ZoomTrackBar()
		{
			this.ms_minus = Properties.Resources.minus;
			this.ms_minus_hl = Properties.Resources.minus;
			this.ms_plus = Properties.Resources.plus;
			this.ms_plus_hl = Properties.Resources.plus;
			this.ms_thumb = Properties.Resources.thumb;
			this.ms_thumb_hl = Properties.Resources.thumb;
			this.sizeThumb = new Size(20, 20);
			// ClientRectangle still has the control's default size here, because
			// InitializeComponent has not yet applied 339x150; the thumb starts centred on that
			// width and keeps that x afterwards.
			int x = (base.ClientRectangle.Width - this.sizeThumb.Width) / 2;
			this.m_sliderRect = new Rectangle(x, 2, this.sizeThumb.Width, this.sizeThumb.Height);
			// Set before InitializeComponent, whose resize runs OnSizeChanged and so Calculate;
			// Calculate divides by Maximum - Minimum, which would still be 0.
			this.m_maximum = 10;
			this.InitializeComponent();
			base.MouseMove += new MouseEventHandler(this.ZoomTrackBar_MouseMove);
			base.MouseLeave += new EventHandler(this.ZoomTrackBar_MouseLeave);
			base.MouseDown += new MouseEventHandler(this.ZoomTrackBar_MouseDown);
			base.MouseUp += new MouseEventHandler(this.ZoomTrackBar_MouseUp);
			base.MouseClick += new MouseEventHandler(this.ZoomTrackBar_MouseClick);
			this.Calculate();
		}
		private void Calculate()
		{
			// Centres the buttons vertically; for a 150 px client and a 16 px image, y = (150 -
			// 16) / 2 = 67.
			int y = (this.ClientRectangle.Height - this.ms_minus.Height) / 2;
			this.m_minusRect = new Rectangle(2, y, this.ms_minus.Width, this.ms_minus.Height);
			this.m_plusRect = new Rectangle(this.ClientRectangle.Width - this.m_plusRect.Width - 2, y, this.ms_plus.Width, this.ms_plus.Height);
			// The thumb's left edge may travel from 3 px inside the minus button's right edge to 9
			// px before the plus button's left edge.
			this.m_sliderBorders = new Padding(this.m_minusRect.Right - 3, 0, this.m_plusRect.Left - 7 - 2, this.ms_thumb.Height);
			// Integer pixels per step. For example, borders 15..310 with range 0..10 give 295 / 10
			// = 29, and a thumb at x 160 maps to (160 - 15) / 29 + 0 = 5. A span narrower than the
			// range gives 0 here, and the next division throws.
			int num = (this.m_sliderBorders.Right - this.m_sliderBorders.Left) / (this.m_maximum - this.m_minimum);
			this.m_value = (this.m_sliderRect.X - this.m_sliderBorders.Left) / num + this.m_minimum;
		}
		private void ClearHighLights()
		{
			bool flag = false;
			if (this.m_onPlus || this.m_onMinus || this.m_onSlider)
			{
				flag = true;
			}
			this.m_onMinus = false;
			this.m_onPlus = false;
			this.m_onSlider = false;
			this.m_tooltip.SetToolTip(this, string.Empty);
			if (flag)
			{
				base.Invalidate();
			}
		}
		private void InitializeComponent()
		{
			base.SuspendLayout();
			this.Name = "ZoomTrackBar";
			base.Size = new Size(339, 150);
			base.ResumeLayout(false);
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics graphics = e.Graphics;
			// Any exception while drawing the three images is swallowed, so base.OnPaint still
			// runs.
			try
			{
				graphics.DrawImageUnscaled(this.m_onMinus ? this.ms_minus_hl : this.ms_minus, this.m_minusRect);
				graphics.DrawImageUnscaled(this.m_onPlus ? this.ms_plus_hl : this.ms_plus, this.m_plusRect);
				graphics.DrawImageUnscaled(this.m_onSlider ? this.ms_thumb_hl : this.ms_thumb, this.m_sliderRect);
			}
			catch
			{
			}
			base.OnPaint(e);
		}
		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
			Rectangle clientRectangle = this.ClientRectangle;
			if (clientRectangle.Width != 0 && clientRectangle.Height != 0)
			{
				Graphics graphics = pevent.Graphics;
				graphics.InterpolationMode = global::System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
				if (!this.m_transparent)
				{
					Color color = Color.FromArgb(197, 220, 248);
					Color color2 = Color.FromArgb(169, 202, 247);
					// A 7 px top band gets one vertical gradient, and the rest below it gets a
					// darker one.
					Rectangle rect = new Rectangle(0, 0, clientRectangle.Width, 7);
					using (Brush brush = new global::System.Drawing.Drawing2D.LinearGradientBrush(rect, color, color2, global::System.Drawing.Drawing2D.LinearGradientMode.Vertical))
					{
						graphics.FillRectangle(brush, rect);
					}
					color = Color.FromArgb(144, 182, 234);
					color2 = Color.FromArgb(116, 149, 194);
					rect = new Rectangle(0, rect.Bottom, clientRectangle.Width, clientRectangle.Height - rect.Height);
					using (Brush brush2 = new global::System.Drawing.Drawing2D.LinearGradientBrush(rect, color, color2, global::System.Drawing.Drawing2D.LinearGradientMode.Vertical))
					{
						graphics.FillRectangle(brush2, rect);
					}
					// Two 1 px lines, dark then light, one row apart at mid-height, draw the
					// groove from the minus button's right edge to the same margin from the right.
					int num = (clientRectangle.Height - 2) / 2;
					Color color3 = Color.FromArgb(116, 150, 194);
					Point point = new Point(this.m_minusRect.Right, num);
					Point point2 = new Point(clientRectangle.Width - (this.m_minusRect.Width + 2), num);
					using (Pen pen = new Pen(color3))
					{
						graphics.DrawLine(pen, point, point2);
					}
					num++;
					color3 = Color.FromArgb(222, 226, 236);
					point = new Point(this.m_minusRect.Right, num);
					point2 = new Point(clientRectangle.Width - (this.m_minusRect.Width + 2), num);
					using (Pen pen2 = new Pen(color3))
					{
						graphics.DrawLine(pen2, point, point2);
					}
					num = 6;
					int num2 = (clientRectangle.Width - 2) / 2;
					color3 = Color.FromArgb(116, 150, 194);
					point = new Point(num2, num);
					point2 = new Point(num2, num + 7);
					using (Pen pen3 = new Pen(color3))
					{
						graphics.DrawLine(pen3, point, point2);
					}
					num++;
					num2++;
					color3 = Color.FromArgb(222, 226, 236);
					point = new Point(num2, num);
					point2 = new Point(num2, num + 7);
					using (Pen pen4 = new Pen(color3))
					{
						graphics.DrawLine(pen4, point, point2);
					}
					// Returning here skips base.OnPaintBackground, so the base background is
					// painted only when Transparent is set.
					return;
				}
				base.OnPaintBackground(pevent);
			}
		}
		protected override void OnSizeChanged(EventArgs e)
		{
			// The layout is rebuilt before the base raises SizeChanged. The thumb keeps its pixel
			// x, so m_value is re-derived from it and can change without ValueChanged.
			this.Calculate();
			base.OnSizeChanged(e);
		}
		private void ZoomTrackBar_MouseClick(object sender, MouseEventArgs e)
		{
			Rectangle rect = new Rectangle(this.m_sliderBorders.Left, this.m_sliderBorders.Top, this.m_sliderBorders.Right - this.m_sliderBorders.Left, this.m_sliderBorders.Bottom - this.m_sliderBorders.Top);
			if (this.m_minusRect.Contains(e.Location))
			{
				// Minus steps toward Minimum, which is downward for a normal range and upward when
				// Minimum >= Maximum. At a limit the setter rejects the value, but MinusButonClick
				// is still raised.
				this.Value = ((this.m_minimum < this.m_maximum) ? (this.m_value - 1) : (this.m_value + 1));
				if (this.MinusButonClick != null)
				{
					this.MinusButonClick(this, global::System.EventArgs.Empty);
					return;
				}
			}
			else
			{
				if (this.m_plusRect.Contains(e.Location))
				{
					this.Value = ((this.m_minimum >= this.m_maximum) ? (this.m_value - 1) : (this.m_value + 1));
					if (this.PlusButonClick != null)
					{
						this.PlusButonClick(this, global::System.EventArgs.Empty);
						return;
					}
				}
				else
				{
					// A click in the travel band jumps the thumb there by replaying a drag: the
					// flag is set just for one synthetic move and cleared again.
					if (rect.Contains(e.Location))
					{
						this.m_sliderMouseDown = true;
						this.ZoomTrackBar_MouseMove(this, new MouseEventArgs(MouseButtons.Left, 1, e.X, e.Y, 0));
						this.m_sliderMouseDown = false;
					}
				}
			}
		}
		private void ZoomTrackBar_MouseDown(object sender, MouseEventArgs e)
		{
			// Dragging starts only when the press lands on the thumb itself.
			if (this.m_sliderRect.Contains(e.Location))
			{
				this.m_sliderMouseDown = true;
				this.m_sliderMousePosition = e.Location.X;
			}
		}
		private void ZoomTrackBar_MouseLeave(object sender, EventArgs e)
		{
			this.ClearHighLights();
			this.m_sliderMouseDown = false;
		}
		private void ZoomTrackBar_MouseMove(object sender, MouseEventArgs e)
		{
			// When not dragging, this hit-tests minus, then plus, then the thumb. Flags, tooltip
			// and repaint change only on entering a part or on leaving all of them, so moves
			// within one part do nothing.
			if (!this.m_sliderMouseDown)
			{
				if (this.m_minusRect.Contains(e.Location))
				{
					if (!this.m_onMinus)
					{
						this.m_onMinus = true;
						this.m_onPlus = false;
						this.m_onSlider = false;
						this.m_tooltip.SetToolTip(this, this.m_minusToolTip);
						base.Invalidate();
						return;
					}
				}
				else
				{
					if (this.m_plusRect.Contains(e.Location))
					{
						if (!this.m_onPlus)
						{
							this.m_onMinus = false;
							this.m_onPlus = true;
							this.m_onSlider = false;
							this.m_tooltip.SetToolTip(this, this.m_plusToolTip);
							base.Invalidate();
							return;
						}
					}
					else
					{
						if (this.m_sliderRect.Contains(e.Location))
						{
							if (!this.m_onSlider)
							{
								this.m_onMinus = false;
								this.m_onPlus = false;
								this.m_onSlider = true;
								this.m_tooltip.SetToolTip(this, string.Empty);
								base.Invalidate();
								return;
							}
						}
						else
						{
							if (this.m_onSlider || this.m_onMinus || this.m_onPlus)
							{
								this.m_onMinus = false;
								this.m_onPlus = false;
								this.m_onSlider = false;
								this.m_tooltip.SetToolTip(this, string.Empty);
								base.Invalidate();
								return;
							}
						}
					}
				}
			}
			else
			{
				this.m_onMinus = false;
				this.m_onPlus = false;
				this.m_tooltip.SetToolTip(this, string.Empty);
				// The thumb's left edge sits 5 px left of the pointer and moves only while
				// strictly inside the travel borders, so a fast move past an end leaves it short
				// of the border.
				int num = e.X - 5;
				if (this.m_sliderRect.X != num && this.m_sliderBorders.Left < num && this.m_sliderBorders.Right > num)
				{
					this.m_sliderRect.X = e.X - 5;
					this.m_sliderMousePosition = this.m_sliderRect.X;
					base.Invalidate();
					int num2 = (this.m_sliderBorders.Right - this.m_sliderBorders.Left) / (this.m_maximum - this.m_minimum);
					int value = this.m_value;
					// This uses the same integer mapping as Calculate; ValueChanged fires only
					// when the stepped value differs, not on every pixel moved.
					this.m_value = (this.m_sliderRect.X - this.m_sliderBorders.Left) / num2 + this.m_minimum;
					if (value != this.m_value && this.ValueChanged != null)
					{
						this.ValueChanged(this, global::System.EventArgs.Empty);
						return;
					}
				}
			}
		}
		private void ZoomTrackBar_MouseUp(object sender, MouseEventArgs e)
		{
			this.m_sliderMouseDown = false;
		}
		/// <summary>
		/// Minimum and Maximum must differ, because Calculate, dragging and the Value setter divide
		/// by their difference. Setting either only stores it, and thumb and value are not
		/// recomputed until the next resize or Value assignment.
		/// </summary>
		public int Maximum
		{
			get
			{
				return this.m_maximum;
			}
			set
			{
				this.m_maximum = value;
			}
		}
		public int Minimum
		{
			get
			{
				return this.m_minimum;
			}
			set
			{
				this.m_minimum = value;
			}
		}
		[Browsable(true), Localizable(true)]
		public string MinusToolTip
		{
			get
			{
				return this.m_minusToolTip;
			}
			set
			{
				this.m_minusToolTip = value;
			}
		}
		[Localizable(true), Browsable(true)]
		public string PlusToolTip
		{
			get
			{
				return this.m_plusToolTip;
			}
			set
			{
				this.m_plusToolTip = value;
			}
		}
		[Browsable(true)]
		public bool Transparent
		{
			get
			{
				return this.m_transparent;
			}
			set
			{
				this.m_transparent = value;
			}
		}
		public int Value
		{
			get
			{
				return this.m_value;
			}
			set
			{
				// Values outside the range, or equal to the current one, are ignored without an
				// event; when Minimum >= Maximum the range is read in reverse, from Maximum up to
				// Minimum.
				if (this.m_minimum < this.m_maximum)
				{
					if (value < this.m_minimum || value > this.m_maximum || value == this.m_value)
					{
						return;
					}
				}
				else
				{
					if (value > this.m_minimum || value < this.m_maximum || value == this.m_value)
					{
						return;
					}
				}
				this.m_value = value;
				// With borders 15..310, range 0..10 and step 29, Value 3 puts the thumb at 3 * 29
				// + 15 = 102. Value 10 gives 305 and is snapped to 310, so the maximum lands on
				// the right border.
				int num = (this.m_sliderBorders.Right - this.m_sliderBorders.Left) / (this.m_maximum - this.m_minimum);
				this.m_sliderRect.X = (this.m_value - this.m_minimum) * num;
				this.m_sliderRect.X += this.m_sliderBorders.Left;
				if (this.m_sliderRect.X < this.m_sliderBorders.Left)
				{
					this.m_sliderRect.X = this.m_sliderBorders.Left;
				}
				else
				{
					if (this.m_sliderRect.X > this.m_sliderBorders.Right)
					{
						this.m_sliderRect.X = this.m_sliderBorders.Right;
					}
					else
					{
						if (this.m_value == this.m_maximum)
						{
							this.m_sliderRect.X = this.m_sliderBorders.Right;
						}
						else
						{
							if (this.m_value == this.m_minimum)
							{
								this.m_sliderRect.X = this.m_sliderBorders.Left;
							}
						}
					}
				}
				base.Invalidate();
				if (this.ValueChanged != null)
				{
					this.ValueChanged(this, global::System.EventArgs.Empty);
				}
			}
		}
	}
}
