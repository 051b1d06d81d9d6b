/*
 * Builds four players with a ball, a chain of two passes and two move lines, then adds two orange
 * markers. It selects only the markers' points, copies the selection into a snippet and pastes it
 * back into the document.
 */
using System;

using static peltevo.SportPro3.Data.FieldTools;
using static peltevo.SportPro3.Data.FieldData;

namespace peltevo.SportPro3.Data
{
    public class FieldTest37 : FieldTestBase
    {
        /*  Test CUT & PASTE */

        public FieldTest37(AppInfoBase _AppInfo, SportController _SportCtrl)
            : base(_AppInfo, _SportCtrl)
        {
            this.sName = "Test 37";
        }

        public override void RunTest()
        {
            base.RunTest();

            this.Init(0);

            FieldPoint p0 = new FieldPoint(50, 100);
            FieldPoint p1 = new FieldPoint(300, 100);
            FieldPoint p2 = new FieldPoint(300, 300);
            FieldPoint p3 = new FieldPoint(50, 300);

            FieldPoint pLine1 = new FieldPoint(250, 100);
            FieldPoint pLine2 = new FieldPoint(150, 100);
            FieldPoint pLine3 = new FieldPoint(300, 200);
            FieldPoint pLine4 = new FieldPoint(50, 400);

            this.AddFourPlayersWithBall(p0, p1, p2, p3);

            DrawLine(p1, pLine1, enBaseLineType.Move);

            DrawLine(p0, pLine2, enBaseLineType.Hit);
            DrawLine(pLine1, pLine2, enBaseLineType.ReceiveBall);

            DrawLine(pLine2, pLine3, enBaseLineType.Hit);
            DrawLine(p2, pLine3, enBaseLineType.ReceiveBall);

            DrawLine(p3, pLine4, enBaseLineType.Move);

            #region add 2 markers

            Item oItem1 = this.AddItem("Marker Orange", new FieldPoint(40, 100));
            Item oItem2 = this.AddItem("Marker Orange", new FieldPoint(40, 300));
            // Only these two points are selected, so the copy must hold exactly two items; any
            // other selected item would make the count check below fail.
            oItem1.ItemPoint.IsSelected = true;
            oItem2.ItemPoint.IsSelected = true;
            #endregion

            FieldSnippet oSnippet = new FieldSnippet();
            oSnippet.Copy(this.oDoc.Data);

            Assert.IsTrue(oSnippet.Data.Items.Count == 2, "Copy 2 markes faild");

            // Counts are taken just before the paste so the checks below can tell that pasting
            // changed both the item list and the point list.
            int iItemCountYet = this.oDoc.Data.Items.Count;
            int iPointCountYet = this.oDoc.Data.Points.Count;

            oSnippet.Paste(this.oDoc.Data, this.oDoc.FieldInfo.FieldSize, 0);

            Assert.IsTrue(iItemCountYet != this.oDoc.Data.Items.Count, "Paste faild");
            Assert.IsTrue(iPointCountYet != this.oDoc.Data.Points.Count, "Paste faild");

            this.oVerifier.Verify();
        }

    }
}
