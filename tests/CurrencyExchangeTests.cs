/*
 * These tests start a Python process serving the exchange calls on a free local port, wait until
 * that port accepts connections, and route web requests to it through the default proxy. xUnit
 * creates ServiceStandIn once for CurrencyExchangeTests and disposes it after the last test, which
 * kills the process.
 */
namespace CurrencyConverter.Tests {
    using System;
    using System.Diagnostics;
    using System.Net;
    using System.Net.Sockets;
    using System.Threading;
    using System.Windows.Forms;
    using CurrencyConverter.web.currencyexchange;
    using Xunit;

    //runs stubs/currency_exchange.py on a free local port for the tests of this class
    public class ServiceStandIn : IDisposable {

        /// <summary>
        /// The port is chosen before the process starts and is passed to it as a command-line
        /// argument.
        /// </summary>
        public readonly int iPort = ConverterWindowTests.FreePort();

        private readonly Process prcService;

        public ServiceStandIn() {
            ProcessStartInfo psiService = new ProcessStartInfo("python3", "currency_exchange.py " + iPort);
            // The base directory is the test output directory, so the script name resolves there.
            psiService.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
            psiService.UseShellExecute = false;
            psiService.RedirectStandardError = true;
            prcService = Process.Start(psiService);
            // The loop polls every 100 ms. Tries 0 to 99 are caught and retried, while a failure
            // on try 100 propagates and fails the fixture after about ten seconds.
            for (int iTry = 0; ; iTry++) {
                try {
                    new TcpClient("127.0.0.1", iPort).Close();
                    break;
                }
                catch (SocketException) when (iTry < 100) {
                    Thread.Sleep(100);
                } //end catch
            } //end for
        } //end constructor

        public void Dispose() {
            // Kill ends the process, and Dispose then releases the handle.
            prcService.Kill();
            prcService.Dispose();
        } //end Dispose
    } //end ServiceStandIn

    //the service calls, sent through the stand-in as the README's start command does
    public class CurrencyExchangeTests : IClassFixture<ServiceStandIn> {

        public CurrencyExchangeTests(ServiceStandIn sisService) {
            // xUnit builds a new instance for each test, so the proxy is reset to the service's
            // port before every test, even if a window test changed it.
            WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", sisService.iPort);
        } //end constructor

        [Fact]
        public void GetRateShowsServiceRateAndStoresIt() {
            using (CurrencyConverterMain frmMain = ConverterWindowTests.OpenWindow()) {
                Assert.Empty(ConverterWindowTests.ClickClosingDialogs(
                    ConverterWindowTests.Field<Button>(frmMain, "btnConvert").PerformClick));
                string sRate = ConverterWindowTests.Field<TextBox>(frmMain, "txtResult").Text;
                // Precision 4 compares the values rounded to four decimal places.
                Assert.Equal(1 / 1.37, float.Parse(sRate), 4);
                ConversionResult crStored = ConverterWindowTests.Field<ConversionCache>(frmMain, "ccCache")
                    .GetConversionResult("Canada", "United States");
                // The stored float, formatted with ToString, must match the shown text exactly.
                Assert.Equal(sRate, crStored.Result.ToString());
                Assert.Equal(crStored.UpdateDate.ToString(), ConverterWindowTests.Field<Label>(frmMain, "lblUpdateDate").Text);
                Assert.InRange(crStored.UpdateDate, DateTime.Now.AddMinutes(-1), DateTime.Now);
            } //end using
        } //end GetRateShowsServiceRateAndStoresIt

        [Fact]
        public void ServiceReturnsRateSynchronouslyAndAsynchronously() {
            CurrencyExchangeService cxsConverter = new CurrencyExchangeService();
            Assert.Equal(1 / 1.37, cxsConverter.getRate("canada", "united states"), 4);
            // BegingetRate and EndgetRate form the asynchronous pair, and EndgetRate blocks until
            // the call completes.
            IAsyncResult arCall = cxsConverter.BegingetRate("united kingdom", "japan", null, null);
            Assert.Equal(150 / 0.79, cxsConverter.EndgetRate(arCall), 2);
        } //end ServiceReturnsRateSynchronouslyAndAsynchronously
    } //end CurrencyExchangeTests
} //end namespace
