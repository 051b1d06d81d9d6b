using System.IO;

namespace peltevo.SportPro3.SysDrawing
{
  /// <summary>
  /// The animation export formats.
  /// </summary>
  public enum enExport
  {
    AVI,
    WMV,
    Flash,
    SVG
  }

  /// <summary>
  /// An animation exporter that writes its file one frame per NextScreen call.
  /// </summary>
  public interface IExport
  {
    Stream WaterMark { get; set; }
    Stream CreatedWithMark { get; set; }
    string SVGLabels { get; set; }

    /// <summary>
    /// Writes the next frame; true when the animation is finished and the file is closed.
    /// </summary>
    bool NextScreen();
  }
}
