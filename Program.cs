/*
 * Runs as the process entry point. With command-line arguments it carries out one request and
 * exits with a status code; with no arguments it opens the main form and loads and saves three
 * shared tables around it. Main matches the switch in cmds[1], reads positional parameters through
 * GetParamValue and GetParamFlg, and hands them to one private method per operation. Each of those
 * methods opens an OnShikaku in a using block, often turns a CSV file into a ChofukuCheck first,
 * calls one of its Create...Request methods, and records failures through ErrCode and ErrorLog.
 * Results reach the caller through the static exeRtn, the text in workConsoleRtn written to
 * standard output at the end, and workPrescriptionId, which drives the optional automatic print
 * after a registration. The two-file variants run the same steps for each slot under the key
 * suffixes 01 and 02, and try to undo the requests already made when an error is recorded.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace Prescription
{
    static class Program
    {
        public const string LOG_DIR = "log";

        /// <summary>
        /// These tables live for the whole process. In GUI mode each one is reloaded before frmMain
        /// runs and saved after it closes, but only when its matching SaveShohou, SaveCheck or
        /// SaveShikaku setting is on. Command-line runs never reload or save them in this class.
        /// </summary>
        public static ShohouTable SyoTable = new ShohouTable();
        public static ShikakuTable OnsTable = new ShikakuTable();
        public static ChofukuCheckTable ChkTable = new ChofukuCheckTable();

        public static bool TopFlg = false;

        /// <summary>
        /// Signing state shared across the process. Signature and ShohouChangeSyomei set
        /// workPinCache to false before each signed request. SignatureMulti stores the PIN from the
        /// command line in workPIN, because its request calls take no PIN argument.
        /// </summary>
        public static bool workPinCache = false;
        public static string workPIN = "";
        public static string workCert = "";
        public static DateTime workTime = new DateTime();

        /// <summary>
        /// Set to true as soon as any argument follows the executable path, before the switch is
        /// examined. It is therefore true even for /setting and for rejected commands, and it stays
        /// false in GUI mode.
        /// </summary>
        public static bool bAPI = false;
        /// <summary>
        /// Cleared before each single registration or change so that a value left by an earlier
        /// call cannot trigger a print. After the call, a non-empty value makes Main request the
        /// automatic copy print for that ID.
        /// </summary>
        public static string workPrescriptionId = "";

        /// <summary>
        /// Holds the text written to standard output just before Main returns in command-line mode.
        /// The two-file registrations set it to the new IDs joined by a comma when watching is on.
        /// For example, IDs P1 and P2 give "P1,P2", only P2 gives "P2", and only P1 gives "P1,".
        /// </summary>
        public static string workConsoleRtn = "";
        //終了ステータス
        public static int exeRtn = ErrCode.NO_ERR;

        public static XmlSign xs = null;

        /// <summary>
        /// Copied from ShomeiAppliIndex2 when Main starts. The signing methods below read the
        /// setting again from a fresh SetDoc rather than from this copy.
        /// </summary>
        public static int iSignKind = 0;

        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            // Main takes one of two paths. Any argument after the executable path selects
            // command-line mode: one switch is dispatched, workConsoleRtn is printed, and exeRtn
            // is returned. With no arguments it runs the form loop and returns 0. Visual styles
            // and text rendering are configured first, because both modes may show forms: /setting
            // opens a dialog, and /token can show a message box.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // GetCommandLineArgs puts the executable path at index 0. So cmds[1] is the switch,
            // cmds[2] is the order key, and parameters start at cmds[3]. Dispatch reads cmds, not
            // args, so every index below counts the path.
            string[] cmds = Environment.GetCommandLineArgs();

            //設定
            SetDoc setDoc = new SetDoc();

            workConsoleRtn = "";

            iSignKind = setDoc.appSettings.ShomeiAppliIndex2;
            
            // ErrCode is initialised before anything can record an error. The raw arguments are
            // traced before dispatch, so rejected switches are traced as well.
            ErrCode.Init();
            TraceLog.CmdsWrite(cmds);

            // コマンドラインで起動
            if (cmds.Length > 1)
            {
                string cmd = "";
                bAPI = true;

                //設定画面表示
                if (cmds[1].ToLower() == "/setting")
                {
                    // /setting only opens the settings dialog. It needs no key, skips the
                    // result-folder cleanup, and returns exeRtn without writing anything to
                    // standard output.
                    frmSetting frm = new frmSetting();
                    frm.ShowDialog();
                    return exeRtn;
                }

                //疎通チェック
                if (cmds.Length == 3 && cmds[1].ToLower() == "/commcheck")
                {
                    // /commcheck must have exactly three elements: path, switch and key. With any
                    // extra argument it falls into the general dispatch below, which has no
                    // /commcheck case, so the default case reports PARAM_ERR.
                    CommCheck(cmds[2]);
                    return exeRtn;
                }
                
                // コマンドの必須項目(3項目以上)チェック
                if (cmds.Length > 3)
                {
                    // More than three elements means the switch, the key and at least one
                    // parameter, so cmds[3] always exists inside this block. DelResFile clears
                    // ResDir before the switch is examined, so this also happens for unknown
                    // switches that end in PARAM_ERR.
                    FileUty.DelResFile(setDoc.appSettings.ResDir);

                    // コマンド
                    cmd = cmds[1].ToLower();
                    //オーダーID
                    string sKey = cmds[2].Trim();

                    // Scratch slots named after the argument position they usually hold. Several
                    // cases fill them from other positions; for example, /syomei_multi puts the
                    // PIN from position 3 into cmd4.
                    string cmd3 = "";
                    string cmd4 = "";
                    string cmd5 = "";
                    string cmd6 = "";
                    string cmd7 = "";
                    string cmd9 = "";

                    bool bFlg = false;
                    bool bFlg2 = false;
                    bool bFlg3 = false;

                    // The switch is lower-cased before matching, so /CHECK and /check reach the
                    // same case. Short and long forms such as /c and /check share one case body.
                    switch (cmd)
                    {
                        case "/c":
                        case "/check":
                            //重複チェック
                            cmd3 = GetParamValue(cmds, 3);
                            // Flags at positions 4 to 6 become CheckDuplicate's bJiin, bDoui and
                            // bNoPreChk. A 1 at position 6 skips the pre-check request.
                            bFlg = GetParamFlg(cmds, 4);
                            bFlg2 = GetParamFlg(cmds, 5);
                            bFlg3 = GetParamFlg(cmds, 6);
                            
                            CheckDuplicate(sKey, cmd3, bFlg, bFlg2, bFlg3);
                            break;
                        case "/checkonly":
                            //重複チェックのみ
                            cmd3 = GetParamValue(cmds, 3);
                            bFlg = GetParamFlg(cmds, 4);
                            bFlg2 = GetParamFlg(cmds, 5);

                            // /checkonly always passes true for bNoPreChk, so only the check
                            // request is sent. Position 6 is ignored.
                            CheckDuplicate(sKey, cmd3, bFlg, bFlg2, true);
                            break;
                        case "/pre_check":
                            //重複チェック事前処理
                            string hknNo = GetParamValue(cmds, 3);
                            string kigo = GetParamValue(cmds, 4);
                            string bango = GetParamValue(cmds, 5);
                            string edaban = GetParamValue(cmds, 6);

                            // /pre_check takes four identity values instead of a CSV file name and
                            // sends only the pre-check request.
                            PreCheck(sKey, hknNo, kigo, bango, edaban);
                            break;
                        case "/s":
                        case "/shomei":
                        case "/syomei":
                            //処方登録(署名あり)
                            cmd3 = GetParamValue(cmds, 3);
                            cmd4 = GetParamValue(cmds, 4);
                            bFlg = GetParamFlg(cmds, 5);
                            bFlg2 = GetParamFlg(cmds, 6);
                            // Positions are 3 CSV file, 4 PIN, 5 ChkKensho flag, 6 watch flag, 7
                            // existing ID and 8 message. A non-empty ID at position 7 turns the
                            // registration into a change of that ID.
                            cmd7 = GetParamValue(cmds, 7);
                            cmd9 = GetParamValue(cmds, 8);

                            workPrescriptionId = "";

                            if (StrUty.NotEmpty(cmd7))
                            {
                                //処方変更(署名あり)
                                ShohouChangeSyomei(sKey, cmd3, cmd7, cmd4, bFlg, bFlg2, cmd9);
                            }
                            else
                            {
                                TraceLog.Write("署名処理呼出", null);
                                Signature(sKey, cmd3, cmd4, bFlg, bFlg2, cmd9);
                            }

                            //自動で控えを印刷
                            if (setDoc.appSettings.AutoHikae && ErrCode.IsNoErr() && StrUty.NotEmpty(workPrescriptionId))
                            {
                                // The copy is printed only when AutoHikae is on, ErrCode reports
                                // no error, and the call left an ID in workPrescriptionId. The
                                // print reuses the same key and always passes true as its flag.
                                PrintReserve(sKey, workPrescriptionId, true);
                            }
                            break;
                        case "/r":
                        case "/regist":
                            //処方登録(署名なし)
                            cmd3 = GetParamValue(cmds, 3);
                            bFlg = GetParamFlg(cmds, 4);
                            // Unsigned registration has no PIN, so the positions shift: 3 CSV
                            // file, 4 watch flag, 5 existing ID, 6 message.
                            cmd7 = GetParamValue(cmds, 5);
                            cmd9 = GetParamValue(cmds, 6);

                            workPrescriptionId = "";

                            if (StrUty.NotEmpty(cmd7))
                            {
                                //処方変更(署名なし)
                                ShohouChangeRegist(sKey, cmd3, cmd7, bFlg, cmd9);
                            }
                            else
                            {
                                RegistPrescript(sKey, cmd3, bFlg, cmd9);
                            }

                            //自動で控えを印刷
                            if (setDoc.appSettings.AutoHikae && ErrCode.IsNoErr() && StrUty.NotEmpty(workPrescriptionId))
                            {
                                // Same automatic print rule as the signed case. A call that leaves
                                // workPrescriptionId empty prints nothing.
                                PrintReserve(sKey, workPrescriptionId, true);
                            }
                            break;
                        case "/h":
                        case "/hikae":
                            //処方箋控え
                            cmd7 = GetParamValue(cmds, 3);
                            bFlg = GetParamFlg(cmds, 4);
                            
                            // /hikae prints for the ID at position 3. The flag at position 4 is
                            // passed through as is, unlike the automatic print, which forces true.
                            PrintReserve(sKey, cmd7, bFlg);
                            break;
                        case "/d":
                        case "/dosing":
                            //調剤結果
                            cmd7 = GetParamValue(cmds, 3);
                            bFlg = GetParamFlg(cmds, 4);
                            bFlg2 = GetParamFlg(cmds, 5);

                            // Position 3 is the ID, and positions 4 and 5 become DispensResult's
                            // bDecode and bRefill.
                            DispensResult(sKey, cmd7, bFlg, bFlg2);
                            break;
                        case "/cancel":
                            //処方箋取消
                            cmd7 = GetParamValue(cmds, 3);

                            // Position 3 always exists here because of the length check above. A
                            // blank value becomes an empty ID and is still sent.
                            ShohouCancel(sKey, cmd7);
                            break;
                        case "/y":
                        case "/yakureki":
                            //薬剤服用歴照会
                            if (cmds.Length < 7)
                            {
                                // The four identity values are read directly from positions 3 to
                                // 6, so at least seven elements are required. This early return
                                // skips the final Console.WriteLine.
                                return ErrCode.SetErr(ErrCode.PARAM_ERR);
                            }
                            // A 1 at position 7 selects type 3, and anything else selects type 1.
                            // A 1 at position 8 makes GetYakureki open the returned PDF, and
                            // position 9 is passed on as the category string.
                            int iViewType = GetParamFlg(cmds, 7) ? 3 : 1;
                            int iView = GetParamFlg(cmds, 8) ? 1 : 0;
                            string sKbn = GetParamValue(cmds, 9);

                            GetYakureki(sKey, cmds[3], cmds[4], cmds[5], cmds[6], iViewType, iView, sKbn);
                            break;
                        case "/k":
                        case "/kensin":
                            //健診結果照会
                            if (cmds.Length < 7)
                            {
                                return ErrCode.SetErr(ErrCode.PARAM_ERR);
                            }
                            // Same layout as /yakureki but without the type flag. Position 7
                            // chooses whether to open the PDF, and position 8 is the category
                            // string.
                            int iView2 = GetParamFlg(cmds, 7) ? 1 : 0;
                            string sKbn2 = GetParamValue(cmds, 8);

                            GetKensin(sKey, cmds[3], cmds[4], cmds[5], cmds[6], iView2, sKbn2);
                            break;

                        case "/search":
                            // Needs the identity values at positions 3 to 6 and the start date at
                            // 7. Both dates are checked with StrUty.IsDate before any request, and
                            // each failure has its own code. These early returns skip the final
                            // WriteLine.
                            if (cmds.Length < 8)
                            {
                                return ErrCode.SetErr(ErrCode.PARAM_ERR);
                            }
                            string sXFrom = GetParamValue(cmds, 7);
                            string sXTo = GetParamValue(cmds, 8);

                            if (!StrUty.IsDate(sXFrom))
                            {
                                return ErrCode.SetErr(ErrCode.PREID_FROM_ERR);
                            }
                            if (!StrUty.IsDate(sXTo))
                            {
                                return ErrCode.SetErr(ErrCode.PREID_TO_ERR);
                            }
                            //処方箋ID検索
                            ShohouSearch(sKey, cmds[3], cmds[4], cmds[5], cmds[6], sXFrom, sXTo);
                            break;
                        case "/check_multi":
                            //複数重複チェック
                            cmd3 = GetParamValue(cmds, 3);
                            cmd4 = GetParamValue(cmds, 4);
                            bFlg = GetParamFlg(cmds, 5);
                            bFlg2 = GetParamFlg(cmds, 6);
                            bFlg3 = GetParamFlg(cmds, 7);

                            // At least one of the two CSV names at positions 3 and 4 must be
                            // given; either one alone is enough, and the empty slot is skipped.
                            // The break leaves the switch, so Main still prints workConsoleRtn and
                            // returns the PARAM_ERR code.
                            if (StrUty.IsEmpty(cmd3) && StrUty.IsEmpty(cmd4))
                            {
                                exeRtn = ErrCode.SetErr(ErrCode.PARAM_ERR, "CSVファイル名を指定して下さい");
                                break;
                            }
                            CheckMulti(sKey, cmd3, cmd4, bFlg, bFlg2, bFlg3);
                            break;
                        case "/checkonly_multi":
                            //複数重複チェックのみ
                            cmd3 = GetParamValue(cmds, 3);
                            cmd4 = GetParamValue(cmds, 4);
                            bFlg = GetParamFlg(cmds, 5);
                            bFlg2 = GetParamFlg(cmds, 6);

                            if (StrUty.IsEmpty(cmd3) && StrUty.IsEmpty(cmd4))
                            {
                                exeRtn = ErrCode.SetErr(ErrCode.PARAM_ERR, "CSVファイル名を指定して下さい");
                                break;
                            }
                            // Same as /check_multi, but the pre-check for the first file is always
                            // skipped and position 7 is ignored.
                            CheckMulti(sKey, cmd3, cmd4, bFlg, bFlg2, true);
                            break;
                        case "/syomei_multi":
                            //複数処方登録(署名あり)
                            cmd4 = GetParamValue(cmds, 3);
                            cmd3 = GetParamValue(cmds, 4);
                            cmd7 = GetParamValue(cmds, 5);
                            cmd5 = GetParamValue(cmds, 6);
                            cmd6 = GetParamValue(cmds, 7);
                            cmd9 = GetParamValue(cmds, 8);
                            bFlg = GetParamFlg(cmds, 9);

                            // These locals are declared in this case section, but the whole switch
                            // body is one scope. /regist_multi below reuses them and must assign
                            // them before use.
                            string sPreID1 = "";
                            string sPreID2 = "";

                            // Unlike the other two-file cases, this check does not break. The
                            // automatic print below then finds both IDs still empty and prints
                            // nothing.
                            if (StrUty.IsEmpty(cmd3) && StrUty.IsEmpty(cmd5))
                            {
                                exeRtn = ErrCode.SetErr(ErrCode.PARAM_ERR, "CSVファイル名を指定して下さい");
                            }
                            else
                            {
                                SignatureMulti(sKey, cmd3, cmd7, cmd5, cmd6, cmd4, bFlg, ref sPreID1, ref sPreID2, cmd9);
                            }

                            //自動で控えを印刷
                            if (setDoc.appSettings.AutoHikae && ErrCode.IsNoErr())
                            {
                                // Each ID from the two-file call prints under its own key. For
                                // example, key K1 gives K101 for the first ID and K102 for the
                                // second, matching the keys the two-file methods used.
                                if (StrUty.NotEmpty(sPreID1))
                                {
                                    PrintReserve(sKey + "01", sPreID1, true);
                                }
                                if (StrUty.NotEmpty(sPreID2))
                                {
                                    PrintReserve(sKey + "02", sPreID2, true);
                                }
                            }
                            break;
                        case "/regist_multi":
                            //複数処方登録(署名なし)
                            cmd3 = GetParamValue(cmds, 3);
                            // Unsigned two-file layout: 3 first CSV, 4 first existing ID, 5 second
                            // CSV, 6 second existing ID, 7 message, 8 watch flag.
                            cmd7 = GetParamValue(cmds, 4);

                            cmd5 = GetParamValue(cmds, 5);
                            cmd6 = GetParamValue(cmds, 6);
                            cmd9 = GetParamValue(cmds, 7);

                            bFlg = GetParamFlg(cmds, 8);

                            if (StrUty.IsEmpty(cmd3) && StrUty.IsEmpty(cmd5))
                            {
                                exeRtn = ErrCode.SetErr(ErrCode.PARAM_ERR, "CSVファイル名を指定して下さい");
                                break;
                            }
                            // Both IDs are reset before the call so each slot starts empty.
                            // RegistMulti fills them by ref only for slots that produced a new ID.
                            sPreID1 = "";
                            sPreID2 = "";
                            RegistMulti(sKey, cmd3, cmd7, cmd5, cmd6, bFlg, ref sPreID1, ref sPreID2, cmd9);

                            //自動で控えを印刷
                            if (setDoc.appSettings.AutoHikae && ErrCode.IsNoErr())
                            {
                                if (StrUty.NotEmpty(sPreID1))
                                {
                                    PrintReserve(sKey + "01", sPreID1, true);
                                }
                                if (StrUty.NotEmpty(sPreID2))
                                {
                                    PrintReserve(sKey + "02", sPreID2, true);
                                }
                            }
                            break;
                        case "/cancel_multi":
                            //複数処方箋取消
                            cmd7 = GetParamValue(cmds, 3);
                            // /cancel_multi takes two IDs at positions 3 and 4. Either may be
                            // blank, but not both.
                            cmd6 = GetParamValue(cmds, 4);

                            if (StrUty.IsEmpty(cmd7) && StrUty.IsEmpty(cmd6))
                            {
                                exeRtn = ErrCode.SetErr(ErrCode.PARAM_ERR, "処方箋IDを指定して下さい");
                                break;
                            }

                            ShohouCancelMulti(sKey, cmd7, cmd6);
                            break;

                        case "/doui":
                            //同意情報取得
                            if (cmds.Length < 9)
                            {
                                return ErrCode.SetErr(ErrCode.PARAM_ERR);
                            }

                            // Six values at positions 3 to 8 are required, hence the minimum of
                            // nine elements: four identity values, a birth date string and a type
                            // string.
                            GetDoui(sKey, cmds[3], cmds[4], cmds[5], cmds[6], cmds[7], cmds[8]);
                            break;

                        case "/token":
                            //認証トークン取得
                            string sType = GetParamValue(cmds, 2);
                            string sID = GetParamValue(cmds, 3);
                            string sName = GetParamValue(cmds, 4);

                            if (!LoginNinsyo(int.Parse(sType), sID, sName))
                            {
                                // A failed token request shows a message box even in command-line
                                // mode. The exit code changes only if LoginNinsyo caught an
                                // exception.
                                RevMsgBox.Show("リモート署名認証トークン取得に失敗しました");
                            }
                            break;

                        default:
                            // Any unknown switch is recorded as PARAM_ERR, and output still goes
                            // through the common WriteLine below.
                            exeRtn = ErrCode.SetErr(ErrCode.PARAM_ERR);
                            break;
                    }
                    // Every case that reaches this point writes workConsoleRtn as one line, even
                    // if it is empty, and returns exeRtn as the exit code. Cases that returned
                    // early above skip this output.
                    Console.WriteLine(workConsoleRtn);
                    return exeRtn;
                }

                // Reached with only two or three elements when the switch was neither /setting nor
                // a three-element /commcheck. For example, "app /check KEY" with no CSV name ends
                // here.
                Console.WriteLine(workConsoleRtn);
                return ErrCode.SetErr(ErrCode.PARAM_ERR);
            }
            else
            {
                // With no arguments the GUI runs. Each table is reloaded only when its
                // corresponding Save setting is on.
                if (setDoc.appSettings.SaveShohou)
                {
                    SyoTable.ReLoad();
                }
                if (setDoc.appSettings.SaveCheck)
                {
                    ChkTable.ReLoad();
                }
                if (setDoc.appSettings.SaveShikaku)
                {
                    OnsTable.ReLoad();
                }
                //アプリケーションを起動します
                Application.Run(new frmMain());
                // Settings are reloaded after the form closes, so the flags saved during the GUI
                // session, not the values read at startup, decide which tables are saved now.
                setDoc.ReLoad();

                if (setDoc.appSettings.SaveShohou)
                {
                    SyoTable.Save();
                }
                if (setDoc.appSettings.SaveCheck)
                {
                    ChkTable.Save();
                }
                if (setDoc.appSettings.SaveShikaku)
                {
                    OnsTable.Save();
                }
            }

            // GUI runs always end with exit code 0; exeRtn is not returned on this path.
            return 0;
        }

        /// <summary>
        /// Returns the trimmed argument at index, or an empty string when the array is too short,
        /// so trailing optional parameters can be omitted. For example, with five elements, index 5
        /// gives "".
        /// </summary>
        private static string GetParamValue(string[] cmds, int index)
        {
            string sRtn = "";
            if (cmds.Length > index)
            {
                sRtn = cmds[index].Trim();
            }
            return sRtn;
        }

        /// <summary>
        /// True only when the trimmed argument is exactly "1". Values such as "0", "true", "yes", a
        /// blank or a missing argument all give false.
        /// </summary>
        private static bool GetParamFlg(string[] cmds, int index)
        {
            bool bRtn = false;
            if (cmds.Length > index && cmds[index].Trim() == "1")
            {
                bRtn = true;
            }
            return bRtn;
        }

        /// <summary>
        /// 重複チェック処理
        /// </summary>
        /// <param name="sKey">オーダーID</param>
        /// <param name="sCSVFile">CSVファイル名</param>
        private static void CheckDuplicate(string sKey, string sCSVFile, bool bJiin = false, bool bDoui = false, bool bNoPreChk = false)
        {
            // A missing CSV file is reported as CSVFILE_NOT_FOUND without contacting OnShikaku. A
            // null result from GetShohouCSVData sends nothing and records no error in this method.
            // Unless bNoPreChk is set, the pre-check request goes first with the fixed key "CSTR",
            // then the check request follows with the caller's key and both flags.
            try
            {
                if (System.IO.File.Exists(sCSVFile))
                {
                    using (OnShikaku o = new OnShikaku())
                    {
                        //処方ファイルを処方データに変換
                        using (ChofukuCheck shohou = o.GetShohouCSVData(sCSVFile))
                        {
                            if (shohou != null)
                            {
                                if (!bNoPreChk)
                                {
                                    o.CreatePreCheckRequest(shohou, "CSTR");
                                }
                                o.CreateCheckRequest(shohou, sKey, bJiin, bDoui);
                            }
                        }
                    }
                }
                else
                {
                    ErrorLog.Write("[重複チェック]：指定されたCSVファイルが見つかりません", null);
                    ErrCode.SetErr(ErrCode.CSVFILE_NOT_FOUND);
                }
            }
            catch (Exception ex)
            {
                // Any exception from reading the file or from either request is recorded as
                // CHECK_ERR together with the exception.
                ErrorLog.Write("[重複チェック]：エラー", ex);
                ErrCode.SetErr(ErrCode.CHECK_ERR, ex);
            }
        }

        /// <summary>
        /// 重複チェック事前処理
        /// </summary>
        /// <param name="sKey"></param>
        /// <param name="sHoken"></param>
        /// <param name="sKigo"></param>
        /// <param name="sBango"></param>
        /// <param name="sEda"></param>
        private static void PreCheck(string sKey, string sHoken, string sKigo, string sBango, string sEda)
        {
            // Builds a ChofukuCheck holding only the four identity values and sends the pre-check
            // request with the fixed key "CSTR". sKey is not passed on.
            try
            {
                using (OnShikaku o = new OnShikaku())
                {
                    using (ChofukuCheck shohou = new ChofukuCheck())
                    {
                        shohou.HknNo = sHoken;
                        shohou.Kigo = sKigo;
                        shohou.Bango = sBango;
                        shohou.Edaban = sEda;

                        o.CreatePreCheckRequest(shohou, "CSTR");
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged only. No ErrCode is set, so a failure here does not change
                // the exit code.
                ErrorLog.Write("[重複チェック事前処理]：エラー", ex);
            }
        }

        /// <summary>
        /// 処方登録(署名あり)
        /// </summary>
        /// <param name="sKey">オーダーID</param>
        /// <param name="sCSVFile">CSVファイル名</param>
        /// <param name="sPin">オンライン資格確認暗証番号</param>
        /// <param name="bFlg">入力必須項目確認フラグ</param>
        /// <param name="bWatch">パレット表示フラグ</param>
        /// <param name="sMes">変更時メッセージ</param>
        private static void Signature(string sKey, string sCSVFile, string sPin, bool bFlg, bool bWatch, string sMes = "")
        {
            // Checks run in order: the CSV file must exist, and then a signing module must be
            // selected, meaning ShomeiAppliIndex2 is not 0. Either failure returns before any
            // request is made.
            try
            {
                if (System.IO.File.Exists(sCSVFile))
                {
                    SetDoc set = new SetDoc();
                    TraceLog.Write(set.appSettings.ShomeiAppliIndex2.ToString());
                    if (set.appSettings.ShomeiAppliIndex2 == 0)
                    {
                        TraceLog.Write("[処方登録(署名あり)]：使用する署名モジュールが選択されていません");
                        ErrorLog.Write("[処方登録(署名あり)]：使用する署名モジュールが選択されていません", null);
                        exeRtn = ErrCode.SetErr(ErrCode.SIGN_NOT_SELECT);
                        return;
                    }
                    // bFlg is written to ChkKensho and saved before the request, so it persists
                    // into later runs and the GUI, not only this call.
                    set.appSettings.ChkKensho = bFlg;
                    set.Save();

                    using (OnShikaku o = new OnShikaku())
                    {
                        //処方ファイルを処方データに変換
                        using (ChofukuCheck shohou = o.GetShohouCSVData(sCSVFile))
                        {
                            if (shohou != null)
                            {
                                // workPinCache is cleared before the signed request. bSign is true
                                // only when ModUty.isLOCAL accepts the selected module index. The
                                // request's return value becomes exeRtn directly.
                                workPinCache = false;

                                bool bSign = false;
                                if (ModUty.isLOCAL(set.appSettings.ShomeiAppliIndex2))
                                {
                                    bSign = true;
                                }
                                exeRtn = o.CreateShomeiRequest(shohou, sMes, null, sKey, sPin, bWatch, bSign);
                            }
                        }
                    }
                }
                else
                {
                    TraceLog.Write("[処方登録(署名あり)]：指定されたCSVファイルが見つかりません");
                    ErrorLog.Write("[処方登録(署名あり)]：指定されたCSVファイルが見つかりません", null);
                    exeRtn = ErrCode.SetErr(ErrCode.CSVFILE_NOT_FOUND);
                }
            }
            catch (Exception ex)
            {
                // An exception anywhere, including in the settings save, becomes ADD_SYOHOU_ERR.
                ErrorLog.Write("[処方登録(署名あり)]：エラー", ex);
                exeRtn = ErrCode.SetErr(ErrCode.ADD_SYOHOU_ERR, ex);
            }
        }

        /// <summary>
        /// 処方登録(署名なし)
        /// </summary>
        /// <param name="sKey">オーダーID</param>
        /// <param name="sCSVFile">CSVファイル名</param>
        /// <param name="bWatch">パレット表示フラグ</param>
        /// <param name="sMes">変更時メッセージ</param>
        private static void RegistPrescript(string sKey, string sCSVFile, bool bWatch, string sMes = "")
        {
            // Unsigned counterpart of Signature, with no module check, no PIN and no settings
            // write. The request call's return value is not used, so exeRtn is set here only for a
            // missing file or an exception.
            try
            {
                if (System.IO.File.Exists(sCSVFile))
                {
                    using (OnShikaku o = new OnShikaku())
                    {
                        //処方ファイルを処方データに変換
                        using (ChofukuCheck shohou = o.GetShohouCSVData(sCSVFile))
                        {
                            if (shohou != null)
                            {
                                o.CreateNoShomeiRequest(shohou, sMes, sKey, bWatch);
                            }
                        }
                    }
                }
                else
                {
                    ErrorLog.Write("[処方登録(署名なし)]：指定されたCSVファイルが見つかりません", null);
                    exeRtn = ErrCode.SetErr(ErrCode.CSVFILE_NOT_FOUND);
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Write("[処方登録(署名なし)]：エラー", ex);
                exeRtn = ErrCode.SetErr(ErrCode.ADD_SYOHOU_ERR, ex);
            }
        }

        /// <summary>
        /// 処方箋控え
        /// </summary>
        /// <param name="sKey">オーダーID</param>
        /// <param name="sShohouID">処方箋ID</param>
        private static void PrintReserve(string sKey, string sShohouID, bool bFlg)
        {
            // Opens its own OnShikaku, even right after a registration. A false result and an
            // exception both map to GET_HIKAE_ERR. When called for the automatic print, that
            // failure replaces the registration status in exeRtn. The fourth argument to the
            // request is always false here.
            try
            {
                using (OnShikaku o = new OnShikaku())
                {
                    //sShohouIDで返却される場合
                    if (!o.CreateHikaeRequest(sShohouID, sKey, bFlg, false))
                    {
                        exeRtn = ErrCode.SetErr(ErrCode.GET_HIKAE_ERR);
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Write("[処方箋控え取得]：エラー", ex);
                exeRtn = ErrCode.SetErr(ErrCode.GET_HIKAE_ERR, ex);
            }
        }

        /// <summary>
        /// 調剤結果
        /// </summary>
        /// <param name="sKey">オーダーID</param>
        /// <param name="sShohouID">処方箋ID</param>
        private static void DispensResult(string sKey, string sShohouID, bool bDecode, bool bRefill)
        {
            // Only the ID and key are passed, with empty strings in the first and third positions.
            // bDecode and bRefill are forwarded unchanged, and false or an exception gives
            // GET_CZI_ERR.
            try
            {
                using (OnShikaku o = new OnShikaku())
                {
                    //sShohouIDで返却される場合
                    if (!o.CreateChozaiRequest("", sShohouID, "", sKey, bDecode, bRefill))
                    {
                        exeRtn = ErrCode.SetErr(ErrCode.GET_CZI_ERR);
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Write("[調剤結果取得]：エラー", ex);
                exeRtn = ErrCode.SetErr(ErrCode.GET_CZI_ERR, ex);
            }
        }

        /// <summary>
        /// 処方箋取消
        /// </summary>
        /// <param name="sKey">オーダーID</param>
        /// <param name="sShohouID">処方箋ID</param>
        private static void ShohouCancel(string sKey, string sShohouID)
        {
            // Sends a single removal request for the given ID under the caller's key. A false
            // result or an exception both give CANCEL_ERR.
            try
            {
                using (OnShikaku o = new OnShikaku())
                {
                    if (!o.CreateSakujoRequest(sShohouID, sKey))
                    {
                        exeRtn = ErrCode.SetErr(ErrCode.CANCEL_ERR);
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Write("[処方箋取消]：エラー", ex);
                exeRtn = ErrCode.SetErr(ErrCode.CANCEL_ERR, ex);
            }
        }

        /// <summary>
        /// 処方箋ID検索
        /// </summary>
        /// <param name="sKey">オーダーID</param>
        /// <param name="sHBango">保険者番号</param>
        /// <param name="sKigo">記号</param>
        /// <param name="sBango">番号</param>
        /// <param name="sEda">枝番</param>
        /// <param name="sFrom">取得期間From</param>
        /// <param name="sTo">取得期間To</param>
        private static void ShohouSearch(string sKey, string sHBango, string sKigo, string sBango, string sEda, string sFrom, string sTo)
        {
            // The dates have already passed StrUty.IsDate in Main and are forwarded as strings. A
            // false result or an exception both give PREID_SEARCH_ERR.
            try
            {
                using (OnShikaku o = new OnShikaku())
                {
                    if (!o.CreateShohouIDRequest2(sHBango, sKigo, sBango, sEda, sFrom, sTo, sKey))
                    {
                        exeRtn = ErrCode.SetErr(ErrCode.PREID_SEARCH_ERR);
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Write("[処方箋ID検索]：エラー", ex);
                exeRtn = ErrCode.SetErr(ErrCode.PREID_SEARCH_ERR, ex);
            }
        }

        /// <summary>
        /// 処方変更(署名あり)
        /// </summary>
        /// <param name="sKey">オーダーID</param>
        /// <param name="sCSVFile">CSVファイル名</param>
        /// <param name="sShohouID">処方箋ID</param>
        /// <param name="sPin">オンライン資格確認暗証番号</param>
        /// <param name="bFlg">入力必須項目確認フラグ</param>
        /// <param name="bWatch">パレット表示フラグ</param>
        /// <param name="sMes">変更時メッセージ</param>
        private static void ShohouChangeSyomei(string sKey, string sCSVFile, string sShohouID, string sPin, bool bFlg, bool bWatch, string sMes = "")
        {
            // Follows the same checks and settings write as Signature, but the request also
            // carries the existing ID. Exceptions map to CHANGE_ERR instead of ADD_SYOHOU_ERR.
            try
            {
                if (System.IO.File.Exists(sCSVFile))
                {
                    SetDoc set = new SetDoc();
                    if (set.appSettings.ShomeiAppliIndex2 == 0)
                    {
                        ErrorLog.Write("[処方変更(署名あり)]：使用する署名モジュールが選択されていません", null);
                        exeRtn = ErrCode.SetErr(ErrCode.SIGN_NOT_SELECT);
                        return;
                    }
                    set.appSettings.ChkKensho = bFlg;
                    set.Save();
                    using (OnShikaku o = new OnShikaku())
                    {
                        //処方ファイルを処方データに変換
                        using (ChofukuCheck shohou = o.GetShohouCSVData(sCSVFile))
                        {
                            if (shohou != null)
                            {
                                workPinCache = false;

                                bool bSign = false;
                                if (ModUty.isLOCAL(set.appSettings.ShomeiAppliIndex2))
                                {
                                    bSign = true;
                                }
                                // As in Signature, workPinCache is cleared first and bSign depends
                                // on ModUty.isLOCAL. The change request's return value becomes
                                // exeRtn.
                                exeRtn = o.CreateHenkouShomeiRequest(shohou, sShohouID, sMes, null, sKey, sPin, bWatch, bSign);
                            }
                        }
                    }
                }
                else
                {
                    ErrorLog.Write("[処方変更(署名あり)]：指定されたCSVファイルが見つかりません", null);
                    exeRtn = ErrCode.SetErr(ErrCode.CSVFILE_NOT_FOUND);
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Write("[処方変更(署名あり)]：エラー", ex);
                exeRtn = ErrCode.SetErr(ErrCode.CHANGE_ERR, ex);
            }
        }

        /// <summary>
        /// 処方変更(署名なし)
        /// </summary>
        /// <param name="sKey">オーダーID</param>
        /// <param name="sCSVFile">CSVファイル名</param>
        /// <param name="sShohouID">処方箋ID</param>
        /// <param name="bWatch">パレット表示フラグ</param>
        /// <param name="sMes">変更時メッセージ</param>
        private static void ShohouChangeRegist(string sKey, string sCSVFile, string sShohouID, bool bWatch, string sMes)
        {
            // Unsigned change. Unlike RegistPrescript, the request's return value is stored in
            // exeRtn, and exceptions map to CHANGE_ERR.
            try
            {
                if (System.IO.File.Exists(sCSVFile))
                {
                    using (OnShikaku o = new OnShikaku())
                    {
                        //処方ファイルを処方データに変換
                        using (ChofukuCheck shohou = o.GetShohouCSVData(sCSVFile))
                        {
                            if (shohou != null)
                            {
                                exeRtn = o.CreateHenkouNoShomeiRequest(shohou, sShohouID, sMes, sKey, bWatch);
                            }
                        }
                    }
                }
                else
                {
                    ErrorLog.Write("[処方変更(署名なし)]：指定されたCSVファイルが見つかりません", null);
                    exeRtn = ErrCode.SetErr(ErrCode.CSVFILE_NOT_FOUND);
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Write("[処方変更(署名なし)]：エラー", ex);
                exeRtn = ErrCode.SetErr(ErrCode.CHANGE_ERR, ex);
            }
        }

        /// <summary>
        /// 薬剤服用歴照会処理
        /// </summary>
        /// <param name="sKey">オーダーID</param>
        /// <param name="sHBango">被保険者番号</param>
        /// <param name="sKigo">記号</param>
        /// <param name="sBango">番号</param>
        /// <param name="sEda">枝番</param>
        /// <param name="iType">種別</param>
        private static void GetYakureki(string sKey, string sHBango, string sKigo, string sBango, string sEda, int iType = 1, int iView = 0, string sKbn = "")
        {
            try
            {
                using (OnShikaku o = new OnShikaku())
                {
                    // The identity object gets the current time as a 14-digit yyyyMMddHHmmss
                    // string in Name. The request returns a file path built from it and the key.
                    Shikaku s = new Shikaku();
                    s.H_bango = sHBango;
                    s.Kigo = sKigo;
                    s.Bango = sBango;
                    s.EdaBan = sEda;
                    s.Name = DateTime.Now.ToString("yyyyMMddHHmmss");

                    string sFile = o.CreateYakurekiRequest(s, iType, sKey, sKbn);
                    
                    // Success needs a non-empty path to an existing file whose extension is .pdf
                    // in any letter case. For example, X.PDF passes, while X.xml fails with
                    // YKJ_PDF_ERR. The path is written without a newline, so Main's final
                    // WriteLine continues on the same output line.
                    if (StrUty.NotEmpty(sFile) && System.IO.File.Exists(sFile) && System.IO.Path.GetExtension(sFile).ToLower() == ".pdf")
                    {
                        Console.Write(sFile);
                        if (iView == 1)
                        {
                            // Opening the file is optional and happens after the path has already
                            // been written.
                            System.Diagnostics.Process.Start(sFile);
                        }
                    }
                    else
                    {
                        exeRtn = ErrCode.SetErr(ErrCode.YKJ_PDF_ERR);
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Write("[薬剤情報取得]：PDF取得エラー", ex);
                exeRtn = ErrCode.SetErr(ErrCode.YKJ_PDF_ERR, ex);
            }
        }

        /// <summary>
        /// 健診結果照会
        /// </summary>
        /// <param name="sKey"></param>
        /// <param name="sHBango"></param>
        /// <param name="sKigo"></param>
        /// <param name="sBango"></param>
        /// <param name="sEda"></param>
        /// <param name="iView"></param>
        /// <param name="sKbn"></param>
        private static void GetKensin(string sKey, string sHBango, string sKigo, string sBango, string sEda, int iView = 0, string sKbn = "")
        {
            try
            {
                using (OnShikaku o = new OnShikaku())
                {
                    // Mirrors GetYakureki without a type argument. A missing, empty or non-PDF
                    // result gives TKK_PDF_ERR, and the path is written the same way.
                    Shikaku s = new Shikaku();
                    s.H_bango = sHBango;
                    s.Kigo = sKigo;
                    s.Bango = sBango;
                    s.EdaBan = sEda;
                    s.Name = DateTime.Now.ToString("yyyyMMddHHmmss");

                    string sFile = o.CreateKensinRequest(s, sKey, sKbn);

                    if (StrUty.NotEmpty(sFile) && System.IO.File.Exists(sFile) && System.IO.Path.GetExtension(sFile).ToLower() == ".pdf")
                    {
                        Console.Write(sFile);
                        if (iView == 1)
                        {
                            System.Diagnostics.Process.Start(sFile);
                        }
                    }
                    else
                    {
                        exeRtn = ErrCode.SetErr(ErrCode.TKK_PDF_ERR);
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Write("[健診情報取得]：PDF取得エラー", ex);
                exeRtn = ErrCode.SetErr(ErrCode.TKK_PDF_ERR, ex);
            }
        }

        /// <summary>
        /// 疎通チェック
        /// </summary>
        /// <param name="sKey"></param>
        private static void CommCheck(string sKey)
        {
            // Called from Main before the result folder is cleared. A false result or an exception
            // both give COMMUNICATION_ERR.
            try
            {
                using (OnShikaku o = new OnShikaku())
                {
                    if (!o.CreateCommCheck(sKey))
                    {
                        exeRtn = ErrCode.SetErr(ErrCode.COMMUNICATION_ERR);
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Write("[疎通チェック]：エラー", ex);
                exeRtn = ErrCode.SetErr(ErrCode.COMMUNICATION_ERR, ex);
            }
        }


        /// <summary>
        /// 複数重複チェック(署名なし)
        /// </summary>
        /// <param name="sKey"></param>
        /// <param name="sCSV1"></param>
        /// <param name="sCSV2"></param>
        /// <param name="bJiin"></param>
        /// <param name="bDoui"></param>
        /// <param name="bNoPreChk"></param>
        private static void CheckMulti(string sKey, string sCSV1, string sCSV2, bool bJiin = false, bool bDoui = false, bool bNoPreChk = false)
        {
            // Suffixes keep the two files apart: key K1 becomes K101 for the first file and K102
            // for the second.
            string sKey1 = sKey + "01";
            string sKey2 = sKey + "02";

            try
            {
                using (OnShikaku o = new OnShikaku())
                {
                    // An empty first name skips slot one. A missing file records CSVFILE_NOT_FOUND
                    // with its path instead of throwing.
                    if (StrUty.NotEmpty(sCSV1))
                    {
                        if (System.IO.File.Exists(sCSV1))
                        {
                            //処方ファイルを処方データに変換
                            using (ChofukuCheck shohou = o.GetShohouCSVData(sCSV1))
                            {
                                if (shohou != null)
                                {
                                    // Only the first file gets a pre-check; the second goes
                                    // straight to the check request.
                                    if (!bNoPreChk)
                                    {
                                        o.CreatePreCheckRequest(shohou, "CSTR");
                                    }
                                    o.CreateCheckRequest(shohou, sKey1, bJiin, bDoui);
                                }
                            }
                        }
                        else
                        {
                            string sErr = "指定されたCSVファイルが見つかりません[" + sCSV1 + "]";
                            ErrorLog.Write("[複数重複チェック]：" + sErr, null);
                            ErrCode.SetErr(ErrCode.CSVFILE_NOT_FOUND, sErr);
                        }
                    }

                    // The second file is processed only while no error is recorded, so a missing
                    // first file stops slot two.
                    if (ErrCode.IsNoErr() && StrUty.NotEmpty(sCSV2))
                    {
                        if (System.IO.File.Exists(sCSV2))
                        {
                            //処方ファイルを処方データに変換
                            using (ChofukuCheck shohou = o.GetShohouCSVData(sCSV2))
                            {
                                if (shohou != null)
                                {
                                    o.CreateCheckRequest(shohou, sKey2, bJiin, bDoui);
                                }
                            }
                        }
                        else
                        {
                            string sErr = "指定されたCSVファイルが見つかりません[" + sCSV2 + "]";
                            ErrorLog.Write("[複数重複チェック]：" + sErr, null);
                            ErrCode.SetErr(ErrCode.CSVFILE_NOT_FOUND, sErr);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                ErrorLog.Write("[複数重複チェック]：エラー", ex);
                ErrCode.SetErr(ErrCode.CHECK_ERR, ex);
            }
        }

        /// <summary>
        /// 複数処方登録(署名あり)
        /// </summary>
        /// <param name="sKey">オーダーID</param>
        /// <param name="sCSV1"></param>
        /// <param name="sID1"></param>
        /// <param name="sCSV2"></param>
        /// <param name="sID2"></param>
        /// <param name="sPin">オンライン資格確認暗証番号</param>
        /// <param name="bWatch">パレット表示フラグ</param>
        /// <param name="sMes">変更時メッセージ</param>
        private static void SignatureMulti(string sKey, string sCSV1, string sID1, string sCSV2, string sID2, string sPin, bool bWatch, ref string sPreID1, ref string sPreID2, string sMes = "")
        {
            // The PIN is stored in workPIN before any check, even when the module check below
            // fails. bSign is true only when ModUty.isLOCAL accepts the selected module index.
            SetDoc set = new SetDoc();

            workPIN = sPin;

            bool bSign = false;
            if (ModUty.isLOCAL(set.appSettings.ShomeiAppliIndex2))
            {
                bSign = true;
            }

            string sKey1 = sKey + "01";
            string sKey2 = sKey + "02";
            try
            {
                // An unselected module (index 0) returns before any request is made.
                if (set.appSettings.ShomeiAppliIndex2 == 0)
                {
                    ErrorLog.Write("[複数処方変更(署名あり)]：使用する署名モジュールが選択されていません", null);
                    exeRtn = ErrCode.SetErr(ErrCode.SIGN_NOT_SELECT);
                    return;
                }

                using (OnShikaku o = new OnShikaku())
                {
                    // For each slot, a CSV name with an ID changes that ID, a CSV name alone
                    // registers a new one, and an ID alone is removed with the fixed key "CSTR".
                    // The requests fill the slot's new ID by ref. For example, CSV1 set, ID1
                    // empty, CSV2 empty and ID2 set registers one new ID and removes ID2.
                    if (StrUty.NotEmpty(sCSV1))
                    {
                        if (System.IO.File.Exists(sCSV1))
                        {
                            //処方ファイルを処方データに変換
                            using (ChofukuCheck shohou = o.GetShohouCSVData(sCSV1))
                            {
                                if (shohou != null)
                                {
                                    if (StrUty.NotEmpty(sID1))
                                    {
                                        //処方変更
                                        exeRtn = o.CreateHenkouShomeiMultiRequest(shohou, sID1, sMes, ref sPreID1, sKey1, bWatch, bSign);
                                    }
                                    else
                                    {
                                        exeRtn = o.CreateShomeiMultiRequest(shohou, sMes, ref sPreID1, sKey1, bWatch, bSign);
                                    }
                                }
                            }
                        }
                        else
                        {
                            string sErr = "指定されたCSVファイルが見つかりません[" + sCSV1 + "]";
                            ErrorLog.Write("[複数処方登録(署名あり)]：" + sErr, null);
                            exeRtn = ErrCode.SetErr(ErrCode.CSVFILE_NOT_FOUND, sErr);
                        }
                    }
                    //処方変更時に1枚目の処方ファイルが無い場合、処方箋IDを使用して処方を削除する
                    else if (StrUty.NotEmpty(sID1))
                    {
                        if (!o.CreateSakujoRequest(sID1, "CSTR"))
                        {
                            exeRtn = ErrCode.SetErr(ErrCode.CANCEL_ERR);
                        }
                    }

                    // Slot two runs only while no error is recorded, so a failure in slot one
                    // leaves slot two untouched.
                    if (ErrCode.IsNoErr())
                    {
                        if (StrUty.NotEmpty(sCSV2))
                        {
                            if (System.IO.File.Exists(sCSV2))
                            {
                                //処方ファイルを処方データに変換
                                using (ChofukuCheck shohou = o.GetShohouCSVData(sCSV2))
                                {
                                    if (shohou != null)
                                    {
                                        if (StrUty.NotEmpty(sID2))
                                        {
                                            //処方変更
                                            exeRtn = o.CreateHenkouShomeiMultiRequest(shohou, sID2, sMes, ref sPreID2, sKey2, bWatch, bSign);
                                        }
                                        else
                                        {
                                            exeRtn = o.CreateShomeiMultiRequest(shohou, sMes, ref sPreID2, sKey2, bWatch, bSign);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                string sErr = "指定されたCSVファイルが見つかりません[" + sCSV2 + "]";
                                ErrorLog.Write("[複数処方登録(署名あり)]：" + sErr, null);
                                exeRtn = ErrCode.SetErr(ErrCode.CSVFILE_NOT_FOUND, sErr);
                            }
                        }
                        //処方変更時に2枚目の処方ファイルが無い場合、処方箋IDを使用して処方を削除する
                        else if (StrUty.NotEmpty(sID2))
                        {
                            if (!o.CreateSakujoRequest(sID2, "CSTR"))
                            {
                                exeRtn = ErrCode.SetErr(ErrCode.CANCEL_ERR);
                            }
                        }
                    }

                    // On success the new IDs are reported through workConsoleRtn, but only when
                    // bWatch is set.
                    if (ErrCode.IsNoErr())
                    {
                        if (bWatch)
                        {
                            workConsoleRtn = sPreID1 + (StrUty.NotEmpty(sPreID1) ? "," : "") + sPreID2;
                        }
                    }
                    else
                    {
                        // Rollback after any recorded error. Each slot that produced a new ID is
                        // undone: a change through CreateHenkouUndoRequest with the new and old
                        // IDs, and a new registration by removing the new ID under the slot key.
                        // Any failed undo records CANCEL_ERR.
                        if (StrUty.NotEmpty(sPreID1))
                        {
                            if (StrUty.NotEmpty(sID1))
                            {
                                if (!o.CreateHenkouUndoRequest(sPreID1, sID1, sKey1))
                                {
                                    exeRtn = ErrCode.SetErr(ErrCode.CANCEL_ERR);
                                }
                            }
                            else
                            {
                                if (!o.CreateSakujoRequest(sPreID1, sKey1))
                                {
                                    exeRtn = ErrCode.SetErr(ErrCode.CANCEL_ERR);
                                }
                            }
                        }
                        if (StrUty.NotEmpty(sPreID2))
                        {
                            if (StrUty.NotEmpty(sID2))
                            {
                                if (!o.CreateHenkouUndoRequest(sPreID2, sID2, sKey2))
                                {
                                    exeRtn = ErrCode.SetErr(ErrCode.CANCEL_ERR);
                                }
                            }
                            else
                            {
                                if (!o.CreateSakujoRequest(sPreID2, sKey2))
                                {
                                    exeRtn = ErrCode.SetErr(ErrCode.CANCEL_ERR);
                                }
                            }
                        }
                        // Slots that took the removal path (empty CSV name, ID given) get a
                        // CreateSakujoUndoRequest under the slot key. Its result is not checked.
                        if (StrUty.IsEmpty(sCSV1) && StrUty.NotEmpty(sID1))
                        {
                            o.CreateSakujoUndoRequest(sID1, sKey1);
                        }
                        if (StrUty.IsEmpty(sCSV2) && StrUty.NotEmpty(sID2))
                        {
                            o.CreateSakujoUndoRequest(sID2, sKey2);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception at any step, including inside the rollback, ends the method with
                // ADD_SYOHOU_ERR and skips any rollback steps not yet run.
                ErrorLog.Write("[複数処方登録(署名あり)]：エラー", ex);
                exeRtn = ErrCode.SetErr(ErrCode.ADD_SYOHOU_ERR, ex);
            }
        }

        /// <summary>
        /// 複数処方登録(署名なし)
        /// </summary>
        /// <param name="sKey">オーダーID</param>
        /// <param name="sCSV1"></param>
        /// <param name="sID1"></param>
        /// <param name="sCSV2"></param>
        /// <param name="sID2"></param>
        /// <param name="bWatch">パレット表示フラグ</param>
        /// <param name="sMes">変更時メッセージ</param>
        private static void RegistMulti(string sKey, string sCSV1, string sID1, string sCSV2, string sID2, bool bWatch, ref string sPreID1, ref string sPreID2, string sMes = "")
        {
            // Uses the same slot logic and rollback as SignatureMulti, without the module check or
            // PIN. The request calls' return values are not stored, so exeRtn changes only through
            // the missing-file, removal and undo paths.
            string sKey1 = sKey + "01";
            string sKey2 = sKey + "02";
            try
            {
                using (OnShikaku o = new OnShikaku())
                {
                    if (StrUty.NotEmpty(sCSV1))
                    {
                        if (System.IO.File.Exists(sCSV1))
                        {
                            //処方ファイルを処方データに変換
                            using (ChofukuCheck shohou = o.GetShohouCSVData(sCSV1))
                            {
                                if (shohou != null)
                                {
                                    if (StrUty.NotEmpty(sID1))
                                    {
                                        //処方変更
                                        o.CreateHenkouNoShomeiMultiRequest(shohou, sID1, sMes, ref sPreID1, sKey1, bWatch);
                                    }
                                    else
                                    {
                                        o.CreateNoShomeiMultiRequest(shohou, sMes, ref sPreID1, sKey1, bWatch);
                                    }
                                }
                            }
                        }
                        else
                        {
                            string sErr = "指定されたCSVファイルが見つかりません[" + sCSV1 + "]";
                            ErrorLog.Write("[複数処方登録(署名なし)]：" + sErr, null);
                            exeRtn = ErrCode.SetErr(ErrCode.CSVFILE_NOT_FOUND, sErr);
                        }
                    }

                    //処方変更時に1枚目の処方ファイルが無い場合、処方箋IDを使用して処方を削除する
                    else if (StrUty.NotEmpty(sID1))
                    {
                        // An ID with no CSV name is removed with the fixed key "CSTR", not the
                        // slot's suffixed key.
                        if (!o.CreateSakujoRequest(sID1, "CSTR"))
                        {
                            exeRtn = ErrCode.SetErr(ErrCode.CANCEL_ERR);
                        }
                    }

                    if (ErrCode.IsNoErr())
                    {
                        if (StrUty.NotEmpty(sCSV2))
                        {
                            if (System.IO.File.Exists(sCSV2))
                            {
                                //処方ファイルを処方データに変換
                                using (ChofukuCheck shohou = o.GetShohouCSVData(sCSV2))
                                {
                                    if (shohou != null)
                                    {
                                        if (StrUty.NotEmpty(sID2))
                                        {
                                            //処方変更
                                            o.CreateHenkouNoShomeiMultiRequest(shohou, sID2, sMes, ref sPreID2, sKey2, bWatch);
                                        }
                                        else
                                        {
                                            o.CreateNoShomeiMultiRequest(shohou, sMes, ref sPreID2, sKey2, bWatch);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                string sErr = "指定されたCSVファイルが見つかりません[" + sCSV2 + "]";
                                ErrorLog.Write("[複数処方登録(署名なし)]：" + sErr, null);
                                exeRtn = ErrCode.SetErr(ErrCode.CSVFILE_NOT_FOUND, sErr);
                            }
                        }
                        //処方変更時に2枚目の処方ファイルが無い場合、処方箋IDを使用して処方を削除する
                        else if (StrUty.NotEmpty(sID2))
                        {
                            if (!o.CreateSakujoRequest(sID2, "CSTR"))
                            {
                                exeRtn = ErrCode.SetErr(ErrCode.CANCEL_ERR);
                            }
                        }
                    }

                    if (ErrCode.IsNoErr())
                    {
                        if (bWatch)
                        {
                            workConsoleRtn = sPreID1 + (StrUty.NotEmpty(sPreID1) ? "," : "") + sPreID2;
                        }
                    }
                    else
                    {
                        // The rollback mirrors SignatureMulti: changed slots are reverted, new
                        // registrations are removed, and slots with an ID but no CSV name get a
                        // restore request below.
                        if (StrUty.NotEmpty(sPreID1))
                        {
                            if (StrUty.NotEmpty(sID1))
                            {
                                if (!o.CreateHenkouUndoRequest(sPreID1, sID1, sKey1))
                                {
                                    exeRtn = ErrCode.SetErr(ErrCode.CANCEL_ERR);
                                }
                            }
                            else
                            {
                                if (!o.CreateSakujoRequest(sPreID1, sKey1))
                                {
                                    exeRtn = ErrCode.SetErr(ErrCode.CANCEL_ERR);
                                }
                            }
                        }
                        if (StrUty.NotEmpty(sPreID2))
                        {
                            if (StrUty.NotEmpty(sID2))
                            {
                                if (!o.CreateHenkouUndoRequest(sPreID2, sID2, sKey2))
                                {
                                    exeRtn = ErrCode.SetErr(ErrCode.CANCEL_ERR);
                                }
                            }
                            else
                            {
                                if (!o.CreateSakujoRequest(sPreID2, sKey2))
                                {
                                    exeRtn = ErrCode.SetErr(ErrCode.CANCEL_ERR);
                                }
                            }
                        }
                        if (StrUty.IsEmpty(sCSV1) && StrUty.NotEmpty(sID1))
                        {
                            o.CreateSakujoUndoRequest(sID1, sKey1);
                        }
                        if (StrUty.IsEmpty(sCSV2) && StrUty.NotEmpty(sID2))
                        {
                            o.CreateSakujoUndoRequest(sID2, sKey2);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Write("[複数処方登録(署名なし)]：エラー", ex);
                exeRtn = ErrCode.SetErr(ErrCode.ADD_SYOHOU_ERR, ex);
            }
        }

        /// <summary>
        /// 複数処方箋取消
        /// </summary>
        /// <param name="sKey"></param>
        /// <param name="sID1"></param>
        /// <param name="sID2"></param>
        private static void ShohouCancelMulti(string sKey, string sID1, string sID2)
        {
            // Removes ID1 and then, if no error is recorded, ID2, each under its suffixed key.
            string sKey1 = sKey + "01";
            string sKey2 = sKey + "02";
            try
            {
                using (OnShikaku o = new OnShikaku())
                {
                    if (StrUty.NotEmpty(sID1))
                    {
                        //処方取消
                        if (!o.CreateSakujoRequest(sID1, sKey1))
                        {
                            exeRtn = ErrCode.SetErr(ErrCode.CANCEL_ERR);
                        }
                    }
                    if (ErrCode.IsNoErr())
                    {
                        if (StrUty.NotEmpty(sID2))
                        {
                            //処方取消
                            if (!o.CreateSakujoRequest(sID2, sKey2))
                            {
                                exeRtn = ErrCode.SetErr(ErrCode.CANCEL_ERR);
                            }
                        }
                    }
                    // After any recorded error a restore request is sent for ID1 when it was
                    // given, whether its removal or ID2's failed. ID2 itself is never restored
                    // here.
                    if (!ErrCode.IsNoErr())
                    {
                        if (StrUty.NotEmpty(sID1))
                        {
                            o.CreateSakujoUndoRequest(sID1, sKey1);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Write("[複数処方箋取消]：エラー", ex);
                exeRtn = ErrCode.SetErr(ErrCode.CANCEL_ERR, ex);
            }
        }

        /// <summary>
        /// 同意情報取得
        /// </summary>
        /// <param name="sKey">オーダーID</param>
        /// <param name="sHBango">被保険者番号</param>
        /// <param name="sKigo">記号</param>
        /// <param name="sBango">番号</param>
        /// <param name="sEda">枝番</param>
        /// <param name="sBirth">生年月日</param>
        private static void GetDoui(string sKey, string sHBango, string sKigo, string sBango, string sEda, string sBirth, string sType)
        {
            try
            {
                using (OnShikaku o = new OnShikaku())
                {
                    // Builds the identity with a timestamp Name, the birth date passed through
                    // StrUty.GetSeireki with the pattern yyyyMMdd, and the type string in Kbn.
                    Shikaku s = new Shikaku();
                    s.H_bango = sHBango;
                    s.Kigo = sKigo;
                    s.Bango = sBango;
                    s.EdaBan = sEda;
                    s.Name = DateTime.Now.ToString("yyyyMMddHHmmss");
                    s.Birth = StrUty.GetSeireki(sBirth, "yyyyMMdd");
                    s.Kbn = sType;

                    string sFile = o.CreateDouiRequest(s, sKey);

                    // Only an empty or missing result path is an error. Unlike the PDF queries,
                    // there is no extension check and the path is not written to the output.
                    if (StrUty.IsEmpty(sFile) || !System.IO.File.Exists(sFile))
                    {
                        exeRtn = ErrCode.SetErr(ErrCode.DOUI_ERR);
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Write("[同意情報取得]：XML取得エラー", ex);
                exeRtn = ErrCode.SetErr(ErrCode.DOUI_ERR, ex);
            }
        }

        private static bool LoginNinsyo(int iType, string sID, string sName)
        {
            // Returns OnShikaku.LoginNinsyo's result. Only an exception sets exeRtn, to UN_KNOWN,
            // and both outcomes are bracketed by start and end trace entries.
            bool bRtn = false;
            TraceLog.Write("認証トークン取得開始");
            try
            {
                using (OnShikaku o = new OnShikaku())
                {
                    bRtn = o.LoginNinsyo(iType, sID, sName);
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Write("[認証トークン取得]：取得エラー", ex);
                exeRtn = ErrCode.SetErr(ErrCode.UN_KNOWN, ex);
                bRtn = false;
            }
            TraceLog.Write("認証トークン取得終了");
            return bRtn;
        }
    }
}
