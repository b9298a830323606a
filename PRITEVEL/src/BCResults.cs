using System;

namespace PRITEVEL
{
    /// <summary>
    /// The test result of one battery, as the results file holds it. -99999 means "not
    /// available" for every numeric reading.
    /// </summary>
    public class BCResults
    {
        public int deviceInstance;
        public int devicesSupported;
        public int testResultCode;
        public int warrantyType;
        public int cycleCount;
        public int current;
        public int batteryStatus;
        public int calibration;
        public double chargeCapacity;
        public string manufacturerName;
        public string serialNumber;
        public string temperature;
        public string designCapacity;
        public string fullChargeCapacity;
        public string remainingCapacity;
        public string voltage;
        public string designVoltage;
        public string cellVoltage1;
        public string cellVoltage2;
        public string cellVoltage3;
        public string cellVoltage4;
        public string acPowerOn;
        public string batteryCTNumber;

        //Manufacture date as yyyy-MM-dd, empty when unknown
        public string manufactureDate = "";
    }
}
