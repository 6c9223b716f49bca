/*
 * Decides at program start whether the user may go on, using a license state kept under
 * HKEY_CLASSES_ROOT\Interface in a subkey named by a GUID-shaped string derived from the program
 * name. PassOrExit loops: it re-reads the state, returns Pass at once when registered, and
 * otherwise shows the try/buy dialog and acts on the chosen button until the user tries or exits.
 * Three subkeys hold the state: TypeLib holds the registered marker, ProxyStubClsid the first-use
 * date encoded as a GUID string, and ProxyStubClsid32 an expired marker written once the trial
 * runs out. The static helpers build and parse these GUID strings.
 */
using System;
using System.Text;
using System.Xml;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Registration
{
    public class RegistrationCore
    {
        public enum RegistrationStates { UnregisteredTrialNotExpired, UnregisteredTrialExpired, Registered };
        public enum SelectorStates { Pass, Exit };
        /// <summary>
        /// Both dialogs are kept across loop turns and are rebuilt only after they have been
        /// disposed.
        /// </summary>
        TryBuyForm tryBuyForm;
        RegForm regForm;
        string programName;
        int trialPeriodInDays;
        string padURL;

        public RegistrationCore(string programName, int trialPeriodInDays, string padURL)
        {
            this.programName = programName;
            this.trialPeriodInDays = trialPeriodInDays;
            this.padURL = padURL;
        }

        /// <summary>
        /// Loads the PAD XML with DTDs ignored and no resolver, and returns the first
        /// Application_Order_URL text. Any failure, such as a network error, bad XML or a missing
        /// element (nodeList[0] is then null), is swallowed and yields an empty string. The
        /// parameter is used, not the field; PassOrExit passes the field.
        /// </summary>
        public string GetOrderInfo(string padURL)
        {
            string str = "";
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.DtdProcessing = DtdProcessing.Ignore;
                settings.XmlResolver = null;
                using (XmlReader reader = XmlReader.Create(padURL, settings))
                {
                    xmlDoc.Load(reader);
                }
                XmlNodeList nodeList = xmlDoc.GetElementsByTagName("Application_Order_URL");
                str = nodeList[0].InnerText;
            }
            catch
            { }
            return str;
        }

        public SelectorStates PassOrExit()
        {
            // The registry is read again on every turn, so once RegForm has recorded a
            // registration the next turn returns Pass.
            while (true)
            {
                if (GetCurrentRegistrationState() == RegistrationStates.Registered)
                    return SelectorStates.Pass;

                if (tryBuyForm == null || tryBuyForm.IsDisposed)
                    tryBuyForm = new TryBuyForm(programName, trialPeriodInDays, GetSoftwareUseTimeInDays(), GetCurrentRegistrationState());

                tryBuyForm.Clear();
                tryBuyForm.ShowDialog();

                switch (tryBuyForm.Button)
                {
                    case TryBuyForm.Buttons.Exit:
                        {
                            return SelectorStates.Exit;
                        }
                    // No button chosen is handled the same as Exit.
                    case TryBuyForm.Buttons.None:
                        {
                            return SelectorStates.Exit;
                        }
                    case TryBuyForm.Buttons.Try:
                        {
                            return SelectorStates.Pass;
                        }
                    case TryBuyForm.Buttons.Buy:
                        {
                            string str = GetOrderInfo(padURL);
                            Uri orderUri;
                            // Only an absolute http or https order URL is opened. An empty or
                            // other string shows the connection warning, and in both cases the
                            // loop then shows the dialog again.
                            if (str != "" && Uri.TryCreate(str.Trim(), UriKind.Absolute, out orderUri)
                                && (orderUri.Scheme == Uri.UriSchemeHttp || orderUri.Scheme == Uri.UriSchemeHttps))
                            {
                                System.Diagnostics.Process.Start(orderUri.AbsoluteUri);
                            }
                            else
                            {
                                MessageBox.Show("Please check the Internet connection!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                            // This break leaves only the switch; the while loop goes on and
                            // re-checks the state.
                            break;
                        }
                    case TryBuyForm.Buttons.Register:
                        {
                            // After the registration dialog closes, the loop re-checks the
                            // registry instead of trusting the dialog's outcome.
                            if (regForm == null || regForm.IsDisposed)
                                regForm = new RegForm(programName);

                            regForm.Clear();
                            regForm.ShowDialog();
                            break;
                        }
                }
            }
        }

        RegistrationStates GetCurrentRegistrationState()
        {
            // Registration is checked first, so a registered copy is never reported as expired;
            // when neither marker is present the state defaults to trial not expired.
            RegistrationStates registrationState = RegistrationStates.UnregisteredTrialNotExpired;
            if (IsRegistered())
                registrationState = RegistrationStates.Registered;
            else if (IsTrialPeriodExpired())
                registrationState = RegistrationStates.UnregisteredTrialExpired;
            return registrationState;
        }

        bool IsRegistered()
        {
            bool registered = false;
            // OpenSubKey returns null for a missing key, which counts as unregistered. Only a
            // ClassID equal to the GUID string of "Registered" counts as registered.
            RegistryKey software = Registry.ClassesRoot.OpenSubKey("Interface" + "\\" + RegistrationCore.StringToGuidString(programName) + "\\" + "TypeLib");
            if (software != null && (string)software.GetValue("ClassID") == RegistrationCore.StringToGuidString("Registered"))
                registered = true;
            return registered;
        }

        bool IsTrialPeriodExpired()
        {
            bool expired = false;
            // This call also records today as the first-use date if none has been stored yet, so
            // it runs before the expired-marker check.
            bool trialTimeExpired = GetSoftwareUseTimeInDays() >= trialPeriodInDays;
            RegistryKey software = Registry.ClassesRoot.OpenSubKey("Interface" + "\\" + RegistrationCore.StringToGuidString(programName) + "\\" + "ProxyStubClsid32");
            // The expired marker is written only when the day count reaches the trial length, e.g.
            // day 30 of a 30-day trial. Once written it is read regardless of the current date, so
            // later calls keep reporting expired.
            if (software == null)
            {
                if (trialTimeExpired)
                {
                    software = Registry.ClassesRoot.CreateSubKey("Interface" + "\\" +
                        RegistrationCore.StringToGuidString(programName) + "\\" + "ProxyStubClsid32");
                    software.SetValue("ClassID", RegistrationCore.StringToGuidString("Expired"));
                }
            }
            if (software != null && (string)software.GetValue("ClassID") == RegistrationCore.StringToGuidString("Expired"))
                expired = true;
            return expired;
        }

        private int GetSoftwareUseTimeInDays()
        {
            // The first call creates the key with today's date; later calls return the whole days
            // since that date, so a date stored 30 days ago gives 30.
            RegistryKey software = Registry.ClassesRoot.OpenSubKey("Interface" + "\\" + RegistrationCore.StringToGuidString(programName) + "\\" + "ProxyStubClsid");
            if (software == null)
            {
                software = Registry.ClassesRoot.CreateSubKey("Interface" + "\\" +
                    RegistrationCore.StringToGuidString(programName) + "\\" + "ProxyStubClsid");
                software.SetValue("ClassID", RegistrationCore.DateToGuidString(System.DateTime.Today));
            }
            DateTime dateTime = RegistrationCore.GuidStringToDate((string)software.GetValue("ClassID"));
            TimeSpan timeSpan = System.DateTime.Today.Subtract(dateTime);
            return timeSpan.Days;
        }

        public static string DateToGuidString(System.DateTime dateTime)
        {
            // The year plus an offset fills the third group, and the day and month plus offsets
            // fill the first two bytes of the fourth group; every other field is constant. Day 15,
            // for example, becomes byte 42 (0x2A).
            Guid guid = new Guid(739765647, 20816, (short)(14664 + dateTime.Year), (byte)(dateTime.Day + 27),
                (byte)(dateTime.Month + 58), 23, 183, 82, 172, 16, 114);
            // The upper-cased form in braces is 38 characters long, which is the layout
            // GuidStringToDate indexes into.
            return "{" + guid.ToString().ToUpper() + "}";

        }

        public static System.DateTime GuidStringToDate(string dateString)
        {
            // After the opening brace, index 15 starts the third group's four hex digits and index
            // 20 the fourth group's first two bytes, undoing the offsets added in
            // DateToGuidString. A string in any other layout throws from Parse or from the
            // DateTime constructor.
            int year = int.Parse(dateString.Substring(15, 4), System.Globalization.NumberStyles.HexNumber) - 14664;
            int day = int.Parse(dateString.Substring(20, 2), System.Globalization.NumberStyles.HexNumber) - 27;
            int month = int.Parse(dateString.Substring(22, 2), System.Globalization.NumberStyles.HexNumber) - 58;
            return new DateTime(year, month, day);

        }

        /// <summary>
        /// An empty input returns an empty string. Otherwise each of Encoder's 12 characters
        /// becomes hex and is appended after a constant first group. Encoder yields only digits and
        /// letters, codes 0x30 and up, so each gives exactly two hex digits, and the groups come
        /// out 4-4-4-12 like a GUID.
        /// </summary>
        public static string StringToGuidString(string theString)
        {
            string str = "";

            if (theString.Length > 0)
            {
                string encodingName = Encoder(theString);

                str = "{";
                str += "2C17ED8F";
                str += "-";
                str += ((byte)(encodingName[0])).ToString("X");
                str += ((byte)(encodingName[1])).ToString("X");
                str += "-";
                str += ((byte)(encodingName[2])).ToString("X");
                str += ((byte)(encodingName[3])).ToString("X");
                str += "-";
                str += ((byte)(encodingName[4])).ToString("X");
                str += ((byte)(encodingName[5])).ToString("X");
                str += "-";
                str += ((byte)(encodingName[6])).ToString("X");
                str += ((byte)(encodingName[7])).ToString("X");
                str += ((byte)(encodingName[8])).ToString("X");
                str += ((byte)(encodingName[9])).ToString("X");
                str += ((byte)(encodingName[10])).ToString("X");
                str += ((byte)(encodingName[11])).ToString("X");
                str += "}";
            }
            return str;
        }

        /// <summary>
        /// Folds every character into twelve int accumulators by XOR with the key, with the table
        /// entry for the character code and with the table entry for the position modulo 256. It
        /// then maps each accumulator to one character. The tables are rebuilt on each call, so
        /// equal inputs always give equal 12-character outputs; an empty input gives an empty
        /// string.
        /// </summary>
        public static string Encoder(string str)
        {
            int[] codTable0 = {
                652458459, 301086568, 1071614496, 1490770533, 113814814, 884342742, 1303498779, 952126888,
                1722654816, 2141810853, 764855134, 1535383062, 1184011171, 1603167208, 226211489, 996739417,
                1415895454, 38939735, 1835051491, 106723881, 877251809, 1647779737, 2066935774, 689980055,
                338608164, 757764201, 1528292129, 151336410, 1947448166, 1341020375, 989648484, 1760176412,
                31848802, 802376730, 451004839, 1992060695, 1640688804, 263733085, 682889122, 1453417050,
                1102045159, 495617368, 144245477, 914773405, 563401514, 2104457370, 1753085479, 376129760,
                795285797, 1565813725, 1214441834, 608014043, 256642152, 1027170080, 1446326117, 69370398,
                1865482154, 1259054363, 907682472, 1678210400, 301254681, 720410718, 369038827, 1139566755,
                1558722792, 181767073, 952295001, 1371451038, 1020079147, 1790607075, 62279465, 832807393,
                1603335321, 2022491358, 1671119467, 294163748, 1064691676, 1483847713, 106891994, 1903003750,
                174676140, 945204068, 1715731996, 2134888033, 757932314, 406560423, 825716460, 1596244388,
                219288669, 638444706, 1408972634, 1057600743, 1828128671, 99801061, 870328989, 518957098,
                2060012954, 1708641063, 331685344, 750841381, 1521369309, 1169997418, 563569627, 212197736,
                982725664, 1401881701, 24925982, 1821037738, 444082019, 863238056, 1633765984, 1282394093,
                675966302, 324594411, 1095122339, 1514278376, 137322657, 1933434413, 1327006622, 975634731,
                1746162659, 17835049, 788362977, 436991086, 1207519014, 1626675051, 249719332, 1020247260,
                1439403297, 1088031406, 1858559334, 130231724, 900759652, 1671287580, 2090443617, 1739071726,
                362116007, 781272044, 1551799972, 174844253, 1970956009, 242628399, 1013156327, 1783684255,
                55356645, 825884573, 474512682, 893668719, 1664196647, 287240928, 706396965, 1476924893,
                1125553002, 1544709039, 167753320, 938281248, 586909357, 2127965213, 1776593322, 399637603,
                818793640, 1589321568, 1237949677, 631521886, 280149995, 1050677923, 1469833960, 92878241,
                1888989997, 1282562206, 931190315, 1701718243, 1350346352, 743918561, 392546670, 1163074598,
                1582230635, 205274916, 2001386672, 1394958881, 1043586990, 1814114918, 85787308, 856315236,
                504943345, 2045999201, 1694627310, 317671591, 1088199519, 1507355556, 1155983665, 1926511593,
                198183983, 968711911, 1739239839, 10912229, 1807023985, 430068266, 849224303, 1619752231,
                242796512, 661952549, 310580658, 1081108586, 1500264623, 123308904, 893836832, 542464941,
                961620978, 1732148906, 355193187, 774349224, 1544877152, 1193505261, 1612661298, 235705579,
                1006233507, 1425389544, 48433825, 1844545581, 116217971, 886745899, 1657273827, 1305901936,
                699474145, 348102254, 1118630182, 1537786219, 160830500, 1956942256, 1350514465, 999142574,
                1769670502, 41342892, 811870820, 460498929, 2001554785, 1650182894, 273227175, 2069338931,
                1462911140, 1111539249, 1882067177, 153739567, 924267495, 572895604, 2113951460, 1762579569,
                385623850, 804779887, 1575307815, 1223935924, 617508133, 266136242, 1036664170, 1807192098
                };

            int[] key = {
                1461911051, 1881067088, 504111369, 152739478, 1693795334, 1342423443,
                2112951371, 384623761, 1155151689, 803779798, 1574307726, 1993463763
                };

            int[] codTable1 = {
                220691737, 1761747593, 1410375702, 33419983, 452576020, 1223103948,
                871732057, 265304266, 2061416022, 684460303, 333088412, 1874144268
                };

            string s = "";
            StringBuilder SBuilder = new StringBuilder();

            if (str.Length > 0)
            {
                int tblStr;
                for (int i = 0; i < str.Length; i++)
                    for (int j = 0; j < 12; j++)
                    {
                        // Convert.ToByte throws for characters above code 255, so such input makes
                        // Encoder fail.
                        tblStr = Convert.ToByte(str[i]);
                        codTable1[j] = codTable1[j] ^ key[j];
                        codTable1[j] = codTable1[j] ^ codTable0[tblStr];
                        codTable1[j] = codTable1[j] ^ codTable0[i % 256];
                    }
                for (int i = 0; i < 12; i++)
                {
                    // All table and key values are nonnegative, so the XORed accumulators stay
                    // nonnegative and the remainders pick valid characters. For example,
                    // 1874144268 has remainder 0 modulo 3 and 8 modulo 10, so it maps to the digit
                    // '8'.
                    switch (codTable1[i] % 3)
                    {
                        case 0:
                            SBuilder.Append(Convert.ToChar(codTable1[i] % 10 + 48));
                            break;
                        case 1:
                            SBuilder.Append(Convert.ToChar(codTable1[i] % 26 + 65));
                            break;
                        case 2:
                            SBuilder.Append(Convert.ToChar(codTable1[i] % 26 + 97));
                            break;
                    } //switch
                } //for
            }
            s = SBuilder.ToString();
            return s;
        }

    }
}
