
/*
 * Doubles the field scale and rotates the field before placing any items, so every coordinate
 * below is in the scaled, rotated space. Four type 7 items and one type 12 item are placed, with
 * the type 12 item sharing p1. A chain of moves with the ball, hits and receives is drawn, along
 * with a delay line from p4 to p6. The scale is then set back to 1 before the verifier runs.
 */
namespace peltevo.SportPro3.Data
{

	/// <summary>
	/// Summary description for FieldTest40.
	/// </summary>
	public class FieldTest40 : FieldTestBase
	{
		public FieldTest40(AppInfoBase _AppInfo, SportController _SportCtrl) : base(_AppInfo, _SportCtrl)
		{
			sName = "Test 40";
		}

		public override void RunTest()
		{
			base.RunTest();
			Init(0);

			// The field and the data are scaled and rotated in pairs, so the item data keeps
			// matching the field size.
			oDoc.FieldInfo.ScaleField(2);
			oDoc.Data.Scale(2);
			oDoc.FieldInfo.Rotate();
			oDoc.Data.Rotate(oDoc.FieldInfo.FieldSize);

			var p1 = new FieldPoint(747, 322);
			var p2 = new FieldPoint(597, 127);
			var p3 = new FieldPoint(265, 185);
			var p4 = new FieldPoint(122, 309);
			var p5 = new FieldPoint(578, 127);
			var p6 = new FieldPoint(214, 250);
			var p7 = new FieldPoint(117, 436);
			var p8 = new FieldPoint(135, 416);
			var p9 = new FieldPoint(756, 392);
			var p10 = new FieldPoint(776, 412);
			var p11 = new FieldPoint(797, 385);
			var p12 = new FieldPoint(780, 362);

			AddItem(7, p1);
			AddItem(7, p2);
			AddItem(7, p3);
			AddItem(7, p4);
			// The type 12 item is placed on the same point as the first type 7 item, and the chain
			// starting at p1 begins from that point.
			AddItem(12, p1);


			DrawLine(p1, p9, enBaseLineType.MoveWithBall);
			DrawLine(p9, p12, enBaseLineType.MoveWithBall);
			DrawLine(p12, p2, enBaseLineType.Hit);
			DrawLine(p2, p5, enBaseLineType.MoveWithBall);
			DrawLine(p5, p3, enBaseLineType.Hit);

			// This receive line has length zero: it starts and ends at p3, where the hit from p5
			// arrives.
			DrawLine(p3, p3, enBaseLineType.ReceiveBall);
			DrawLine(p3, p6, enBaseLineType.MoveWithBall);
			DrawLine(p6, p8, enBaseLineType.Hit);

			DrawLine(p4, p7, enBaseLineType.Move);
			// The item from p4 moves to p7 and then receives at p8, the end point of the hit from
			// p6.
			DrawLine(p7, p8, enBaseLineType.ReceiveBall);

			DrawLine(p4, p6, enBaseLineType.None, FieldTools.enButtonType.DrawDelayLine, true);

			// Only the scale is restored before Verify; the rotation applied earlier stays in
			// place.
			oDoc.FieldInfo.ScaleField(1);
			oDoc.Data.Scale(1);
			oVerifier.Verify();
		}
	}
}
