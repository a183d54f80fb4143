/*
 * String helpers shared across the program: Japanese era and Gregorian date conversion, tables
 * that turn codes into display labels and back, readers that pull trimmed text out of XElement
 * nodes, CSV line rewriting keyed on the first field, Base64 and text-encoding helpers. Most
 * methods catch every exception and hand back an empty string, a default or false, so bad or
 * missing input surfaces as a blank value rather than an exception. The date helpers build on one
 * another: GetDateValue normalises to yyyy/MM/dd, GetWareki and GetWarekiAlpha render era dates,
 * GetSeireki parses several layouts back, and IsDate and GetLimit reuse them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Prescription
{
    /// <summary>
    /// 文字列操作のUtility
    /// </summary>
    static class StrUty
    {
        #region 日付取得関連

        #region 和暦取得

        /// <summary>
        /// yyyyMMdd ⇒ ユニコード版　年月日(ggyy年MM月dd日)を取得
        /// </summary>
        /// <param name="sDate">yyyyMMdd</param>
        /// <returns>ggyy年MM月dd日</returns>
        public static string GetWareki(string sDate)
        {
            string ret = "";

            // Hyphens, dots and slashes are stripped first, so yyyy-MM-dd, yyyy.MM.dd and
            // yyyy/MM/dd all reach the parser as yyyyMMdd.
            try
            {
                //日付文字列を取得
                sDate = sDate.Replace("-", "").Replace(".", "").Replace("/", "");

                // The two all-nines values are returned unchanged, in their stripped form, instead
                // of being converted.
                if (sDate == "99999999" || sDate == "99991231")
                {
                    ret = sDate;
                }
                else
                {
                    //Calendarの指定
                    System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("ja-JP", true);
                    // Only the formatting culture gets JapaneseCalendar; the parse below reads the
                    // digits as yyyyMMdd, and the output is era name, two-digit era year, month
                    // and day. An unparsable string leaves the result empty, and a null input
                    // throws inside the try and also yields empty.
                    ci.DateTimeFormat.Calendar = new System.Globalization.JapaneseCalendar();

                    //指定したカレンダーに基づいて置き換え
                    DateTime dtDate = new DateTime();
                    if (DateTime.TryParseExact(sDate, "yyyyMMdd",
                        null, System.Globalization.DateTimeStyles.None, out dtDate))
                        ret = dtDate.ToString("ggyy年MM月dd日", ci); //情報を取得
                }
            }
            catch
            {
                ret = "";
            }
            return ret;
        }

        /// <summary>
        /// yyyyMMdd ⇒ ユニコード版　年月日(３月２日)を取得
        /// </summary>
        /// <param name="sDate">yyyyMMdd</param>
        /// <returns>MM月dd日</returns>
        public static string GetWarekiAlpha(string sDate)
        {
            string ret = "";

            try
            {
                //日付文字列を取得
                sDate = sDate.Replace("-", "").Replace(".", "").Replace("/", "");

                // Same separator stripping and all-nines pass-through as GetWareki.
                if (sDate == "99999999" || sDate == "99991231")
                {
                    ret = sDate;
                }
                else
                {
                    //Calendarの指定
                    System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("ja-JP", true);
                    // Output is the era name, a space, then era year, month and day without zero
                    // padding, joined by dots; the Replace chain then shortens each of the five
                    // era names to its initial, so a 令和 prefix becomes R. Any other era name would
                    // stay in kanji.
                    ci.DateTimeFormat.Calendar = new System.Globalization.JapaneseCalendar();

                    //指定したカレンダーに基づいて置き換え
                    DateTime dtDate = new DateTime();
                    if (DateTime.TryParseExact(sDate, "yyyyMMdd",
                        null, System.Globalization.DateTimeStyles.None, out dtDate))
                        ret = dtDate.ToString("gg y.M.d", ci) //情報を取得
                            .Replace("明治", "M")
                            .Replace("大正", "T")
                            .Replace("昭和", "S")
                            .Replace("平成", "H")
                            .Replace("令和", "R");
                }
            }
            catch
            {
                ret = "";
            }

            return ret;
        }

        #endregion

        #region  西暦取得
        /// <summary>
        /// ユニコード版　年月日(ggyy年MM月dd日)を yyyy-MM-dd に変換
        /// </summary>
        /// <param name="sDate">yyyyMMdd or ggyy年MM月dd日</param>
        /// <returns>yyyy-MM-dd</returns>
        public static string GetSeireki(string sDate, string sFormat = "yyyy-MM-dd")
        {
            string ret = "";

            try
            {
                //日付文字列を取得
                sDate = sDate.Replace("-", "").Replace(".", "").Replace("/", "");

                // Sentinels pass through unchanged, so the caller gets 99999999 or 99991231 rather
                // than text in sFormat.
                if (sDate == "99999999" || sDate == "99991231")
                {
                    ret = sDate;
                }
                else
                {
                    //Calendarの指定
                    System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("ja-JP", true);
                    ci.DateTimeFormat.Calendar = new System.Globalization.JapaneseCalendar();


                    //指定したカレンダーに基づいて置き換え
                    DateTime dtDate = new DateTime();
                    // Layouts are tried in order: era-name text with 年, 月 and 日, an era designator
                    // followed by yyMMdd, plain yyyyMMdd, then a general TryParse. The first that
                    // parses wins and is formatted with sFormat in the current culture; if none
                    // parses the result stays empty. Because separators were stripped, a
                    // yyyy/MM/dd input reaches the third branch as eight digits.
                    if (DateTime.TryParseExact(sDate, "ggyy年MM月dd日",
                        ci, System.Globalization.DateTimeStyles.None, out dtDate))
                    {
                        ret = dtDate.ToString(sFormat); //情報を取得
                    }
                    else if (DateTime.TryParseExact(sDate, "gyyMMdd",
                        ci, System.Globalization.DateTimeStyles.None, out dtDate))
                    {
                        ret = dtDate.ToString(sFormat); //情報を取得
                    }
                    else if (DateTime.TryParseExact(sDate, "yyyyMMdd",
                        null, System.Globalization.DateTimeStyles.None, out dtDate))
                    {
                        ret = dtDate.ToString(sFormat); //情報を取得
                    }
                    else if (DateTime.TryParse(sDate, out dtDate))
                    {
                        ret = dtDate.ToString(sFormat); //情報を取得
                    }
                }
            }
            catch
            {
                ret = "";
            }
            return ret;
        }

        #endregion

        #endregion

        #region コード変換

        /// <summary>
        /// 性別コードを文字に変換
        /// </summary>
        /// <param name="sStr"></param>
        /// <returns>1⇒男, 2⇒女, 3⇒未設定 default⇒""</returns>
        public static string GetSex(string sStr)
        {
            // Anything other than 1, 2 or 3, null included, maps to an empty string.
            string ret = "";

            switch (sStr)
            {
                case "1":
                    ret = "男";
                    break;
                case "2":
                    ret = "女";
                    break;
                case "3":
                    ret = "未設定";
                    break;
            }
            return ret;
        }

        /// <summary>
        /// 性別文字をコードに変換
        /// </summary>
        /// <param name="sStr"></param>
        /// <returns>男⇒1, 女⇒2, 未設定⇒3</returns>
        public static string GetSexCode(string sStr)
        {
            string ret = "";

            // Not a mirror of GetSex: every unrecognised label, including an empty string or null,
            // becomes 3, so GetSexCode(GetSex(x)) yields 3 for unknown codes.
            switch (sStr)
            {
                case "男":
                    ret = "1";
                    break;
                case "女":
                    ret = "2";
                    break;
                default:
                    ret = "3";
                    break;
            }
            return ret;
        }

        /// <summary>
        /// 本人家族コードを文字に変換
        /// </summary>
        /// <param name="sStr"></param>
        /// <returns>1⇒本人, 2⇒家族, defult⇒""</returns>
        public static string GetHonKzk(string sStr)
        {
            string ret = "";

            // Only 1 and 2 are known; any other value, null included, returns an empty string.
            switch (sStr)
            {
                case "1":
                    ret = "本人";
                    break;
                case "2":
                    ret = "家族";
                    break;
            }
            return ret;
        }

        /// <summary>
        /// 本人家族文字をコードに変換
        /// </summary>
        /// <param name="sStr"></param>
        /// <returns>本人⇒1, 家族⇒2, default⇒""</returns>
        public static string GetHonKzkCode(string sStr)
        {
            string ret = "";

            // Inverse of GetHonKzk; unknown labels give an empty string rather than a default
            // code.
            switch (sStr)
            {
                case "本人":
                    ret = "1";
                    break;
                case "家族":
                    ret = "2";
                    break;
            }
            return ret;
        }


        /// <summary>
        /// 公費区分コードを文字に変換
        /// </summary>
        /// <param name="sStr"></param>
        /// <returns></returns>
        public static string GetKouhi(string sStr)
        {
            string ret = "";

            // Codes P1 to P3 only; the match is exact and case-sensitive, so p1 gives an empty
            // string.
            switch (sStr)
            {
                case "P1":
                    ret = "子育て支援";
                    break;
                case "P2":
                    ret = "ひとり親支援";
                    break;
                case "P3":
                    ret = "心身障害者支援";
                    break;
            }
            return ret;
        }

        /// <summary>
        /// 公費区分文字をコードに変換
        /// </summary>
        /// <param name="sStr"></param>
        /// <returns></returns>
        public static string GetKouhiCode(string sStr)
        {
            string ret = "";

            // Exact inverse of GetKouhi for the three labels; anything else returns an empty
            // string.
            switch (sStr)
            {
                case "子育て支援":
                    ret = "P1";
                    break;
                case "ひとり親支援":
                    ret = "P2";
                    break;
                case "心身障害者支援":
                    ret = "P3";
                    break;
            }
            return ret;
        }

        /// <summary>
        /// セパレータで検索した要素を返す
        /// </summary>
        /// <param name="sStr">nnn-nnnn</param>
        /// <param name="iIndex">何個目か</param>
        /// <returns>指定した要素</returns>
        public static string GetSplit(string sStr, int iIndex)
        {
            string ret = "";
            // Any of the seven separators splits and they may be mixed: GetSplit("123-4567", 1)
            // gives 4567 and GetSplit("a/b c", 2) gives c. Adjacent separators yield empty
            // elements that still count toward iIndex.
            char[] cSeparator = { ' ', ',', '.', ':', '/', '-', '|' };
            string[] asSplit = sStr.Split(cSeparator);

            // An index past the last element returns an empty string instead of throwing.
            if (asSplit.Length > iIndex)
                ret = asSplit[iIndex];

            return ret;
        }

        /// <summary>
        /// 空白チェック
        /// </summary>
        /// <param name="sValue"></param>
        /// <returns></returns>
        public static bool IsEmpty(string sValue)
        {
            bool bRet = false;

            // Whitespace-only strings count as empty; a null argument makes Trim throw, which is
            // caught and also reported as empty.
            try
            {
                bRet = String.IsNullOrEmpty(sValue.Trim());
            }
            catch
            {
                bRet = true;
            }

            return bRet;
        }

        /// <summary>
        /// 空白ではないことを確認
        /// </summary>
        /// <param name="sValue"></param>
        /// <returns></returns>
        public static bool NotEmpty(string sValue)
        {
            return !IsEmpty(sValue);
        }

        #region XMLElementから値を返す

        public static string GetValue(System.Xml.Linq.XElement elem)
        {
            string sRet = string.Empty;

            // A missing element gives an empty string; otherwise the element's text, including the
            // text of nested children, is returned trimmed.
            try
            {
                if (elem != null)
                {
                    sRet = elem.Value.Trim();
                }
            }
            catch
            {
                sRet = string.Empty;
            }

            return sRet;
        }
        public static string GetValue(System.Xml.Linq.XElement elem, string sDefault)
        {

            // When elem is null sDefault is returned exactly as given; an element that exists
            // returns its trimmed text even when that text is blank, so sDefault does not replace
            // empty content.
            string sRet = sDefault;

            try
            {
                if (elem != null)
                {
                    sRet = elem.Value.Trim();
                }
            }
            catch
            {
                sRet = sDefault.Trim();
            }

            return sRet;
        }

        public static string GetValue(IEnumerable<System.Xml.Linq.XElement> elem)
        {
            string sRet = string.Empty;

            // Reads only the first element of the sequence; an empty sequence makes First() throw,
            // which is caught and yields an empty string.
            try
            {
                if (elem != null)
                {
                    sRet = elem.First().Value.Trim();
                }
            }
            catch
            {
                sRet = string.Empty;
            }

            return sRet;
        }

        public static string GetPTID(IEnumerable<System.Xml.Linq.XElement> elem)
        {
            string sRet = string.Empty;

            try
            {
                if (elem != null)
                {
                    // Returns the text after the last underscore, trimmed: ABC_00123 gives 00123.
                    // A value with no underscore gives an empty string, as does an empty sequence.
                    string sPID = elem.First().Value;
                    int index = sPID.LastIndexOf("_");
                    if (index >= 0 && index < sPID.Length)
                    {
                        sRet = sPID.Substring(index + 1).Trim();
                    }
                }
            }
            catch
            {
                sRet = string.Empty;
            }

            return sRet;
        }
        public static bool GetBool(System.Xml.Linq.XElement elem)
        {
            bool bRet = false;

            try
            {
                if (elem != null)
                {
                    // True only when the trimmed text is exactly 1; 0, true, a blank or a missing
                    // element all give false.
                    bRet = elem.Value.Trim() == "1" ? true : false;
                }
            }
            catch
            {
                bRet = false;
            }

            return bRet;
        }
        public static bool GetBool(string sValue)
        {
            bool bRet = false;

            try
            {
                // Same rule for a raw string: only 1 after trimming is true; null and blank are
                // filtered out by NotEmpty first.
                if (StrUty.NotEmpty(sValue))
                {
                    bRet = sValue.Trim() == "1" ? true : false;
                }
            }
            catch
            {
                bRet = false;
            }

            return bRet;
        }

        #endregion

        #region 日付の取得

        /// <summary>
        /// XElementから yyyymmdd で取得し yyyy/mm/dd に変換する
        /// </summary>
        /// <param name="elem">XmlタグElement</param>
        /// <param name="sDefault">取得失敗時の値</param>
        /// <returns></returns>
        public static string GetDateValue(System.Xml.Linq.XElement elem, string sDefault = "")
        {
            // The element text is trimmed by GetValue first, and a missing element reaches the
            // string overload as an empty string, which returns sDefault.
            return GetDateValue(GetValue(elem), sDefault);
        }

        public static string GetDateValue(IEnumerable<System.Xml.Linq.XElement> elem, string sDefault = "")
        {
            return GetDateValue(GetValue(elem), sDefault);
        }

        public static string GetDateValue(string sDate, string sDefault = "")
        {
            string sRet = "";
            // After separators are removed, the first eight characters are cut as yyyy/MM/dd with
            // no validation: 12345678 becomes 1234/56/78, and anything past the eighth character
            // is dropped. Fewer than eight characters return sDefault.
            string sValue = sDate.Replace("/", "").Replace("-", "").Replace(".", "");
            if (sValue.Length >= 8)
            {
                sRet = sValue.Substring(0, 4) + "/" + sValue.Substring(4, 2) + "/" + sValue.Substring(6, 2);
            }
            else
            {
                sRet = sDefault;
            }

            return sRet;
        }
        #endregion

        #endregion

        #region 全半角変換

        public static string GetWide(string sValue)
        {
            // StrConv with Wide turns half-width characters into full-width; GetNarrow below does
            // the reverse. Both pass locale ID 0.
            return Microsoft.VisualBasic.Strings.StrConv(sValue, Microsoft.VisualBasic.VbStrConv.Wide, 0);
        }

        public static string GetNarrow(string sValue)
        {
            return Microsoft.VisualBasic.Strings.StrConv(sValue, Microsoft.VisualBasic.VbStrConv.Narrow, 0);
        }
        #endregion

        /// <summary>
        /// 日付チェック
        /// </summary>
        /// <param name="sValue"></param>
        /// <returns></returns>
        public static bool IsDate(string sValue)
        {
            bool bRet = false;

            try
            {
                // Validity is judged on GetSeireki's yyyy-MM-dd output, so any layout GetSeireki
                // accepts counts as a date, and anything it rejects becomes an empty string that
                // TryParse refuses.
                string sSeireki = GetSeireki(sValue);

                DateTime dt = new DateTime();
                bRet = DateTime.TryParse(sSeireki, out dt);
            }
            catch
            {
                bRet = true;
            }

            return bRet;
        }

        #region 資格表示

        public static string GetKbn(System.Xml.Linq.XElement elem)
        {
            // Defaults to 1 when the element is missing or its trimmed text is empty; otherwise
            // the trimmed text is returned without checking it against known codes.
            string sRet = "1";

            try
            {
                if (elem != null)
                {
                    sRet = elem.Value.Trim();
                }
                if (sRet == "")
                {
                    sRet = "1";
                }
            }
            catch
            {
                sRet = "1";
            }

            return sRet;
        }

        public static string GetYuukou(string sValue)
        {
            string sRet = "";

            try
            {
                // Codes 1 to 5 map to labels; any other value gives an empty string.
                switch (sValue)
                {
                    case "1":
                        sRet = "有効";
                        break;
                    case "2":
                        sRet = "無効";
                        break;
                    case "3":
                        sRet = "無効(新しい資格有り)";
                        break;
                    case "4":
                        sRet = "該当資格無し";
                        break;
                    case "5":
                        sRet = "複数該当";
                        break;
                }
            }
            catch
            {

            }
            return sRet;
        }

        #endregion

        public static string GetJohoKbn(string sValue)
        {
            string sRet = "";

            try
            {
                // Three kinds, 1 to 3; anything else returns an empty string.
                switch (sValue)
                {
                    case "1":
                        sRet = "医薬品";
                        break;
                    case "2":
                        sRet = "医療材料";
                        break;
                    case "3":
                        sRet = "非保険薬";
                        break;
                }
            }
            catch
            {

            }

            return sRet;
        }

        public static string GetChozaiShubetsu(string sValue)
        {
            string sRet = "";

            try
            {
                // Codes 1 to 4 only; unknown codes give an empty string.
                switch (sValue)
                {
                    case "1":
                        sRet = "調剤結果（有効）";
                        break;
                    case "2":
                        sRet = "調剤結果（無効）";
                        break;
                    case "3":
                        sRet = "処方箋回収";
                        break;
                    case "4":
                        sRet = "調剤中";
                        break;
                }
            }
            catch
            {

            }

            return sRet;
        }

        public static string GetDentatsu(string sValue)
        {
            string sRet = "";

            try
            {
                // Only 1 and 2 are mapped; anything else returns an empty string.
                switch (sValue)
                {
                    case "1":
                        sRet = "無し";
                        break;
                    case "2":
                        sRet = "有り";
                        break;
                }
            }
            catch
            {

            }

            return sRet;
        }

        #region 限度額適用認定証情報

        #region 文字列変換

        /// <summary>
        /// 限度額認定証情報を文字列で返す
        /// </summary>
        /// <param name="lac"></param>
        /// <returns></returns>
        public static string GetLimit(System.Xml.Linq.XElement lac)
        {
            // Builds one line from a certificate element by appending, each followed by a space,
            // the classification as code:label, the income category as code:label, the validity
            // period and the long-term date, skipping absent parts. A null lac makes the first
            // Element call throw, which the empty catch swallows, so the result is whatever was
            // built so far and may end with a trailing space.
            string sRet = "";

            string sCode = "";   //コードキー
            string sValue = "";     //値

            try
            {
                //適用区分コード
                sValue = "";
                sCode = GetValue(lac.Element("LimitApplicationCertificateClassification"));

                #region 適用区分
                switch (sCode)
                {
                    case "01":
                        sValue = "限度額適用区分認定証";
                        break;
                    case "02":
                        sValue = "限度額適用・標準負担額減額認定証";
                        break;
                    case "03":
                        sValue = "標準負担額減額認定証";
                        break;
                    default:
                        break;
                }
                #endregion
                // A code missing from the table is still shown with an empty label: 04 produces
                // "04: ".
                if (sCode != "")
                {
                    sRet = sRet + sCode + ":" + sValue + " ";
                }

                //所得区分コード
                sValue = "";
                sCode = GetValue(lac.Element("LimitApplicationCertificateClassificationFlag"));

                #region 所得区分
                switch (sCode)
                {
                    case "A01":
                        sValue = "ア";
                        break;
                    case "A02":
                        sValue = "イ";
                        break;
                    case "A03":
                        sValue = "ウ";
                        break;
                    case "A04":
                        sValue = "エ";
                        break;
                    case "A05":
                        sValue = "オ";
                        break;
                    case "A06":
                        sValue = "オ（境）";
                        break;
                    case "B01":
                        sValue = "現役並みⅢ";
                        break;
                    case "B02":
                        sValue = "現役並みⅡ";
                        break;
                    case "B03":
                        sValue = "現役並みⅠ";
                        break;
                    case "B04":
                        sValue = "一般";
                        break;
                    case "B05":
                        sValue = "低所得Ⅱ";
                        break;
                    case "B06":
                        sValue = "低所得Ⅰ";
                        break;
                    case "B07":
                        sValue = "低所得Ⅰ（老福）";
                        break;
                    case "B08":
                        sValue = "低所得Ⅰ（境）";
                        break;
                    default:
                        break;
                }
                #endregion
                if (sCode != "")
                {
                    sRet = sRet + sCode + ":" + sValue + " ";
                }

                //有効期限取得
                string sStartDate = GetDateValue(lac.Element("LimitApplicationCertificateValidStartDate"), "");
                string sEndDate = GetDateValue(lac.Element("LimitApplicationCertificateValidEndDate"), "");

                sValue = "";
                // Dates arrive as yyyy/MM/dd and GetWarekiAlpha strips the slashes again. If only
                // one side exists the other gets a fixed placeholder, 0000000 for a missing start
                // and 99999999 for a missing end, so an end-only period reads 0000000～ followed by
                // the end in initial-letter era form. With both missing the period is left out.
                if (sStartDate != "" || sEndDate != "")
                {
                    if (sStartDate != "")
                    {
                        sValue += StrUty.GetWarekiAlpha(sStartDate);
                    }
                    else
                    {
                        sStartDate = "0000000";
                        sValue += "0000000";
                    }
                    sValue += "～";
                    if (sEndDate != "")
                    {
                        sValue += StrUty.GetWarekiAlpha(sEndDate);
                    }
                    else
                    {
                        sEndDate = "99999999";
                        sValue += "99999999";
                    }
                }

                if (sValue != "")
                {
                    sRet = sRet + sValue + " ";
                }

                //長期入院該当日を取得
                string sLongTermDate = GetValue(lac.Element("LimitApplicationCertificateLongTermDate"));

                sValue = "";
                // The long-term date is passed raw rather than through GetDateValue, so it must
                // already be yyyyMMdd, optionally with -, . or / separators, for GetWarekiAlpha to
                // render it; otherwise only the label and colon appear.
                if (sLongTermDate != "")
                {
                    sValue = "長期入院該当年月日:" + StrUty.GetWarekiAlpha(sLongTermDate);
                }
                if (sValue != "")
                {
                    sRet = sRet + sValue + " ";
                }
            }
            catch
            {
            }


            return sRet;
        }

        #endregion
        #endregion

        #region 資格情報取得

        #endregion


        #region work用
        /// <summary>
        /// ファイルの別のEncodeで取得しコードを返す
        /// </summary>
        /// <param name="sCSVFile"></param>
        /// <param name="enc"></param>
        /// <returns></returns>
        public static string ConvCSV(string sCSVFile, Encoding enc, bool bflg = false)
        {
            // Reads a whole file in the given encoding and rewrites it line by line into one
            // newline-joined string. Each line has wave-dash and minus-sign characters swapped for
            // full-width tilde and full-width hyphen-minus, is split on plain commas with no quote
            // handling, then rewritten by its first field. The first line is replaced by the
            // header SJ1, and the final Trim removes the last newline.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            //取込みファイル読込
            using (System.IO.StreamReader reader = new System.IO.StreamReader(sCSVFile, enc))
            {
                while (!reader.EndOfStream)
                {
                    string sLine = "";
                    string sTmps = reader.ReadLine();

                    //全角ハイフン、マイナス記号は不可なので全角チルダに変換
                    char chTilda = Convert.ToChar(Convert.ToInt32("301C", 16));
                    char chMinus1 = Convert.ToChar(Convert.ToInt32("2212", 16));
                    char chTilda2 = Convert.ToChar(Convert.ToInt32("FF5E", 16));
                    char chMinus2 = Convert.ToChar(Convert.ToInt32("FF0D", 16));

                    // The four characters come from Unicode code points: U+301C becomes U+FF5E and
                    // U+2212 becomes U+FF0D.
                    string[] asValues = sTmps.Replace(chTilda.ToString(), chTilda2.ToString()).Replace(chMinus1.ToString(), chMinus2.ToString()).Split(',');

                    switch (asValues[0])
                    {
                        case "3":       //新規資格登録（フォーマット、窓口送付用）
                            // Type 3 lines with fewer than four fields get one empty field
                            // appended, so 3,a,b is written as 3,a,b, with a trailing comma;
                            // longer lines pass through unchanged.
                            if (asValues.Count() < 4)
                            {
                                sLine = AppendLine(asValues, ""); //開始日が""
                            }
                            else
                            {
                                sLine = AppendLine(asValues);
                            }
                            break;
                        // Types 13, 51 and 52 replace field 1 with its yyyyMMdd form from
                        // GetSeireki, so an era-text or slash date becomes eight digits; a value
                        // GetSeireki cannot parse becomes an empty field, and the all-nines values
                        // stay as they are.
                        case "13":      //受診者情報（同一性確認用資格確認者登録）
                        case "51":      //受付情報登録(レセ電算データ)
                        case "52":      //受付情報登録(レセ電算データ)
                            //日付を追加(資格確認日)
                            sLine = AppendLine(asValues, 1, GetSeireki(asValues[1], "yyyyMMdd"));
                            break;
                        // Fields 1 and 2 are converted to half-width before joining, so a type 23
                        // line needs at least three fields.
                        case "23":      //受付情報確認
                            //全角⇒半角
                            asValues[1] = GetNarrow(asValues[1]);
                            asValues[2] = GetNarrow(asValues[2]);
                            sLine = AppendLine(asValues);
                            break;
                        case "61":
                            // Type 61 lines are written out as type 60 with all other fields
                            // unchanged.
                            asValues[0] = "60";
                            sLine = AppendLine(asValues);
                            break;
                        case "111":     //処方確認結果取得
                            // Unless bflg is true, field 3 is overwritten with a fixed literal; in
                            // both cases AppendLine then sets field 2 to 3. The overwrite needs at
                            // least four fields.
                            if (!bflg)
                            {
                                asValues[3] = "0X0XXXXXXXXX0000";
                            }
                            sLine = AppendLine(asValues,2,"3");
                            break;
                        default:
                            sLine = AppendLine(asValues);
                            break;
                    }


                    // Only the very first iteration appends SJ1, discarding that first line's
                    // rewritten content; later lines are appended as built. Because AppendLine
                    // always ends with a newline, an empty input line still contributes a blank
                    // line.
                    if (sb.Length == 0)
                    {
                        sb.Append("SJ1\n");
                    }
                    else if (!string.IsNullOrEmpty(sLine))
                    {
                        sb.Append(sLine);
                    }
                }
            }


            return sb.ToString().Trim();
        }
        /// <summary>
        /// 文字列からCSVを作成して変換を行いコードを返す
        /// </summary>
        /// <param name="sStr"></param>
        /// <param name="bflg"></param>
        /// <returns></returns>
        public static string ConvCSVFromString(string sStr, bool bflg = false)
        {
            // Same rules as ConvCSV, applied to a string encoded as UTF-8 and read back through
            // StreamReader; the two switch blocks need to stay identical for both entry points to
            // produce the same output.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            //取込みファイル読込
            using (System.IO.StreamReader reader = new System.IO.StreamReader(new System.IO.MemoryStream(Encoding.UTF8.GetBytes(sStr))))
            {
                while (!reader.EndOfStream)
                {
                    string sLine = "";
                    string sTmps = reader.ReadLine();

                    //全角ハイフン、マイナス記号は不可なので全角チルダに変換
                    char chTilda = Convert.ToChar(Convert.ToInt32("301C", 16));
                    char chMinus1 = Convert.ToChar(Convert.ToInt32("2212", 16));
                    char chTilda2 = Convert.ToChar(Convert.ToInt32("FF5E", 16));
                    char chMinus2 = Convert.ToChar(Convert.ToInt32("FF0D", 16));

                    string[] asValues = sTmps.Replace(chTilda.ToString(), chTilda2.ToString()).Replace(chMinus1.ToString(), chMinus2.ToString()).Split(',');

                    // Record-type dispatch identical to ConvCSV; see there for what each type
                    // does.
                    switch (asValues[0])
                    {
                        case "3":       //新規資格登録（フォーマット、窓口送付用）
                            if (asValues.Count() < 4)
                            {
                                sLine = AppendLine(asValues, ""); //開始日が""
                            }
                            else
                            {
                                sLine = AppendLine(asValues);
                            }
                            break;
                        case "13":      //受診者情報（同一性確認用資格確認者登録）
                        case "51":      //受付情報登録(レセ電算データ)
                        case "52":      //受付情報登録(レセ電算データ)
                                        //日付を追加(資格確認日)
                            sLine = AppendLine(asValues, 1, GetSeireki(asValues[1], "yyyyMMdd"));
                            break;
                        case "23":      //受付情報確認
                                        //全角⇒半角
                            asValues[1] = GetNarrow(asValues[1]);
                            asValues[2] = GetNarrow(asValues[2]);
                            sLine = AppendLine(asValues);
                            break;
                        case "61":
                            asValues[0] = "60";
                            sLine = AppendLine(asValues);
                            break;
                        case "111":     //処方確認結果取得
                            if (!bflg)
                            {
                                asValues[3] = "0X0XXXXXXXXX0000";
                            }
                            sLine = AppendLine(asValues, 2, "3");
                            break;
                        default:
                            sLine = AppendLine(asValues);
                            break;
                    }


                    // As in ConvCSV, the first line is replaced by the SJ1 header.
                    if (sb.Length == 0)
                    {
                        sb.Append("SJ1\n");
                    }
                    else if (!string.IsNullOrEmpty(sLine))
                    {
                        sb.Append(sLine);
                    }
                }
            }


            return sb.ToString().Trim();
        }

        /// <summary>
        /// indexの値を返す
        /// </summary>
        /// <param name="values"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public static string GetArrayValue(string[] values, int index)
        {
            string sRet = "";

            // Out-of-range indexes, including negative ones whose access throws, and a null array
            // all return an empty string.
            try
            {
                if (index < values.Length)
                {
                    sRet = values[index];
                }
            }
            catch
            {
                sRet = "";
            }

            return sRet;
        }

        /// <summary>
        /// 自分のための行を足す、可変変数変更可能
        /// </summary>
        /// <param name="values"></param>
        /// <param name="i"></param>
        /// <param name="sValue"></param>
        /// <returns></returns>
        private static string AppendLine(string[] values, int i = -1, string sValue = "")
        {
            // Joins values with commas and a closing newline, first replacing element i with
            // sValue when i is a valid index: ["111","x","y"] with i 2 and "3" gives 111,x,3 and a
            // newline. The replacement writes into the caller's array; an i of -1 or past the end
            // leaves it unchanged.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            //可変変数
            if (i > -1 && values.Length > i)
            {
                values[i] = sValue;
            }

            foreach (string sValue1 in values)
            {
                if (sb.Length > 0)
                {
                    sb.Append(",");
                }

                sb.Append(sValue1);
            }

            sb.Append("\n");

            return sb.ToString();
        }
        /// <summary>
        /// 自分のための行を足す、可変変数変更可能
        /// </summary>
        /// <param name="values"></param>
        /// <param name="sValue"></param>
        /// <returns></returns>
        private static string AppendLine(string[] values, string sValue)
        {
            // Appends sValue as one extra field after all existing ones: ["3","a"] with "" gives
            // 3,a, and a newline; the array itself is not modified.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();


            foreach (string sValue1 in values)
            {
                if (sb.Length > 0)
                {
                    sb.Append(",");
                }
                sb.Append(sValue1);
            }

            if (sb.Length > 0)
            {
                sb.Append(",");
            }
            sb.Append(sValue);

            sb.Append("\n");

            return sb.ToString();
        }

        #region Base64
        public static string ToBase64String(string sData, Encoding enc = null)
        {
            string sRet = "";
            try
            {

                // A null enc falls back to UTF-8; any failure, including a null sData, returns an
                // empty string.
                if (enc == null)
                {
                    enc = Encoding.UTF8;
                }
                sRet = Convert.ToBase64String(enc.GetBytes(sData));
            }
            catch
            {
                sRet = "";
            }

            return sRet;
        }


        public static string FromBase64String(string sData, Encoding enc = null)
        {
            string sRet = "";
            try
            {

                // Text that is not valid Base64 throws inside the try and yields an empty string,
                // indistinguishable from decoding an empty payload.
                if (enc == null)
                {
                    enc = Encoding.UTF8;
                }

                sRet = enc.GetString(Convert.FromBase64String(sData));
            }
            catch
            {
                sRet = "";
            }

            return sRet;
        }

        #endregion

        public static Encoding GetEnc(bool bFlg)
        {
            // false selects UTF-8 without a byte-order mark; true selects Shift_JIS by name.
            if (!bFlg)
            {
                return new UTF8Encoding(false);
            }

            return Encoding.GetEncoding("Shift_JIS");

        }

        /// <summary>
        /// 全角と半角の区別なく比較する
        /// </summary>
        /// <param name="strA">文字列1</param>
        /// <param name="strB">文字列2</param>
        /// <returns>比較結果</returns>
        public static bool IgnoreWidth(string strA, string strB)
        {
            bool bRet = false;

            // Compares in the current culture while ignoring full- versus half-width, so
            // full-width ＡＢＣ equals ABC; case and other differences still count.
            if (System.Globalization.CultureInfo.CurrentCulture.CompareInfo.Compare(strA, strB, System.Globalization.CompareOptions.IgnoreWidth) == 0)
            {
                bRet = true;   //同じならtrue
            }

            return bRet;
        }
        /// <summary>
        /// ファイルエンコードを返す
        /// </summary>
        /// <param name="path">Path</param>
        /// <returns>エンコード</returns>
        public static System.Text.Encoding GetFileEncode(string path) {
            // Each candidate decoder substitutes this marker text for every byte sequence it
            // cannot decode, which makes the decoded string, and so its UTF-8 byte count, grow
            // with each failure.
            var replacement = new System.Text.DecoderReplacementFallback("�[FALLBACK]");
            Func<int, System.Text.Encoding> getEnc = (cp) => {
                // GetEncoding returns a read-only instance, so it is cloned before DecoderFallback
                // is set; assigning on the shared instance would throw.
                System.Text.Encoding enc = (System.Text.Encoding)System.Text.Encoding
                                            .GetEncoding(cp).Clone();
                enc.DecoderFallback = replacement;
                return enc;
            };

            // Candidates are UTF-8, Shift_JIS, UTF-16 little-endian, UTF-16 big-endian and EUC-JP,
            // tried in this order.
            int[] cps = { 65001, 932, 1200, 1201, 51932 };
            int minccc = Int32.MaxValue;
            System.Text.Encoding rsltenc = null;
            byte[] bytes = System.IO.File.ReadAllBytes(path);
            foreach (int cp in cps) {
                System.Text.Encoding enc = getEnc(cp);
                string str = enc.GetString(bytes);
                int ccc = System.Text.Encoding.UTF8.GetByteCount(str);
                // The candidate giving the smallest UTF-8 size wins; the comparison is strict, so
                // on a tie the earlier code page is kept, and an empty file yields UTF-8. The
                // whole file is read into memory.
                if (ccc < minccc) {
                    minccc = ccc;
                    rsltenc = enc;
                }
            }
            return rsltenc;
        }
        #endregion
    }
}
