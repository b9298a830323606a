/*
 * Tests csSettings against files in a temporary folder. xUnit builds a new instance for each test,
 * so each test gets its own folder and settings object, and Dispose removes the folder afterwards.
 * The cases cover a two-battery results file and its legacy .txt, empty slots after a bad file,
 * warranty windows and battery age counted from today, and the string table.
 */
using System;
using System.IO;
using PRITEVEL;
using Xunit;

namespace Tests
{
    public class csSettingsTests : IDisposable
    {
        /// <summary>
        /// A GUID in the name keeps parallel or repeated runs from sharing a folder.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "pritevel-" + Guid.NewGuid().ToString("N"));
        readonly csSettings HCSettings = new csSettings();

        public csSettingsTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        static BCResults battery(int warrantyType, DateTime manufactured)
        {
            // yyyy-MM-dd is the only format csSettings parses a manufacture date in.
            return new BCResults { warrantyType = warrantyType, manufactureDate = manufactured.ToString("yyyy-MM-dd") };
        }

        [Fact]
        public void loadTestResultsXmlFillsBothSlotsAndWritesLegacyFileBesideIt()
        {
            string file = Path.Combine(dir, "Battery.xml");
            File.WriteAllText(file,
                "<ArrayOfBCResults>" +
                "<BCResults><deviceInstance>0</deviceInstance><devicesSupported>2</devicesSupported><testResultCode>64</testResultCode>" +
                "<chargeCapacity>42.5</chargeCapacity><manufactureDate>2025-03-01</manufactureDate></BCResults>" +
                "<BCResults><deviceInstance>1</deviceInstance><devicesSupported>2</devicesSupported><testResultCode>96</testResultCode></BCResults>" +
                "</ArrayOfBCResults>");

            HCSettings.loadTestResultsXml(file);

            Assert.Equal(64, HCSettings.Results[0].testResultCode);
            Assert.Equal(42.5, HCSettings.Results[0].chargeCapacity);
            Assert.Equal("2025-03-01", HCSettings.Results[0].manufactureDate);
            Assert.Equal(1, HCSettings.Results[1].deviceInstance);
            Assert.Equal(96, HCSettings.Results[1].testResultCode);

            HCSettings.writeLegacyFile(HCSettings.Results[0]);
            // The legacy file takes the last loaded path with its extension changed, from
            // Battery.xml to Battery.txt, and holds slot 0's code as text.
            Assert.Equal("64", File.ReadAllText(Path.Combine(dir, "Battery.txt")));
        }

        [Fact]
        public void loadTestResultsXmlLeavesEmptySlotsForMissingOrUnreadableFile()
        {
            File.WriteAllText(Path.Combine(dir, "Broken.xml"), "<ArrayOfBCResults><BCResults>");
            HCSettings.loadTestResultsXml(Path.Combine(dir, "Missing.xml"));
            // Neither call reaches Array.Copy. The missing file fails on opening, the truncated
            // XML fails in Deserialize, and both failures are caught, so Results stays two nulls.
            HCSettings.loadTestResultsXml(Path.Combine(dir, "Broken.xml"));

            Assert.Equal(new BCResults[2], HCSettings.Results);
        }

        [Theory]
        [InlineData(0, 5, true)]
        [InlineData(0, 7, false)]
        [InlineData(1, 11, true)]
        [InlineData(1, 13, false)]
        [InlineData(2, 35, true)]
        [InlineData(2, 37, false)]
        [InlineData(-99999, 1, false)]
        public void inWarrantyFollowsWarrantyType(int warrantyType, int monthsOld, bool expected)
        {
            DateTime manufactured = DateTime.Today.AddMonths(-monthsOld);

            Assert.Equal(expected, HCSettings.inWarranty(battery(warrantyType, manufactured)));
            // For -99999, inWarranty returns before it sets WarrantyStartDate.
            if (warrantyType != -99999)
                Assert.Equal(manufactured, HCSettings.WarrantyStartDate);
        }

        [Fact]
        public void inWarrantyIsFalseWithoutDate()
        {
            // An empty manufacture date fails to parse, and the caught exception gives false.
            Assert.False(HCSettings.inWarranty(new BCResults { warrantyType = 1 }));
        }

        [Fact]
        public void getBatteryAgeCountsDaysAndIsMinusOneWithoutDate()
        {
            // Both dates fall at midnight, so TotalDays comes out at exactly 100.
            Assert.Equal(100, HCSettings.getBatteryAge(battery(1, DateTime.Today.AddDays(-100))));
            Assert.Equal(-1, HCSettings.getBatteryAge(new BCResults()));
            // A slash-separated date isn't yyyy-MM-dd, so parsing fails and the age is -1.
            Assert.Equal(-1, HCSettings.getBatteryAge(new BCResults { manufactureDate = "01/03/2025" }));
        }

        [Fact]
        public void getResourceTranslationReadsEmbeddedTable()
        {
            Assert.Equal("Replace", HCSettings.getResourceTranslation("strHealthValueReplace"));
        }
    }
}
