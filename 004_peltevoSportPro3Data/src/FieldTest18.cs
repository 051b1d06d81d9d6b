/*
 * Builds a two-player scene with a loose ball. The ball is dropped on open field, the yellow
 * player runs to it and hits it on to t2, and the red player runs to t2 to receive it. The
 * verifier then checks the resulting document.
 */
using System.Drawing.Imaging;
using System.Reflection;
using System.Xml.Serialization;
namespace peltevo.SportPro3.Data
{
    public class FieldTest18 : FieldTestBase
    {
        public FieldTest18(AppInfoBase _AppInfo, SportController _SportCtrl)
            : base(_AppInfo, _SportCtrl)
        {
            sName = "Test 18";
        }

        public override void RunTest()
        {
            base.RunTest();
            Init(0);
            FieldPoint p1 = new FieldPoint(50, 100);
            FieldPoint p2 = new FieldPoint(100, 50);
            FieldPoint t1 = new FieldPoint(150, 100);
            FieldPoint t2 = new FieldPoint(200, 200);
            FieldPoint t3 = new FieldPoint(300, 200);

            AddTwoPlayersWithNoBall(p1, p2);

            ImageInfo img = oDoc.Data.Images.GetByName("Ball");
            if (img == null)
                img = oDoc.Data.Images.GetByName("Puck");
            img.PixelScale = oDoc.FieldInfo.PixelScale;
            // t1 (150,100) lies away from both players, so the ball is placed on the field rather
            // than dropped onto a dot.
            oLogicCtrl.DragDrop(t1, img);
            DrawLine(p1, t1, enBaseLineType.Move);
            DrawLine(t1, t2, enBaseLineType.Hit);
            DrawLine(p2, t2, enBaseLineType.ReceiveBall);

            oVerifier.Verify();

        }//RunTest
    }
}
