using System.ComponentModel;
using System.Windows.Forms;

using peltevo.SportPro3.Data;
using peltevo.SportPro3.SysDrawing;

namespace peltevo.SportPro3.Windows
{
	/// <summary>
	/// Summary description for FieldControl.
	/// </summary>
	public class FieldControl : System.Windows.Forms.Control
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion

		/// <summary>
		/// Base for controls that draw the playing field. Painting is buffered and the erase
		/// message is ignored, so derived classes should draw in OnPaint and OnPaintBackground.
		/// Drawing elsewhere with CreateGraphics bypasses the buffer.
		/// </summary>
		public FieldControl()
		{
			InitializeComponent();

			// User painted - this will disregard most of the WM_PAINT processing in the framework
			// Selectable - the control will be selectable; IsInputKey claims the arrow keys, so
			//		they reach the KeyDown handlers instead of moving the focus on
			// AllPaintingInWmPaint - the framework will call OnPaintBackground and OnPaint, 
			//		WM_ERASEBKGND will be ignored
			// DoubleBuffer - painting will go to a buffer and then be drawn to screen
			SetStyle(	ControlStyles.UserPaint | ControlStyles.Selectable 
				| ControlStyles.AllPaintingInWmPaint  | ControlStyles.DoubleBuffer, true);

			// Tell the base class to update
			UpdateStyles();
		}

		protected override bool IsInputKey(Keys keyData)
		{
			return ColorSlider.IsArrowKey(keyData) || base.IsInputKey(keyData);
		}
	}
}
