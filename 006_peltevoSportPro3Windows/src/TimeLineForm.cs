/*
 * Draws a horizontal timeline of frame counts for field items into a picture box, one row per
 * item. Grey vertical grid lines mark each frame, and a row's line associations are laid end to
 * end as coloured segments. A trackbar sets the pixels-per-frame scale, and any scale or document
 * change forces an immediate repaint. Painting also resizes the picture box to fit what was drawn,
 * and the form's AutoScroll lets the user scroll across it.
 */
using System;
using peltevo.SportPro3.Data;
using static peltevo.SportPro3.Data.FieldData;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace peltevo.SportPro3.Windows
{
    public class TimeLineForm : TD.SandDock.UserDockableWindow
    {
        private SportDocDrill oDocument = null;
        public SportDocDrill Document
        {
            get { return oDocument; }
            set { oDocument =value;}
        }

        /// <summary>
        /// Pixels per frame; the trackbar replaces it with an integer from 0 to 100, and 0
        /// collapses every segment to zero length.
        /// </summary>
        private float frameScale = 4.0f;
        private Point pointOffset;

        private PictureBox pictureBox1;
        private TrackBar trackBarScale;

        public TimeLineForm()
        {
            InitializeComponent();
        }

        private void CommentsForm_Load(object sender, EventArgs e)
        {
            trackBarScale.Value = (int)frameScale;
        }

        /// <summary>
        /// Update after Invalidate makes the repaint happen at once rather than when the message
        /// queue next gets to it.
        /// </summary>
        public void DocumentChanged()
        {
            if (oDocument != null)
            {
                pictureBox1.Invalidate();
                pictureBox1.Update();
            }
        }

        private void pictureBox1_Paint(object sender, PaintEventArgs e)
        {
            if (oDocument != null)
            {
                this.DrawTimeLine(e.Graphics);
            }
        }

        private void DrawTimeLine(System.Drawing.Graphics g)
        {
            FieldData data = oDocument.Data;
            int x = 0;
            int y = 20;
            int maxWidth = 0;
            int maxHeight = 0;
            Font font = new Font("Consolas", 10);
            Brush textBrush = new SolidBrush(Color.Black);

            // Draw the frame marks
            x = 40;
            int yBase = 400;

            Pen framePen = new Pen(Color.LightGray, 1.0f);
            // Grid lines begin at x = 40 to match the width reserved for row labels; at scale 4,
            // frame 3's line sits at x = 52.
            for (int i = 0; i < oDocument.Data.Items.GetMaxNumberFrames(); i++)
            {
              g.DrawLine(framePen, x, 0, x, yBase);
              x += (int) frameScale;
            }

            x = 0;
            foreach (FieldData.Item item in data.Items)
            {
              // Rows are drawn for items with no owner, and for owned items only when they are
              // balls.
              if (item.OwnerId == 0 || (item.OwnerId != 0 && item.ItemType == enItemType.Ball))
              {
                  g.DrawString(item.ItemId.ToString("00") + ":", font, textBrush, x, y - 20);

                  x += 40;
                  for (int iTA = 0; iTA < item.TraceAssociation.Count; iTA++)
                  {
                      ItemAssociation association = item.TraceAssociation[iTA];
                      if (association.AssociationMode == enAssociationMode.Normal && association.TargetItem.ItemType == enItemType.Line)
                      {

                          // For non-ball items, lines of the MoveWithBall base type are skipped,
                          // so only balls show those segments.
                          if ((item.ItemType == enItemType.Ball ) || (association.TargetItem.IsBaseLineType(enBaseLineType.MoveWithBall) == false))
                          {
                              
                              // Each association adds four back-to-back segments: start delay,
                              // line frames, end delay and rotation. x advances by each one's
                              // rounded pixel length, e.g. 2.6 frames at scale 4 gives 10 px.
                              FramePacket f = association.FrameTotal();

                              // Print name of start of association
                              g.DrawString(association.ItemId.ToString("00"), font, textBrush, x, y - 20);

                              DrawFrame(g, x, y, (int)Math.Round((f.FramesDelayStart * frameScale)), Color.Gray);
                              x += (int)Math.Round(f.FramesDelayStart * frameScale);

                              DrawFrame(g, x, y, (int)Math.Round(association.Frame.FramesLine * frameScale), Color.FromArgb(((ItemLine)association.TargetItem).LineType.LineColour));
                              x += (int)Math.Round(association.Frame.FramesLine * frameScale);

                              DrawFrame(g, x, y, (int)Math.Round(f.FramesDelayEnd * frameScale), Color.DarkGray);
                              x += (int)Math.Round(f.FramesDelayEnd * frameScale);

                              DrawFrame(g, x, y, (int)Math.Round(f.FramesRotation * frameScale), Color.LightGray);
                              x += (int)Math.Round(f.FramesRotation * frameScale);
                          }
                      }
                  }
                  // maxWidth records the widest row and maxHeight the y below the last row drawn,
                  // since each row sits 20 px lower, with its labels 20 px above its segments.
                  maxWidth = Math.Max(x, maxWidth);
                  x = 0;
                  y += 20;
                  maxHeight = y;
              }
            }

            // The picture box is resized to the drawn extent plus a 20 px margin, so the content
            // area grows or shrinks with the scale.
            this.pictureBox1.ClientSize = new Size(maxWidth, maxHeight + 20);
        }

        private void DrawFrame(System.Drawing.Graphics g, int x, int y, int size, Color colour)
        {
          Pen pen = new Pen(colour, 2.0f);
          g.DrawLine(pen, x, y, x + size, y);
        }

        private void trackBarScale_ValueChanged(object sender, EventArgs e)
        {
            // Load sets the trackbar to the initial scale of 4, which also raises this event and
            // causes a first repaint.
            frameScale = trackBarScale.Value;
            this.DocumentChanged();
        }

        private void TimeLineForm_Resize(object sender, EventArgs e)
        {
        }

        private void InitializeComponent()
        {
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.trackBarScale = new System.Windows.Forms.TrackBar();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarScale)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new System.Drawing.Point(7, 34);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(624, 149);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBox1_Paint);
            // 
            // trackBarScale
            // 
            this.trackBarScale.AutoSize = false;
            this.trackBarScale.Location = new System.Drawing.Point(7, 0);
            this.trackBarScale.Maximum = 100;
            this.trackBarScale.Name = "trackBarScale";
            this.trackBarScale.Size = new System.Drawing.Size(309, 28);
            this.trackBarScale.TabIndex = 1;
            this.trackBarScale.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBarScale.ValueChanged += new System.EventHandler(this.trackBarScale_ValueChanged);
            // 
            // TimeLineForm
            // 
            this.AllowClose = false;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.FromArgb(177, 208, 248);
            this.CausesValidation = false;
            this.Controls.Add(this.trackBarScale);
            this.Controls.Add(this.pictureBox1);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "TimeLineForm";
            this.Size = new System.Drawing.Size(634, 186);
            this.Text = "Field Comments";
            this.Load += new System.EventHandler(this.CommentsForm_Load);
            this.Resize += new System.EventHandler(this.TimeLineForm_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarScale)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
