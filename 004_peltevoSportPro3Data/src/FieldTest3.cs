/*
 * Extends FieldTest2: after its scene is built, draws a hit from p3 back to p1 and asserts that
 * the two newest items are a hit line followed by a receive line.
 */
using System.Web;

namespace peltevo.SportPro3.Data
{
    public class FieldTest3 : FieldTest2
    {
        public  FieldTest3(AppInfoBase _AppInfo, SportController _SportCtrl) : base(_AppInfo, _SportCtrl)
        {
            sName = "Test 3";
        }

        // testing insert line between three players
        public override void RunTest()
        {
            base.RunTest();

            FieldPoint p1 = new FieldPoint(50, 100);
            FieldPoint p2 = new FieldPoint(100, 50);
            FieldPoint p3 = new FieldPoint(100, 100);

            DrawLine(p3, p1, enBaseLineType.Hit, false);

            // Items are checked by position: Count - 2 must be the hit and Count - 1 the receive.
            Assert.IsTrue(this.oDoc.Data.Items[this.oDoc.Data.Items.Count - 2].IsBaseLineType(enBaseLineType.Hit), "Is not a hit Line");
            Assert.IsTrue(this.oDoc.Data.Items[this.oDoc.Data.Items.Count - 1].IsBaseLineType(enBaseLineType.ReceiveBall), "Is not a receive Line");
            

            this.oVerifier.Verify();

        }
    }
}
