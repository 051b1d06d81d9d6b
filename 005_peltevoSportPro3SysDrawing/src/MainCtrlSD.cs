namespace peltevo.SportPro3.SysDrawing
{
  /// <summary>
  /// The System.Drawing level of the main controller, between the data library's MainCtrlBase
  /// and the Windows UI's MainCtrl (which loads the data with the ImageLoader of this part).
  /// </summary>
  public class MainCtrlSD : MainCtrlBase
  {
    public MainCtrlSD()
      : base()
    {
    }
  }
}
