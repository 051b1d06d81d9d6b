using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using peltevo.SportPro3.Windows;
using Xunit;

// The program tests start whole editions with their own windows: one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace peltevo.SportPro3.Tests
{
    /// <summary>
    /// Runs an edition as StartTests does (own AppDomain, ExecuteAssembly on an STA thread), presses
    /// Continue on the evaluation dialog, runs a static test method T Method(MainWindow) on the UI
    /// thread of that domain, then closes the main window answering No to save prompts. Each run gets
    /// fresh user folders (XDG_CONFIG_HOME, XDG_TEMPLATES_DIR: Mono's ApplicationData and Templates)
    /// unless one is given. Under Mono the user's isolated storage lies in that folder too, so the
    /// evaluation monitor starts counting afresh, as for a new user; the dialog and checks still run.
    /// </summary>
    public static class ProgramHarness
    {
        /// <summary>
        /// Lives in the edition's AppDomain and drives its forms from a second thread.
        /// </summary>
        public class Runner : MarshalByRefObject
        {
            public object Result;
            public string Error;
            public string Stage = "waiting for the main window and the evaluation dialog";

            public void Watch(string sType, string sMethod)
            {
                Thread oThread = new Thread(delegate()
                {
                    MainWindow oMain = null;
                    bool bEvalDone = false;
                    int iAfterEval = 0;
                    while (true)
                    {
                        Thread.Sleep(100);
                        bool bEvalOpen = false;
                        foreach (Form oForm in OpenForms())
                        {
                            if (oForm is MainWindow && oForm.Visible)
                                oMain = (MainWindow)oForm;
                            else if (oForm is EvaluationForm && (bEvalOpen = true) && oForm.Visible && !bEvalDone)
                            {
                                bEvalDone = true;
                                oForm.Invoke((MethodInvoker)delegate() { oForm.AcceptButton.PerformClick(); });
                            }
                            else if (Stage == "closing the program" && oForm.Visible && oForm.GetType().Name == "MessageBoxForm")
                                PressNo(oForm);
                        }
                        // The test starts a second after the evaluation dialog's modal loop has ended.
                        if (bEvalDone && !bEvalOpen)
                            iAfterEval++;
                        if (oMain == null || iAfterEval < 10 || Stage != "waiting for the main window and the evaluation dialog")
                            continue;
                        Stage = "running " + sMethod;
                        MethodInfo oMethod = Type.GetType(sType, true).GetMethod(sMethod, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
                        oMain.Invoke((MethodInvoker)delegate()
                        {
                            try { Result = oMethod.Invoke(null, new object[] { oMain }); }
                            catch (TargetInvocationException oEx) { Error = oEx.InnerException.ToString(); }
                        });
                        Stage = "closing the program";
                        oMain.BeginInvoke((MethodInvoker)oMain.Close);
                    }
                });
                oThread.IsBackground = true;
                oThread.Start();
            }

            private static void PressNo(Form oForm)
            {
                oForm.Invoke((MethodInvoker)delegate()
                {
                    foreach (Control oControl in oForm.Controls)
                        if (oControl is Button && oControl.Text.Replace("&", "") == "No")
                            ((Button)oControl).PerformClick();
                });
            }

            internal static Form[] OpenForms()
            {
                try
                {
                    Form[] aForms = new Form[Application.OpenForms.Count];
                    ((System.Collections.ICollection)Application.OpenForms).CopyTo(aForms, 0);
                    return aForms;
                }
                catch (Exception)
                {
                    return new Form[0];
                }
            }
        }

        /// <summary>
        /// For a test method on the UI thread, before it opens a modal dialog: a timer calls fAct with
        /// each visible form other than the main window (also while the dialog runs) until fAct
        /// returns true.
        /// </summary>
        public static void WhenShown(Func<Form, bool> fAct)
        {
            System.Windows.Forms.Timer oTimer = new System.Windows.Forms.Timer();
            oTimer.Interval = 100;
            oTimer.Tick += delegate(object sender, EventArgs e)
            {
                foreach (Form oForm in Runner.OpenForms())
                    if (!(oForm is MainWindow) && oForm.Visible && oTimer.Enabled && fAct(oForm))
                        oTimer.Dispose();
            };
            oTimer.Start();
        }

        /// <summary>
        /// For WhenShown: fills in sPath and presses Save/Open when oForm is Mono's Open/Save file
        /// dialog; false for any other form.
        /// </summary>
        public static bool AnswerFileDialog(Form oForm, string sPath)
        {
            if (oForm.GetType().FullName != "System.Windows.Forms.CommonDialog+DialogForm")
                return false;
            foreach (Control oControl in oForm.Controls)
                if (oControl is ComboBox && ((ComboBox)oControl).DropDownStyle == ComboBoxStyle.DropDown)
                    oControl.Text = sPath;
            foreach (Control oControl in oForm.Controls)
                if (oControl is Button && (oControl.Text == "Save" || oControl.Text == "Open"))
                    ((Button)oControl).PerformClick();
            return true;
        }

        /// <summary>
        /// Runs sMethod of oTestType (static, taking the MainWindow, returning a serializable T) in
        /// the edition sExe; sUserDir, when given, is used as the user folder and kept.
        /// </summary>
        public static T Run<T>(string sExe, Type oTestType, string sMethod, string sUserDir = null)
        {
            bool bTemp = sUserDir == null;
            if (bTemp)
                sUserDir = Path.Combine(Path.GetTempPath(), "sp3-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(sUserDir, "Templates"));
            string sOldConfig = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            string sOldTemplates = Environment.GetEnvironmentVariable("XDG_TEMPLATES_DIR");
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", sUserDir);
            Environment.SetEnvironmentVariable("XDG_TEMPLATES_DIR", Path.Combine(sUserDir, "Templates"));
            try
            {
                string sBase = AppDomain.CurrentDomain.BaseDirectory;
                AppDomain oDomain = AppDomain.CreateDomain(sExe, null, new AppDomainSetup { ApplicationBase = sBase });
                Runner oRunner = (Runner)oDomain.CreateInstanceAndUnwrap(typeof(Runner).Assembly.FullName, typeof(Runner).FullName);
                oRunner.Watch(oTestType.AssemblyQualifiedName, sMethod);

                string sEnd = "";
                Thread oThread = new Thread(delegate()
                {
                    try { oDomain.ExecuteAssembly(Path.Combine(sBase, sExe)); }
                    catch (Exception oEx) { sEnd = ", " + oEx; }
                });
                oThread.SetApartmentState(ApartmentState.STA);
                oThread.Start();
                if (!oThread.Join(120000))
                    throw new TimeoutException(sExe + " did not end in 120 s, stage: " + oRunner.Stage);
                string sError = oRunner.Error;
                object oResult = oRunner.Result;
                Assert.True(oRunner.Stage == "closing the program", sExe + " ended early, stage: " + oRunner.Stage + sEnd);
                AppDomain.Unload(oDomain);
                if (sError != null)
                    throw new Exception(sMethod + " failed in " + sExe + ": " + sError);
                return (T)oResult;
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", sOldConfig);
                Environment.SetEnvironmentVariable("XDG_TEMPLATES_DIR", sOldTemplates);
                if (bTemp)
                    try { Directory.Delete(sUserDir, true); } catch (IOException) { }
            }
        }
    }
}
