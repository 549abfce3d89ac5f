/*
 * Tests that drive the main window through its own buttons and menu items, reading its private
 * controls and cache by reflection and recording the caption of each dialog a click opens. State
 * is shared between tests through the cache file beside the assembly and the process-wide default
 * web proxy, which several tests overwrite or delete before they run. A fixed menu layout is
 * assumed: the first menu's items are About at index 0 and Exit at index 1.
 */
namespace CurrencyConverter.Tests {
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Net;
    using System.Net.Sockets;
    using System.Reflection;
    using System.Windows.Forms;
    using Xunit;

    //the window as Main creates it, driven through its buttons and menu items
    public class ConverterWindowTests {

        /// <summary>
        /// The cache file sits in the directory of the assembly that holds CurrencyConverterMain,
        /// and tests create, damage and delete it there.
        /// </summary>
        public static readonly string sCachePath = Path.Combine(
            Path.GetDirectoryName(typeof(CurrencyConverterMain).Assembly.Location), "ConversionCache.cc");

        /// <summary>
        /// Show raises the form's Load handling, and DoEvents processes the pending messages so the
        /// controls are set before the test reads them.
        /// </summary>
        public static CurrencyConverterMain OpenWindow() {
            CurrencyConverterMain frmMain = new CurrencyConverterMain();
            frmMain.Show();
            Application.DoEvents();
            return frmMain;
        } //end OpenWindow

        /// <summary>
        /// The name must match a non-public instance field exactly; otherwise GetField returns null
        /// and the call throws NullReferenceException.
        /// </summary>
        public static T Field<T>(CurrencyConverterMain frmMain, string sName) {
            return (T)typeof(CurrencyConverterMain).GetField(sName, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(frmMain);
        } //end Field

        //clicks, closing each dialog that opens; returns the captions of those dialogs
        public static List<string> ClickClosingDialogs(Action click) {
            List<string> lstCaptions = new List<string>();
            // A Windows Forms timer ticks on the UI thread through the message loop. A modal
            // dialog opened by click runs its own loop, so the tick fires while click is still
            // blocked, and closing the dialog lets click return.
            Timer tmrClose = new Timer();
            tmrClose.Interval = 100;
            tmrClose.Tick += delegate {
                foreach (Form frmOpen in Application.OpenForms) {
                    if (!(frmOpen is CurrencyConverterMain)) {
                        lstCaptions.Add(frmOpen.Text);
                        frmOpen.Close();
                        // Only one dialog is closed per tick, and the loop stops there because
                        // closing a form changes OpenForms during enumeration.
                        break;
                    } //end if
                } //end foreach
            };
            tmrClose.Start();
            // If click opens no dialog, it returns before the first 100 ms tick and the list stays
            // empty.
            click();
            // Disposing stops the timer, so it cannot close dialogs opened after this call.
            tmrClose.Dispose();
            return lstCaptions;
        } //end ClickClosingDialogs

        /// <summary>
        /// Port 0 lets the operating system choose an unused port, and stopping the listener
        /// releases it, so nothing listens on the returned port.
        /// </summary>
        public static int FreePort() {
            TcpListener tlPort = new TcpListener(IPAddress.Loopback, 0);
            tlPort.Start();
            int iPort = ((IPEndPoint)tlPort.LocalEndpoint).Port;
            tlPort.Stop();
            return iPort;
        } //end FreePort

        //points the service calls at a closed local port, so the service is unreachable
        private static List<string> GetRateUnreachable(CurrencyConverterMain frmMain) {
            // The default proxy is process-wide and stays in place for later requests until
            // another test replaces it.
            WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", FreePort());
            return ClickClosingDialogs(Field<Button>(frmMain, "btnConvert").PerformClick);
        } //end GetRateUnreachable

        [Fact]
        public void WindowOpens() {
            using (CurrencyConverterMain frmMain = OpenWindow()) {
                Assert.Equal("Currency Converter", frmMain.Text);
                Assert.Equal("File", frmMain.Menu.MenuItems[0].Text);
                Assert.Equal("About", frmMain.Menu.MenuItems[0].MenuItems[0].Text);
                Assert.Equal("Exit", frmMain.Menu.MenuItems[0].MenuItems[1].Text);
                Assert.Equal("Canada", Field<TextBox>(frmMain, "txtCountry1").Text);
                Assert.Equal("United States", Field<TextBox>(frmMain, "txtCountry2").Text);
                Assert.Equal(64, Field<PictureBox>(frmMain, "pbCanada").Image.Width);
                Assert.Equal(61, Field<PictureBox>(frmMain, "pictureBox1").Image.Width);
            } //end using
        } //end WindowOpens

        [Fact]
        public void ConvertAmountMultipliesByRateAndFailsWithoutAmount() {
            using (CurrencyConverterMain frmMain = OpenWindow()) {
                // The rate is read from txtResult, so 0.75 × 100 gives 75.
                Field<TextBox>(frmMain, "txtResult").Text = "0.75";
                Field<TextBox>(frmMain, "txtCountry1Amount").Text = "100";
                Button btnConvertAmount = Field<Button>(frmMain, "btnConvertAmount");
                Assert.Empty(ClickClosingDialogs(btnConvertAmount.PerformClick));
                Assert.Equal("75", Field<TextBox>(frmMain, "txtConversionResult").Text);

                // An empty amount is expected to produce one error dialog and the failure text.
                Field<TextBox>(frmMain, "txtCountry1Amount").Text = "";
                Assert.Equal(new[] { "Currency Converter Error" }, ClickClosingDialogs(btnConvertAmount.PerformClick));
                Assert.Equal("Failed...", Field<TextBox>(frmMain, "txtConversionResult").Text);
            } //end using
        } //end ConvertAmountMultipliesByRateAndFailsWithoutAmount

        [Fact]
        public void AboutShowsItsDialog() {
            using (CurrencyConverterMain frmMain = OpenWindow()) {
                Assert.Equal(new[] { "About Currency Converter" },
                    ClickClosingDialogs(frmMain.Menu.MenuItems[0].MenuItems[0].PerformClick));
            } //end using
        } //end AboutShowsItsDialog

        [Fact]
        public void ExitSavesCacheAndNextWindowShowsItWhenServiceUnreachable() {
            // The file exists but does not hold serialized data, and the first window is still
            // expected to open.
            File.WriteAllText(sCachePath, "damaged");
            DateTime dtFetched = new DateTime(2004, 5, 6, 7, 8, 9);
            CurrencyConverterMain frmFirst = OpenWindow();
            Field<ConversionCache>(frmFirst, "ccCache").UpdateConversionResult(
                new ConversionResult("Canada", "United States", 0.73f, dtFetched));
            // Exit is expected to write the cache file without showing any dialog.
            Assert.Empty(ClickClosingDialogs(frmFirst.Menu.MenuItems[0].MenuItems[1].PerformClick));
            Assert.True(File.Exists(sCachePath));

            CurrencyConverterMain frmNext = OpenWindow();
            Assert.Equal(new[] { "Currency Converter Error" }, GetRateUnreachable(frmNext));
            // The next window loaded the saved cache, so the failed request still leaves the
            // cached rate and date on screen, both formatted with ToString.
            Assert.Equal("0.73", Field<TextBox>(frmNext, "txtResult").Text);
            Assert.Equal(dtFetched.ToString(), Field<Label>(frmNext, "lblUpdateDate").Text);

            //a cache path that cannot be written: the window still closes, after a dialog
            File.Delete(sCachePath);
            // A directory at the file's path makes writing the cache fail.
            Directory.CreateDirectory(sCachePath);
            Assert.Equal(new[] { "Currency Converter Error" },
                ClickClosingDialogs(frmNext.Menu.MenuItems[0].MenuItems[1].PerformClick));
            Assert.True(frmNext.IsDisposed);
            // Removing the directory lets later tests create the file again.
            Directory.Delete(sCachePath);
        } //end ExitSavesCacheAndNextWindowShowsItWhenServiceUnreachable

        [Fact]
        public void GetRateFailsWhenServiceUnreachableAndNothingCached() {
            // With no file there is nothing cached, so the error leaves the failure text and an
            // empty date.
            File.Delete(sCachePath);
            using (CurrencyConverterMain frmMain = OpenWindow()) {
                Assert.Equal(new[] { "Currency Converter Error" }, GetRateUnreachable(frmMain));
                Assert.Equal("Conversion Failed.", Field<TextBox>(frmMain, "txtResult").Text);
                Assert.Equal("", Field<Label>(frmMain, "lblUpdateDate").Text);
            } //end using
        } //end GetRateFailsWhenServiceUnreachableAndNothingCached

        [Fact]
        public void CacheIgnoresCaseKeepsOrderAndThrowsForMissingPair() {
            ConversionCache ccCache = new ConversionCache();
            ccCache.UpdateConversionResult(new ConversionResult("Canada", "United States", 0.7f, DateTime.Now));
            // The second update, in other casing, replaces the first, so a lookup in a third
            // casing returns 0.73.
            ccCache.UpdateConversionResult(new ConversionResult("CANADA", "united states", 0.73f, DateTime.Now));
            Assert.Equal(0.73f, ccCache.GetConversionResult("canada", "UNITED STATES").Result);
            // Pairs are directional, so the reversed pair is not found.
            Assert.ThrowsAny<Exception>(() => ccCache.GetConversionResult("United States", "Canada"));
        } //end CacheIgnoresCaseKeepsOrderAndThrowsForMissingPair
    } //end ConverterWindowTests
} //end namespace
