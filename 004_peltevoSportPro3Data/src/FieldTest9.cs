/*
 * Passes three fixed points to AddThreePlayersWithBall, draws hit and receive lines between chosen
 * points, then runs the verifier.
 */
namespace peltevo.SportPro3.Data
{
	/// <summary>
	/// Summary description for FieldTest9.
	/// </summary>
	public class FieldTest9 : FieldTestBase
	{

		public FieldTest9(AppInfoBase _AppInfo, SportController _SportCtrl) : base(_AppInfo, _SportCtrl)
		{
			sName = "Test 9";
		}

		override public void RunTest()
		{
			base.RunTest();

			this.Init(0);

			FieldPoint a = new FieldPoint(50, 100);
			FieldPoint b = new FieldPoint(300, 100);
			FieldPoint c = new FieldPoint(300, 300);

			FieldPoint e = new FieldPoint(250, 100);
			FieldPoint k = new FieldPoint(400, 200);


			this.AddThreePlayersWithBall(a, b, c);

			// The segment from a to e is drawn twice, first as Hit and then as ReceiveBall.
			this.DrawLine(a, e, enBaseLineType.Hit);
			this.DrawLine(a, e, enBaseLineType.ReceiveBall);

			// Starts at e, where the previous two lines end.
			this.DrawLine(e, k, enBaseLineType.Hit);

			this.oVerifier.Verify();
		}
	}
}
