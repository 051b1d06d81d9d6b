/*
 * Only for the hpf field type, opens a fixed drill file into a new SportDocDrill and verifies it
 * when Open returns true; other field types stop early.
 */
using System.Web;

namespace peltevo.SportPro3.Data
{
    public class FieldTest25 : FieldTestBase
    {
        public FieldTest25(AppInfoBase _AppInfo, SportController _SportCtrl) : base(_AppInfo, _SportCtrl)
        {
            sName = "Test 25";
        }

        public override void RunTest()
        {
            base.RunTest();

            if (oSportCtrl.Info.FieldExtension != "hpf") 
            {
                // Other field types clear SaveDrill before returning, and Init is never called
                // here because the document comes from the file.
                this.SaveDrill = false;
                return;
            }

            // build data
            this.oDoc = new SportDocDrill(this.AppInfo, this.oSportCtrl, this.oView);


            if (this.oDoc.Open("C:\\Projects\\Sport Pro\\SportPro3\\HockeyPro\\Fields\\Online\\3vs2.hpf") == true)
            {
                this.oLogicCtrl = new FieldLogicController(this.oDoc.Data, this.oDoc.FieldInfo, this.oView);
                this.oView.Info = this.oDoc.FieldInfo;

                this.oVerifier = new FieldVerifier(this.oDoc, this.oSportCtrl);
                this.oVerifier.Verify();
            }

            


        }
    }
}
