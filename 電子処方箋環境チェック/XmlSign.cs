/*
 * Wraps native electronic-prescription libraries so callers can turn a prescription CSV into XML,
 * sign that XML with an HPKI card and PIN, verify a signed file, and read the signer certificate.
 * Each public operation clears sErrMes, calls a private helper that invokes one native entry
 * point, and on a nonzero or negative result writes a Japanese message built from the code and the
 * text iodGetErrMes maps it to. Exceptions are caught at both levels and reported as -1 or null
 * with the message in sErrMes, so callers check the return value first and then read sErrMes.
 * InitSyomei and Dispose call the native init and terminate entry points directly and are the only
 * members that let exceptions escape.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.Runtime.InteropServices;

namespace 電子処方箋環境チェック
{
    /// <summary>
    /// Holds no state besides sErrMes; the native libraries keep their own session state between
    /// InitSyomei and Dispose, and this class does not track whether initialization happened.
    /// </summary>
    class XmlSign : IDisposable
    {
        /// <summary>
        /// CharSet.Auto marshals string arguments as UTF-16 on Windows NT-family systems, so every
        /// string passed to these entry points, including the PIN and file paths, goes out as wide
        /// characters.
        /// </summary>
        [DllImport("libIodScmHPKI", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, EntryPoint = "iodscmHpkiInit")]
        private static extern int iodscmHpkiInit(int mode);             // HPKI初期化

        [DllImport("libIodScmHPKI", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, EntryPoint = "iodscmHpkiTerm")]
        private static extern int iodscmHpkiTerm();                     // HPKI終了

        /// <summary>
        /// Called twice by iodGetCertData: first with a null buffer and zero length, where a
        /// nonnegative return is taken as the certificate size, then with a buffer of that size to
        /// receive the bytes.
        /// </summary>
        [DllImport("libIodScmHPKI", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, EntryPoint = "iodscmHpkiGetSignerCert")]
        private static extern int iodscmHpkiGetSignerCert(int typCard, byte[] bufCert, int lenCert);    // 署名者証明書を取得

        [DllImport("libIodScmHPKI", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, EntryPoint = "iodscmHpkiGenerateSignature")]
        private static extern int iodscmHpkiGenerateSignature(int typCard, byte[] bufSign, int lenSign, byte[] bufData, int lenData, string strPin);      // 署名データ生成

        [DllImport("libIodScmXML", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, EntryPoint = "iodscmXmlCreatePrescriptionXml")]
        private static extern int iodscmXmlCreatePrescriptionXml(string csvPath, string xmlPath);       // 電子処方箋XML作成

        /// <summary>
        /// The two path parameters are strEPX and strPIX; iodCreateSignXml fills them in the
        /// reverse order of its own parameters, as the call there shows.
        /// </summary>
        [DllImport("libIodScmSIGN", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, EntryPoint = "iodscmSignCreateElectronicPrescriptionFile")]
        private static extern int iodscmSignCreateElectronicPrescriptionFile(string strEPX, string strPIX, int typCard, string strPin);       // 電子処方箋署名

        /// <summary>
        /// The two byte buffers with their lengths go with the strEPXX path;
        /// iodVerifyPrescriptionXML passes null and zero for both pairs.
        /// </summary>
        [DllImport("libIodScmSIGN", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, EntryPoint = "iodscmSignVerifyElectronicPrescriptionFile")]
        private static extern int iodscmSignVerifyElectronicPrescriptionFile(string strEPXX, byte[] bufCaRt, int lenCaRt, byte[] bufCaTs, int lenCaTs);        // 電子処方箋署名検証

        [DllImport("libIodScmSIGN", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, EntryPoint = "iodscmSignHpkiSecondLogin")]
        private static extern int iodscmSignHpkiSecondLogin(int typCard, string strShomeiID);       // HPKIセカンド証明書ログイン

        [DllImport("libIodScmSIGN", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, EntryPoint = "iodscmSignHpkiSecondLogout")]
        private static extern int iodscmSignHpkiSecondLogout(string strShomeiID); // HPKIセカンド証明書ログアウト

        [DllImport("libIodScmSIGN", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, EntryPoint = "iodscmSignHpkiSecondVerifyToken")]
        private static extern int iodscmSignHpkiSecondVerifyToken(string strShomeiID); // HPKIセカンド証明書トークンの事前検証要求
 
        /// <summary>
        /// Each error value sets the high bit, so unchecked is needed to fit it into int and every
        /// error is negative; for example 0x80001110 becomes -2147479280, which is why a "&gt;= 0"
        /// test is enough to separate success from these codes.
        /// </summary>
        private enum IOD_ERRCODE : int
        {
            /// <summary>
            /// Zero is the only success value; every helper below compares the native result
            /// against 0 or checks for a negative one.
            /// </summary>
            IODSCM_ERR_SUCCESS   =                                                               0,

            IODSCM_ERR_NO_CARD_IN_RW                                                    = unchecked((int)0x80001110),   // RWにカードなし
            IODSCM_ERR_HPKI_CARD_ERROR                                                  = unchecked((int)0x80001120),   // HPKIカード異常
            IODSCM_ERR_PIN_ERROR                                                        = unchecked((int)0x80001210),   // PIN異常
            IODSCM_ERR_PIN_BLOCKING                                                     = unchecked((int)0x80001220),   // PIN閉塞

            /// <summary>
            /// The codes in this block and the two after it share a pattern where the middle digits
            /// pick the kind of file and the last digit picks the failure: 1 cannot output, 2 does
            /// not exist, 3 wrong kind of file.
            /// </summary>
            IODSCM_ERR_CANNOT_OUTPUT_PRESCRIPTION_INFORMATION_CSV                       = unchecked((int)0x80002101),   // 処方箋情報(CSV)が出力できない
            IODSCM_ERR_CANNOT_OUTPUT_PRESCRIPTION_INFORMATION_FILE_XML                  = unchecked((int)0x80002201),   // 処方箋情報(XML)が出力できない
            IODSCM_ERR_CANNOT_OUTPUT_ELECTRONIC_PRESCRIPTION_FILE_XML                   = unchecked((int)0x80002301),   // 電子処方箋(XML)が出力できない
            IODSCM_ERR_CANNOT_OUTPUT_ELECTRONIC_PRESCRIPTION_FILE_XML_SIGNED            = unchecked((int)0x80002401),   // 電子処方箋(XML)(ES-XL)が出力できない
            IODSCM_ERR_CANNOT_OUTPUT_DISPENSING_RESULT_INFORMATION_CSV                  = unchecked((int)0x80002501),   // 調剤結果情報(CSV)が出力できない
            IODSCM_ERR_CANNOT_OUTPUT_DISPENSING_INFORMATION_FILE_XML_UNSIGNED           = unchecked((int)0x80002601),   // 調剤情報提供(XML)(署名前)が出力できない
            IODSCM_ERR_CANNOT_OUTPUT_DISPENSING_INFORMATION_FILE_XML                    = unchecked((int)0x80002701),   // 調剤情報提供(XML)(ES)が出力できない
            IODSCM_ERR_CANNOT_OUTPUT_DISPENSED_ELECTRONIC_PRESCRIPTION_XML              = unchecked((int)0x80002801),   // 調剤済み電子処方箋(XML)(ES-A)が出力できない

            IODSCM_ERR_NOT_EXIST_PRESCRIPTION_INFORMATION_CSV                           = unchecked((int)0x80002102),   // 処方箋情報(CSV)が存在しない
            IODSCM_ERR_NOT_EXIST_PRESCRIPTION_INFORMATION_FILE_XML                      = unchecked((int)0x80002202),   // 処方箋情報(XML)が存在しない
            IODSCM_ERR_NOT_EXIST_ELECTRONIC_PRESCRIPTION_FILE_XML                       = unchecked((int)0x80002302),   // 電子処方箋(XML)が存在しない
            IODSCM_ERR_NOT_EXIST_ELECTRONIC_PRESCRIPTION_FILE_XML_SIGNED                = unchecked((int)0x80002402),   // 電子処方箋(XML)(ES-XL)が存在しない
            IODSCM_ERR_NOT_EXIST_DISPENSING_RESULT_INFORMATION_CSV                      = unchecked((int)0x80002502),   // 調剤結果情報(CSV)が存在しない
            IODSCM_ERR_NOT_EXIST_DISPENSING_INFORMATION_FILE_XML_UNSIGNED               = unchecked((int)0x80002602),   // 調剤情報提供(XML)(署名前)が存在しない
            IODSCM_ERR_NOT_EXIST_DISPENSING_INFORMATION_FILE_XML                        = unchecked((int)0x80002702),   // 調剤情報提供(XML)(ES)が存在しない
            IODSCM_ERR_NOT_EXIST_DISPENSED_ELECTRONIC_PRESCRIPTION_XML                  = unchecked((int)0x80002802),   // 調剤済み電子処方箋(XML)(ES-A)が存在しない

            IODSCM_ERR_NOT_PRESCRIPTION_INFORMATION_CSV                                 = unchecked((int)0x80002103),   // 処方箋情報(CSV)でない
            IODSCM_ERR_NOT_PRESCRIPTION_INFORMATION_FILE_XML                            = unchecked((int)0x80002203),   // 処方箋情報(XML)でない
            IODSCM_ERR_NOT_ELECTRONIC_PRESCRIPTION_FILE_XML                             = unchecked((int)0x80002303),   // 電子処方箋(XML)でない
            IODSCM_ERR_NOT_ELECTRONIC_PRESCRIPTION_FILE_XML_SIGNED                      = unchecked((int)0x80002403),   // 電子処方箋(XML)(ES-XL)でない
            IODSCM_ERR_NOT_DISPENSING_RESULT_INFORMATION_CSV                            = unchecked((int)0x80002503),   // 調剤結果情報(CSV)でない
            IODSCM_ERR_NOT_DISPENSING_INFORMATION_FILE_XML_UNSIGNED                     = unchecked((int)0x80002603),   // 調剤情報提供(XML)(署名前)でない
            IODSCM_ERR_NOT_DISPENSING_INFORMATION_FILE_XML                              = unchecked((int)0x80002703),   // 調剤情報提供(XML)(ES)でない
            IODSCM_ERR_NOT_DISPENSED_ELECTRONIC_PRESCRIPTION_XML                        = unchecked((int)0x80002803),   // 調剤済み電子処方箋(XML)(ES-A)でない

            IODSCM_ERR_HASH_VALUE_CANNOT_BE_CALCULATED                                  = unchecked((int)0x80003110),   // Hash値計算不能
            IODSCM_ERR_UNVERIFIABLE_NO_CERTIFICATE                                      = unchecked((int)0x80003120),   // 検証不能(証明書なし)
            IODSCM_ERR_UNVERIFIABLE_CRL_UNSUITABLE                                      = unchecked((int)0x80003130),   // 検証不能(CRL不適)
            IODSCM_ERR_UNVERIFIABLE_CERTIFICATE_EXPIRED                                 = unchecked((int)0x80003140),   // 検証不能(証明書期限切れ)

            IODSCM_ERR_HPKISECOND_TOKEN_INVALID                                         = unchecked((int)0x80004110),   // HPKIセカンド証明書トークン無効
            IODSCM_ERR_HPKISECOND_BROWSER_BOOT_FAILED                                   = unchecked((int)0x80004120),   // HPKIセカンド証明書認証ブラウザ起動失敗
            IODSCM_ERR_HPKISECOND_CONNECT_CLIENTADAPTER_FAILED                          = unchecked((int)0x80004130),   // リモート署名クライアントアダプタサービスとの通信に失敗
            IODSCM_ERR_HPKISECOND_CONNECT_CLIENTSERVICE_FAILED                          = unchecked((int)0x80004140),   // リモート署名APIサービスとの通信に失敗
            IODSCM_ERR_HPKISECOND_SIGN_PRESCRIPTION_FAILED                              = unchecked((int)0x80004150),   // 電子処方箋のリモート署名発行に失敗
            IODSCM_ERR_HPKISECOND_SIGN_DISPENSING_FAILED                                = unchecked((int)0x80004160),   // 調剤済み電子処方箋のリモート署名発行に失敗
        }	

        /// <summary>
        /// Last error text from the most recent public call; each public method resets it to empty
        /// on entry, so it only describes the call just made, and it stays empty on success.
        /// </summary>
        public string sErrMes;

        /// <summary>
        /// Does no native work; InitSyomei has to be called separately before the signing or
        /// certificate methods.
        /// </summary>
        public XmlSign()
        {
        }
        /// <summary>
        /// Returns the native init result unchanged (0 on success) and does not set sErrMes, so a
        /// caller that needs text for a failure has to pass the code through its own lookup.
        /// </summary>
        public int InitSyomei()
        {
            int iRet = -1;

            // The mode argument is passed as 0 with no other choice offered by this class.
            iRet = iodscmHpkiInit(0);

            return iRet;
        }
        /// <summary>
        /// Calls the native terminate entry point whether or not InitSyomei succeeded; its result
        /// is discarded and nothing is reported to the caller.
        /// </summary>
        public void Dispose()
        {
            int iRet = -1;

            iRet = iodscmHpkiTerm();
        }
        /// <summary>
        /// Unlike the signing and verifying methods, a native failure code reaches the caller
        /// unchanged, because iodCreatePrescriptionXml does not map it to -1; only an exception
        /// yields -1.
        /// </summary>
        public int CSVtoXML(string sCSVFile, string sXMLFile)
        {
            int iRet = -1;

            this.sErrMes = "";

            try
            {
                // The helper catches its own exceptions, so this outer catch only runs if
                // something fails outside that helper's try block.
                iRet = iodCreatePrescriptionXml(sCSVFile, sXMLFile);
            }
            catch (Exception ex)
            {
                this.sErrMes = ex.Message;
                iRet = -1;
            }

            return iRet;
        }
        /// <summary>
        /// Returns 0 on success and -1 on any failure, with the native code and its text kept only
        /// in sErrMes.
        /// </summary>
        public int CreateSignXml(string sXMLFile, string eSignXMLFile, string sPIN)
        {
            int iRet = -1;

            this.sErrMes = "";

            try
            {
                // Card type 0 is fixed here, so callers cannot choose another card type through
                // this method.
                iRet = iodCreateSignXml(sXMLFile, eSignXMLFile, 0, sPIN);
            }
            catch (Exception ex)
            {
                this.sErrMes = ex.Message;
                iRet = -1;
            }

            return iRet;
        }
        /// <summary>
        /// Returns 0 when the native verifier accepts the file and -1 otherwise; the reason, such
        /// as an expired certificate or unsuitable CRL, is only in sErrMes.
        /// </summary>
        public int VerifySignXml(string sXMLFile)
        {
            int iRet = -1;

            this.sErrMes = "";

            try
            {
                iRet = iodVerifyPrescriptionXML(sXMLFile);
            }
            catch (Exception ex)
            {
                this.sErrMes = ex.Message;
                iRet = -1;
            }

            return iRet;
        }

        /// <summary>
        /// Returns the certificate as a string, or null on an exception; a native failure code also
        /// leaves it null and fills sErrMes.
        /// </summary>
        public string GetCertData()
        {
            string strCertData = null;

            this.sErrMes = "";

            try
            {
                 strCertData = iodGetCertData();
            }
            catch (Exception ex)
            {
                this.sErrMes = ex.Message;
                strCertData = null;
            }

            return strCertData;
        }

        /// <summary>
        /// Clears sErrMes itself as well, then fills it only on a nonzero result; the native code
        /// is returned as it came back.
        /// </summary>
        private int iodCreatePrescriptionXml(string sCSVFile, string sXMLFile)
        {
            int iRet = 0;

            this.sErrMes = "";

            try
            {
                iRet = iodscmXmlCreatePrescriptionXml(sCSVFile, sXMLFile);

                if (iRet != 0)
                {
                    // The message embeds the raw signed code, so a card error appears as a
                    // negative decimal such as -2147479280 next to its looked-up text.
                    this.sErrMes = string.Format("CSVからXMLへの変換に失敗しました：エラーコード[{0}]\r\n[{1}]", iRet, iodGetErrMes(iRet));
                }

            }
            catch (Exception ex)
            {
                this.sErrMes = ex.Message;
                iRet = -1;
            }

            return iRet;
        }

        /// <summary>
        /// mode is forwarded as the native typCard argument; the only shown caller passes 0.
        /// </summary>
        private int iodCreateSignXml(string sXMLFile, string eSignXMLFile, int mode, string sPIN)
        {
            int iRet = 0;
   
            try
            {
                // eSignXMLFile goes into strEPX and sXMLFile into strPIX, the reverse of this
                // method's own parameter order, so swapping the arguments here changes which path
                // the library receives for each role.
                iRet = iodscmSignCreateElectronicPrescriptionFile(eSignXMLFile, sXMLFile, mode, sPIN);

                if (iRet != 0)
                {
                    this.sErrMes = string.Format("電子署名に失敗しました：エラーコード[{0}]\r\n[{1}]", iRet, iodGetErrMes(iRet));
                    // Any nonzero native code is collapsed to -1 after being written into the
                    // message, so callers cannot tell card errors from file errors by the return
                    // value alone.
                    iRet = -1;
                }
            }
            catch (Exception ex)
            {
                this.sErrMes = ex.Message;
                iRet = -1;
            }
            return iRet;
        }

        /// <summary>
        /// Does not clear sErrMes; it relies on VerifySignXml having done so before calling it.
        /// </summary>
        private int iodVerifyPrescriptionXML(string sXMLFile)
        {
            int iRet = 0;

            try
            {
                // Null buffers with zero lengths are passed for both the bufCaRt and bufCaTs
                // pairs, so no certificate data from this class reaches the verifier.
                iRet = iodscmSignVerifyElectronicPrescriptionFile(sXMLFile, null, 0, null, 0);

                if(iRet != 0)
                {
                    this.sErrMes = string.Format("署名検証に失敗しました：エラーコード[{0}]\r\n[{1}]", iRet, iodGetErrMes(iRet));
                    iRet = -1;
                }
            }
            catch (Exception ex)
            {
                this.sErrMes = ex.Message;
                iRet = -1;
            }
            return iRet;

        }

        /// <summary>
        /// Uses a two-call size-then-fill pattern and decodes the filled bytes as UTF-8 text.
        /// </summary>
        private string iodGetCertData()
        {
            string strCertData = null;
            int iRetCode = 0;
            int iCertLen = 0;
            // Starts as a zero-length array so the finally block and the decode always have a
            // non-null buffer even if the size query fails.
            byte[] bCertBuffer = new byte[iCertLen];

            try
            {
                // Hpkiからのデータ出力
                iRetCode = iodscmHpkiGetSignerCert(0, null, 0);
                // A negative result means the size query failed; iRetCode keeps that code so the
                // check below reports it without a second call.
                if (iRetCode >= 0)
                {
                    iCertLen = iRetCode;
                    bCertBuffer = new byte[iCertLen];
                    // This second result is checked only for sign; the decode below uses the
                    // length from the first call, not the value returned here. If the first call
                    // returned 0 the buffer is empty and the result is an empty string.
                    iRetCode = iodscmHpkiGetSignerCert(0, bCertBuffer, iCertLen);
                }

                if (iRetCode >= 0)
                {
                    // The bytes are read as UTF-8, so the returned string is correct only if the
                    // library's certificate output is text in that encoding; binary data would
                    // come back with replacement characters.
                    strCertData = System.Text.Encoding.UTF8.GetString(bCertBuffer, 0, iCertLen);
                }
                else
                {
                    // The message reuses the failing code from whichever of the two calls returned
                    // negative.
                    this.sErrMes = string.Format("署名者証明書の取得に失敗しました：エラーコード[{0}]\r\n[{1}]", iRetCode, iodGetErrMes(iRetCode));
                }
            }
            catch (Exception)
            {
                // iRetCode here still holds the last native result before the exception, which may
                // be 0 or a length rather than an error code, so the looked-up text can read as
                // success or as unknown error.
                this.sErrMes = string.Format("署名者証明書の取得に失敗しました：エラーコード[{0}]\r\n[{1}]", iRetCode, iodGetErrMes(iRetCode));
                strCertData = null;
            }
            finally
            {
                // The finally block clears the buffer reference and forces a full garbage
                // collection on every call, including successful ones.
                bCertBuffer = null;
                GC.Collect();
            }

            return strCertData;
        }

        /// <summary>
        /// Maps a native code to its Japanese description; 0 gives the success text, and any value
        /// not listed in IOD_ERRCODE, such as -1 or a positive length, falls to the default.
        /// </summary>
        private string iodGetErrMes(int iErrCode)
        {
            string strRet = "";

            try
            {
                // Each case casts the enum member back to int so it can match the signed int
                // returned by the native calls.
                switch(iErrCode)
                {
                    case (int)IOD_ERRCODE.IODSCM_ERR_SUCCESS:
                        strRet = "正常終了";
                        break;
                    case (int)IOD_ERRCODE.IODSCM_ERR_NO_CARD_IN_RW:                                                    
                        strRet = "RWにカードなし";
                        break;    
                    case (int)IOD_ERRCODE.IODSCM_ERR_HPKI_CARD_ERROR:
                        strRet = "HPKIカード異常"; 
                        break; 
                    case (int)IOD_ERRCODE.IODSCM_ERR_PIN_ERROR:
                        strRet = "PIN異常"; 
                        break; 
                    case (int)IOD_ERRCODE.IODSCM_ERR_PIN_BLOCKING:
                        strRet = "PIN閉塞"; 
                        break; 
                    case (int)IOD_ERRCODE.IODSCM_ERR_CANNOT_OUTPUT_PRESCRIPTION_INFORMATION_CSV :                       
                        strRet = "処方箋情報(CSV)が出力できない";       
                        break;
                    case (int)IOD_ERRCODE.IODSCM_ERR_CANNOT_OUTPUT_PRESCRIPTION_INFORMATION_FILE_XML :                  
                        strRet = "処方箋情報(XML)が出力できない";       
                        break;  
                    case (int)IOD_ERRCODE.IODSCM_ERR_CANNOT_OUTPUT_ELECTRONIC_PRESCRIPTION_FILE_XML :                   
                        strRet = "電子処方箋(XML)が出力できない";       
                        break;   
                    case (int)IOD_ERRCODE.IODSCM_ERR_CANNOT_OUTPUT_ELECTRONIC_PRESCRIPTION_FILE_XML_SIGNED :            
                        strRet = "電子処方箋(XML)(ES-XL)が出力できない";
                        break;
                    case (int)IOD_ERRCODE.IODSCM_ERR_CANNOT_OUTPUT_DISPENSING_RESULT_INFORMATION_CSV :                  
                        strRet = "調剤結果情報(CSV)が出力できない";     
                        break;
                    case (int)IOD_ERRCODE.IODSCM_ERR_CANNOT_OUTPUT_DISPENSING_INFORMATION_FILE_XML_UNSIGNED :           
                        strRet = "調剤情報提供(XML)(署名前)が出力できない";
                        break;  
                    case (int)IOD_ERRCODE.IODSCM_ERR_CANNOT_OUTPUT_DISPENSING_INFORMATION_FILE_XML :                    
                        strRet = "調剤情報提供(XML)(ES)が出力できない"; 
                        break;
                    case (int)IOD_ERRCODE.IODSCM_ERR_CANNOT_OUTPUT_DISPENSED_ELECTRONIC_PRESCRIPTION_XML :              
                        strRet = "調剤済み電子処方箋(XML)(ES-A)が出力できない";
                        break;     
                    case (int)IOD_ERRCODE.IODSCM_ERR_NOT_EXIST_PRESCRIPTION_INFORMATION_CSV :                           
                        strRet = "処方箋情報(CSV)が存在しない";         
                        break;
                    case (int)IOD_ERRCODE.IODSCM_ERR_NOT_EXIST_PRESCRIPTION_INFORMATION_FILE_XML :                      
                        strRet = "処方箋情報(XML)が存在しない";         
                        break;
                    case (int)IOD_ERRCODE.IODSCM_ERR_NOT_EXIST_ELECTRONIC_PRESCRIPTION_FILE_XML :                       
                        strRet = "電子処方箋(XML)が存在しない";         
                        break;
                    case (int)IOD_ERRCODE.IODSCM_ERR_NOT_EXIST_ELECTRONIC_PRESCRIPTION_FILE_XML_SIGNED :                
                        strRet = "電子処方箋(XML)(ES-XL)が存在しない";  
                        break;
                    case (int)IOD_ERRCODE.IODSCM_ERR_NOT_EXIST_DISPENSING_RESULT_INFORMATION_CSV :                      
                        strRet = "調剤結果情報(CSV)が存在しない";       
                        break;
                    case (int)IOD_ERRCODE.IODSCM_ERR_NOT_EXIST_DISPENSING_INFORMATION_FILE_XML_UNSIGNED :               
                        strRet = "調剤情報提供(XML)(署名前)が存在しない";
                        break;
                    case (int)IOD_ERRCODE.IODSCM_ERR_NOT_EXIST_DISPENSING_INFORMATION_FILE_XML :                        
                        strRet = "調剤情報提供(XML)(ES)が存在しない";   
                        break;
                    case (int)IOD_ERRCODE.IODSCM_ERR_NOT_EXIST_DISPENSED_ELECTRONIC_PRESCRIPTION_XML :                  
                        strRet = "調剤済み電子処方箋(XML)(ES-A)が存在しない";
                        break;
                    case (int)IOD_ERRCODE.IODSCM_ERR_NOT_PRESCRIPTION_INFORMATION_CSV:                                  
                        strRet = "処方箋情報(CSV)でない";               
                        break;
                    case (int)IOD_ERRCODE.IODSCM_ERR_NOT_PRESCRIPTION_INFORMATION_FILE_XML :                            
                        strRet = "処方箋情報(XML)でない";               
                        break;
                    case (int)IOD_ERRCODE.IODSCM_ERR_NOT_ELECTRONIC_PRESCRIPTION_FILE_XML :                             
                        strRet = "電子処方箋(XML)でない";               
                        break;
                    case (int)IOD_ERRCODE.IODSCM_ERR_NOT_ELECTRONIC_PRESCRIPTION_FILE_XML_SIGNED :                      
                        strRet = "電子処方箋(XML)(ES-XL)でない";        
                        break;
                    case (int)IOD_ERRCODE.IODSCM_ERR_NOT_DISPENSING_RESULT_INFORMATION_CSV :                            
                        strRet = "調剤結果情報(CSV)でない";             
                        break;
                    case (int)IOD_ERRCODE.IODSCM_ERR_NOT_DISPENSING_INFORMATION_FILE_XML_UNSIGNED :                     
                        strRet = "調剤情報提供(XML)(署名前)でない";     
                        break;
                    case (int)IOD_ERRCODE.IODSCM_ERR_NOT_DISPENSING_INFORMATION_FILE_XML :                              
                        strRet = "調剤情報提供(XML)(ES)でない";         
                        break;
                    case (int)IOD_ERRCODE.IODSCM_ERR_NOT_DISPENSED_ELECTRONIC_PRESCRIPTION_XML :                        
                        strRet = "調剤済み電子処方箋(XML)(ES-A)でない"; 
                        break;
                    case (int)IOD_ERRCODE.IODSCM_ERR_HASH_VALUE_CANNOT_BE_CALCULATED :                                  
                        strRet = "Hash値計算不能";                      
                        break;
                    case (int)IOD_ERRCODE.IODSCM_ERR_UNVERIFIABLE_NO_CERTIFICATE :                                      
                        strRet = "検証不能(証明書なし)";                
                        break;
                    case (int)IOD_ERRCODE.IODSCM_ERR_UNVERIFIABLE_CRL_UNSUITABLE :                                      
                        strRet = "検証不能(CRL不適)";                   
                        break;
                    case (int)IOD_ERRCODE.IODSCM_ERR_UNVERIFIABLE_CERTIFICATE_EXPIRED :                                 
                        strRet = "検証不能(証明書期限切れ)";            
                        break;
                    case (int)IOD_ERRCODE.IODSCM_ERR_HPKISECOND_TOKEN_INVALID :
                        strRet = "HPKIセカンド証明書トークン無効";
                        break;
                    case (int)IOD_ERRCODE.IODSCM_ERR_HPKISECOND_BROWSER_BOOT_FAILED :
                        strRet = "HPKIセカンド証明書認証ブラウザ起動失敗";
                        break;
                    case (int)IOD_ERRCODE.IODSCM_ERR_HPKISECOND_CONNECT_CLIENTADAPTER_FAILED :
                        strRet = "リモート署名クライアントアダプタサービスとの通信に失敗";
                        break;
                    case (int)IOD_ERRCODE.IODSCM_ERR_HPKISECOND_CONNECT_CLIENTSERVICE_FAILED :
                        strRet = "リモート署名APIサービスとの通信に失敗";
                        break;
                    case (int)IOD_ERRCODE.IODSCM_ERR_HPKISECOND_SIGN_PRESCRIPTION_FAILED :
                        strRet = "電子処方箋のリモート署名発行に失敗";
                        break;
                    case (int)IOD_ERRCODE.IODSCM_ERR_HPKISECOND_SIGN_DISPENSING_FAILED :
                        strRet = "調剤済み電子処方箋のリモート署名発行に失敗";
                        break;
                    // Covers codes outside the enum, including the -1 used by this class's own
                    // failure paths.
                    default:
                        strRet = "不明なエラー";
                        break;
                }

            }
            catch( Exception)
            {
                // On an exception the caller gets an empty string, so the formatted messages above
                // would show empty brackets instead of a description.
                strRet = "";
            }

            return strRet;
        }

        /// <summary>
        /// Hashes the UTF-8 bytes of s with MD5 and returns them as lowercase hexadecimal; the
        /// 16-byte digest always yields 32 characters.
        /// </summary>
        private string GetMD5(string s)
        {
            StringBuilder sb = new StringBuilder();
            try
            {
                using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
                {
                    // A null s would throw inside the try and be swallowed by the empty catch,
                    // giving an empty result.
                    byte[] bs = md5.ComputeHash(Encoding.UTF8.GetBytes(s));
                    foreach (byte b in bs)
                    {
                        // "x2" writes each byte as exactly two lowercase hex digits, for example
                        // byte 0x0A becomes "0a", so leading zeros are kept and the length stays
                        // fixed.
                        sb.Append(b.ToString("x2"));
                    }
                }
            }
            catch
            {
            }

            // If an exception occurs partway, the digits appended so far are returned, which is an
            // empty string when hashing itself failed.
            return sb.ToString();
        }
    }
}
