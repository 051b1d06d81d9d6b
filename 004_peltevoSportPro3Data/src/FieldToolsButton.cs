/*
 * Holds one button of the tool strip: its rectangle, its type, its display text and the flags the
 * renderer draws from. Selected records whether the last HitTest was inside the rectangle. Clicked
 * and Checked are set from outside and act as the hover and toggle marks. HitTest also runs a
 * tooltip delay. The first hit records the time, and a later hit at least 500 ms after that sets
 * ShowToolTip. A miss resets both, so the tooltip shows only after the pointer stays over the
 * button and another HitTest arrives.
 */
using System;

namespace peltevo.SportPro3.Data {
  /// <summary>
  /// Button class for the field tools.
  /// </summary>
  public class FieldToolsButton
  {
    // Variables
    private string           sText;
    private FieldRectangle   rectButton;
    private bool             bSelected;
    private bool             bClicked;
    private bool             bChecked;
    private bool             bVisible;
    private FieldTools.enButtonType         iButtonType;
    private bool  bShowToolTip;
    private bool  bStartToolTip;
    /// <summary>
    /// The time of the first hit in the current hover, used for the 500 ms tooltip delay.
    /// </summary>
    private DateTime dateStartToolTip;

    // Properties
    public  string Text
    {
      get { return sText; }
      set { sText = value; }
    }

    public  bool Selected
    {
      get { return bSelected; }
      set { bSelected = value; }
    }

    public  bool Clicked
    {
      get { return bClicked; }
      set { bClicked = value; }
    }

    public  bool Checked
    {
      get { return bChecked; }
      set { bChecked = value; }
    }

    public  bool Visible
    {
      get { return bVisible; }
      set { bVisible = value; }
    }

    public  bool ShowToolTip
    {
      get { return bShowToolTip; }
      set { bShowToolTip = value; }
    }

    public  FieldTools.enButtonType ButtonType
    {
      get {return iButtonType; }
      set { iButtonType = value;}
    }

    public FieldToolsButton(  FieldTools.enButtonType iType, string sTitle, FieldSize oSize)
    {
      iButtonType   = iType;
      // The size is fixed here; FieldTools moves the button with SetPos during layout.
      rectButton    = new FieldRectangle( new FieldPoint(0,0), oSize);
      sText         = sTitle;
      bSelected     = false;
      bClicked      = false;
      bVisible      = false;
      bChecked      = false;
      bShowToolTip  = false;
      bStartToolTip = false;
    }

    /// <summary>
    /// Reset our position
    /// </summary>
    /// <param name="oPos"></param>
    public void SetPos( FieldPoint oPos)
    {
      rectButton.Location = new FieldPoint(oPos.X, oPos.Y);
    }

    /// <summary>
    /// Check to see if the Mouse is inside of our button.
    /// </summary>
    /// <param name="oPoint"></param>
    /// <returns></returns>
    public bool HitTest( FieldPoint oPoint )
    {
      // The point is tested as a 1 by 1 rectangle against the button.
      bSelected = rectButton.IntersectsWith(new FieldRectangle(oPoint,new FieldSize(1, 1)));

      if ( bSelected ) {
        if ( !bStartToolTip ) {
          bStartToolTip   = true;
          dateStartToolTip = DateTime.Now;
        } else if ( (DateTime.Now - dateStartToolTip).TotalMilliseconds >= 500 ) {
          bShowToolTip = true;
        }
      } else {
        bStartToolTip   = false;
        bShowToolTip    = false;
      }

      return bSelected;
    }

    /// <summary>
    /// Draw your button
    /// </summary>
    /// <param name="oRender"></param>
    /// <param name="iAlpha"></param>
    public void OnPaint(RenderObjectsBase oRender, int iAlpha)
    {
      // All of the button's state flags are passed through to the renderer, which decides how each
      // one looks.
      FieldRectangle  rectLocation = new FieldRectangle( rectButton.Location, rectButton.Size);
      oRender.RenderFieldToolsButton(iButtonType, rectLocation, sText, iAlpha, bSelected, bClicked, bChecked, bShowToolTip);
    }
  }
}
