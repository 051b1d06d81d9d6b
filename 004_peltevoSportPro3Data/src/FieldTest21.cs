/*
 * Only for the hpf field type, opens a fixed drill file into a fresh SportDocDrill and, if it
 * opens, verifies that loaded document.
 */
using System.Web;

namespace peltevo.SportPro3.Data
{
    public class FieldTest21 : FieldTestBase
    {
        public FieldTest21(AppInfoBase _AppInfo, SportController _SportCtrl) : base(_AppInfo, _SportCtrl)
        {
            sName = "Test 21";
        }

        public override void RunTest()
        {
            base.RunTest();
            Init(0);

            if (this.oSportCtrl.Info.FieldExtension != "hpf") return;

            // build data
            this.oDoc = new SportDocDrill(this.AppInfo, this.oSportCtrl, this.oView);

            if (this.oDoc.Open("C:\\Projects\\Sport Pro\\SportPro3\\HockeyPro\\Fields\\Online\\20070927_-_SampleClub_JB3-JB4_training_kern-1.hpf") == true)
            {
                // Controller, view info and verifier are rebuilt after Open succeeds, so they work
                // on the newly opened document instead of the one Init set up.
                this.oLogicCtrl = new FieldLogicController(this.oDoc.Data, this.oDoc.FieldInfo, this.oView);
                this.oView.Info = this.oDoc.FieldInfo;

                this.oVerifier = new FieldVerifier(this.oDoc, this.oSportCtrl);
                this.oVerifier.Verify();
            }


        }
    }
}
