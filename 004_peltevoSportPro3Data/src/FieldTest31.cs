
/*
 * Adds two players with two balls. The first player moves with the ball from p1 to p3 and hits it
 * to p4. The second moves with the ball through p7 and p5, then hits it to p6. A delay line then
 * links p1, the first player's start, to p6, the end of the second player's hit, before
 * verification.
 */
namespace peltevo.SportPro3.Data
{

	/// <summary>
	/// Summary description for FieldTest31.
	/// </summary>
	public class FieldTest31 : FieldTestBase
	{

		public FieldTest31(AppInfoBase _AppInfo, SportController _SportCtrl) : base(_AppInfo, _SportCtrl)
		{
			sName = "Test 31";
		}

		public override void RunTest()
		{
			base.RunTest();

			Init(0);

			var p1 = new FieldPoint(50, 50);
			var p2 = new FieldPoint(400, 200);
			var p3 = new FieldPoint(100, 50);
			var p4 = new FieldPoint(200, 50);
			var p5 = new FieldPoint(300, 200);
			var p6 = new FieldPoint(100, 200);
			var p7 = new FieldPoint(250, 200);

			AddTwoPlayersWithTwoBall(p1, p2);

			DrawLine(p1, p3, enBaseLineType.MoveWithBall);
			DrawLine(p3, p4, enBaseLineType.Hit);

			DrawLine(p2, p7, enBaseLineType.MoveWithBall);
			DrawLine(p7, p5, enBaseLineType.MoveWithBall);
			DrawLine(p5, p6, enBaseLineType.Hit);

			DrawLine(p1, p6, enBaseLineType.None, FieldTools.enButtonType.DrawDelayLine, true);

			oVerifier.Verify();
		}
	}
}
