/*
 * Gathers hardware and system details through WMI queries and returns each group as an ArrayList
 * of display lines, mostly "Label: value". Each public static method runs one or more WQL queries,
 * loops over the returned objects and wraps each property read in its own try. A read that throws
 * then adds an "Unknown" line or nothing, instead of stopping the loop. A ManagementException from
 * a query ends that part of the method with whatever was collected. The methods share no state and
 * can be called in any order. Only the printer and modem lists put in "Not Detected" when empty;
 * the others may return an empty list.
 */
using System;
using System.Management;
using System.Collections;
using Microsoft.Win32;
using System.Net;
using System.IO;

namespace Concord
{
    internal class SysInfo
    {
        /// <summary>
        /// Adds six lines for each Win32_OperatingSystem instance in a fixed order.
        /// </summary>
        public static ArrayList getOpSys()
        {
            ArrayList aList = new ArrayList();

            try
            {
                ManagementObjectSearcher moS = new ManagementObjectSearcher("SELECT * FROM Win32_OperatingSystem");
                ManagementObjectCollection moC = moS.Get();

                foreach (ManagementObject mo in moC)
                {

                    // Indexing a property the class lacks throws, which gives "Unknown". A
                    // property that exists but holds null gives the label with nothing after it,
                    // because string concatenation treats null as empty.
                    try { aList.Add("Operating System: " + mo["Caption"]); }
                    catch (Exception) { aList.Add("Operating System: Unknown"); }

                    try { aList.Add("Version: " + mo["Version"]); }
                    catch (Exception) { aList.Add("Version: Unknown"); }

                    try { aList.Add("Manufacturer: " + mo["Manufacturer"]); }
                    catch (Exception) { aList.Add("Manufacturer: Unknown"); }

                    try { aList.Add("Computer Name: " + mo["csname"]); }
                    catch (Exception) { aList.Add("Computer Name: Unknown"); }

                    try { aList.Add("Windows Directory: " + mo["WindowsDirectory"]); }
                    catch (Exception) { aList.Add("Windows Directory: Unknown"); }

                    try { aList.Add("Serial Number: " + mo["SerialNumber"]); }
                    catch (Exception) { aList.Add("Serial Number: Unknown"); }
                }
            }
            catch (ManagementException) { }
            // Empty when the query itself failed.
            return aList;
        }

        /// <summary>
        /// Adds six lines for each Win32_ComputerSystem instance, memory shown in GB.
        /// </summary>
        public static ArrayList getPCSys()
        {
            ArrayList aList = new ArrayList();
            // Declared outside the loop, so a failed read reports the previous instance's value,
            // or 0 on the first.
            decimal tMemory = 0;
            decimal ram = 0;

            try
            {
                ManagementObjectSearcher moS = new ManagementObjectSearcher("SELECT * FROM Win32_ComputerSystem");
                ManagementObjectCollection moC = moS.Get();

                foreach (ManagementObject mo in moC)
                {
                    try { aList.Add("Computer Manufacturer Name: " + mo["Manufacturer"]); }
                    catch (Exception) { aList.Add("Computer Manufacturer Name: Unknown"); }

                    try { aList.Add("Computer Model: " + mo["model"]); }
                    catch (Exception) { aList.Add("Computer Model: Unknown"); }

                    try { aList.Add("System Type: " + mo["SystemType"]); }
                    catch (Exception) { aList.Add("System Type: Unknown"); }

                    // TotalPhysicalMemory is in bytes. WMI property names ignore case, so the
                    // lower-case name still matches. For example 17,179,869,184 bytes divided
                    // three times by 1024 gives 16, shown by "N2" as "16.00GB".
                    try { tMemory = Convert.ToDecimal(mo["totalphysicalmemory"]); }
                    catch (Exception) { }

                    try { ram = (tMemory / 1024) / 1024 / 1024; }
                    catch (Exception) { }
                    try { aList.Add("Total Physical Memory: " + ram.ToString("N2") + "GB"); }
                    catch (Exception) { aList.Add("Total Physical Memory: Unknown"); }

                    try { aList.Add("Domain: " + mo["Domain"]); }
                    catch (Exception) { aList.Add("Domain: Unknown"); }

                    try { aList.Add("User Name: " + mo["UserName"]); }
                    catch (Exception) { aList.Add("User Name: Unknown"); }
                }
            }
            catch (ManagementException) { }
            return aList;
        }

        /// <summary>
        /// Lists CD-ROM drive names first, then a model, serial and size for each USB disk drive.
        /// Each query has its own try, so a failing CD-ROM query still lets the USB query run.
        /// </summary>
        public static ArrayList getRemDisks()
        {
            ArrayList aList = new ArrayList();

            try
            {
                ManagementObjectSearcher moSCD = new ManagementObjectSearcher("Select Name from Win32_CDROMDrive");
                ManagementObjectCollection moCCD = moSCD.Get();
                foreach (ManagementObject mo in moCCD)
                {
                    try { aList.Add("Name: " + mo["Name"]); }
                    catch (Exception) { aList.Add("Name: Unknown"); }
                }

            }
            catch (ManagementException) { }
            // Shared across loop passes; serial is reset on every pass, while size keeps its last
            // value only until the next Convert call.
            string serial = string.Empty;
            ulong size = 0;
            double sizeGb = 0.0;
            string sizeConverted = string.Empty;
            ManagementObjectSearcher moSU;
            ManagementObjectCollection moCU;

            try
            {
                moSU = new ManagementObjectSearcher("SELECT * FROM Win32_DiskDrive WHERE InterfaceType = 'USB'");
                moCU = moSU.Get();

                foreach (ManagementObject mo in moCU)
                {
                    // Here ToString on a null Model throws, so a missing model shows as "Name:
                    // Unknown".
                    try { aList.Add("Name: " + mo["Model"].ToString()); }
                    catch (Exception) { aList.Add("Name: Unknown"); }
                    // A null PNPDeviceID throws on ToString and leaves serial empty.
                    try { serial = SerialParser(mo["PNPDeviceID"].ToString()); }
                    catch (Exception) { serial = String.Empty; }
                    // An empty serial adds no line at all. SerialParser's own "Unknown" result is
                    // listed.
                    if (serial != String.Empty) { aList.Add("PNPDeviceID: " + serial); }

                    try
                    {
                        // Convert.ToUInt64 turns a null Size into 0, which prints as "Size:
                        // 0.00GB".
                        size = Convert.ToUInt64(mo["Size"]);
                        // Bytes to GB by 1024³, for example 32,212,254,720 / 1,073,741,824 = 30,
                        // shown as "30.00".
                        sizeGb = size / (Math.Pow(1024, 3));
                        sizeConverted = sizeGb.ToString("N2");
                        aList.Add("Size: " + sizeConverted + "GB");
                        
                    }
                    catch (Exception) { aList.Add("Size: Unknown"); }

                
                }

            }
            catch (ManagementException) { }
            return aList;

        }

        /// <summary>
        /// Takes the text after the last backslash and keeps what comes before its first '&amp;'.
        /// For the sample above, the last segment "5QG07EAE&amp;0" gives "5QG07EAE". Input with
        /// neither character comes back whole. A null deviceId throws inside the try and returns
        /// "Unknown".
        /// </summary>
        private static string SerialParser(string deviceId)
        {
            //SCSI\\Disk&Ven_Maxtor&Prod_STM31000340AS\\5QG07EAE&0
            string[] segments = null;
            int last = 0;
            string[] parts = null;
            string serial = String.Empty;
            try
            {
                segments = deviceId.Split(new Char[] { '\\' });
                last = segments.Length - 1;
                parts = segments[last].Split(new char[] { '&' });
                serial = parts[0];
            }
            catch (Exception) { serial = "Unknown"; }
            return serial;
        }

        /// <summary>
        /// Reports name, size, used and free space for each local fixed disk (DriveType 3), in
        /// whole GB with percentages.
        /// </summary>
        public static ArrayList getFixedDisks()
        {
           
            string sTotal = String.Empty;
            string sUsed = String.Empty;
            string sFree = String.Empty;
            ArrayList localDisks = new ArrayList();
            
            // bytesPerGB is 1,073,741,824 and the division is integer, so sizes are whole GB
            // rounded down: 1,610,612,736 free bytes give 1. The percentages below are computed
            // from these whole numbers.
            long bytesPerGB = 1024 * 1024 * 1024;
            // Kept across loop passes, so a read that fails for one disk shows the previous disk's
            // figure.
            double free = 0.0;
            double used = 0.0;
            double total = 0.0;
            double percFree = 0.0;
            double percUsed = 0.0;

            try
            {

                ManagementObjectSearcher moS = new ManagementObjectSearcher("SELECT FreeSpace,Size,Name FROM Win32_LogicalDisk WHERE DriveType=3");
                ManagementObjectCollection moC = moS.Get();

                foreach (ManagementObject mo in moC)
                {
                    try { free = Convert.ToInt64(mo["FreeSpace"]) / bytesPerGB; }
                    catch (Exception) { }
                    // Used is computed from raw bytes before the whole-GB division, so it can
                    // differ from total minus free. With 100.6 GB total and 40.7 GB free, used is
                    // 59 while total − free is 60.
                    try { used = (Convert.ToInt64(mo["Size"])-Convert.ToInt64(mo["FreeSpace"])) / bytesPerGB; }
                    catch (Exception) { }
                    try { total = Convert.ToInt64(mo["Size"]) / bytesPerGB; }
                    catch (Exception) { }
                    // Double division throws nothing on zero. A disk under 1 GB has total 0, and
                    // 0/0 gives NaN, which is what gets printed.
                    try { percUsed = used / total; }
                    catch (Exception) { }
                    try { percFree = free / total; }
                    catch (Exception) { }

                    try { localDisks.Add("Name: " + mo["Name"]); }
                    catch (Exception) { localDisks.Add("Name: Unknown"); }
                    try
                    {
                        sTotal = total.ToString("N0");
                        localDisks.Add("Size: " + sTotal + "GB");
                    }
                    catch (Exception) { localDisks.Add("Size: Unknown"); }
                    try
                    {
                        sUsed = used.ToString("N0");
                        // "P" prints the ratio as a percent with two decimals, so 0.59 becomes
                        // about "59.00%"; the spacing and separator depend on culture.
                        localDisks.Add("Used Space: " + sUsed + "GB (" + percUsed.ToString("P") + ")");
                    }
                    catch (Exception) { localDisks.Add("Used Space: Unknown"); }
                    try
                    {
                        sFree = free.ToString("N0");
                        localDisks.Add("Free Space: " + sFree + "GB (" + percFree.ToString("P") + ")");
                    }
                    catch (Exception) { localDisks.Add("Free Space: Unknown"); }
                }
            }
            catch (ManagementException) { }
            return localDisks;
        }

        /// <summary>
        /// One group of lines per video controller. Name, Video RAM, PNP Device ID, driver and
        /// status lines are skipped when an identical line is already in the list, so two identical
        /// adapters share them. Processor and Resolution lines are added each time they are
        /// non-empty.
        /// </summary>
        public static ArrayList getPCVideo()
        {
            ArrayList aList = new ArrayList();

            try
            {

                ManagementObjectSearcher moS = new ManagementObjectSearcher("SELECT * FROM Win32_VideoController");
                ManagementObjectCollection moC = moS.Get();

                foreach (ManagementObject mo in moC)
                {
                    try { if (!aList.Contains("Name: " + mo["Name"])) { aList.Add("Name: " + mo["Name"]); } }
                    catch (Exception) { aList.Add("Name: Unknown"); }
                    try
                    {
                        // A null VideoProcessor throws on ToString, and the empty catch adds no
                        // line, the same as an empty string.
                        if (!mo["VideoProcessor"].ToString().Equals(""))
                        {
                            aList.Add("Processor: " + mo["VideoProcessor"]);
                        }
                    }
                    catch (Exception)
                    {

                    }
                    try
                    {
                        if (!mo["VideoModeDescription"].ToString().Equals(""))
                        {
                            aList.Add("Resolution: " + mo["VideoModeDescription"]);
                        }
                    }
                    catch (Exception)
                    {

                    }

                    // The whole Video RAM line is skipped when AdapterRAM is null.
                    if (mo["AdapterRAM"] != null)
                    {
                        double videoRam = 0;
                        // Bytes to MB, for example 1,073,741,824 gives 1024. Default double
                        // formatting prints any fraction with its decimals.
                        try { videoRam = double.Parse(mo["AdapterRAM"].ToString()) / 1024 / 1024; }
                        catch (Exception) { }
                        try
                        {
                            if (!aList.Contains("Video RAM: " + videoRam + " MB"))
                            {
                                aList.Add("Video RAM: " + videoRam + " MB");
                            }
                        }
                        catch (Exception) { aList.Add("Video Ram: Unknown"); }
                    }
                    try { if (!aList.Contains("PNP Device ID: " + mo["PNPDeviceID"])) { aList.Add("PNP Device ID: " + mo["PNPDeviceID"]); } }
                    catch (Exception) { aList.Add("PNP Device ID: Unknown"); }
                    // Contains tests the raw value but Add calls ToString, so a null DriverVersion
                    // passes the test, throws and lists "Video Driver: Unknown".
                    try { if (!aList.Contains("Video Driver: " + mo["DriverVersion"])) { aList.Add("Video Driver: " + mo["DriverVersion"].ToString()); } }
                    catch (Exception) { aList.Add("Video Driver: Unknown"); }
                    try { if (!aList.Contains("Status: " + mo["Status"])) { aList.Add("Status: " + mo["Status"]); } }
                    catch (Exception) { aList.Add("Status: Unknown"); }
                }

            }
            catch (ManagementException) { }
            return aList;

        }
        /// <summary>
        /// One line per Win32_SoundDevice name. A failing read adds nothing, so the list may be
        /// empty.
        /// </summary>
        public static ArrayList getPCSound()
        {
            ArrayList aList = new ArrayList();

            try
            {
                ManagementObjectSearcher moS = new ManagementObjectSearcher("SELECT * FROM Win32_OperatingSystem");
                ManagementObjectCollection moC = moS.Get();

                // A SelectQuery built from only a class name selects every property of that class.
                SelectQuery sQuery = new SelectQuery("Win32_SoundDevice");

                ManagementObjectSearcher mQuery = new ManagementObjectSearcher(sQuery);

                foreach (ManagementObject mObject in mQuery.Get())
                {
                    try { aList.Add("Sound device: " + mObject["Name"]); }
                    catch (Exception) { }

                }
            }
            catch (ManagementException) { }
            return aList;
        }
        /// <summary>
        /// Lists printer names without a label. A null name throws on ToString and that printer is
        /// skipped.
        /// </summary>
        public static ArrayList getPCPrinters()
        {
            ArrayList aList = new ArrayList();

            try
            {
    
                ManagementObjectSearcher moS = new ManagementObjectSearcher("SELECT * FROM Win32_Printer");
                ManagementObjectCollection moC = moS.Get();

                foreach (ManagementObject mo in moC)
                {
                    try { aList.Add(mo.Properties["Name"].Value.ToString()); }
                    catch (Exception) { }
                }

            }
            catch (ManagementException) { }

            // So the caller always gets at least one line to show.
            if (aList.Count == 0) { aList.Add("Not Detected"); }

            return aList;
        }

        /// <summary>
        /// One line per Win32_TimeZone instance, using its caption.
        /// </summary>
        public static ArrayList getTimeZone()
        {
            ArrayList aList = new ArrayList();

            try
            {
                ManagementObjectSearcher moS = new ManagementObjectSearcher("SELECT * FROM Win32_timezone");
                ManagementObjectCollection moC = moS.Get();

                foreach (ManagementObject mo in moC)
                {
                    try { aList.Add("Time Zone: " + mo["Caption"]); }
                    catch (Exception) { aList.Add("Time Zone: Unknown"); }
                }

            }
            catch (ManagementException) { }
            return aList;
        }
        /// <summary>
        /// Manufacturer, processor caption and speed per Win32_Processor instance. Repeated lines
        /// are skipped, so several identical processors give a single set.
        /// </summary>
        public static ArrayList getProcessorInfo()
        {
            ArrayList aList = new ArrayList();
            string cpuSpeed = String.Empty;
            double dCPU = 0.0;

            try
            {
                ManagementObjectSearcher moS = new ManagementObjectSearcher("SELECT * FROM Win32_processor");
                ManagementObjectCollection moC = moS.Get();

                foreach (ManagementObject mo in moC)
                {
                    try { if (!aList.Contains("Manufacturer: " + mo["Manufacturer"])) { aList.Add("Manufacturer: " + mo["Manufacturer"]); } }
                    catch (Exception) { aList.Add("Manufacturer: Unknown"); }

                    try { if (!aList.Contains("Computer Processor: " + mo["Caption"])) { aList.Add("Computer Processor: " + mo["Caption"]); } }
                    catch (Exception) { aList.Add("Computer Processor: Unknown"); }
                   
                    // MaxClockSpeed is in MHz, so 3400 becomes 3.4, and "N" formats it as "3.40",
                    // giving "CPU Speed: 3.40GHz". A failed read keeps the previous processor's
                    // speed.
                    try { dCPU = Convert.ToDouble(mo["MaxClockSpeed"]) / 1000.0; }
                    catch (Exception) { }
                    cpuSpeed = dCPU.ToString("N");
                    try { if (!aList.Contains("CPU Speed: " + cpuSpeed + "GHz")) { aList.Add("CPU Speed: " + cpuSpeed + "GHz"); } }
                    catch (Exception) { aList.Add("CPU Speed: Unknown"); }
                }
            }
            catch (ManagementException) { }
            return aList;
        }
        /// <summary>
        /// Caption and version lines for each Win32_BIOS instance.
        /// </summary>
        public static ArrayList getBIOSInfo()
        {
            ArrayList aList = new ArrayList();
            try
            {
                ManagementObjectSearcher moS = new ManagementObjectSearcher("SELECT * FROM Win32_bios");
                ManagementObjectCollection moC = moS.Get();

                foreach (ManagementObject mo in moC)
                {
                    try { aList.Add("BIOS: " + mo["Caption"]); }
                    catch (Exception) { aList.Add("BIOS: Unknown"); }
                    try { aList.Add("BIOS Version: " + mo["version"]); }
                    catch (Exception) { aList.Add("BIOS Version: Unknown"); }
                }

            }
            catch (ManagementException) { }
            return aList;
        }
        /// <summary>
        /// Six lines per POTS modem. The first four call ToString, so null there shows "Unknown",
        /// while the last two show only the label.
        /// </summary>
        public static ArrayList getModemInfo()
        {
            ArrayList aList = new ArrayList();
            try
            {

                ManagementObjectSearcher moS =
                new ManagementObjectSearcher("SELECT * FROM Win32_POTSModem");
                ManagementObjectCollection moC = moS.Get();

                foreach (ManagementObject mo in moC)
                {
                    try { aList.Add("Name: " + mo["Caption"].ToString()); }
                    catch (Exception) { aList.Add("Name: Unknown"); }
                    try { aList.Add("Device Type: " + mo["DeviceType"].ToString()); }
                    catch (Exception) { aList.Add("Device Type: Unknown"); }
                    try { aList.Add("Device ID: " + mo["DeviceID"].ToString()); }
                    catch (Exception) { aList.Add("Device ID: Unknown"); }
                    try { aList.Add("Provider: " + mo["ProviderName"].ToString()); }
                    catch (Exception) { aList.Add("Provider: Unknown"); }
                    try { aList.Add("Baud Rate: " + mo["MaxBaudRateToSerialPort"]); }
                    catch (Exception) { aList.Add("Baud Rate: Unknown"); }
                    try { aList.Add("Attached to: " + mo["AttachedTo"]); }
                    catch (Exception) { aList.Add("Attached to: Unknown"); }
                }

            }
            catch (ManagementException) { }

            // Makes an empty result show "Not Detected" instead of nothing.
            if (aList.Count == 0) { aList.Add("Not Detected"); }

            return aList;
        }
        /// <summary>
        /// Covers only adapters with IP enabled, listing card, MAC and then one line per entry in
        /// the IPAddress array.
        /// </summary>
        public static ArrayList getNetworkInfo()
        {
            ArrayList aList = new ArrayList();

            // Declared outside the loop, so if a cast throws, the previous adapter's address array
            // is listed again.
            string[] addresses = null;
            try
            {
                ManagementObjectSearcher moS =
            new ManagementObjectSearcher("SELECT * FROM Win32_NetworkAdapterConfiguration WHERE IPEnabled = 'TRUE'");

                ManagementObjectCollection moCollection = moS.Get();
                string[] subnets = null;
                string[] gateways = null;

                foreach (ManagementObject mo in moCollection)
                {
                    try
                    {
                        // Casting a null property to string[] gives null without throwing; the
                        // loop below handles that case.
                        addresses = (string[])mo["IPAddress"];
                    }
                    catch (Exception) { }
                    try
                    {
                        subnets = (string[])mo["IPSubnet"];
                    }
                    catch (Exception) { }
                    try
                    {
                        gateways = (string[])mo["DefaultIPGateway"];
                    }
                    catch (Exception) { }
                    try { aList.Add("Network Card: " + mo["Description"]); }
                    catch (Exception) { aList.Add("Network Card: Unknown"); }
                    try { aList.Add("MAC Address: " + mo["MACAddress"]); }
                    catch (Exception) { aList.Add("MAC Address: Unknown"); }

                    // An adapter with no address gives a null IPAddress, which lists no line.
                    foreach (String ipaddress in addresses ?? new string[0])
                    {
                        try { aList.Add("IP Address: " + ipaddress); }
                        catch (Exception) { aList.Add("IP Address: Unknown"); }

                    }



                }
            }
            catch (ManagementException) { }



            return aList;
        }
    }
}
