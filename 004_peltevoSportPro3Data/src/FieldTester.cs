/*
 * Runs the whole set of field tests in a fixed order against a shared app info and sport
 * controller, and passes each saved result to an overridable library hook. AppInfo and SportCtrl
 * must be set before RunAllTests, since every test is constructed from them inside that call.
 * Separately, CreateTestClass turns an existing drill document into C# test code: scale and
 * rotation set-up, one point variable per field point, AddItem calls for standalone items and
 * DrawLine calls for associations, written to a text file beside the document.
 */
using System;
using System.Collections.Generic;

using static peltevo.SportPro3.Data.FieldData;
using static peltevo.SportPro3.Data.FieldTools;

namespace peltevo.SportPro3.Data
{
    public class FieldTester
    {
        protected SportDocDrill oDoc;
        protected SportController oSportCtrl;
        protected AppInfoBase oAppInfo;
        protected FieldLogicController oLogicCtrl;
        protected TesterViewController oView;
        protected List<FieldTestBase> listTests;

        public AppInfoBase AppInfo { get { return this.oAppInfo; } set { this.oAppInfo = value; } }
        public SportController SportCtrl { get { return this.oSportCtrl; } set { this.oSportCtrl = value; } }

        protected string sPath = "";

        public FieldTester()
        {
            // One silent view is created per runner; the tests themselves receive only AppInfo and
            // SportCtrl.
            this.oView = new TesterViewController();
            this.listTests = new List<FieldTestBase>();
        }

        public virtual void RunAllTests()
        {
            // FieldTest33 is inserted at index 0 so it runs first even if a derived runner put
            // tests into listTests before this call; the rest run in the order they are added.
            this.listTests.Insert(0, new FieldTest33(this.AppInfo, this.SportCtrl));
            this.listTests.Add(new FieldTest42(this.AppInfo, this.SportCtrl));
            this.listTests.Add(new FieldTest41(this.AppInfo, this.SportCtrl));
            this.listTests.Add(new FieldTest40(this.AppInfo, this.SportCtrl));
            this.listTests.Add(new FieldTest4(this.AppInfo, this.SportCtrl));
            this.listTests.Add(new FieldTest39(this.AppInfo, this.SportCtrl));
            this.listTests.Add(new FieldTest38(this.AppInfo, this.SportCtrl));
            this.listTests.Add(new FieldTest37(this.AppInfo, this.SportCtrl));
            this.listTests.Add(new FieldTest11(this.AppInfo, this.SportCtrl));
            this.listTests.Add(new FieldTest18(this.AppInfo, this.SportCtrl));
            this.listTests.Add(new FieldTest36(this.AppInfo, this.SportCtrl));
            this.listTests.Add(new FieldTest35(this.AppInfo, this.SportCtrl));
            this.listTests.Add(new FieldTest34(this.AppInfo, this.SportCtrl));
            this.listTests.Add(new FieldTest32(this.AppInfo, this.SportCtrl));
            this.listTests.Add(new FieldTest7(this.AppInfo, this.SportCtrl));
            this.listTests.Add(new FieldTest31(this.AppInfo, this.SportCtrl));
            this.listTests.Add(new FieldTest30(this.AppInfo, this.SportCtrl));
            this.listTests.Add(new FieldTest29(this.AppInfo, this.SportCtrl));
            this.listTests.Add(new FieldTest17(this.AppInfo, this.SportCtrl));
            this.listTests.Add(new FieldTest3(this.AppInfo, this.SportCtrl));
            this.listTests.Add(new FieldTest1(this.AppInfo, this.SportCtrl));
            this.listTests.Add(new FieldTest2(this.AppInfo, this.SportCtrl));
            this.listTests.Add(new FieldTest28(this.AppInfo, this.SportCtrl));
            this.listTests.Add(new FieldTest27(this.AppInfo, this.SportCtrl));
            this.listTests.Add(new FieldTest26(this.AppInfo, this.SportCtrl));
            this.listTests.Add(new FieldTest5(this.AppInfo, this.SportCtrl));
            this.listTests.Add(new FieldTest25(this.AppInfo, this.SportCtrl));
            this.listTests.Add(new FieldTest24(this.AppInfo, this.SportCtrl));
            this.listTests.Add(new FieldTest21(this.AppInfo, this.SportCtrl));
            this.listTests.Add(new FieldTest23(this.AppInfo, this.SportCtrl));
            this.listTests.Add(new FieldTest22(this.AppInfo, this.SportCtrl));
            this.listTests.Add(new FieldTest20(this.AppInfo, this.SportCtrl));
            this.listTests.Add(new FieldTest16(this.AppInfo, this.SportCtrl));
            this.listTests.Add(new FieldTest15(this.AppInfo, this.SportCtrl));
            this.listTests.Add(new FieldTest14(this.AppInfo, this.SportCtrl));
            this.listTests.Add(new FieldTest13(this.AppInfo, this.SportCtrl));
            this.listTests.Add(new FieldTest12(this.AppInfo, this.SportCtrl));
            this.listTests.Add(new FieldTest8(this.AppInfo, this.SportCtrl));
            this.listTests.Add(new FieldTest9(this.AppInfo, this.SportCtrl));
            this.listTests.Add(new FieldTest10(this.AppInfo, this.SportCtrl));
            this.listTests.Add(new FieldTest6(this.AppInfo, this.SportCtrl));

            // Save is called on every test after it runs, and the returned string goes to
            // AddToLibrary as a file name in the "Testing" category.
            foreach (FieldTestBase oTest in this.listTests)
            {
                oTest.RunTest();
                this.AddToLibrary(oTest.Save(), "Testing");
            }

            Logging.WriteToLog("All tests completed.");
        }

        /// <summary>
        /// Empty hook: a derived runner can override it to store each saved test file, and the base
        /// runner does nothing with it.
        /// </summary>
        protected virtual void AddToLibrary(string sFilename, string sCategory)
        {
        }

        #region CreateTestClass

        /// <summary>
        /// Writes C# source that rebuilds the given drill into a file named after the document's
        /// FilePath with "_tester.txt" appended. Points become variables named p plus the point id;
        /// for example, a point with id 3 at (50, 100) gives FieldPoint p3 = new FieldPoint(50f,
        /// 100f);.
        /// </summary>
        public static void CreateTestClass(SportDocDrill doc)
        {
            string sCreateFieldText = "";

            // Scale lines are emitted only when the scale is not 1.0, and rotation lines only when
            // the rotation is Vertical; each pair changes both the field info and the data.
            if (doc.Data.FieldHeader.Scale != 1.0f)
            {
                sCreateFieldText += "this.oDoc.FieldInfo.ScaleField(" + doc.Data.FieldHeader.Scale.ToString() + "f);" + System.Environment.NewLine;
                sCreateFieldText += "this.oDoc.Data.Scale(" + doc.Data.FieldHeader.Scale.ToString() + "f);" + System.Environment.NewLine;
            }

            if (doc.Data.FieldHeader.Rotation == enFieldRotation.Vertical)
            {
                sCreateFieldText += "this.oDoc.FieldInfo.Rotate();" + System.Environment.NewLine;
                sCreateFieldText += "this.oDoc.Data.Rotate(this.oDoc.FieldInfo.FieldSize);" + System.Environment.NewLine;
            }

            foreach (FieldPoint oPoint in doc.Data.Points)
            {
                sCreateFieldText += "FieldPoint p" + oPoint.PointId + " = new FieldPoint(" + oPoint.X + "f, " + oPoint.Y + "f);" + System.Environment.NewLine;
            }

            sCreateFieldText += System.Environment.NewLine;
            sCreateFieldText += System.Environment.NewLine;

            // Only items returned by GetItemsByNoLines are considered, and Line and Label items
            // among them are skipped; each emitted call carries a trailing comment with the item's
            // type, name and id.
            ItemList aItemsWithNoLines = doc.Data.Items.GetItemsByNoLines();
            foreach (Item oItem in aItemsWithNoLines)
            {
                if (oItem.ItemType == enItemType.Line
                    || oItem.ItemType == enItemType.Label
                    )
                    continue;

                sCreateFieldText += "AddItem(" + oItem.ImageId + ", p" + oItem.ItemPoint.PointId + "); //" + oItem.ItemType.ToString() + " - " + oItem.Name + " (" + oItem.ItemId + ")" + System.Environment.NewLine;
            }

            #region Draw Lines

            sCreateFieldText += System.Environment.NewLine;
            sCreateFieldText += System.Environment.NewLine;

            // Associations are copied into a separate list before sorting, so the document's own
            // association order is left unchanged.
            ItemAssociationList alLines = new ItemAssociationList();
            foreach (ItemAssociation oLine in doc.Data.Associations)
            {
                alLines.Add(oLine);
            }
            // Sorting with ItemAssociationLineLevelComparer sets the order in which the DrawLine
            // calls are written.
            alLines.Sort(new ItemAssociationLineLevelComparer());

            foreach (ItemAssociation oLine in alLines)
            {
                if (oLine.AssociationMode == enAssociationMode.Normal)
                {
                    // A normal association becomes a DrawLine call only when its target is a line
                    // item whose point differs from the source point; otherwise only the trailing
                    // comment is written for it.
                    if (oLine.TargetItem.ItemType == enItemType.Line
                        && oLine.SourceItem.ItemPoint.PointId != oLine.TargetItem.ItemPoint.PointId
                        )
                        sCreateFieldText += "DrawLine(p" + oLine.SourceItem.ItemPoint.PointId + ", p" + oLine.TargetItem.ItemPoint.PointId + ", enBaseLineType." + (oLine.TargetItem as ItemLine).LineType.BaseType.ToString() + "); ";
                }
                else if (oLine.AssociationMode == enAssociationMode.Delay)
                {
                    // Every delay association becomes a delay-line call with base type None and
                    // the DrawDelayLine button, the same form FieldTest26 uses.
                    sCreateFieldText += "DrawLine(p" + oLine.SourceItem.ItemPoint.PointId + ", p" + oLine.TargetItem.ItemPoint.PointId + ", enBaseLineType.None, FieldTools.enButtonType.DrawDelayLine, true);";
                }

                // Every association gets this comment and a line break, so skipped associations
                // still appear as comment-only lines.
                sCreateFieldText += "//" + oLine.ToString() + System.Environment.NewLine;
            }

            #endregion

            // StreamWriter with a path overwrites any existing file of that name.
            System.IO.StreamWriter sw = new System.IO.StreamWriter(doc.FilePath + "_tester.txt");
            sw.Write(sCreateFieldText);
            sw.Close();
        }

        #endregion
    }
}
