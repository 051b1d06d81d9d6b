// Stand-in for ComponentFactory.Krypton.Toolkit (Krypton Toolkit themed controls), built on
// Windows Forms Form, Button, CheckBox (button look), ComboBox and Panel, with an Office 2007
// Blue colour table as the palette. Only the members SportPro3 calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ComponentFactory.Krypton.Toolkit
{
    #region Enums

    public enum PaletteMode
    {
        Inherit,
        Office2007Blue
    }

    public enum PaletteModeManager
    {
        Custom
    }

    public enum ButtonStyle
    {
        Standalone,
        LowProfile
    }

    public enum HeaderStyle
    {
        Secondary
    }

    public enum PaletteBackStyle
    {
        PanelAlternate,
        FormMain
    }

    public enum PaletteBorderStyle
    {
        PanelAlternate
    }

    public enum PaletteContentStyle
    {
        ButtonCheckTable,
        ButtonCheckContextMenuTop
    }

    public enum PaletteState
    {
        Normal,
        Pressed,
        CheckedNormal,
        CheckedPressed
    }

    #endregion

    #region Palette

    /// <summary>The colours and fonts the program paints its own controls with.</summary>
    public interface IPalette
    {
        Color GetBackColor1(PaletteBackStyle eStyle, PaletteState eState);
        Color GetBackColor2(PaletteBackStyle eStyle, PaletteState eState);
        float GetBackColorAngle(PaletteBackStyle eStyle, PaletteState eState);
        Color GetBorderColor1(PaletteBorderStyle eStyle, PaletteState eState);
        Color GetContentShortTextColor1(PaletteContentStyle eStyle, PaletteState eState);
        Font GetContentShortTextFont(PaletteContentStyle eStyle, PaletteState eState);
    }

    /// <summary>An Office 2007 Blue colour table; no value is ever null.</summary>
    public class KryptonPalette : Component, IPalette
    {
        private static readonly Font oTextFont = new Font("Segoe UI", 8.25F);
        private static readonly Font oBoldFont = new Font("Segoe UI", 8.25F, FontStyle.Bold);

        internal KryptonPalette()
        {
        }

        public KryptonPalette(IContainer oContainer)
        {
            if (oContainer != null)
            {
                oContainer.Add(this);
            }
        }

        /// <summary>
        /// BasePaletteMode is stored but never read: the colours below are fixed Office 2007 Blue
        /// whatever mode is set, whereas a Krypton palette takes any value it does not override
        /// from its base palette mode.
        /// </summary>
        public PaletteMode BasePaletteMode { get; set; }

        public Color GetBackColor1(PaletteBackStyle eStyle, PaletteState eState)
        {
            return Back(eStyle, eState)[0];
        }

        public Color GetBackColor2(PaletteBackStyle eStyle, PaletteState eState)
        {
            return Back(eStyle, eState)[1];
        }

        public float GetBackColorAngle(PaletteBackStyle eStyle, PaletteState eState)
        {
            return 90F;
        }

        public Color GetBorderColor1(PaletteBorderStyle eStyle, PaletteState eState)
        {
            switch (eState)
            {
                case PaletteState.CheckedPressed:
                    return Color.FromArgb(142, 129, 101);
                case PaletteState.CheckedNormal:
                case PaletteState.Pressed:
                    return Color.FromArgb(255, 189, 105);
                default:
                    return Color.FromArgb(101, 147, 207);
            }
        }

        public Color GetContentShortTextColor1(PaletteContentStyle eStyle, PaletteState eState)
        {
            return Color.FromArgb(21, 66, 139);
        }

        public Font GetContentShortTextFont(PaletteContentStyle eStyle, PaletteState eState)
        {
            return (eStyle == PaletteContentStyle.ButtonCheckContextMenuTop) ? oBoldFont : oTextFont;
        }

        private static Color[] Back(PaletteBackStyle eStyle, PaletteState eState)
        {
            if (eStyle == PaletteBackStyle.FormMain)
            {
                return new Color[] { Color.FromArgb(215, 232, 255), Color.FromArgb(191, 219, 255) };
            }
            switch (eState)
            {
                case PaletteState.CheckedPressed:
                    return new Color[] { Color.FromArgb(248, 181, 106), Color.FromArgb(251, 140, 60) };
                case PaletteState.CheckedNormal:
                    return new Color[] { Color.FromArgb(255, 217, 170), Color.FromArgb(255, 187, 110) };
                case PaletteState.Pressed:
                    return new Color[] { Color.FromArgb(255, 244, 204), Color.FromArgb(255, 214, 140) };
                default:
                    return new Color[] { Color.FromArgb(227, 239, 255), Color.FromArgb(199, 223, 255) };
            }
        }
    }

    /// <summary>Holds the global palette; CurrentGlobalPalette falls back to Office 2007 Blue.</summary>
    public class KryptonManager : Component
    {
        private static readonly IPalette oDefaultPalette = new KryptonPalette();
        private static IPalette oGlobalPalette;

        public KryptonManager(IContainer oContainer)
        {
            if (oContainer != null)
            {
                oContainer.Add(this);
            }
        }

        public IPalette GlobalPalette
        {
            get { return oGlobalPalette; }
            set { oGlobalPalette = value; }
        }

        /// <summary>
        /// GlobalPaletteMode is stored and never read. CurrentGlobalPalette returns GlobalPalette
        /// whenever it is set, whatever the mode, unlike Krypton, where the mode picks the palette
        /// in use.
        /// </summary>
        public PaletteModeManager GlobalPaletteMode { get; set; }

        public static IPalette CurrentGlobalPalette
        {
            get { return oGlobalPalette ?? oDefaultPalette; }
        }
    }

    #endregion

    #region Values and state holders

    /// <summary>Text and image of a Krypton button, pushed into the Windows Forms button.</summary>
    public class ButtonValues
    {
        private readonly ButtonBase oButton;
        private string sExtraText = "";

        internal ButtonValues(ButtonBase oButton)
        {
            this.oButton = oButton;
        }

        public string Text
        {
            get { return oButton.Text; }
            set { oButton.Text = value; }
        }

        public string ExtraText
        {
            // ExtraText is only kept here and is never drawn on the button, unlike Krypton, which
            // shows it beside the main text.
            get { return sExtraText; }
            set { sExtraText = value ?? ""; }
        }

        public Image Image
        {
            get { return oButton.Image; }
            set { oButton.Image = value; }
        }
    }

    /// <summary>Heading and image of a header group, shown by its header label.</summary>
    public class HeaderGroupValues
    {
        private readonly Label oHeader;

        internal HeaderGroupValues(Label oHeader)
        {
            this.oHeader = oHeader;
        }

        public string Heading
        {
            get { return oHeader.Text; }
            set { oHeader.Text = value; }
        }

        public Image Image
        {
            get { return oHeader.Image; }
            set { oHeader.Image = value; }
        }
    }

    public class PaletteContentText
    {
        private readonly Control oTarget;

        internal PaletteContentText(Control oTarget)
        {
            this.oTarget = oTarget;
        }

        public Font Font
        {
            get { return oTarget.Font; }
            set { oTarget.Font = value; }
        }
    }

    public class PaletteContent
    {
        private readonly PaletteContentText oShortText;

        internal PaletteContent(Control oTarget)
        {
            oShortText = new PaletteContentText(oTarget);
        }

        public PaletteContentText ShortText
        {
            get { return oShortText; }
        }
    }

    public class PaletteHeader
    {
        private readonly PaletteContent oContent;

        internal PaletteHeader(Control oTarget)
        {
            oContent = new PaletteContent(oTarget);
        }

        public PaletteContent Content
        {
            get { return oContent; }
        }
    }

    public class PaletteBack
    {
        private readonly Control oTarget;

        internal PaletteBack(Control oTarget)
        {
            this.oTarget = oTarget;
        }

        public Color Color1
        {
            get { return oTarget.BackColor; }
            set { oTarget.BackColor = value; }
        }
    }

    public class PaletteHeaderGroup
    {
        private readonly PaletteHeader oHeaderPrimary;
        private readonly PaletteBack oBack;

        internal PaletteHeaderGroup(Control oHeader, Control oPanel)
        {
            oHeaderPrimary = new PaletteHeader(oHeader);
            oBack = new PaletteBack(oPanel);
        }

        public PaletteHeader HeaderPrimary
        {
            get { return oHeaderPrimary; }
        }

        public PaletteBack Back
        {
            get { return oBack; }
        }
    }

    #endregion

    #region Controls

    /// <summary>The themed form; the system frame is kept whatever AllowFormChrome says.</summary>
    public class KryptonForm : Form
    {
        public KryptonForm()
        {
            AllowFormChrome = true;
        }

        public bool AllowFormChrome { get; set; }
    }

    /// <summary>A push button whose text and image are set through Values.</summary>
    public class KryptonButton : Button
    {
        private readonly ButtonValues oValues;

        public KryptonButton()
        {
            oValues = new ButtonValues(this);
            TextImageRelation = TextImageRelation.ImageBeforeText;
        }

        public ButtonValues Values
        {
            get { return oValues; }
        }
    }

    /// <summary>A toggle button: a CheckBox with the button look.</summary>
    public class KryptonCheckButton : CheckBox
    {
        private readonly ButtonValues oValues;
        private ButtonStyle eButtonStyle;

        public KryptonCheckButton()
        {
            oValues = new ButtonValues(this);
            Appearance = Appearance.Button;
            TextImageRelation = TextImageRelation.ImageBeforeText;
            ImageAlign = ContentAlignment.MiddleCenter;
        }

        public ButtonValues Values
        {
            get { return oValues; }
        }

        /// <summary>
        /// PaletteMode is stored but has no effect on how this button is painted, unlike Krypton,
        /// where it picks the palette the button draws with.
        /// </summary>
        public PaletteMode PaletteMode { get; set; }

        /// <summary>LowProfile is a flat button whose checked state shows in orange.</summary>
        public ButtonStyle ButtonStyle
        {
            get { return eButtonStyle; }
            set
            {
                eButtonStyle = value;
                FlatStyle = (value == ButtonStyle.LowProfile) ? FlatStyle.Flat : FlatStyle.Standard;
                FlatAppearance.BorderSize = 0;
                FlatAppearance.CheckedBackColor = Color.FromArgb(255, 217, 170);
            }
        }
    }

    /// <summary>Keeps one of its check buttons checked.</summary>
    public class KryptonCheckSet : Component, ISupportInitialize
    {
        /// <summary>The buttons of a check set.</summary>
        public class CheckButtonCollection
        {
            private readonly List<KryptonCheckButton> alButtons = new List<KryptonCheckButton>();

            public void Add(KryptonCheckButton oButton)
            {
                alButtons.Add(oButton);
                oButton.AutoCheck = false;
                oButton.Click += delegate { oButton.Checked = true; };
                oButton.CheckedChanged += delegate
                {
                    if (oButton.Checked)
                    {
                        foreach (KryptonCheckButton oOther in alButtons)
                        {
                            if (oOther != oButton)
                            {
                                oOther.Checked = false;
                            }
                        }
                    }
                };
            }
        }

        private readonly CheckButtonCollection oCheckButtons = new CheckButtonCollection();

        public KryptonCheckSet(IContainer oContainer)
        {
            if (oContainer != null)
            {
                oContainer.Add(this);
            }
        }

        public CheckButtonCollection CheckButtons
        {
            get { return oCheckButtons; }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class KryptonComboBox : ComboBox, ISupportInitialize
    {
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    /// <summary>The content area of a header group.</summary>
    public class KryptonGroupPanel : Panel
    {
    }

    /// <summary>A panel with a heading strip above its content Panel.</summary>
    public class KryptonHeaderGroup : Panel, ISupportInitialize
    {
        private readonly KryptonGroupPanel oPanel = new KryptonGroupPanel();
        private readonly Label oHeader = new Label();
        private readonly PaletteHeaderGroup oStateNormal;
        private readonly HeaderGroupValues oValuesPrimary;

        public KryptonHeaderGroup()
        {
            BorderStyle = BorderStyle.FixedSingle;
            oPanel.Dock = DockStyle.Fill;
            oPanel.BackColor = Color.FromArgb(227, 239, 255);
            oHeader.Dock = DockStyle.Top;
            oHeader.Height = 24;
            oHeader.TextAlign = ContentAlignment.MiddleLeft;
            oHeader.ImageAlign = ContentAlignment.MiddleLeft;
            oHeader.BackColor = Color.FromArgb(191, 219, 255);
            oHeader.ForeColor = Color.FromArgb(21, 66, 139);
            Controls.Add(oPanel);
            Controls.Add(oHeader);
            oStateNormal = new PaletteHeaderGroup(oHeader, oPanel);
            oValuesPrimary = new HeaderGroupValues(oHeader);
        }

        public KryptonGroupPanel Panel
        {
            get { return oPanel; }
        }

        public PaletteHeaderGroup StateNormal
        {
            get { return oStateNormal; }
        }

        public HeaderGroupValues ValuesPrimary
        {
            get { return oValuesPrimary; }
        }

        /// <summary>
        /// Both header settings are stored but do nothing. The header is always the single label,
        /// with no secondary header to show or hide, unlike Krypton, where these change the
        /// header's look and visibility.
        /// </summary>
        public HeaderStyle HeaderStylePrimary { get; set; }

        public bool HeaderVisibleSecondary { get; set; }

        public void BeginInit()
        {
        }

        /// <summary>
        /// The designer fills Panel before it sizes the group, so the anchors of the children were
        /// taken against the default size: give Panel its final size and take them again.
        /// </summary>
        public void EndInit()
        {
            Control[] aChildren = new Control[oPanel.Controls.Count];
            oPanel.Controls.CopyTo(aChildren, 0);
            AnchorStyles[] aAnchor = new AnchorStyles[aChildren.Length];
            Rectangle[] aBounds = new Rectangle[aChildren.Length];
            for (int i = 0; i < aChildren.Length; i++)
            {
                aAnchor[i] = aChildren[i].Anchor;
                aBounds[i] = aChildren[i].Bounds;
                aChildren[i].Anchor = AnchorStyles.Top | AnchorStyles.Left;
            }
            oPanel.Bounds = new Rectangle(0, oHeader.Height, ClientSize.Width, Math.Max(0, ClientSize.Height - oHeader.Height));
            for (int i = 0; i < aChildren.Length; i++)
            {
                aChildren[i].Bounds = aBounds[i];
                aChildren[i].Anchor = aAnchor[i];
            }
        }
    }

    public class KryptonContextMenuItems : Component
    {
    }

    #endregion
}
