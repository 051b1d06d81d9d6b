namespace Infralution.Licensing {
    
    
    /// <summary>
    /// The authenticated status of an application license
    /// </summary>
    public enum AuthenticatedLicenseStatus {
        
        /// <summary>
        /// The license status has not been authenticated yet
        /// </summary>
        Unvalidated,
        
        /// <summary>
        /// The license key could not be validated.
        /// </summary>
        Unauthenticated,
        
        /// <summary>
        /// The license is valid and authenticated
        /// </summary>
        Valid,
        
        /// <summary>
        /// The license key is not authorized for the current computer
        /// </summary>
        InvalidComputer,
        
        /// <summary>
        /// The license key is not authorized for the licensed application
        /// </summary>
        InvalidProduct,
        
        /// <summary>
        /// The license key is invalid
        /// </summary>
        InvalidKey,
        
        /// <summary>
        /// The digital signature is invalid
        /// </summary>
        InvalidSignature,
    }
    
    /// <summary>
    /// Interface implemented by an object that can process low level license information
    /// </summary>
    public interface ICustomGenerator {
        
        /// <summary>
        /// Called before the license key is generated allowing the
        /// application to customise the information stored in the key.  For example storing
        /// specific flags or capabilities in the key.
        /// </summary>
        /// <param name="data">information that will be stored in the key</param>
        /// <param name="customer">information about the purchaser (the licensee)</param>
        /// <param name="sale">information about the sale that resulted in the key being sold</param>
        void GetLicenseKeyData(CustomGeneratorData data, ICustomer customer, ISale sale);
    }
    
    /// <summary>
    /// Interface implemented by customer information
    /// </summary>
    public interface ICustomer {
        
        /// <summary>
        /// The customer surname
        /// </summary>
        string LastName {
            get;
        }
        
        /// <summary>
        /// The customer given name
        /// </summary>
        string FirstName {
            get;
        }
        
        /// <summary>
        /// The salutation to use for the customer e.g. Mr, Mrs, Dr, Prof
        /// </summary>
        string Salutation {
            get;
        }
        
        /// <summary>
        /// The customer Email address
        /// </summary>
        string Email {
            get;
        }
        
        /// <summary>
        /// The customer Company
        /// </summary>
        string Company {
            get;
        }
        
        /// <summary>
        /// The customer Street address
        /// </summary>
        string Street {
            get;
        }
        
        /// <summary>
        /// The customer City
        /// </summary>
        string City {
            get;
        }
        
        /// <summary>
        /// The customer State
        /// </summary>
        string State {
            get;
        }
        
        /// <summary>
        /// The customer Zip / Post code
        /// </summary>
        string ZIP {
            get;
        }
        
        /// <summary>
        /// The customer Country
        /// </summary>
        string Country {
            get;
        }
        
        /// <summary>
        /// The customer Fax number
        /// </summary>
        string Fax {
            get;
        }
        
        /// <summary>
        /// The customer Phone number
        /// </summary>
        string Phone {
            get;
        }
        
        /// <summary>
        /// Any comments about this Customer
        /// </summary>
        string Comments {
            get;
        }
    }
    
    /// <summary>
    /// Interface implemented by a sale (purchase) record
    /// </summary>
    public interface ISale {
        
        /// <summary>
        /// The name of the product the sale was made for
        /// </summary>
        string ProductName {
            get;
        }
        
        /// <summary>
        /// The name of the distributor that authorised the sale
        /// May be empty if the product has no distributors
        /// </summary>
        string DistributorName {
            get;
        }
        
        /// <summary>
        /// The date of the sale
        /// </summary>
        System.DateTime Date {
            get;
        }
        
        /// <summary>
        /// The reference for this sale
        /// </summary>
        string Reference {
            get;
        }
        
        /// <summary>
        /// The number of units (e.g. seats) covered by this sale
        /// </summary>
        short Quantity {
            get;
        }
        
        /// <summary>
        /// Any comments relating to this sale
        /// </summary>
        string Comments {
            get;
        }
    }
    
    /// <summary>
    /// The text encoding to use when reading / writing licenses, try and use <see cref="Base32"/> option
    /// the <see cref="Hex"/> option is supported for backwards compatability only.
    /// </summary>
    public enum TextEncoding {
        
        /// <summary>
        /// Data is stored in hex characters (compatible with earlier versions of the library) - not recommended
        /// </summary>
        Hex,
        
        /// <summary>
        /// Data is stored in Base32 characters - recommended
        /// License keys are roughly a third shorter using this option.
        /// </summary>
        Base32,
    }
}

namespace peltevo.SportPro3.Data
{
    //
    // enumerations
    //
    #region enumerations

    public enum enAppNameType
    {
        Full,
        Short,
    }
    
    /// <summary>
    /// Negative values are not a single kind of association. NoLabels and All are grouping modes,
    /// and the non-negative members are the concrete kinds. Code that casts these to int depends on
    /// the explicit numbers, so keep them fixed.
    /// </summary>
    public enum enAssociationMode
    {
        NoLabels = -2,
        All = -1,
        Normal = 0,
        Delay = 1,
        Tag = 2,
        Direction = 3,
        Label = 4,
    }
    
    public enum enBaseLineMode
    {
        Both,
        Simple,
        Advanced
    }

    public enum enBaseLineStyles
    {
        None,
        Solid,
        Dash,
        Shape,
        ShapeSolidLine,
        ShapeDashLine,
        DoubleLine,
    }
    
    /// <summary>
    /// All is the highest value and stands for every line type, not a concrete one. A new concrete
    /// type needs its own explicit number that does not collide with All.
    /// </summary>
    public enum enBaseLineType
    {
        None = 0,
        Move = 1,
        Hit = 2,
        MoveWithBall = 3,
        ReceiveBall = 4,
        LabelLine = 5,
        All = 6,
    }
    
    /// <summary>
    /// Numbering starts at 1, so default(enBallPosition) is 0, which is not a named member. An
    /// uninitialised field of this type matches none of Left, Middle or Right.
    /// </summary>
    public enum enBallPosition
    {
        Left = 1,
        Middle = 2,
        Right = 3,
    }

    /// <summary>
    /// Numbering starts at 1, so the default value 0 matches no mode.
    /// </summary>
    public enum enControllerMode
    {
        Move = 1,
        Zone = 2,
        ZoomIn = 3,
        ZoomOut = 4,
        MoveField = 5,
    }

    /// <summary>
    /// None is -1 so that Start stays at 0. A zero-initialised value therefore means Start, not
    /// None.
    /// </summary>
    public enum enDirectionMode
    {
        None = -1,
        Start = 0,
        Always = 1,
    }
    
    /// <summary>
    /// Every entry has an explicit, consecutive number. A new entry should take the next unused
    /// number (45), and existing numbers should not be reused or changed.
    /// </summary>
    public enum enFieldItemMenu
    {
        None = 0,
        FaceLeft = 1,
        FaceRight = 2,
        FaceUp = 3,
        FaceDown = 4,
        PlayerMenu = 5,
        DeleteBall = 6,
        DeletePlayer = 7,
        DeleteLine = 8,
        DeleteDelay = 9,
        DeleteTag = 10,
        PlayerProperties = 11,
        ChangeLine = 12,
        ToCurve = 13,
        ZoneProperties = 14,
        TagProperties = 15,
        DeleteZone = 16,
        MarkerProperties = 17,
        DeleteMarker = 18,
        ToRebound = 19,
        ToCurveReceive = 20,
        ToCurveHit = 21,
        ReceiveMode = 22,
        ReceiveModeWait = 23,
        ReceiveModeNoWait = 24,
        ReceiveModeTimed = 25,
        LabelProperties = 26,
        AlignLeft = 27,
        AlignRight =28,
        AlignTop = 29,
        AlignBottom = 30,
        AlignCentreH= 31,
        AlignCentreV = 32,
        Align = 33,
        DeleteLabel = 34,
        PassingFrom = 35,
        PassingTo = 36,
        PassLeft = 37,
        PassMiddle = 38, 
        PassRight = 39,
        InsertLine = 40,
        LineSpeed = 41,
        DelayPercentage = 42,
        DrawLine = 43,
        CloneFreehand=44,
    }
    
    public enum enFieldRotation
    {
        Horizontal,
        Vertical
    }

    /// <summary>
    /// The values numerically match System.Drawing.FontStyle, so the two can be cast into each
    /// other. They are powers of two and can be combined bitwise, but the enum has no Flags
    /// attribute, so ToString of a combined value prints a number rather than member names.
    /// </summary>
    public enum enFontStyle
    {
        Bold = 1,
        Italic = 2,
        Regular = 0,
        Strikeout = 8,
        Underline = 4
    }

    public enum enFreeLineType
    {
        Straight,
        Wave
    }

    
    public enum enImageType
    {
        /// <summary>
        /// Unkown is 0, so it is the default for any enImageType that has not been assigned.
        /// </summary>
        Unkown = 0,
        Image = 1,
        Vector = 2,
        ImageFile = 3,
        Line = 4,
        Label = 5,
    }

    public enum enItemType
    {
        /// <summary>
        /// Unkown is 0, so it is the default for any enItemType that has not been assigned.
        /// </summary>
        Unkown = 0,
        Player = 1,
        Line = 2,
        Ball = 3,
        Marker = 4,
        Zone = 5,
        Delay = 6,
        Label = 7,
    }

    public enum enLayoutType
    {
        /// <summary>
        /// None is 0, so an unassigned layout type reads as None.
        /// </summary>
        None = 0,
        Field = 1,
        Plan = 2,
    }

    public enum enLineCap
    {
        None,
        Arrow,
        Line
    }

    public enum enLineMode
    {
        Normal,
        Curve,
        Rebound
    }

    public enum enLinePassMode
    {
        Normal,
        Bounce,
        Overhead,
        TopDrop
    }

    public enum enLineStyle
    {
        Solid,
        Dash,
        Dot,
        DashDot,
        DashDotDot,
        None,
    }

    /// <summary>
    /// The Obsolete attribute makes every reference to this enum raise a warning, but it can still
    /// be used.
    /// </summary>
    [System.Obsolete("This should no longer be used by any plugins. Should be removed in a future revision")]
    public enum enObjectType
    {
        Rectangle,
        RoundRectangle,
        Ellipse,
        Arc,
        Line,
        Chord,
        Text,
        NHLCrease
    }

    /// <summary>
    /// Implicit values follow declaration order, so Wait is 0 and the default.
    /// </summary>
    public enum enPassReceiveMode
    {
        Wait,
        NoWait,
        Timed,
    }

    public enum enPlayLineMode
    {
        Off,
        All,
        Active,
        AllPlayed,
        AllUnPlayed,
        Last,
        Next,
    }
    
    /// <summary>
    /// These members have implicit values 0 to 3 in declaration order. Reordering or inserting
    /// members changes the integer of every later member.
    /// </summary>
    public enum enPlayState
    {
        NotProcessed,
        Processing,
        Processed,
        Waiting,
    }

    /// <summary>
    /// All (-1) is a grouping value across the point modes, not a mode a single point has.
    /// </summary>
    public enum enPointMode
    {
        All = -1,
        Normal = 0,
        Zone = 1,
        Curve = 2,
        Label = 3,
    }

    /// <summary>
    /// Implicit values follow declaration order, so Wait is 0 and the default.
    /// </summary>
    public enum enReceiveModeDefault
    {
        Wait,
        NoWait,
        LookAHead,
        Suppress,
    }

    public enum enSelectableType
    {
        Point,
        Association
    }
 
    public enum enUndoAction
    {
        Add,
        Remove,
        Change,
        Insert,
    }

    public enum enUndoType
    {
        Undo,
        Redo,
    }

    public enum enViewAnimationState
    {
        Playing,
        Stopped,
        Paused,
    }

    /// <summary>
    /// None is 0, so a zone type that has not been assigned reads as None.
    /// </summary>
    public enum enZoneType
    {
        None,
        Rectangle,
        Ellipse,
        RectangleMarkers,
        EllipseMarkers,
    }

    #endregion







    //
    // Interfaces
    //
    #region interfaces

    public interface IFieldView
    {
        /// <summary>
        /// Returns the size of the drawable client area, which callers use to lay out the field.
        /// </summary>
        FieldSize GetClientSize();
        void SetFieldArea(FieldRectangle rectFieldArea);
        /// <summary>
        /// The display size passed in is the area to scroll over, not the visible client size.
        /// </summary>
        void ResetScrollBars(FieldSize sizeDisplay);
        void UpdateFieldBackGround();
        void UpdateField();
        void UpdatePlayMaxFrames();
    }

    public interface ISelectable
    {
        bool IsSelected { get; set; }
        enSelectableType SelectableType { get; }
        /// <summary>
        /// Coordinates are floats in the same space as GetPoint. An implementation decides for
        /// itself how close to the point counts as a hit.
        /// </summary>
        bool HitTest(float X, float Y);
        FieldPoint GetPoint();
    }

    public interface IToolboxCtrl
    {
        /// <summary>
        /// Returns the selected item as a string identifier, not as an object.
        /// </summary>
        string GetSelectedItem();
        void ClearSelected();
    }
    #endregion
}
