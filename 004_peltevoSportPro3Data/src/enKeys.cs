namespace peltevo.SportPro3.Data
{
    /// <summary>
    /// Key codes and modifiers that the field logic handles. The values are those of Windows
    /// Forms Keys, so a view passes its key codes over with a cast.
    /// </summary>
    [System.Flags]
    public enum enKeys
    {
        ShiftKey = 16,
        Space = 32,
        Left = 37,
        Up = 38,
        Right = 39,
        Down = 40,
        Delete = 46,
        Add = 107,
        Subtract = 109,
        Oemplus = 187,
        OemMinus = 189,
        Shift = 0x10000,
        Control = 0x20000,
    }
}
