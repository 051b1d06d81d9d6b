namespace peltevo.SportPro3.Data
{
    /// <summary>
    /// The grab handles of a selected zone. 0 to 7 follow the order in which FieldLogicZone
    /// builds its handle rectangles; None means no handle is under the mouse and All stands for
    /// the whole zone (moved as one).
    /// </summary>
    public enum enZoneGrabHandle
    {
        None = -1,
        TopLeft = 0,
        Top = 1,
        TopRight = 2,
        Left = 3,
        Right = 4,
        BottomLeft = 5,
        Bottom = 6,
        BottomRight = 7,
        All = 8,
    }
}
