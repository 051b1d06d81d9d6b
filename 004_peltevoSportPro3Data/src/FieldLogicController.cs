/*
 * Routes mouse, keyboard and paint events for a field editor to one of several interchangeable
 * interaction handlers, and builds the floating tool bar and right-click menus that edit the
 * shared field data. The controller keeps one handler instance per interaction kind, all built
 * over the same FieldData, FieldInfo and FieldViewController, plus a single current-handler
 * reference that events are forwarded to. Tool-bar buttons and menu choices either swap that
 * reference (to a drawing, free-drawing, play or zoom handler) or change items directly, record
 * UndoItem or UndoPoint entries in Data.UndoList, and rebuild frames through Data.RefreshFrames.
 * When a temporary handler goes idle after a mouse release, control falls back to the Move or Zone
 * handler that matches Mode. The right-click menu dictionary is rebuilt on each right click; the
 * Menu* methods then mark entries visible, and ProcessMenuItem acts on the entry the user picks.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace peltevo.SportPro3.Data 
{
    /// <summary>
    /// Derives from FieldLogicBase itself, so the view can drive it like any single handler while
    /// it delegates each event internally to whichever handler is current.
    /// </summary>
    public class FieldLogicController : FieldLogicBase
    {
		 //======================================
        private enControllerMode				    iMode;
		  /// <summary>
		  /// Floating tool bar. It sees every press in MouseDown before the current handler does,
		  /// and in Move or Zone mode it also gets mouse moves first.
		  /// </summary>
		  private FieldTools					          oFieldTools;
        /// <summary>
        /// The handler that receives forwarded events. It is only ever set to one of the instances
        /// below; no other handler object is created after the constructor.
        /// </summary>
        private FieldLogicBase					    oFieldLogicCurrent;
        /// <summary>
        /// Base handler for Move mode. MouseUp and SetPlayFrame(0) return to it when Mode is Move.
        /// </summary>
        private FieldLogicMove						 oFieldLogicMove;
		  private FieldLogicDraw						 oFieldLogicDraw;
		  private FieldLogicDelay					    oFieldLogicDelay;
		  private FieldLogicTags						 oFieldLogicTag;
		  private FieldLogicDirection			    oFieldLogicDirection;
        /// <summary>
        /// Base handler for Zone mode. MouseUp and SetPlayFrame(0) return to it when Mode is Zone.
        /// </summary>
        private FieldLogicZone                oFieldLogicZone;
        private FieldLogicFreeDraw            oFieldLogicFreeDraw;
        private FieldLogicZoomIn              oFieldLogicZoomIn;
        private FieldLogicZoomOut             oFieldLogicZoomOut;
        private FieldLogicMoveField           oFieldLogicMoveField;
        /// <summary>
        /// Playback handler. While it is current, MouseMove skips the tool bar and MouseUp never
        /// swaps it back to a base handler. Only SetPlayFrame(0), a mode method or a tool or menu
        /// action replaces it.
        /// </summary>
        private FieldLogicPlay				       oFieldLogicPlay;
        //======================================
		  private Dictionary<enFieldItemMenu, MenuStatus> htMenuList;
        //======================================
		  private Dictionary<FieldTools.enButtonType, bool>	dictTooButtons;
        /// <summary>
        /// Enable flags for each tool button. ShowToolsMove and ShowToolsZone recompute them and
        /// push them to oFieldTools. Replacing the dictionary through the setter changes what those
        /// methods write into and read from.
        /// </summary>
        public Dictionary<FieldTools.enButtonType, bool>	TooButtons                 {get  {return dictTooButtons;}  set  { dictTooButtons = value;}}
        /// <summary>
        /// The setter only stores the value. Unlike MoveMode, ZoneMode and the zoom methods, it
        /// does not swap the current handler.
        /// </summary>
        public enControllerMode             Mode                       { get { return iMode; } set { iMode = value; } }
        /// <summary>
        /// Returns null until the first right click, because InitMenu is what creates the
        /// dictionary. Each later right click replaces it with a new one.
        /// </summary>
        public Dictionary<enFieldItemMenu, MenuStatus> MenuList { get { return htMenuList; } }



        /// <summary>
        /// Every handler is built over the same data, info and view controller, so an edit made
        /// through one handler is visible to the others. The controller starts in Move mode with
        /// the Move handler current and all seven seeded tool-button flags off.
        /// </summary>
        public FieldLogicController(FieldData oData, FieldInfo oInfo, FieldViewController oCtrl)
        {
            Info = oInfo;
            this.Data = oData;
            this.CanPaint = true;
            this.ViewCtrl = oCtrl;

				//Create tools
				oFieldTools = new FieldTools();

            //Create Logic as used
            oFieldLogicMove = new FieldLogicMove(oData, oInfo, oCtrl);
            oFieldLogicDraw = new FieldLogicDraw(oData, oInfo, oCtrl);
            oFieldLogicDelay = new FieldLogicDelay(oData, oInfo, oCtrl);
				oFieldLogicTag = new FieldLogicTags(oData, oInfo, oCtrl);
            oFieldLogicFreeDraw = new FieldLogicFreeDraw(oData, oInfo, oCtrl);
				oFieldLogicDirection = new FieldLogicDirection(oData, oInfo, oCtrl);
            oFieldLogicPlay = new FieldLogicPlay(oData, oInfo, oCtrl);
            oFieldLogicZone = new FieldLogicZone(oData, oInfo, oCtrl);
            oFieldLogicZoomIn = new FieldLogicZoomIn(oData, oInfo, oCtrl);
            oFieldLogicZoomOut = new FieldLogicZoomOut(oData, oInfo, oCtrl);
            oFieldLogicMoveField = new FieldLogicMoveField(oData, oInfo, oCtrl);
            oFieldLogicPlay.ShowOwners = true;

            //Set current logic
            oFieldLogicCurrent = oFieldLogicMove;

				//Init tooms button list
				dictTooButtons = new Dictionary<FieldTools.enButtonType, bool>();
				// These seven keys are the ones ShowToolsMove recomputes. Indexer writes elsewhere
				// add any other key the first time they run.
				dictTooButtons.Add(FieldTools.enButtonType.DrawLine, false);
				dictTooButtons.Add(FieldTools.enButtonType.DrawDelayLine, false);
				dictTooButtons.Add(FieldTools.enButtonType.DrawTagLine, false);
				dictTooButtons.Add(FieldTools.enButtonType.Speed, false);
				dictTooButtons.Add(FieldTools.enButtonType.Properties, false);
            dictTooButtons.Add(FieldTools.enButtonType.RotationSpeed, false);
				dictTooButtons.Add(FieldTools.enButtonType.DrawDirectionLine, false);

            Mode = enControllerMode.Move;
        }

        //======================================
        public override bool MouseUp(FieldPoint e)
        {
            //Notify the current logic class of the event
            bool bRetval = true;

            // The tool bar only gets the release when the current handler is idle (no gesture
            // under way) and the bar is active. Its MouseUp returns the button type that was hit,
            // and ProcessToolAction dispatches on it with the same point.
            if ((this.oFieldLogicCurrent.MouseState == enMouseState.None) && (this.oFieldTools.State == FieldTools.enState.Active))
            {
					//Show the Tools - or.. was clicked?
					ProcessToolAction(this.oFieldTools.MouseUp(e), e);

					// The tool bar closes itself by switching its State off, which also stops
					// painting and hit tests.
					if (this.oFieldTools.State == FieldTools.enState.Off)
					{
						this.oFieldTools.State = FieldTools.enState.Off;
					}
            }
            else
            {
					// Only the Move and Zone handlers bring up the tool bar for the current
					// selection on release. Any other handler (drawing, zooming, playing) switches
					// the bar off and clears its button states before it takes the release itself.
					if ((this.oFieldLogicCurrent is FieldLogicMove) || (this.oFieldLogicCurrent is FieldLogicZone))
					{
						ShowTools(e);
					}
					else
					{
						this.oFieldTools.State = FieldTools.enState.Off;
						this.oFieldTools.ClearButtonState();
					}

					// The current handler's result becomes this method's return value.
					bRetval = this.oFieldLogicCurrent.MouseUp(e);

					// Once the handler reports no mouse state, a finished temporary gesture, such
					// as a line just drawn, hands control back to the base handler for Mode, and
					// the tool bar is rebuilt for the new selection. The play handler is exempt so
					// playback continues. In zoom or field-move modes there is no base handler to
					// restore, so the current handler stays.
					if (this.oFieldLogicCurrent.MouseState == enMouseState.None)
					{
                        if (!(this.oFieldLogicCurrent is FieldLogicPlay))
                        {
                            if (this.Mode == enControllerMode.Move)
                            {
                                if (this.oFieldLogicCurrent != this.oFieldLogicMove)
                                {
                                    //Restore the Move logic
                                    this.oFieldLogicCurrent = this.oFieldLogicMove;

                                    //if something is selected, show the buttons
                                    ShowTools(e);
                                }
                            }
                            else if (this.Mode == enControllerMode.Zone)
                            {
                                if (this.oFieldLogicCurrent != this.oFieldLogicZone)
                                {
                                    //Restore the Zone logic
                                    this.oFieldLogicCurrent = this.oFieldLogicZone;

                                    //if something is selected, show the buttons
                                    ShowTools(e);
                                }
                            }
                        }
					}
            }

            return bRetval;
        }

        /// <summary>
        /// The tool bar sees the press first. The current handler gets it only when the bar's
        /// MouseDown returns false, so a press on a tool button never also starts a drag or a
        /// selection.
        /// </summary>
        public override bool MouseDown(FieldPoint e)
        {
            //Notify the current logic class of the event
            bool bRetval = true;

            //Tools consumes event?
            if (this.oFieldTools.MouseDown(e) == false)
            {
					bRetval = this.oFieldLogicCurrent.MouseDown(e);
            }

            return bRetval;
        }

        //======================================
        public override bool MouseMove(FieldPoint e)
        {
            //Notify the current logic class of the event
            bool bRetval = false;

				// Any gesture under way switches the tool bar off, so it does not stay on screen
				// during a drag.
				if (this.oFieldLogicCurrent.MouseState != enMouseState.None)
				{
					oFieldTools.State = FieldTools.enState.Off;
				}

				if (!(this.oFieldLogicCurrent is FieldLogicPlay))
				{
					if ((this.Mode == enControllerMode.Move) || (this.Mode == enControllerMode.Zone))
					{
						// In Move or Zone mode, and not during playback, the tool bar gets the
						// move first and is told whether the handler is idle. A true result means
						// the bar used the move, and the handler is skipped.
						bRetval = this.oFieldTools.MouseMove(e, this.oFieldLogicCurrent.MouseState == FieldLogicBase.enMouseState.None);
					}
				}

				if (bRetval == false)
				{
					bRetval = this.oFieldLogicCurrent.MouseMove(e);
				}

            return bRetval;
        }
        //======================================
        public override bool MouseUpRight(FieldPoint e)
        {
            // A right-button release opens the context menu for the current Mode instead of being
            // forwarded to the handler.
            return this.ProcessMouseRightUp(e);
        }

        //======================================
        public override bool KeyDown(enKeys KeyCode, enKeys Modifiers)
        {
            //Notify the current logic class of the event
            return this.oFieldLogicCurrent.KeyDown(KeyCode, Modifiers);
        }

        //======================================
        public override bool KeyUp(enKeys KeyCode, enKeys Modifiers)
        {
            //Notify the current logic class of the event
            return this.oFieldLogicCurrent.KeyUp(KeyCode, Modifiers);
        }

        //======================================
        public override void OnPaint(RenderObjectsBase oRender)
        {
				//Normal rendering

				if (this.Mode == enControllerMode.Move)
				{
					// Move mode paints items fully opaque (255) and free lines faint (80); Zone
					// mode swaps the two values. In any other mode the render configuration keeps
					// whatever values the last Move or Zone paint left.
					oRender.Config.Alpha = 255;
					oRender.Config.FreelineAlpha = 80;
				}
				else if (this.Mode == enControllerMode.Zone)
				{
					oRender.Config.Alpha = 80;
					oRender.Config.FreelineAlpha = 255;
				}

            // Order matters: the data is rendered first, then the handler's overlay, then the tool
            // bar, so the bar sits on top. A handler whose CanPaint is false suppresses both the
            // base render and the tool bar but still draws its own overlay.
            if (this.oFieldLogicCurrent.CanPaint)
            {
                oRender.Render(Data);
            }

            //Let the logic draw something on top
            this.oFieldLogicCurrent.OnPaint(oRender);


            //Show the Tools?
            if (this.oFieldLogicCurrent.CanPaint)
            {
					this.oFieldTools.OnPaint(oRender);
            }
        }

			//=======================================
		  public void ToolsState(FieldTools.enState iState)
		  {
			  // Lets callers outside the controller switch the tool bar on or off directly,
			  // without going through a mouse event.
			  this.oFieldTools.State = iState;
		  }

        //=======================================
        public void ProcessToolAction(FieldTools.enButtonType iType, FieldPoint e)
        {
            // Handles a result from the tool bar. Drawing buttons make the matching drawing
            // handler current and start a line. Edit buttons act only when exactly one object is
            // selected. The "...Changed" results come from a slider and write its value back to
            // the object it was opened for.
            FieldData.ItemLine oLine = null;
            SelectableList listSelected = null;
				
            // The selection is gathered across all point and association modes on the current
            // layer. Most edit branches below act only when it holds exactly one entry.
            listSelected = Data.GetAllByIsSelected(enPointMode.All, enAssociationMode.All, ViewCtrl.CurrentLayer);

            switch (iType)
            {
                case FieldTools.enButtonType.DrawLine:
                    {
                        // The handler is switched before LineStart so the rest of the gesture
                        // (moves and the final release) goes to the draw handler. When that
                        // handler goes idle, MouseUp restores the base handler.
                        this.oFieldLogicCurrent = this.oFieldLogicDraw;
							   // Turns line display on so the line being drawn is visible.
							   this.ViewCtrl.View_SetOption("ShowLines", true);
                        this.oFieldLogicDraw.LineStart();
                        break;
                    }
                case FieldTools.enButtonType.DrawFreeLine:
                    {
                        this.oFieldLogicCurrent = this.oFieldLogicFreeDraw;
							   this.ViewCtrl.View_SetOption("ShowFreeLines", true);
                        // The free-draw handler takes the release point as its first point, unlike
                        // the other LineStart calls, which take no arguments.
                        this.oFieldLogicFreeDraw.LineStart(e);
                        break;
                    }
                case FieldTools.enButtonType.DrawDelayLine:
                    {
                        this.oFieldLogicCurrent = this.oFieldLogicDelay;
                        this.oFieldLogicDelay.LineStart();
                        break;
                    }
					 case FieldTools.enButtonType.DrawTagLine:
						{
							 this.oFieldLogicCurrent = this.oFieldLogicTag;
							 this.oFieldLogicTag.LineStart();
							 break;
						}
					 case FieldTools.enButtonType.DrawDirectionLine:
						{
							 this.oFieldLogicCurrent = this.oFieldLogicDirection;
							 this.oFieldLogicDirection.LineStart();
							 break;
						}
					 case FieldTools.enButtonType.ToCurve:
						{
                        // Exactly one selected object is required. The curvable lines at its point
                        // are passed on, and ProcessMenuToCurve may let the user choose among
                        // several.
                        if (listSelected.Count == 1)
                        {
                            FieldData.ItemList items = CanCurveLine(listSelected[0].GetPoint());
                            this.ProcessMenuToCurve(items, listSelected[0], e);
							 }
							 
							 break;
						}
                    case FieldTools.enButtonType.ToRebound:
                        {
                        if (listSelected.Count == 1)
                        {
                                // CanReboundLine returns an empty list when Info.CanExtendHitLine
                                // is false.
                                FieldData.ItemList items = CanReboundLine(listSelected[0].GetPoint());
                                this.ProcessMenuToRebound(items, listSelected[0], e);
                        }
                        
                        break;
						}
                    case FieldTools.enButtonType.Speed:
                        {
                            if (listSelected.Count == 1)
                            {
                            // Opens the speed slider for the selected line. The slider's result
                            // comes back later through this method as SpeedChanged.
                            this.ProcessMenuLineSpeed(listSelected[0], e);
                        }

                        break;
                    }
                    case FieldTools.enButtonType.RotationSpeed:
                        {
                        if (listSelected.Count == 1)
                        {
                            // Opens the rotation slider for the receiving association. Its result
                            // comes back later as RotationSpeedChanged.
                            this.ProcessMenuRotationSpeed(listSelected[0], e);
                        }

                        break;
                    }
                case FieldTools.enButtonType.SpeedChanged:
                    {
                        // ProcessMenuLineSpeed opens the slider with the line's ItemId, and this
                        // looks that id up through oFieldTools.SpeedItemId as a line item. The
                        // branch then returns the bar to button mode, switches it off and rebuilds
                        // the frames.
                        oLine = Data.Items.GetById(this.oFieldTools.SpeedItemId) as FieldData.ItemLine;
                        oLine.SpeedMod = this.oFieldTools.SpeedMod;
                        this.oFieldTools.Mode = FieldTools.enMode.Buttons;
							   this.oFieldTools.State = FieldTools.enState.Off;
                        Data.RefreshFrames();
                        // Called after RefreshFrames so the view's maximum play frame is taken
                        // from the rebuilt frames.
                        ViewCtrl.View_UpdatePlayMaxFrames();
                        break;
                    }
                    case FieldTools.enButtonType.RotationSpeedChanged:
                        {
                        // Here the tool bar's id is an association id (ProcessMenuRotationSpeed
                        // passes association.ItemId), and that association's target is the
                        // receiving line.
                        FieldData.ItemAssociation association = Data.Associations.GetById(this.oFieldTools.SpeedItemId);
                        FieldData.ItemLine line = (FieldData.ItemLine)association.TargetItem;
                        // The slider shows 2.25 minus the stored rotation speed, so subtracting
                        // again restores the stored scale. A stored 1.0 is shown as 1.25, and
                        // leaving the slider at 1.25 writes 1.0 back.
                        line.RotationSpeed = 2.25f - this.oFieldTools.SpeedMod;
                        this.oFieldTools.Mode = FieldTools.enMode.Buttons;
                        this.oFieldTools.State = FieldTools.enState.Off;
                        Data.RefreshFrames();
                        ViewCtrl.View_UpdatePlayMaxFrames();
                        break;
                    }
					 case FieldTools.enButtonType.DelayChanged:
						{
							 // The id comes from ProcessMenuDelayPercentage, which opens the
							 // slider with the delay association's ItemId.
							 FieldData.ItemAssociation oAssociation = Data.Associations.GetById(this.oFieldTools.SpeedItemId);

							 oAssociation.DelayPercentage = this.oFieldTools.SpeedMod;
							 // The new percentage is also copied onto the DelayFactor of the
							 // following association's frame before the frames are rebuilt.
							 oAssociation.NextAssociation.Frame.DelayFactor = oAssociation.DelayPercentage;
							 
							 this.oFieldTools.Mode = FieldTools.enMode.Buttons;
							 this.oFieldTools.State = FieldTools.enState.Off;
							 Data.RefreshFrames();
                        ViewCtrl.View_UpdatePlayMaxFrames();
							 break;
						}
					 case FieldTools.enButtonType.Properties:
						{
                        if (listSelected.Count == 1)
                        {
                            // Properties reuses the right-click path. It simulates a right release
                            // at the association's midpoint, or at the point's location, which
                            // rebuilds and shows the context menu for that spot.
                            if (listSelected[0].SelectableType == enSelectableType.Association)
                            {
                                this.MouseUpRight(((FieldData.ItemAssociation)listSelected[0]).GetMidPoint());
                            }
                            else
                            {
                                this.MouseUpRight(listSelected[0].GetPoint());
                            }
                        }

							 break;
						}
					 case FieldTools.enButtonType.ArrowHeadStart:
						{
                        if (listSelected.Count == 1)
                        {
                            // The arrow-head toggles act on the single selection directly and
                            // never show a chooser.
                            this.ProcessMenuArrowheadStart(listSelected[0]);
                        }

							 break;
						}
					 case FieldTools.enButtonType.ArrowHeadEnd:
						{
                        if (listSelected.Count == 1)
                        {
                            this.ProcessMenuArrowheadEnd(listSelected[0]);
                        }

							 break;
						}
                    case FieldTools.enButtonType.MakeFreeLine:
                        {
                            // MakeFreeLine has no action in this method.
                            break;
                        }
            }
        }

    //======================================
    public void SetPlayFrame(int iFrame)
    {
        // Any non-zero frame enters playback. The first time, it clears the selection, makes the
        // play handler current and reloads its data; later frames only move it. Frame 0 leaves
        // playback by restoring the base handler for Move or Zone mode. In any other mode the
        // current handler is left unchanged.
        if (iFrame != 0)
        {
            if (!(this.oFieldLogicCurrent is FieldLogicPlay))
            {
                this.Data.ClearSelected();
                this.oFieldLogicCurrent = this.oFieldLogicPlay;
                this.oFieldLogicPlay.UpdateData();
            }

            this.oFieldLogicPlay.SetFrame(iFrame);
        }
        else
        {
            if (this.Mode == enControllerMode.Move)
            {
                this.oFieldLogicCurrent = this.oFieldLogicMove;
            }

            else if (this.Mode == enControllerMode.Zone)
            {
                this.oFieldLogicCurrent = this.oFieldLogicZone;
            }
        }
    }

    //=======================================
    public void ZoomInMode()
    {
        // The handler is swapped and the controller's own MouseState set only on entry. Mode is
        // set even when the zoom handler was already current.
        if (!(this.oFieldLogicCurrent is FieldLogicZoomIn))
        {
            this.oFieldLogicCurrent = this.oFieldLogicZoomIn;
            this.MouseState = FieldLogicBase.enMouseState.ZoomIn;
        }

        this.Mode = enControllerMode.ZoomIn;
    }

    //=======================================
    public void ZoomOutMode()
    {
        // Mirrors ZoomInMode for zooming out, with MouseState ZoomOut.
        if (!(this.oFieldLogicCurrent is FieldLogicZoomOut))
        {
            this.oFieldLogicCurrent = this.oFieldLogicZoomOut;
            this.MouseState = FieldLogicBase.enMouseState.ZoomOut;
        }

        this.Mode = enControllerMode.ZoomOut;
    }

    //=======================================
    public void MoveMode()
    {
        // Unlike the other mode methods, this always clears the selection and resets the handler
        // and the mouse state, so calling it again while already in Move mode still drops the
        // selection.
        this.Data.ClearSelected();
        this.oFieldLogicCurrent = this.oFieldLogicMove;
        this.MouseState = FieldLogicBase.enMouseState.None;

        this.Mode = enControllerMode.Move;
    }

    //=======================================
    public void ZoneMode()
    {
        // Clears the selection on every call, swaps in the zone handler only if it is not already
        // current, and always turns free-line display on.
        this.Data.ClearSelected();
        if (!(this.oFieldLogicCurrent is FieldLogicZone))
        {
            this.oFieldLogicCurrent = this.oFieldLogicZone;
            this.MouseState = FieldLogicBase.enMouseState.None;
        }

        ViewCtrl.View_SetOption("ShowFreeLines", true);
        this.Mode = enControllerMode.Zone;
    }

    //=======================================
    public void MoveField()
    {
        // Mode changes to MoveField only when the handler is actually switched. If the field-move
        // handler is already current, Mode is left as it is.
        if (!(this.oFieldLogicCurrent is FieldLogicMoveField))
        {
            this.oFieldLogicCurrent = this.oFieldLogicMoveField;
            this.Mode = enControllerMode.MoveField;
        }
    }

    //=======================================
    public enControllerMode CurrentMode()
    {
        // Returns the same value as the Mode property.
        return this.Mode;
    }

    //=====================================
    #region Tools
    //=======================================
    private void ShowTools(FieldPoint e)
    {
        // Reset is called before either layout is built. In modes other than Move and Zone nothing
        // else is configured after it.
        this.oFieldTools.Reset();

        switch (this.Mode)
        {
            case enControllerMode.Move:
                {
                    ShowToolsMove(e);
                    break;
                }
            case enControllerMode.Zone:
                {
                    ShowToolsZone(e);
                    break;
                }
        }
    }

    //=======================================
    private void ShowToolsMove(FieldPoint e)
    {
		  SelectableList listSelected = null;

        // The Move layout counts only normal points and associations that are not labels, so
        // selecting a label or a zone never brings up the Move tool bar.
        listSelected = Data.GetAllByIsSelected(enPointMode.Normal, enAssociationMode.NoLabels, ViewCtrl.CurrentLayer);

        //If only one selected show tools
        if (listSelected.Count == 1)
        {
				// Each drawing button is enabled only when the matching handler's GetLineStartItem
				// or GetLineStartAssociation returns something.
				dictTooButtons[FieldTools.enButtonType.DrawLine] = oFieldLogicDraw.GetLineStartItem() != null;
				dictTooButtons[FieldTools.enButtonType.DrawDelayLine] = (oFieldLogicDelay.GetLineStartAssociation() != null);
				dictTooButtons[FieldTools.enButtonType.DrawTagLine]	 = (oFieldLogicTag.GetLineStartItem() != null);
				dictTooButtons[FieldTools.enButtonType.DrawDirectionLine] = (oFieldLogicDirection.GetLineStartItem() != null);
				// Speed is offered only when a line item sits at the selected point.
				dictTooButtons[FieldTools.enButtonType.Speed]	 = Data.Items.PointHasType(enItemType.Line, listSelected[0].GetPoint());
				dictTooButtons[FieldTools.enButtonType.Properties] = true;
            
            //get the associations that connects to the player
            FieldData.ItemAssociation assoc = GetReceiveAssociation(listSelected[0]);
            if (assoc != null)
            {
                // Rotation speed applies only to a Normal association whose target is a
                // ReceiveBall line. When no association is found, this flag keeps whatever value
                // it had from the previous call.
                dictTooButtons[FieldTools.enButtonType.RotationSpeed] = (assoc.AssociationMode == enAssociationMode.Normal && assoc.TargetItem.IsBaseLineType(enBaseLineType.ReceiveBall));
            }

            


            // Pushes every flag in the dictionary to the bar, including any key that ShowToolsZone
            // added.
            foreach (FieldTools.enButtonType b in dictTooButtons.Keys)
            {
                oFieldTools.SetButton(b, dictTooButtons[b]);
            }

				var FindCurve  = CanReboundLine(listSelected[0].GetPoint());
            // Rebound and curve are enabled when at least one candidate line exists. Their checked
            // state is read only when there is exactly one; otherwise they are shown unchecked.
            oFieldTools.SetButton(FieldTools.enButtonType.ToRebound, FindCurve.Count >= 1, (FindCurve.Count == 1) ? IsReboundLine(listSelected[0].GetPoint()) : false);
				
				FindCurve  = CanCurveLine(listSelected[0].GetPoint());

            oFieldTools.SetButton(FieldTools.enButtonType.ToCurve, FindCurve.Count >= 1, (FindCurve.Count == 1) ? IsCurveLine(listSelected[0].GetPoint()) : false);

            //Locate/Show buttons
            FieldPoint pointMenu = new FieldPoint(e.X + 5, e.Y - 5);
            // The bar is anchored 5 units right of and 5 units above the click, then repositioned
            // using the rectangle that View_CheckRectVisible returns for the bar's area.
            this.oFieldTools.ResetButtons(pointMenu);
            this.oFieldTools.ResetLocation(ViewCtrl.View_CheckRectVisible(this.oFieldTools.ToolRect));
        }
        else
        {
            //Close the buttons
            this.oFieldTools.State = FieldTools.enState.Off;
        }
    }

        /// <summary>
        /// For an association, returns it directly. For a point, scans the lines at that point and
        /// returns the first target association of the last ReceiveBall line found, or null if
        /// there is none.
        /// </summary>
        private FieldData.ItemAssociation GetReceiveAssociation(ISelectable selected)
        {
            FieldData.ItemAssociation assoc = null;
            if (selected.SelectableType == enSelectableType.Association)
            {
                assoc = selected as FieldData.ItemAssociation;
            }
            else
            {
                FieldData.ItemList items = Data.Items.GetItemsByTypePoint(enItemType.Line, selected.GetPoint());
                foreach (FieldData.Item item in items)
                {
                    if (item.IsBaseLineType(enBaseLineType.ReceiveBall))
                    {
                        assoc = item.TargetAssociation[0];
                    }
                }
            }

            return assoc;
        }

        /// <summary>
        /// Same as GetReceiveAssociation, except that it collects the first target association of
        /// every ReceiveBall line. A single candidate is returned directly; otherwise the view's
        /// association menu picks one, which is also the path taken when the list is empty.
        /// </summary>
        private FieldData.ItemAssociation GetReceiveAssociationMenu(ISelectable selected, FieldPoint pointScreen)
        {
            FieldData.ItemAssociation assoc = null;
            if (selected.SelectableType == enSelectableType.Association)
            {
                assoc = selected as FieldData.ItemAssociation;
            }
            else
            {
                FieldData.ItemList items = Data.Items.GetItemsByTypePoint(enItemType.Line, selected.GetPoint());

                FieldData.ItemAssociationList shortItems = new FieldData.ItemAssociationList();
                foreach (FieldData.Item item in items)
                {
                    if (item.IsBaseLineType(enBaseLineType.ReceiveBall))
                    {
                        shortItems.Add(item.TargetAssociation[0], false);
                    }
                }

                if (shortItems.Count == 1)
                {
                    assoc = shortItems[0];
                }

                else
                {
                    assoc = ViewCtrl.Menu_SelectAssociation(pointScreen, shortItems, enAssociationMode.All);
                }

                
            }

            return assoc;
        }

    //=======================================
    private void ShowToolsZone(FieldPoint e)
    {
        SelectableList listSelected = null;

        // The Zone layout considers label points and every association mode.
        listSelected = Data.GetAllByIsSelected(enPointMode.Label, enAssociationMode.All, ViewCtrl.CurrentLayer);

        //If only one selected show tools
        if (listSelected.Count == 1)
        {
            // Line-based drawing tools are always off in Zone mode. Only free drawing, when
            // CanStartLine allows it, and Properties can be enabled.
            dictTooButtons[FieldTools.enButtonType.DrawLine] = false;
            // Assigning through the indexer adds DrawFreeLine to the dictionary on first use,
            // because the constructor does not seed that key.
            dictTooButtons[FieldTools.enButtonType.DrawFreeLine] = oFieldLogicFreeDraw.CanStartLine();
            dictTooButtons[FieldTools.enButtonType.DrawDelayLine] = false;
            dictTooButtons[FieldTools.enButtonType.DrawTagLine] = false;
            dictTooButtons[FieldTools.enButtonType.DrawDirectionLine] = false;
            dictTooButtons[FieldTools.enButtonType.Speed] = false;
            dictTooButtons[FieldTools.enButtonType.Properties] = true;

            foreach (FieldTools.enButtonType b in dictTooButtons.Keys)
            {
                oFieldTools.SetButton(b, dictTooButtons[b]);
            }

            // Rebound is always disabled and unchecked in Zone mode.
            oFieldTools.SetButton(FieldTools.enButtonType.ToRebound, false, false);

            var FindCurve = CanCurveLine(listSelected[0].GetPoint());
            oFieldTools.SetButton(FieldTools.enButtonType.ToCurve, FindCurve.Count >= 1, (FindCurve.Count == 1) ? IsCurveLine(listSelected[0].GetPoint()) : false);


            //change the arrow head
            FieldData.ItemLine oLine = null;
            // The arrow-head buttons need a line: an association gives its target line, and a
            // point gives the line item located at it. If neither yields a line, the arrow buttons
            // are left as Reset set them.
            if (listSelected[0].SelectableType == enSelectableType.Association)
            {
                FieldData.ItemAssociation oAssocation = listSelected[0] as FieldData.ItemAssociation;
                oLine = oAssocation.TargetItem as FieldData.ItemLine;
            }
            else
            {
                oLine = this.Data.Items.GetItemByTypePoint(enItemType.Line, listSelected[0].GetPoint()) as FieldData.ItemLine;
            }

            if (oLine != null)
            {
                // The checked state shows whether each end currently has an arrow cap.
                oFieldTools.SetButton(FieldTools.enButtonType.ArrowHeadStart, true, (oLine.ArrowHeadStart == enLineCap.Arrow));
                oFieldTools.SetButton(FieldTools.enButtonType.ArrowHeadEnd, true, (oLine.ArrowHeadEnd == enLineCap.Arrow));
            }

            //Locate/Show buttons
            FieldPoint pointMenu = new FieldPoint(e.X + 5, e.Y - 5);
            this.oFieldTools.ResetButtons(pointMenu);
            this.oFieldTools.ResetLocation(ViewCtrl.View_CheckRectVisible(this.oFieldTools.ToolRect));
        }
        else
        {
            //Close the buttons
            this.oFieldTools.State = FieldTools.enState.Off;
        }
    }
    #endregion Tools

    //=============================================
    #region FieldItem Menu

    //=====================================
    private bool ProcessMouseRightUp(FieldPoint e)
    {
        // The menu dictionary is rebuilt with a fresh MenuStatus for every enum value on each
        // right click, before the Move or Zone menu is worked out. The method always returns true.
        bool bRetval = true;

        this.InitMenu();

        switch (this.Mode)
        {
            case enControllerMode.Move:
                {
                    this.ProcessMouseMoveMode(e);
                    break;
                }
            case enControllerMode.Zone:
                {
                    this.ProcessMouseZoneMode(e);
                    break;
                }
        }

        return bRetval;
    }

        //=====================================
        private bool ProcessMouseMoveMode(FieldPoint e)
        {
            bool bRetval = true;
            FieldPoint fieldPoint = new FieldPoint(e.X, e.Y);
            int iLineNo = 0;

            // The method does nothing while the controller itself has a mouse state, for example
            // after ZoomInMode set one.
            if (this.MouseState == enMouseState.None)
            {
                // Hit test for normal points and non-label associations on the current layer. A
                // miss shows no menu.
                ISelectable pointSelected = Data.GetByXY(e.X, e.Y, enPointMode.Normal, enAssociationMode.NoLabels, ViewCtrl.CurrentLayer);

                if (pointSelected != null)
                {
                    bool bShowMenu = true;
                    FieldData.ItemList items = null;

                    // A point contributes all items at its position. An association contributes
                    // just its source and its target item.
                    if (pointSelected.SelectableType == enSelectableType.Point)
                    {
                        items = this.Data.Items.GetItemsByPoint(pointSelected.GetPoint());
                    }
                    else
                    {
                        items = new FieldData.ItemList();
                        FieldData.ItemAssociation oAssocation = pointSelected as FieldData.ItemAssociation;

                        items.Add(oAssocation.SourceItem);
                        items.Add(oAssocation.TargetItem);
                    }

                    //Check if valid for menu
                    if (items.Count > 0)
                    {
                        // SetFieldMenuMove marks the entries and reports whether any ended up
                        // visible.
                        bShowMenu = this.SetFieldMenuMove(items, pointSelected);

                        //Can only align if more than one is selected
                        if ((pointSelected.IsSelected) && (this.Data.Points.PointsSelectedCount(enPointMode.Normal, ViewCtrl.CurrentLayer) > 1))
                        {
                            this.htMenuList[enFieldItemMenu.Align].Visible = true;
                            this.htMenuList[enFieldItemMenu.AlignLeft].Visible = true;
                            this.htMenuList[enFieldItemMenu.AlignRight].Visible = true;
                            this.htMenuList[enFieldItemMenu.AlignTop].Visible = true;
                            this.htMenuList[enFieldItemMenu.AlignBottom].Visible = true;
                            this.htMenuList[enFieldItemMenu.AlignCentreH].Visible = true;
                            this.htMenuList[enFieldItemMenu.AlignCentreV].Visible = true;
                        }
                    }
                    else
                    {
                        bShowMenu = false;
                        // A hit whose point holds no items shows no menu and only writes a trace
                        // line.
                        System.Diagnostics.Trace.WriteLine("FieldPoint has no items.", "Field Logic Item Menu");
                    }

                    //Show the Item Menu - if a selection perfomed
                    if (bShowMenu)
                    {
                        // The view returns the choice as text: a menu id, optionally followed by
                        // '-' and a line number. For example, "12-3" gives entry 12 with line
                        // number 3. An empty first part means nothing was chosen.
                        string strSelection = ViewCtrl.Menu_ShowFieldItem(fieldPoint, this.htMenuList);

                        string[] items2 = strSelection.Split('-');
                        if (items2[0] != string.Empty)
                        {
                            enFieldItemMenu iSelection = (enFieldItemMenu)int.Parse(items2[0]);
                            if (items2.Length > 1)
                            {
                                iLineNo = int.Parse(items2[1]);
                            }

                            if (iSelection != enFieldItemMenu.None)
                            {
                                this.ProcessMenuItem(iSelection, items, pointSelected, fieldPoint, iLineNo);
                            }
                        }
                    }
                    

                }

            }

            return bRetval;
        }

        //=====================================
        public bool ProcessMouseZoneMode(FieldPoint e)
        {
            // Labels take priority over zones at the click. A click on empty space still opens a
            // menu, with an empty item list, which offers only DrawLine.
            bool bRetval = true;
            FieldPoint fieldPoint = e;


            //see if we clicked a label/zone
            ISelectable pointSelected = Data.GetByXY(e.X, e.Y, enPointMode.Label, enAssociationMode.Label, ViewCtrl.CurrentLayer);
            if (pointSelected == null)
            {
                pointSelected = Data.GetByXY(e.X, e.Y, enPointMode.Zone, enAssociationMode.Label, ViewCtrl.CurrentLayer);
            }

            bool bShowMenu = true;
            FieldData.ItemList items = null;

            if (pointSelected != null)
            {

                if (pointSelected.SelectableType == enSelectableType.Point)
                {
                    items = this.Data.Items.GetItemsByPoint(pointSelected.GetPoint());
                }
                else
                {
                    // Here an association contributes only its target item, unlike Move mode,
                    // which also adds the source.
                    items = new FieldData.ItemList();
                    FieldData.ItemAssociation oAssocation = pointSelected as FieldData.ItemAssociation;

                    items.Add(oAssocation.TargetItem);
                }
            }
            else
            {
                items = new FieldData.ItemList(); 
            }

            //Check if valid for menu
                bShowMenu = this.SetFieldMenuZone(items, pointSelected);

            //Show the Item Menu - if a selection perfomed
            if (bShowMenu)
            {
                string strSelection = ViewCtrl.Menu_ShowFieldItem(fieldPoint, this.htMenuList);
                // In Zone mode the result is parsed as a bare id with no line-number part, and 0
                // is passed as the line number.
                if (strSelection.Length > 0)
                {
                    enFieldItemMenu iSelection = (enFieldItemMenu)int.Parse(strSelection);
                    if (iSelection != enFieldItemMenu.None)
                    {
                        this.ProcessMenuItem(iSelection, items, pointSelected, fieldPoint, 0);
                    }
                }
            }

            return bRetval;
        }

        //====================================
        private bool SetFieldMenuMove(FieldData.ItemList alItems, ISelectable oPoint)
        {
            // Ball, marker and player entries apply only to a clicked point, using the item of
            // each type that GetItemByType returns. Line entries apply to both points and
            // associations. The result is whether any entry ended up visible.
            if (oPoint.SelectableType == enSelectableType.Point)
            {
                this.MenuBall(alItems.GetItemByType(enItemType.Ball) as FieldData.ItemBall);
                this.MenuMaker(alItems.GetItemByType(enItemType.Marker) as FieldData.ItemMarker);
                this.MenuPlayer(alItems.GetItemByType(enItemType.Player) as FieldData.ItemPlayer);
            }

            this.MenuLine(alItems.GetItemsByType(enItemType.Line), oPoint);

            return this.HasMenuItems();
        }

        //=====================================
        private bool SetFieldMenuZone(FieldData.ItemList alItems, ISelectable oPoint)
        {
            // Only a single item gets item-specific entries: a zone gets facing, delete and
            // properties; any other item gets DrawLine plus its label or line entries. An empty
            // list gets DrawLine alone, and two or more items add nothing.
            if (alItems.Count == 1)
            {
                if (alItems[0].ItemType == enItemType.Zone)
                {
                    FieldData.ItemZone zone = (FieldData.ItemZone)alItems[0];

                    this.htMenuList[enFieldItemMenu.PlayerMenu].Visible = true;
                    this.htMenuList[enFieldItemMenu.FaceLeft].Visible = true;
                    this.htMenuList[enFieldItemMenu.FaceRight].Visible = true;
                    this.htMenuList[enFieldItemMenu.FaceUp].Visible = true;
                    this.htMenuList[enFieldItemMenu.FaceDown].Visible = true;
                    this.htMenuList[enFieldItemMenu.DeleteZone].Visible = true;
                    this.htMenuList[enFieldItemMenu.ZoneProperties].Visible = true;
                }
                else
                {
                    this.htMenuList[enFieldItemMenu.DrawLine].Visible = true;

                    if (alItems[0].ItemType == enItemType.Label)
                    {
                        this.htMenuList[enFieldItemMenu.LabelProperties].Visible = true;
                        this.htMenuList[enFieldItemMenu.DeleteLabel].Visible = true;
                    }
                    else if (alItems[0].ItemType == enItemType.Line)
                    {
                        this.htMenuList[enFieldItemMenu.DeleteLine].Visible = true;
                        this.htMenuList[enFieldItemMenu.ChangeLine].Visible = true;
                    }
                }
            }
            else if (alItems.Count == 0)
            {
                this.htMenuList[enFieldItemMenu.DrawLine].Visible = true;
            }

            return this.HasMenuItems();
        }

        //=====================================
        private bool MenuBall(FieldData.ItemBall oItem)
        {
            bool bRetval = false;

            if (oItem != null)
            {
                // A ball with exactly one target association and no source association can be
                // deleted: as a ball when that association starts at a player, otherwise through
                // DeleteLine. A ball with any other number of target associations gets DeleteBall
                // directly. SetFieldMenuMove does not use the return value.
                if (oItem.TargetAssociation.Count == 1)
                {
                    FieldData.ItemAssociation first = oItem.TargetAssociation[0];

                    if (oItem.SourceAssociation.Count == 0)
                    {
                        bRetval = true;
                        if (first.SourceItem.ItemType == enItemType.Player)
                        {
                            this.htMenuList[enFieldItemMenu.DeleteBall].Visible = true;//delete  hit
                        }
                        else
                        {
                            this.htMenuList[enFieldItemMenu.DeleteLine].Visible = true;
                        }
                    }
                }
                else
                {
                    bRetval = true;
                    this.htMenuList[enFieldItemMenu.DeleteBall].Visible = true;
                }
            }

            return bRetval;
        }
        //=====================================
        private bool MenuPlayer(FieldData.ItemPlayer oItem)
        {
            bool bRetval = false;

            if (oItem != null)
            {
                bRetval = true;
                // The player menu is offered when the player has no direction set or has no source
                // associations.
                this.htMenuList[enFieldItemMenu.PlayerMenu].Visible = ((oItem.HasDirection == false) || (oItem.SourceAssociation.Count == 0));
                this.htMenuList[enFieldItemMenu.FaceLeft].Visible = true;
                this.htMenuList[enFieldItemMenu.FaceRight].Visible = true;
                this.htMenuList[enFieldItemMenu.FaceUp].Visible = true;
                this.htMenuList[enFieldItemMenu.FaceDown].Visible = true;
                this.htMenuList[enFieldItemMenu.PlayerProperties].Visible = true;

                if (oItem.HasTag)
                {
                    this.htMenuList[enFieldItemMenu.DeleteTag].Visible = true;
                }

                // DeletePlayer is offered only for a player with nothing attached: no source
                // association, no target, no tag and no delay line.
                if ((oItem.SourceAssociation.Count == 0) && (oItem.HasTarget == false) && (oItem.HasTag == false) && (oItem.HasDelayLine == false))
                {
                    bRetval = true;
                    this.htMenuList[enFieldItemMenu.DeletePlayer].Visible = true;
                }
            }

            return bRetval;
        }
        //=====================================
        private bool MenuLine(FieldData.ItemList alItems, ISelectable oPoint)
        {
            // With a null point the method returns false and changes no entries.
            if (oPoint == null)
            {
					return false;
            }

            FieldData.ItemLine oLine = null;
            bool bRetval = false;
            bool isAssociation = (oPoint as FieldData.ItemAssociation) != null;
            bool bIsNormalline = true;
            enAssociationMode mode = enAssociationMode.All;

            // For an association, its mode decides what follows. Only Normal associations get the
            // line-editing entries below, and only Delay associations get the delay entries.
            // Clicking a point counts as a normal line.
            if (isAssociation)
            {
                bIsNormalline = (oPoint as FieldData.ItemAssociation).AssociationMode == enAssociationMode.Normal;
                mode = (oPoint as FieldData.ItemAssociation).AssociationMode;
            }

				// The curve-hit and curve-receive entries are always hidden in this menu.
				this.htMenuList[enFieldItemMenu.ToCurveHit].Visible = false;
				this.htMenuList[enFieldItemMenu.ToCurveReceive].Visible = false;

            if (bIsNormalline)
            {
                this.htMenuList[enFieldItemMenu.CloneFreehand].Visible = true;
            }

            // The curve and rebound entries depend on how many lines at the clicked point can take
            // that mode. Their Checked mark is computed only when there is exactly one such line.
            var FindRound = this.CanCurveLine(oPoint.GetPoint());
				this.htMenuList[enFieldItemMenu.ToCurve].Visible = FindRound.Count > 1;
					if (FindRound.Count == 1)
					{
                 htMenuList[enFieldItemMenu.ToCurve].Checked = IsCurveLine(oPoint.GetPoint());
					}

            FindRound = this.CanReboundLine(oPoint.GetPoint());
            this.htMenuList[enFieldItemMenu.ToRebound].Visible = FindRound.Count > 1;
            if (FindRound.Count == 1)
            {
                htMenuList[enFieldItemMenu.ToRebound].Checked = IsReboundLine(oPoint.GetPoint());
            }

            this.htMenuList[enFieldItemMenu.DeleteDelay].Visible = isAssociation && mode == enAssociationMode.Delay;
            this.htMenuList[enFieldItemMenu.DelayPercentage].Visible = isAssociation && mode == enAssociationMode.Delay;

            // InsertLine is offered only for a Normal association, never for a plain point.
            this.htMenuList[enFieldItemMenu.InsertLine].Visible = (isAssociation) ? bIsNormalline : false;

            if (bIsNormalline)
            {
                // Each line at the spot adds entries according to its base type. A later line can
                // only turn more entries on, never hide ones an earlier line showed.
                for (int iIndex = 0; iIndex < alItems.Count; iIndex++)
                {
                    oLine = alItems[iIndex] as FieldData.ItemLine;

					if (oLine != null)
					{
                        bRetval = true;
						switch (oLine.LineType.BaseType)
						{
							case enBaseLineType.Move:
                                // A Move line can be deleted only when nothing leads into it,
                                // meaning it has no source association.
                                if (oLine.SourceAssociation.Count == 0)
                                {
                                    bRetval = true;
                                    this.htMenuList[enFieldItemMenu.DeleteLine].Visible = true;
                                }
								break;

							case enBaseLineType.MoveWithBall:
								{
									if (oLine.SourceAssociation.Count == 0)
									{
										bRetval = true;
										this.htMenuList[enFieldItemMenu.DeleteLine].Visible = true;//delete oPoint
									}
                                    this.htMenuList[enFieldItemMenu.PassingFrom].Visible = isAssociation ? bIsNormalline : false;
                                    break;
								}
							case enBaseLineType.ReceiveBall:
								{
									// A ReceiveBall line can be deleted only when it has no source
									// association, has at least one target, and the first target's
									// referenced association has no next association (-1).
									if (oLine.SourceAssociation.Count == 0 && oLine.TargetAssociation.Count > 0 && oLine.TargetAssociation[0].RefAssociation.NextAssociationId == -1)
									{
										bRetval = true;
										this.htMenuList[enFieldItemMenu.DeleteLine].Visible = true;//delete
									}
									this.htMenuList[enFieldItemMenu.ReceiveMode].Visible = isAssociation ? bIsNormalline : false;
									break;
								}
							case enBaseLineType.Hit:
								{
                            if (oLine.SourceAssociation.Count == 0)
                            {
                                // A Hit line with no source can be deleted when its first target
                                // has no next association and refers to no other association. A
                                // Hit line with exactly one source can be deleted when that source
                                // association's target item has just that one source association.
                                if (oLine.TargetAssociation.Count > 0 && oLine.TargetAssociation[0].NextAssociationId == -1 && oLine.TargetAssociation[0].RefAssociation == null)
                                {
                                    bRetval = true;
                                    this.htMenuList[enFieldItemMenu.DeleteLine].Visible = true;
                                }
                            }
                            else if (oLine.SourceAssociation.Count == 1)
                            {
                                FieldData.ItemAssociation assoc = oLine.SourceAssociation[0];
                                if (assoc.TargetItem.SourceAssociation.Count == 1)
                                {
                                    bRetval = true;
                                    this.htMenuList[enFieldItemMenu.DeleteLine].Visible = true;
                                }
                            }

                            // The change, receive and passing entries appear for a Hit line only
                            // when the click was on a Normal association.
                            this.htMenuList[enFieldItemMenu.ChangeLine].Visible = isAssociation ? bIsNormalline : false;
                            this.htMenuList[enFieldItemMenu.ReceiveMode].Visible = isAssociation ? bIsNormalline : false;
                            this.htMenuList[enFieldItemMenu.PassingTo].Visible = isAssociation ? bIsNormalline : false;
                            this.htMenuList[enFieldItemMenu.PassingFrom].Visible = isAssociation ? bIsNormalline : false;
									break;
								}
							case enBaseLineType.LabelLine:
								{
									// Label lines can always be deleted.
									bRetval = true;
									this.htMenuList[enFieldItemMenu.DeleteLine].Visible = true;
									break;
								}
						}
					}
                }
            }

            return bRetval;
        }

        //=====================================
        private bool MenuMaker(FieldData.ItemMarker oItem)
        {
            bool bRetval = false;

            // A marker always offers properties, delete and the four facings. The player menu is
            // offered only when the marker has no direction set.
            if (oItem != null)
            {
                bRetval = true;
                this.htMenuList[enFieldItemMenu.MarkerProperties].Visible = true;
                this.htMenuList[enFieldItemMenu.DeleteMarker].Visible = true;
                this.htMenuList[enFieldItemMenu.PlayerMenu].Visible = (oItem.HasDirection == false);
                this.htMenuList[enFieldItemMenu.FaceLeft].Visible = true;
                this.htMenuList[enFieldItemMenu.FaceRight].Visible = true;
                this.htMenuList[enFieldItemMenu.FaceUp].Visible = true;
                this.htMenuList[enFieldItemMenu.FaceDown].Visible = true;
            }

            return bRetval;
        }

        //=======================================
        public virtual void ProcessMenuItem(enFieldItemMenu iMenuItem, FieldData.ItemList alItems, ISelectable oSelected,
                                            FieldPoint pointScreen, int iLineNo)
        {
            // Every chosen entry marks the document dirty and adds an audit line before the
            // dispatch. Frames are rebuilt after any entry, including ones that only open a
            // dialog.
            ViewCtrl.DocumentDirty();
            Data.AddAudit("ProcessMenuItem: " + iMenuItem.ToString() + " Selected: " + (oSelected != null ? oSelected.ToString() : null));

				switch (iMenuItem)
            {
                case enFieldItemMenu.PlayerProperties:
                    {
                        this.ProcessMenuProperties(enItemType.Player, alItems);
                        break;
                    }
                case enFieldItemMenu.MarkerProperties:
                    {
                        this.ProcessMenuProperties(enItemType.Marker, alItems);
                        break;
                    }
                case enFieldItemMenu.ChangeLine:
                    {
                        this.ProcessMenuChangeLine(pointScreen, oSelected);
                        break;
                    }
					 case enFieldItemMenu.TagProperties:
						{
							 this.ProcessMenuTagProperties(oSelected, pointScreen);
							 break;
						}
                case enFieldItemMenu.FaceLeft:
                    {
                        this.ProcessMenuFace(FieldData.Item.enFacing.Left, alItems);
                        break;
                    }
                case enFieldItemMenu.FaceRight:
                    {
                        this.ProcessMenuFace(FieldData.Item.enFacing.Right, alItems);
                        break;
                    }
                case enFieldItemMenu.FaceUp:
                    {
                        this.ProcessMenuFace(FieldData.Item.enFacing.Up, alItems);
                        break;
                    }
                case enFieldItemMenu.FaceDown:
                    {
                        this.ProcessMenuFace(FieldData.Item.enFacing.Down, alItems);
                        break;
                    }

                case enFieldItemMenu.DeleteBall:
                    {
                        this.ProcessMenuDeleteBall(alItems);
                        break;
                    }
                case enFieldItemMenu.DeleteMarker:
                    {
                        this.ProcessMenuDeleteMarker(alItems);
                        break;
                    }
                case enFieldItemMenu.DeleteLabel:
                    {
                        this.ProcessMenuDeleteLabel();
                        break;
                    }
                case enFieldItemMenu.DeletePlayer:
                    {
                        this.ProcessMenuDeletePlayer(alItems);
                        break;
                    }
                case enFieldItemMenu.DeleteLine:
                    {
                        this.ProcessMenuDeleteLine(alItems, iLineNo);
                        break;
                    }
					 case enFieldItemMenu.DeleteTag:
						 {
							 this.ProcessMenuDeleteTag(alItems);
							 break;
						 }
					 case enFieldItemMenu.DeleteDelay:
						 {
							 this.ProcessMenuDeleteDelay(oSelected);
							 break;
						 }
                case enFieldItemMenu.ToCurve:
                    {
                        // The clicked items are narrowed to curvable lines before
                        // ProcessMenuToCurve resolves which line to change.
                        FieldData.ItemList itemsCurve = alItems.GetItemsCanCurve();
                        this.ProcessMenuToCurve(itemsCurve, oSelected, pointScreen);
                        break;
                    }
					 case enFieldItemMenu.ToRebound:
						{
							 FieldData.ItemList itemsRound = alItems.GetItemsCanRebound();
							 this.ProcessMenuToRebound(itemsRound, oSelected, pointScreen);
							 break;
						}
					 case enFieldItemMenu.ReceiveMode:
						 {
							 this.ProcessMenuReceiveMode(iMenuItem, oSelected, pointScreen);
							 break;
						 }
					 case enFieldItemMenu.PassingFrom:
					 case enFieldItemMenu.PassingTo:
						 {
							 this.ProcessMenuPassToFrom(iMenuItem, alItems, pointScreen);
							 break;
						 }
					 case enFieldItemMenu.LabelProperties:
						 {
							 this.ProcessMenuLabelProperties(alItems);
							 break;
						 }
					 case enFieldItemMenu.AlignLeft:
						 {
							 // The align entries use the right-clicked object's point as the
							 // reference; the other selected points move relative to it.
							 this.ProcessMenuAlignLeft(oSelected.GetPoint());
							 break;
						 }
					 case enFieldItemMenu.AlignRight:
						 {
							 this.ProcessMenuAlignRight(oSelected.GetPoint());
							 break;
						 }
					 case enFieldItemMenu.AlignTop:
						 {
							 this.ProcessMenuAlignTop(oSelected.GetPoint());
							 break;
						 }
					 case enFieldItemMenu.AlignBottom:
						 {
							 this.ProcessMenuAlignBottom(oSelected.GetPoint());
							 break;
						 }
					 case enFieldItemMenu.AlignCentreH:
						 {
							 this.ProcessMenuAlignCentreH(oSelected.GetPoint());
							 break;
						 }
					 case enFieldItemMenu.AlignCentreV:
						 {
							 this.ProcessMenuAlignCentreV(oSelected.GetPoint());
							 break;
						 }
					 case enFieldItemMenu.InsertLine:
						 {
							 this.ProcessMenuInsertLine(oSelected, pointScreen);
							 break;
						 }
					 case enFieldItemMenu.LineSpeed:
						 {
							 this.ProcessMenuLineSpeed(oSelected, pointScreen);
							 break;
						 }
                    case enFieldItemMenu.DelayPercentage:
                        {
                            ProcessMenuDelayPercentage(oSelected, pointScreen);
                            break;
                        }
						 case enFieldItemMenu.ZoneProperties:
						 {
							 ProcessMenuZoneProperties(alItems, pointScreen);
							 break;
						 }
						 case enFieldItemMenu.DeleteZone:
						 {
							 ProcessMenuDeleteZone(alItems, pointScreen);
							 break;
						 }
						 case enFieldItemMenu.DrawLine:
						 {
							 // Starts a free line at the click point and makes the free-draw
							 // handler current, like the DrawFreeLine tool, but without setting
							 // ShowFreeLines.
							 this.oFieldLogicCurrent = this.oFieldLogicFreeDraw;
							 this.oFieldLogicFreeDraw.LineStart(pointScreen);
							 break;
						 }
                    case enFieldItemMenu.CloneFreehand:
                        {
                            this.ProcessMenuCloneFreehand(oSelected);
                            break;
                        }
            }

            Data.RefreshFrames();  //rebuild frames
        }

        public void ProcessMenuZoneProperties(FieldData.ItemList alItems, FieldPoint pointScreen)
        {
            // Takes the first item as the zone. SetFieldMenuZone offers ZoneProperties only when
            // the click yielded a single zone.
            FieldData.ItemZone item = (FieldData.ItemZone)alItems[0];

            //Move the zone to give a hint that it's changed
            if (ViewCtrl.ShowZonePropertiesForm(item))
            {
                // When the form reports a change, the zone's position and size are set again from
                // their current values through SetXYWH.
                item.ItemPoint.SetXYWH(item.ItemPoint.PointX, item.ItemPoint.PointY, item.ItemPoint.PointW, item.ItemPoint.PointH);
            }
        }

        public void ProcessMenuDeleteZone(FieldData.ItemList alItems, FieldPoint pointScreen)
        {
            // Relies on the same single-zone rule as ZoneProperties.
            FieldData.ItemZone item = (FieldData.ItemZone)alItems[0];

            this.Data.DeleteItem(item);
        }

        public void ProcessMenuProperties(enItemType iType, FieldData.ItemList alItems)
        {
            FieldData.Item item = alItems.GetItemByType(iType);

            // Opens the property form for the item of the requested type among the clicked items.
            ViewCtrl.ShowPropertyForm(item);
        }

        //==================================
        public void ProcessMenuChangeLine(FieldPoint pointScreen, ISelectable oSelected)
        {
            // The line-type chooser is limited by the current base type. A ball-carrying move may
            // only become a hit, a hit stays a hit, and a receive stays a receive. bIsHit is true
            // for a ball-carrying move, and for a hit whose first target association refers to no
            // other association. Label lines open the free-line property form instead.
            FieldData.Item item = null;
            LineTypeInfo lineType;
            bool bIsHit = false;
            List<enBaseLineType> oAllowedLines = new List<enBaseLineType>();
            bool isLabel = false;

            item = GetSelectedItem(oSelected, pointScreen);
            if (item != null)
            {
                if(item.IsBaseLineType(enBaseLineType.MoveWithBall))
                {
                    oAllowedLines.Add(enBaseLineType.Hit);
                    bIsHit = true;
                }

                else if(item.IsBaseLineType(enBaseLineType.Hit))
                {
                    oAllowedLines.Add(enBaseLineType.Hit);
                    if (item.TargetAssociation.Count > 0)
                    {
                        bIsHit = item.TargetAssociation[0].RefAssociation == null;
                    }
                }

                else if(item.IsBaseLineType(enBaseLineType.ReceiveBall))
                {
                    oAllowedLines.Add(enBaseLineType.ReceiveBall);
                    bIsHit = false;
                }

                else if (item.IsBaseLineType(enBaseLineType.LabelLine))
                {
                    isLabel = true;
                }


            }

            if (!isLabel)
            {
                lineType = ViewCtrl.ShowLineTypeSelectionForm(pointScreen, oAllowedLines, bIsHit);
                // A null result from the chooser leaves the line type unchanged.
                if (lineType != null)
                {
                    ((FieldData.ItemLine)item).LineType = lineType.Copy();
                }
            }
            else
            {
                ViewCtrl.ShowFreeLinePropertyForm(item);
            }
        }

			//========================================
			public void ProcessMenuTagProperties(ISelectable oSelected, FieldPoint pointScreen)
			{
			}

        //====================================
        public void ProcessMenuFace(FieldData.Item.enFacing iFace, FieldData.ItemList alItems)
        {
            UndoItemOwner oUndo;

            // Acts on all selected items that are not lines. It falls back to the right-clicked
            // items only when nothing suitable is selected.
            FieldData.ItemList alItemsLine = this.Data.Items.GetItemsByNoLinesSelected();
            if (alItemsLine.Count == 0)
                alItemsLine = alItems.GetItemsByNoLines();


            foreach (FieldData.Item oItem in alItemsLine)
            {
                // Only owner items rotate. Each one gets its own undo entry, holding a copy taken
                // before its angle changes.
                if (oItem.IsOwner)
                {
                    oUndo = new UndoItemOwner();
                    oUndo.Action = enUndoAction.Change;
                    oUndo.Item = oItem.Copy();

                    // The facings map to angles as Right 0, Down 90, Left 180 and Up 270.
                    switch (iFace)
                    {
                        case FieldData.Item.enFacing.Up:
                            {
                                oItem.Angle = 270;
                                break;
                            }
                        case FieldData.Item.enFacing.Right:
                            {
                                oItem.Angle = 0;
                                break;
                            }
                        case FieldData.Item.enFacing.Down:
                            {
                                oItem.Angle = 90;
                                break;
                            }
                        case FieldData.Item.enFacing.Left:
                            {
                                oItem.Angle = 180;
                                break;
                            }
                    }

                    this.Data.UndoList.Add(oUndo);
                }
            }


        }

        //==================================
        public void ProcessMenuDeleteBall(FieldData.ItemList alItems)
        {
            // Deletes every selected ball through Data.DeleteItem, not just the one that was
            // right-clicked.
            FieldData.ItemList alItemsDelete = this.Data.Items.GetItemsBySelectedType(enItemType.Ball);

            foreach (FieldData.Item oItemRemove in alItemsDelete)
            {
                //Delete and add undo
                this.Data.DeleteItem(oItemRemove);
            }
        }

        //==================================
        public void ProcessMenuDeleteMarker(FieldData.ItemList alItems)
        {
            // Deletes every selected marker through Data.DeleteItem.
            FieldData.ItemList alItemsDelete = this.Data.Items.GetItemsBySelectedType(enItemType.Marker);

            foreach (FieldData.Item oItemRemove in alItemsDelete)
            {
                //Delete and add undo
                this.Data.DeleteItem(oItemRemove);
            }
        }

        //==================================
        public void ProcessMenuDeleteLabel()
        {
            // Deletes every selected label through Data.DeleteItem.
            FieldData.ItemList alItemsLabels = this.Data.Items.GetItemsBySelectedType(enItemType.Label);

                    foreach (FieldData.Item oItemRemove in alItemsLabels)
                    {
                        //Delete and add undo
                        this.Data.DeleteItem(oItemRemove);
                    }
        }

        //==================================
        public void ProcessMenuDeletePlayer(FieldData.ItemList alItems)
        {
            // Deletes the player found among the clicked items.
            this.Data.DeleteItem(alItems.GetItemByType(enItemType.Player));
        }

        //==================================
        public void ProcessMenuDeleteLine(FieldData.ItemList alItems, int iLineNo)
        {
            FieldData.Item oItem = null;

            // A single clicked item is deleted as it is. With several, the choice is the last
            // visible item whose last target association has no next association (-1). If none
            // matches, nothing is deleted.
            if (alItems.Count == 1)
            {
                oItem = alItems[0];
            }
            else
            {
                //Find the item that is an Association with a target a null that is not hidden
                foreach (FieldData.Item i in alItems)
                {
                    if(i.TargetAssociation.Count > 0 && !i.Hidden && (i.TargetAssociation[i.TargetAssociation.Count - 1].NextAssociationId == -1))
                    {
                        oItem = i;
                    }
                }
            }

            if (oItem != null)
            {
                this.Data.DeleteItem(oItem);
            }
        }

        //==================================
        public void ProcessMenuDeleteTag(FieldData.ItemList alItems)
        {
            // Acts only when the click gave exactly one item and that item has exactly one tag
            // association.
            if (alItems.Count == 1)
            {
                FieldData.ItemAssociationList tagAssociations = alItems[0].TagAssociation;

                if (tagAssociations.Count == 1)
                {
                    FieldData.ItemAssociation oAssociation = tagAssociations[0];

                    //Hide and UndoItem association
                    Data.Associations.Remove(oAssociation);

                    // The undo entry records only the removed association, with no item and no
                    // point.
                    UndoItem oUndo = new UndoItem();
                    oUndo.Action = enUndoAction.Remove;
                    oUndo.Item = null;
                    oUndo.Point = null;
                    oUndo.Associations.Add(oAssociation);
                    Data.UndoList.Add(oUndo);
                }
            }
        }

        //==================================
        public void ProcessMenuDeleteDelay(ISelectable oSelected)
        {
            // Only an association can be deleted as a delay. A plain point is ignored.
            if (oSelected.SelectableType == enSelectableType.Association)
            {
                FieldData.ItemAssociation oAssociation = oSelected as FieldData.ItemAssociation;

                //Hide and UndoItem association
                Data.Associations.Remove(oAssociation);
                // The association is both taken out of the association list and passed to
                // RemoveItemAssociation.
                Data.Associations.RemoveItemAssociation(oAssociation);

                // create undo item
                UndoItem oUndo = new UndoItem();
                oUndo.Action = enUndoAction.Remove;
                oUndo.Item = null;
                oUndo.Point = null;
                oUndo.Associations.Add(oAssociation);
                Data.UndoList.Add(oUndo);

                //Rebuild frames
                Data.RefreshFrames();
            }
        }

			//========================
			public void ProcessMenuToCurve(FieldData.ItemList alItems, ISelectable oPoint, FieldPoint pointScreen)
			{
                // Resolves the line through GetSelectedItem, which asks the user when several
                // lines qualify and the click was on a point.
                FieldData.Item item = GetSelectedItem(oPoint, alItems, pointScreen);

                if (item != null)
                {
                    ProcessMenuToCurve(item as FieldData.ItemLine, oPoint);
                }
			}

        //==================================
        public void ProcessMenuToCurve(FieldData.ItemLine oItem, ISelectable oPoint)
        {
            // Toggles the line between Normal and Curve. From Normal, it places a control point
            // halfway between the line's point and the source item of its association, offset by 5
            // units. For example, a line at (100,100) with its source at (60,40) gives (100-20-5,
            // 100-30+5) = (75,75) for two-point curves, or (85,75) otherwise. Any other mode
            // returns to Normal.
            UndoItem oUndo = new UndoItem();
            oUndo.Action = enUndoAction.Change;

            if (oItem != null)
            {
                oUndo.Item = oItem.Copy();
                ((FieldData.ItemLine)oUndo.Item).CurvePoint = oItem.CurvePoint;

                if (oItem.LineMode == enLineMode.Normal)
                {
                    int iX = (int)Math.Round(oItem.ItemPoint.PointX);
                    int iY = (int)Math.Round(oItem.ItemPoint.PointY);

                    FieldData.ItemAssociation oAssociation = null;

                    // An association supplies its own source. From a point, the line's first
                    // target association is used; if there is none, an error is logged and the
                    // method returns without adding an undo entry.
                    if (oPoint.SelectableType == enSelectableType.Association)
                    {
                        oAssociation = oPoint as FieldData.ItemAssociation;
                    }
                    else
                    {
                        if (oItem.TargetAssociation.Count > 0)
                        {
                            oAssociation = oItem.TargetAssociation[0];
                        }
                        else
                        {
                            Logging.WriteToLog("ERROR: ProcessMenuToCurve - oItem.TargetAssociation.Count == 0 ");
                            return;
                        }
                    }

                    //set the offset for the curving control points
                    //one has to go left (up) and other right (down) of the target ball
                    if (oItem.LineType.CanCurve2nd)
                    {
                        //up
                        iX += (int)Math.Round((oAssociation.SourceItem.ItemPoint.PointX - oItem.ItemPoint.PointX) / 2) - 5;
                        iY += (int)Math.Round((oAssociation.SourceItem.ItemPoint.PointY - oItem.ItemPoint.PointY) / 2) + 5;
                    }
                    else
                    {
                        //down
                        iX += (int)Math.Round((oAssociation.SourceItem.ItemPoint.PointX - oItem.ItemPoint.PointX) / 2) + 5;
                        iY += (int)Math.Round((oAssociation.SourceItem.ItemPoint.PointY - oItem.ItemPoint.PointY) / 2) + 5;
                    }


                    //set the mode and create control points
                    oItem.LineMode = enLineMode.Curve;
                    // The control point is created on the current layer, scaled to the field
                    // header's scale, marked as a Curve point and added to Data.Points.
                    oItem.CurvePoint = new FieldPoint(iX, iY, ViewCtrl.CurrentLayer);
                    oItem.CurvePoint.CurrentScale = this.Data.FieldHeader.Scale;
                    oItem.CurvePoint.Mode = enPointMode.Curve;

                    //update the point and add to points, add to undo
                    this.Data.Points.Add(oItem.CurvePoint, true);

                    //do second control points as well
                    if (oItem.LineType.CanCurve2nd)
                    {
                        // The second control point sits 10 units to the right of the first, so
                        // (75,75) becomes (85,75).
                        iX += 10; //offset this one somewhat from the first point, do no care about negativity here

                        ((FieldData.ItemLine)oUndo.Item).CurvePoint2 = oItem.CurvePoint2;
                        oItem.CurvePoint2 = new FieldPoint(iX, iY, ViewCtrl.CurrentLayer);
                        oItem.CurvePoint2.CurrentScale = this.Data.FieldHeader.Scale;
                        oItem.CurvePoint2.Mode = enPointMode.Curve;
                        this.Data.Points.Add(oItem.CurvePoint2, true);
                    }
                }
                else
                {
                    //Set the mode back and remove the point
                    oItem.LineMode = enLineMode.Normal;
                    // Toggling back removes CurvePoint and any CurvePoint2 from the point list. The
                    // line returns to Normal mode.
                    this.Data.Points.Remove(oItem.CurvePoint);
                    oItem.CurvePoint = null;
                    if (oItem.CurvePoint2 != null)
                    {
                        this.Data.Points.Remove(oItem.CurvePoint2);
                        oItem.CurvePoint2 = null;
                    }
                }

                this.Data.UndoList.Add(oUndo);
            }
        }

        //==================================
        public void ProcessMenuToRebound(FieldData.ItemList alItems, ISelectable oPoint, FieldPoint pointScreen)
        {
            // Resolves the line through GetSelectedItem, as the curve version does.
            FieldData.Item item = GetSelectedItem(oPoint, alItems, pointScreen);
            
            if (item != null)
            {
                ProcessMenuToRebound(item as FieldData.ItemLine);
            }
        }

        //==================================
        public void ProcessMenuToRebound(FieldData.ItemLine oItem)
        {
            // Toggles the line between Normal and Rebound, using a single control point. It is
            // always placed with the +5/+5 offset from the midpoint toward the source of the
            // line's first target association.
            UndoItem oUndo = new UndoItem();
            oUndo.Action = enUndoAction.Change;

            if (oItem != null)
            {
                oUndo.Item = oItem.Copy();
                ((FieldData.ItemLine)oUndo.Item).CurvePoint = oItem.CurvePoint;

                if (oItem.LineMode == enLineMode.Normal)
                {
                    int iX = (int)Math.Round(oItem.ItemPoint.PointX);
                    int iY = (int)Math.Round(oItem.ItemPoint.PointY);

                    FieldData.ItemAssociation oAssociation = oItem.TargetAssociation[0];

                    //down
                    iX += (int)Math.Round((oAssociation.SourceItem.ItemPoint.PointX - oItem.ItemPoint.PointX) / 2) + 5;
                    iY += (int)Math.Round((oAssociation.SourceItem.ItemPoint.PointY - oItem.ItemPoint.PointY) / 2) + 5;


                    //set the mode and create control points
                    oItem.LineMode = enLineMode.Rebound;
                    oItem.CurvePoint = new FieldPoint(iX, iY, 0);
                    oItem.CurvePoint.Mode = enPointMode.Curve;
                    oItem.CurvePoint.CurrentScale = this.Data.FieldHeader.Scale;

                    //update the point and add to points, add to undo
                    this.Data.Points.Add(oItem.CurvePoint, true);
                }
                else
                {
                    //Set the mode back and remove the point
                    oItem.LineMode = enLineMode.Normal;
                    this.Data.Points.Remove(oItem.CurvePoint);
                    oItem.CurvePoint = null;
                }

                this.Data.UndoList.Add(oUndo);
            }
        }

			//====================================
			public void ProcessMenuReceiveMode(enFieldItemMenu iMenuItem, ISelectable oSelected, FieldPoint pointScreen)
			{
				// Resolves the association that targets the clicked point (the user picks when
				// there are several) and asks the view for wait, no-wait or timed. The undo entry
				// is recorded and the frames rebuilt only when a choice was made.
				UndoItem oUndo = new UndoItem();
				oUndo.Action = enUndoAction.Change;

				FieldData.ItemAssociation association = GetSelectedAssociation(oSelected, pointScreen);
					if(association != null)
					{
					  FieldData.ItemLine oItem = association.TargetItem as FieldData.ItemLine;
					
						oUndo.Item = oItem.Copy();

						enFieldItemMenu iSelection = ViewCtrl.Menu_SelectPassReceiveMode(pointScreen, oItem);

						if (iSelection == enFieldItemMenu.ReceiveModeWait)
						{
							oItem.PassReceiveMode = enPassReceiveMode.Wait;
						}
						else  if (iSelection == enFieldItemMenu.ReceiveModeNoWait)
						{
							oItem.PassReceiveMode = enPassReceiveMode.NoWait;
						}
						else  if (iSelection == enFieldItemMenu.ReceiveModeTimed)
						{
							oItem.PassReceiveMode = enPassReceiveMode.Timed;
						}

						if (iSelection != enFieldItemMenu.None)
						{
							this.Data.UndoList.Add(oUndo);

							this.Data.RefreshFrames();
							ViewCtrl.View_UpdatePlayMaxFrames();
						}
					}
			}

			//========================================
			public void ProcessMenuPassToFrom(enFieldItemMenu iMenuItem, FieldData.ItemList alItems, FieldPoint pointScreen)
			{
				int iId = -1;

				UndoItem oUndo = new UndoItem();
				oUndo.Action = enUndoAction.Change;

				// The candidates are the hit and ball-carrying lines among the clicked items.
				FieldData.ItemList alItemsForSelection = alItems.GetItemsByLineType(new List<enBaseLineType>(){enBaseLineType.Hit, enBaseLineType.MoveWithBall});
				// A single candidate is taken directly. Otherwise the user picks, and -1 means the
				// choice was cancelled.
				if (alItemsForSelection.Count == 1)
				{
					iId = alItemsForSelection[0].ItemId;
				}
				else 
				{
					iId = ViewCtrl.Menu_SelectLine(pointScreen, alItemsForSelection, enLineMode.Normal);
				}

				if (iId != -1)
				{
					FieldData.ItemLine oItem = alItemsForSelection.GetById(iId) as FieldData.ItemLine;
					oUndo.Item = oItem.Copy();

					enFieldItemMenu iSelection = ViewCtrl.Menu_SelectPassToFrom(pointScreen, iMenuItem, oItem);

					// The chosen side (left, middle or right) is written to the first target
					// association, as its pass-from or pass-to position depending on which entry
					// opened the menu.
					if (iMenuItem == enFieldItemMenu.PassingFrom)
					{
						if (iSelection == enFieldItemMenu.PassLeft)
						{
							oItem.TargetAssociation[0].PassFromPosition = enBallPosition.Left;
						}
						else if (iSelection == enFieldItemMenu.PassMiddle)
						{
							oItem.TargetAssociation[0].PassFromPosition = enBallPosition.Middle;
						}
						else if (iSelection == enFieldItemMenu.PassRight)
						{
							oItem.TargetAssociation[0].PassFromPosition = enBallPosition.Right;
						}
					}
					else if (iMenuItem == enFieldItemMenu.PassingTo)
					{
						if (iSelection == enFieldItemMenu.PassLeft)
						{
							oItem.TargetAssociation[0].PassToPosition = enBallPosition.Left;
						}
						else if (iSelection == enFieldItemMenu.PassMiddle)
						{
							oItem.TargetAssociation[0].PassToPosition = enBallPosition.Middle;
						}
						else if (iSelection == enFieldItemMenu.PassRight)
						{
							oItem.TargetAssociation[0].PassToPosition = enBallPosition.Right;
						}
					}

					if (iSelection != enFieldItemMenu.None)
					{
						this.Data.UndoList.Add(oUndo);

						this.Data.RefreshFrames();
						ViewCtrl.View_UpdatePlayMaxFrames();
					}
				}
			}

			//====================================
			public void ProcessMenuLabelProperties(FieldData.ItemList alItems)
			{
				FieldData.Item oItem = alItems.GetItemByType(enItemType.Label);

				// Opens the label form for the label found among the clicked items.
				ViewCtrl.ShowLabelPropertiesForm(oItem);
			}

			//======================
			public void ProcessMenuAlignLeft(FieldPoint oItemPoint)
			{
				// The formula treats PointX as a centre, so aligning left edges sets each X to the
				// reference's left edge plus half the point's own width. A reference at X 100 with
				// width 40 has its left edge at 80, so a point of width 20 gets X 90. The
				// reference point is skipped, and copies of all moved points go into one undo
				// entry.
				SelectableList listSelected = Data.GetAllByIsSelected(enPointMode.Normal, enAssociationMode.Normal, ViewCtrl.CurrentLayer);

				UndoPoint oUndo = new UndoPoint();
				oUndo.Action = enUndoAction.Change;

				foreach (ISelectable item in listSelected)
				{
					FieldPoint oPoint = item.GetPoint();

					if (oPoint != null)
					{
						if (oPoint.PointId != oItemPoint.PointId)
						{
							oUndo.Points.Add(oPoint.Copy());
							oPoint.PointX = oItemPoint.PointX - (oItemPoint.PointW / 2) + (oPoint.PointW / 2);
						}
					}
				}

				this.Data.UndoList.Add(oUndo);
			}

			//=============================
			public void ProcessMenuAlignRight(FieldPoint oItemPoint)
			{
				// Right edges: the reference at X 100 with width 40 has its right edge at 120, so
				// a point of width 20 gets X 110.
				SelectableList listSelected = Data.GetAllByIsSelected(enPointMode.Normal, enAssociationMode.Normal, ViewCtrl.CurrentLayer);

				UndoPoint oUndo = new UndoPoint();
				oUndo.Action = enUndoAction.Change;

				foreach (ISelectable item in listSelected)
				{
					FieldPoint oPoint = item.GetPoint();

					if (oPoint != null)
					{
						if (oPoint.PointId != oItemPoint.PointId)
						{
							oUndo.Points.Add(oPoint.Copy());
							oPoint.PointX = oItemPoint.PointX + (oItemPoint.PointW / 2) - (oPoint.PointW / 2);
						}
					}
				}

				this.Data.UndoList.Add(oUndo);
			}

			//=============================
			public void ProcessMenuAlignTop(FieldPoint oItemPoint)
			{
				// Top edges along Y: each Y becomes the reference's top (Y minus half its height)
				// plus half the point's own height.
				SelectableList listSelected = Data.GetAllByIsSelected(enPointMode.Normal, enAssociationMode.Normal, ViewCtrl.CurrentLayer);

				UndoPoint oUndo = new UndoPoint();
				oUndo.Action = enUndoAction.Change;

				foreach (ISelectable item in listSelected)
				{
					FieldPoint oPoint = item.GetPoint();

					if (oPoint != null)
					{
						if (oPoint.PointId != oItemPoint.PointId)
						{
							oUndo.Points.Add(oPoint.Copy());
							oPoint.PointY = oItemPoint.PointY - (oItemPoint.PointH / 2) + (oPoint.PointH / 2);
						}
					}
				}

				this.Data.UndoList.Add(oUndo);
			}

			//===============================
			public void ProcessMenuAlignBottom(FieldPoint oItemPoint)
			{
				// Bottom edges along Y: each Y becomes the reference's bottom (Y plus half its
				// height) minus half the point's own height.
				SelectableList listSelected = Data.GetAllByIsSelected(enPointMode.Normal, enAssociationMode.Normal, ViewCtrl.CurrentLayer);

				UndoPoint oUndo = new UndoPoint();
				oUndo.Action = enUndoAction.Change;

				foreach (ISelectable item in listSelected)
				{
					FieldPoint oPoint = item.GetPoint();

					if (oPoint != null)
					{
						if (oPoint.PointId != oItemPoint.PointId)
						{
							oUndo.Points.Add(oPoint.Copy());
							oPoint.PointY = oItemPoint.PointY + (oItemPoint.PointH/ 2)  - (oPoint.PointH / 2);
						}
					}
				}

				this.Data.UndoList.Add(oUndo);
			}

			//==============================
			public void ProcessMenuAlignCentreH(FieldPoint oItemPoint)
			{
				// Copies the reference's Y, so all centres share one horizontal line.
				SelectableList listSelected = Data.GetAllByIsSelected(enPointMode.Normal, enAssociationMode.Normal, ViewCtrl.CurrentLayer);

				UndoPoint oUndo = new UndoPoint();
				oUndo.Action = enUndoAction.Change;

				foreach (ISelectable item in listSelected)
				{
					FieldPoint oPoint = item.GetPoint();

					if (oPoint != null)
					{
						if (oPoint.PointId != oItemPoint.PointId)
						{
							oUndo.Points.Add(oPoint.Copy());
							oPoint.PointY = oItemPoint.PointY;
						}
					}
				}

				this.Data.UndoList.Add(oUndo);
			}
			//==============================
			public void ProcessMenuAlignCentreV(FieldPoint oItemPoint)
			{
				// Copies the reference's X, so all centres share one vertical line.
				SelectableList listSelected = Data.GetAllByIsSelected(enPointMode.Normal, enAssociationMode.Normal, ViewCtrl.CurrentLayer);

				UndoPoint oUndo = new UndoPoint();
				oUndo.Action = enUndoAction.Change;

				foreach (ISelectable item in listSelected)
				{
					FieldPoint oPoint = item.GetPoint();

					if (oPoint != null)
					{
						if (oPoint.PointId != oItemPoint.PointId)
						{
							oUndo.Points.Add(oPoint.Copy());
							oPoint.PointX = oItemPoint.PointX;
						}
					}
				}

				this.Data.UndoList.Add(oUndo);
			}

			//=============================
			public void ProcessMenuInsertLine(ISelectable oSelected, FieldPoint pointScreen)
			{
				UndoItem oUndo = new UndoItem();
				oUndo.Action = enUndoAction.Insert;

				// With bTarget false, a plain point is resolved through the associations whose
				// source is at that point.
				FieldData.ItemAssociation association = GetSelectedAssociation(oSelected, false, pointScreen);

				if(association != null)
				{
					FieldData.ItemAssociation assoc = association;
					FieldData.ItemLine item = (FieldData.ItemLine) assoc.TargetItem;

					LineTypeInfo oLineType = null;

					// The new line's type comes from the line being split: Move and ReceiveBall
					// become Move, while Hit and MoveWithBall become MoveWithBall. In each case it
					// is the first type listed for the configured base line mode.
					switch (item.LineType.BaseType)
					{
						case enBaseLineType.Move:
						{
							  oLineType = Data.LineTypes.GetByBaseType(Data.FieldHeader.Config.BaseLineMode, enBaseLineType.Move)[0];
							  break;
						}
						case enBaseLineType.Hit:
						{
							  oLineType = Data.LineTypes.GetByBaseType(Data.FieldHeader.Config.BaseLineMode, enBaseLineType.MoveWithBall)[0];
							  break;
						}
						case enBaseLineType.MoveWithBall:
						{
							  oLineType = Data.LineTypes.GetByBaseType(Data.FieldHeader.Config.BaseLineMode, enBaseLineType.MoveWithBall)[0];
							  break;
						}
						case enBaseLineType.ReceiveBall:
						{
							  oLineType = Data.LineTypes.GetByBaseType(Data.FieldHeader.Config.BaseLineMode, enBaseLineType.Move)[0];
							  break;
						}
					}


					//Create a new line
					FieldData.ItemLine oNewLine = (FieldData.ItemLine) Data.AddItem(enItemType.Line, "Line", oLineType.Id, pointScreen.X, pointScreen.Y, ViewCtrl.CurrentLayer);
					oNewLine.Owner = item.Owner;

					//Store Data
					int iPrevAssociationId = assoc.PrevAssociationId;
					// The association is unregistered before its source changes and registered
					// again afterwards. The chain "start → item" becomes "start → new line →
					// item".
					Data.Associations.RemoveItemAssociation(assoc);
						FieldData.Item oStart = assoc.SourceItem;
					assoc.SourceItem = oNewLine;
					oUndo.Item = oNewLine;
					oUndo.Point = oNewLine.ItemPoint;
					oNewLine.LineLevel = item.LineLevel;

					// The new association takes over assoc's previous link and points onward to
					// assoc's id. assoc's previous link then points back to the new association.
					FieldData.ItemAssociation oAssociation = Data.AddAssociation(oStart, (FieldData.Item)oNewLine, iPrevAssociationId, assoc.ItemId, assoc.Ball, false, enAssociationMode.Normal);
					oUndo.Associations.Add(oAssociation);
					assoc.PrevAssociationId = oAssociation.ItemId;
					Data.Associations.AddItemAssociation(assoc);

					Data.UndoList.Add(oUndo);
					Data.RefreshFrames();
					ViewCtrl.View_UpdatePlayMaxFrames();
					Data.AddAudit("Inserted Line: " + oNewLine.ToString() + " - " + oAssociation.ToString());
				}
			}

			//=========================================
			public void ProcessMenuLineSpeed(ISelectable oSelected, FieldPoint pointScreen)
			{
				FieldData.Item item = GetSelectedItem(oSelected, pointScreen);

				if (item != null)
				{
					// Opens the speed slider with the line's current SpeedMod and its id. The
					// SpeedChanged branch of ProcessToolAction writes the result back.
					oFieldTools.ShowSlider(pointScreen, ((FieldData.ItemLine) item).SpeedMod, item.ItemId);
					oFieldTools.ResetLocation(ViewCtrl.View_CheckRectVisible(this.oFieldTools.ToolRect));
				}
			}
			//===============================
			public void ProcessMenuDelayPercentage(ISelectable oSelected, FieldPoint pointScreen)
			{
				FieldData.ItemAssociation association = GetSelectedAssociation(oSelected, false, pointScreen);

				if (association != null)
				{
					// Opens a slider with the current delay percentage, the association's id, the
					// DelayChanged result type and the values 25 and 200.
					oFieldTools.ShowSlider(pointScreen, (association).DelayPercentage, association.ItemId, FieldTools.enButtonType.DelayChanged, 25, 200);
					oFieldTools.ResetLocation(ViewCtrl.View_CheckRectVisible(this.oFieldTools.ToolRect));
				}
			}

        //=========================
        public void ProcessMenuRotationSpeed(ISelectable oSelected, FieldPoint pointScreen)
        {
            FieldData.ItemAssociation association = GetReceiveAssociationMenu(oSelected, pointScreen);

            if (association != null)
            {
                // The slider starts at 2.25 minus the current rotation speed, which
                // RotationSpeedChanged reverses.
                oFieldTools.ShowSlider(pointScreen, 2.25f - ((FieldData.ItemLine)association.TargetItem).RotationSpeed, association.ItemId, FieldTools.enButtonType.RotationSpeedChanged, 25, 200);
                oFieldTools.ResetLocation(ViewCtrl.View_CheckRectVisible(this.oFieldTools.ToolRect));
            }
        }

			//========================
			public void ProcessMenuArrowheadStart(ISelectable oSelected)
			{
				UndoItem oUndo = new UndoItem();
				oUndo.Action = enUndoAction.Change;

				FieldData.ItemLine oItem = null;
				// The line comes from an association's target, or from the line item at the
				// selected point. Nothing changes when no line is found.
				if (oSelected.SelectableType == enSelectableType.Association)
				{
				    FieldData.ItemAssociation oAssocation = oSelected as FieldData.ItemAssociation;
					 oItem = oAssocation.TargetItem as FieldData.ItemLine;
				 }
				 else
				 {
				     oItem = this.Data.Items.GetItemByTypePoint(enItemType.Line, oSelected.GetPoint()) as FieldData.ItemLine;
				 }

				 if (oItem != null)
				 {
					 oUndo.Item = oItem;

					 // The arrow toggles between Arrow and None.
					 oItem.ArrowHeadStart = (oItem.ArrowHeadStart == enLineCap.Arrow) ? enLineCap.None : enLineCap.Arrow;

				    Data.UndoList.Add(oUndo);
				 }
			}

			//===========================
			public void ProcessMenuArrowheadEnd(ISelectable oSelected)
			{
				UndoItem oUndo = new UndoItem();
				oUndo.Action = enUndoAction.Change;

				FieldData.ItemLine oItem = null;
				if (oSelected.SelectableType == enSelectableType.Association)
				{
				    FieldData.ItemAssociation oAssocation = oSelected as FieldData.ItemAssociation;
					 oItem = oAssocation.TargetItem as FieldData.ItemLine;
				 }
				 else
				 {
				     oItem = this.Data.Items.GetItemByTypePoint(enItemType.Line, oSelected.GetPoint()) as FieldData.ItemLine;
				 }

				 if (oItem != null)
				 {
					 oUndo.Item = oItem;

					 oItem.ArrowHeadEnd = (oItem.ArrowHeadEnd == enLineCap.Arrow) ? enLineCap.None : enLineCap.Arrow;

				    Data.UndoList.Add(oUndo);
				 }
			}

        //============================
        public void ProcessMenuCloneFreehand(ISelectable oSelected)
        {
            UndoItem oUndo = new UndoItem();
            oUndo.Action = enUndoAction.Add;

            // The source line comes from an association's target, or from the line item at the
            // selected point.
            FieldData.ItemLine oItem = null;
            if (oSelected.SelectableType == enSelectableType.Association)
            {
                FieldData.ItemAssociation oAssocation = oSelected as FieldData.ItemAssociation;
                oItem = oAssocation.TargetItem as FieldData.ItemLine;
            }
            else
            {
                oItem = this.Data.Items.GetItemByTypePoint(enItemType.Line, oSelected.GetPoint()) as FieldData.ItemLine;
            }

            if (oItem != null)
            {
                //add new
                oUndo.Item = oItem;

					//create/clone the items
					ImageInfo oInfo = Data.Images.GetByType(enItemType.Label)[0];
					// A new label is placed at the source coordinates of the line's first target
					// association, and a new line at its target coordinates.
					FieldData.Item oTargetNew = Data.AddItem(enItemType.Label, "", oInfo.Id, oItem.TargetAssociation[0].SourceX, oItem.TargetAssociation[0].SourceY, ViewCtrl.CurrentLayer);
					FieldData.ItemLine oLineNew = (FieldData.ItemLine) Data.AddItem(enItemType.Line, "", -1, oItem.TargetAssociation[0].TargetX, oItem.TargetAssociation[0].TargetY, ViewCtrl.CurrentLayer);
					
					ImageInfoList oInfoList = Data.Images.GetByLineStyle(oItem.LineType.LineStyleId, oItem.LineType.Shape);

					// The first image matching the original line's style and shape is used.
					ImageInfo oNewLineImage = (oInfoList.Count > 0) ? oInfoList[0] : null;

					// Only when a matching image exists is the new line styled, given copies of
					// the original's mode, arrow heads and curve points, linked to the label and
					// recorded for undo.
					if (oNewLineImage != null)
					{
						oLineNew.LineStyleId = oNewLineImage.Id;
						oLineNew.SetDefaults(oNewLineImage.Defaults);
						oLineNew.LineMode = oItem.LineMode;
						oLineNew.ArrowHeadStart = oItem.ArrowHeadStart;
						oLineNew.ArrowHeadEnd = oItem.ArrowHeadEnd;
						if(oItem.LineMode != enLineMode.Normal)
						{
							 oLineNew.CurvePoint = oItem.CurvePoint.Copy();
							 Data.Points.Add(oLineNew.CurvePoint, true);

							 if (oItem.CurvePoint2 != null)
							 {
								  oLineNew.CurvePoint2 = oItem.CurvePoint2.Copy();
								  Data.Points.Add(oLineNew.CurvePoint2, true);
							 }
						}

						oUndo.Item = oLineNew;

						// The label and the new line are joined by a Label-mode association that
						// has no ball.
						FieldData.ItemAssociation oAssociation = Data.AddAssociation(oTargetNew, (FieldData.Item)oLineNew, (FieldData.ItemBall)null, false, enAssociationMode.Label);
						oUndo.Associations.Add(oAssociation);

						// Turns line display on so the clone is visible.
						this.ViewCtrl.View_SetOption("ShowLines", true);

						 Data.UndoList.Add(oUndo);
					}
            }

        }
		  #endregion //FieldItem Menu

        //=====================================
        #region Selection helpers

        //=====================================
        public virtual FieldData.Item GetSelectedItem(ISelectable oSelected, FieldPoint pointScreen)
        {
            // The candidate list is every item at the selected object's point, and the target side
            // is used for associations.
            return GetSelectedItem(oSelected, true, Data.Items.GetItemsByPoint(oSelected.GetPoint()), pointScreen);
        }

        //=====================================
        public virtual FieldData.Item GetSelectedItem(ISelectable oSelected, FieldData.ItemList alItems, FieldPoint pointScreen)
        {
            return GetSelectedItem(oSelected, true, alItems, pointScreen);
        }

        //=====================================
        public virtual FieldData.Item GetSelectedItem(ISelectable oSelected, bool bTarget, FieldData.ItemList alItems, FieldPoint pointScreen)
        {
            FieldData.Item oItem = null;

            // An association gives its target or its source item. Several candidates make the user
            // pick one. A single candidate is returned as it is. An empty list gives null.
            if (oSelected.SelectableType == enSelectableType.Association)
            {
                FieldData.ItemAssociation oAssociation = oSelected as FieldData.ItemAssociation;
                oItem = bTarget ? oAssociation.TargetItem : oAssociation.SourceItem;
            }
            else if (alItems.Count > 1)
            {
                //let the user pick the line
                int iId = ViewCtrl.Menu_SelectLine(pointScreen, alItems, enLineMode.Normal);
                // -1 means the user cancelled, and the result stays null.
                if (iId != -1)
                {
                    oItem = alItems.GetById(iId);
                }
            }
            else if (alItems.Count == 1)
            {
                oItem = alItems[0];
            }

            return oItem;
        }

        //=====================================
        public virtual FieldData.ItemAssociation GetSelectedAssociation(ISelectable oSelected, FieldPoint pointScreen)
        {
            return GetSelectedAssociation(oSelected, true, pointScreen);
        }

        //=====================================
        public virtual FieldData.ItemAssociation GetSelectedAssociation(ISelectable oSelected, bool bTarget, FieldPoint pointScreen)
        {
            FieldData.ItemAssociation oAssociation = null;

            // An association is returned as it is. A plain point is cast to FieldPoint and looked
            // up among the associations that target it or start at it. When there are several, the
            // user picks.
            if (oSelected.SelectableType == enSelectableType.Association)
            {
                oAssociation = oSelected as FieldData.ItemAssociation;
            }
            else
            {
                FieldData.ItemAssociationList alAssociations = null;

                if (bTarget)
                {
                    alAssociations = Data.Associations.GetTargetItemsByPoint(oSelected as FieldPoint);
                }
                else
                {
                    alAssociations = Data.Associations.GetSourceItemsByPoint(oSelected as FieldPoint);
                }

                if (alAssociations != null)
                {
                    if (alAssociations.Count > 1)
                    {
                        //let the user pick the association
                        oAssociation = ViewCtrl.Menu_SelectAssociation(pointScreen, alAssociations, enAssociationMode.All);
                    }
                    else
                    {
                        oAssociation = alAssociations[0];
                    }
                }
            }

            return oAssociation;
        }

        //=====================================
        protected FieldData.ItemList CanCurveLine(FieldPoint oPoint)
        {
            // Lines at the point that can take Curve mode.
            return Data.Items.GetItemsByPoint(oPoint).GetItemsCanCurve();
        }

        //=====================================
        protected FieldData.ItemList CanReboundLine(FieldPoint oPoint)
        {
            // When FieldInfo does not allow extended hit lines, an empty list is returned, so
            // rebound options stay disabled everywhere.
            if (Info.CanExtendHitLine)
            {
                return Data.Items.GetItemsByPoint(oPoint).GetItemsCanRebound();
            }

            return new FieldData.ItemList();
        }

        //=====================================
        protected bool IsCurveLine(FieldPoint oPoint)
        {
            bool bRetval = false;
            FieldData.ItemList alItems = CanCurveLine(oPoint);

            if (alItems.Count == 1)
            {
                // True only when exactly one curvable line is at the point and it is already in
                // Curve mode.
                bRetval = ((FieldData.ItemLine)alItems[0]).LineMode == enLineMode.Curve;
            }

            return bRetval;
        }

        //=====================================
        protected bool IsReboundLine(FieldPoint oPoint)
        {
            bool bRetval = false;
            FieldData.ItemList alItems = CanReboundLine(oPoint);

            if (alItems.Count == 1)
            {
                // True only when exactly one rebound-capable line is at the point and it is
                // already in Rebound mode.
                bRetval = ((FieldData.ItemLine)alItems[0]).LineMode == enLineMode.Rebound;
            }

            return bRetval;
        }

        //=====================================
        private void InitMenu()
        {
            // 45 is only the initial capacity. Every enum value gets an entry, so the Menu*
            // methods can index any entry directly.
            htMenuList = new Dictionary<enFieldItemMenu, MenuStatus>(45);

            foreach (enFieldItemMenu iMenu in Enum.GetValues(typeof(enFieldItemMenu)))
            {
                htMenuList.Add(iMenu, new MenuStatus());
            }
        }

        //=====================================
        private bool HasMenuItems()
        {
            // Reports whether at least one entry is marked visible. Both SetFieldMenu methods use
            // this to decide whether a menu is shown.
            foreach (enFieldItemMenu iMenu in htMenuList.Keys)
            {
                if (htMenuList[iMenu].Visible)
                {
                    return true;
                }
            }

            return false;
        }
        #endregion //Selection helpers
	 }
}
