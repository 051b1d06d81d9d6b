/*
 * Runs only when the sport's field extension is "hpf": it opens the drill file test11-1.hpf from
 * the working directory, builds a logic controller and verifier on the loaded document, and
 * verifies it. For any other sport it turns off SaveDrill and returns, and if the file is missing
 * it only writes a log entry.
 */
using System.IO;


namespace peltevo.SportPro3.Data
{
	/// <summary>
	/// Summary description for FieldTest20.
	/// </summary>
	public class FieldTest20 : FieldTestBase
	{

		public FieldTest20(AppInfoBase _AppInfo, SportController _SportCtrl) : base(_AppInfo, _SportCtrl)
		{
			sName = "Test 20";
		}


		public override void RunTest()
		{
			base.RunTest();

			if (oSportCtrl.Info.FieldExtension != "hpf")
			{
				SaveDrill = false;
				return;
			}
			// The relative file name is resolved against the process's current directory.
			if (File.Exists("test11-1.hpf"))
			{
				oDoc = new SportDocDrill(this.AppInfo, this.oSportCtrl, oView);
				oDoc.Open("test11-1.hpf");

				oLogicCtrl = new FieldLogicController(oDoc.Data, oDoc.FieldInfo, oView);
				oView.Info = oDoc.FieldInfo;

				oVerifier = new FieldVerifier(oDoc, oSportCtrl);

				oVerifier.Verify();
			}
			else
				Logging.WriteToLog("Test 20 - File not found");
		}
	}
}
