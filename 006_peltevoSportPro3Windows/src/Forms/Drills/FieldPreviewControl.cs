/*
 * Shows a rendered preview of a drill field on a printed page and lets the user pick part of the
 * field with a mouse-driven selection box. ScaleMode chooses between two paths. At -1 the whole
 * field is laid into the control, dimmed outside the selection and given grab handles. At any
 * other value the stored selection fractions and the page settings are handed to PrintDrill to lay
 * out the page. Callers set Data, FieldInfo, PrintDrill and the page properties, then call
 * UpdateDisplay, which prepares the data, renders imgField and repaints. The mouse handlers edit
 * the selection in client pixels and keep FieldSelectionPercentage in step, relative to
 * PrintDrill's FieldPos and FieldDisplayScaled from the latest render.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

using peltevo.SportPro3.Data;
using peltevo.SportPro3.SysDrawing;

namespace peltevo.SportPro3.Windows.Forms.Drills
{
    public class FieldPreviewControl : UserControl
    {
        #region Private Vars

        // Main

        private FieldData oData;
        private FieldInfo oFieldInfo;

        /// <summary>
        /// Last image produced by PrintDrill.Render; while null, Paint draws nothing.
        /// </summary>
        private Image imgField;

        private PrintDrill oPrintDrill;

        // Drawing

        private enFieldRotation iFieldRotation;
        /// <summary>
        /// Selection in client pixels, read by Paint and by the grab-handle hit test.
        /// </summary>
        private RectangleF rectSelection;
        /// <summary>
        /// The same selection as fractions of the scaled field display, so 0.5 in width means half
        /// the field; it survives re-layout, unlike the pixel form.
        /// </summary>
        private RectangleF rectSelectedPercentage;
        private Size sizePage;
        private Point pointMarginsLT;
        private Point pointMarginsRB;
        private bool bLandscape;
        private int iVert;
        private int iHoriz;
        private int iScaleMode;

        // Mouse Controls

        private enZoneGrabHandle iSelectedHandle;
        private bool bHandleSelected;
        private bool bMoveSelection;
        /// <summary>
        /// Offset from the selection's top-left corner to the mouse-down point, so a moved box
        /// keeps its place under the pointer instead of jumping.
        /// </summary>
        private Point pointDelta;

        private bool bAllowResize;
        private bool bAllowMove;

        // Components

        private System.ComponentModel.IContainer components = null;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;

        #endregion

        #region Public Properties

        /// <summary>
        /// Browsable(false) hides these objects from the designer's property grid.
        /// </summary>
        [Browsable(false)]
        public FieldData Data
        {
            get { return oData; }
            set { oData = value; }
        }

        [Browsable(false)]
        public FieldInfo FieldInfo
        {
            get { return oFieldInfo; }
            set { oFieldInfo = value; }
        }

        [Browsable(false)]
        public PrintDrill PrintDrill
        {
            get { return oPrintDrill; }
            set { oPrintDrill = value; }
        }

        public enFieldRotation FieldRotation
        {
            get { return iFieldRotation; }
            set { iFieldRotation = value; }
        }

        [Browsable(false)]
        public RectangleF FieldSelection
        {
            get { return rectSelection; }
            set { rectSelection = value; }
        }

        [Browsable(false)]
        public RectangleF FieldSelectionPercentage
        {
            get { return rectSelectedPercentage; }
            set { rectSelectedPercentage = value; }
        }

        public Size PageSize
        {
            get { return sizePage; }
            set { sizePage = value; }
        }

        public Point MarginsLT
        {
            get { return pointMarginsLT; }
            set { pointMarginsLT = value; }
        }

        public Point MarginsRB
        {
            get { return pointMarginsRB; }
            set { pointMarginsRB = value; }
        }

        public bool PageLandscape
        {
            get { return bLandscape; }
            set { bLandscape = value; }
        }

        public int FieldVertPos
        {
            get { return iVert; }
            set { iVert = value; }
        }

        public int FieldHorizPos
        {
            get { return iHoriz; }
            set { iHoriz = value; }
        }

        /// <summary>
        /// -1 selects the interactive full-field selection mode; any other value is passed on to
        /// PrintDrill.SetFieldPagePos.
        /// </summary>
        public int ScaleMode
        {
            get { return iScaleMode; }
            set { iScaleMode = value; }
        }
        
        public bool AllowResize
        {
            get { return bAllowResize; }
            set { bAllowResize = value; }
        }

        public bool AllowMove
        {
            get { return bAllowMove; }
            set { bAllowMove = value; }
        }

        #endregion

        #region Constructor

        public FieldPreviewControl()
        {
            InitializeComponent();

            imgField = null;

            AllowResize = false;
            AllowMove = false;
        }

        #endregion

        private void FieldPreviewControl_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            Graphics g = e.Graphics;

            g.SmoothingMode = SmoothingMode.HighQuality;

            // Do we have something to show?

            if (imgField != null)
            {
                // The page image is drawn at PrintDrill's page position and size, so PrintDrill
                // must still be set whenever imgField is.
                g.DrawImage(imgField,
                            oPrintDrill.PagePos.X, oPrintDrill.PagePos.Y,
                            oPrintDrill.PageSize.Width, oPrintDrill.PageSize.Height);

                if (ScaleMode == -1)
                {
                    // Excluding the selection from the clip makes the translucent black fill
                    // (alpha 100 of 255) dim only the field around the selection, leaving the
                    // selection itself undimmed.
                    g.SetClip(rectSelection, CombineMode.Exclude);

                    Brush brushScreenTint = new SolidBrush(Color.FromArgb(100, Color.Black));

                    g.FillRectangle(brushScreenTint,
                            oPrintDrill.FieldPos.X, oPrintDrill.FieldPos.Y,
                            oPrintDrill.FieldDisplayScaled.Width, oPrintDrill.FieldDisplayScaled.Height);
                    
                    g.ResetClip();

                    Rectangle[] grabHandles = GetZoneGrabHandles(Rectangle.Round(FieldSelection));

                    foreach (Rectangle rect in grabHandles)
                    {
                        ControlPaint.DrawGrabHandle(g, rect, true, true);
                    }

                    brushScreenTint.Dispose();
                }
            }
        }

        #region Update Display

        public void UpdateDisplay()
        {
            UpdateDisplay(true);
        }

        /// <summary>
        /// Does nothing while PrintDrill is null; when bUpdateFieldData is true, Data and FieldInfo
        /// must also be set. Invalidate followed by Update repaints at once instead of waiting for
        /// the message queue.
        /// </summary>
        public void UpdateDisplay(bool bUpdateFieldData)
        {
            if (oPrintDrill != null)
            {
                if (bUpdateFieldData)
                {
                    SetupFieldData();
                }

                UpdateFieldImage();

                Invalidate();
                Update();
            }
        }

        /// <summary>
        /// Resets both objects to scale 1.0 before rotating, since enlarging or shrinking may have
        /// occurred since the last call.
        /// </summary>
        private void SetupFieldData()
        {
            // Enlarge/Shrink could have occured

            oData.Scale(1.0f);
            oFieldInfo.ScaleField(1.0f);

            // Rotate Field

            if (oFieldInfo.Rotation != iFieldRotation)
            {
                oFieldInfo.Rotate();
            }

            if (oData.FieldHeader.Rotation != iFieldRotation)
            {
                // Comes after the FieldInfo rotation, so it receives FieldSize as it stands after
                // that step.
                oData.Rotate(oFieldInfo.FieldSize);
            }

            if (ScaleMode != -1)
            {
                // The fractional selection is set on PrintDrill before SetScaleMode, which reads
                // PrintDrill.FieldDisplay to pick the mode used in UpdateFieldImage.
                oPrintDrill.SetFieldSelection(FieldGeo.RectToFieldRect(FieldSelectionPercentage));

                //  Setup Scale Mode

                SetScaleMode();
            }
        }

        private void UpdateFieldImage()
        {
            if (ScaleMode != -1)
            {
                // Setup Window

                oPrintDrill.WindowSize = FieldGeo.SizeToFieldSize(this.ClientSize);
                // Order matters: window size first, then page size, margins and orientation, then
                // the field's place on the page.
                oPrintDrill.PageSetup(FieldGeo.SizeToFieldSize(PageSize), FieldGeo.PointToFieldPoint(MarginsLT), FieldGeo.PointToFieldPoint(MarginsRB), PageLandscape);
                oPrintDrill.SetFieldPagePos(FieldVertPos, FieldHorizPos, ScaleMode, PageLandscape);
            }
            else
            {
                // Setup Window

                oPrintDrill.PageUpSetFullField(FieldGeo.SizeToFieldSize(this.ClientSize));

                // Update Selection

                if (rectSelectedPercentage.Width == 0 || rectSelectedPercentage.Height == 0)
                {
                    // An empty fraction rectangle, such as the default before any dragging, means
                    // the selection covers the whole displayed field.
                    rectSelection = new RectangleF(oPrintDrill.FieldPos.X, oPrintDrill.FieldPos.Y, oPrintDrill.FieldDisplayScaled.Width, oPrintDrill.FieldDisplayScaled.Height);
                }
                else
                {
                    float left = 0;
                    float top = 0;
                    float width = 0;
                    float height = 0;

                    // Maps fractions back to pixels: with FieldPos (10,20), a 200x100 display and
                    // fractions (0.25, 0.1, 0.5, 0.5), the box becomes left 60, top 30, width 100,
                    // height 50, rounded to whole pixels.
                    left = oPrintDrill.FieldPos.X + (rectSelectedPercentage.Left * oPrintDrill.FieldDisplayScaled.Width);
                    top = oPrintDrill.FieldPos.Y + (rectSelectedPercentage.Top * oPrintDrill.FieldDisplayScaled.Height);
                    width = rectSelectedPercentage.Width * oPrintDrill.FieldDisplayScaled.Width;
                    height = rectSelectedPercentage.Height * oPrintDrill.FieldDisplayScaled.Height;

                    rectSelection = new Rectangle((int)Math.Round(left), (int)Math.Round(top), (int)Math.Round(width), (int)Math.Round(height));
                }
            }

            // Render

            imgField = oPrintDrill.Render();
        }

        #endregion

        #region BackgroundWorker

        /// <summary>
        /// Runs the same steps as UpdateDisplay(bool) off the UI thread; e.Argument must be a boxed
        /// bool, or the cast throws.
        /// </summary>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            bool bUpdate = (bool)e.Argument;

            if (bUpdate)
            {
                SetupFieldData();
            }

            UpdateFieldImage();
        }

        /// <summary>
        /// Repaints only after the work has finished, so Paint sees the new imgField.
        /// </summary>
        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Invalidate();
            Update();
        }

        #endregion

        #region Zone

        /// <summary>
        /// Eight 4x4 handles in the order top-left, top, top-right, left, right, bottom-left,
        /// bottom, bottom-right. IsMouseOverGrabHandle casts the array index straight to
        /// enZoneGrabHandle, so this order is what the index means there. The -2 centres a handle
        /// on an edge midpoint: left 10 and width 100 give x 58 to 62 around 60.
        /// </summary>
        private Rectangle[] GetZoneGrabHandles(Rectangle zoneRect)
        {
            int iSize = 4;

            return new Rectangle[]
                {
                    new Rectangle(zoneRect.Left, zoneRect.Top, iSize, iSize),
                    new Rectangle(zoneRect.Left + (zoneRect.Width / 2) - 2, zoneRect.Top, iSize, iSize),
                    new Rectangle(zoneRect.Right - iSize, zoneRect.Top, iSize, iSize),
                    new Rectangle(zoneRect.Left, zoneRect.Top + (zoneRect.Height / 2) - 2, iSize, iSize),
                    new Rectangle(zoneRect.Right - iSize, zoneRect.Top + (zoneRect.Height / 2) - 2, iSize, iSize),
                    new Rectangle(zoneRect.Left, zoneRect.Bottom - iSize, iSize, iSize),
                    new Rectangle(zoneRect.Left + (zoneRect.Width / 2) - 2, zoneRect.Bottom - iSize, iSize, iSize),
                    new Rectangle(zoneRect.Right - iSize, zoneRect.Bottom - iSize, iSize, iSize)
                };
        }

        #endregion

        #region Mouse Handling

        protected override void OnMouseDown(MouseEventArgs e)
        {
            iSelectedHandle = (enZoneGrabHandle)IsMouseOverGrabHandle(new Point(e.X, e.Y));

            // Resizing takes precedence when a handle is hit and resizing is allowed. Otherwise
            // any press starts a move if moving is allowed, even outside the selection.
            if (iSelectedHandle != enZoneGrabHandle.None && AllowResize)
            {
                bHandleSelected = true;
            }
            else if (AllowMove)
            {
                bMoveSelection = true;
                pointDelta = new Point(e.X - (int)FieldSelection.Left, e.Y - (int)FieldSelection.Top);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            bool bRefresh = false;

            // The scaled field area in client pixels bounds every resize and move, so PrintDrill
            // must be set before mouse input arrives.
            Rectangle clip = new Rectangle(PrintDrill.FieldPos.Xi, PrintDrill.FieldPos.Yi,
                    (int)PrintDrill.FieldDisplayScaled.Width, (int)PrintDrill.FieldDisplayScaled.Height);

            if (bHandleSelected)
            {
                bRefresh = true;

                float left = 0;
                float top = 0;
                float right = 0;
                float bottom = 0;

                left = FieldSelection.Left;
                top = FieldSelection.Top;
                right = FieldSelection.Right;
                bottom = FieldSelection.Bottom;
                
                // Each handle moves only its own edges, and each edge is stopped at the opposite
                // one, so the box can shrink to zero size but never turns inside out. Dragging the
                // bottom-right handle to (5,5) with left 50 and top 40 gives right 50 and bottom
                // 40, a zero-size box.
                switch (iSelectedHandle)
                {
                    case enZoneGrabHandle.TopLeft:
                        left = e.X;
                        top = e.Y;

                        if (left > right) left = right;
                        if (top > bottom) top = bottom;
                        break;
                    case enZoneGrabHandle.Top:
                        top = e.Y;

                        if (top > bottom) top = bottom;
                        break;
                    case enZoneGrabHandle.TopRight:
                        right = e.X;
                        top = e.Y;

                        if (left > right) right = left;
                        if (top > bottom) top = bottom;
                        break;
                    case enZoneGrabHandle.Left:
                        left = e.X;

                        if (left > right) left = right;
                        break;
                    case enZoneGrabHandle.Right:
                        right = e.X;

                        if (left > right) right = left;
                        break;
                    case enZoneGrabHandle.BottomLeft:
                        left = e.X;
                        bottom = e.Y;

                        if (left > right) left = right;
                        if (top > bottom) bottom = top;
                        break;
                    case enZoneGrabHandle.Bottom:
                        bottom = e.Y;

                        if (top > bottom) bottom = top;
                        break;
                    case enZoneGrabHandle.BottomRight:
                        right = e.X;
                        bottom = e.Y;

                        if (left > right) right = left;
                        if (top > bottom) bottom = top;
                        break;
                }

                if (left < clip.Left)
                    left = clip.Left;
                if (top < clip.Top)
                    top = clip.Top;
                if (right > clip.Right)
                    right = clip.Right;
                if (bottom > clip.Bottom)
                    bottom = clip.Bottom;

                FieldSelection = new RectangleF(left, top, right - left, bottom - top);
            }
            else if (bMoveSelection)
            {
                bRefresh = true;

                float left = 0;
                float top = 0;
                float width = 0;
                float height = 0;

                left = e.X - pointDelta.X;
                top = e.Y - pointDelta.Y;
                width = FieldSelection.Width;
                height = FieldSelection.Height;

                // Moving keeps width and height and only shifts the box; the right and bottom
                // checks run last, so they win if the box is larger than the field.
                if (left < clip.Left)
                    left = clip.Left;
                if (top < clip.Top)
                    top = clip.Top;

                if (left + width > clip.Right)
                    left = clip.Right - width;
                if (top + height > clip.Bottom)
                    top = clip.Bottom - height;

                FieldSelection = new RectangleF(left, top, width, height);
            }
            else if (AllowResize)
            {
                bRefresh = true;

                // Only the cursor-changing side effect of the hit test is used here; the refresh
                // still runs on every hover move.
                IsMouseOverGrabHandle(new Point(e.X, e.Y));
            }

            if (bRefresh)
            {
                // Keeps the fractional selection in step with the pixel one before repainting.
                UpdatePercentage();

                Invalidate();
                Update();
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            bHandleSelected = false;
            bMoveSelection = false;

            Invalidate();
            Update();
        }
        
        /// <summary>
        /// Inverse of the mapping in UpdateFieldImage: a selection at (60,30) of size 100x50 over a
        /// field at (10,20) of size 200x100 yields (0.25, 0.1, 0.5, 0.5). A zero-size field gives
        /// infinity or NaN from float division rather than an exception.
        /// </summary>
        private void UpdatePercentage()
        {
            float percLeft = 0;
            float percTop = 0;
            float percWidth = 0;
            float percHeight = 0;

            FieldRectangle clip = new FieldRectangle(PrintDrill.FieldPos, PrintDrill.FieldDisplayScaled);

            percLeft = (FieldSelection.Left - clip.Left) / clip.Width;
            percTop = (FieldSelection.Top - clip.Top) / clip.Height;
            percWidth = (FieldSelection.Width) / clip.Width;
            percHeight = (FieldSelection.Height) / clip.Height;

            rectSelectedPercentage = new RectangleF(percLeft, percTop, percWidth, percHeight);
        }

        /// <summary>
        /// Scans the handles in array order and stops at the first hit. Each hit area runs 5 pixels
        /// past a handle's right and bottom edges, making it 10 pixels across inclusive. Sets the
        /// cursor as a side effect: the handle's resize cursor on a hit, SizeAll otherwise. Returns
        /// the handle index, or -1 when no handle is hit.
        /// </summary>
        private int IsMouseOverGrabHandle(Point p)
        {
            bool bOver = false;

            int iIndex = 0;

            Rectangle[] grabHandles = GetZoneGrabHandles(Rectangle.Round(FieldSelection));

            while (!bOver && iIndex < grabHandles.Length)
            {
                if (p.X >= grabHandles[iIndex].Left && p.X <= grabHandles[iIndex].Right + 5 &&
                    p.Y >= grabHandles[iIndex].Top && p.Y <= grabHandles[iIndex].Bottom + 5)
                {
                    bOver = true;

                    SetZoneCursor((enZoneGrabHandle)iIndex);
                }
                else
                {
                    iIndex++;
                }
            }

            if (!bOver)
            {
                iIndex = -1;

                SetZoneCursor(enZoneGrabHandle.All);
            }

            return iIndex;
        }

        public void SetZoneCursor(enZoneGrabHandle iHandle)
        {
            // Opposite handles share a cursor, since they resize along the same axis or diagonal.
            switch (iHandle)
            {
                case enZoneGrabHandle.All:
                    this.Cursor = Cursors.SizeAll;
                    break;
                case enZoneGrabHandle.None:
                    this.Cursor = Cursors.Default;
                    break;
                case enZoneGrabHandle.TopLeft:
                case enZoneGrabHandle.BottomRight:
                    this.Cursor = Cursors.SizeNWSE;
                    break;
                case enZoneGrabHandle.Top:
                case enZoneGrabHandle.Bottom:
                    this.Cursor = Cursors.SizeNS;
                    break;
                case enZoneGrabHandle.TopRight:
                case enZoneGrabHandle.BottomLeft:
                    this.Cursor = Cursors.SizeNESW;
                    break;
                case enZoneGrabHandle.Left:
                case enZoneGrabHandle.Right:
                    this.Cursor = Cursors.SizeWE;
                    break;
            }
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Picks 3 when the field's longer side runs the same way as the page (wider on a landscape
        /// page, taller on a portrait one), otherwise 0; a square field always gets 0.
        /// </summary>
        public void SetScaleMode()
        {   
            if (bLandscape)
            {
                if (oPrintDrill.FieldDisplay.Width > oPrintDrill.FieldDisplay.Height)
                {
                    ScaleMode = 3;
                }
                else
                {
                    ScaleMode = 0;
                }
            }
            else
            {
                if (oPrintDrill.FieldDisplay.Height > oPrintDrill.FieldDisplay.Width)
                {
                    ScaleMode = 3;
                }
                else
                {
                    ScaleMode = 0;
                }
            }
        }

        #endregion

        #region Component Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// DoubleBuffered paints into an off-screen buffer first, which matters because every mouse
        /// move during a drag forces a repaint.
        /// </summary>
        private void InitializeComponent()
        {
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.SuspendLayout();
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            // 
            // FieldPreviewControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.DoubleBuffered = true;
            this.Name = "FieldPreviewControl";
            this.Size = new System.Drawing.Size(384, 366);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.FieldPreviewControl_Paint);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
