namespace peltevo.SportPro3.SysDrawing
{
  /// <summary>
  /// The object renderer of the field views (the GDI renderer on the control's Graphics).
  /// </summary>
  public class RenderObjects : RenderObjectsGDI
  {
    public RenderObjects()
      : base()
    {
    }
  }
}
