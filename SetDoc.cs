/*
 * Loads the application settings from an XML file beside the executable and saves them back, with
 * the two password fields encrypted only in the file. The constructor loads at once. After ReLoad,
 * appSettings holds decrypted values. Save encrypts them only inside the written document and
 * leaves the object unchanged.
 */
namespace Prescription
{
    using System;
    using System.IO;
    using System.Security.Cryptography;
    using System.Text;
    using System.Windows.Forms;
    using System.Xml.Linq;
    using System.Xml.Serialization;

    /// <summary>
    /// 設定ファイル(実行ファイルと同じフォルダのSetting.xml)の読込・保存
    /// </summary>
    public class SetDoc
    {
        public const string SETTING_FILE = "Setting.xml";

        public MySetting appSettings;

        public SetDoc()
        {
            ReLoad();
        }

        public static string SettingPath
        {
            get { return Path.Combine(Application.StartupPath, SETTING_FILE); }
        }

        public void ReLoad()
        {
            // Starting from a fresh default object means a missing file gives default settings
            // rather than leftovers from an earlier load.
            appSettings = new MySetting();
            if (File.Exists(SettingPath))
            {
                using (StreamReader sr = new StreamReader(SettingPath, Encoding.UTF8))
                {
                    appSettings = (MySetting)new XmlSerializer(typeof(MySetting)).Deserialize(sr);
                }
                // ファイルには暗号化した値を保存しているため、読込時の再暗号化を戻す
                appSettings.Pass = DecryptString(appSettings.Pass);
                appSettings.SSLPass = DecryptString(appSettings.SSLPass);
            }
        }

        public void Save()
        {
            XDocument doc = new XDocument();
            // Serializing into an XDocument first lets the two password elements be replaced
            // before anything reaches the file.
            using (var wr = doc.CreateWriter())
            {
                new XmlSerializer(typeof(MySetting)).Serialize(wr, appSettings);
            }
            doc.Root.Element("Pass").Value = EncryptString(appSettings.Pass);
            doc.Root.Element("SSLPass").Value = EncryptString(appSettings.SSLPass);
            doc.Save(SettingPath);
        }

        public static string EncryptString(string sValue)
        {
            if (string.IsNullOrEmpty(sValue))
            {
                return "";
            }
            // CurrentUser scope ties the bytes to the signed-in Windows account, so another user
            // cannot decrypt them; they are stored as Base64 text.
            byte[] data = ProtectedData.Protect(Encoding.UTF8.GetBytes(sValue), null, DataProtectionScope.CurrentUser);
            return Convert.ToBase64String(data);
        }

        public static string DecryptString(string sValue)
        {
            if (string.IsNullOrEmpty(sValue))
            {
                return "";
            }
            // Bad Base64, or data protected under another account, is logged and yields an empty
            // string instead of an exception.
            try
            {
                byte[] data = ProtectedData.Unprotect(Convert.FromBase64String(sValue), null, DataProtectionScope.CurrentUser);
                return Encoding.UTF8.GetString(data);
            }
            catch (Exception ex)
            {
                ErrorLog.Write("設定値の復号に失敗しました", ex, false);
                return "";
            }
        }
    }
}
