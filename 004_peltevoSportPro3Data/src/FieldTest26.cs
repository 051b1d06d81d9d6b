/*
 * Sets up three players without a ball and gives them chains of three, two and one move segments.
 * It then draws two delay lines that tie points of different chains together and verifies the
 * result.
 */
using static peltevo.SportPro3.Data.FieldData;
using static peltevo.SportPro3.Data.FieldTools;

namespace peltevo.SportPro3.Data
{
    public class FieldTest26 : FieldTestBase
    {
        /* Test free move and free pass */

        public FieldTest26(AppInfoBase _AppInfo, SportController _SportCtrl)
            : base(_AppInfo, _SportCtrl)
        {
            this.sName = "Test 26";
        }

        public override void RunTest()
        {
            base.RunTest();

            this.Init(0);

            FieldPoint p0 = new FieldPoint(50, 50);
            FieldPoint p1 = new FieldPoint(50, 150);
            FieldPoint p2 = new FieldPoint(50, 300);

            FieldPoint p30 = new FieldPoint(100, 50);
            FieldPoint p31 = new FieldPoint(200, 50);
            FieldPoint p32 = new FieldPoint(450, 50);

            FieldPoint p40 = new FieldPoint(150, 150);
            FieldPoint p41 = new FieldPoint(300, 150);

            FieldPoint p5 = new FieldPoint(150, 300);

            this.AddThreePlayersWithNoBall(p0, p1, p2);

            this.DrawLine(p0, p30, enBaseLineType.Move);
            this.DrawLine(p30, p31, enBaseLineType.Move);
            this.DrawLine(p31, p32, enBaseLineType.Move);

            this.DrawLine(p1, p40, enBaseLineType.Move);
            this.DrawLine(p40, p41, enBaseLineType.Move);

            this.DrawLine(p2, p5, enBaseLineType.Move);

            // Delay lines use base type None and the DrawDelayLine button; the first links the
            // first player's start p0 to the third player's end p5, and the second links the first
            // player's first waypoint p30 to the second player's end p41.
            DrawLine(p0, p5, enBaseLineType.None, enButtonType.DrawDelayLine, true);
            DrawLine(p30, p41, enBaseLineType.None, enButtonType.DrawDelayLine, true);

            this.oVerifier.Verify();
        }
    }
}
