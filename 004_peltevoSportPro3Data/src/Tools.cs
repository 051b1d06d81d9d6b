/*
 * Writes a text file of C# statements that rebuild the given drill through test helper calls. It
 * emits field scaling and rotation, one FieldPoint per point, one AddItem per placed item and one
 * DrawLine per association. The file is named after the drill's path with "_tester.txt" appended.
 */
using System;
using System.IO;

namespace peltevo.SportPro3.Data
{
    public class Tools
    {
        public static void CreateTestClass(SportDocDrill doc)
        {
            string s = "";

            // Scale and rotation lines come first, so the points declared after them are replayed
            // on a field in the same geometry.
            if (doc.Data.FieldHeader.Scale != 1)
            {
                s += String.Format("this.oDoc.FieldInfo.ScaleField({0}f);{1}", doc.Data.FieldHeader.Scale.ToString(), Environment.NewLine);
                s += String.Format("this.oDoc.Data.Scale({0}f);{1}", doc.Data.FieldHeader.Scale.ToString(), Environment.NewLine);
            }

            if (doc.Data.FieldHeader.Rotation == enFieldRotation.Vertical)
            {
                s += String.Format("this.oDoc.FieldInfo.Rotate();{0}", Environment.NewLine);
                s += String.Format("this.oDoc.Data.Rotate(this.oDoc.FieldInfo.FieldSize);{0}", Environment.NewLine);
            }

            foreach (FieldPoint item in doc.Data.Points)
            {
                s += String.Format("FieldPoint p{0} = new FieldPoint({1}f, {2}f);{3}",
                    item.PointId, item.X, item.Y, Environment.NewLine);
            }

            s += Environment.NewLine;
            s += Environment.NewLine;

            FieldData.ItemList oWalkList = doc.Data.Items.GetItemsByNoLines();
            foreach (FieldData.Item oItem in oWalkList)
            {
                // Lines and labels are not emitted as items; lines come back through the DrawLine
                // calls below.
                if (oItem.ItemType == enItemType.Line || oItem.ItemType == enItemType.Label)
                    continue;

                s += String.Format("AddItem({0}, p{1}); //{2} - {3} ({4}){5}",
                    oItem.ImageId, oItem.ItemPoint.PointId, oItem.ItemType.ToString(), oItem.Name, oItem.ItemId, Environment.NewLine);
            }

            s += Environment.NewLine;
            s += Environment.NewLine;

            // The DAG is rebuilt before the walk so the topological order, and with it the drawing
            // order, matches the current associations.
            doc.Data.RebuildItemAssociationDAG();
            FieldData.ItemAssociationList oWalkAssList = doc.Data.GetItemAssociationTopologicalOrder();
            foreach (FieldData.ItemAssociation oAss in oWalkAssList)
            {

                if (oAss.AssociationMode == enAssociationMode.Normal)
                {
                    if (oAss.TargetItem.ItemType == enItemType.Line)
                    {
                        // Associations whose source and target share a point produce no DrawLine,
                        // only the trailing comment.
                        if (oAss.SourceItem.ItemPoint.PointId != oAss.TargetItem.ItemPoint.PointId)
                            s += String.Format("DrawLine(p{0}, p{1}, enBaseLineType.{2}); ",
                                oAss.SourceItem.ItemPoint.PointId, oAss.TargetItem.ItemPoint.PointId, ((FieldData.ItemLine)oAss.TargetItem).LineType.BaseType.ToString());
                    }

                }
                else if (oAss.AssociationMode == enAssociationMode.Delay)
                {
                    s += String.Format("DrawLine(p{0}, p{1}, enBaseLineType.None, FieldTools.enButtonType.DrawDelayLine, true);",
                                oAss.SourceItem.ItemPoint.PointId, oAss.TargetItem.ItemPoint.PointId);
                }

                // Every association ends with its description as a comment, on the same line as
                // its DrawLine call when one was written.
                s += String.Format("//{0}{1}", oAss.ToString(), Environment.NewLine);
            }

            StreamWriter writer = new StreamWriter(String.Format("{0}_tester.txt", doc.FilePath));

            writer.Write(s);
            writer.Close();
        }
    }
}
