/*
 * Loads an embedded, tab-separated list of MAC address prefixes and vendor names into a dictionary
 * once, at construction, and then answers vendor lookups against it. Keys are prefix text with any
 * mask suffix cut off, so each prefix size has a fixed character count that the lookup slices from
 * the front of an address. Lookups try the longest prefix first, so a narrower assignment wins
 * over the broader block that contains it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace WiFiControllerMacLookup
{
    public class MacAddressLookup
    {
        /// <summary>
        /// Maps prefix text to a vendor name; it is filled only by the constructor.
        /// </summary>
        private Dictionary<string, string> macAddressRecords;

        public MacAddressLookup()
        {
            macAddressRecords = readRawMacList();
            // Null here comes only from the assembly check in readRawMacList. A missing resource
            // stream or a duplicate prefix throws inside readRawMacList instead.
            if (macAddressRecords == null)
                throw new Exception("Unable to load Mac Address records");
        }

        /// <summary>
        /// Reads the wireshark list of mac address prefixes and vendor names into a dictionary.
        /// </summary>
        /// <returns>The dictionary containing the mac prefixes and vendor names.</returns>
        private Dictionary<string, string> readRawMacList()
        {
            string fieldName = "WiFiControllerMacLookup.WiresharkMacList.txt";

            Assembly assembly = typeof(MacAddressLookup).GetTypeInfo().Assembly;
            if (assembly == null)
                return null;

            var manifestRes = assembly.GetManifestResourceStream(fieldName);

            string macPrefix = "";
            string fullVendorName = "";
            string shortVendorName = "";
            Dictionary<string, string> rawMacList = new Dictionary<string, string>();
            using (StreamReader sr = new StreamReader(manifestRes))
            {
                string line;
                while((line = sr.ReadLine()) != null)
                {
                    // Lines starting with "#" are comment lines in the list and are skipped.
                    if (!line.StartsWith("#"))
                    {
                        string[] fields = line.Split('\t');
                        // Lines with fewer than two tab-separated fields, such as blank lines,
                        // have no vendor and are ignored.
                        if (fields.Length >= 2)
                        {
                            macPrefix = fields[0];
                            // An entry like "AA:BB:CC:DD:E0:00/36" is cut to its first 13
                            // characters, "AA:BB:CC:DD:E". Entries with other masks keep their
                            // full text.
                            if (macPrefix.Length != 8)
                            {
                                if (macPrefix.Contains("/36"))
                                    macPrefix = macPrefix.Substring(0, 13);
                                else if (macPrefix.Contains("/28"))
                                    macPrefix = macPrefix.Substring(0, 10);
                            }
                            // When a third field exists, its name is stored instead of the second
                            // field's.
                            if (fields.Length < 3)
                            {
                                fullVendorName = fields[1];
                                rawMacList.Add(macPrefix, fullVendorName);
                            }
                            else
                            {
                                shortVendorName = fields[2];
                                rawMacList.Add(macPrefix, shortVendorName);
                            }
                        }
                    }
                }
            }

            return rawMacList;
        }

        private void readAssemblyResources()
        {
            var assy = typeof(MacAddressLookup).GetTypeInfo().Assembly;

            var resources = assy.GetManifestResourceNames();
            foreach (var resource in resources)
            {
            }
        }

        /// <summary>
        /// Using mac address values in a dictionary, attempt to lookup the vendor (Manufacturer) using
        /// 36 bit assignment, 28 bit assignment, then 24 bit assignment.
        /// </summary>
        public string LookupMacAddress(string macAddress)
        {
            try
            {
                //
                // Lookup 36 bit values
                //
                string addrKey = "";
                // Each slice keeps whole hex digits with their colons: 13 characters hold 9 digits
                // (36 bits), 10 hold 7 (28 bits) and 8 hold 6 (24 bits). A null input, or one
                // shorter than 13 characters, throws here and returns "".
                addrKey = macAddress.ToUpper().Substring(0, 13);
                string val;
                if (macAddressRecords.TryGetValue(addrKey, out val))
                    return val;

                //
                // Lookup 28 bit values
                //
                addrKey = macAddress.ToUpper().Substring(0, 10);
                if (macAddressRecords.TryGetValue(addrKey, out val))
                    return val;

                //
                // Lookup 24 bit values
                //
                addrKey = macAddress.ToUpper().Substring(0, 8);
                if (macAddressRecords.TryGetValue(addrKey, out val))
                    return val;
            }
            catch (Exception)
            {
            }
            // An empty string means no prefix matched or the input could not be sliced.
            return "";
        }

    }
}
