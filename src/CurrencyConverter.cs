/*
 * Looks up an exchange rate between two countries through a SOAP web service, shows it in a
 * Windows Forms window, and multiplies an entered amount by the shown rate.
 * CurrencyExchangeService is the SOAP client proxy. The form creates a fresh proxy on each Get
 * Rate click, stores each successful rate in a ConversionCache as a ConversionResult stamped with
 * the current time, and falls back to that cache when the call throws. The cache is read from a
 * file beside the program in the form's constructor and written back in the Closing handler, so
 * results persist between runs. The amount conversion reads the rate back from the rate text box,
 * not from the cache.
 */
namespace CurrencyConverter.web.currencyexchange {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;
    using System.ComponentModel;
    using System.Web.Services;
    

    /// <summary>
    /// Binds the proxy to the named SOAP binding; DesignerCategory code makes the designer open the
    /// class as code, and DebuggerStepThrough makes the debugger step over its methods.
    /// </summary>
    [System.Web.Services.WebServiceBindingAttribute(Name="CurrencyExchangeBinding", Namespace="http://www.xmethods.net/sd/CurrencyExchangeService.wsdl")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class CurrencyExchangeService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        public CurrencyExchangeService() {
            // Every instance starts pointed at the same fixed HTTP endpoint; the Url property
            // inherited from SoapHttpClientProtocol can be reset before a call to use another.
            this.Url = "http://services.xmethods.net:80/soap";
        }
        
        /// <summary>
        /// RPC-style SOAP call: parameters are sent in order under the request namespace, and the
        /// return value comes back as the element named Result.
        /// </summary>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="urn:xmethods-CurrencyExchange", ResponseNamespace="urn:xmethods-CurrencyExchange")]
        [return: System.Xml.Serialization.SoapElementAttribute("Result")]
        public float getRate(string country1, string country2) {
            // Invoke sends country1 and country2 synchronously, blocking until the response
            // arrives or Timeout passes, and throws on SOAP faults or network errors; the returned
            // array holds the return value first.
            object[] results = this.Invoke("getRate", new object[] {
                        country1,
                        country2});
            // Unboxes the float result; a reply of any other type would throw InvalidCastException
            // here.
            return ((float)(results[0]));
        }
        
        /// <summary>
        /// Starts the same getRate request without blocking; callback runs when it completes, and
        /// asyncState is handed back through the IAsyncResult.
        /// </summary>
        public System.IAsyncResult BegingetRate(string country1, string country2, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getRate", new object[] {
                        country1,
                        country2}, callback, asyncState);
        }
        
        /// <summary>
        /// Must receive the IAsyncResult returned by BegingetRate; EndInvoke waits if the call has
        /// not finished and rethrows any error it raised.
        /// </summary>
        public float EndgetRate(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((float)(results[0]));
        }
    }
}

namespace CurrencyConverter {
    using System.Runtime.CompilerServices;
    using Serialization.Formatters;
    using System.Reflection;
    using System.IO;
    using System.Windows.Forms;
    using System.Resources;
    using System.ComponentModel;
    using System.Collections;
    using System.Drawing;
    using System;

    //cache of conversion results keyed by country pair
    [Serialization.Formatters.Serializable]
    public class ConversionCache {
        
        /// <summary>
        /// Maps lowercased Country1 text joined directly to lowercased Country2 text onto one
        /// ConversionResult, e.g. Canada and United States give the key canadaunited states; the
        /// pair is directional, so the reverse pair is a separate entry.
        /// </summary>
        private Hashtable htCache;
        
        public ConversionCache() {
            htCache = new Hashtable();
        } //end constructor
        
        /// <summary>
        /// Keeps at most one entry per key: an existing entry is replaced with the new result,
        /// otherwise a new one is added, because Hashtable.Add throws on a key already present.
        /// </summary>
        public void UpdateConversionResult(ConversionResult crUpdate) {
            if (htCache.ContainsKey(crUpdate.Country1.ToLower() + crUpdate.Country2.ToLower())) {
                htCache[crUpdate.Country1.ToLower() + crUpdate.Country2.ToLower()] = crUpdate;
            } //end if
            else {
                htCache.Add(crUpdate.Country1.ToLower() + crUpdate.Country2.ToLower(), crUpdate);
            } //end else
        } //end UpdateConversionResult
        
        /// <summary>
        /// Builds the key the same way as UpdateConversionResult, so the lookup ignores letter
        /// case; a miss throws instead of returning null, and btnConvert_Click relies on catching
        /// that exception to report the failure.
        /// </summary>
        public ConversionResult GetConversionResult(string sCountry1, string sCountry2) {
            if (htCache.ContainsKey(sCountry1.ToLower() + sCountry2.ToLower())) {
                return ((ConversionResult)(htCache[sCountry1.ToLower() + sCountry2.ToLower()]));
            } //end if
            
            throw new System.Exception("Conversion rate for '" + sCountry1 + "' to '" + sCountry2 + "' not found in cache.");
        } //end GetConversionResult
    } //end ConversionCache
    
    //structure to represent individual conversion result
    [Serialization.Formatters.Serializable]
    public class ConversionResult {
        
        private string sCountry1;
        
        private string sCountry2;
        
        /// <summary>
        /// Holds the exchange rate as returned by the service, not a converted amount.
        /// </summary>
        private float sngResult;
        
        /// <summary>
        /// Time the rate was fetched, shown as Last Updated whether the rate is live or cached.
        /// </summary>
        private System.DateTime dtUpdate;
        
        /// <summary>
        /// Gives empty country names, a zero rate and the current local time.
        /// </summary>
        public ConversionResult() {
            sCountry1 = "";
            sCountry2 = "";
            sngResult = 0;
            dtUpdate = DateTime.Now;
        }
        
        /// <summary>
        /// Stores the country text as typed, in its original case; only the cache key is
        /// lowercased.
        /// </summary>
        public ConversionResult(string inCountry1, string inCountry2, float inResult, System.DateTime inUpdate) {
            sCountry1 = inCountry1;
            sCountry2 = inCountry2;
            sngResult = inResult;
            dtUpdate = inUpdate;
        }
        
        public string Country1 {
            get {
                return sCountry1;
            }
            set {
                sCountry1 = value;
            }
        }
        
        public string Country2 {
            get {
                return sCountry2;
            }
            set {
                sCountry2 = value;
            }
        }
        
        public float Result {
            get {
                return sngResult;
            }
            set {
                sngResult = value;
            }
        }
        
        public System.DateTime UpdateDate {
            get {
                return dtUpdate;
            }
            set {
                dtUpdate = value;
            }
        }
    } //end class ConversionResult
    
    //main class that displays and handles the GUI
    //and webservice call
    public class CurrencyConverterMain : System.Windows.Forms.Form {
        
        
        //structure of cache used to cache conversion results
        //used for output of results and when web service
        //is not available.
        private ConversionCache ccCache;
        
        //file used to save cache to (next to the executing assembly)
        private string sCachePath;
        
        private System.Windows.Forms.MenuItem miFile;
        
        private System.Windows.Forms.MenuItem miAbout;
        
        private System.Windows.Forms.MenuItem miExit;
        
        private System.Windows.Forms.TextBox txtCountry1;
        
        private System.Windows.Forms.Label lblCountry1;
        
        private System.Windows.Forms.Label lblCountry2;
        
        private System.Windows.Forms.TextBox txtCountry2;
        
        private System.Windows.Forms.Button btnConvert;
        
        private System.Windows.Forms.Label lblResult;
        
        private System.Windows.Forms.TextBox txtResult;
        
        private System.Windows.Forms.PictureBox pbCanada;
        
        private System.Windows.Forms.PictureBox pictureBox1;
        
        private System.Windows.Forms.Label lblTitle;
        
        private System.Windows.Forms.Label lblTitle2;
        
        private System.Windows.Forms.Panel pnlLine;
        
        private System.Windows.Forms.Label lblLastUpdated;
        
        private System.Windows.Forms.Label lblUpdateDate;
        
        private System.Windows.Forms.Label lblConversionResult;
        
        private System.Windows.Forms.TextBox txtConversionResult;
        
        private System.Windows.Forms.Label lblCountry1Amount;
        
        private System.Windows.Forms.TextBox txtCountry1Amount;
        
        private System.Windows.Forms.Label lblConvertFunction;
        
        private System.Windows.Forms.Button btnConvertAmount;
        
        private System.Windows.Forms.MainMenu mainMenu1;
        
        public CurrencyConverterMain() {
            
            //Required for windows form generated in VS.NET
            InitializeComponent();
            
            //find location of ConversionCache.cc file (used to persist cached results)
            string sAssemblyPath = Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName;
            // Uses a backslash separator, so the cache file path is built for Windows.
            sCachePath = Path.GetDirectoryName(sAssemblyPath) + "\\ConversionCache.cc";
            
            //if (True) load previously saved cache file
            if (File.Exists(sCachePath)) {
                // An existing file is always deserialized here. If it cannot be read, the
                // converter starts with an empty cache instead.
                try {
                    // LoadCache closes its file even when deserializing fails, so this fallback
                    // leaves no open handle behind.
                    ccCache = LoadCache(sCachePath);
                }
                catch {
                    ccCache = new ConversionCache();
                }
            } //end if 
            //if (False) create a new cache
            else {
                ccCache = new ConversionCache();
            } //end else
        } //end constructor
        
        ///Clean up any resources being used.
        protected override void Dispose(bool disposing) {
            base.Dispose(disposing);
        }
        
        #region Windows Form Designer generated code
        //Required method for Designer support
        private void InitializeComponent() {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CurrencyConverterMain));
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.miFile = new System.Windows.Forms.MenuItem();
            this.miAbout = new System.Windows.Forms.MenuItem();
            this.miExit = new System.Windows.Forms.MenuItem();
            this.txtCountry1 = new System.Windows.Forms.TextBox();
            this.lblCountry1 = new System.Windows.Forms.Label();
            this.lblCountry2 = new System.Windows.Forms.Label();
            this.txtCountry2 = new System.Windows.Forms.TextBox();
            this.btnConvert = new System.Windows.Forms.Button();
            this.lblResult = new System.Windows.Forms.Label();
            this.txtResult = new System.Windows.Forms.TextBox();
            this.pbCanada = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblTitle2 = new System.Windows.Forms.Label();
            this.pnlLine = new System.Windows.Forms.Panel();
            this.lblLastUpdated = new System.Windows.Forms.Label();
            this.lblUpdateDate = new System.Windows.Forms.Label();
            this.lblConversionResult = new System.Windows.Forms.Label();
            this.txtConversionResult = new System.Windows.Forms.TextBox();
            this.lblCountry1Amount = new System.Windows.Forms.Label();
            this.txtCountry1Amount = new System.Windows.Forms.TextBox();
            this.lblConvertFunction = new System.Windows.Forms.Label();
            this.btnConvertAmount = new System.Windows.Forms.Button();

            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.miFile);
            // 
            // miFile
            // 
            this.miFile.MenuItems.Add(this.miAbout);
            this.miFile.MenuItems.Add(this.miExit);
            this.miFile.Text = "File";
            // 
            // miAbout
            // 
            this.miAbout.Text = "About";
            this.miAbout.Click += new System.EventHandler(this.miAbout_Click);
            // 
            // miExit
            // 
            this.miExit.Text = "Exit";
            this.miExit.Click += new System.EventHandler(this.miExit_Click);
            // 
            // txtCountry1
            // 
            this.txtCountry1.Location = new System.Drawing.Point(84, 40);
            this.txtCountry1.Size = new System.Drawing.Size(140, 22);
            this.txtCountry1.Text = "Canada";
            // 
            // lblCountry1
            // 
            this.lblCountry1.Location = new System.Drawing.Point(16, 44);
            this.lblCountry1.Size = new System.Drawing.Size(68, 20);
            this.lblCountry1.Text = "Country 1:";
            // 
            // lblCountry2
            // 
            this.lblCountry2.Location = new System.Drawing.Point(16, 72);
            this.lblCountry2.Size = new System.Drawing.Size(68, 20);
            this.lblCountry2.Text = "Country 2:";
            // 
            // txtCountry2
            // 
            this.txtCountry2.Location = new System.Drawing.Point(84, 68);
            this.txtCountry2.Size = new System.Drawing.Size(140, 22);
            this.txtCountry2.Text = "United States";
            // 
            // btnConvert
            // 
            this.btnConvert.Location = new System.Drawing.Point(84, 96);
            this.btnConvert.Size = new System.Drawing.Size(140, 20);
            this.btnConvert.Text = "Get Rate";
            this.btnConvert.Click += new System.EventHandler(this.btnConvert_Click);
            // 
            // lblResult
            // 
            this.lblResult.Location = new System.Drawing.Point(16, 124);
            this.lblResult.Size = new System.Drawing.Size(68, 20);
            this.lblResult.Text = "Rate:";
            // 
            // txtResult
            // 
            this.txtResult.BackColor = System.Drawing.SystemColors.Window;
            this.txtResult.Location = new System.Drawing.Point(84, 120);
            this.txtResult.ReadOnly = true;
            this.txtResult.Size = new System.Drawing.Size(140, 22);
            this.txtResult.Text = "";
            this.pbCanada.Image = ((System.Drawing.Image)(resources.GetObject("pbCanada.Image")));
            this.pbCanada.Size = new System.Drawing.Size(64, 32);
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(179, 0);
            this.pictureBox1.Size = new System.Drawing.Size(61, 32);
            this.lblTitle.Location = new System.Drawing.Point(64, 0);
            this.lblTitle.Size = new System.Drawing.Size(112, 20);
            this.lblTitle.Text = "Currency";
            this.lblTitle.TextAlign = ContentAlignment.TopCenter;

            this.lblTitle2.Location = new System.Drawing.Point(64, 16);
            this.lblTitle2.Size = new System.Drawing.Size(112, 20);
            this.lblTitle2.Text = "Converter";
            this.lblTitle2.TextAlign = ContentAlignment.TopCenter;

            this.pnlLine.BackColor = System.Drawing.Color.Black;
            this.pnlLine.Location = new System.Drawing.Point(0, 32);
            this.pnlLine.Size = new System.Drawing.Size(240, 1);
            // 
            // lblLastUpdated
            // 
            this.lblLastUpdated.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Regular);
            this.lblLastUpdated.Location = new System.Drawing.Point(16, 144);
            this.lblLastUpdated.Size = new System.Drawing.Size(76, 20);
            this.lblLastUpdated.Text = "Last Updated:";
            // 
            // lblUpdateDate
            // 
            this.lblUpdateDate.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Regular);
            this.lblUpdateDate.Location = new System.Drawing.Point(92, 144);
            this.lblUpdateDate.Size = new System.Drawing.Size(132, 20);
            // 
            // lblConversionResult
            // 
            this.lblConversionResult.Font = new System.Drawing.Font("Tahoma", 9f, System.Drawing.FontStyle.Regular);
            this.lblConversionResult.Location = new System.Drawing.Point(16, 216);
            this.lblConversionResult.Size = new System.Drawing.Size(116, 20);
            this.lblConversionResult.Text = "Conversion Result:";
            // 
            // txtConversionResult
            // 
            this.txtConversionResult.BackColor = System.Drawing.SystemColors.Window;
            this.txtConversionResult.Font = new System.Drawing.Font("Tahoma", 9f, System.Drawing.FontStyle.Regular);
            this.txtConversionResult.Location = new System.Drawing.Point(136, 212);
            this.txtConversionResult.ReadOnly = true;
            this.txtConversionResult.Size = new System.Drawing.Size(88, 22);
            this.txtConversionResult.Text = "";
            // 
            // lblCountry1Amount
            // 
            this.lblCountry1Amount.Font = new System.Drawing.Font("Tahoma", 9f, System.Drawing.FontStyle.Regular);
            this.lblCountry1Amount.Location = new System.Drawing.Point(16, 188);
            this.lblCountry1Amount.Size = new System.Drawing.Size(116, 20);
            this.lblCountry1Amount.Text = "Country 1 Amount:";
            // 
            // txtCountry1Amount
            // 
            this.txtCountry1Amount.Font = new System.Drawing.Font("Tahoma", 9f, System.Drawing.FontStyle.Regular);
            this.txtCountry1Amount.Location = new System.Drawing.Point(136, 184);
            this.txtCountry1Amount.Size = new System.Drawing.Size(88, 22);
            this.txtCountry1Amount.Text = "";
            // 
            // lblConvertFunction
            // 
            this.lblConvertFunction.Font = new System.Drawing.Font("Tahoma", 9f, System.Drawing.FontStyle.Regular);
            this.lblConvertFunction.Location = new System.Drawing.Point(16, 164);
            this.lblConvertFunction.Size = new System.Drawing.Size(208, 20);
            this.lblConvertFunction.Text = "Convert x of Country 1 to Country 2:";
            // 
            // btnConvertAmount
            // 
            this.btnConvertAmount.Location = new System.Drawing.Point(136, 240);
            this.btnConvertAmount.Size = new System.Drawing.Size(88, 20);
            this.btnConvertAmount.Text = "Convert";
            this.btnConvertAmount.Click += new System.EventHandler(this.btnConvertAmount_Click);

            //
            // form setup
            // 
            
            this.Controls.Add(this.btnConvertAmount);
            this.Controls.Add(this.lblConversionResult);
            this.Controls.Add(this.txtConversionResult);
            this.Controls.Add(this.lblCountry1Amount);
            this.Controls.Add(this.txtCountry1Amount);
            this.Controls.Add(this.lblConvertFunction);
            this.Controls.Add(this.lblUpdateDate);
            this.Controls.Add(this.lblLastUpdated);
            this.Controls.Add(this.pnlLine);
            this.Controls.Add(this.lblTitle2);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.pbCanada);
            this.Controls.Add(this.txtResult);
            this.Controls.Add(this.lblResult);
            this.Controls.Add(this.btnConvert);
            this.Controls.Add(this.txtCountry2);
            this.Controls.Add(this.lblCountry2);
            this.Controls.Add(this.lblCountry1);
            this.Controls.Add(this.txtCountry1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Menu = this.mainMenu1;
            this.Text = "Currency Converter";

            //Add onFormClose handler
            this.Closing += new CancelEventHandler(this.CurrencyConverterMain_Closing);
        }
        #endregion
        
        //main program entry point
        static void Main() {
            // Runs the message loop until the form closes; the Closing handler saves the cache
            // before Run returns.
            Application.Run(new CurrencyConverterMain());
        } //end Main
        
        private void btnConvert_Click(object sender, System.EventArgs e) {
            
            try {
                //show "converting" state
                txtResult.Text = "Converting...";
                // Cleared first so that a failed call with no cached result leaves no stale date
                // from an earlier pair.
                lblUpdateDate.Text = "";
                
                //create instance of currency conversion web service
                CurrencyConverter.web.currencyexchange.CurrencyExchangeService cxsConverter = 
                    new CurrencyConverter.web.currencyexchange.CurrencyExchangeService();
                
                //set web service timeout to 15 seconds (15,000 miliseconds)
                cxsConverter.Timeout = 15000;
                
                //make a call to the web service and store the result
                float sngResult = cxsConverter.getRate(txtCountry1.Text.ToLower(), txtCountry2.Text.ToLower());
                
                //save the conversion result to the cache
                ConversionResult crInput = new ConversionResult(
                    txtCountry1.Text, txtCountry2.Text, sngResult, DateTime.Now);
                // Only a successful call reaches this line, so the cache never stores a failed
                // lookup; the cache stays in memory until the form closes.
                ccCache.UpdateConversionResult(crInput);
                
                //display conversion result and update notification
                txtResult.Text = sngResult.ToString();
                lblUpdateDate.Text = crInput.UpdateDate.ToString();
            }
            //if exception (probably webservice error or unavailability
            //try to display cached result
            catch (Exception ex) {
                // The first exception ex is kept so both messages can be shown if the cache lookup
                // also fails.
                try {
                    ConversionResult crOutput = 
                        ccCache.GetConversionResult(txtCountry1.Text, txtCountry2.Text);
                    
                    //display result and notification
                    txtResult.Text = crOutput.Result.ToString();
                    lblUpdateDate.Text = crOutput.UpdateDate.ToString();
                    
                    // Shown after the text boxes are filled, so the cached rate and its date are
                    // visible behind the message.
                    MessageBox.Show("Web Service call failed.  Cached result shown.", 
                        "Currency Converter Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                //if no cached results, display error message
                catch (Exception ex2) {
                    txtResult.Text = "Conversion Failed.";
                    // Combines the web service error with the cache miss message from
                    // GetConversionResult, separated by a blank line.
                    MessageBox.Show(ex.Message + "\n\n" + ex2.Message, 
                        "Currency Converter Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        } //end btnConvert_Click
        
        private void miExit_Click(object sender, System.EventArgs e) {
            // Close raises the Closing event, so leaving through the menu also saves the cache.
            this.Close();
        } //end miExit_Click
        
        private void miAbout_Click(object sender, System.EventArgs e) {
            string sAbout = "Currency Converter\nVersion 1.0\n\n©2004 Jordan Blake\n\nCurrency Conversion Webservice by:\nxmethods.net";
            MessageBox.Show(sAbout, 
                            "About Currency Converter", 
                            MessageBoxButtons.OK, 
                            MessageBoxIcon.Information);
        }
        
        //function to save cache in the specified directory
        public void SaveCache(ConversionCache ccOutput, string sDest) {
            // Declared outside the try so that the stream from either branch is used below.
            Stream streamOut;
            
            //create object file based on sDest path
            try {
                // File.OpenWrite opens the file for writing, creating it if absent; File.Create is
                // tried only if that throws, and if both fail the exception reaches
                // CurrencyConverterMain_Closing.
                streamOut = File.OpenWrite(sDest);
            }
            catch {
                streamOut = File.Create(sDest);
            }
            
            //create compact formatter instance and serialize the cache
            CompactFormatter fmtTmp = new CompactFormatter();
            // Writes the whole object graph: the cache, its Hashtable and every stored
            // ConversionResult; both classes carry the Serializable attribute from the formatter's
            // namespace.
            fmtTmp.Serialize(streamOut, ccOutput);
            
            //close the stream
            streamOut.Close();
        }
        
        //load a cache file
        public ConversionCache LoadCache(string filename) {
            // Opened before the try, so a missing or locked file throws without reaching the
            // finally; the constructor catches that.
            Stream streamIn = File.OpenRead(filename);
            
            CompactFormatter fmtTmp = new CompactFormatter();
            try {
                // A file holding a different type fails the cast with InvalidCastException, which
                // the constructor also turns into an empty cache.
                return ((ConversionCache)(fmtTmp.Deserialize(streamIn)));
            }
            //close the stream, also when the file cannot be read
            finally {
                streamIn.Close();
            }
        }
        
        //function to save cache to disk when form closes to
        //create a permanent cache file.
        private void CurrencyConverterMain_Closing(object sender, CancelEventArgs e) {
            // Closing is not cancelled on failure, so the window still closes and rates from this
            // session are not written.
            try {
                SaveCache(ccCache, sCachePath);
            }
            //if the file cannot be written, say so and close without it
            catch (Exception ex) {
                MessageBox.Show(ex.Message, 
                                "Currency Converter Error", 
                                MessageBoxButtons.OK, 
                                MessageBoxIcon.Error);
            }
        }
        
        private void btnConvertAmount_Click(object sender, System.EventArgs e) {
            try {
                txtConversionResult.Text = "Calculating...";
                // Reads the rate from the rate box, so it uses whatever was last displayed, live
                // or cached; if that box holds Converting... or Conversion Failed., parsing throws
                // and the catch below reports it.
                float sngRate = float.Parse(txtResult.Text);
                float sngAmount = float.Parse(txtCountry1Amount.Text);
                // Example: a rate of 0.75 and an amount of 200 give 150; no rounding is applied,
                // so float precision shows in the result.
                float sngConversion = sngAmount * sngRate;
                txtConversionResult.Text = sngConversion.ToString();
            }
            catch (Exception ex) {
                txtConversionResult.Text = "Failed...";
                MessageBox.Show(ex.Message, 
                                "Currency Converter Error", 
                                MessageBoxButtons.OK, 
                                MessageBoxIcon.Error);
            }
        }
    } //end CurrencyConverterMain class
} //end namespace
