using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Registration;
using Xunit;

namespace Tests
{
    public class RegistrationTests : IDisposable
    {
        /// <summary>
        /// Drives the modal dialogs: on each tick the topmost visible form gets the next step's
        /// button clicked, after "Button:text" has written text into its text boxes, or is closed
        /// by "(close)". A form that no step expects is closed, so the test fails instead of
        /// hanging. What each form showed is kept in Seen.
        /// </summary>
        class DialogDriver : IDisposable
        {
            readonly Queue<string> steps;
            readonly Timer timer = new Timer();
            public readonly List<string> Seen = new List<string>();

            public DialogDriver(params string[] steps)
            {
                this.steps = new Queue<string>(steps);
                timer.Interval = 100;
                timer.Tick += Tick;
                timer.Start();
            }

            public void Dispose()
            {
                timer.Dispose();
            }

            void Tick(object sender, EventArgs e)
            {
                Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
                if (form == null)
                    return;
                string[] step = (steps.Count > 0 ? steps.Dequeue() : "(unexpected)").Split(':');
                Button button = form.Controls.OfType<Button>().FirstOrDefault(b => b.Text == step[0]);
                Seen.Add(form.Text + ": " + string.Join(" ", form.Controls.OfType<Label>().Select(l => l.Text))
                    + string.Concat(form.Controls.OfType<Button>().Where(b => !b.Enabled).Select(b => " [" + b.Text + " disabled]"))
                    + (button == null && step[0] != "(close)" ? " " + step[0] : ""));
                if (button == null)
                {
                    form.Close();
                    return;
                }
                if (step.Length > 1)
                    foreach (TextBox textBox in form.Controls.OfType<TextBox>())
                        textBox.Text = step[1];
                // Clicked after this tick returns, as a nested dialog would keep the tick from ending.
                form.BeginInvoke((MethodInvoker)button.PerformClick);
            }
        }

        static string Read(string programName, string subKey)
        {
            RegistryKey key = Registry.ClassesRoot.OpenSubKey("Interface\\" + RegistrationCore.StringToGuidString(programName) + "\\" + subKey);
            return key == null ? null : (string)key.GetValue("ClassID");
        }

        static readonly string[] programNames = { "RegistrationTestsTry", "RegistrationTestsExpired", "RegistrationTestsRegister", "RegistrationTestsBuy" };

        // Each test starts and ends with no keys of its program name.
        public RegistrationTests()
        {
            Dispose();
        }

        public void Dispose()
        {
            foreach (string programName in programNames)
                Registry.ClassesRoot.DeleteSubKeyTree("Interface\\" + RegistrationCore.StringToGuidString(programName), false);
        }

        [Fact]
        public void TryPassesWhileTheTrialRunsAndStoresTheFirstRunDate()
        {
            using (DialogDriver driver = new DialogDriver("Try"))
            {
                Assert.Equal(RegistrationCore.SelectorStates.Pass, new RegistrationCore(programNames[0], 30, "").PassOrExit());
                Assert.Equal(new[] { "RegistrationTestsTry: RegistrationTestsTry Trial period: 0 of 30 days used." }, driver.Seen);
            }
            Assert.Equal(DateTime.Today, RegistrationCore.GuidStringToDate(Read(programNames[0], "ProxyStubClsid")));
        }

        [Fact]
        public void ExpiredTrialOnlyExits()
        {
            Registry.ClassesRoot.CreateSubKey("Interface\\" + RegistrationCore.StringToGuidString(programNames[1]) + "\\ProxyStubClsid")
                .SetValue("ClassID", RegistrationCore.DateToGuidString(DateTime.Today.AddDays(-40)));
            RegistrationCore core = new RegistrationCore(programNames[1], 30, "");
            using (DialogDriver driver = new DialogDriver("Exit", "(close)"))
            {
                Assert.Equal(RegistrationCore.SelectorStates.Exit, core.PassOrExit());
                Assert.Equal(RegistrationCore.StringToGuidString("Expired"), Read(programNames[1], "ProxyStubClsid32"));
                Assert.Equal(RegistrationCore.SelectorStates.Exit, core.PassOrExit());
                string expired = "RegistrationTestsExpired: RegistrationTestsExpired The trial period has expired. [Try disabled]";
                Assert.Equal(new[] { expired, expired }, driver.Seen);
            }
        }

        [Fact]
        public void WrongKeyIsRefusedAndNothingIsWritten()
        {
            using (DialogDriver driver = new DialogDriver("Register", "OK:made-up", "OK", "Cancel", "Exit"))
            {
                Assert.Equal(RegistrationCore.SelectorStates.Exit, new RegistrationCore(programNames[2], 30, "").PassOrExit());
                Assert.Equal(5, driver.Seen.Count);
                Assert.Equal("RegistrationTestsRegister registration: User name: Registration key:", driver.Seen[1]);
                Assert.StartsWith("Warning: ", driver.Seen[2]);
                Assert.Equal(driver.Seen[1], driver.Seen[3]);
                Assert.Equal(driver.Seen[0], driver.Seen[4]);
            }
            Assert.Null(Read(programNames[2], "TypeLib"));
        }

        [Fact]
        public void BuyReadsTheOrderAddressFromThePadFile()
        {
            string pad = Path.GetTempFileName();
            try
            {
                File.WriteAllText(pad, "<XML_DIZ_INFO><Web_Info><Application_URLs><Application_Order_URL>http://localhost/order</Application_Order_URL></Application_URLs></Web_Info></XML_DIZ_INFO>");
                RegistrationCore core = new RegistrationCore(programNames[3], 30, pad);
                Assert.Equal("http://localhost/order", core.GetOrderInfo(pad));
                Assert.Equal("", core.GetOrderInfo(pad + ".missing"));

                // An address that is not absolute is no usable address.
                File.WriteAllText(pad, "<XML_DIZ_INFO><Application_Order_URL>order page</Application_Order_URL></XML_DIZ_INFO>");
                using (DialogDriver driver = new DialogDriver("Buy", "OK", "Exit"))
                {
                    Assert.Equal(RegistrationCore.SelectorStates.Exit, core.PassOrExit());
                    Assert.Equal(3, driver.Seen.Count);
                    Assert.StartsWith("Warning: ", driver.Seen[1]);
                    Assert.Equal(driver.Seen[0], driver.Seen[2]);
                }
            }
            finally
            {
                File.Delete(pad);
            }
        }

        [Fact]
        public void DateRoundTripsThroughItsGuidString()
        {
            DateTime date = new DateTime(2031, 12, 31);
            Assert.Equal(date, RegistrationCore.GuidStringToDate(RegistrationCore.DateToGuidString(date)));
        }
    }
}
