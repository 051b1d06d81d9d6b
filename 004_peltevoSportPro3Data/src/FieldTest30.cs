
/*
 * Adds three players with no ball and moves each one in parallel from x 100 to x 300 at y 100, 200
 * and 300. Two delay lines then run from each player's start point to the end point of the next
 * player's move, p1 to p5 and p2 to p6, and the verifier checks the result.
 */
namespace peltevo.SportPro3.Data
{

	/// <summary>
	/// Summary description for FieldTest30.
	/// </summary>
	public class FieldTest30 : FieldTestBase
	{
		public FieldTest30(AppInfoBase _AppInfo, SportController _SportCtrl) : base(_AppInfo, _SportCtrl)
		{
			sName = "Test 30";
		}

		public override void RunTest()
		{
            base.RunTest();

			Init(0);

			var p1 = new FieldPoint(100, 100);
			var p2 = new FieldPoint(100, 200);
			var p3 = new FieldPoint(100, 300);
			var p4 = new FieldPoint(300, 100);
			var p5 = new FieldPoint(300, 200);
			var p6 = new FieldPoint(300, 300);

			AddThreePlayersWithNoBall(p1, p2, p3);

			DrawLine(p1, p4, enBaseLineType.Move);
			DrawLine(p2, p5, enBaseLineType.Move);
			DrawLine(p3, p6, enBaseLineType.Move);

			// The DrawDelayLine button is used with base line type None, and the start point is
			// taken from one player's move while the end point comes from another player's.
			DrawLine(p1, p5, enBaseLineType.None, FieldTools.enButtonType.DrawDelayLine, true);
			DrawLine(p2, p6, enBaseLineType.None, FieldTools.enButtonType.DrawDelayLine, true);

			oVerifier.Verify();
		}
	}
}
