/*
 * Keeps one process-wide result code in Program.exeRtn and mirrors its message into a file named
 * ErrMes in the application's startup folder. Init clears both the file and the code. After that,
 * the first SetErr call with a non-zero code wins, and later calls only hand back that stored code
 * without touching the file. GetErrMes turns a code into a fixed message and appends either the
 * exception text or the extra note. IsNoErr is the shared test of whether a failure has been
 * recorded yet.
 */
namespace Prescription {
    using System;
    using System.Windows.Forms;
    using System.IO;

    internal static class ErrCode {
        #region エラーコード設定
        /// <summary>
        /// Zero is the only success value; every other code below is negative.
        /// </summary>
        public const int NO_ERR = 0;                        // 正常終了
        public const int UN_KNOWN = -1;                     // 不明なエラー
        public const int PARAM_ERR = -100;                  // パラメータ不正
        public const int TIME_OUT = -1000;                  // 処理タイムアウト
        public const int CHECK_ERR = -1500;                 // 処方重複チェックでエラー
        public const int ADD_SYOHOU_ERR = -2000;            // 処方箋の登録処理でエラー
        public const int CSVFILE_NOT_FOUND = -2100;         // 処方内容CSVファイルが見つからない
        public const int CSV_ENCODE_ERR = -2110;            // 処方内容CSVファイルの文字エンコードが不正
        public const int SYOHOUCSV_ERR = -2120;             // 処方内容CSVファイルの内容がおかしい
        public const int CSVTOXML_ERR = -2130;              // 処方内容CSVファイルからXMLファイルへの変換でエラー
        public const int SIGN_NOT_SELECT = -2200;           // 電子署名モジュールが未選択
        public const int ADD_SIGN_ERR = -2210;              // 電子署名の付与でエラー
        public const int VERIFY_SIGN_ERR = -2220;           // 電子署名の署名検証でエラー
        public const int INPUT_PIN_CANCEL = -2230;          // 署名時のＰＩＮ入力でキャンセル
        public const int INPUT_PIN_TIMEOUT = -2240;         // 署名時のＰＩＮ入力でタイムアウト
        public const int SEL_SIGNER_CANCEL = -2250;         // 署名者選択でキャンセルされた
        public const int GET_HIKAE_ERR = -3000;             // 処方箋控え取得でエラー
        public const int GET_CZI_ERR = -4000;               // 調剤結果取得でエラー
        public const int CANCEL_ERR = -5000;                // 登録済み処方箋の取消処理でエラー
        public const int CANCEL_UNDO_ERR = -5010;           // 取消の取消し処理でエラー
        public const int CHANGE_ERR = -6000;                // 登録済み処方箋の更新処理でエラー
        public const int YKJ_PDF_ERR = -7000;               // 診療薬歴ＰＤＦ取得でエラー
        public const int YKJ_PDF_NOTHING = -7010;           // 診療薬歴ＰＤＦが取得出来ない
        public const int YKJ_PDF_NOCONSENT = -7020;         // 診療薬歴ＰＤＦ取得で同意が無い
        public const int TKK_PDF_ERR = -8000;               // 特定健診ＰＤＦ取得でエラー
        public const int TKK_PDF_NOTHING = -8010;           // 特定健診ＰＤＦが取得出来ない
        public const int TKK_PDF_NOCONSENT = -8020;         // 特定健診ＰＤＦ取得で同意が無い
        public const int PRINT_ERR = -9000;                 // 印刷処理でエラー
        public const int COMMUNICATION_ERR = -10000;        // 疎通チェックでエラー
        public const int PREID_SEARCH_ERR = -11000;         // 処方箋ＩＤ検索でエラー
        public const int PREID_FROM_ERR = -11010;           // 検索期間Ｆｒｏｍ日付不正
        public const int PREID_TO_ERR = -11020;             // 検索期間Ｔｏ日付不正
        public const int DOUI_ERR = -12000;                 // 同意取得処理でエラー
        #endregion

        #region メソッド
        /// <summary>
        /// The shorter overloads pass null for the exception or an empty note, so with them the
        /// message gets no suffix from the missing part.
        /// </summary>
        public static int SetErr(int errcode) {
            return SetErr(errcode, null, "");
        }
        public static int SetErr(int errcode, string sMes) {
            return SetErr(errcode, null, sMes);
        }
        public static int SetErr(int errcode, Exception ex) {
            return SetErr(errcode, ex, "");
        }
        /// <summary>
        /// Returns the code now in force: the new errcode if none was recorded yet, else the
        /// earlier one. For example, after Init, SetErr(TIME_OUT, "x") stores -1000 and writes the
        /// timeout text followed by ":x". A later SetErr(PRINT_ERR) then returns -1000 and leaves
        /// the file as it is.
        /// </summary>
        public static int SetErr(int errcode, Exception ex, string sMes) {
            // Stays UN_KNOWN only if something throws before rtn is assigned inside the try. A
            // failure after that, such as an error writing the file, is swallowed and rtn keeps
            // errcode.
            int rtn = ErrCode.UN_KNOWN;
            string wpath = Path.Combine(Application.StartupPath, "ErrMes");
            try {
                if(ErrCode.IsNoErr()) {
                    rtn = errcode;
                    // Set before GetErrMes so that its IsNoErr check sees the new code and picks
                    // the message text. When errcode is NO_ERR, exeRtn stays 0 and GetErrMes
                    // returns only the suffix, or an empty string if there is none.
                    Program.exeRtn = errcode; 
                    string errMes = GetErrMes(errcode, ex, sMes);
                    if(StrUty.NotEmpty(errMes)) {
                        // Opening with append set to false overwrites any earlier file, so it
                        // holds exactly one message line.
                        using(StreamWriter sw = new StreamWriter(wpath, false, System.Text.Encoding.UTF8)) {
                            sw.WriteLine(errMes);
                        }
                    } else {
                        // The message is empty only when NO_ERR is passed with no exception and no
                        // note; any stale file is then removed.
                        if(File.Exists(wpath)) {
                            File.Delete(wpath);
                        }
                    }
                } else {
                    // The first error wins: the new code, exception and note are all dropped here.
                    rtn = Program.exeRtn;
                }
            } catch {
            }
            return rtn;
        }
        /// <summary>
        /// Resets the state for a new run. A code left in exeRtn would make every later SetErr
        /// return that old code instead of recording the new one.
        /// </summary>
        public static void Init() {
            string wpath = "";
            try {
                wpath = Path.Combine(Application.StartupPath , "ErrMes");
                if(File.Exists(wpath)) {
                    File.Delete(wpath);
                }
            } catch {
            }
            // Sits outside the try, so the code is reset even if deleting the file fails.
            Program.exeRtn = ErrCode.NO_ERR;
        }
        #endregion

        #region プライベートメソッド
        // エラーメッセージ取得
        private static string GetErrMes(int errcode, Exception ex = null, string sMes = "") {
            string rtn = "";
            // Reached from SetErr after exeRtn has been set, so this branch is skipped only when
            // the recorded code is NO_ERR, which leaves rtn empty.
            if(ErrCode.IsNoErr() == false) {
                switch(errcode) {
                    case ErrCode.TIME_OUT:
                        rtn = "処理がタイムアウトしました";
                        break;
                    case ErrCode.PARAM_ERR:
                        rtn = "アプリケーション呼出時のパラメータが不正です";
                        break;
                    case ErrCode.CHECK_ERR:
                        rtn = "処方重複チェックでエラーが発生しました";
                        break;
                    case ErrCode.ADD_SYOHOU_ERR:
                        rtn = "処方箋登録処理でエラーが発生しました";
                        break;
                    case ErrCode.CSVFILE_NOT_FOUND:
                        rtn = "処方内容CSVファイルが見つかりません";
                        break;
                    case ErrCode.CSV_ENCODE_ERR:
                        rtn = "処方内容CSVファイルの文字エンコードが不明です";
                        break;
                    case ErrCode.SYOHOUCSV_ERR:
                        rtn = "処方内容CSVファイルの内容に不備があります";
                        break;
                    case ErrCode.CSVTOXML_ERR:
                        rtn = "処方内容CSVファイルからXMLファイルへの変換に失敗しました";
                        break;
                    case ErrCode.SIGN_NOT_SELECT:
                        rtn = "電子署名モジュールが未選択状態で電子処方箋の登録処理が呼ばれました";
                        break;
                    case ErrCode.ADD_SIGN_ERR:
                        rtn = "電子署名の付与に失敗しました";
                        break;
                    case ErrCode.VERIFY_SIGN_ERR:
                        rtn = "電子署名の検証に失敗しました";
                        break;
                    case ErrCode.INPUT_PIN_CANCEL:
                        rtn = "HPKIカードのPIN入力がキャンセルされました";
                        break;
                    case ErrCode.INPUT_PIN_TIMEOUT:
                        rtn = "HPKIカードのPIN入力でタイムアウトになりました";
                        break;
                    case ErrCode.SEL_SIGNER_CANCEL:
                        rtn = "署名者選択でキャンセルされました";
                        break;
                    case ErrCode.GET_HIKAE_ERR:
                        rtn = "処方内容控えの取得でエラーが発生しました";
                        break;
                    case ErrCode.GET_CZI_ERR:
                        rtn = "調剤結果の取得でエラーが発生しました";
                        break;
                    case ErrCode.CANCEL_ERR:
                        rtn = "登録済み処方箋の取消処理でエラーが発生しました";
                        break;
                    case ErrCode.CANCEL_UNDO_ERR:
                        rtn = "取消の取消し処理でエラーが発生しました";
                        break;
                    case ErrCode.CHANGE_ERR:
                        rtn = "登録済み処方箋の更新処理でエラーが発生しました";
                        break;
                    case ErrCode.YKJ_PDF_ERR:
                        rtn = "診療・薬歴情報PDF取得処理でエラーが発生しました";
                        break;
                    case ErrCode.YKJ_PDF_NOTHING:
                        rtn = "診療・薬歴情報PDF取得が実行されましたが診療・薬歴情報が存在しません";
                        break;
                    case ErrCode.YKJ_PDF_NOCONSENT:
                        rtn = "診療・薬歴情報PDF取得が実行されましたが閲覧同意が無いため取得出来ません";
                        break;
                    case ErrCode.TKK_PDF_ERR:
                        rtn = "特定健診情報PDF取得処理でエラーが発生しました";
                        break;
                    case ErrCode.TKK_PDF_NOTHING:
                        rtn = "特定健診情報PDF取得が実行されましたが特定健診情報が存在しません";
                        break;
                    case ErrCode.TKK_PDF_NOCONSENT:
                        rtn = "特定健診情報PDF取得が実行されましたが閲覧同意が無いため取得出来ません";
                        break;
                    case ErrCode.PRINT_ERR:
                        rtn = "印刷処理の実行に失敗しました";
                        break;
                    case ErrCode.COMMUNICATION_ERR:
                        rtn = "疎通チェックでエラーが発生しました";
                        break;
                    case ErrCode.PREID_SEARCH_ERR:
                        rtn = "処方箋ID検索処理でエラーが発生しました";
                        break;
                    case ErrCode.PREID_FROM_ERR:
                        rtn = "処方箋ID検索処理が実行されましたが、日付範囲開始日が不正です";
                        break;
                    case ErrCode.PREID_TO_ERR:
                        rtn = "処方箋ID検索処理が実行されましたが、日付範囲終了日が不正です";
                        break;
                    case ErrCode.DOUI_ERR:
                        rtn = "同意情報取得処理でエラーが発生しました";
                        break;
                    // Any code not listed, including UN_KNOWN (-1), falls through to the generic
                    // text.
                    default:
                        rtn = "不明なエラーが発生しました";
                        break;
                }
            }
            // The exception text takes precedence: when both ex and sMes are given, sMes is
            // dropped. With NO_ERR and a note, the result begins with the colon, e.g. ":abc".
            if(ex != null) {
                rtn = rtn + ":" + ex.Message;
            } else if(StrUty.NotEmpty(sMes)) {
                rtn = rtn + ":" + sMes;
            }
            return rtn;
        }
        // エラーチェック
        public static bool IsNoErr() {
            // True until SetErr records a non-zero code, and true again after Init.
            return Program.exeRtn == ErrCode.NO_ERR;
        }
        #endregion
    }
}
