/*
 * Holds the application's settings in one object: each private field is paired with a public
 * get/set property, and the constructor gives every field its default. Most properties pass values
 * straight through. Pass and SSLPass instead store what SetDoc.EncryptString returns and hand back
 * what SetDoc.DecryptString returns. The last PIN is encrypted and decrypted only through
 * GetLastPin and SetLastPin, while its LastPIN property exposes the stored form unchanged. No
 * property validates or copies what it is given, so arrays, lists and strings are held exactly as
 * passed.
 */
namespace Prescription
{
    using System.Collections.Generic;
    using System.Drawing;

    #region 設定クラス
    /// <summary>
    /// アプリケーション設定データ
    /// </summary>
    public class MySetting
    {
        #region privateメンバー変数
        /// <summary>
        /// The directory settings (_CSVDir through _ResDir, _YakurekiPDFDir, _HikaePDFDir and
        /// _BackupDir) are plain strings, and nothing in this class checks that a path exists or
        /// how it ends.
        /// </summary>
        private string _CSVDir;

        private string _FaceDir;

        private string _ReqDir;

        private string _ResDir;

        private bool _UseFace;

        private bool _UseORCA;

        private string _Host;

        /// <summary>
        /// _Port is a string, unlike _AdapterPort and _ServicePort, which are int, so any text can
        /// be stored here and any conversion to a number has to happen where it is used.
        /// </summary>
        private string _Port;

        private string _User;

        /// <summary>
        /// _Pass holds the text returned by SetDoc.EncryptString, not the value a caller assigned;
        /// only the Pass getter turns it back.
        /// </summary>
        private string _Pass;

        private bool _UseSSL;

        private string _SSLFile;

        /// <summary>
        /// _SSLPass is kept in the same encrypted form as _Pass, written and read only through the
        /// SSLPass property.
        /// </summary>
        private string _SSLPass;

        private string _HospCode;

        private bool _ChkDouitsu;

        private string _YakurekiPDFDir;

        private bool _ChkYakureki;

        private bool _ChkChofuku;

        private bool _ChkTouroku;

        /// <summary>
        /// _ViewChofuku, _PinCash, _DelBackup, _Interval, _Month and _TimeOutCount are decimal
        /// rather than int, so fractional values can be held even though the constructor gives all
        /// of them whole-number defaults.
        /// </summary>
        private decimal _ViewChofuku;

        private string _HikaePDFDir;

        private bool _AutoHikae;

        private bool _AutoPrint;

        private string _Printer;

        private bool _ChkKensho;

        private int _ShomeiAppliIndex;

        /// <summary>
        /// _ShomeiAppliIndex2 starts at -1, whereas _ShomeiAppliIndex starts at 0, and nothing in
        /// this class links the two.
        /// </summary>
        private int _ShomeiAppliIndex2;

        private bool _ChkPIN;

        private decimal _PinCash;

        private bool _ChkBackup;

        private string _BackupDir;

        private decimal _DelBackup;

        private bool _ChkCreate;

        private bool _ChkInterval;

        private decimal _Interval;

        private bool _AutoStart;

        private bool _ChkBalloon;

        private bool _ChkMsgbox;

        private bool _ChkTrace;

        private bool _ChkResSave;

        private bool _SendJson;

        private bool _RecvJson;

        private bool _SJIS;

        /// <summary>
        /// The six Size fields hold a value type, so every read through their properties yields a
        /// copy rather than the stored instance.
        /// </summary>
        private Size _MainFrmSize;

        private Size _ChkFrmSize;

        private Size _KnrFrmSize;

        private Size _CziFrmSize;

        private Size _Sch1FrmSize;

        private Size _Sch2FrmSize;

        /// <summary>
        /// The nine int[] fields are reference types, shared with whoever reads or assigns them
        /// through the properties.
        /// </summary>
        private int[] _MainSyoListCol;

        private int[] _MainChkListCol;

        private int[] _MainSkkListCol;

        private int[] _SyoListCol;

        private int[] _ChkListCol;

        private int[] _KnrListCol;

        private int[] _CziListCol;

        private int[] _Sch1ListCol;

        private int[] _Sch2ListCol;

        private string _FileIdent;

        private decimal _Month;

        private bool _SaveShohou;

        private bool _SaveCheck;

        private bool _SaveShikaku;

        private bool _SaveChozai;

        private bool _ChkSayuu;

        private bool _ChkAutoOpen;

        private bool _ChkHanyo;

        private decimal _TimeOutCount;

        private string _MelsignExe;

        private string _ShomeiID;

        private string _ShomeiName;

        /// <summary>
        /// _ShomeiList starts as an empty list, so a fresh object can be enumerated or added to
        /// without a null check; _ShomeiListFlg is a separate bool that no code here ties to the
        /// list's contents.
        /// </summary>
        private List<Shomeisha> _ShomeiList;

        private bool _ShomeiListFlg;

        private string _LastID;

        /// <summary>
        /// _LastPIN stores the encrypted text written by SetLastPin, and the LastPIN property reads
        /// and writes that stored form unchanged.
        /// </summary>
        private string _LastPIN;

        private string _LastTime;

        /// <summary>
        /// _AdapterPort and _ServicePort are int with defaults of 3000 and 5000; nothing here keeps
        /// them within 0 to 65535 or stops them from being equal.
        /// </summary>
        private int _AdapterPort;

        private int _ServicePort;

        private int _RemoteWait;

        private int _NoWindowCount;

        private bool _UseTokenLogout;
        #endregion

        #region CSVDir
        /// <summary>
        /// CSVDir
        /// </summary>
        public string CSVDir
        {
            get { return _CSVDir; }
            set { _CSVDir = value; }
        }
        #endregion

        #region FaceDir
        /// <summary>
        /// FaceDir
        /// </summary>
        public string FaceDir
        {
            get { return _FaceDir; }
            set { _FaceDir = value; }
        }
        #endregion

        #region ReqDir
        /// <summary>
        /// ReqDir
        /// </summary>
        public string ReqDir
        {
            get { return _ReqDir; }
            set { _ReqDir = value; }
        }
        #endregion

        #region ResDir
        /// <summary>
        /// ResDir
        /// </summary>
        public string ResDir
        {
            get { return _ResDir; }
            set { _ResDir = value; }
        }
        #endregion

        #region UseFace
        /// <summary>
        /// UseFace
        /// </summary>
        public bool UseFace
        {
            get { return _UseFace; }
            set { _UseFace = value; }
        }
        #endregion

        #region UseORCA
        /// <summary>
        /// UseORCA
        /// </summary>
        public bool UseORCA
        {
            get { return _UseORCA; }
            set { _UseORCA = value; }
        }
        #endregion

        #region Host
        /// <summary>
        /// Host
        /// </summary>
        public string Host
        {
            get { return _Host; }
            set { _Host = value; }
        }
        #endregion

        #region Port
        /// <summary>
        /// Port
        /// </summary>
        public string Port
        {
            // Returns whatever text was last set; the default empty string is not replaced by any
            // number here.
            get { return _Port; }
            set { _Port = value; }
        }
        #endregion

        #region User
        /// <summary>
        /// User
        /// </summary>
        public string User
        {
            get { return _User; }
            set { _User = value; }
        }
        #endregion

        #region Pass
        /// <summary>
        /// Pass
        /// </summary>
        public string Pass
        {
            // Each read runs SetDoc.DecryptString on _Pass, so the plain value is produced anew on
            // every call and is never held in this object.
            get { return SetDoc.DecryptString(_Pass); }
            // Encrypts before storing, so _Pass never holds the value handed in; a set followed by
            // a get gives the same text back only if DecryptString reverses EncryptString.
            set { _Pass = SetDoc.EncryptString(value); }
        }
        #endregion

        #region UseSSL
        /// <summary>
        /// UseSSL
        /// </summary>
        public bool UseSSL
        {
            get { return _UseSSL; }
            set { _UseSSL = value; }
        }
        #endregion

        #region SSLFile
        /// <summary>
        /// SSLFile
        /// </summary>
        public string SSLFile
        {
            get { return _SSLFile; }
            set { _SSLFile = value; }
        }
        #endregion

        #region SSLPass
        /// <summary>
        /// SSLPass
        /// </summary>
        public string SSLPass
        {
            // Same read path as Pass, applied to _SSLPass.
            get { return SetDoc.DecryptString(_SSLPass); }
            // Same write path as Pass, so the stored field differs from the text the caller
            // passed.
            set { _SSLPass = SetDoc.EncryptString(value); }
        }
        #endregion

        #region HospCode
        /// <summary>
        /// HospCode
        /// </summary>
        public string HospCode
        {
            get { return _HospCode; }
            set { _HospCode = value; }
        }
        #endregion

        #region ChkDouitsu
        /// <summary>
        /// ChkDouitsu
        /// </summary>
        public bool ChkDouitsu
        {
            get { return _ChkDouitsu; }
            set { _ChkDouitsu = value; }
        }
        #endregion

        #region YakurekiPDFDir
        /// <summary>
        /// YakurekiPDFDir
        /// </summary>
        public string YakurekiPDFDir
        {
            get { return _YakurekiPDFDir; }
            set { _YakurekiPDFDir = value; }
        }
        #endregion

        #region ChkYakureki
        /// <summary>
        /// ChkYakureki
        /// </summary>
        public bool ChkYakureki
        {
            get { return _ChkYakureki; }
            set { _ChkYakureki = value; }
        }
        #endregion

        #region ChkChofuku
        /// <summary>
        /// ChkChofuku
        /// </summary>
        public bool ChkChofuku
        {
            get { return _ChkChofuku; }
            set { _ChkChofuku = value; }
        }
        #endregion

        #region ChkTouroku
        /// <summary>
        /// ChkTouroku
        /// </summary>
        public bool ChkTouroku
        {
            get { return _ChkTouroku; }
            set { _ChkTouroku = value; }
        }
        #endregion

        #region ViewChofuku
        /// <summary>
        /// ViewChofuku
        /// </summary>
        public decimal ViewChofuku
        {
            // Defaults to 30 in the constructor; a set applies no lower or upper bound.
            get { return _ViewChofuku; }
            set { _ViewChofuku = value; }
        }
        #endregion

        #region HikaePDFDir
        /// <summary>
        /// HikaePDFDir
        /// </summary>
        public string HikaePDFDir
        {
            get { return _HikaePDFDir; }
            set { _HikaePDFDir = value; }
        }
        #endregion

        #region AutoHikae
        /// <summary>
        /// AutoHikae
        /// </summary>
        public bool AutoHikae
        {
            get { return _AutoHikae; }
            set { _AutoHikae = value; }
        }
        #endregion

        #region AutoPrint
        /// <summary>
        /// AutoPrint
        /// </summary>
        public bool AutoPrint
        {
            get { return _AutoPrint; }
            set { _AutoPrint = value; }
        }
        #endregion

        #region Printer
        /// <summary>
        /// Printer
        /// </summary>
        public string Printer
        {
            get { return _Printer; }
            set { _Printer = value; }
        }
        #endregion

        #region ChkKensho
        /// <summary>
        /// ChkKensho
        /// </summary>
        public bool ChkKensho
        {
            get { return _ChkKensho; }
            set { _ChkKensho = value; }
        }
        #endregion

        #region ShomeiIndex
        /// <summary>
        /// ShomeiAppliIndex
        /// </summary>
        public int ShomeiAppliIndex
        {
            get { return _ShomeiAppliIndex; }
            set { _ShomeiAppliIndex = value; }
        }
        #endregion

        #region ShomeiIndex2
        /// <summary>
        /// ShomeiAppliIndex2
        /// </summary>
        public int ShomeiAppliIndex2
        {
            // Accepts any int, including the -1 it starts with, and changing it leaves
            // ShomeiAppliIndex untouched.
            get { return _ShomeiAppliIndex2; }
            set { _ShomeiAppliIndex2 = value; }
        }
        #endregion

        #region ChkPIN
        /// <summary>
        /// ChkPIN
        /// </summary>
        public bool ChkPIN
        {
            get { return _ChkPIN; }
            set { _ChkPIN = value; }
        }
        #endregion

        #region PinCash
        /// <summary>
        /// PinCash
        /// </summary>
        public decimal PinCash
        {
            // Defaults to 8 and is stored as given, including zero and negative values.
            get { return _PinCash; }
            set { _PinCash = value; }
        }
        #endregion

        #region ChkBackup
        /// <summary>
        /// ChkBackup
        /// </summary>
        public bool ChkBackup
        {
            get { return _ChkBackup; }
            set { _ChkBackup = value; }
        }
        #endregion

        #region BackupDir
        /// <summary>
        /// BackupDir
        /// </summary>
        public string BackupDir
        {
            get { return _BackupDir; }
            set { _BackupDir = value; }
        }
        #endregion

        #region DelBackup
        /// <summary>
        /// DelBackup
        /// </summary>
        public decimal DelBackup
        {
            // Defaults to 30, the same as ViewChofuku, and is stored without checks.
            get { return _DelBackup; }
            set { _DelBackup = value; }
        }
        #endregion

        #region ChkCreate
        /// <summary>
        /// ChkCreate
        /// </summary>
        public bool ChkCreate
        {
            get { return _ChkCreate; }
            set { _ChkCreate = value; }
        }
        #endregion

        #region ChkInterval
        /// <summary>
        /// ChkInterval
        /// </summary>
        public bool ChkInterval
        {
            get { return _ChkInterval; }
            set { _ChkInterval = value; }
        }
        #endregion

        #region Interval
        /// <summary>
        /// Interval
        /// </summary>
        public decimal Interval
        {
            // Defaults to 10; ChkInterval is a separate bool, and setting Interval does not change
            // it.
            get { return _Interval; }
            set { _Interval = value; }
        }
        #endregion

        #region AutoStart
        /// <summary>
        /// AutoStart
        /// </summary>
        public bool AutoStart
        {
            get { return _AutoStart; }
            set { _AutoStart = value; }
        }
        #endregion

        #region ChkBalloon
        /// <summary>
        /// ChkBalloon
        /// </summary>
        public bool ChkBalloon
        {
            get { return _ChkBalloon; }
            set { _ChkBalloon = value; }
        }
        #endregion

        #region ChkMsgbox
        /// <summary>
        /// ChkMsgbox
        /// </summary>
        public bool ChkMsgbox
        {
            get { return _ChkMsgbox; }
            set { _ChkMsgbox = value; }
        }
        #endregion

        #region ChkTrace
        /// <summary>
        /// ChkTrace
        /// </summary>
        public bool ChkTrace
        {
            get { return _ChkTrace; }
            set { _ChkTrace = value; }
        }
        #endregion

        #region ChkResSave
        /// <summary>
        /// ChkResSave
        /// </summary>
        public bool ChkResSave
        {
            get { return _ChkResSave; }
            set { _ChkResSave = value; }
        }
        #endregion

        #region SendJson
        /// <summary>
        /// SendJson
        /// </summary>
        public bool SendJson
        {
            get { return _SendJson; }
            set { _SendJson = value; }
        }
        #endregion

        #region RecvJson
        /// <summary>
        /// RecvJson
        /// </summary>
        public bool RecvJson
        {
            get { return _RecvJson; }
            set { _RecvJson = value; }
        }
        #endregion

        #region SJIS
        /// <summary>
        /// SJIS
        /// </summary>
        public bool SJIS
        {
            get { return _SJIS; }
            set { _SJIS = value; }
        }
        #endregion

        #region MainFrmSize
        /// <summary>
        /// MainFrmSize
        /// </summary>
        public Size MainFrmSize
        {
            // Returns a copy of the struct, so assigning MainFrmSize.Width directly will not
            // compile; replace the whole value instead, for example MainFrmSize = new Size(800,
            // 600) over the default 640 by 480.
            get { return _MainFrmSize; }
            set { _MainFrmSize = value; }
        }
        #endregion

        #region ChkFrmSize
        /// <summary>
        /// ChkFrmSize
        /// </summary>
        public Size ChkFrmSize
        {
            get { return _ChkFrmSize; }
            set { _ChkFrmSize = value; }
        }
        #endregion

        #region KnrFrmSize
        /// <summary>
        /// KnrFrmSize
        /// </summary>
        public Size KnrFrmSize
        {
            get { return _KnrFrmSize; }
            set { _KnrFrmSize = value; }
        }
        #endregion

        #region CziFrmSize
        /// <summary>
        /// CziFrmSize
        /// </summary>
        public Size CziFrmSize
        {
            get { return _CziFrmSize; }
            set { _CziFrmSize = value; }
        }
        #endregion

        #region Sch1FrmSize
        /// <summary>
        /// Sch1FrmSize
        /// </summary>
        public Size Sch1FrmSize
        {
            get { return _Sch1FrmSize; }
            set { _Sch1FrmSize = value; }
        }
        #endregion

        #region Sch2FrmSize
        /// <summary>
        /// Sch2FrmSize
        /// </summary>
        public Size Sch2FrmSize
        {
            get { return _Sch2FrmSize; }
            set { _Sch2FrmSize = value; }
        }
        #endregion

        #region MainSyoListCol
        /// <summary>
        /// MainSyoListCol
        /// </summary>
        public int[] MainSyoListCol
        {
            // Returns the stored array itself, so changing an element, such as setting
            // MainSyoListCol[0] to 120 over its default of 100, changes the setting without going
            // through the setter.
            get { return _MainSyoListCol; }
            // Keeps the caller's array reference and accepts null or any length; nothing checks
            // that it still has the five entries the default has.
            set { _MainSyoListCol = value; }
        }
        #endregion

        #region MainChkListCol
        /// <summary>
        /// MainChkListCol
        /// </summary>
        public int[] MainChkListCol
        {
            get { return _MainChkListCol; }
            set { _MainChkListCol = value; }
        }
        #endregion

        #region MainSkkListCol
        /// <summary>
        /// MainSkkListCol
        /// </summary>
        public int[] MainSkkListCol
        {
            // The default for this array has nine entries, the most of the three Main list arrays.
            get { return _MainSkkListCol; }
            set { _MainSkkListCol = value; }
        }
        #endregion

        #region SyoListCol
        /// <summary>
        /// SyoListCol
        /// </summary>
        public int[] SyoListCol
        {
            get { return _SyoListCol; }
            set { _SyoListCol = value; }
        }
        #endregion

        #region ChkListCol
        /// <summary>
        /// ChkListCol
        /// </summary>
        public int[] ChkListCol
        {
            get { return _ChkListCol; }
            set { _ChkListCol = value; }
        }
        #endregion

        #region KnrListCol
        /// <summary>
        /// KnrListCol
        /// </summary>
        public int[] KnrListCol
        {
            get { return _KnrListCol; }
            set { _KnrListCol = value; }
        }
        #endregion

        #region CziListCol
        /// <summary>
        /// CziListCol
        /// </summary>
        public int[] CziListCol
        {
            get { return _CziListCol; }
            set { _CziListCol = value; }
        }
        #endregion

        #region Sch1ListCol
        /// <summary>
        /// Sch1ListCol
        /// </summary>
        public int[] Sch1ListCol
        {
            get { return _Sch1ListCol; }
            set { _Sch1ListCol = value; }
        }
        #endregion

        #region Sch2ListCol
        /// <summary>
        /// Sch2ListCol
        /// </summary>
        public int[] Sch2ListCol
        {
            get { return _Sch2ListCol; }
            set { _Sch2ListCol = value; }
        }
        #endregion

        #region FileIdent
        /// <summary>
        /// FileIdent
        /// </summary>
        public string FileIdent
        {
            get { return _FileIdent; }
            set { _FileIdent = value; }
        }
        #endregion

        #region Month
        /// <summary>
        /// Month
        /// </summary>
        public decimal Month
        {
            // Defaults to 12 and, like the other decimal settings, is stored without a range
            // check.
            get { return _Month; }
            set { _Month = value; }
        }
        #endregion

        #region SaveShohou
        /// <summary>
        /// SaveShohou
        /// </summary>
        public bool SaveShohou
        {
            get { return _SaveShohou; }
            set { _SaveShohou = value; }
        }
        #endregion

        #region SaveCheck
        /// <summary>
        /// SaveCheck
        /// </summary>
        public bool SaveCheck
        {
            get { return _SaveCheck; }
            set { _SaveCheck = value; }
        }
        #endregion

        #region SaveShikaku
        /// <summary>
        /// SaveShikaku
        /// </summary>
        public bool SaveShikaku
        {
            get { return _SaveShikaku; }
            set { _SaveShikaku = value; }
        }
        #endregion

        #region SaveChozai
        /// <summary>
        /// SaveChozai
        /// </summary>
        public bool SaveChozai
        {
            get { return _SaveChozai; }
            set { _SaveChozai = value; }
        }
        #endregion

        #region ChkSayuu
        /// <summary>
        /// ChkSayuu
        /// </summary>
        public bool ChkSayuu
        {
            get { return _ChkSayuu; }
            set { _ChkSayuu = value; }
        }
        #endregion

        #region ChkAutoOpen
        /// <summary>
        /// ChkAutoOpen
        /// </summary>
        public bool ChkAutoOpen
        {
            get { return _ChkAutoOpen; }
            set { _ChkAutoOpen = value; }
        }
        #endregion

        #region ChkHanyo
        /// <summary>
        /// ChkHanyo
        /// </summary>
        public bool ChkHanyo
        {
            get { return _ChkHanyo; }
            set { _ChkHanyo = value; }
        }
        #endregion

        #region TimeOutCount
        /// <summary>
        /// TimeOutCount
        /// </summary>
        public decimal TimeOutCount
        {
            // Defaults to 30 and is stored as a decimal without a range check.
            get { return _TimeOutCount; }
            set { _TimeOutCount = value; }
        }
        #endregion

        #region MelsignExe
        /// <summary>
        /// MelsignExe
        /// </summary>
        public string MelsignExe
        {
            // Defaults to a fixed absolute path under Program Files (x86); a set replaces it with
            // any text, and the file's existence is not checked here.
            get { return _MelsignExe; }
            set { _MelsignExe = value; }
        }
        #endregion

        #region ShomeiID
        /// <summary>
        /// ShomeiID
        /// </summary>
        public string ShomeiID
        {
            get { return _ShomeiID; }
            set { _ShomeiID = value; }
        }
        #endregion

        #region ShomeiName
        /// <summary>
        /// ShomeiName
        /// </summary>
        public string ShomeiName
        {
            get { return _ShomeiName; }
            set { _ShomeiName = value; }
        }
        #endregion

        #region ShomeiList
        /// <summary>
        /// 署名者リスト
        /// </summary>
        public List<Shomeisha> ShomeiList
        {
            // Returns the live list, so adding or removing entries through it changes this object;
            // assigning null replaces the empty default, and later reads then return null.
            get { return _ShomeiList; }
            set { _ShomeiList = value; }
        }
        #endregion

        #region ShomeiListFlg
        /// <summary>
        /// 署名者リスト取得フラグ
        /// </summary>
        public bool ShomeiListFlg
        {
            get { return _ShomeiListFlg; }
            set { _ShomeiListFlg = value; }
        }
        #endregion

        #region LastID
        /// <summary>
        /// LastID
        /// </summary>
        public string LastID
        {
            get { return _LastID; }
            set { _LastID = value; }
        }
        #endregion

        #region LastPIN
        /// <summary>
        /// LastPIN
        /// </summary>
        public string LastPIN
        {
            // Returns the stored encrypted text, not the PIN itself; GetLastPin gives the
            // decrypted value.
            get { return _LastPIN; }
            // Stores the value as is, without encryption; SetLastPin is the path that encrypts, so
            // the two writers put different forms into the same field.
            set { _LastPIN = value; }
        }
        #endregion

        #region LastTime
        /// <summary>
        /// LastTime
        /// </summary>
        public string LastTime
        {
            // Kept as a string rather than a date type, so no format is enforced on what is
            // stored.
            get { return _LastTime; }
            set { _LastTime = value; }
        }
        #endregion

        #region AdapterPort
        /// <summary>
        /// AdapterPort
        /// </summary>
        public int AdapterPort
        {
            get { return _AdapterPort; }
            set { _AdapterPort = value; }
        }
        #endregion

        #region ServicePort
        /// <summary>
        /// ServicePort
        /// </summary>
        public int ServicePort
        {
            get { return _ServicePort; }
            set { _ServicePort = value; }
        }
        #endregion

        #region RemoteWait
        /// <summary>
        /// RemoteWait
        /// </summary>
        public int RemoteWait
        {
            // Defaults to 300 and accepts any int.
            get { return _RemoteWait; }
            set { _RemoteWait = value; }
        }
        #endregion

        #region NoWindowCount
        /// <summary>
        /// NoWindowCount
        /// </summary>
        public int NoWindowCount
        {
            // Defaults to 5 and accepts any int, including zero and negative values.
            get { return _NoWindowCount; }
            set { _NoWindowCount = value; }
        }
        #endregion

        #region UseTokenLogout
        /// <summary>
        /// UseTokenLogout
        /// </summary>
        public bool UseTokenLogout
        {
            get { return _UseTokenLogout; }
            set { _UseTokenLogout = value; }
        }
        #endregion

        #region 公開メソッド

        /// <summary>
        /// 初期化処理
        /// </summary>
        public MySetting()
        {
            // Every field gets a value here, so no string, array or list starts null; the
            // assignments write the fields directly and bypass the property setters.
            _CSVDir = "";
            _FaceDir = "";
            _ReqDir = "";
            _ResDir = "";
            _UseFace = false;
            _UseORCA = false;
            _Host = "";
            _Port = "";
            _User = "";
            // Writing "" straight into _Pass skips SetDoc.EncryptString, so the first stored text
            // is not an encrypted value; the same holds for _SSLPass and _LastPIN below.
            _Pass = "";
            _UseSSL = false;
            _SSLFile = "";
            _SSLPass = "";
            _HospCode = "";
            _ChkDouitsu = false;
            _YakurekiPDFDir = "";
            _ChkYakureki = false;
            // ChkChofuku, ChkTouroku and, further down, ChkCreate are the only bools that default
            // to true; every other bool in the constructor starts false.
            _ChkChofuku   = true;
            _ChkTouroku   = true;
            _ViewChofuku = 30;
            _HikaePDFDir = "";
            _AutoHikae = false;
            _AutoPrint = false;
            _Printer = "";
            _ChkBackup = false;
            _BackupDir = "";
            _DelBackup = 30;
            _ChkKensho   = false;
            _ShomeiAppliIndex = 0;
            // Starts at -1, against 0 for ShomeiAppliIndex on the line above.
            _ShomeiAppliIndex2 = -1;
            _ChkPIN  = false;
            _PinCash = 8;
            _ChkCreate = true;
            _ChkInterval = false;
            _Interval = 10;
            _AutoStart = false;
            _ChkBalloon = false;
            _ChkMsgbox = false;
            _ChkTrace = false;
            _ChkResSave = false;
            // 2020042001: 新バージョン対応 -->
            _SendJson = false;
            _RecvJson = false;
            _SJIS = false;
            // 2020042001: 新バージョン対応 <--
            _MainFrmSize = new Size(640,480);
            // Size takes width then height, so the sizes set here run from 680 by 500 for Sch2 to
            // 1120 by 500 for Sch1, and the main size is 640 by 480.
            _ChkFrmSize = new Size(1024,520);
            _KnrFrmSize = new Size(740,400);
            _CziFrmSize = new Size(720,480);
            _Sch1FrmSize = new Size(1120,500);
            _Sch2FrmSize = new Size(680,500);
            // Each array's length here sets how many entries a fresh object holds: 5 for
            // MainSyoListCol and 4 for MainChkListCol, then 9, 4, 8, 6, 7, 9 and 4 for the
            // remaining arrays in the order written.
            _MainSyoListCol = new int[]{100,180,100,120,60};
            _MainChkListCol = new int[]{140,200,100,120};
            // 2020102101: 新バージョン対応 -->
            _MainSkkListCol = new int[]{80,140,80,60,60,120,60,60,50};
            // 2020102101: 新バージョン対応 <--
            _SyoListCol = new int[]{100,150,250,120};
            _ChkListCol = new int[]{70,100,120,100,100,100,80,300};
            _KnrListCol = new int[]{100,160,120,120,80,80};
            _CziListCol = new int[]{105,120,120,120,120,80,120};
            _Sch1ListCol = new int[]{90,140,150,45,100,120,120,190,45};
            _Sch2ListCol = new int[]{150,250,100,120};
            _FileIdent = "";
            _Month = 12;
            _SaveShohou = false;
            _SaveCheck = false;
            _SaveShikaku = false;
            _SaveChozai = false;
            _ChkSayuu = false;
            _ChkAutoOpen = false;
            _ChkHanyo = false;
            _TimeOutCount = 30;
            // A verbatim string, so the backslashes are taken literally and need no escaping.
            _MelsignExe = @"C:\Program Files (x86)\XMLeSigner142\bin\PrescriptionSign.exe";
            _ShomeiID = "";
            _ShomeiName = "";
            // A new empty list for each object, so two MySetting instances share one ShomeiList
            // only if the setter assigns the same list to both.
            _ShomeiList = new List<Shomeisha>();
            _ShomeiListFlg = false;
            _LastID = "";
            _LastPIN = "";
            _LastTime = "";
            // These two ports are numbers, while Port above is stored as text.
            _AdapterPort = 3000;
            _ServicePort = 5000;
            _RemoteWait = 300;
            _NoWindowCount = 5;
            _UseTokenLogout = false;
        }

        /// <summary>
        /// 前回利用時のPIN取得（フォーム用）
        /// </summary>
        /// <returns></returns>
        public string GetLastPin()
        {
            // Reverses SetLastPin by running SetDoc.DecryptString on _LastPIN on every call; on a
            // fresh object it decrypts the raw text the constructor stored, which never went
            // through EncryptString.
            return SetDoc.DecryptString(_LastPIN);
        }
        
        /// <summary>
        /// 前回利用時のPINセット（フォーム用）
        /// </summary>
        /// <param name="sPin"></param>
        public void SetLastPin(string sPin)
        {
            // Encrypts before storing, so a PIN set here and read back through the LastPIN
            // property comes out encrypted, while GetLastPin returns the decrypted form.
            _LastPIN = SetDoc.EncryptString(sPin);
        }

        #endregion
    }
    #endregion
}
