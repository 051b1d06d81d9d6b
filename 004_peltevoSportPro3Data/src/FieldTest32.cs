/*
 * Draws a hit from p1 to p3 that the player at p2 receives, picks the item under p7 and inserts a
 * line there. It then asserts that exactly one new association and one new item were added.
 */
using System;
using System.Web;

namespace peltevo.SportPro3.Data
{
    public class FieldTest32 : FieldTestBase
    {
        public FieldTest32(AppInfoBase _AppInfo, SportController _SportCtrl) : base(_AppInfo, _SportCtrl)
        {
            sName = "Test 32";
        }

        // testing insert line between two data points
        public override void RunTest()
        {
            base.RunTest();

            Init(0);

            FieldPoint p1 = new FieldPoint(50, 300);
            FieldPoint p2 = new FieldPoint(300, 50);
            FieldPoint p3 = new FieldPoint(300, 300);
           
            FieldPoint p7 = new FieldPoint(300, 150);

            this.AddTwoPlayersWithBall(p1, p2);
            this.DrawLine(p1, p3, enBaseLineType.Hit);
            this.DrawLine(p2, p3, enBaseLineType.ReceiveBall);


            // Counts are taken before the insert so the asserts can compare against them.
            int asc = this.oDoc.Data.Associations.Count;
            int items = this.oDoc.Data.Items.Count;

            // p7 (300,150) lies on the receive line from p2 (300,50) to p3 (300,300); if nothing
            // is found there, the insert and both asserts are skipped.
            ISelectable sel = this.oDoc.Data.GetByXY(p7.X, p7.Y, this.oView.CurrentLayer);

            if (sel != null)
            {
                this.oLogicCtrl.ProcessMenuInsertLine(sel, p7);
                Assert.IsTrue(asc + 1 == oDoc.Data.Associations.Count, "Inserted association failed");
                Assert.IsTrue(items + 1 == oDoc.Data.Items.Count, "Inserted item failed");

            }


            this.oVerifier.Verify();
        }
    }
}
