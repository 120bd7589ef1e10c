/*
 * Turns dictionaries that map dotted keys to string values, read from a router table, into lists
 * of DeviceDetails. Most methods select entries whose key contains a column prefix and treat the
 * rest of the key as the row index (an IP address or a storage segment). They then read sibling
 * columns of the same row by joining a different prefix to the same suffix.
 * ParseGetKnownDevicesNew instead relies on the order of enumeration, carrying one record from the
 * name entry through to the connected entry. Every MAC value has "$" removed. Calling
 * ParseDeviceIpNameDetails and then ParseDeviceMacDetails gives what ParseDeviceDetails gives in
 * one call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HtmlAgilityPack;
using Newtonsoft.Json;
using WiFiController.Models;
using WiFiController.Models.Helpers;
using WiFiController.Models.Interfaces;
using WiFiController.Models.RouterModels;
using WiFiController.Router;

namespace WiFiController.Router.RouterV
{
    public class ControllerVirginMediaParsingResponses
    {
        /// <summary>
        /// Source of the DeviceIpNameOid and DeviceMacOid prefixes used by the name and MAC parsers
        /// below.
        /// </summary>
        private ControllerVirginMediaCommon _vmCommon = new ControllerVirginMediaCommon();

        public ControllerVirginMediaParsingResponses()
        {
            _vmCommon = new ControllerVirginMediaCommon();
        }

        public List<DeviceDetails> ParseGetKnownDevicesNew(Dictionary<string, string> dictObj)
        {
            List<DeviceDetails> rtrDevices = new List<DeviceDetails>();
            string DeviceNameOid = "1.3.6.1.4.1.4115.1.20.1.1.2.4.2.1.3.200.1.4.";
            string DeviceMacOid = "1.3.6.1.4.1.4115.1.20.1.1.2.4.2.1.4.200.1.4.";
            string DeviceIsTypeOid = "1.3.6.1.4.1.4115.1.20.1.1.2.4.2.1.6.200.1.4.";
            string DeviceIsStaticOid = "1.3.6.1.4.1.4115.1.20.1.1.2.4.2.1.7.200.1.4.";
            string DeviceIpAddressOid = "1.3.6.1.4.1.4115.1.20.1.1.2.4.2.1.9.200.1.4.";
            string DeviceIsConnectedOid = "1.3.6.1.4.1.4115.1.20.1.1.2.4.2.1.14.200.1.4.";
            string DeviceDetailsOid = "1.3.6.1.4.1.4115.1.20.1.1.2.4.2.1.15.200.1.4.";

            DeviceDetails deviceDetails = new DeviceDetails();

            foreach (KeyValuePair<string, string> item in dictObj)
            {
                try
                {
                    string[] st = item.Key.Split(new char[] { '.' });
                    string vmStorageSegment = st[19] + "." + st[20] + "." + st[21] + "." + st[22];

                    if (item.Key.Contains(DeviceNameOid))
                    {
                        // A fresh object is needed because the previous record may already be in
                        // rtrDevices; changing it instead would alter a device that has already
                        // been returned.
                        deviceDetails = new DeviceDetails() { DeviceName = item.Value };
                        continue;
                    }
                    else if (item.Key.Contains(DeviceMacOid))
                    {
                        deviceDetails.MacAddress = item.Value.Replace("$", "");
                        continue;
                    }
                    else if (item.Key.Contains(DeviceIsTypeOid))
                    {
                        // A type value of "0" leaves WireType as it was. The values "5" and "13"
                        // mean wireless, and any other value means wired.
                        if (item.Value == "0") { continue; }
                        if (item.Value == "5" || item.Value == "13")
                        {
                            deviceDetails.WireType = WireType.Wireless;
                        }
                        else
                        {
                            deviceDetails.WireType = WireType.Wired;
                        }
                        continue;
                    }
                    if (item.Key.Contains(DeviceIsStaticOid))
                    {
                        // Only "1" maps to DHCP; every other value, including an empty one, is
                        // recorded as STATIC.
                        deviceDetails.ReservationType = item.Value == "1" ? "DHCP" : "STATIC";
                        continue;
                    }
                    else if (item.Key.Contains(DeviceIpAddressOid))
                    {
                        // The address is taken from the key suffix, not from the entry's value.
                        deviceDetails.DeviceIpAddress = vmStorageSegment;
                        continue;
                    }
                    else if (item.Key.Contains(DeviceIsConnectedOid))
                    {
                        deviceDetails.Connected = item.Value == "1" ? true : false;
                        // A record is only returned once its connected entry is seen, so a device
                        // whose row lacks that column is dropped.
                        rtrDevices.Add(deviceDetails);
                    }
                    else if (item.Key.Contains(DeviceDetailsOid))
                    {
                        // This runs after the record has been added, but the list holds the same
                        // object, so the new name still shows in the result. Only values
                        // containing ':' are used, keeping the text before the first colon; for
                        // example, "phone:abc" gives "phone".
                        if (item.Value.Contains(":"))
                        {
                            deviceDetails.DeviceName = item.Value.Split(new char[] { ':' })[0];
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure affects only the current entry; parsing continues with the next
                    // key.
                    continue;
                }

            }
            return rtrDevices;
        }

        public List<DeviceDetails> ParseDeviceIpNameDetails(Dictionary<string, string> dictObj)
        {
            List<DeviceDetails> deviceDetails = new List<DeviceDetails>();
            foreach (var item in dictObj)
            {
                if (item.Key.Contains(_vmCommon.DeviceIpNameOid))
                {
                    var tKey = item.Key.ToString();
                    string ipAddress = tKey.Replace(_vmCommon.DeviceIpNameOid, "");

                    var device = new DeviceDetails() { DeviceName = item.Value, DeviceIpAddress = ipAddress };
                    deviceDetails.Add(device);
                }
            }

            return deviceDetails;
        }

        /// <summary>
        /// Changes the passed list in place and returns that same list. Each MAC is found by an
        /// exact key, DeviceMacOid plus the device's address, and a device with no matching key
        /// keeps its current MAC.
        /// </summary>
        public List<DeviceDetails> ParseDeviceMacDetails(Dictionary<string, string> dictObj, List<DeviceDetails> updateDeviceDetails)
        {
            for (int i = 0; i < updateDeviceDetails.Count; i++)
            {
                string macResult;
                var b1 = dictObj.TryGetValue(_vmCommon.DeviceMacOid + updateDeviceDetails[i].DeviceIpAddress, out macResult);
                if (b1) updateDeviceDetails[i].MacAddress = macResult.Replace("$", "");
            }
            return updateDeviceDetails;
        }

        /// <summary>
        /// Does the same work as ParseDeviceIpNameDetails followed by ParseDeviceMacDetails, in a
        /// single call over one dictionary.
        /// </summary>
        public List<DeviceDetails> ParseDeviceDetails(Dictionary<string, string> dictObj)
        {
            List<DeviceDetails> deviceDetails = new List<DeviceDetails>();
            foreach (var item in dictObj)
            {
                if (item.Key.Contains(_vmCommon.DeviceIpNameOid))
                {
                    var tKey = item.Key.ToString();
                    string ipAddress = tKey.Replace(_vmCommon.DeviceIpNameOid, "");

                    var device = new DeviceDetails() { DeviceName = item.Value, DeviceIpAddress = ipAddress };
                    deviceDetails.Add(device);
                }
            }
            for (int i = 0; i < deviceDetails.Count; i++)
            {
                string macResult;
                var b1 = dictObj.TryGetValue(_vmCommon.DeviceMacOid + deviceDetails[i].DeviceIpAddress, out macResult);
                if (b1) deviceDetails[i].MacAddress = macResult.Replace("$", "");
            }
            return deviceDetails;
        }

        /// <summary>
        /// Works by updating appData.AllKnownDevices in place, using the same type-code rules as
        /// ParseGetKnownDevicesNew; the returned list is new and has nothing added to it.
        /// </summary>
        public List<DeviceDetails> ParseDeviceConnectionType(Dictionary<string, string> dictObj, AppData appData)
        {
            List<DeviceDetails> deviceDetails = new List<DeviceDetails>();
            foreach (var item in dictObj)
            {
                if (item.Key.Contains("1.3.6.1.4.1.4115.1.20.1.1.2.4.2.1.6.200.1.4."))
                {
                    if (item.Value != "0")
                    {
                        var tKey = item.Key.ToString();
                        string deviceIp = tKey.Replace("1.3.6.1.4.1.4115.1.20.1.1.2.4.2.1.6.200.1.4.", "");
                        // The addresses are compared without regard to case, and FindIndex updates
                        // only the first known device with that address; addresses not found are
                        // ignored.
                        int idx = appData.AllKnownDevices.FindIndex(m => m.DeviceIpAddress.ToUpper() == deviceIp.ToUpper());
                        if (idx >= 0)
                        {
                            if (item.Value == "5" || item.Value == "13")
                            {
                                appData.AllKnownDevices[idx].WireType = WireType.Wireless;
                            }
                            else
                            {
                                appData.AllKnownDevices[idx].WireType = WireType.Wired;
                            }
                        }
                    }
                }
            }
            return deviceDetails;
        }

        public List<DeviceDetails> ParseConnectedDevices(Dictionary<string, string> dictObj)
        {
            List<DeviceDetails> deviceDetails = new List<DeviceDetails>();
            foreach (var item in dictObj)
            {
                if (item.Key.Contains("1.3.6.1.4.1.4115.1.20.1.1.2.4.2.1.14.200.1.4."))
                {
                    var tKey = item.Key.ToString();
                    string ipAddress = tKey.Replace("1.3.6.1.4.1.4115.1.20.1.1.2.4.2.1.14.200.1.4.", "");
                    // Only rows whose value is "1" produce records, so every returned record has
                    // Connected set to true and only its address filled.
                    if (item.Value == "1")
                    {
                        var device = new DeviceDetails() { Connected = item.Value == "1" ? true : false, DeviceIpAddress = ipAddress };
                        deviceDetails.Add(device);
                    }
                }
            }
            return deviceDetails;
        }

        /// <summary>
        /// Pairs each MAC entry with the name column of the same row, and keeps the key suffix in
        /// VmStorageSegment so the row can be addressed later. For example, a key ending in
        /// "…28.1.2.10001.3" gives the suffix "10001.3" and the name key "…28.1.4.10001.3". A name
        /// that is missing stays null.
        /// </summary>
        public List<DeviceDetails> ParseWifiDeviceDetails(Dictionary<string, string> dictObj)
        {
            List<DeviceDetails> deviceDetails = new List<DeviceDetails>();
            foreach (var item in dictObj)
            {
                if (item.Key.Contains("1.3.6.1.4.1.4115.1.20.1.1.3.28.1.2."))
                {
                    string split1Str = item.Key.Replace("1.3.6.1.4.1.4115.1.20.1.1.3.28.1.2.", "");
                    var arr = split1Str.Split(new char[] { '.' });
                    // A suffix without exactly two parts throws, and since nothing here catches
                    // it, the whole parse is abandoned rather than just that entry.
                    if (arr.Length != 2)
                    {
                        throw new Exception("Oid parsing issue!");
                    }
                    string oidPart1 = arr[0];
                    string oidPart2 = arr[1];
                    string resultMac;
                    string resultName;
                    // When the prefix appears only once in the key, this rebuilt key equals
                    // item.Key, so the MAC lookup reads the current entry's own value.
                    KeyValuePair<string, string> oidReqMac = new KeyValuePair<string, string>("1.3.6.1.4.1.4115.1.20.1.1.3.28.1.2." + oidPart1 + "." + oidPart2, "");
                    var b1 = dictObj.TryGetValue(oidReqMac.Key, out resultMac);
                    KeyValuePair<string, string> oidReqName = new KeyValuePair<string, string>("1.3.6.1.4.1.4115.1.20.1.1.3.28.1.4." + oidPart1 + "." + oidPart2, "");
                    var b2 = dictObj.TryGetValue(oidReqName.Key, out resultName);
                    var device = new DeviceDetails() { MacAddress = resultMac.Replace("$", ""), DeviceName = resultName, VmStorageSegment = split1Str };
                    deviceDetails.Add(device);
                }
            }
            return deviceDetails;
        }

        /// <summary>
        /// Unlike ParseWifiDeviceDetails, the suffix may have any number of parts. The name is read
        /// from the "…15.1.5.200." column with the same suffix.
        /// </summary>
        public List<DeviceDetails> ParseMacFilterDeviceDetails(Dictionary<string, string> dictObj)
        {
            List<DeviceDetails> deviceDetails = new List<DeviceDetails>();
            foreach (var item in dictObj)
            {
                if (item.Key.Contains("1.3.6.1.4.1.4115.1.20.1.1.4.15.1.2.200."))
                {
                    string split1Str = item.Key.Replace("1.3.6.1.4.1.4115.1.20.1.1.4.15.1.2.200.", "");
                    KeyValuePair<string, string> oidReqMac = new KeyValuePair<string, string>("1.3.6.1.4.1.4115.1.20.1.1.4.15.1.2.200." + split1Str, "");
                    var b1 = dictObj.TryGetValue(oidReqMac.Key, out string resultMac);
                    KeyValuePair<string, string> oidReqName = new KeyValuePair<string, string>("1.3.6.1.4.1.4115.1.20.1.1.4.15.1.5.200." + split1Str, "");
                    var b2 = dictObj.TryGetValue(oidReqName.Key, out string resultName);
                    var device = new DeviceDetails() { MacAddress = resultMac.Replace("$", ""), DeviceName = resultName, VmStorageSegment = split1Str };
                    deviceDetails.Add(device);
                }
            }
            return deviceDetails;
        }

        /// <summary>
        /// Same as ParseMacFilterDeviceDetails but without the name lookup, so DeviceName is left
        /// unset.
        /// </summary>
        public List<DeviceDetails> ParseMacFilterDeviceDetails2(Dictionary<string, string> dictObj)
        {
            List<DeviceDetails> deviceDetails = new List<DeviceDetails>();
            foreach (var item in dictObj)
            {
                if (item.Key.Contains("1.3.6.1.4.1.4115.1.20.1.1.4.15.1.2.200."))
                {
                    string split1Str = item.Key.Replace("1.3.6.1.4.1.4115.1.20.1.1.4.15.1.2.200.", "");
                    KeyValuePair<string, string> oidReqMac = new KeyValuePair<string, string>("1.3.6.1.4.1.4115.1.20.1.1.4.15.1.2.200." + split1Str, "");
                    var b1 = dictObj.TryGetValue(oidReqMac.Key, out string resultMac);
                    var device = new DeviceDetails() { MacAddress = resultMac.Replace("$", ""), VmStorageSegment = split1Str };
                    deviceDetails.Add(device);
                }
            }
            return deviceDetails;
        }
    }
}
