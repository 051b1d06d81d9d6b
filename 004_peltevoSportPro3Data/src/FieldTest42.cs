
/*
 * Player one hits the ball from p1 to p3, and player two receives it at p3 coming from p2. A
 * second hit from p3 to p4 is then drawn with an extra false argument before the verifier runs.
 */
namespace peltevo.SportPro3.Data
{

	/// <summary>
	/// Summary description for FieldTest42.
	/// </summary>
	public class FieldTest42 : FieldTestBase
	{

		public FieldTest42(AppInfoBase _AppInfo, SportController _SportCtrl) : base(_AppInfo, _SportCtrl)
		{
			sName = "Test 42";
		}

		public override void RunTest()
		{
			base.RunTest();

			Init(0);

			var p1 = new FieldPoint(50, 100);
			var p2 = new FieldPoint(200, 50);
			var p3 = new FieldPoint(100, 100);
			var p4 = new FieldPoint(300, 300);

			AddTwoPlayersWithBall(p1, p2);

			DrawLine(p1, p3, enBaseLineType.Hit);
			DrawLine(p2, p3, enBaseLineType.ReceiveBall);
			DrawLine(p3, p4, enBaseLineType.Hit, false);

			oVerifier.Verify();
		}
	}
}
