using System;
using System.Collections.Generic;

namespace peltevo.SportPro3.Data
{
  /// <summary>
  /// The library which used for every rendering objects
  /// </summary>
  public class RenderObjectsBase
  {
    /// <summary>
    /// Coefficient
    /// </summary>
    protected float fScale;

    /// <summary>
    /// Gets or sets Manager of FieldDataFactors
    /// </summary>
    /// <value>Manager of FieldDataFactors</value>
    public DrillConfig Config
    {
      get
      {
        return this.oConfig;
      }

      set
      {
        this.oConfig = value;
      }
    }

    /// <summary>
    /// Gets or sets Offset for drawing
    /// </summary>
    /// <value>Offset for drawing</value>
    public FieldPoint Offset
    {
      get
      {
        return this.oOffset;
      }

      set
      {
        this.oOffset = value;
      }
    }

    /// <summary>
    /// Gets or sets Show current layer only
    /// </summary>
    /// <value>Show current layer only</value>
    public bool ShowCurrentLayer
    {
      get
      {
        return this.bShowCurrentLayer;
      }

      set
      {
        this.bShowCurrentLayer = value;
      }
    }

    /// <summary>
    /// Gets or sets Current layer id
    /// Do not show any other layers except CurrentLayerId if ShowCurrentLayer is true.
    /// </summary>
    /// <value>Current layer id</value>
    public int CurrentLayerId
    {
      get
      {
        return this.iCurrentLayerId;
      }

      set
      {
        this.iCurrentLayerId = value;
      }
    }


    /// <summary>
    /// Gets or sets The source of data for rendering
    /// </summary>
    /// <value>The source of data for rendering</value>
    public FieldData Data
    {
      get
      {
        return this.oData;
      }

      set
      {
        this.oData = value;
      }
    }

    protected DrillConfig oConfig;
    /// <summary>
    /// Offset for drawing
    /// Usefull for using on different field size
    /// </summary>
    protected FieldPoint oOffset;
    /// <summary>
    /// A source of data for rendering
    /// </summary>
    protected FieldData oData;
    protected bool bShowCurrentLayer;
    protected int iCurrentLayerId;

    /// <summary>
    /// Render all objects
    /// </summary>
    /// <param name="oFieldData">The source of data for rendering</param>
    public virtual void Render(FieldData oFieldData)
    {
      // Render keeps the given data as the current source, so later calls that take no data
      // argument, such as RenderZones, read this one.
      this.oData = oFieldData;
      // The scale must be set before lines are drawn, because GetLineWidth derives stroke width
      // and offsets from it.
      this.fScale = oFieldData.FieldHeader.Scale;

      // render zones first
      this.RenderZones();

      // render owners
      FieldData.ItemList oOwnerList = oFieldData.Items.GetItemsByOwnerNoZones();
      // Drawing order follows this comparer. The same sorted list is used for both labels and
      // owners, so the two passes stay in step.
      oOwnerList.Sort(new FieldData.ItemRenderComparer(this.oData.Images)); // sort list by type and image diemnsions

      // Owner labels are drawn before lines and owners, so lines and owner images cover them.
      if (this.Config.ShowOwners)
      {
        for (int i = 0; i < oOwnerList.Count; i++)
        {
          FieldData.Item oOwner = oOwnerList[i];
          if(!oFieldData.Layers.IsVisible(oOwner.ItemPoint.LayerId))
            continue;
          this.RenderOwnerLabel(oOwner);
        }
      }

      // render all lines ---------------------------------------------------------------------
      for (int iPointId = 0; iPointId < oFieldData.Points.Count; iPointId++)
      {
        FieldPoint oPoint = oFieldData.Points[iPointId];
        // Associations are grouped by source item for each point. The position in a group,
        // starting at 1, and the group size are passed on, so that several lines from one source
        // can be spread apart.
        Dictionary<int, FieldData.ItemAssociationList> oItemSourceHash = oFieldData.Associations.GetSourceItemsHashByPoint(oPoint);
        foreach (int iItemKey in oItemSourceHash.Keys)
        {
          FieldData.ItemAssociationList oAssLst = oItemSourceHash[iItemKey];
          for (int iAssOrder = 0; iAssOrder < oAssLst.Count; iAssOrder++)
          {
            FieldData.ItemAssociation oAss = oAssLst[iAssOrder];
            // Visibility is taken from the source item's layer, not from the layer of the line
            // item.
            if(!oFieldData.Layers.IsVisible(oAss.SourceItem.ItemPoint.LayerId))
              continue;
            this.RenderAssociation(oAss, iAssOrder + 1, oAssLst.Count);
          }
        }
      }

      // render players first, then balls on top
      if (this.Config.ShowOwners)
      {
        for (int i = 0; i < oOwnerList.Count; i++)
        {
          FieldData.Item oOwner = oOwnerList[i];
          // Balls are skipped in this pass and drawn in their own pass below, so they always end
          // up above players, markers and labels.
          if(oOwner.ItemType == enItemType.Ball)
            continue;
          if(!oFieldData.Layers.IsVisible(oOwner.ItemPoint.LayerId))
            continue;
          this.RenderOwner(oOwner);
        }
        
        // The ball pass reads balls by type and checks layer visibility as the owner pass does.
        // Every item returned must really be an ItemBall, or the cast throws.
        oOwnerList = oFieldData.Items.GetItemsByType(enItemType.Ball);
        for (int i = 0; i < oOwnerList.Count; i++)
        {
          FieldData.ItemBall oOwner = (FieldData.ItemBall)oOwnerList[i];
          if(!oFieldData.Layers.IsVisible(oOwner.ItemPoint.LayerId))
            continue;
          this.RenderBall(oOwner);
        }
      }      
    }

    /// <summary>
    /// Render a part of objects
    /// </summary>
    /// <param name="oFieldData">The source of data for rendering</param>
    /// <param name="oList">A source of list of items</param>
    public virtual void RenderOwnerList(FieldData oFieldData, FieldData.ItemList oList)
    {
      this.oData = oFieldData;
      // Zones are drawn here only when zone display is on. Render draws them in every case and
      // leaves the choice to RenderZones per image type.
      if(this.Config.CanShowZones)
        this.RenderZones();

      // The caller's list is sorted in place, so its order changes.
      oList.Sort(new FieldData.ItemRenderComparer(this.oData.Images)); // sort list by type and image diemnsions
      this.RenderOwnerListLabels(oFieldData, oList);
      // render all owners 
      for (int i = 0; i < oList.Count; i++)
      {
        FieldData.Item oOwner = oList[i];
        if(!this.oData.Layers.IsVisible(oOwner.ItemPoint.LayerId))
          continue;
        this.RenderOwner(oOwner);
      }
    }


    /// <summary>
    /// Render a part of objects
    /// !!! WORKS ONLY FOR INDIVIDUAL/PROCEDURAL DRILLS
    /// </summary>
    /// <param name="oFieldData">The source of data for rendering</param>
    /// <param name="oList">A source of list of items</param>
    public virtual void RenderOwnerListNoZone(FieldData oFieldData, FieldData.ItemList oList)
    {
      this.oData = oFieldData;

      oList.Sort(new FieldData.ItemRenderComparer(this.oData.Images)); // sort list by type and image diemnsions
      this.RenderOwnerListLabels(oFieldData, oList);
      // render all owners 
      for (int i = 0; i < oList.Count; i++)
      {
        FieldData.Item oOwner = oList[i];
        if(!this.oData.Layers.IsVisible(oOwner.ItemPoint.LayerId))
          continue;
        this.RenderOwner(oOwner);
      }
    }

    /// <summary>
    /// Render a part object labels
    /// !!! WORKS ONLY FOR INDIVIDUAL/PROCEDURAL DRILLS
    /// </summary>
    /// <param name="oFieldData">The source of data for rendering</param>
    /// <param name="oList">A source of list of items</param>
    public virtual void RenderOwnerListLabels(FieldData oFieldData, FieldData.ItemList oList)
    {
      this.oData = oFieldData;
      // render all owners 
      for (int i = 0; i < oList.Count; i++)
      {
        FieldData.Item oOwner = oList[i];
        if(!this.oData.Layers.IsVisible(oOwner.ItemPoint.LayerId))
          continue;

        this.RenderOwnerLabel(oOwner);
      }
    }
    /// <summary>
    /// Draws only the association lines for one play frame, and keeps the current scale. Frame 0
    /// draws every visible line, whatever PlayLineMode says.
    /// </summary>
    public virtual void RenderLines(FieldData oFieldData, int iFrame)
    {
      this.oData = oFieldData;
      this.fScale = oFieldData.FieldHeader.Scale;

      // render all lines ---------------------------------------------------------------------
      for (int iPointId = 0; iPointId < oFieldData.Points.Count; iPointId++)
      {
        FieldPoint oPoint = oFieldData.Points[iPointId];
        Dictionary<int, FieldData.ItemAssociationList> oItemSourceHash = oFieldData.Associations.GetSourceItemsHashByPoint(oPoint);
        foreach (int iItemKey in oItemSourceHash.Keys)
        {
          FieldData.ItemAssociationList oAssLst = oItemSourceHash[iItemKey];
          for (int iAssOrder = 0; iAssOrder < oAssLst.Count; iAssOrder++)
          {
            FieldData.ItemAssociation oAss = oAssLst[iAssOrder];
            if(!oFieldData.Layers.IsVisible(oAss.SourceItem.ItemPoint.LayerId))
              continue;
            if(this.CanRenderLine(oAss, iFrame) || iFrame == 0)
              this.RenderAssociation(oAss, iAssOrder + 1, oAssLst.Count);
          }
        }
      }
    }

    /// <summary>
    /// Render owner if its type is defined
    /// </summary>
    /// <param name="oItem">The drawing object</param>
    public virtual void RenderOwner(FieldData.Item oItem)
    {
      switch (oItem.ItemType)
      {
        case enItemType.Player:
          this.RenderPlayer((FieldData.ItemPlayer)oItem);
          break;

        case enItemType.Ball:
          this.RenderBall((FieldData.ItemBall)oItem);
          break;

        case enItemType.Marker:
          this.RenderMaker((FieldData.ItemMarker)oItem);
          break;

        case enItemType.Label:
          this.RenderLabel((FieldData.ItemLabel)oItem);
          break;

        case enItemType.Zone:
          // for zones render them if their image kind may be shown
          ImageInfo oImage = this.oData.Images.GetById(oItem.ImageId);
          // A zone is shown only when the display flag matching its image kind is set: vector
          // zones need CanShowZones, file images need CanShowImages. This assumes GetById found an
          // image.
          if ((this.Config.CanShowZones && oImage.ImageType == enImageType.Vector) || (this.Config.CanShowImages && oImage.ImageType == enImageType.ImageFile))
            this.RenderZone((FieldData.ItemZone)oItem);
          break;

        case enItemType.Line:
        case enItemType.Delay:
          break;
      }
    }

    /// <summary>
    /// Render zone if its type is defined
    /// </summary>
    public virtual void RenderZones()
    {
      FieldData.ItemList oZoneList = this.oData.Items.GetItemsByType(enItemType.Zone);
      for (int i = 0; i < oZoneList.Count; i++)
      {
        FieldData.Item oZone = oZoneList[i];
        if(!this.oData.Layers.IsVisible(oZone.ItemPoint.LayerId))
          continue;
        ImageInfo oImage = this.oData.Images.GetById(oZone.ImageId);

        // A zone with ImageId -1 and no stored image falls back to its own ZoneImage. Any other
        // missing image is still null on the next line.
        if(oImage==null&&oZone.ImageId==-1)
          oImage = ((FieldData.ItemZone)oZone).ZoneImage;

        if ((this.Config.CanShowZones && oImage.ImageType == enImageType.Vector) || (this.Config.CanShowImages && oImage.ImageType == enImageType.ImageFile))
          this.RenderZone((FieldData.ItemZone)oZone);
      }
    }

    /// <summary>
    /// Render association line with ball
    /// !!! It has common logic for every derived class
    /// It's not recommended to override this function in derived class
    /// </summary>
    /// <param name="oAss">A line
    ///                 oAss.SourceItem - an object which owns the butting point (could be line, ball or player)
    ///                 oAss.TargetItem - a line with definide property LineType and etc.
    /// </param>
    /// <param name="iCurrent">iCurrent - current order for rendering multi-lines</param>
    /// <param name="iTotal">iTotal - total lines</param>
    protected virtual void RenderAssociation(FieldData.ItemAssociation oAss, int iCurrent, int iTotal)
    {
      // Associations marked NotRendered are skipped completely, including their selection marks.
      if (oAss.NotRendered)
        return;

      // The selection is drawn before the line itself, so the line is painted over it.
      if (oAss.IsSelected)
        this.RenderAssociationSelection(oAss);

      // The mode branches are exclusive. A LineToPoint association with CanShowLines off draws
      // nothing, because later branches check only their own mode.
      if (oAss.AssociationMode == enAssociationMode.Normal && this.Config.CanShowLines)
      {
        // Only line targets that are not hidden are drawn. RenderLine and its helpers cast the
        // target to ItemLine.
        if (oAss.TargetItem.ItemType == enItemType.Line && !oAss.TargetItem.Hidden)
          this.RenderLine(oAss, iCurrent, iTotal);
      }
      else if (oAss.AssociationMode == enAssociationMode.Delay && this.Config.CanShowDelay)
      {
        this.RenderDelayLine(oAss);
      }
      else if (oAss.AssociationMode == enAssociationMode.Tag && this.Config.CanShowTags)
      {
        this.RenderTagLine(oAss);
      }
      else if (oAss.AssociationMode == enAssociationMode.Direction && this.Config.ShowLines)
      {
        this.RenderDirectionLine(oAss);
      }
      else if (oAss.AssociationMode == enAssociationMode.Label && this.Config.CanShowFreeLines)
      {
        this.RenderFreeLine(oAss);
      }
    }

    /// <summary>
    /// Render association line with ball
    /// !!! It has common logic for every derived class
    /// It's not recommended to override this function in derived class
    /// </summary>
    /// <param name="oAss">A line
    ///                 oAss.SourceItem - an object which owns the butting point (could be line, ball or player)
    ///                 oAss.TargetItem - a line with definide property LineType and etc.
    /// </param>
    /// <param name="iCurrent">iCurrent - current order for rendering multi-lines</param>
    /// <param name="iTotal">iTotal - total lines</param>
    public virtual void RenderLine(FieldData.ItemAssociation oAss, int iCurrent, int iTotal)
    {
      // Associations that share a point with another are not drawn by this method.
      if(oAss.HasSharedPoint())
        return;
      this.RenderLineSytles(oAss, iCurrent);
      // Lines whose base type is ReceiveBall never get the drag selection mark.
      if (oAss.TargetItem.ItemPoint.IsSelected&&((FieldData.ItemLine)oAss.TargetItem).LineType.BaseType != enBaseLineType.ReceiveBall)
        this.RenderLineSelection(oAss);
    }

    /// <summary>
    /// Render labels for owners.
    /// </summary>
    /// <param name="oItem">Owner</param>
    protected virtual void RenderOwnerLabel(FieldData.Item oItem)
    {
      switch (oItem.ItemType)
      {
        case enItemType.Player:
          if(this.Config.CanShowLabelPlayers)
            this.RenderPlayerLabel((FieldData.ItemPlayer)oItem);
          break;

        case enItemType.Ball:
          if(this.Config.CanShowLabelBalls)
            this.RenderBallLabel((FieldData.ItemBall)oItem);
          break;

        case enItemType.Marker:
          if(this.Config.CanShowLabelMakers)
            this.RenderMakerLabel((FieldData.ItemMarker)oItem);
          break;

        case enItemType.Line:
          break;
      }
    }
    /// <summary>
    /// When iFrame == 0 render lines depending on PlayLinemode
    /// When iFrame != 0 given parameter configures lines which will be rendered
    /// iFrame is a number  
    /// </summary>
    /// <param name="oAss">An association link</param>
    /// <param name="iFrame">Indicates which lines should be rendered if iFrame does not equal 0</param>
    private bool CanRenderLine(FieldData.ItemAssociation oAss, int iFrame)
    {
      bool bCanDraw = false;
      if (oAss.AssociationMode == enAssociationMode.Normal)
      {
        FieldData.ItemAssociation oCurrentAss;
        // Finds the association the owner is on at this frame. When there is none, only mode All
        // draws. Associations that are not LineToPoint always draw.
        oCurrentAss = oAss.TargetItem.Owner.FrameToAssociation(iFrame);
        if (oCurrentAss != null)
        {
          switch (this.oConfig.PlayLineMode)
          {
            case enPlayLineMode.All:
              bCanDraw = true;
              break;
            case enPlayLineMode.Active:
              if(oCurrentAss.ItemId == oAss.ItemId)
                bCanDraw = true;
              break;
            case enPlayLineMode.Last:
              // Last draws only the association just before the current one. With current OrderId
              // 5, only OrderId 4 matches.
              if(oAss.OrderId == oCurrentAss.OrderId - 1)
                bCanDraw = true;
              break;
            case enPlayLineMode.Next:
              // Next draws the current association and the one after it. With current OrderId 5,
              // OrderId 6 also matches.
              if (oCurrentAss.ItemId == oAss.ItemId)
              {
                bCanDraw = true;
              }
              else if (oAss.OrderId == oCurrentAss.OrderId + 1)
              {
                bCanDraw = true;
              }
              break;
            case enPlayLineMode.AllPlayed:
              // AllPlayed excludes the current association and AllUnPlayed excludes it too. Only
              // Active, Next and All draw it.
              if(oAss.OrderId < oCurrentAss.OrderId)
                bCanDraw = true;
              break;
            case enPlayLineMode.AllUnPlayed:
              if(oAss.OrderId > oCurrentAss.OrderId)
                bCanDraw = true;
              break;
          }
        }
        else
        {
          if(this.oConfig.PlayLineMode == enPlayLineMode.All)
            bCanDraw = true;
        }
      }
      else
      {
        bCanDraw = true;
      }

      return bCanDraw;
    }

    protected int GetLineWidth()
    {
      int iWidth;
      // The width is (scale + 1) / 2 rounded, and never less than 1. Scale 3 gives 2, and scale 0
      // gives 0.5, which rounds to 0 (to even) and is raised to 1.
      iWidth = (int)Math.Round((this.fScale + 1.0f) * 0.5f);
      if (iWidth <= 0)
        iWidth = 1;
      return iWidth;
    }

    /// <summary>
    /// Render line according line style
    /// </summary>
    /// <param name="oAss">A line</param>
    /// <param name="iCurrent">Iterator of multi-line</param>
    protected virtual void RenderLineSytles(FieldData.ItemAssociation oAss, int iCurrent)
    {
      // When both ends carry arrows, parallel lines are not offset, and every line after the first
      // is drawn in the same place.
      int iCurrent_2 = iCurrent;
      if (iCurrent_2 > 1)
      {
        if(((FieldData.ItemLine)oAss.TargetItem).ArrowHeadStart == enLineCap.Arrow && ((FieldData.ItemLine)oAss.TargetItem).ArrowHeadEnd == enLineCap.Arrow)
          iCurrent_2 = 0;
      }


      int iLineWidth = this.GetLineWidth();
      // The gap between parallel lines is three times the line width, capped at 6. Width 1 gives
      // 3, and width 2 or more gives 6.
      int iTestLineOffset = iLineWidth * 3;
      if(iTestLineOffset > 6)
        iTestLineOffset = 6;


      FieldPoint oStartPoint;
      FieldPoint oEndPoint;

      int iTestStartOffset = 0;
      // The end is pulled back a further 2 * gap * (order - 1). With gap 6, the third line ends 24
      // units earlier. The first line and order 0 get no extra pull-back.
      if (iCurrent_2 > 1)
        iTestStartOffset = (iTestLineOffset * 2) * (iCurrent_2 - 1);

      // calculate point for drawing start point
      if(oAss.SourceItem.IsLine())
      {
        oStartPoint = new FieldPoint(oAss.SourceX, oAss.SourceY);
      }
      else
      {
        oStartPoint = this.SetLineStart(oAss, oAss.SourceItem.ItemPoint.Wi / 4);
      }

      // calculate point for drawing end point
      if(oAss.TargetItem.IsLine())
      {
        oEndPoint = this.SetLineEnd(oAss, iTestStartOffset + 4);
      }
      else
      {
        oEndPoint = this.SetLineEnd(oAss, iTestStartOffset + oAss.TargetItem.ItemPoint.Wi / 4);
      }

      // A style with no case here draws nothing.
      switch (((FieldData.ItemLine)oAss.TargetItem).LineType.LineStyleId)
      {
        case enBaseLineStyles.Solid:
          this.RenderLineStyleSolid(oAss, oStartPoint, oEndPoint, this.Config.Alpha);
          break;
        case enBaseLineStyles.Dash:
          this.RenderLineStyleDash(oAss, oStartPoint, oEndPoint, this.Config.Alpha);
          break;
        case enBaseLineStyles.Shape:
          this.RenderLineStyleShape(oAss, oStartPoint, oEndPoint, this.Config.Alpha);
          break;
        case enBaseLineStyles.ShapeSolidLine:
          this.RenderLineStyleShapeWithSolidLine(oAss, oStartPoint, oEndPoint, this.Config.Alpha);
          break;
        case enBaseLineStyles.ShapeDashLine:
          this.RenderLineStyleShapeWithDashedLine(oAss, oStartPoint, oEndPoint, this.Config.Alpha);
          break;
        case enBaseLineStyles.DoubleLine:
          this.RenderLineStyleDoubleLine(oAss, oStartPoint, oEndPoint, this.Config.Alpha);
          break;
      }
    }

    protected virtual FieldPoint SetLineStart(FieldData.ItemAssociation oAss, int dist)
    {
      FieldData.ItemLine oLine = oAss.TargetItem as FieldData.ItemLine;
      FieldPoint oStartPoint = new FieldPoint(oAss.SourceX, oAss.SourceY);
      FieldPoint oEndPoint = new FieldPoint(oAss.TargetX, oAss.TargetY);
      // The start is moved toward the first control point it heads to: the end point for a
      // straight line, the curve for a curve, the rebound point for a rebound. Any other mode
      // keeps the raw source point.
      if (oLine.LineMode == enLineMode.Normal)
      {
        oStartPoint = LineUtils.FindLinePoint(oStartPoint.Xi, oStartPoint.Yi, oEndPoint.Xi, oEndPoint.Yi, dist);
      }
      else if (oLine.LineMode == enLineMode.Curve)
      {
        FieldPoint oDot1Point = oLine.CurvePoint;
        FieldPoint oDot2Point = oLine.CurvePoint;
        // A single-bend curve passes CurvePoint as both control points.
        if (oLine.LineType.CanCurve2nd)
          oDot2Point = oLine.CurvePoint2;
        oStartPoint = LineUtils.MoveCurve(oStartPoint.Xi, oStartPoint.Yi, oEndPoint.Xi, oEndPoint.Yi, oDot1Point.Xi, oDot1Point.Yi, oDot2Point.Xi, oDot2Point.Yi, dist, 1);
      }
      else if (oLine.LineMode == enLineMode.Rebound)
      {
        FieldPoint rebound = oLine.CurvePoint;
        oStartPoint = LineUtils.FindLinePoint(oStartPoint.Xi, oStartPoint.Yi, rebound.Xi, rebound.Yi, dist);
      }
      return oStartPoint;
    }
    protected virtual FieldPoint SetLineEnd(FieldData.ItemAssociation oAss, int dist)
    {
      FieldData.ItemLine oLine = oAss.TargetItem as FieldData.ItemLine;
      FieldPoint oStartPoint = new FieldPoint(oAss.SourceX, oAss.SourceY);
      FieldPoint oEndPoint = new FieldPoint(oAss.TargetX, oAss.TargetY);
      if (oLine.LineMode == enLineMode.Normal)
      {
        oEndPoint = LineUtils.FindLinePoint(oEndPoint.Xi, oEndPoint.Yi, oStartPoint.Xi, oStartPoint.Yi, dist);
      }
      else if (oLine.LineMode == enLineMode.Curve)
      {
        FieldPoint oDot1Point = oLine.CurvePoint;
        FieldPoint oDot2Point = oLine.CurvePoint;
        if (oLine.LineType.CanCurve2nd)
          oDot2Point = oLine.CurvePoint2;
        // The end is found by stepping back from the last curve segment, so the segment count must
        // be computed with the same control points and distance first.
        int segments = LineUtils.CurveSegments(oStartPoint.Xi, oStartPoint.Yi, oEndPoint.Xi, oEndPoint.Yi, oDot1Point.Xi, oDot1Point.Yi, oDot2Point.Xi, oDot2Point.Yi, dist);
        oEndPoint = LineUtils.MoveCurve(oStartPoint.Xi, oStartPoint.Yi, oEndPoint.Xi, oEndPoint.Yi, oDot1Point.Xi, oDot1Point.Yi, oDot2Point.Xi, oDot2Point.Yi, dist, segments - 1);
      }
      else if (oLine.LineMode == enLineMode.Rebound)
      {
        FieldPoint rebound = oLine.CurvePoint;
        oEndPoint = LineUtils.FindLinePoint(oEndPoint.Xi, oEndPoint.Yi, rebound.Xi, rebound.Yi, dist);
      }
      return oEndPoint;
    }

    /// <summary>
    /// Virtual functions for rendering different objects
    /// </summary>
    /// <param name="oItem">The source of rendering</param>
    protected virtual void RenderPlayer(FieldData.ItemPlayer oItem)
    {
    }

    /// <summary>
    /// Virtual functions for rendering different objects
    /// </summary>
    /// <param name="oItem">The source of rendering</param>
    protected virtual void RenderBall(FieldData.ItemBall oItem)
    {
    }

    /// <summary>
    /// Virtual functions for rendering different objects
    /// </summary>
    /// <param name="oItem">The source of rendering</param>
    protected virtual void RenderMaker(FieldData.ItemMarker oItem)
    {
    }

    /// <summary>
    /// Virtual functions for rendering different objects
    /// </summary>
    /// <param name="oItem">The source of rendering</param>
    protected virtual void RenderLabel(FieldData.ItemLabel oItem)
    {
    }

    /// <summary>
    /// Virtual functions for rendering different objects
    /// </summary>
    /// <param name="oItem">The source of rendering</param>
    protected virtual void RenderZone(FieldData.ItemZone oItem)
    {
    }

    /// <summary>
    /// Virtual functions for rendering different object labels
    /// </summary>
    /// <param name="oItem">The source of rendering</param>
    protected virtual void RenderPlayerLabel(FieldData.ItemPlayer oItem)
    {
    }

    /// <summary>
    /// Virtual functions for rendering different object labels
    /// </summary>
    /// <param name="oItem">The source of rendering</param>
    protected virtual void RenderBallLabel(FieldData.ItemBall oItem)
    {
    }

    /// <summary>
    /// Virtual functions for rendering different object labels
    /// </summary>
    /// <param name="oItem">The source of rendering</param>
    protected virtual void RenderMakerLabel(FieldData.ItemMarker oItem)
    {
    }

    /// <summary>
    /// Render line selection. This function is being calling when association is clicked
    /// AssociatedLine is a current line
    /// Render some 'stick-out' graphic above 
    /// </summary>
    /// <param name="oAss">An association</param>
    protected virtual void RenderAssociationSelection(FieldData.ItemAssociation oAss)
    {
    }

    /// <summary>
    /// Render line selection. This function is being calling when LINE is dragged
    /// </summary>
    /// <param name="oAss">An association link</param>
    protected virtual void RenderLineSelection(FieldData.ItemAssociation oAss)
    {
    }

    /// <summary>
    /// Render line selection. This function is being calling when point is in RectanglePart of BoundingRectangle
    /// </summary>
    /// <param name="oAss">An association link</param>
    protected virtual void RenderLineSelectionArea(FieldData.ItemAssociation oAss)
    {
    }

    /// <summary>
    /// Render line between delays
    /// </summary>
    /// <param name="oAss">An association link</param>
    protected virtual void RenderDelayLine(FieldData.ItemAssociation oAss)
    {
    }

    /// <summary>
    /// Render line between tags
    /// </summary>
    /// <param name="oAss">An association link</param>
    protected virtual void RenderTagLine(FieldData.ItemAssociation oAss)
    {
    }

    /// <summary>
    /// Render direction line
    /// </summary>
    /// <param name="oAss">An association link</param>
    protected virtual void RenderDirectionLine(FieldData.ItemAssociation oAss)
    {
    }

    /// <summary>
    /// Render line with label
    /// </summary>
    /// <param name="oAss">An association link</param>
    protected virtual void RenderFreeLine(FieldData.ItemAssociation oAss)
    {
      if (oAss.TargetItem.ItemPoint.IsSelected)
        this.RenderLineSelection(oAss);
      FieldPoint oStartPoint;
      FieldPoint oEndPoint;

      // This offset is never changed, so free lines are never spread apart.
      int iTestStartOffset = 0;

      // calculate point for drawing start point
      if(oAss.SourceItem.IsLine())
      {
        // Free lines are always straight between source and target, whatever their line mode. The
        // start stays on the source when the source is a line.
        oStartPoint = LineUtils.FindLinePoint(oAss.SourceXi, oAss.SourceYi, oAss.TargetXi, oAss.TargetYi, 0);
      }
      else
      {
        oStartPoint = LineUtils.FindLinePoint(oAss.SourceXi, oAss.SourceYi, oAss.TargetXi, oAss.TargetYi, oAss.SourceItem.ItemPoint.Wi / 4);
      }

      // calculate point for drawing end point
      if(oAss.TargetItem.IsLine())
      {
        oEndPoint = LineUtils.FindLinePoint(oAss.TargetXi, oAss.TargetYi, oAss.SourceXi, oAss.SourceYi, iTestStartOffset + 4);
      }
      else
      {
        oEndPoint = LineUtils.FindLinePoint(oAss.TargetXi, oAss.TargetYi, oAss.SourceXi, oAss.SourceYi, iTestStartOffset + oAss.TargetItem.ItemPoint.Wi / 4);
      }

      this.RenderLineLabel(oAss, oStartPoint, oEndPoint);
    }

    #region Virtual functions for rendering lines or rects for moving and chosing points for line creation
    /// <summary>
    /// Virtual functions for rendering move objects
    /// </summary>
    /// <param name="iMouseState">MouseState of current field logic</param>
    /// <param name="rectSelection">Selection rect</param>
    /// <param name="iMode">Current pointer mode of drill. Can be Line, Players, Balls, etc.</param>
    /// <param name="iAssMode">Current association mode. Can be SimpleLine, PassingLine, LinkingLine, etc.</param>
    public virtual void RenderMove(FieldLogicBase.enMouseState iMouseState, FieldRectangle rectSelection, enPointMode iMode, enAssociationMode iAssMode)
    {
    }

    /// <summary>
    /// Virtual functions for rendering line draw
    /// </summary>
    /// <param name="iMouseState">MouseState of current field logic</param>
    /// <param name="oPointNewLineStart">The line start</param>
    /// <param name="oPointNewLineEnd">The line end</param>
    /// <param name="oSelectedPoint">Points for line creation</param>
    /// <param name="oSelectedItemStart">The line owner</param>
    public virtual void RenderLineDraw(
      FieldLogicBase.enMouseState iMouseState,
      FieldPoint oPointNewLineStart,
      FieldPoint oPointNewLineEnd,
      FieldPoint oSelectedPoint,
      FieldData.Item oSelectedItemStart)
    {
    }

    /// <summary>
    /// Virtual functions for rendering zoom
    /// </summary>
    /// <param name="iMouseState">MouseState of current field logic</param>
    /// <param name="rectSelection">Selection rect</param>
    public virtual void RenderZoom(FieldLogicBase.enMouseState iMouseState, FieldRectangle rectSelection)
    {      
    }

    /// <summary>
    /// Virtual functions for rendering zone resize
    /// </summary>
    /// <param name="iMouseState">MouseState of current field logic</param>
    /// <param name="oPoint">Current resize point</param>
    /// <param name="aZoneResize">Rectangles of points for resize</param>
    public virtual void RenderZone(FieldLogicBase.enMouseState iMouseState, FieldPoint oPoint, FieldRectangle[] aZoneResize)
    {      
    }
    #endregion

    #region Virtual functions for rendering field tools

    /// <summary>
    /// Virtual functions for rendering slider
    /// </summary>
    /// <param name="rect">Rect of slider</param>
    /// <param name="iAlpha">Transparent</param>
    /// <param name="fThumbPos">Thumb position relative to slider wide from 0.0f to 1.0f</param>
    /// <param name="sizeThumb">Thumb size</param>
    /// <param name="iPadding">Padding around buttons and pointer</param>
    /// <param name="sMinLabel">Left button text</param>
    /// <param name="sMaxLabel">Right button text</param>
    /// <param name="sCurrent">Current position text</param>
    public virtual void RenderSlider(FieldRectangle rect, int iAlpha, float fThumbPos, FieldSize sizeThumb, int iPadding, string sMinLabel, string sMaxLabel, string sCurrent)
    {     
    }

    /// <summary>
    /// Virtual functions for rendering slider
    /// </summary>
    /// <param name="rect">Rect of slider</param>
    /// <param name="iAlpha">Transparent</param>
    public virtual void RenderFieldTools(FieldRectangle rect, int iAlpha)
    {     
    }

    /// <summary>
    /// Virtual functions for rendering button which in the field toolbar
    /// </summary>
    /// <param name="iType">Type of button. Function must return correct rectangle in array of rectangles</param>
    /// <param name="rect">Rect of button</param>
    /// <param name="sText">Text on button</param>
    /// <param name="iAlpha">Transparent</param>
    /// <param name="bSelected">Is mouse hoover button</param>
    /// <param name="bClicked">Is button clicked</param>
    /// <param name="bChecked">Is button checked</param>
    public virtual void RenderFieldToolsButton(FieldTools.enButtonType iType, FieldRectangle rect, string sText, int iAlpha, bool bSelected, bool bClicked, bool bChecked, bool bShowText)
    {     
    }  
    #endregion
    

    #region Virtual functions for rendering lines styles

    protected virtual void RenderLineStyleSolid(FieldData.ItemAssociation oAss, FieldPoint oStartPoint, FieldPoint oEndPoint, int alpha)
    {   
    }

    protected virtual void RenderLineStyleDash(FieldData.ItemAssociation oAss, FieldPoint oStartPoint, FieldPoint oEndPoint, int alpha)
    {   
    }

    protected virtual void RenderLineStyleShape(FieldData.ItemAssociation oAss, FieldPoint oStartPoint, FieldPoint oEndPoint, int alpha)
    {
    }

    protected virtual void RenderLineStyleShapeWithSolidLine(FieldData.ItemAssociation oAss, FieldPoint oStartPoint, FieldPoint oEndPoint, int alpha)
    {
    }

    protected virtual void RenderLineStyleShapeWithDashedLine(FieldData.ItemAssociation oAss, FieldPoint oStartPoint, FieldPoint oEndPoint, int alpha)
    {
    }

    protected virtual void RenderLineStyleDoubleLine(FieldData.ItemAssociation oAss, FieldPoint oStartPoint, FieldPoint oEndPoint, int alpha)
    {
    }

    /// <summary>
    /// Render label on free floating text line
    /// </summary>
    /// <param name="oAss">An association</param>
    /// <param name="oStartPoint">The start of line</param>
    /// <param name="oEndPoint">The end of line</param>
    protected virtual void RenderLineLabel(FieldData.ItemAssociation oAss, FieldPoint oStartPoint, FieldPoint oEndPoint)
    {   
    }
    #endregion

    #region render zone mode
    public virtual void RenderZoneMode(FieldSize size)
    {
    }
    #endregion
   }
}
