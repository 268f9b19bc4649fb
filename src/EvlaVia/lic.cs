/*
 * Manages a per-machine software licence whose settings are kept in the application's settings
 * store, keyed by a hard-drive identifier. The constructor loads the serial, company, user count
 * and trial start date, and marks this machine as logged in; Dispose marks it logged out. Serials
 * are uppercase letter strings built from an MD5 digest of "HD-company-usercount", wrapped in
 * random salt plus a one-letter checksum. Trial extension keys use the same scheme on "HD-days".
 * CheckShowForm puts it together at startup: the concurrent-user limit first, then the serial or,
 * failing that, the trial period, then an optional web check.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using System.Text;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
namespace EvlaVia
{
    public class lic : IDisposable
    {
        /// <summary>
        /// Shared instance read by CheckShowForm; it must be assigned before that method runs, or
        /// the call throws a NullReferenceException.
        /// </summary>
        public static lic Licence = null;
        public string HD = "";
        public string SerialNo = "";
        public string Company = "";
        public string AppName = "";
        public int UserCount = 2;
        public DateTime StartDate = new DateTime(2000, 1, 1);
        public int ExpiryDays = 90;
        public bool Logged = true;
        private Random _Rand = new Random();
        public lic(bool pLogged=true)
        {
            try
            {
                Logged = pLogged;
                try
                {
                    // If the drive number cannot be read, a fixed identifier is used, so all
                    // settings keys built from HD still resolve.
                    HD = memdb.main.GetHardDriveNumber("C");
                }
                catch (Exception)
                {
                    HD = "HD746298831029";
                }
                // The serial is stored under a key that includes HD, so a serial saved on one
                // drive is not found on another.
                SerialNo = taxi.Common.GetSetting("serial_" + HD,"").Replace("-","");
                Company = taxi.Common.GetSetting("company","");
                if (taxi.Common.GetSetting("lic_user", "") != "")
                {
                    // On a parse failure, TryParse sets UserCount to 0 rather than keeping the
                    // default of 2.
                    if (int.TryParse(taxi.Common.GetSetting("lic_user", ""), out UserCount))
                    {
                    }
                }
                AppName = Assembly.GetExecutingAssembly().GetName().Name;
                // On the first run, today's date is saved as the trial start, so the trial period
                // is counted from first use.
                if (taxi.Common.GetSetting("lic_start", "") == "")
                {
                    taxi.Common.SetSetting("lic_start", DateTime.Now.Date.ToString("yyyy/MM/dd"));
                    StartDate = DateTime.Now.Date;
                }
                else
                {
                    // On a parse failure, TryParse sets StartDate to DateTime.MinValue, which
                    // makes the trial look long expired.
                    if (DateTime.TryParse(taxi.Common.GetSetting("lic_start", ""), out StartDate))
                    {
                    }
                }
                AddLoggedUser();
            }
            catch (Exception)
            {
            }
        }
        public void Dispose()
        {
            RemoveLoggedUser();
        }

        public bool CheckGUID()
        {
            string GUID = "/a2a48a9f214f454caf431aa692f11052";
            return taxi.Common.CheckSystemParameter(GUID);
        }

        /// <summary>
        /// Returns the stored serial without its salt and checksum, or an empty string when the
        /// checksum letter does not match.
        /// </summary>
        public string GetKey()
        {
            
            if(IsValidKey(SerialNo.Replace("-","")))
                return RemoveSalt(SerialNo.Replace("-", ""));
            return "";
        }

        /// <summary>
        /// Accepts an extension key only if its unsalted body equals GetSerial of "HD-days" for
        /// this machine and the given day count. On success the trial start moves forward by pDays
        /// and is persisted, so GetDaysLeft grows by pDays.
        /// </summary>
        public bool ExpandExpiry(string pKey,int pDays)
        {
            bool result = false;
            if (string.IsNullOrEmpty(HD))
                return result;
            if (string.IsNullOrEmpty(pKey))
                return result;
            if (!IsValidKey(pKey.Replace("-", "")))
                return result;
            string Key = RemoveSalt(pKey.Replace("-",""));
            string PassPhase = string.Format("{0}-{1}", HD, pDays);
            if (string.Compare(GetSerial(PassPhase), Key, false) == 0)
            {
                result = true;
                StartDate = StartDate.AddDays(pDays);
                taxi.Common.SetSetting("lic_start", StartDate.ToString("yyyy/MM/dd"));
            }
            return result; ;
        }
        /// <summary>
        /// Counts days from the database server's date rather than the local clock. For example, 80
        /// days after the start with ExpiryDays 90 gives 10; after expiry the result is negative.
        /// </summary>
        public int GetDaysLeft()
        {
            DateTime ExpiryDate = StartDate.AddDays(ExpiryDays);
            DateTime CurrDate = taxi.Common.DBController.GetSystemDateTime().Date;
            return ExpiryDate.Subtract(CurrDate).Days;
        }
        public string GenerateExpandExpiry(int pDays)
        {
            string PassPhase = string.Format("{0}-{1}", HD, pDays);
            return AddSalt(GetSerial(PassPhase));
        }
        /// <summary>
        /// Uses the local clock. Returns true when today plus pOffset falls after the expiry date:
        /// with offset 0 once days left is negative, and with offset 7 once six or fewer days
        /// remain.
        /// </summary>
        public bool CheckExpiry(int pOffset=0)
        {
            DateTime ExpiryDate = StartDate.AddDays(ExpiryDays).Date;
            if (DateTime.Now.Date.AddDays(pOffset) > ExpiryDate)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Builds the pass phrase "HD-company-usercount" that a full serial is derived from; the
        /// overload below uses the loaded fields.
        /// </summary>
        public  string GetFinalKey(string pCompany,int pUserCount)
        {
            string PassPhase = string.Format("{0}-{1}-{2}", HD, pCompany,pUserCount.ToString());
            return PassPhase;
        }
        public string GetFinalKey()
        {
            string PassPhase = string.Format("{0}-{1}-{2}", HD, Company, UserCount.ToString());
            return PassPhase;
        }

        /// <summary>
        /// Valid only when the stored serial passes its checksum and its unsalted body equals
        /// GetSerial of the current pass phrase, so a change to the company or user count
        /// invalidates it.
        /// </summary>
        public bool CheckSerialOK()
        {
            bool result = false;
            if (string.IsNullOrEmpty(HD))
                return result;
            if (string.IsNullOrEmpty(SerialNo))
                return result;
            if (!IsValidKey(SerialNo.Replace("-","")))
                return result;
            string PassPhase = GetFinalKey();
            if (string.Compare(GetSerial(PassPhase), GetKey(), false) == 0)
            {
                result = true;
            }
            return result;
        }
        /// <summary>
        /// Checks the candidate against the supplied company and user count before anything is
        /// persisted. The serial is saved with its dashes, which later readers strip.
        /// </summary>
        public bool SaveSerial(string pSerial,string pCompany,int pUserCount)
        {
            bool result = false;
            if (string.IsNullOrEmpty(HD))
                return result;
            if (string.IsNullOrEmpty(pSerial))
                return result;
            if (!IsValidKey(pSerial.Replace("-", "")))
                return result;
            string Serial = RemoveSalt(pSerial.Replace("-", ""));
            string PassPhase = GetFinalKey(pCompany,pUserCount);
            if (string.Compare(GetSerial(PassPhase), Serial, false) == 0)
            {
                result = true;
                SerialNo = pSerial;
                Company = pCompany;
                UserCount = pUserCount;
                taxi.Common.SetSetting("serial_" + HD, pSerial);
                taxi.Common.SetSetting("company",pCompany);
                taxi.Common.SetSetting("lic_user", pUserCount.ToString());
            }
            return result;
        }
        /// <summary>
        /// Produces a salted serial for the current HD, company and user count; because the salt is
        /// random, repeated calls give different strings that all validate.
        /// </summary>
        public string GeneralSerial()
        {
            if (string.IsNullOrEmpty(HD))
                return "";
            string PassPhase = GetFinalKey();
            return AddSalt(GetSerial(PassPhase));
        }
        
        /// <summary>
        /// Hashes the phrase's UTF-8 bytes with MD5 and maps each of the 16 bytes to a letter. A
        /// byte is raised by 1 (255 stays), then 7 is added. For example, byte 0 gives z=8, which
        /// maps to 'I', and byte 30 gives z=38, then 38 mod 25 is 13, which maps to 'N'.
        /// </summary>
        private string GetSerial(string pName)
        {
            StringBuilder Serial = new StringBuilder();
            if (!string.IsNullOrEmpty(pName))
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    StreamWriter writer = new StreamWriter(stream);

                    foreach (char a in pName.ToCharArray())
                        writer.Write(a);
                    writer.Flush();

                    stream.Position = 0;
                    MD5 md5 = MD5.Create();
                    byte[] hash = md5.ComputeHash(stream);

                    foreach (byte x in hash)
                    {
                        byte n = x; if (n < 255) n = Convert.ToByte(n + 1);
                        char y = ' ';
                        int z = n + 7;
                        // Values up to 25 map directly to 'A'+z; larger ones wrap mod 25 into
                        // 'A'..'Y'.
                        if (z <= 25)
                        {
                            y = Convert.ToChar(z + 65);
                        }
                        else
                        {
                            y = Convert.ToChar((z % 25) + 65);
                        }
                        Serial.Append(y);
                    }
                }
            }
            return Serial.ToString();
        }

        /// <summary>
        /// The result is 4 salt letters, the key, 4 more salt letters, then a checksum letter over
        /// all of them; a 16-letter key gives 25 characters.
        /// </summary>
        private string AddSalt(string pKey)
        {
            if (string.IsNullOrEmpty(HD))
                return "";
            if (string.IsNullOrEmpty(pKey))
                return "";
            string salt1 = GetRandString(4);
            string salt2 = GetRandString(4);
            string Key = salt1 + pKey + salt2;
            Key = Key + GetHash(Key);
            return Key;
        }

        /// <summary>
        /// Strips the 4 leading salt letters and the last 5 (4 salt letters plus the checksum); a
        /// key of exactly 9 characters yields an empty string.
        /// </summary>
        private string RemoveSalt(string pKey)
        {
            if (string.IsNullOrEmpty(HD))
                return "";
            if (string.IsNullOrEmpty(pKey))
                return "";
            if (pKey.Length < 9)
                return "";
            string Key = pKey;
            Key = Key.Substring(4);
            Key = Key.Substring(0, Key.Length - 5);
            return Key;
        }

        private string GetRandString(int pCount)
        {
            StringBuilder str = new StringBuilder();
            for (int ii = 0; ii < pCount; ii++)
            {
                // The upper bound of Next is exclusive, so the letters range over 'A'..'Y'.
                str.Append((char)_Rand.Next(65, 90));
            }
            return str.ToString();
        }
        /// <summary>
        /// Sums the character codes and maps the total to one letter. For example, "AB" gives
        /// 65+66=131, and 131 mod 25 is 6, which maps to 'G'. An empty string gives 'A'.
        /// </summary>
        private char GetHash(string pValue)
        {
            int hash = 0;
            foreach (char ch in pValue.ToCharArray())
            {
                hash += Convert.ToInt32(ch);
            }
            if (hash <= 25)
            {
                return Convert.ToChar(hash + 65);
            }
            else
            {
                return Convert.ToChar((hash % 25) + 65);
            }
        }

        /// <summary>
        /// Dashes are removed first, then the last character must equal GetHash of everything
        /// before it; only the checksum is checked, not the serial body.
        /// </summary>
        public bool IsValidKey(string pKey)
        {
            if (string.IsNullOrEmpty(pKey))
                return false;
            if (pKey.Length <= 1)
                return false;
            pKey = pKey.Replace("-","");
            return (pKey[pKey.Length - 1] == GetHash(pKey.Substring(0, pKey.Length - 1)));
        }
        public void AddLoggedUser()
        {
            if(Logged)
                taxi.Common.SetSetting("logged_" + HD, "1");
        }
        public void RemoveLoggedUser()
        {
            if(Logged)
                taxi.Common.SetSetting("logged_" + HD, "0");
        }
        /// <summary>
        /// Counts other machines whose logged_ setting is '1' by excluding this machine's own key;
        /// single quotes in HD are doubled for the SQL literal.
        /// </summary>
        public int GetLoggedUserCount()
        {
            string SQL = string.Format("select count(SET_Value) from [Settings] where SET_Value = '1' and SET_Key like 'logged_%' and SET_Key <> 'logged_{0}' ", (HD ?? "").Replace("'", "''"));
            int result = taxi.Common.DBController.ExecuteScalar<int>(SQL,0);
            return result;
        }
        /// <summary>
        /// This machine is counted as one more user. For example, with UserCount 2 and two others
        /// logged in, 3 &gt; 2 means the limit is exceeded.
        /// </summary>
        public bool IsExceedMaxUser()
        {
            return (GetLoggedUserCount() + 1) > UserCount;
        }
        public bool ClearLogged()
        {
            return taxi.Common.DBController.ExecuteQuery("delete from [Settings] where SET_Key like 'logged_%'");
        }

        /// <summary>
        /// Deletes every licence-related setting, including the trial start, so the next
        /// constructor run starts a new trial.
        /// </summary>
        public bool ClearLicense()
        {
            bool result = false;
            result = taxi.Common.DBController.ExecuteQuery(@"delete from [Settings] 
                                                        where SET_Key = 'lic_start'
                                                        or SET_Key = 'company'
                                                        or SET_Key = 'lic_user'
                                                        or SET_Key like 'serial_%'
                                                        or SET_Key like 'logged_%'
                                                        ");

            return result;
        }
        /// <summary>
        /// Returns an empty string when the check passes, otherwise the error text.
        /// </summary>
        public string CheckWebLicense()
        {
            string pErrorMessage = "";
            bool result = CheckWebLicense(ref pErrorMessage);
            if (result)
            {
                return "";
            }
            return pErrorMessage;
        }
        /// <summary>
        /// Passes whenever lic_web is not "1". Otherwise it fails unless the server replies
        /// "code,message" with code "0". The message part is copied out on success as well, and
        /// exceptions are turned into their message text.
        /// </summary>
        public bool CheckWebLicense(ref string pErrorMessage)
        {
            bool result = true;
            if (taxi.Common.GetSetting("lic_web", "0") == "1")
            {
                string RequestURL = "";
                string URL = string.Format("http://www.licserver.example/memdb/general/server/checklicense.php?lic={0}&hd={1}&user={2}&comp={3}&app={4}",SerialNo,HD,UserCount,Company,AppName);
                if (memdb.main.INIFile.ContainsKey("requesturl"))
                    RequestURL = memdb.main.INIFile["requesturl"];
                if (!string.IsNullOrEmpty(RequestURL))
                {
                    // An INI "requesturl" entry replaces the default server base while keeping the
                    // path tail and query.
                    URL = URL.Replace("http://www.licserver.example/memdb/general/server", RequestURL);
                }
                try
                {
                    result = false;
                    using (System.Net.WebClient wc = new System.Net.WebClient())
                    {
                        wc.Encoding = Encoding.UTF8;
                        string retstr = wc.DownloadString(URL);
                        if (!string.IsNullOrEmpty(retstr))
                        {
                            if (retstr.IndexOf(",") >= 0)
                            {
                                string[] array = retstr.Split(",".ToArray());
                                pErrorMessage = array[1];
                                if (array[0] == "0")
                                {
                                    result = true;
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    pErrorMessage =  ex.Message;
                }
            }
            return result;
        }
        /// <summary>
        /// Works on the shared Licence. The user limit is checked first. When no valid serial is
        /// present, the trial rules apply: the user is blocked after expiry (message: trial period
        /// over) and warned (message: trial days remaining) when six or fewer days remain. A valid
        /// serial is then checked on the web.
        /// </summary>
        public bool CheckShowForm()
        {
            bool Result = true;
            if (Licence.IsExceedMaxUser())
            {
                // Message: the user limit has been reached; log out of other computers and try
                // again.
                taxi.Common.ShowMessage(string.Format("已經超越用戶上限: {0}，請登出其他電腦後再嘗試登入。", Licence.UserCount), EvlaViaCore.General.Message.MessageType.Error);
                Result = false;
            }
            if (Result)
            {
                if (!Licence.CheckSerialOK())
                {
                    if (Licence.CheckExpiry())
                    {
                        taxi.Common.ShowMessage(string.Format("試用期已過！請聯絡 Brightline http://www.brightline.example 取得有效 License，以便繼續使用系統。", Licence.GetDaysLeft()), EvlaViaCore.General.Message.MessageType.Error);
                        Result = false;
                    }
                    else if (Licence.CheckExpiry(7))
                    {
                        taxi.Common.ShowMessage(string.Format("剩餘試用日數︰{0}\r\n\r\n請聯絡 Brightline http://www.brightline.example 取得有效 License，以便繼續使用系統。", Licence.GetDaysLeft()), EvlaViaCore.General.Message.MessageType.Error);
                    }
                }
                else
                {
                    string message = Licence.CheckWebLicense();
                    if (!string.IsNullOrEmpty(message))
                    {
                        taxi.Common.ShowMessage(message, EvlaViaCore.General.Message.MessageType.Error);
                        Result = false;
                    }
                }
            }
            return Result;
        }
    }


}
