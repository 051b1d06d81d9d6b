/*
 * Implements a pop-up tool strip drawn over the field that shows either a row of buttons or a
 * percentage slider. SetButton and Reset choose which buttons are visible. ResetButtons or
 * ResetLocation then lays the visible ones out left to right, and ShowSlider switches to slider
 * mode. MouseMove drives the Off, Visible and Active states. MouseDown and MouseUp act only while
 * Active, and MouseUp reports the button type clicked or the slider's change type. OnPaint draws
 * at full opacity when Active, faded when Visible, and not at all when Off.
 */
using System;
using System.Collections.Generic;
using ss = System.Diagnostics;

namespace peltevo.SportPro3.Data
{
  /// <summary>
  /// This class implements a pop-up and that adapts to the current field.
  /// </summary>
  public class FieldTools
  {
    /// <summary>
    /// Only the types added in the constructor get a button. None is MouseUp's "nothing hit"
    /// result, and SpeedChanged is the default slider type. DrawDirectionLine, DelayChanged and
    /// RotationSpeedChanged have no button here.
    /// </summary>
    public enum enButtonType
    {
      None,
      DrawLine,
      DrawDelayLine,
      DrawTagLine,
      DrawDirectionLine,
      DrawFreeLine,
      ToCurve,
      ToRebound,
      Properties,
      Speed,
      SpeedChanged,
      DelayChanged,
      RotationSpeedChanged,
      ArrowHeadStart,
      ArrowHeadEnd,
      MakeFreeLine,
      RotationSpeed,
    }

    /// <summary>
    /// Off is neither drawn nor hit-tested. Visible is drawn faded while waiting for the pointer.
    /// Active means the pointer is over the strip, and only then do clicks register.
    /// </summary>
    public enum enState
    {
      Off,
      Active,
      Visible
    }

    public enum enMode
    {
      Buttons,
      Slider
    }

    /// <summary>
    /// The slider track is inset by this much on each side. MouseMove uses the same 5 as a literal,
    /// so change both together.
    /// </summary>
    private const int iSliderPadding = 5;

    private enMode                  iMode;
    private enState                 iState;
    /// <summary>
    /// The strip's bounding box in field coordinates, used for every hit test and for painting.
    /// </summary>
    private FieldRectangle          rectTool;
    private List<FieldToolsButton>  listButtons;

    /// <summary>
    /// Slider features
    /// </summary>
    private bool      bMoveSlider;
    /// <summary>
    /// The slider's height comes from the thumb: 16 + 4 = 20.
    /// </summary>
    private FieldSize sizeThumb = new FieldSize(7,16);
    /// <summary>
    /// Every button is 22 by 22, so a button strip is 26 high.
    /// </summary>
    private FieldSize ButtonSize = new FieldSize(22,22);

    /// <summary>
    /// The slider value as a fraction, where 1.0 means 100%. OnPaint multiplies it by 100 for the
    /// label.
    /// </summary>
    private float     fSpeedMod;
    public  enMode Mode
    {
      get { return iMode; }
      set { iMode = value; }
    }

    public enState State
    {
      get { return iState; }
      set { iState = value; }
    }

    public FieldRectangle ToolRect
    {
      get { return rectTool; }
      set { rectTool = value; }
    }

    /// <summary>
    /// Which item to modify Speed Value
    /// </summary>
    private int fSpeedItemId;

    /// <summary>
    /// Speed Modifier
    /// </summary>
    public float SpeedMod
    {
      get { return fSpeedMod; }
      set { fSpeedMod = value; }
    }

    public int SpeedItemId
    {
      get { return fSpeedItemId; }
      set { fSpeedItemId = value; }
    }

    /// <summary>
    /// The slider's change type, returned by MouseUp, and its range in whole percent.
    /// </summary>
    private enButtonType  iSliderType;
    private int           iSliderMin;
    private int           iSliderMax;

    /// <summary>
    /// Default Constructor
    /// </summary>
    public FieldTools()
    {
      // The strip starts Off with every button hidden, since FieldToolsButton starts invisible.
      // The order of the Add calls below sets the left-to-right order of the buttons.
      iMode   = enMode.Buttons;
      iState  = enState.Off;
      rectTool = new FieldRectangle();
      listButtons = new List<FieldToolsButton>();
      bMoveSlider = false;
      // Note: Adjust the OnPaint function for any additions.
      listButtons.Add(new FieldToolsButton(enButtonType.DrawLine, "Draw Line", ButtonSize));
      listButtons.Add(new FieldToolsButton(enButtonType.DrawDelayLine, "Draw Delay Line", ButtonSize));
      listButtons.Add(new FieldToolsButton(enButtonType.DrawTagLine, "Draw Player Tag Line", ButtonSize));
      listButtons.Add(new FieldToolsButton(enButtonType.DrawFreeLine, "Draw Line", ButtonSize));
      listButtons.Add(new FieldToolsButton(enButtonType.ArrowHeadStart, "Arrow Head Start", ButtonSize));
      listButtons.Add(new FieldToolsButton(enButtonType.ArrowHeadEnd, "Arrow Head End", ButtonSize));
      listButtons.Add(new FieldToolsButton(enButtonType.ToCurve, "Convert Line to Curve", ButtonSize));
      listButtons.Add(new FieldToolsButton(enButtonType.ToRebound, "Convert Line to Rebound", ButtonSize));
      listButtons.Add(new FieldToolsButton(enButtonType.Speed, "Change Speed", ButtonSize));
      listButtons.Add(new FieldToolsButton(enButtonType.RotationSpeed, "Rotation Speed", ButtonSize));
      listButtons.Add(new FieldToolsButton(enButtonType.MakeFreeLine, "Make Free Line", ButtonSize));
      listButtons.Add(new FieldToolsButton(enButtonType.Properties, "Properties", ButtonSize));
    }

    /// <summary>
    /// This overload always clears Checked.
    /// </summary>
    public void SetButton(enButtonType iType, bool bVisible) {
      SetButton(iType, bVisible, false);
    }

    /// <summary>
    /// Does nothing for a type that has no button. It also clears the hover and selection flags so
    /// a re-shown button starts unhighlighted.
    /// </summary>
    public void SetButton(enButtonType iType, bool bVisible, bool bChecked) {
      FieldToolsButton  oTool = FindButtonByType(iType);
      if ( oTool != null ) {
        oTool.Visible  = bVisible;
        oTool.Checked  = bChecked;
        oTool.Clicked  = false;
        oTool.Selected = false;
      }
    }

    /// <summary>
    /// Hides every button without changing state or layout. Call SetButton for the wanted buttons,
    /// then ResetButtons, to rebuild the strip.
    /// </summary>
    public void Reset() {
      for ( int i = 0; i < listButtons.Count; i++ ) {
        FieldToolsButton oButton = listButtons[i];
        oButton.Visible = false;
      }
    }
    /// <summary>
    /// Places the strip above the given point: its top is 26 + 10 = 36 units above. Buttons sit 2
    /// units in from the top-left.
    /// </summary>
    public void ResetButtons( FieldPoint pointLocation ) {
      Mode = enMode.Buttons;
      if ( listButtons.Count > 0 ) {
        rectTool.Location = new FieldPoint(pointLocation.X, pointLocation.Y - (ButtonSize.Height + 4) - 10);
        FieldPoint oPos = new FieldPoint( rectTool.Location.X + 2, rectTool.Location.Y + 2);
        int iButtonCount = 0;
        for ( int i = 0; i < listButtons.Count; i++ )
        {
          FieldToolsButton oButton = listButtons[i];
          if (oButton.Visible) {
            oButton.SetPos(oPos);
            oPos.X += ButtonSize.Width;
            iButtonCount++;
          }
        }
        // For example, three visible buttons give a strip of 3 * 22 + 4 = 70 by 26. With no
        // visible buttons the strip is 4 wide but still becomes Visible.
        rectTool.Size     = new FieldSize(iButtonCount * ButtonSize.Width + 4, ButtonSize.Height + 4);
        iState            = enState.Visible;
      } else
        iState = enState.Off;
    }

    /// <summary>
    /// Unlike ResetButtons, puts the strip's top-left corner at the point itself, with no upward
    /// offset.
    /// </summary>
    public void ResetLocation( FieldPoint pointLocation ) {
      //
      // Action only takes place if we are in Buttons mode.
      //
      if ( Mode == enMode.Buttons ) {
        if ( listButtons.Count > 0 ) {
          rectTool.Location = new FieldPoint(pointLocation.X, pointLocation.Y);
          FieldPoint oPos = new FieldPoint( rectTool.Location.X + 2, rectTool.Location.Y + 2);
          int iButtonCount = 0;
          for ( int i = 0; i < listButtons.Count; i++ )
          {
            FieldToolsButton oButton = listButtons[i];
            if (oButton.Visible) {
              oButton.SetPos(oPos);
              oPos.X += ButtonSize.Width;
              iButtonCount++;
            }
          }
          rectTool.Size = new FieldSize(iButtonCount * ButtonSize.Width + 4, ButtonSize.Height + 4);
          iState        = enState.Visible;
        } else
          iState = enState.Off;
      } else if ( Mode == enMode.Slider )
        rectTool.Location = new FieldPoint(pointLocation.X, pointLocation.Y);
    }

    /// <summary>
    /// The default slider edits speed from 50% to 200% and reports SpeedChanged.
    /// </summary>
    public void ShowSlider( FieldPoint pointLocation, float fMod, int iItemId ) {
      ShowSlider(pointLocation, fMod, iItemId, enButtonType.SpeedChanged, 50, 200);
    }

    /// <summary>
    /// The slider is 100 by 20 and sits 24 + 10 = 34 units above the point. fMod is a fraction (1.0
    /// = 100%), and any drag in progress is cancelled.
    /// </summary>
    public void ShowSlider( FieldPoint pointLocation, float fMod, int iItemId, enButtonType iType, int iMin, int iMax ) {
      rectTool.Size     = new FieldSize( 100, sizeThumb.Height + 4 );
      rectTool.Location = new FieldPoint(pointLocation.X, pointLocation.Y - ((rectTool.Height + 4) + 10));
      Mode              = enMode.Slider;
      SpeedMod          = fMod;
      bMoveSlider       = false;
      SpeedItemId       = iItemId;
      iState            = enState.Visible;
      iSliderType       = iType;
      iSliderMin        = iMin;
      iSliderMax        = iMax;
    }

    /// <summary>
    /// Clears the highlight, selection and check flags but leaves visibility alone.
    /// </summary>
    public void ClearButtonState() {
      foreach( FieldToolsButton oButton in listButtons ) {
        oButton.Clicked  = false;
        oButton.Selected = false;
        oButton.Checked  = false;
      }
    }

    /// <summary>
    /// Returns true when the press lands inside the strip while Active, so the caller can treat it
    /// as taken. In button mode, HitTest only updates each button's selection and tooltip timer;
    /// the click itself is reported by MouseUp.
    /// </summary>
    public bool MouseDown( FieldPoint e ) {
      bool bStatus = false;
      float fSlideMod;
      int iLeftStart;

      if ( iState == enState.Active && rectTool.IntersectsWith(new FieldRectangle(e,new FieldSize(1, 1))) &&
           iState == enState.Active) {
        bStatus = true;
        if ( Mode == enMode.Buttons )
        {
          foreach ( FieldToolsButton oButton in listButtons ) {
            if (oButton.Visible)
              oButton.HitTest(e);
          }
        } else if ( Mode == enMode.Slider ) {
          // Maps SpeedMod into a 0 to 1 position on the track. For example, 1.0 with range 50 to
          // 200 gives (100 - 50) / 150 = 0.33. On a 100-wide slider that is about 30 units along
          // the 90-unit track, plus half the thumb width. A drag starts only if the press falls on
          // the thumb.
          fSlideMod           = SpeedMod   *100;
          fSlideMod           -= iSliderMin;
          fSlideMod           /= (iSliderMax-iSliderMin);
          iLeftStart          = (int)Math.Round(rectTool.Left + ((rectTool.Size.Width - (iSliderPadding * 2) ) * fSlideMod ) +  ( sizeThumb.Width / 2 ));
          if ( e.X >= iLeftStart          && e.X <= iLeftStart + sizeThumb.Width &&
               e.Y >= rectTool.Top + 2    && e.Y <= rectTool.Bottom  - 2 ) {
            bMoveSlider = true;
          } else
            bMoveSlider = false;
        }
      }
      return bStatus;
    }

    /// <summary>
    ///  Check to see if Mouse Up has clicked on a button, if it does then there a few actions
    ///  to complete. First it should update its own buttons, so that when it response back as
    ///  painted, it looks right. Also we should return to the caller the button that include
    ///  been click.
    /// </summary>
    public enButtonType  MouseUp( FieldPoint e )
    {
        // In button mode, if several visible buttons are hit, the last one in the list wins. In
        // slider mode the change type is returned only when a drag was started by MouseDown. The
        // caller then reads SpeedMod and SpeedItemId.
        enButtonType bStatus = enButtonType.None;
        // The release must be inside the tool, unless a slider drag is in progress; a drag
        // released outside still ends the drag and reports the change.
        if ( iState == enState.Active && ( rectTool.IntersectsWith(new FieldRectangle(e,new FieldSize(1, 1))) || bMoveSlider ) ) {
          if ( Mode == enMode.Buttons ) {
            foreach ( FieldToolsButton oButton in listButtons ) {
              if (oButton.HitTest(e) && oButton.Visible)
                bStatus = oButton.ButtonType;
            }
          } else if ( Mode == enMode.Slider && bMoveSlider ) {
            bMoveSlider = false;
            bStatus = iSliderType;
          }
        }
        return bStatus;
    }

    /// <summary>
    /// Button State Machine,
    ///   1. OFF...never been called, or being turned off.
    ///   2. Active,  Mouse-Pointer is inside the bounding rect.
    ///               Need to look through the button lists, to see if any
    ///               should be highligh.
    ///   3. Visible, Mouse-Pointer in outside of the bounding rect.
    ///               With or without, either expanding or fading the bounding rect.
    /// OFF is turned on by the ResetButtons calls.
    /// </summary>
    /// <param name="e"></param>
    public bool MouseMove( FieldPoint e, bool bTurnOff )
    {
        // Returns true whenever the state changes or the pointer is over the active strip.
        bool bStatus = false;
        switch ( iState )
        {
          case enState.Off:
            // While Off, hover highlights and any drag are cleared, and the state stays Off. Only
            // ResetButtons, ResetLocation or ShowSlider make the strip Visible again.
            if( Mode == enMode.Buttons) {
              foreach( FieldToolsButton oButton in listButtons) {
               oButton.Clicked = false;
              }
            } else
              bMoveSlider = false;
            break;

          case enState.Active:
            if ( rectTool.IntersectsWith(new FieldRectangle(e,new FieldSize(1, 1))) || bMoveSlider ) {
              if ( Mode == enMode.Buttons ) {
                // Clicked serves as the hover highlight and is set only on the visible button
                // under the pointer.
                foreach ( FieldToolsButton oButton in listButtons ) {
                  if (oButton.HitTest(e) && oButton.Visible)
                    oButton.Clicked = true;
                  else
                    oButton.Clicked = false;
                }
              } else if ( Mode == enMode.Slider && bMoveSlider ) {
                // While dragging, the track runs from Left + 5 to Right - 5, and positions beyond
                // it clamp to the minimum or maximum. For example, with range 50 to 200, x = Left
                // + 50 gives 45 / 90 = 0.5, then 0.5 * 1.5 + 0.5 = 1.25, which is 125%.
                int iLeftStart  = (int)Math.Round(rectTool.Left + 5);
                int iLeftEnd    = (int)Math.Round(rectTool.Right - 5);
                if ( e.X < iLeftStart ) {
                  SpeedMod = iSliderMin / 100.0f;
                } else if ( e.X > iLeftEnd ) {
                  SpeedMod = iSliderMax / 100.0f;
                } else {
                  float fMod = (e.X - iLeftStart ) / (float)(iLeftEnd - iLeftStart );
                  fMod *= ((iSliderMax - iSliderMin) / 100.0f);
                  SpeedMod = fMod + (iSliderMin / 100.0f);
                }

              }
              bStatus = true;
            } else {
              // Leaving the strip without dragging drops it back to Visible and clears the
              // highlights.
              iState = enState.Visible;
              bStatus = true;
              if ( Mode == enMode.Buttons)
              {
                foreach ( FieldToolsButton oButton in listButtons ) {
                  oButton.Clicked = false;
                  oButton.Selected = false;
                }
              }
            }
            break;

          case enState.Visible:
            // Re-entering the strip makes it Active.
            if ( rectTool.IntersectsWith(new FieldRectangle(e,new FieldSize(1, 1)))) {
              iState = enState.Active;
              bStatus = true;
            } else if ( bTurnOff ) {
              // When bTurnOff is set, moving more than 150 units from the strip's centre turns it
              // Off. For example, for a 70 by 26 strip at (100, 64), the centre is (135, 77); a
              // pointer at (300, 77) is 165 away, so the strip turns Off.
              FieldPoint oCenter = new FieldPoint(rectTool.Left + rectTool.Width / 2, rectTool.Top + rectTool.Height / 2 );
              double     dDist = 0;
              dDist += ((oCenter.X - e.X) * (oCenter.X - e.X));
              dDist += ((oCenter.Y - e.Y) * (oCenter.Y - e.Y));
              dDist = Math.Sqrt(dDist);
              if ( dDist > 150 ) {
                iState = enState.Off;
                bStatus = true;
                bMoveSlider = false;
                if ( Mode == enMode.Buttons)
                {
                  foreach ( FieldToolsButton oButton in listButtons ) {
                    oButton.Clicked = false;
                    oButton.Selected = false;
                  }
                }
              }
            }
            break;
        }
        return bStatus;
    }

    /// <summary>
    /// Do the painting.
    /// </summary>
    /// <param name="oRender"></param>
    public void OnPaint(RenderObjectsBase oRender) {
      // Off keeps the alpha at 0, so nothing is drawn.
      int  iAlpha = 0;
      switch ( iState ) {
        case enState.Active:
          iAlpha = 255;
          break;
        case enState.Visible:
          iAlpha = 200;
          break;
      }
      if ( iAlpha > 0 ) {
        FieldRectangle      rectLocation  = new FieldRectangle(rectTool.Location, rectTool.Size );
        float               fSlideMod;
        if ( Mode == enMode.Buttons ) {
          oRender.RenderFieldTools(rectLocation, iAlpha);
          foreach ( FieldToolsButton oButton in listButtons ) {
            if ( oButton.Visible )
              oButton.OnPaint(oRender, iAlpha);
          }
        } else if ( Mode == enMode.Slider ) {
          // Uses the same 0 to 1 position as MouseDown. The labels read like "50%", "200%" and the
          // current value rounded, for example "125%".
          fSlideMod = SpeedMod * 100;
          fSlideMod -= iSliderMin;
          fSlideMod /= (iSliderMax - iSliderMin);
          oRender.RenderSlider(rectLocation, iAlpha, fSlideMod, sizeThumb, iSliderPadding, iSliderMin.ToString() + "%", iSliderMax.ToString() + "%", (SpeedMod*100).ToString("0")+"%");
        }
      }
    }

    /// <summary>
    /// A linear search that returns the first button of the type, or null if none exists.
    /// </summary>
    private FieldToolsButton FindButtonByType(enButtonType iType) {
      bool                bFound = false;
      int                 i = 0;
      FieldToolsButton    oButton = null;
      while( !bFound && i < listButtons.Count ) {
        if ( listButtons[i].ButtonType == iType ) {
          bFound  = true;
          oButton = listButtons[i];
        }
        i++;
      }
      return oButton;
    }
  }
}
