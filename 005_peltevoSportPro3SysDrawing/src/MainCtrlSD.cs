using peltevo.SportPro3.Data;

namespace peltevo.SportPro3.SysDrawing
{
  /// <summary>
  /// The System.Drawing level of the main controller: loads the application data with the
  /// System.Drawing image loader unless the caller hands in another one.
  /// </summary>
  public class MainCtrlSD : MainCtrlBase
  {
    public MainCtrlSD()
      : base()
    {
    }

    public override bool Load(string sExeDataPath, string sExeName, ImageLoaderBase oImgLoader)
    {
      return base.Load(sExeDataPath, sExeName, oImgLoader ?? new ImageLoader());
    }
  }
}
