/*
 * Opens a stored field file in a fresh drill document and runs the verifier on it; when the
 * sport's field extension is not "hpf", it turns SaveDrill off and returns without opening
 * anything.
 */
namespace peltevo.SportPro3.Data
{
    public class FieldTest17 : FieldTestBase
    {
        /* open an old file */

        public FieldTest17(AppInfoBase _AppInfo, SportController _SportCtrl)
            : base(_AppInfo, _SportCtrl)
        {
            this.sName = "Test 17";
        }

        public override void RunTest()
        {
            base.RunTest();

            if (this.oSportCtrl.Info.FieldExtension != "hpf")
            {
                SaveDrill = false;
                return;
            }

            oDoc = new SportDocDrill(this.AppInfo, this.oSportCtrl, this.oView);
            if (oDoc.Open(@"C:\Projects\Sport Pro\SportPro3\HockeyPro\Fields\old_file.hpf"))
            {
                // The logic controller, view info and verifier are rebuilt against the newly
                // opened document, so verification reads its data rather than the document set up
                // before.
                this.oLogicCtrl = new FieldLogicController(this.oDoc.Data, this.oDoc.FieldInfo, this.oView);
                this.oView.Info = this.oDoc.FieldInfo;
                this.oVerifier = new FieldVerifier(this.oDoc, this.oSportCtrl);

                this.oVerifier.Verify();
            }
        }
    }
}
