/*
 * Shows the health of up to two batteries from a saved test-results file, plus a live charge line
 * read from the operating system. The constructor starts a 10-second timer, and Page_loaded loads
 * the results into HCSettings, draws the primary battery (which can chain to the secondary),
 * localizes the labels and shows the charge status. Each battery's testResultCode picks an image,
 * status text, message, link button and warranty suffix, and advanced mode adds detailed readings.
 * HCSettings holds the results and translations for every method, while App.Current.Properties
 * carries flags and values shared with the rest of the program. The link handlers re-pick a result
 * by deviceInstance, then redirect or launch a calibration viewer.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.IO;
using System.Diagnostics;
using PRITEVEL.Controls;
using HP.SupportFramework.HPSFPrerequisite;
using HP.SupportFramework.HPSFSolutionViewer;
using HP.SupportFramework.HPSFSecurity;
using HP.SupportFramework.HPSFCustomResource;
using HP.SupportFramework.HPSFContent;
using HP.SupportFramework.HPSFContent.ASLComponents;
using HP.SupportFramework.HPSFContent.CBIEngineSchema;
using HP.SupportFramework.HPSFSchema;
using HP.SupportFramework.HPSFCommon;
using HP.SupportFramework.HPSFReporting;
using HP.SupportFramework.HPSFWarranty;
using System.Timers;
using System.Windows.Threading;
using SystemInformation = System.Windows.Forms.SystemInformation;
using BatteryChargeStatus = System.Windows.Forms.BatteryChargeStatus;
using PowerLineStatus = System.Windows.Forms.PowerLineStatus;

namespace PRITEVEL
{
    /// <summary>
    /// Interaction logic for BCMain.xaml
    /// </summary>
    public partial class BCMain : Page
    {

        /// <summary>
        /// Owns the loaded Results array, the translations and the helper calls, so results must be
        /// loaded in Page_loaded before any health method or link click reads them.
        /// </summary>
        csSettings HCSettings = new csSettings();
        /// <summary>
        /// A System.Timers.Timer raises Elapsed on a thread-pool thread, not the UI thread, which
        /// is why its handler checks the dispatcher before touching controls.
        /// </summary>
        private System.Timers.Timer timRefreshCharge;
        /// <summary>
        /// Set once in the constructor. When true, the detailed readings panels are shown; when
        /// false, setLinkMessage may show buy or calibrate buttons.
        /// </summary>
        bool advancedMode = false;
        /// <summary>
        /// Not kept from one call to the next: setWarrantyMessage reads it again from the
        /// "serviceMode" application property each time it runs.
        /// </summary>
        bool serviceMode = false;


        /// <summary>
        /// The flag passed in selects advanced or normal display for both batteries for the whole
        /// life of the page.
        /// </summary>
        public BCMain(bool isadvancedMode)
        {
            // Right-to-left layout is applied to the page, and WPF child elements inherit
            // FlowDirection from it unless they set their own.
            if (HCSettings.isBidirectionalLanguage())
            {
                this.FlowDirection = FlowDirection.RightToLeft;
            }
            InitializeComponent();
            // The timer starts here at construction rather than at load, so ticks every 10000 ms
            // (10 seconds) keep refreshing the charge line for as long as the page exists.
            timRefreshCharge = new System.Timers.Timer();
            timRefreshCharge.Interval = 10000;
            timRefreshCharge.Elapsed += new ElapsedEventHandler(timRefreshCharge_Elapsed);
            timRefreshCharge.Start();
            // Assigned after the timer starts, but the tick only refreshes the charge line and
            // never reads this flag.
            advancedMode = isadvancedMode;

        }

        /// <summary>
        /// The order matters: results are loaded first, then both health displays are drawn from
        /// them, then the labels are localized, and the charge line comes last so it replaces the
        /// placeholder text written by setLocalStrings.
        /// </summary>
        private void Page_loaded(object sender, RoutedEventArgs e)
        {
            // The direct cast needs the main window to be an HPSACustomWindow, or it throws
            // InvalidCastException. The window is used at the end to enable its refresh and
            // settings buttons.
            HPSACustomWindow uiControl = (HPSACustomWindow)App.Current.MainWindow;
            // Used only for the popCIP call, which runs once per application session.
            Reporting rep = new Reporting();
            
            

            // A non-empty "testModeUIFile" property replaces the default results path. Otherwise
            // Battery.xml is read from a fixed folder under the common application data directory.
            if ((String)App.Current.Properties["testModeUIFile"] != "")
                HCSettings.loadTestResultsXml((String)App.Current.Properties["testModeUIFile"]);
            else
                HCSettings.loadTestResultsXml(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\MellaDor\HP Support Framework\Resources\Temp\Battery.xml");

            // Publishes the loaded results through the application properties so other code can
            // read them without going through this page.
            App.Current.Properties["results"] = HCSettings.Results;
            
            // Must come after the load above, because setHealthStatus reads HCSettings.Results and
            // chains to the secondary battery when two devices are reported.
            setHealthStatus();
            ctrMain.Visibility = Visibility.Visible;
            // The "shownAlready" flag makes popCIP(1) run only on the first load in a session, not
            // each time the page is loaded again. The cast needs the property to be set to a bool
            // beforehand.
            if ((bool)App.Current.Properties["shownAlready"] == false)
            {
                App.Current.Properties["shownAlready"] = true;
                rep.popCIP(1);
            }
            
            // Refresh and settings are enabled only after the results have been shown.
            uiControl.refreshButton.IsEnabled = true;
            uiControl.settingsButton.IsEnabled = true;
            // This writes strStatusCharging into lblTotalCharge as a placeholder, and the next
            // call overwrites it right away with the real charge status.
            setLocalStrings();
            setBatteryChargeStatus();

        }
        
        
        /// <summary>
        /// This function will set the Health Status, Image and Messages on screen
        /// for the primary battery, based on the loaded test results.
        /// </summary>
        internal void setHealthStatus()
        {
            // Stays null when neither result slot holds deviceInstance 0. The member accesses
            // below then throw, and the catch shows the unknown/error display.
            BCResults altRes = null;
            int failureCode;
            try 
            {
                spImgeBat1.Children.Clear();
                // Slot 0 is taken if it is instance 0. Slot 1 is taken only when slot 0 reports
                // two supported devices and slot 1 is instance 0. Example: Results[0] with
                // deviceInstance 1 and devicesSupported 2, and Results[1] with deviceInstance 0,
                // gives altRes = Results[1].
                if (HCSettings.Results[0] != null && HCSettings.Results[0].deviceInstance == 0)
                    altRes = HCSettings.Results[0];
                else if (HCSettings.Results[1] != null && HCSettings.Results[0].devicesSupported == 2 && HCSettings.Results[1].deviceInstance == 0)
                    altRes = HCSettings.Results[1];
                
                // Runs before any display work, with whichever result was picked, including null
                // when none matched.
                HCSettings.writeLegacyFile(altRes);
                // In advanced mode the detailed panel replaces the message panel only for codes
                // below 96. At 96 and above the panels keep their current visibility, while
                // product info is shown either way.
                if (advancedMode)
                {
                    setadvancedModeText(1,altRes);

                    // Example: code 64 shows the detailed panel and charge capacity; code 96 (no
                    // battery) leaves them as they are.
                    if (altRes.testResultCode < 96)
                    {
                        spbat1Messages.Visibility = Visibility.Hidden;
                        spadvancedMode.Visibility = Visibility.Visible;
                        spChargeCapacity1.Visibility = Visibility.Visible;
                        txtSvc1WarrantyID.Visibility = Visibility.Visible;
                    }
                    spProductInfo.Visibility = Visibility.Visible;
                }
                else
                {
                    spbat1Messages.Visibility = Visibility.Visible;
                    spadvancedMode.Visibility = Visibility.Hidden;
                    spChargeCapacity1.Visibility = Visibility.Hidden;
                    spProductInfo.Visibility = Visibility.Hidden;
                    txtSvc1WarrantyID.Visibility = Visibility.Hidden;
                }

                // Codes 0–4 and 16–20 share the green image and OK status and differ only in the
                // message. 32–35 are yellow and use the calibrate button. 64–71 and 48–52 are red.
                // 96 is gray "no battery". Any other value falls to the gray unknown display.
                switch (altRes.testResultCode)
                {
                    // setLinkMessage acts only on codes 0 and 16 out of the green group. For 1–4
                    // and 17–20 the call leaves lnk1Bat1 unchanged.
                    case 0:
                    case 16:
                        spImgeBat1.Children.Add(new batteryGreen());
                        txtHealthBat1Value.Text = HCSettings.getResourceTranslation("strHealthValueOK");
                        lblBat1Message.Text = HCSettings.getResourceTranslation("strMessageHealthInfo");
                        setLinkMessage(altRes, lnk1Bat1);
                        break;

                    case 1:
                    case 17:
                        spImgeBat1.Children.Add(new batteryGreen());
                        txtHealthBat1Value.Text = HCSettings.getResourceTranslation("strHealthValueOK");
                        lblBat1Message.Text = HCSettings.getResourceTranslation("strMsgOKNoAC");
                        setLinkMessage(altRes, lnk1Bat1);
                        break;

                    case 3:
                    case 19:
                        spImgeBat1.Children.Add(new batteryGreen());
                        txtHealthBat1Value.Text = HCSettings.getResourceTranslation("strHealthValueOK");
                        lblBat1Message.Text = HCSettings.getResourceTranslation("strMsgOKTemp");
                        setLinkMessage(altRes, lnk1Bat1);
                        break;

                    case 2:
                    case 18:
                        spImgeBat1.Children.Add(new batteryGreen());
                        txtHealthBat1Value.Text = HCSettings.getResourceTranslation("strHealthValueOK");
                        lblBat1Message.Text = HCSettings.getResourceTranslation("strMsgOKMulti");
                        setLinkMessage(altRes, lnk1Bat1);
                        break;

                    case 4:
                    case 20:
                        spImgeBat1.Children.Add(new batteryGreen());
                        txtHealthBat1Value.Text = HCSettings.getResourceTranslation("strHealthValueOK");
                        lblBat1Message.Text = HCSettings.getResourceTranslation("strMsgOKDeep");
                        setLinkMessage(altRes, lnk1Bat1);
                        break;

                    // These codes use the second button, lnk2Bat1, whose click opens a calibration
                    // guide instead of a purchase link.
                    case 32:
                    case 33:
                    case 34:
                    case 35:
                        spImgeBat1.Children.Clear();
                        spImgeBat1.Children.Add(new batteryYellow());
                        txtHealthBat1Value.Text = HCSettings.getResourceTranslation("strHealthValueCalibrate");
                        lblBat1Message.Text = HCSettings.getResourceTranslation("strMsgCalibrate");
                        setLinkMessage(altRes, lnk2Bat1);
                        break;

                    // The message depends on inWarranty. setWarrantyMessage then appends a
                    // warranty ID or an out-of-warranty marker to lblBat1WarrantyID and makes it
                    // visible.
                    case 64:
                    case 65:
                    case 66:
                    case 67:
                    case 68:
                    case 69:
                    case 70:
                    case 71:
                        spImgeBat1.Children.Clear();
                        spImgeBat1.Children.Add(new batteryRed());
                        txtHealthBat1Value.Text = HCSettings.getResourceTranslation("strHealthValueReplace");
                        // Warranty status decides the message here and, in setLinkMessage, whether
                        // the purchase button appears.
                        if (HCSettings.inWarranty(altRes))
                            lblBat1Message.Text = HCSettings.getResourceTranslation("strMsgReplaceInWarranty");
                        else
                            lblBat1Message.Text = HCSettings.getResourceTranslation("strMsgReplaceOutOfWarranty");
                        
                        setLinkMessage(altRes, lnk1Bat1);
                        setWarrantyMessage(lblBat1WarrantyID, altRes);
                        break;

                    // This group sets neither a link button nor a warranty suffix for the primary
                    // battery, so only the image and texts change.
                    case 48:
                    case 49:
                    case 50:
                    case 51:
                    case 52:
                        spImgeBat1.Children.Clear();
                        spImgeBat1.Children.Add(new batteryRed());
                        txtHealthBat1Value.Text = HCSettings.getResourceTranslation("strHealthValueReplace");
                        lblBat1Message.Text = HCSettings.getResourceTranslation("strMsgReplaceChargeCapacity");
                        break;

                    // No link button is set for the primary battery here. setLinkMessage would act
                    // on 96 only for deviceInstance 1, and this result is instance 0.
                    case 96:
                        spImgeBat1.Children.Add(new batteryGray());
                        txtHealthBat1Value.Text = HCSettings.getResourceTranslation("strNoBattery");
                        lblBat1Message.Text = HCSettings.getResourceTranslation("strMsgNoBatteryPrimary");
                        break;

                    // Catches every unlisted value, for example 5, 36 or a code set to 148 by an
                    // earlier failure.
                    default:
                        spImgeBat1.Children.Add(new batteryGray());
                        txtHealthBat1Value.Text = HCSettings.getResourceTranslation("COMMON_Unknown");
                        lblBat1Message.Text = HCSettings.getResourceTranslation("strMsgError");
                        setLinkMessage(altRes, lnk1Bat1);
                        break;
                }
                // The raw code is appended in hex, for example 64 gives " (40)" and 96 gives "
                // (60)".
                if (advancedMode)
                    txtHealthBat1Value.Text += " (" + altRes.testResultCode.ToString("X") + ")";
            }
            catch (Exception)
            {
                // 148 is written back into the result. The link click handlers switch on
                // testResultCode and have no case for 148, so afterwards a click on this battery's
                // buy button does nothing.
                failureCode = 148;
                spImgeBat1.Children.Add(new batteryGray());
                txtHealthBat1Value.Text = HCSettings.getResourceTranslation("COMMON_Unknown");
                lblBat1Message.Text = HCSettings.getResourceTranslation("strMsgError");
                // altRes is null when no slot matched deviceInstance 0, so nothing is written back
                // then.
                if (altRes != null)
                    altRes.testResultCode = failureCode;
                // Unlike the normal path, there is no space before the parenthesis: 148 appends
                // "(94)".
                if (advancedMode)
                    txtHealthBat1Value.Text += "(" + failureCode.ToString("X") + ")"; 
            }

            try
            {
                // The secondary display is drawn only when the chosen result reports two devices.
                // A null altRes throws here, and the empty catch skips the secondary display.
                if (altRes.devicesSupported == 2)
                    setHealthStatusBat2();
            }
            catch
            {
            }
        }


        /// <summary>
        /// Choice 1 fills the txtSvc1 fields and choice 2 fills the txtSvc2 fields. The three
        /// product lines are set before the try, so they are filled even when res is null or the
        /// code is out of range.
        /// </summary>
        internal void setadvancedModeText(int choice,BCResults res) 
        {
            int batteryAge;
            // Called before the serialNumber, pNumber and pName fields are read on the next three
            // lines.
            HCSettings.getSysInformation();
            txtserialNumberValue.Text = ": " + HCSettings.serialNumber;
            txtProductNumberValue.Text = ": " + HCSettings.pNumber;
            txtProductNameValue.Text = ": " + HCSettings.pName;

            try
            {
                // Choice 1 needs only a code below 96, so a -99999 code passes. Choice 2 also
                // rejects -99999. Example: code -99999 fills the detailed fields for choice 1 but
                // not for choice 2.
                if (choice == 1 && res.testResultCode < 96)
                {
                    batteryAge = HCSettings.getBatteryAge(res);
                    // A chargeCapacity of -99999 leaves the previous text in place. Math.Round
                    // rounds midpoints to even by default, so 72.5 shows " 72%" and 73.5 shows "
                    // 74%".
                    if (res.testResultCode < 144 && res.chargeCapacity != -99999)
                        txtChargeCapacityValue1.Text = " " + Math.Round(res.chargeCapacity).ToString() + "%";


                    // 0 maps to six months and 1 to one year, and -99999 shows "NA". Any other
                    // value, such as 2 or -1, falls to the long-life text.
                    if (res.warrantyType == 0)
                        txtSvc1WarrantyLength.Text = HCSettings.getResourceTranslation("strWarrantyType") + " " + HCSettings.getResourceTranslation("str6Months");
                    else if (res.warrantyType == 1)
                        txtSvc1WarrantyLength.Text = HCSettings.getResourceTranslation("strWarrantyType") + " " + HCSettings.getResourceTranslation("strOneYear");              
                    else if (res.warrantyType == -99999)
                        txtSvc1WarrantyLength.Text = "NA";
                    else
                        txtSvc1WarrantyLength.Text = HCSettings.getResourceTranslation("strWarrantyType") + " " + HCSettings.getResourceTranslation("strLongLife"); 
                    

                    // The cycle count is shown in decimal, and -99999 becomes "NA" through the int
                    // overload.
                    txtSvc1CycleCount.Text = HCSettings.getResourceTranslation("strSvcCycleCount") + " " + setAdvancedValue(res.cycleCount, false);
                    txtSvc1Manufacturer.Text = HCSettings.getResourceTranslation("strSvcManufacturer") + " " + setAdvancedValue(res.manufacturerName);
                    // getBatteryAge returns -1 when no age is available, which shows N/A.
                    // Otherwise the number of days is shown with the translated day unit.
                    if (batteryAge == -1)
                        txtSvc1MfgDate.Text = HCSettings.getResourceTranslation("strBatteryAge") + " N/A";
                    else
                        txtSvc1MfgDate.Text = HCSettings.getResourceTranslation("strBatteryAge") + " " + batteryAge + " " + HCSettings.getResourceTranslation("unitDays");

                    txtSvc1SerialNumber.Text = HCSettings.getResourceTranslation("strSvcSerialNumber") + " " + setAdvancedValue(res.serialNumber);
                    txtSvc1Temperature.Text = HCSettings.getResourceTranslation("strSvcTemperature") + " " + setAdvancedValue(res.temperature, HCSettings.getResourceTranslation("unitDegrees"));
                    txtSvc1DesignCapacity.Text = HCSettings.getResourceTranslation("strSvcDesignCapacity") + " " + setAdvancedValue(res.designCapacity, HCSettings.getResourceTranslation("unitmAH"));
                    txtSvc1FullChargeCapacity.Text = HCSettings.getResourceTranslation("strSvcFullChargeCapacity") + " " + setAdvancedValue(res.fullChargeCapacity, HCSettings.getResourceTranslation("unitmAH"));
                    txtSvc1RemainingCapacity.Text = HCSettings.getResourceTranslation("strSvcRemainingCapacity") + " " + setAdvancedValue(res.remainingCapacity, HCSettings.getResourceTranslation("unitmAH"));
                    // The label is assigned here rather than appended, which resets the field
                    // before setWarrantyMessage appends its suffix at the end of this block.
                    txtSvc1WarrantyID.Text = HCSettings.getResourceTranslation("strFailureID");

                    // Current uses the three-argument int overload with isHex false, so -1200 with
                    // a unit string U shows "-1200 U".
                    txtSvc1Current.Text = HCSettings.getResourceTranslation("strSvcCurrent") + " " + setAdvancedValue(res.current, false, HCSettings.getResourceTranslation("unitmA"));
                    txtSvc1TerminalVoltage.Text = HCSettings.getResourceTranslation("strSvcTerminalVoltage") + " " + setAdvancedValue(res.voltage, HCSettings.getResourceTranslation("unitmV"));
                    txtSvc1DesignVoltage.Text = HCSettings.getResourceTranslation("strSvcDesignVoltage") + " " + setAdvancedValue(res.designVoltage, HCSettings.getResourceTranslation("unitmV"));
                    txtSvc1CellVoltage1.Text = HCSettings.getResourceTranslation("strSvcCellVoltage1") + " " + setAdvancedValue(res.cellVoltage1, HCSettings.getResourceTranslation("unitmV"));
                    txtSvc1CellVoltage2.Text = HCSettings.getResourceTranslation("strSvcCellVoltage2") + " " + setAdvancedValue(res.cellVoltage2, HCSettings.getResourceTranslation("unitmV"));
                    txtSvc1CellVoltage3.Text = HCSettings.getResourceTranslation("strSvcCellVoltage3") + " " + setAdvancedValue(res.cellVoltage3, HCSettings.getResourceTranslation("unitmV"));
                    txtSvc1CellVoltage4.Text = HCSettings.getResourceTranslation("strSvcCellVoltage4") + " " + setAdvancedValue(res.cellVoltage4, HCSettings.getResourceTranslation("unitmV"));
                    // The status word is the only value shown in hex: 192 shows "C0".
                    txtSvc1Status.Text = HCSettings.getResourceTranslation("strSvcStatus") + " " + setAdvancedValue(res.batteryStatus, true);
                    txtSvc1ACPower.Text = HCSettings.getResourceTranslation("strSvcACPower") + " " + setAdvancedValue(res.acPowerOn);
                    txtSvc1AssemblyNumber.Text = HCSettings.getResourceTranslation("strCTNumber") + " " + setAdvancedValue(res.batteryCTNumber);

                    // Must follow the reset above, because setWarrantyMessage only ever appends to
                    // the text.
                    setWarrantyMessage(txtSvc1WarrantyID, res);
                }
                else if (choice == 2 && res.testResultCode < 96 && res.testResultCode != -99999)
                {
                    // This block mirrors choice 1 for the secondary battery, but without the extra
                    // code check before the charge capacity.
                    batteryAge = HCSettings.getBatteryAge(res);
                    if (res.chargeCapacity != -99999)
                        txtChargeCapacityValue2.Text = " " + Math.Round(res.chargeCapacity).ToString() + "%";

                    if (res.warrantyType == 0)
                        txtSvc2WarrantyLength.Text = HCSettings.getResourceTranslation("strWarrantyType") + " " + HCSettings.getResourceTranslation("str6Months");
                    else if (res.warrantyType == 1)
                        txtSvc2WarrantyLength.Text = HCSettings.getResourceTranslation("strWarrantyType") + " " + HCSettings.getResourceTranslation("strOneYear");
                    else if (res.warrantyType == -99999)
                        txtSvc2WarrantyLength.Text = "NA";
                    else
                        txtSvc2WarrantyLength.Text = HCSettings.getResourceTranslation("strWarrantyType") + " " + HCSettings.getResourceTranslation("strLongLife"); 

                    txtSvc2CycleCount.Text = HCSettings.getResourceTranslation("strSvcCycleCount") + " " + setAdvancedValue(res.cycleCount, false);
                    txtSvc2Manufacturer.Text = HCSettings.getResourceTranslation("strSvcManufacturer") + " " + setAdvancedValue(res.manufacturerName);
                    if (batteryAge == -1)
                        txtSvc2MfgDate.Text = HCSettings.getResourceTranslation("strBatteryAge") + " N/A";
                    else
                        txtSvc2MfgDate.Text = HCSettings.getResourceTranslation("strBatteryAge") + " " + batteryAge + " " + HCSettings.getResourceTranslation("unitDays");

                    txtSvc2SerialNumber.Text = HCSettings.getResourceTranslation("strSvcSerialNumber") + " " + setAdvancedValue(res.serialNumber);
                    txtSvc2Temperature.Text = HCSettings.getResourceTranslation("strSvcTemperature") + " " + setAdvancedValue(res.temperature, HCSettings.getResourceTranslation("unitDegrees"));
                    txtSvc2DesignCapacity.Text = HCSettings.getResourceTranslation("strSvcDesignCapacity") + " " + setAdvancedValue(res.designCapacity, HCSettings.getResourceTranslation("unitmAH"));
                    txtSvc2FullChargeCapacity.Text = HCSettings.getResourceTranslation("strSvcFullChargeCapacity") + " " + setAdvancedValue(res.fullChargeCapacity, HCSettings.getResourceTranslation("unitmAH"));
                    txtSvc2RemainingCapacity.Text = HCSettings.getResourceTranslation("strSvcRemainingCapacity") + " " + setAdvancedValue(res.remainingCapacity, HCSettings.getResourceTranslation("unitmAH"));
                    txtSvc2WarrantyID.Text = HCSettings.getResourceTranslation("strFailureID");

                    txtSvc2Current.Text = HCSettings.getResourceTranslation("strSvcCurrent") + " " + setAdvancedValue(res.current, false, HCSettings.getResourceTranslation("unitmA"));
                    txtSvc2TerminalVoltage.Text = HCSettings.getResourceTranslation("strSvcTerminalVoltage") + " " + setAdvancedValue(res.voltage, HCSettings.getResourceTranslation("unitmV"));
                    txtSvc2DesignVoltage.Text = HCSettings.getResourceTranslation("strSvcDesignVoltage") + " " + setAdvancedValue(res.designVoltage, HCSettings.getResourceTranslation("unitmV"));
                    txtSvc2CellVoltage1.Text = HCSettings.getResourceTranslation("strSvcCellVoltage1") + " " + setAdvancedValue(res.cellVoltage1, HCSettings.getResourceTranslation("unitmV"));
                    txtSvc2CellVoltage2.Text = HCSettings.getResourceTranslation("strSvcCellVoltage2") + " " + setAdvancedValue(res.cellVoltage2, HCSettings.getResourceTranslation("unitmV"));
                    txtSvc2CellVoltage3.Text = HCSettings.getResourceTranslation("strSvcCellVoltage3") + " " + setAdvancedValue(res.cellVoltage3, HCSettings.getResourceTranslation("unitmV"));
                    txtSvc2CellVoltage4.Text = HCSettings.getResourceTranslation("strSvcCellVoltage4") + " " + setAdvancedValue(res.cellVoltage4, HCSettings.getResourceTranslation("unitmV"));
                    txtSvc2Status.Text = HCSettings.getResourceTranslation("strSvcStatus") + " " + setAdvancedValue(res.batteryStatus, true);
                    txtSvc2ACPower.Text = HCSettings.getResourceTranslation("strSvcACPower") + " " + setAdvancedValue(res.acPowerOn);
                    txtSvc2AssemblyNumber.Text = HCSettings.getResourceTranslation("strCTNumber") + " " + setAdvancedValue(res.batteryCTNumber);

                    setWarrantyMessage(txtSvc2WarrantyID, res);
                }
            }
            catch
            {
            }

        }


        /// <summary>
        /// Empty or null text shows "NA". Otherwise the units follow after one space, so "3200"
        /// with unit U gives "3200 U".
        /// </summary>
        private string setAdvancedValue(string value, string units)
        {
            if (value == null || value == "")
                return "NA";
            else
                return value + " " + units;
        }

        /// <summary>
        /// Returns the text as is, and shows "NA" when the text is null or empty.
        /// </summary>
        private string setAdvancedValue(string value)
        {
            if (value == null || value == "")
                return "NA";
            else
                return value;
        }

        /// <summary>
        /// -99999 is the missing-value marker. Otherwise the value is formatted in uppercase hex or
        /// in decimal, so 255 gives "FF" or "255".
        /// </summary>
        private string setAdvancedValue(int value, bool isHex)
        {
            if (value == -99999)
                return "NA";
            else if (isHex)
                return value.ToString("X");
            else
                return value.ToString();
        }

        /// <summary>
        /// Same as the two-argument form, with a space and the units added after any real value. A
        /// missing value shows "NA" alone, without units.
        /// </summary>
        private string setAdvancedValue(int value, bool isHex, string units)
        {
            if (value == -99999)
                return "NA";
            else if (isHex)
                return value.ToString("X") + " " + units;
            else
                return value.ToString() + " " + units;
        }

        /// <summary>
        /// Only appends to txt and never clears it, so the caller must reset the text first if a
        /// repeated call should not pile up suffixes. Codes 4, 20, 48–52, 96 and any unlisted value
        /// leave txt unchanged.
        /// </summary>
        private void setWarrantyMessage(TextBlock txt, BCResults res)
        {
            HPWarranty warranty = new HPWarranty();
            // The cast needs the "serviceMode" property to be set to a bool before this runs.
            serviceMode = (bool)App.Current.Properties["serviceMode"];

            // For codes 0–3 and 16–19, service mode together with canBeSpare appends "SOK" with no
            // leading space. Advanced mode alone appends " OK". With neither, nothing is appended
            // and visibility is left alone.
            switch (res.testResultCode)
            {
                case 0:     //OK
                case 1:
                case 2:
                case 3:
                case 16:
                case 17:
                case 18:
                case 19:
                    if (serviceMode && HCSettings.canBeSpare(res))
                    {
                        txt.Text += "SOK";
                        txt.Visibility = Visibility.Visible;
                    }
                    else if (advancedMode)
                    {
                        txt.Text += " OK";
                        txt.Visibility = Visibility.Visible;
                    }
                    break;

                case 32: //calibration
                case 33:
                case 34:
                case 35:
                    // Same rule as the group above: "SOK" wins over " OK", and with neither mode
                    // nothing happens.
                    if (serviceMode && HCSettings.canBeSpare(res))
                    {
                        txt.Text += "SOK";
                        txt.Visibility = Visibility.Visible;
                    }
                    else if (advancedMode)
                    {
                        txt.Text += " OK";
                        txt.Visibility = Visibility.Visible;
                    }
                    break;

                case 64:    //needs replacement
                case 65:
                case 66:
                case 67:
                case 68:
                case 69:
                case 70:
                case 71:
                    // In warranty, a warranty ID is built from HCSettings.WarrantyStartDate, not
                    // from a date in res. Out of warranty, warrantyType 0 or 1 gives " REOOW",
                    // values above 1 give " REOOW-L", and negatives such as -99999 give " N/A".
                    if (HCSettings.inWarranty(res))
                    {
                        // The type value passed to getWarrantyID starts at 0x0601 and switches to
                        // 0x0602 for deviceInstance 1, so the two batteries get different IDs.
                        ushort warrantyType = 0x0601;
                        //converting to ushort to match the getWarrantyID parameters
                        ushort warYear = (ushort)HCSettings.WarrantyStartDate.Year;
                        // DateTime years run from 1 to 9999 and months and days are smaller, so
                        // each casts to ushort without overflow.
                        ushort warMonth = (ushort)HCSettings.WarrantyStartDate.Month;
                        ushort warDay = (ushort)HCSettings.WarrantyStartDate.Day;
                        if (res.deviceInstance == 1)
                            warrantyType = 0x0602;
                        txt.Text += " " + warranty.getWarrantyID(warrantyType, warYear, warMonth, warDay);
                    }
                    else if (res.warrantyType == 0 || res.warrantyType == 1)
                        txt.Text += " REOOW";
                    else if (res.warrantyType > 1)
                        txt.Text += " REOOW-L"; //long life batteries
                    else
                        txt.Text += " N/A";
                    // For the replacement codes the field is always made visible, whatever the
                    // mode.
                    txt.Visibility = Visibility.Visible;
                    break;
            }
        }

        /// <summary>
        /// Acts only outside advanced mode, and only ever shows and labels the button, never hides
        /// it. Codes 1–4, 17–20, 48–52 and unlisted values leave the button as it was. Any
        /// exception, such as a null res, is swallowed.
        /// </summary>
        private void setLinkMessage(BCResults res, Button button)
        {
            try
            {
                if (!advancedMode)
                { 
                    switch (res.testResultCode)
                    {
                        case 0:     //OK
                            // The accessories button for code 0 appears only when isUS is true.
                            if (HCSettings.isUS())
                            {
                                button.Visibility = Visibility.Visible;
                                button.Content = HCSettings.getResourceTranslation("strFulfillmentAccessories");
                            }
                            break;

                        case 16:    //OK no AC
                            if (HCSettings.isUS())
                            {
                                button.Visibility = Visibility.Visible;
                                button.Content = HCSettings.getResourceTranslation("strFulfillmentPurchReplacement");
                            }
                            break;

                        case 32: //calibration
                        case 33:
                        case 34:
                        case 35:
                            // The calibrate label is set for every region, unlike the purchase
                            // buttons.
                            button.Visibility = Visibility.Visible;
                            button.Content = HCSettings.getResourceTranslation("strMsgCalibrateLearn");
                            break;
                        case 64:    //needs replacement
                        case 65:
                        case 66:
                        case 67:
                        case 68:
                        case 69:
                        case 70:
                        case 71:
                            if (HCSettings.isUS())
                            {
                                // The purchase button appears only for US systems out of warranty.
                                // In warranty, the message set by the caller tells the user what
                                // to do instead.
                                if (!HCSettings.inWarranty(res))
                                {
                                    button.Visibility = Visibility.Visible;
                                    button.Content = HCSettings.getResourceTranslation("strFulfillmentPurchReplacement");
                                }
                            }
                            break;

                        case 96:
                            // Only the secondary battery's result (deviceInstance 1) gets a button
                            // for code 96, so setHealthStatusBat2 can show the purchase-second
                            // button.
                            if (res.deviceInstance == 1)
                            {
                                if (HCSettings.isUS())
                                {
                                    button.Visibility = Visibility.Visible;
                                    button.Content = HCSettings.getResourceTranslation("strMessagePurchaseSecond");
                                }
                            }
                            break;
                    }
                }
            }
            catch
            {
            }
        }


        /// <summary>
        /// This function will set the Health Status, Image and Messages on screen
        /// for the secondary battery, based on the loaded test results.
        /// </summary>
        internal void setHealthStatusBat2()
        {
            // Mirrors setHealthStatus for deviceInstance 1, with these differences:
            // writeLegacyFile is not called, 36 joins the calibrate group with strMessageCalib,
            // 64–71 append no warranty suffix, and 48–52 and 96 also call setLinkMessage.
            BCResults altRes = null;
            int failureCode;
            try
            {
                spImgeBat2.Children.Clear();

                // Both secondary groups are shown before the result is picked, so they stay
                // visible even when the catch below runs.
                grpBat2Left.Visibility = Visibility.Visible;
                grpBat2Right.Visibility = Visibility.Visible;

                // Same slot rule as the primary, keyed on instance 1. Example: Results[0] with
                // deviceInstance 0 and devicesSupported 2, and Results[1] with deviceInstance 1,
                // gives altRes = Results[1].
                if (HCSettings.Results[0] != null && HCSettings.Results[0].deviceInstance == 1)
                    altRes = HCSettings.Results[0];
                else if (HCSettings.Results[1] != null && HCSettings.Results[0].devicesSupported == 2 && HCSettings.Results[1].deviceInstance == 1)
                    altRes = HCSettings.Results[1];
                if (advancedMode)
                {
                    setadvancedModeText(2,altRes);

                    // As for the primary, the detailed panel is shown only for codes below 96.
                    if (altRes.testResultCode < 96)
                    {
                        spbat2Messages.Visibility = Visibility.Hidden;
                        spadvancedMode2.Visibility = Visibility.Visible;
                        spChargeCapacity2.Visibility = Visibility.Visible;
                        txtSvc2WarrantyID.Visibility = Visibility.Visible;
                    }
                    spProductInfo.Visibility = Visibility.Visible;
                }
                else
                {
                    spbat2Messages.Visibility = Visibility.Visible;
                    spadvancedMode2.Visibility = Visibility.Hidden;
                    spChargeCapacity2.Visibility = Visibility.Hidden;
                    spProductInfo.Visibility = Visibility.Hidden;
                    txtSvc2WarrantyID.Visibility = Visibility.Hidden;
                }

                switch (altRes.testResultCode)
                {
                    case 0:
                    case 16:
                        spImgeBat2.Children.Add(new batteryGreen());
                        txtHealthBat2Value.Text = HCSettings.getResourceTranslation("strHealthValueOK");
                        lblBat2Message.Text = HCSettings.getResourceTranslation("strMessageHealthInfo");
                        setLinkMessage(altRes, lnk1Bat2);
                        break;

                    case 1:
                    case 17:
                        spImgeBat2.Children.Add(new batteryGreen());
                        txtHealthBat2Value.Text = HCSettings.getResourceTranslation("strHealthValueOK");
                        lblBat2Message.Text = HCSettings.getResourceTranslation("strMsgOKNoAC");
                        setLinkMessage(altRes, lnk1Bat2);
                        break;

                    case 3:
                    case 19:
                        spImgeBat2.Children.Add(new batteryGreen());
                        txtHealthBat2Value.Text = HCSettings.getResourceTranslation("strHealthValueOK");
                        lblBat2Message.Text = HCSettings.getResourceTranslation("strMsgOKTemp");
                        setLinkMessage(altRes, lnk1Bat2);
                        break;

                    case 2:
                    case 18:
                        spImgeBat2.Children.Add(new batteryGreen());
                        txtHealthBat2Value.Text = HCSettings.getResourceTranslation("strHealthValueOK");
                        lblBat2Message.Text = HCSettings.getResourceTranslation("strMsgOKMulti");
                        setLinkMessage(altRes, lnk1Bat2);
                        break;

                    case 4:
                    case 20:
                        spImgeBat2.Children.Add(new batteryGreen());
                        txtHealthBat2Value.Text = HCSettings.getResourceTranslation("strHealthValueOK");
                        lblBat2Message.Text = HCSettings.getResourceTranslation("strMsgOKDeep");
                        setLinkMessage(altRes, lnk1Bat2);
                        break;

                    // Unlike the primary switch, 36 is included here and the message key is
                    // strMessageCalib.
                    case 32:
                    case 33:
                    case 34:
                    case 35:
                    case 36:
                        spImgeBat2.Children.Clear();
                        spImgeBat2.Children.Add(new batteryYellow());
                        txtHealthBat2Value.Text = HCSettings.getResourceTranslation("strHealthValueCalibrate");
                        lblBat2Message.Text = HCSettings.getResourceTranslation("strMessageCalib");
                        setLinkMessage(altRes, lnk2Bat2);
                        break;

                    case 64:
                    case 65:
                    case 66:
                    case 67:
                    case 68:
                    case 69:
                    case 70:
                    case 71:
                        spImgeBat2.Children.Clear();
                        spImgeBat2.Children.Add(new batteryRed());
                        txtHealthBat2Value.Text = HCSettings.getResourceTranslation("strHealthValueReplace");
                        if (HCSettings.inWarranty(altRes))
                            lblBat2Message.Text = HCSettings.getResourceTranslation("strMsgReplaceInWarranty");
                        else
                            lblBat2Message.Text = HCSettings.getResourceTranslation("strMsgReplaceOutOfWarranty");
                        // No warranty suffix is appended here, so txtSvc2WarrantyID only gets its
                        // suffix through setadvancedModeText in advanced mode.
                        setLinkMessage(altRes, lnk1Bat2);
                        break;

                    case 48:
                    case 49:
                    case 50:
                    case 51:
                    case 52:
                        spImgeBat2.Children.Clear();
                        spImgeBat2.Children.Add(new batteryRed());
                        txtHealthBat2Value.Text = HCSettings.getResourceTranslation("strHealthValueReplace");
                        lblBat2Message.Text = HCSettings.getResourceTranslation("strMsgReplaceChargeCapacity");
                        setLinkMessage(altRes, lnk1Bat2);
                        break;

                    case 96:
                        spImgeBat2.Children.Add(new batteryGray());
                        txtHealthBat2Value.Text = HCSettings.getResourceTranslation("strNoBattery");
                        lblBat2Message.Text = HCSettings.getResourceTranslation("strMsgNoBatterySecondary");
                        // altRes was picked as deviceInstance 1, so setLinkMessage can show the
                        // purchase-second button on US systems.
                        setLinkMessage(altRes, lnk1Bat2);
                        break;

                    default:
                        spImgeBat2.Children.Add(new batteryGray());
                        txtHealthBat2Value.Text = HCSettings.getResourceTranslation("COMMON_Unknown");
                        lblBat2Message.Text = HCSettings.getResourceTranslation("strMsgError");
                        setLinkMessage(altRes, lnk1Bat2);
                        break;
                }
                if (advancedMode)
                    txtHealthBat2Value.Text += " (" + altRes.testResultCode.ToString("X") + ")";
            }
            catch
            {
                // Written back as on the primary path. Here the advanced-mode suffix keeps its
                // leading space: " (94)".
                failureCode = 148;
                spImgeBat2.Children.Add(new batteryGray());
                txtHealthBat2Value.Text = HCSettings.getResourceTranslation("COMMON_Unknown");
                lblBat2Message.Text = HCSettings.getResourceTranslation("strMsgError");
                if (altRes != null)
                    altRes.testResultCode = failureCode;
                if (advancedMode)
                    txtHealthBat2Value.Text += " (" + failureCode.ToString("X") + ")"; 
            }
        }


        private void setBatteryChargeStatus()
        {
            // BatteryLifePercent is a fraction, so 0.5 becomes 50 and strPercent becomes " (50%)".
            float percentage = (SystemInformation.PowerStatus.BatteryLifePercent * 100);
            string strPercent = " (" + percentage.ToString() + "%)";
            string strImage = "";
            BatteryChargeStatus currentBatteryChargeStatus = SystemInformation.PowerStatus.BatteryChargeStatus;
            PowerLineStatus currentPowerLineStatus = SystemInformation.PowerStatus.PowerLineStatus;
            // The raw status and power-line values are stored on every refresh so other code can
            // read the latest reading.
            App.Current.Properties["currentBatteryChargeStatus"] = currentBatteryChargeStatus;
            App.Current.Properties["currentPowerLineStatus"] = currentPowerLineStatus;


            // Only when on AC power are the charge flags checked, in the order Charging, High,
            // NoSystemBattery. Offline or unknown power always shows discharging with the
            // percentage. Example: online with High|Charging shows charging; online with only Low
            // shows the unknown text.
            if (currentPowerLineStatus == PowerLineStatus.Online)
            {
                if ((currentBatteryChargeStatus & BatteryChargeStatus.Charging) == BatteryChargeStatus.Charging)
                {
                    strImage = HCSettings.getResourceTranslation("strStatusCharging") + strPercent;
                }
                else if ((currentBatteryChargeStatus & BatteryChargeStatus.High) == BatteryChargeStatus.High)
                {
                    strImage = HCSettings.getResourceTranslation("strStatusCharged") + strPercent;
                }
                else if ((currentBatteryChargeStatus & BatteryChargeStatus.NoSystemBattery) == BatteryChargeStatus.NoSystemBattery)
                {
                    // The no-battery text is shown without a percentage.
                    strImage = HCSettings.getResourceTranslation("strNoBattery");
                }
                else
                {
                    strImage = HCSettings.getResourceTranslation("COMMON_Unknown");
                }
            }
            else
            {
                strImage = HCSettings.getResourceTranslation("strStatusDischarging") + strPercent;
            }
            // Both the page load and the timer tick reach this on the UI thread.
            setChargeStatus(strImage);

        }

        /// <summary>
        /// Both battery headings are labelled even when only one battery exists, because the
        /// secondary groups are shown separately by setHealthStatusBat2.
        /// </summary>
        private void setLocalStrings()
        {
            txtHealthBat1.Text = HCSettings.getResourceTranslation("strSvcStatus") + " ";
            txtHealthBat2.Text = HCSettings.getResourceTranslation("strSvcStatus") + " ";
            lblBatOne.Content = HCSettings.getResourceTranslation("strPrimary");
            lblBatTwo.Content = HCSettings.getResourceTranslation("strSecondary");
            lblOverallCharge.Content = HCSettings.getResourceTranslation("strStatusLabel");
            // A placeholder only: in Page_loaded, setBatteryChargeStatus overwrites this label
            // straight after.
            lblTotalCharge.Content = HCSettings.getResourceTranslation("strStatusCharging");
            Title = HCSettings.getResourceTranslation("strFormText");
        }

        /// <summary>
        /// Runs on a thread-pool thread. CheckAccess is false there, so the refresh is marshalled
        /// to the UI thread with a synchronous Invoke, which blocks the timer thread until the
        /// update finishes.
        /// </summary>
        private void timRefreshCharge_Elapsed(object sender, ElapsedEventArgs e)
        {

            SetTextCallbackStatus scb = new SetTextCallbackStatus(setBatteryChargeStatus);
            if (this.Dispatcher.CheckAccess())
            {
                setBatteryChargeStatus();
            }
            else
            {
                this.Dispatcher.Invoke(DispatcherPriority.Normal, scb);
            }
        }

        // Thread-Safe Call to setChargeStatus Callback
        private delegate void SetTextCallbackStatus();
        private delegate void SetTextCallback(string text);
        /// <summary>
        /// The direct branch sets the label. Both shown callers are already on the UI thread,
        /// through Page_loaded or the marshalled timer tick, so that is the branch taken. Any
        /// exception is swallowed and the label keeps its old text.
        /// </summary>
        private void setChargeStatus(string strCharge)
        {
            try
            {

                SetTextCallback scb = new SetTextCallback(setChargeStatus);
                if (this.Dispatcher.CheckAccess())
                {
                    lblTotalCharge.Content = strCharge;
                }
                else
                {
                    this.Dispatcher.Invoke(DispatcherPriority.Normal, scb);
                }
            }
            catch (Exception)
            {
                return;
            }
        }

        /// <summary>
        /// Gets the Image File from the Resource Directory. Expects the File Name
        /// in String Format and will search the "Resources\Battery" folder by default.
        /// </summary>
        /// <param name="strImg">Image File Name</param>
        /// <returns>Image Object</returns>
        private BitmapImage getImage(String strImg)
        {
            // Builds a relative pack-style URI, so "x.png" resolves to "/Resources/Battery/x.png"
            // inside the application's resources.
            return new BitmapImage(new Uri("/Resources/Battery/" + strImg, UriKind.Relative));
        }

        /// <summary>
        /// This function converts the escape sequences \n, \t and \r that are written
        /// as plain text into the characters they stand for.
        /// </summary>
        /// <param name="str">string that has to be cleansed</param>
        /// <returns>the string obj after cleansing the passed parameter</returns>
        private string escCharacters(string str)
        {
            try
            {
                // Each two-character sequence of a backslash and a letter becomes the control
                // character. Example: the 4-character text a\nb becomes "a", a newline, then "b".
                // A null input throws inside the try and returns "".
                return str.Replace(@"\n", "\n").Replace(@"\t", "\t").Replace(@"\r", "\r");
            }
            catch
            {
                return "";
            }
        }

        private void launchFile(string hpSite)
        {
            try
            {
                // getScriptsDir's result is joined to the file name without a separator, so it
                // must end with one. When Launch.jse exists it runs with the argument "BUY
                // Battery", and otherwise hpSite is passed to Process.Start. Any failure is
                // swallowed.
                if (File.Exists(HCSettings.getScriptsDir() + @"Launch.jse"))
                {
                    Process.Start(HCSettings.getScriptsDir() + @"Launch.jse", "BUY Battery");
                }
                else
                {
                    Process.Start(hpSite);
                }
            }
            catch
            {
            }
        }




        #region // -------------------- Button Link Click functions -------------------- //

        //these button clicks are the buy links for primary battery
        private void lnk1Bat1_Click(object sender, RoutedEventArgs e)
        {
            // The ASL language must contain a hyphen, or Substring(0, -1) throws. The part before
            // the first hyphen and the part after the last are taken, so "en-us" gives "en" and
            // "us", and "zh-hant-tw" gives "zh" and "tw".
            string aslLang = HCSettings.getAslLanguage();
            aslLang = aslLang.ToLower();
            string aslLangShort = aslLang.Substring(0, aslLang.IndexOf("-"));
            string aslSublang = aslLang.Substring(aslLang.LastIndexOf("-") + 1);
            // Only entries 0 and 1 are used, so the array needs at least two items. Each is passed
            // through convert before redirect.
            string[] products = HCSettings.getProductInfo();

            // The primary battery is the result whose deviceInstance is 0, whichever slot it sits in.
            BCResults bcActiveResults = (HCSettings.Results[0] != null && HCSettings.Results[0].deviceInstance == 0) ? HCSettings.Results[0] : HCSettings.Results[1];
            // Only codes 0, 16 and 64–71 redirect. Other codes, including calibration codes, 96
            // and 148, make the click do nothing.
            switch (bcActiveResults.testResultCode)
            {
                case 0:     //accessories since OK
                    HCSettings.redirect(HCSettings.convert(products[0]), HCSettings.convert(products[1]), aslSublang, aslLangShort, "BuyAccessories");
                    break;
                case 16:    //purchase backup since AC is required
                    HCSettings.redirect(HCSettings.convert(products[0]), HCSettings.convert(products[1]), aslSublang, aslLangShort, "BuyReplacementBattery");
                    break;
                case 64:    //contact support or buy a replacement
                case 65:
                case 66:
                case 67:
                case 68:
                case 69:
                case 70:
                case 71:

                    // In warranty the user is sent to "contact", and out of warranty to the
                    // replacement purchase page. This matches the button that setLinkMessage shows
                    // only out of warranty.
                    if (HCSettings.inWarranty(bcActiveResults))
                    {
                        HCSettings.redirect(HCSettings.convert(products[0]), HCSettings.convert(products[1]), aslSublang, aslLangShort, "contact");
                    }
                    else
                    {
                        HCSettings.redirect(HCSettings.convert(products[0]), HCSettings.convert(products[1]), aslSublang, aslLangShort, "BuyReplacementBattery");
                    }
                    
                    break;
            }
        }

        //these button clicks are the calibrate links for primary battery
        private void lnk2Bat1_Click(object sender, RoutedEventArgs e)
        {
            // Calibration values 1 to 4 map to Calibrate0 through Calibrate3, and any other value
            // opens Calibrate0. Example: calibration 3 opens "Calibrate2". The content path is
            // appAppPath plus \Content, wrapped in double quotes.
            string appPath = HCSettings.getAppPath();
            try
            {
                // Unlike the buy handler, slot 0 is not checked for null. A null slot throws, and
                // the catch below still opens Calibrate0.
                int calRes = (HCSettings.Results[0].deviceInstance == 0 ? HCSettings.Results[0] : HCSettings.Results[1]).calibration;
                switch (calRes)
                {

                    case 1: HCSettings.launchSolutionViewer("Calibrate0", "\"" + appPath + @"\Content"""); break;
                    case 2: HCSettings.launchSolutionViewer("Calibrate1", "\"" + appPath + @"\Content"""); break;
                    case 3: HCSettings.launchSolutionViewer("Calibrate2", "\"" + appPath + @"\Content"""); break;
                    case 4: HCSettings.launchSolutionViewer("Calibrate3", "\"" + appPath + @"\Content"""); break;
                    default: HCSettings.launchSolutionViewer("Calibrate0", "\"" + appPath + @"\Content"""); break;
                }
            }
            catch
            {
                // Any failure while reading the result falls back to the first guide, so the click
                // always launches a viewer unless launchSolutionViewer itself throws.
                HCSettings.launchSolutionViewer("Calibrate0", "\"" + appPath + @"\Content"""); 
            }
            
        }


        //these button clicks are the buy links for secondary battery
        private void lnk1Bat2_Click(object sender, RoutedEventArgs e)
        {
            // The language and product data are parsed the same way as for the primary battery,
            // with the same hyphen requirement.
            string aslLang = HCSettings.getAslLanguage();
            aslLang = aslLang.ToLower();
            string aslLangShort = aslLang.Substring(0, aslLang.IndexOf("-"));
            string aslSublang = aslLang.Substring(aslLang.LastIndexOf("-") + 1);
            string[] products = HCSettings.getProductInfo();


            // The secondary battery is the result whose deviceInstance is 1, whichever slot it sits
            // in. Code 96 (no second battery) leads to accessories.
            BCResults bcActiveResults = (HCSettings.Results[0] != null && HCSettings.Results[0].deviceInstance == 1) ? HCSettings.Results[0] : HCSettings.Results[1];
            // Codes 0, 16, 96 and 64–71 redirect, and any other code does nothing. Both 0 and 96
            // lead to the accessories page.
            switch (bcActiveResults.testResultCode)
            {
                case 0:     //accessories since no errors
                    HCSettings.redirect(HCSettings.convert(products[0]), HCSettings.convert(products[1]), aslSublang, aslLangShort, "BuyAccessories");
                    break;
                case 16:    //purchase backup since AC is needed
                    HCSettings.redirect(HCSettings.convert(products[0]), HCSettings.convert(products[1]), aslSublang, aslLangShort, "BuyReplacementBattery");
                    break;
                case 96:    //no second battery, show accessories
                    HCSettings.redirect(HCSettings.convert(products[0]), HCSettings.convert(products[1]), aslSublang, aslLangShort, "BuyAccessories");
                    break;
                case 64:    //contact support or buy a replacement
                case 65:
                case 66:
                case 67:
                case 68:
                case 69:
                case 70:
                case 71:
                    // Warranty decides between contact and replacement purchase, the same as for
                    // the primary battery.
                    if (HCSettings.inWarranty(bcActiveResults))
                    {
                        HCSettings.redirect(HCSettings.convert(products[0]), HCSettings.convert(products[1]), aslSublang, aslLangShort, "contact");
                    }
                    else
                    {
                        HCSettings.redirect(HCSettings.convert(products[0]), HCSettings.convert(products[1]), aslSublang, aslLangShort, "BuyReplacementBattery");
                    }
                    
                    break;
            }
        }

        //these button clicks are the calibrate links for secondary battery
        private void lnk2Bat2_Click(object sender, RoutedEventArgs e)
        {
            
            // The app path is read before the try, so the fallback in the catch can still use it.
            string appPath = HCSettings.getAppPath();
            try
            {
                // The mapping is the same as for the primary battery, but it reads the secondary
                // battery's result.
                int calRes = (HCSettings.Results[0].deviceInstance == 1 ? HCSettings.Results[0] : HCSettings.Results[1]).calibration;
                switch (calRes)
                {
                    case 1: HCSettings.launchSolutionViewer("Calibrate0", "\"" + appPath + @"\Content"""); break;
                    case 2: HCSettings.launchSolutionViewer("Calibrate1", "\"" + appPath + @"\Content"""); break;
                    case 3: HCSettings.launchSolutionViewer("Calibrate2", "\"" + appPath + @"\Content"""); break;
                    case 4: HCSettings.launchSolutionViewer("Calibrate3", "\"" + appPath + @"\Content"""); break;
                    default: HCSettings.launchSolutionViewer("Calibrate0", "\"" + appPath + @"\Content"""); break;
                }
            }
            catch
            {
                // Any failure, including a null slot 0, falls back to Calibrate0, as in the
                // primary handler.
                HCSettings.launchSolutionViewer("Calibrate0", "\"" + appPath + @"\Content"""); 
            }
        }
        #endregion
    }
}
