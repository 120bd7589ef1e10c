/*
 * Static conversion helpers for MAC and hex strings, epoch timestamps, weekday sets, time-of-day
 * values and device names. Weekday sets are held as DaysOfWeek flags. They are converted to and
 * from seven-character strings, day-name text, digit lists and integer bitmasks that count either
 * from Sunday (Sunday = 1) or from Monday (Monday = 1). Schedule strings of '0' and '1' are
 * widened or narrowed between one character per block and two characters per block. Reverse and
 * the private Split helper line string positions up with integer bits. The class keeps only
 * constants and read-only strings, so methods share no mutable state and can be called in any
 * order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using WiFiController.Models.RouterModels;

namespace WiFiController.Models.Helpers
{
    /// <summary>
    /// Common functions that used every where
    /// </summary>
    public class Common
    {
        /// <summary>
        /// Client Header
        /// </summary>
        public static readonly string ClientHeader = "WiFi Blocker - www.vendor-site.example";

        /// <summary>
        /// The unknown device name
        /// </summary>
        public static readonly string UnknownDeviceName = "UNKNOWN";

        /// <summary>
        /// The matrix sunday value
        /// </summary>
        public const string MatrixSundayValue = "0000001";

        /// <summary>
        /// The matrix monday value
        /// </summary>
        public const string MatrixMondayValue = "0000010";

        /// <summary>
        /// The matrix tuesday value
        /// </summary>
        public const string MatrixTuesdayValue = "0000100";

        /// <summary>
        /// The matrix wednesday value
        /// </summary>
        public const string MatrixWednesdayValue = "0001000";

        /// <summary>
        /// The matrix thursday value
        /// </summary>
        public const string MatrixThursdayValue = "0010000";

        /// <summary>
        /// The matrix friday value
        /// </summary>
        public const string MatrixFridayValue = "0100000";

        /// <summary>
        /// The matrix saturday value
        /// </summary>
        public const string MatrixSaturdayValue = "1000000";

        /// <summary>
        /// The device DHCP
        /// </summary>
        public const string DeviceDhcp = "DHCP";

        /// <summary>
        /// The device static
        /// </summary>
        public const string DeviceStatic = "STATIC";

        /// <summary>
        /// Gets the MAC address display.
        /// </summary>
        /// <param name="macadres">The macadres.</param>
        /// <returns></returns>
        public static string MacAddressDisplay(string macadres)
        {
            // Three input shapes are handled: colon-separated, dash-separated and bare hex. A null
            // address returns an empty string, and every later branch relies on that check.
            if (macadres == null)
            {
                return "";
            }

            // Colon-separated input is taken as already grouped and is only upper-cased.
            if (macadres.Contains(":"))
            {
                return macadres.ToUpper();
            }

            // Dash-separated input such as "aa-bb-cc-dd-ee-ff" becomes "AA:BB:CC:DD:EE:FF".
            if (macadres.Contains("-"))
            {
                return macadres.Replace("-", ":").ToUpper();
            }

            // Six two-character groups cover the first twelve characters, so "a1b2c3d4e5f6"
            // becomes "A1:B2:C3:D4:E5:F6". Input shorter than twelve characters does not match and
            // comes back only upper-cased.
            string pattern = "(.{2})(.{2})(.{2})(.{2})(.{2})(.{2})";
            string replace = "$1:$2:$3:$4:$5:$6";

            return System.Text.RegularExpressions.Regex.Replace(macadres, pattern, replace).ToUpper();
        }

        /// <summary>
        /// MACs the address format.
        /// </summary>
        /// <param name="macadres">The macadres.</param>
        /// <returns></returns>
        public static string MacAddressFormat(string macadres)
        {
            // Acts as a toggle. Text that already holds colons loses them, so "AA:BB:CC:DD:EE:FF"
            // gives "AABBCCDDEEFF". Text without colons gains them through the same six-group
            // pattern as MacAddressDisplay. Unlike that method it keeps the letter case as given,
            // and null still returns an empty string.
            if (macadres == null)
            {
                return "";
            }

            if (macadres.Contains(":"))
            {
                return macadres.Replace(":", "");
            }

            string pattern = "(.{2})(.{2})(.{2})(.{2})(.{2})(.{2})";
            string replace = "$1:$2:$3:$4:$5:$6";

            return System.Text.RegularExpressions.Regex.Replace(macadres, pattern, replace);
        }

        /// <summary>
        /// MACs the address format.
        /// </summary>
        /// <param name="macadres">The macadres.</param>
        /// <param name="delimiter">The delimiter.</param>
        /// <returns></returns>
        public static string MacAddressFormat(string macadres, string delimiter)
        {
            // Same toggle as the one-argument overload but with a caller-chosen delimiter:
            // "AA-BB-CC-DD-EE-FF" with "-" gives "AABBCCDDEEFF", and that result with "-" gives
            // the dashed form back. There is no null check here, so both arguments must be
            // non-null. An empty delimiter counts as contained and reaches string.Replace, which
            // rejects an empty search value.
            if (macadres.Contains(delimiter))
            {
                return macadres.Replace(delimiter, "");
            }

            string pattern = "(.{2})(.{2})(.{2})(.{2})(.{2})(.{2})";
            string replace = "$1" + delimiter + "$2" + delimiter + "$3" + delimiter + "$4" + delimiter + "$5" + delimiter + "$6";

            return System.Text.RegularExpressions.Regex.Replace(macadres, pattern, replace);
        }

        /// <summary>
        /// Gets the initials.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        public static string GetInitials(string name)
        {
            // Commas and spaces both separate words and empty pieces are dropped. So "smith, john"
            // splits into "smith" and "john" and yields "SJ", while an empty or all-separator name
            // yields an empty string. A null name throws at Split.
            var nameParts = name.Split(new string[] {",", " "}, StringSplitOptions.RemoveEmptyEntries);

            string initials = "";

            foreach (var namePart in nameParts)
            {
                // Each word contributes only its first character, upper-cased; no word is empty
                // here because empty entries were removed.
                initials += namePart.Substring(0, 1).ToUpper();
            }

            return initials;
        }

        /// <summary>
        /// Gets the seconds since epoch.
        /// </summary>
        /// <returns></returns>
        public static string SecondsSinceEpoch()
        {
            // The value is TotalMilliseconds since the Unix epoch, not seconds. It is formatted
            // with the invariant culture so the decimal separator is '.', and splitting on it
            // drops the fraction: 1234.56 ms becomes "1234".
            return ((DateTime.UtcNow - new System.DateTime(1970, 1, 1)).TotalMilliseconds).ToString(CultureInfo.InvariantCulture).Split('.')[0];
        }

        /// <summary>
        /// Currents the timestamp since1970.
        /// </summary>
        /// <returns></returns>
        public static long CurrentTimestampSince1970()
        {
            // Same millisecond count as SecondsSinceEpoch but as a number; the cast to Int64
            // truncates the fraction.
            return (Int64) (DateTime.UtcNow - new System.DateTime(1970, 1, 1)).TotalMilliseconds;
        }

        /// <summary>
        /// Froms the hex.
        /// </summary>
        /// <param name="hex">The hexadecimal.</param>
        /// <returns></returns>
        public static byte[] FromHex(string hex)
        {
            // Dashes are removed first, so "0A-FF" and "0AFF" both give the bytes 0x0A and 0xFF.
            // The length is halved with integer division, so a trailing odd digit is ignored. Any
            // pair that is not valid hexadecimal makes Convert.ToByte throw.
            hex = hex.Replace("-", "");
            byte[] raw = new byte[hex.Length / 2];
            for (int i = 0; i < raw.Length; i++)
            {
                // Byte i comes from characters 2i and 2i+1, read as base 16.
                raw[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            }

            return raw;
        }

        /// <summary>
        /// Determines whether the specified ipaddress is ipv4.
        /// </summary>
        /// <param name="ipaddress">The ipaddress.</param>
        /// <returns>
        ///   <c>true</c> if the specified ipaddress is ipv4; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsIpv4(string ipaddress)
        {
            var ipParts = ipaddress.Split('.');

            if (ipParts == null)
            {
                return false;
            }

            if (ipParts.Length == 4)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Binary something
        /// </summary>
        /// <param name="dayInfo">The day information.</param>
        /// <returns></returns>
        public static string GetDayInfoFrom30MinDayInfo(string dayInfo)
        {
            // Reads the input two characters at a time and outputs one character per pair: '1' if
            // the pair holds any '1', else '0'. So a block is marked when either of its halves is.
            // Example: "0001101100" splits into 00, 01, 10, 11, 00 and gives "01110". A trailing
            // odd character is dropped by Split, and pairs made of other characters count as '0'.
            var parts = Split(dayInfo, 2);
            string str = "";
            foreach (var part in parts)
            {
                if (part == "00")
                {
                    str += "0";
                }
                else if (part == "11")
                {
                    str += "1";
                }
                else if (part.Contains("1"))
                {
                    str += "1";
                }
                else
                {
                    str += "0";
                }
            }

            return str;
        }

        /// <summary>
        /// Chunks from binary convert 30 minute to hour blocks 0,0 0,1 1,1 1,0 for each
        /// </summary>
        /// <param name="dayInt30MinValue">The hexadecimal.</param>
        /// <returns></returns>
        public static string ConvertInt30MinValueToDaysInfoHourBlocks(int dayInt30MinValue)
        {
            // make binary 30 min string
            var dayInfo30Min = Common.Reverse(Convert.ToString(dayInt30MinValue, 2)).PadRight(24, '0');
            // Convert.ToString writes the most significant bit first. Reverse puts bit 0 first and
            // PadRight fills to 24 characters, so the pairs handed on are bits 0-1, 2-3 and so on.
            // Example: 6 is "110", reversed and padded "011" plus 21 zeros, giving "11" plus ten
            // zeros. Any value below 2^24 yields exactly 12 characters; a negative value is
            // written as 32 two's-complement bits and yields 16.
            var result = GetDayInfoFrom30MinDayInfo(dayInfo30Min);
            return result;
        }

        /// <summary>
        /// Days the info string to int.
        /// </summary>
        /// <param name="daysInfoHourBlocks">The dayinfo hexadecimal.</param>
        /// <returns></returns>
        public static int ConvertDayInfoHourBlocksToInt(string daysInfoHourBlocks)
        {
            // Inverse of ConvertInt30MinValueToDaysInfoHourBlocks. Each block is widened to two
            // bits, the string is reversed so the first block lands in the lowest bits, and the
            // result is parsed as base 2. Example: "110" widens to "111100", reverses to "001111"
            // and gives 15. Convert.ToInt32 accepts at most 32 binary digits, so the input may
            // hold at most 16 characters. A set 16th character makes the result negative.
            var value = Convert.ToInt32(Reverse(Get30MinDayInfoFromHourDayInfo(daysInfoHourBlocks)), 2);
            return value;
        }

        /// <summary>
        /// Gets the information from hour day information.
        /// </summary>
        /// <param name="dayInfo">The day information.</param>
        /// <returns></returns>
        public static string Get30MinDayInfoFromHourDayInfo(string dayInfo)
        {
            // Widens each character into two: "0" becomes "00" and any other character becomes
            // "11", so "102" gives "110011". An empty string gives an empty string.
            var parts = Split(dayInfo, 1);
            string str = "";
            foreach (var part in parts)
            {
                if (part == "0")
                {
                    str += "00";
                }
                else
                {
                    str += "11";
                }
            }

            return str;
        }

        /// <summary>
        /// Splits the specified string.
        /// </summary>
        /// <param name="str">The string.</param>
        /// <param name="chunkSize">Size of the chunk.</param>
        /// <returns></returns>
        private static IEnumerable<string> Split(string str, int chunkSize)
        {
            // Yields str.Length / chunkSize whole chunks, so a remainder shorter than chunkSize is
            // dropped: "00011" in pairs gives "00" and "01". The Substring calls run only when the
            // caller enumerates the result, but a chunkSize of zero fails at once with a division
            // by zero.
            return Enumerable.Range(0, str.Length / chunkSize)
                .Select(i => str.Substring(i * chunkSize, chunkSize));
        }

        /// <summary>
        /// Gets the days of the week.
        /// </summary>
        /// <param name="days">The days.</param>
        /// <returns></returns>
        public static DaysOfWeek GetDaysOfTheWeek(string days)
        {
            // Reads a seven-character string left to right, index 0 as Sunday through index 6 as
            // Saturday, setting a flag only for the character '1'. Example: "0100010" gives Monday
            // and Friday. Any other length returns the empty set, the same result as seven '0's,
            // and a null string throws.
            DaysOfWeek daysOfWeek = 0;

            if (days.Length != 7)
            {
                return daysOfWeek;
            }

            if (days[0] == '1')
            {
                daysOfWeek |= DaysOfWeek.Sunday;
            }

            if (days[1] == '1')
            {
                daysOfWeek |= DaysOfWeek.Monday;
            }

            if (days[2] == '1')
            {
                daysOfWeek |= DaysOfWeek.Tuesday;
            }

            if (days[3] == '1')
            {
                daysOfWeek |= DaysOfWeek.Wednesday;
            }

            if (days[4] == '1')
            {
                daysOfWeek |= DaysOfWeek.Thursday;
            }

            if (days[5] == '1')
            {
                daysOfWeek |= DaysOfWeek.Friday;
            }

            if (days[6] == '1')
            {
                daysOfWeek |= DaysOfWeek.Saturday;
            }

            return daysOfWeek;
        }

        /// <summary>
        /// Gets the days text.
        /// </summary>
        /// <param name="daysOfWeek">The days of week.</param>
        /// <returns></returns>
        public static string GetDaysText(DaysOfWeek daysOfWeek)
        {
            // A hash code of 127 short-circuits to fixed text that starts at Saturday. Otherwise
            // each set flag adds a space and its name in Sunday-to-Saturday order, so
            // Monday|Friday gives " Mon Fri" with a leading space, and no flags gives an empty
            // string.
            if (daysOfWeek.GetHashCode() == 127)
            {
                return "Sat Sun Mon Tue Wed Thu Fri";
            }

            string str = "";

            if (daysOfWeek.HasFlag(DaysOfWeek.Sunday))
            {
                str += " Sun";
            }

            if (daysOfWeek.HasFlag(DaysOfWeek.Monday))
            {
                str += " Mon";
            }

            if (daysOfWeek.HasFlag(DaysOfWeek.Tuesday))
            {
                str += " Tue";
            }

            if (daysOfWeek.HasFlag(DaysOfWeek.Wednesday))
            {
                str += " Wed";
            }

            if (daysOfWeek.HasFlag(DaysOfWeek.Thursday))
            {
                str += " Thu";
            }

            if (daysOfWeek.HasFlag(DaysOfWeek.Friday))
            {
                str += " Fri";
            }

            if (daysOfWeek.HasFlag(DaysOfWeek.Saturday))
            {
                str += " Sat";
            }

            return str;
        }

        /// <summary>
        /// Gets the days text short comma.
        /// </summary>
        /// <param name="daysOfWeek">The days of week.</param>
        /// <returns></returns>
        public static string GetDaysTextShortComma(DaysOfWeek daysOfWeek)
        {
            // Same 127 shortcut, with comma-joined text. Other sets are built Sunday first with a
            // comma after each name, so Monday|Friday gives "Mon,Fri" once the last comma is
            // trimmed, and no flags gives an empty string.
            if (daysOfWeek.GetHashCode() == 127)
            {
                return "Sat,Sun,Mon,Tue,Wed,Thu,Fri";
            }

            string str = "";

            if (daysOfWeek.HasFlag(DaysOfWeek.Sunday))
            {
                str += "Sun,";
            }

            if (daysOfWeek.HasFlag(DaysOfWeek.Monday))
            {
                str += "Mon,";
            }

            if (daysOfWeek.HasFlag(DaysOfWeek.Tuesday))
            {
                str += "Tue,";
            }

            if (daysOfWeek.HasFlag(DaysOfWeek.Wednesday))
            {
                str += "Wed,";
            }

            if (daysOfWeek.HasFlag(DaysOfWeek.Thursday))
            {
                str += "Thu,";
            }

            if (daysOfWeek.HasFlag(DaysOfWeek.Friday))
            {
                str += "Fri,";
            }

            if (daysOfWeek.HasFlag(DaysOfWeek.Saturday))
            {
                str += "Sat,";
            }

            // Removes the comma left after the last name; an empty string stays empty.
            str = str.TrimEnd(',');

            return str;
        }

        /// <summary>
        /// Gets the days of week.
        /// </summary>
        /// <param name="days">The days.</param>
        /// <returns></returns>
        public static DaysOfWeek GetDaysOfWeek(string days)
        {
            // Matching is by case-insensitive substring, so full names, abbreviations and mixed
            // lists all work: "Mon, Wednesday" gives Monday and Wednesday. Ranges are not
            // expanded, so "Mon-Wed" sets only Monday and Wednesday. The checks are cumulative,
            // and "all" anywhere in the text sets the whole week.
            DaysOfWeek daysOfWeek = 0;

            if (days.ToLower().Contains("all"))
            {
                daysOfWeek |= DaysOfWeek.Sunday;
                daysOfWeek |= DaysOfWeek.Monday;
                daysOfWeek |= DaysOfWeek.Tuesday;
                daysOfWeek |= DaysOfWeek.Wednesday;
                daysOfWeek |= DaysOfWeek.Thursday;
                daysOfWeek |= DaysOfWeek.Friday;
                daysOfWeek |= DaysOfWeek.Saturday;
            }

            if (days.ToLower().Contains("sat"))
            {
                daysOfWeek |= DaysOfWeek.Saturday;
            }

            if (days.ToLower().Contains("sun"))
            {
                daysOfWeek |= DaysOfWeek.Sunday;
            }

            if (days.ToLower().Contains("mon"))
            {
                daysOfWeek |= DaysOfWeek.Monday;
            }

            if (days.ToLower().Contains("tue"))
            {
                daysOfWeek |= DaysOfWeek.Tuesday;
            }

            if (days.ToLower().Contains("wed"))
            {
                daysOfWeek |= DaysOfWeek.Wednesday;
            }

            if (days.ToLower().Contains("thu"))
            {
                daysOfWeek |= DaysOfWeek.Thursday;
            }

            if (days.ToLower().Contains("fri"))
            {
                daysOfWeek |= DaysOfWeek.Friday;
            }

            return daysOfWeek;
        }

        /// <summary>
        /// Gets the days of week integer commas0 sun.
        /// </summary>
        /// <param name="days">The days.</param>
        /// <returns></returns>
        public static DaysOfWeek GetDaysOfWeekIntCommas0Sun(string days)
        {
            // Each digit 0 to 6 found anywhere in the text sets one day, 0 being Sunday and 6
            // Saturday, so "1,3,5" gives Monday, Wednesday and Friday. Separators are neither
            // needed nor checked, and digits are tested one by one, so "16" sets Monday and
            // Saturday.
            DaysOfWeek daysOfWeek = 0;

            if (days.ToLower().Contains("0"))
            {
                daysOfWeek |= DaysOfWeek.Sunday;
            }

            if (days.ToLower().Contains("1"))
            {
                daysOfWeek |= DaysOfWeek.Monday;
            }

            if (days.ToLower().Contains("2"))
            {
                daysOfWeek |= DaysOfWeek.Tuesday;
            }

            if (days.ToLower().Contains("3"))
            {
                daysOfWeek |= DaysOfWeek.Wednesday;
            }

            if (days.ToLower().Contains("4"))
            {
                daysOfWeek |= DaysOfWeek.Thursday;
            }

            if (days.ToLower().Contains("5"))
            {
                daysOfWeek |= DaysOfWeek.Friday;
            }

            if (days.ToLower().Contains("6"))
            {
                daysOfWeek |= DaysOfWeek.Saturday;
            }

            return daysOfWeek;
        }

        /// <summary>
        /// Gets the days of week integer commas0 sun.
        /// </summary>
        /// <param name="daysOfWeek">The days of week.</param>
        /// <returns></returns>
        public static string GetDaysOfWeekIntCommas0Sun(DaysOfWeek daysOfWeek)
        {
            // Inverse of the string overload above. On a hash code of 127 it returns all seven
            // digits with no trailing comma. Every other set is built Sunday (0) first with a
            // comma after each digit, so Monday|Friday gives "1,5," and no flags gives an empty
            // string. Callers that split this text see a trailing empty entry in every case except
            // the 127 shortcut.
            if (daysOfWeek.GetHashCode() == 127)
            {
                return "0,1,2,3,4,5,6";
            }

            string str = "";

            if (daysOfWeek.HasFlag(DaysOfWeek.Sunday))
            {
                str += "0,";
            }

            if (daysOfWeek.HasFlag(DaysOfWeek.Monday))
            {
                str += "1,";
            }

            if (daysOfWeek.HasFlag(DaysOfWeek.Tuesday))
            {
                str += "2,";
            }

            if (daysOfWeek.HasFlag(DaysOfWeek.Wednesday))
            {
                str += "3,";
            }

            if (daysOfWeek.HasFlag(DaysOfWeek.Thursday))
            {
                str += "4,";
            }

            if (daysOfWeek.HasFlag(DaysOfWeek.Friday))
            {
                str += "5,";
            }

            if (daysOfWeek.HasFlag(DaysOfWeek.Saturday))
            {
                str += "6,";
            }

            return str;
        }

        /// <summary>
        /// Gets the days of week from string array.
        /// </summary>
        /// <param name="items">The items.</param>
        /// <returns></returns>
        public static DaysOfWeek GetDaysOfWeekFromStringArray(List<string> items)
        {
            // Tokens are trimmed and compared exactly and case-sensitively, so "T" means Tuesday
            // and "Th" Thursday; unknown tokens are ignored. "Everyday" sets the whole week and
            // returns at once, so later tokens are not examined. Example: "M", " Th ", "Su" gives
            // Monday, Thursday and Sunday. A null list throws.
            DaysOfWeek daysOfWeek = 0;
            foreach (var item in items)
            {
                if (item.Trim() == "Everyday")
                {
                    daysOfWeek |= DaysOfWeek.Sunday;
                    daysOfWeek |= DaysOfWeek.Monday;
                    daysOfWeek |= DaysOfWeek.Tuesday;
                    daysOfWeek |= DaysOfWeek.Wednesday;
                    daysOfWeek |= DaysOfWeek.Thursday;
                    daysOfWeek |= DaysOfWeek.Friday;
                    daysOfWeek |= DaysOfWeek.Saturday;
                    return daysOfWeek;
                }

                if (item.Trim() == "M")
                {
                    daysOfWeek |= DaysOfWeek.Monday;
                }

                if (item.Trim() == "T")
                {
                    daysOfWeek |= DaysOfWeek.Tuesday;
                }

                if (item.Trim() == "W")
                {
                    daysOfWeek |= DaysOfWeek.Wednesday;
                }

                if (item.Trim() == "Th")
                {
                    daysOfWeek |= DaysOfWeek.Thursday;
                }

                if (item.Trim() == "F")
                {
                    daysOfWeek |= DaysOfWeek.Friday;
                }

                if (item.Trim() == "Sa")
                {
                    daysOfWeek |= DaysOfWeek.Saturday;
                }

                if (item.Trim() == "Su")
                {
                    daysOfWeek |= DaysOfWeek.Sunday;
                }
            }

            return daysOfWeek;
        }

        /// <summary>
        /// Days all days.
        /// </summary>
        /// <returns></returns>
        public static DaysOfWeek DaysAllDays()
        {
            // Combines all seven flags, the same set GetDaysOfWeek(string) builds flag by flag for
            // "all".
            return DaysOfWeek.Sunday | DaysOfWeek.Monday | DaysOfWeek.Tuesday | DaysOfWeek.Wednesday | DaysOfWeek.Thursday | DaysOfWeek.Friday | DaysOfWeek.Saturday;
        }

        /// <summary>
        /// Gets the days of week.
        /// </summary>
        /// <param name="days">The days.</param>
        /// <returns></returns>
        public static DaysOfWeek GetDaysOfWeek(int days)
        {
            // The number is written in binary and padded to eight digits, so digits[7] is bit 0
            // and digits[1] is bit 6, while digits[0] is ignored. Weights are Sunday = 1, Monday =
            // 2 up to Saturday = 64, matching ScheduleGetDaysInt, so this decodes its result.
            // Example: 34 is "00100010", which sets Monday and Friday. The value must lie between
            // 0 and 255, since a longer binary string shifts every index.
            int[] digits = Convert.ToString(days, 2).PadLeft(8, '0')
                .Select(c => int.Parse(c.ToString())).ToArray();

            DaysOfWeek daysOfWeek = 0;

            if (digits[7] == 1)
            {
                daysOfWeek |= DaysOfWeek.Sunday;
            }

            if (digits[6] == 1)
            {
                daysOfWeek |= DaysOfWeek.Monday;
            }

            if (digits[5] == 1)
            {
                daysOfWeek |= DaysOfWeek.Tuesday;
            }

            if (digits[4] == 1)
            {
                daysOfWeek |= DaysOfWeek.Wednesday;
            }

            if (digits[3] == 1)
            {
                daysOfWeek |= DaysOfWeek.Thursday;
            }

            if (digits[2] == 1)
            {
                daysOfWeek |= DaysOfWeek.Friday;
            }

            if (digits[1] == 1)
            {
                daysOfWeek |= DaysOfWeek.Saturday;
            }

            return daysOfWeek;
        }

        /// <summary>
        /// Gets the days of week from monday.
        /// </summary>
        /// <param name="days">The days.</param>
        /// <returns></returns>
        public static DaysOfWeek GetDaysOfWeekFromMonday(int days)
        {
            // Same decoding but counted from Monday: Monday = 1 up to Saturday = 32 and Sunday =
            // 64, matching ScheduleGetDaysIntFromMonday. Example: 65 is "01000001", giving Monday
            // and Sunday. The same 0 to 255 range applies.
            int[] digits = Convert.ToString(days, 2).PadLeft(8, '0')
                .Select(c => int.Parse(c.ToString())).ToArray();

            DaysOfWeek daysOfWeek = 0;

            if (digits[7] == 1)
            {
                daysOfWeek |= DaysOfWeek.Monday;
            }

            if (digits[6] == 1)
            {
                daysOfWeek |= DaysOfWeek.Tuesday;
            }

            if (digits[5] == 1)
            {
                daysOfWeek |= DaysOfWeek.Wednesday;
            }

            if (digits[4] == 1)
            {
                daysOfWeek |= DaysOfWeek.Thursday;
            }

            if (digits[3] == 1)
            {
                daysOfWeek |= DaysOfWeek.Friday;
            }

            if (digits[2] == 1)
            {
                daysOfWeek |= DaysOfWeek.Saturday;
            }

            if (digits[1] == 1)
            {
                daysOfWeek |= DaysOfWeek.Sunday;
            }

            return daysOfWeek;
        }

        /// <summary>
        /// Gets the days of week from monday.
        /// </summary>
        /// <param name="day">The day.</param>
        /// <returns></returns>
        public static int GetDaysOfWeekFromMonday1Index(DaysOfWeek day)
        {
            // Only a value equal to exactly one day is mapped, Monday = 1 up to Saturday = 6.
            // Sunday, any combination of days and the empty set all fall through to 0, so these
            // cannot be told apart from the result.
            if (day == DaysOfWeek.Monday)
            {
                return 1;
            }

            if (day == DaysOfWeek.Tuesday)
            {
                return 2;
            }

            if (day == DaysOfWeek.Wednesday)
            {
                return 3;
            }

            if (day == DaysOfWeek.Thursday)
            {
                return 4;
            }

            if (day == DaysOfWeek.Friday)
            {
                return 5;
            }

            if (day == DaysOfWeek.Saturday)
            {
                return 6;
            }

            return 0;
        }

        /// <summary>
        /// Schedule the days of week int.
        /// </summary>
        /// <param name="schedule">The schedule.</param>
        /// <returns></returns>
        public static int ScheduleGetDaysInt(Schedule schedule)
        {
            // Builds the Sunday-first bitmask from schedule.Days: Sunday = 1, Monday = 2 and so on
            // up to Saturday = 64. So Monday|Wednesday gives 10 and all seven days give 127.
            // GetDaysOfWeek(int) decodes it again.
            int days = 0;

            if (schedule.Days.HasFlag(DaysOfWeek.Sunday))
            {
                days += 1;
            }

            if (schedule.Days.HasFlag(DaysOfWeek.Monday))
            {
                days += 2;
            }

            if (schedule.Days.HasFlag(DaysOfWeek.Tuesday))
            {
                days += 4;
            }

            if (schedule.Days.HasFlag(DaysOfWeek.Wednesday))
            {
                days += 8;
            }

            if (schedule.Days.HasFlag(DaysOfWeek.Thursday))
            {
                days += 16;
            }

            if (schedule.Days.HasFlag(DaysOfWeek.Friday))
            {
                days += 32;
            }

            if (schedule.Days.HasFlag(DaysOfWeek.Saturday))
            {
                days += 64;
            }

            return days;
        }

        /// <summary>
        /// Schedule the days of week int from monday.
        /// </summary>
        /// <param name="schedule">The schedule.</param>
        /// <returns></returns>
        public static int ScheduleGetDaysIntFromMonday(Schedule schedule)
        {
            // Monday-first bitmask: Monday = 1 up to Saturday = 32, Sunday = 64, so Sunday|Monday
            // gives 65. GetDaysOfWeekFromMonday(int) decodes it.
            int days = 0;

            if (schedule.Days.HasFlag(DaysOfWeek.Monday))
            {
                days += 1;
            }

            if (schedule.Days.HasFlag(DaysOfWeek.Tuesday))
            {
                days += 2;
            }

            if (schedule.Days.HasFlag(DaysOfWeek.Wednesday))
            {
                days += 4;
            }

            if (schedule.Days.HasFlag(DaysOfWeek.Thursday))
            {
                days += 8;
            }

            if (schedule.Days.HasFlag(DaysOfWeek.Friday))
            {
                days += 16;
            }

            if (schedule.Days.HasFlag(DaysOfWeek.Saturday))
            {
                days += 32;
            }

            if (schedule.Days.HasFlag(DaysOfWeek.Sunday))
            {
                days += 64;
            }

            return days;
        }

        /// <summary>
        /// Schedule the days of week int from monday shifted by one.
        /// </summary>
        /// <param name="schedule">The schedule.</param>
        /// <returns></returns>
        public static int ScheduleGetDaysIntFromMonday_ShiftedByOne(Schedule schedule)
        {
            // Although the steps are listed from Monday, the weights are Sunday = 1, Monday = 2 up
            // to Saturday = 64. So for every Days value the result equals ScheduleGetDaysInt:
            // Monday|Sunday gives 3.
            int days = 0;

            if (schedule.Days.HasFlag(DaysOfWeek.Monday))
            {
                days += 2;
            }

            if (schedule.Days.HasFlag(DaysOfWeek.Tuesday))
            {
                days += 4;
            }

            if (schedule.Days.HasFlag(DaysOfWeek.Wednesday))
            {
                days += 8;
            }

            if (schedule.Days.HasFlag(DaysOfWeek.Thursday))
            {
                days += 16;
            }

            if (schedule.Days.HasFlag(DaysOfWeek.Friday))
            {
                days += 32;
            }

            if (schedule.Days.HasFlag(DaysOfWeek.Saturday))
            {
                days += 64;
            }

            if (schedule.Days.HasFlag(DaysOfWeek.Sunday))
            {
                days += 1;
            }

            return days;
        }

        /// <summary>
        /// Gets the days of week.
        /// </summary>
        /// <param name="days">The days.</param>
        /// <returns></returns>
        public static int GetDaysOfWeek(DaysOfWeek days)
        {
            // Same Sunday-first weights as ScheduleGetDaysInt, taking the flags directly instead
            // of a Schedule; Tuesday|Saturday gives 4 + 64 = 68.
            int daysOfWeek = 0;

            if (days.HasFlag(DaysOfWeek.Sunday))
            {
                daysOfWeek += 1;
            }

            if (days.HasFlag(DaysOfWeek.Monday))
            {
                daysOfWeek += 2;
            }

            if (days.HasFlag(DaysOfWeek.Tuesday))
            {
                daysOfWeek += 4;
            }

            if (days.HasFlag(DaysOfWeek.Wednesday))
            {
                daysOfWeek += 8;
            }

            if (days.HasFlag(DaysOfWeek.Thursday))
            {
                daysOfWeek += 16;
            }

            if (days.HasFlag(DaysOfWeek.Friday))
            {
                daysOfWeek += 32;
            }

            if (days.HasFlag(DaysOfWeek.Saturday))
            {
                daysOfWeek += 64;
            }

            return daysOfWeek;
        }

        /// <summary>
        /// Determines whether [is schedule days blocked] [the specified schedule].
        /// </summary>
        /// <param name="schedule">The schedule.</param>
        /// <returns>
        ///   <c>true</c> if [is schedule days blocked] [the specified schedule]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsScheduleDaysBlocked(Schedule schedule)
        {
            // A schedule counts as blocked only when each of the first seven DayInfo entries
            // begins with 24 '1' characters. Characters after the 24th are not looked at.
            try
            {
                if (schedule.DayInfo[0].StartsWith("111111111111111111111111") &&
                    schedule.DayInfo[1].StartsWith("111111111111111111111111") &&
                    schedule.DayInfo[2].StartsWith("111111111111111111111111") &&
                    schedule.DayInfo[3].StartsWith("111111111111111111111111") &&
                    schedule.DayInfo[4].StartsWith("111111111111111111111111") &&
                    schedule.DayInfo[5].StartsWith("111111111111111111111111") &&
                    schedule.DayInfo[6].StartsWith("111111111111111111111111"))
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Any exception is reported as not blocked instead of reaching the caller. This
                // covers a null schedule or DayInfo, fewer than seven entries, or a null entry.
                return false;
            }

            return false;
        }

        /// <summary>
        /// Schedules the days information get day by int zero sunday.
        /// </summary>
        /// <param name="dayIndex">The day index.</param>
        /// <returns></returns>
        public static string ScheduleDaysInfoGetDayByInt0Sunday(int dayIndex)
        {
            // Maps 0 (Sunday) to 6 (Saturday) to a seven-character matrix value with a single '1'.
            // Sunday's '1' is the rightmost character and each later day moves it one place left.
            // Read as binary, the values weigh Sunday = 1 up to Saturday = 64, as in
            // ScheduleGetDaysInt. Any other index returns an empty string.
            switch (dayIndex)
            {
                case 0:
                    {
                        return MatrixSundayValue;
                    }
                case 1:
                    {
                        return MatrixMondayValue;
                    }
                case 2:
                    {
                        return MatrixTuesdayValue;
                    }
                case 3:
                    {
                        return MatrixWednesdayValue;
                    }
                case 4:
                    {
                        return MatrixThursdayValue;
                    }
                case 5:
                    {
                        return MatrixFridayValue;
                    }
                case 6:
                    {
                        return MatrixSaturdayValue;
                    }
            }

            return "";
        }

        /// <summary>
        /// Gets the days of week from monday.
        /// </summary>
        /// <param name="days">The days.</param>
        /// <returns></returns>
        public static int GetDaysOfWeekFromMonday(DaysOfWeek days)
        {
            // Same Monday-first weights as ScheduleGetDaysIntFromMonday but from the flags
            // directly; it reverses GetDaysOfWeekFromMonday(int), e.g. Saturday|Sunday gives 32 +
            // 64 = 96.
            int daysOfWeek = 0;

            if (days.HasFlag(DaysOfWeek.Monday))
            {
                daysOfWeek += 1;
            }

            if (days.HasFlag(DaysOfWeek.Tuesday))
            {
                daysOfWeek += 2;
            }

            if (days.HasFlag(DaysOfWeek.Wednesday))
            {
                daysOfWeek += 4;
            }

            if (days.HasFlag(DaysOfWeek.Thursday))
            {
                daysOfWeek += 8;
            }

            if (days.HasFlag(DaysOfWeek.Friday))
            {
                daysOfWeek += 16;
            }

            if (days.HasFlag(DaysOfWeek.Saturday))
            {
                daysOfWeek += 32;
            }

            if (days.HasFlag(DaysOfWeek.Sunday))
            {
                daysOfWeek += 64;
            }

            return daysOfWeek;
        }

        /// <summary>
        /// Hourlies the day information get day by int0 sunday.
        /// </summary>
        /// <param name="dayOfWeek">The day of week.</param>
        /// <returns></returns>
        public static string GetHourlyDayBinaryInfo(DayOfWeek dayOfWeek)
        {
            // Maps System.DayOfWeek onto the same matrix strings as
            // ScheduleDaysInfoGetDayByInt0Sunday. A value outside the enum's seven names gives
            // "0000000", where the int-based method gives an empty string instead.
            switch (dayOfWeek)
            {
                case DayOfWeek.Sunday:
                    {
                        return MatrixSundayValue;
                    }
                case DayOfWeek.Monday:
                    {
                        return MatrixMondayValue;
                    }
                case DayOfWeek.Tuesday:
                    {
                        return MatrixTuesdayValue;
                    }
                case DayOfWeek.Wednesday:
                    {
                        return MatrixWednesdayValue;
                    }
                case DayOfWeek.Thursday:
                    {
                        return MatrixThursdayValue;
                    }
                case DayOfWeek.Friday:
                    {
                        return MatrixFridayValue;
                    }
                case DayOfWeek.Saturday:
                    {
                        return MatrixSaturdayValue;
                    }
            }

            return "0000000";
        }

        /// <summary>
        /// Gets the day of week fritz.
        /// </summary>
        /// <param name="dayOfWeek">The day of week.</param>
        /// <returns></returns>
        public static DayOfWeek GetDayOfWeekFritz(int dayOfWeek)
        {
            // Counts from Monday: 0 is Monday through 6 Sunday. Any other number also returns
            // Monday, so out-of-range input cannot be told apart from 0.
            switch (dayOfWeek)
            {
                case 0:
                    {
                        return DayOfWeek.Monday;
                    }
                case 1:
                    {
                        return DayOfWeek.Tuesday;
                    }
                case 2:
                    {
                        return DayOfWeek.Wednesday;
                    }
                case 3:
                    {
                        return DayOfWeek.Thursday;
                    }
                case 4:
                    {
                        return DayOfWeek.Friday;
                    }
                case 5:
                    {
                        return DayOfWeek.Saturday;
                    }
                case 6:
                    {
                        return DayOfWeek.Sunday;
                    }
            }

            return DayOfWeek.Monday;
        }

        /// <summary>
        /// Gets the day of week sunday.
        /// </summary>
        /// <param name="dayOfWeek">The day of week.</param>
        /// <returns></returns>
        public static System.DayOfWeek GetDayOfWeekSunday(int dayOfWeek)
        {
            // Counts from Sunday: 0 is Sunday through 6 Saturday, the same numbering as
            // System.DayOfWeek. Out-of-range input returns Monday, so it cannot be told apart from
            // 1.
            switch (dayOfWeek)
            {
                case 0:
                    {
                        return DayOfWeek.Sunday;
                    }
                case 1:
                    {
                        return DayOfWeek.Monday;
                    }
                case 2:
                    {
                        return DayOfWeek.Tuesday;
                    }
                case 3:
                    {
                        return DayOfWeek.Wednesday;
                    }
                case 4:
                    {
                        return DayOfWeek.Thursday;
                    }
                case 5:
                    {
                        return DayOfWeek.Friday;
                    }
                case 6:
                    {
                        return DayOfWeek.Saturday;
                    }
            }

            return DayOfWeek.Monday;
        }

        /// <summary>
        /// Gets the time string.
        /// </summary>
        /// <param name="timespan">The timespan.</param>
        /// <returns></returns>
        public static string GetTimeString(TimeSpan timespan)
        {
            // Uses only the Hours and Minutes components, zero-padded to two digits; days and
            // seconds are dropped, so 1.02:05:30 gives "02:05".
            return $"{timespan.Hours:00}:{timespan.Minutes:00}";
        }

        /// <summary>
        /// Gets the time string round down. Round down time 11:36 would be 11:35
        /// </summary>
        /// <param name="timespan">The timespan.</param>
        /// <returns></returns>
        public static string GetTimeStringRoundDown(TimeSpan timespan)
        {
            // One day is added before one minute is subtracted so that midnight wraps to the
            // previous evening: 00:00 becomes 1.00:00, then 23:59, giving "23:59". Subtracting
            // first would leave a negative span whose Minutes is -1.
            var newTimespan = timespan.Add(new TimeSpan(1, 0, 0, 0)).Subtract(new TimeSpan(0, 1, 0));
            return $"{newTimespan.Hours:00}:{newTimespan.Minutes:00}";
        }

        /// <summary>
        /// GetMinutesOfDayTimeString
        /// </summary>
        /// <param name="timespan"></param>
        /// <returns></returns>
        public static string GetMinutesOfDayTimeString(TimeSpan timespan)
        {
            // Minutes since midnight from the Hours and Minutes components: 13:30 gives "810".
            // Days and seconds are ignored, so a non-negative span gives 0 to 1439.
            int minutes = 0;
            minutes = timespan.Hours * 60 + timespan.Minutes;
            return minutes.ToString();
        }

        /// <summary>
        /// Gets the minutes of day time string round down.
        /// </summary>
        /// <param name="timespan">The timespan.</param>
        /// <returns></returns>
        public static string GetMinutesOfDayTimeStringRoundDown(TimeSpan timespan)
        {
            int minutes = 0;
            // Adding 1439 and taking the remainder by 1440 moves back one minute and wraps at
            // midnight: 13:30 gives 809 and 00:00 gives 1439. It is the minutes-of-day form of
            // GetTimeStringRoundDown.
            minutes = (timespan.Hours * 60 + timespan.Minutes + 1439) % 1440;
            return minutes.ToString();
        }

        /// <summary>
        /// GetSecondsOfDayTimeString
        /// </summary>
        /// <param name="timespan"></param>
        /// <returns></returns>
        public static int GetSecondsOfDayTimeString(TimeSpan timespan)
        {
            // Seconds since midnight from Hours and Minutes only; the seconds component is
            // ignored, so 13:30:45 gives 48600. GetTimeSpanFromSecondsOfDay turns it back into a
            // span.
            int seconds= timespan.Hours * 3600 + timespan.Minutes * 60;
            return seconds;
        }

        /// <summary>
        /// Gets the time timespan.
        /// </summary>
        /// <param name="timespan">The timespan.</param>
        /// <returns></returns>
        public static TimeSpan GetTimeTimespan(string timespan)
        {
            try
            {
                // Takes the hour and minute from the first two colon-separated parts with seconds
                // set to zero, so "08:30" gives 08:30 and "08:30:15" also gives 08:30. The
                // TimeSpan constructor carries overflow into days, so "25:00" gives one day and
                // one hour.
                return new TimeSpan(int.Parse(timespan.Split(':')[0]), int.Parse(timespan.Split(':')[1]), 0);
            }
            catch (Exception ex)
            {
                // Any failure returns a zero span, identical to a parsed "00:00". Failures include
                // text without a colon, non-numeric parts and null.
                return new TimeSpan(0, 0, 0);
            }
        }

        /// <summary>
        /// Gets the time timespan am pm.
        /// </summary>
        /// <param name="timespan">The timespan.</param>
        /// <returns></returns>
        public static TimeSpan GetTimeTimespanAmPm(string timespan)
        {
            try
            {
                // The exact pattern is a 12-hour clock with minutes and an AM/PM designator and no
                // space, read with the invariant culture, so "07:45PM" gives 19:45. Only the time
                // of day is kept; the date ParseExact fills in is discarded.
                DateTime datetimeTime = DateTime.ParseExact(timespan,
                    "hh:mmtt",
                    System.Globalization.CultureInfo.InvariantCulture);

                return datetimeTime.TimeOfDay;
            }
            catch (Exception ex)
            {
                // Text that does not fit the pattern returns a zero span, the same as a parsed
                // "12:00AM".
                return new TimeSpan(0, 0, 0);
            }
        }

        /// <summary>
        /// Gets the time span from seconds of day.
        /// </summary>
        /// <param name="seconds">The seconds.</param>
        /// <returns></returns>
        public static TimeSpan GetTimeSpanFromSecondsOfDay(int seconds)
        {
            // The result is not wrapped at a day: 90000 seconds gives 1.01:00:00, whose Hours
            // component is 1.
            return TimeSpan.FromSeconds(seconds);
        }

        /// <summary>
        /// Gets the Router formatted device name.
        /// </summary>
        /// <param name="deviceName">The device name.</param>
        /// <returns></returns>
        public static string GetRouterFormattedDeviceName(string deviceName)
        {
            // Spaces and underscores become hyphens before the punctuation is removed, so word
            // boundaries survive. "Living Room TV (2)" becomes "Living-Room-TV-(2)" and then
            // "Living-Room-TV-2". Characters not in the list are kept, including letters, digits
            // and hyphens, and a null name throws.
            deviceName = deviceName.Replace(" ", "-");
            deviceName = deviceName.Replace("_", "-");
            deviceName = deviceName.Replace("'", "");
            deviceName = deviceName.Replace("!", "");
            deviceName = deviceName.Replace("/", "");
            deviceName = deviceName.Replace(":", "");
            deviceName = deviceName.Replace("(", "");
            deviceName = deviceName.Replace(")", "");
            deviceName = deviceName.Replace("£", "");
            deviceName = deviceName.Replace("&", "");
            deviceName = deviceName.Replace("\"", "");
            deviceName = deviceName.Replace(".", "");
            deviceName = deviceName.Replace("\\", "");
            deviceName = deviceName.Replace("*", "");
            deviceName = deviceName.Replace("[", "");
            deviceName = deviceName.Replace("]", "");
            deviceName = deviceName.Replace("=", "");
            deviceName = deviceName.Replace("+", "");
            deviceName = deviceName.Replace(",", "");
            deviceName = deviceName.Replace("|", "");
            deviceName = deviceName.Replace("`", "");
            deviceName = deviceName.Replace("¬", "");
            deviceName = deviceName.Replace("$", "");
            deviceName = deviceName.Replace("%", "");
            deviceName = deviceName.Replace("^", "");
            deviceName = deviceName.Replace("~", "");
            deviceName = deviceName.Replace("#", "");
            deviceName = deviceName.Replace("?", "");
            deviceName = deviceName.Replace(">", "");
            deviceName = deviceName.Replace("<", "");
            deviceName = deviceName.Replace("~", "");

            return deviceName;
        }

        /// <summary>
        /// Reverses the characters of given string.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns>Reverses the characters of string</returns>
        public static string Reverse(string text)
        {
            // Reverses by UTF-16 code unit. The 30-minute converters use it so that bit 0 of a
            // number lines up with the first character of a schedule string.
            char[] cArray = text.ToCharArray();
            Array.Reverse(cArray);
            return new string(cArray);
        }

        /// <summary>
        /// Inverts the binary string example 1101 = 0010
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns></returns>
        public static string InvertBinaryString(string text)
        {
            // '*' serves as a temporary marker: replacing '0' with '1' directly would let the
            // following '1' to '0' step undo it and turn everything into '0'. Example: "0110"
            // becomes "*11*", then "*00*", then "1001". A '*' already in the text ends up as '1',
            // and other characters pass through.
            return text.Replace('0', '*').Replace('1', '0').Replace('*', '1');
        }

        /// <summary>
        /// Determines whether the specified item is mac address.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>
        ///   <c>true</c> if the specified item is mac address; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsMacAddress(string item)
        {
            // Accepts text that contains a ':', '-' or '.' and is 17 characters long after
            // trimming, the length of six two-digit groups joined by five separators. The digits
            // themselves are not checked, and dotted groups of four such as "aabb.ccdd.eeff" (14
            // characters) give false.
            return (item.Contains(":") || item.Contains("-") || item.Contains(".")) && item.Trim().Length == 17;
        }

        /// <summary>
        /// Determines whether the specified item is ip address.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>
        ///   <c>true</c> if the specified item is ip address; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsIpAddress(string item)
        {
            // Unlike IsIpv4, null and empty input return false instead of reaching Split.
            if (string.IsNullOrEmpty(item))
            {
                return false;
            }

            // number of dots in the field comes out to number of dots - 1 (last result does not contain an ending '.' char
            var dotCount = item.Split('.').Length - 1;

            return dotCount == 3;
        }

        /// <summary>
        /// Determines whether [is wire type] [the specified item].
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="wireType">Type of the wire.</param>
        /// <returns>
        ///   <c>true</c> if [is wire type] [the specified item]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsWireType(string item, out WireType wireType)
        {
            // Case-insensitive substring test. "WIRED" is tried first, and since "WIRELESS" does
            // not contain "WIRED" the two words cannot be confused. When neither word appears,
            // wireType is set to Unknown and the method returns false.
            if (item.ToUpper().Contains("WIRED"))
            {
                wireType = WireType.Wired;
                return true;
            }

            if (item.ToUpper().Contains("WIRELESS"))
            {
                wireType = WireType.Wireless;
                return true;
            }

            wireType = WireType.Unknown;

            return false;
        }

        /// <summary>
        /// Determines whether the specified item is allowed.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="blocked">if set to <c>true</c> [blocked].</param>
        /// <returns>
        ///   <c>true</c> if the specified item is allowed; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsAllowed(string item, out bool blocked)
        {
            // The return value tells whether any keyword was found, and blocked tells which kind.
            // Checks run in the order ALLOW, DENY, BLOCK with case ignored, so text holding both
            // "Allow" and "Deny" counts as allowed. With no keyword the result is false and
            // blocked is false.
            if (item.ToUpper().Contains("ALLOW"))
            {
                blocked = false;
                return true;
            }

            if (item.ToUpper().Contains("DENY"))
            {
                blocked = true;
                return true;
            }

            if (item.ToUpper().Contains("BLOCK"))
            {
                blocked = true;
                return true;
            }

            blocked = false;
            return false;
        }
    }
}
