using System;
using System.Configuration;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Management;
using System.Reflection;
using System.Resources;
using System.Xml.Serialization;

namespace PRITEVEL
{
    /// <summary>
    /// Settings and helpers of the battery check page: the loaded results, translations, the
    /// system's product information, links and the battery age and warranty rules. Like the page,
    /// most of them swallow failures.
    /// </summary>
    public class csSettings
    {
        //The results of the two batteries. A slot stays null until a results file fills it.
        public BCResults[] Results = new BCResults[2];

        //Start of the warranty of the battery last passed to inWarranty
        public DateTime WarrantyStartDate;

        //System information, filled by getSysInformation
        public string serialNumber = "";
        public string pNumber = "";
        public string pName = "";

        //The results file last loaded; the legacy file is written beside it
        string strResultsFile = "";

        static ResourceManager rmStrings = new ResourceManager("PRITEVEL.Resources.Strings", Assembly.GetExecutingAssembly());

        /// <summary>
        /// Loads the results file (an array of BCResults as XmlSerializer writes it) into Results.
        /// A missing or unreadable file leaves the slots empty.
        /// </summary>
        public void loadTestResultsXml(string file)
        {
            strResultsFile = file;
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(BCResults[]));
                using (StreamReader reader = new StreamReader(file))
                {
                    BCResults[] loaded = (BCResults[])serializer.Deserialize(reader);
                    Array.Copy(loaded, Results, Math.Min(loaded.Length, Results.Length));
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Writes the result code as decimal text to a .txt file beside the results file.
        /// </summary>
        public void writeLegacyFile(BCResults res)
        {
            try
            {
                File.WriteAllText(Path.ChangeExtension(strResultsFile, ".txt"), res.testResultCode.ToString());
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns the text of the key in the user interface language, English where there is no
        /// translation, "" for an unknown key.
        /// </summary>
        public string getResourceTranslation(string key)
        {
            try
            {
                return rmStrings.GetString(key, new CultureInfo(getAslLanguage())) ?? "";
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Returns the user interface language in the form "en-US".
        /// </summary>
        public string getAslLanguage()
        {
            return CultureInfo.CurrentUICulture.Name;
        }

        public bool isBidirectionalLanguage()
        {
            try
            {
                return new CultureInfo(getAslLanguage()).TextInfo.IsRightToLeft;
            }
            catch
            {
                return false;
            }
        }

        public bool isUS()
        {
            try
            {
                return new RegionInfo(getAslLanguage()).TwoLetterISORegionName == "US";
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Fills serialNumber, pNumber and pName from WMI. A value that can't be read stays "".
        /// </summary>
        public void getSysInformation()
        {
            serialNumber = "";
            pNumber = "";
            pName = "";
            try
            {
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(new ObjectQuery("SELECT * FROM Win32_ComputerSystemProduct"));
                foreach (ManagementObject mo in searcher.Get())
                {
                    serialNumber = Convert.ToString(mo["IdentifyingNumber"]);
                    pNumber = Convert.ToString(mo["SKUNumber"]);
                    pName = Convert.ToString(mo["Name"]);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns { product number, product name }.
        /// </summary>
        public string[] getProductInfo()
        {
            return new string[] { pNumber, pName };
        }

        /// <summary>
        /// Escapes the text for a URL query.
        /// </summary>
        public string convert(string text)
        {
            return Uri.EscapeDataString(text);
        }

        /// <summary>
        /// Opens the browser at the RedirectUrl of App.config with the five values as the query.
        /// The values are expected to be escaped already.
        /// </summary>
        public void redirect(string productNumber, string productName, string country, string language, string action)
        {
            try
            {
                string url = ConfigurationManager.AppSettings["RedirectUrl"] + "?productNumber=" + productNumber + "&productName=" + productName
                    + "&country=" + country + "&language=" + language + "&action=" + action;
                Process.Start(url);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns the program's folder, without a trailing separator.
        /// </summary>
        public string getAppPath()
        {
            return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        }

        /// <summary>
        /// Returns the program's Scripts folder, with a trailing separator.
        /// </summary>
        public string getScriptsDir()
        {
            return getAppPath() + @"\Scripts\";
        }

        /// <summary>
        /// Starts the framework's solution viewer with the guide's name and the content argument.
        /// </summary>
        public void launchSolutionViewer(string guide, string contentArg)
        {
            try
            {
                Process.Start(getAppPath() + @"\HPSFSolutionViewer.exe", guide + " " + contentArg);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns the battery's age in whole days, -1 when the manufacture date is missing or
        /// unreadable.
        /// </summary>
        public int getBatteryAge(BCResults res)
        {
            try
            {
                return (int)(DateTime.Today - getManufactureDate(res)).TotalDays;
            }
            catch
            {
                return -1;
            }
        }

        /// <summary>
        /// Sets WarrantyStartDate to the manufacture date and returns whether today lies within the
        /// warranty: six months for type 0, one year for type 1, three years (long life) for any
        /// other type but -99999. False for -99999 or no date.
        /// </summary>
        public bool inWarranty(BCResults res)
        {
            try
            {
                if (res.warrantyType == -99999)
                    return false;

                WarrantyStartDate = getManufactureDate(res);

                DateTime warrantyEnd;
                if (res.warrantyType == 0)
                    warrantyEnd = WarrantyStartDate.AddMonths(6);
                else if (res.warrantyType == 1)
                    warrantyEnd = WarrantyStartDate.AddYears(1);
                else
                    warrantyEnd = WarrantyStartDate.AddYears(3);

                return DateTime.Today >= WarrantyStartDate && DateTime.Today < warrantyEnd;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// A battery still in warranty can be kept as a service spare.
        /// </summary>
        public bool canBeSpare(BCResults res)
        {
            return inWarranty(res);
        }

        private DateTime getManufactureDate(BCResults res)
        {
            return DateTime.ParseExact(res.manufactureDate, "yyyy-MM-dd", CultureInfo.InvariantCulture);
        }
    }
}
