/*
 * Opens a damaged field file when it exists and runs the verifier on whatever loads; SaveDrill is
 * off from construction, and the test also returns early when the sport's field extension is not
 * "hpf".
 */
namespace peltevo.SportPro3.Data
{
    public class FieldTest38 : FieldTestBase
    {
        /* open a broken file */

        public FieldTest38(AppInfoBase _AppInfo, SportController _SportCtrl)
            : base(_AppInfo, _SportCtrl)
        {
            this.sName = "Test 38";
            SaveDrill = false;
        }

        public override void RunTest()
        {
            base.RunTest();

            if (this.oSportCtrl.Info.FieldExtension != "hpf")
            {
                SaveDrill = false;
                return;
            }

            if (System.IO.File.Exists(@"C:\Projects\Sport Pro\Plays\brokenIt3.hpf"))
            {
                this.oDoc = new SportDocDrill(this.AppInfo, this.oSportCtrl, this.oView);
                // Unlike Test 17, the Open result is not checked here, so the controllers and
                // verifier are rebuilt and run whatever loading returns.
                this.oDoc.Open(@"C:\Projects\Sport Pro\Plays\brokenIt3.hpf");
                this.oLogicCtrl = new FieldLogicController(this.oDoc.Data, this.oDoc.FieldInfo, this.oView);
                this.oView.Info = this.oDoc.FieldInfo;
                this.oVerifier = new FieldVerifier(this.oDoc, this.oSportCtrl);

                this.oVerifier.Verify();
            }
            else
                Logging.WriteToLog("Test 38 - File not found");
        }
    }
}
