/*
 * Turns prescription CSV into XML, signs it and verifies signatures by sending each request to one
 * of several back ends, chosen by the module type given to the typed constructor. The card and
 * remote-signing types call native functions that take file paths. The MS type reads files into
 * byte arrays, calls a native library that reports a too-small buffer as a negated size, and
 * writes the results itself. Some bare numeric types run an external executable and map its exit
 * code. The typed constructor sets the back end up, Dispose tears it down, and PIN caching state
 * lives in static fields of Program shared by every instance.
 */
using System;
using Microsoft.VisualBasic;
using System.Windows.Forms;
using System.IO;
using System.Xml.XPath;
using System.Diagnostics;
using System.Text;
using System.Text.RegularExpressions;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.InteropServices;

namespace Prescription
{
    /// <summary>
    /// Each instance serves one back end. moduletype is fixed when the object is constructed and
    /// picks the branch in every dispatching method, and Dispose undoes the native setup done for
    /// that type. The parameterless and string-only constructors leave moduletype at zero and bInit
    /// false, and the string-only one exists to log a remote token out.
    /// </summary>
    class XmlSign : IDisposable
    {
        /// <summary>
        /// Compared against SignComp and RemoteComp values and against bare numbers such as 5, 6,
        /// 8, 11 and 12. LoginNinsyo, iodLoginNinsyo and mdsolLoginNinsyo take a parameter of the
        /// same name that hides this field, so they route by the caller's value.
        /// </summary>
        private int moduletype;
        /// <summary>
        /// True only after the typed constructor's setup returned 0. It is set before the setup
        /// runs and cleared on any nonzero result, so a caller can test it after construction
        /// without relying on the message box.
        /// </summary>
        public bool bInit = false;

        /// <summary>セキュア署名モジュール関連</summary>

        // アダプタ初期化(mode=0[ブラウザ起動あり] or mode=1[ブラウザ起動なし])
        [DllImportAttribute("libIodScmHPKI", EntryPoint = "iodscmHpkiInit", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto)]
        private static extern int iodscmHpkiInit(int mode);

        // アダプタ解放
        [DllImportAttribute("libIodScmHPKI", EntryPoint = "iodscmHpkiTerm", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto)]
        private static extern int iodscmHpkiTerm();

        // 署名者証明書取得
        [DllImportAttribute("libIodScmHPKI", EntryPoint = "iodscmHpkiGetSignerCert", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto)]
        private static extern int iodscmHpkiGetSignerCert(int typCard, byte[] bufCert, int lenCert);

        // 署名対象データへのハッシュ値計算書名付与署名
        [DllImportAttribute("libIodScmHPKI", EntryPoint = "iodscmHpkiGenerateSignature", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto)]
        private static extern int iodscmHpkiGenerateSignature(int typCard, byte[] bufSign, int lenSign, byte[] bufData, int lenData, string strPin);

        // 処方箋をXMLに変換
        [DllImportAttribute("libIodScmXML", EntryPoint = "iodscmXmlCreatePrescriptionXml", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto)]
        private static extern int iodscmXmlCreatePrescriptionXml(string csvPath, string xmlPath);

        // 電子署名ファイルを作成
        [DllImportAttribute("libIodScmSIGN", EntryPoint = "iodscmSignCreateElectronicPrescriptionFile", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto)]
        private static extern int iodscmSignCreateElectronicPrescriptionFile(string strEPX, string strPIX, int typCard, string strPin, int portAdapter, int portService);

        // 調剤情報提供電子署名ファイルの署名検証
        [DllImportAttribute("libIodScmSIGN", EntryPoint = "iodscmSignVerifyElectronicPrescriptionFile", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto)]
        private static extern int iodscmSignVerifyElectronicPrescriptionFile(string strEPXX, byte[] bufCaRt, int lenCaRt, byte[] bufCaTs, int lenCaTs);

        // HPKIリモート署名認証
        [DllImportAttribute("libIodScmSIGN", EntryPoint = "iodscmSignHpkiSecondLogin", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto)]
        private static extern int iodscmSignHpkiSecondLogin(int typCard, string strShomeiID, int portAdapter);

        // HPKIリモート署名認証トークン削除
        [DllImportAttribute("libIodScmSIGN", EntryPoint = "iodscmSignHpkiSecondLogout", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto)]
        private static extern int iodscmSignHpkiSecondLogout(string strShomeiID, int portAdapter); // 認証情報

        // HPKIリモート署名認証トークン検証
        [DllImportAttribute("libIodScmSIGN", EntryPoint = "iodscmSignHpkiSecondVerifyToken", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto)]
        private static extern int iodscmSignHpkiSecondVerifyToken(string strShomeiID, int portAdapter);


        /// <summary>セキュア署名モジュール制御エラーコード</summary>
        enum IOD_ERRCODE
        {
            /// <summary>
            /// iodGetErrMes turns each of these codes into the text in its trailing comment, and
            /// any code not listed into 不明なエラー. Only the card, remote and path-based wrappers look
            /// codes up in this table.
            /// </summary>
            IODSCM_ERR_SUCCESS = 0,   /* 正常終了            */
            /// <summary>
            /// Card-reader and PIN codes. A PIN or blocking code reaches the caller of
            /// CreateSignXml as -1, because iodCreateSignXml logs the text and then collapses every
            /// failure.
            /// </summary>
            IODSCM_ERR_NO_CARD_IN_RW = -2147479280,   /* RWにカードなし        */
            IODSCM_ERR_HPKI_CARD_ERROR = -2147479264,   /* HPKIカード異常        */
            IODSCM_ERR_PIN_ERROR = -2147479024,   /* PIN異常            */
            IODSCM_ERR_PIN_BLOCKING = -2147479008,   /* PIN閉塞            */

            /// <summary>
            /// Output-failure codes for each document kind. Within each kind, the not-exist code is
            /// one more and the wrong-kind code two more, as in -2147475199, -2147475198 and
            /// -2147475197 for the prescription CSV.
            /// </summary>
            IODSCM_ERR_CANNOT_OUTPUT_PRESCRIPTION_INFORMATION_CSV = -2147475199,  /* 処方箋情報(CSV)が出力できない       */
            IODSCM_ERR_CANNOT_OUTPUT_PRESCRIPTION_INFORMATION_FILE_XML = -2147474943,  /* 処方箋情報(XML)が出力できない       */
            IODSCM_ERR_CANNOT_OUTPUT_ELECTRONIC_PRESCRIPTION_FILE_XML = -2147474687,  /* 電子処方箋(XML)が出力できない       */
            IODSCM_ERR_CANNOT_OUTPUT_ELECTRONIC_PRESCRIPTION_FILE_XML_SIGNED = -2147474431,  /* 電子処方箋(XML)(ES-XL)が出力できない   */

            IODSCM_ERR_CANNOT_OUTPUT_DISPENSING_RESULT_INFORMATION_CSV = -2147474175,  /* 調剤結果情報(CSV)が出力できない       */
            IODSCM_ERR_CANNOT_OUTPUT_DISPENSING_INFORMATION_FILE_XML_UNSIGNED = -2147473919,  /* 調剤情報提供(XML)(署名前)が出力できない   */
            IODSCM_ERR_CANNOT_OUTPUT_DISPENSING_INFORMATION_FILE_XML = -2147473663,  /* 調剤情報提供(XML)(ES)が出力できない    */
            IODSCM_ERR_CANNOT_OUTPUT_DISPENSED_ELECTRONIC_PRESCRIPTION_XML = -2147473407,  /* 調剤済み電子処方箋(XML)(ES-A)が出力できない */

            IODSCM_ERR_NOT_EXIST_PRESCRIPTION_INFORMATION_CSV = -2147475198,  /* 処方箋情報(CSV)が存在しない       */
            IODSCM_ERR_NOT_EXIST_PRESCRIPTION_INFORMATION_FILE_XML = -2147474942,  /* 処方箋情報(XML)が存在しない       */
            IODSCM_ERR_NOT_EXIST_ELECTRONIC_PRESCRIPTION_FILE_XML = -2147474686,  /* 電子処方箋(XML)が存在しない       */
            IODSCM_ERR_NOT_EXIST_ELECTRONIC_PRESCRIPTION_FILE_XML_SIGNED = -2147474430,  /* 電子処方箋(XML)(ES-XL)が存在しない   */

            IODSCM_ERR_NOT_EXIST_DISPENSING_RESULT_INFORMATION_CSV = -2147474174,  /* 調剤結果情報(CSV)が存在しない       */
            IODSCM_ERR_NOT_EXIST_DISPENSING_INFORMATION_FILE_XML_UNSIGNED = -2147473918,  /* 調剤情報提供(XML)(署名前)が存在しない   */
            IODSCM_ERR_NOT_EXIST_DISPENSING_INFORMATION_FILE_XML = -2147473662,  /* 調剤情報提供(XML)(ES)が存在しない    */
            IODSCM_ERR_NOT_EXIST_DISPENSED_ELECTRONIC_PRESCRIPTION_XML = -2147473406,  /* 調剤済み電子処方箋(XML)(ES-A)が存在しない */

            IODSCM_ERR_NOT_PRESCRIPTION_INFORMATION_CSV = -2147475197,  /* 処方箋情報(CSV)でない       */
            IODSCM_ERR_NOT_PRESCRIPTION_INFORMATION_FILE_XML = -2147474941,  /* 処方箋情報(XML)でない       */
            IODSCM_ERR_NOT_ELECTRONIC_PRESCRIPTION_FILE_XML = -2147474685,  /* 電子処方箋(XML)でない       */
            IODSCM_ERR_NOT_ELECTRONIC_PRESCRIPTION_FILE_XML_SIGNED = -2147474429,  /* 電子処方箋(XML)(ES-XL)でない   */

            IODSCM_ERR_NOT_DISPENSING_RESULT_INFORMATION_CSV = -2147474173,  /* 調剤結果情報(CSV)でない       */
            IODSCM_ERR_NOT_DISPENSING_INFORMATION_FILE_XML_UNSIGNED = -2147473917,  /* 調剤情報提供(XML)(署名前)でない   */
            IODSCM_ERR_NOT_DISPENSING_INFORMATION_FILE_XML = -2147473661,  /* 調剤情報提供(XML)(ES)でない    */
            IODSCM_ERR_NOT_DISPENSED_ELECTRONIC_PRESCRIPTION_XML = -2147473405,  /* 調剤済み電子処方箋(XML)(ES-A)でない */

            /// <summary>
            /// Verification outcomes. iodVerifyPrescriptionXML logs them with their text and then
            /// returns -1, so a caller of VerifySignXml cannot tell them apart by return value.
            /// </summary>
            IODSCM_ERR_HASH_VALUE_CANNOT_BE_CALCULATED = -2147471088,  /* Hash値計算不能       */
            IODSCM_ERR_UNVERIFIABLE_NO_CERTIFICATE = -2147471072,  /* 検証不能(証明書なし)     */
            IODSCM_ERR_UNVERIFIABLE_CRL_UNSUITABLE = -2147471056,  /* 検証不能(CRL不適)     */
            IODSCM_ERR_UNVERIFIABLE_CERTIFICATE_EXPIRED = -2147471040,  /* 検証不能(証明書期限切れ)  */

            /// <summary>
            /// The typed constructor compares token results only with 0, so any nonzero token
            /// result, whichever code it is, starts a login and the wait for the browser windows.
            /// </summary>
            IODSCM_ERR_HPKISECOND_TOKEN_INVALID = -2147466992,  /* HPKIセカンド証明書トークン無効                         */
            IODSCM_ERR_HPKISECOND_BROWSER_BOOT_FAILED = -2147466976,  /* HPKIセカンド証明書認証ブラウザ起動失敗                */
            IODSCM_ERR_HPKISECOND_CONNECT_CLIENTADAPTER_FAILED = -2147466960,  /* リモート署名クライアントアダプタサービスとの通信に失敗 */
            IODSCM_ERR_HPKISECOND_CONNECT_CLIENTSERVICE_FAILED = -2147466944,  /* リモート署名APIサービスとの通信に失敗                  */
            IODSCM_ERR_HPKISECOND_SIGN_PRESCRIPTION_FAILED = -2147466928,  /* 電子処方箋のリモート署名発行に失敗                     */
            IODSCM_ERR_HPKISECOND_SIGN_DISPENSING_FAILED = -2147466912,  /* 調剤済み電子処方箋のリモート署名発行に失敗             */
        }

        /// <summary>マイナ資格確認XML署名/検証モジュール関連</summary>

        // Java VM生成
        [DllImportAttribute("ClinicalXmlSigner.dll", EntryPoint = "CreateJavaVm", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, CharSet = CharSet.Unicode, BestFitMapping = false)]
        private static extern int CreateJavaVm();

        // Java VMデタッチおよび破棄
        [DllImportAttribute("ClinicalXmlSigner.dll", EntryPoint = "DestroyJavaVm", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, CharSet = CharSet.Unicode, BestFitMapping = false)]
        private static extern int DestroyJavaVm();

        // 処方箋XMLを作成
        [DllImportAttribute("ClinicalXmlSigner.dll", EntryPoint = "MakePrescriptionXML", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, CharSet = CharSet.Unicode, BestFitMapping = false)]
        private static extern int MakePrescriptionXML([In(), MarshalAs(UnmanagedType.LPArray, ArraySubType = System.Runtime.InteropServices.UnmanagedType.I1)] System.Byte[] inputPrescriptionCsv, [In()] int inputPrescriptionCsvSize, [Out(), MarshalAs(UnmanagedType.LPArray, ArraySubType = System.Runtime.InteropServices.UnmanagedType.I1)] System.Byte[] outputPrescriptionXml, [In(), Out()] ref int outputPrescriptionXmlSize);

        // 署名対象文字列、ハッシュ値および署名者証明書取得
        [DllImportAttribute("ClinicalXmlSigner.dll", EntryPoint = "MakePrescriptionDigest", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, CharSet = CharSet.Unicode, BestFitMapping = false)]
        private static extern int MakePrescriptionDigest([In(), MarshalAs(UnmanagedType.LPArray, ArraySubType = System.Runtime.InteropServices.UnmanagedType.I1)] System.Byte[] inputPrescriptionXml, [In()] int inputPrescriptionXmlSize, [In(), MarshalAs(UnmanagedType.LPWStr)] System.String base64EncodedSignerCert, [Out(), MarshalAs(UnmanagedType.LPArray, ArraySubType = System.Runtime.InteropServices.UnmanagedType.U2)] System.Char[] base64EncodedHash, [In(), Out()] ref int base64EncodedHashSize, [Out(), MarshalAs(UnmanagedType.LPArray, ArraySubType = System.Runtime.InteropServices.UnmanagedType.U2)] System.Char[] serialized, [In(), Out()] ref int serializedSize, [In(), Out()] ref int detailError);

        // 処方箋XMLに署名者情報を挿入
        [DllImportAttribute("ClinicalXmlSigner.dll", EntryPoint = "SignPrescriptionXML", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, CharSet = CharSet.Unicode, BestFitMapping = false)]
        private static extern int SignPrescriptionXML([In(), MarshalAs(UnmanagedType.LPWStr)] System.String base64EncodedSignature, [In(), MarshalAs(UnmanagedType.LPWStr)] System.String serialized, [Out(), MarshalAs(UnmanagedType.LPArray, ArraySubType = System.Runtime.InteropServices.UnmanagedType.I1)] System.Byte[] outputSignedPrescriptionXml, [In(), Out()] ref int outputSignedPrescriptionXmlSize, [In(), Out()] ref int detailError);

        // 署名検証
        [DllImportAttribute("ClinicalXmlSigner.dll", EntryPoint = "VerifyPrescriptionXML", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, CharSet = CharSet.Unicode, BestFitMapping = false)]
        private static extern int VerifyPrescriptionXML([In(), MarshalAs(UnmanagedType.LPArray, ArraySubType = System.Runtime.InteropServices.UnmanagedType.I1)] System.Byte[] inputXml, [In()] int inputXmlSize, [In(), Out()] ref int verifySignatureStatusPrescription, [Out(), MarshalAs(UnmanagedType.LPArray, ArraySubType = System.Runtime.InteropServices.UnmanagedType.I4)] System.Int32[] failureReasonsPrescription, [In(), Out()] ref int numOfFailureReasonsPrescription, [Out(), MarshalAs(UnmanagedType.LPArray, ArraySubType = System.Runtime.InteropServices.UnmanagedType.I1)] System.Byte[] signerCertPrescription, [In(), Out()] ref int signerCertPrescriptionSize, [Out(), MarshalAs(UnmanagedType.LPArray, ArraySubType = System.Runtime.InteropServices.UnmanagedType.U2)] System.Char[] hcRolesPrescription, [In(), Out()] ref int hcRolesPrescriptionSize, [Out(), MarshalAs(UnmanagedType.LPArray, ArraySubType = System.Runtime.InteropServices.UnmanagedType.U2)] System.Char[] certPoliciesPrescription, [In(), Out()] ref int certPoliciesPrescriptionSize, [Out(), MarshalAs(UnmanagedType.LPArray, ArraySubType = System.Runtime.InteropServices.UnmanagedType.U2)] System.Char[] serialNumberPrescription, [In(), Out()] ref int serialNumberPrescriptionSize, [In(), Out()] ref int detailError);

        // 処方箋XMLから処方箋情報(CSV)を復元
        [DllImportAttribute("ClinicalXmlSigner.dll", EntryPoint = "RetrievePrescriptionCSV", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, CharSet = CharSet.Unicode, BestFitMapping = false)]
        private static extern int RetrievePrescriptionCSV([In(), MarshalAs(UnmanagedType.LPArray, ArraySubType = System.Runtime.InteropServices.UnmanagedType.I1)] System.Byte[] inputXml, [In()] int inputXmlSize, [Out(), MarshalAs(UnmanagedType.LPArray, ArraySubType = System.Runtime.InteropServices.UnmanagedType.I1)] System.Byte[] outputCsv, [In(), Out()] ref int outputCsvSize);

        // 署名者証明書取得
        [DllImportAttribute("HpkiAccess.dll", EntryPoint = "GetSignerCert", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, CharSet = CharSet.Unicode, BestFitMapping = false)]
        private static extern int GetSignerCert([Out(), MarshalAs(UnmanagedType.LPArray, ArraySubType = System.Runtime.InteropServices.UnmanagedType.U2)] System.Char[] base64EncodedSignerCert, [In(), Out()] ref int base64EncodedSignerCertSize, [Out(), In()] ref int detailError);

        // 署名値生成
        [DllImportAttribute("HpkiAccess.dll", EntryPoint = "MakeSignature", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, CharSet = CharSet.Unicode, BestFitMapping = false)]
        private static extern int MakeSignature([In(), MarshalAs(UnmanagedType.LPWStr)] System.String base64EncodedHash, [In(), MarshalAs(UnmanagedType.LPArray, ArraySubType = System.Runtime.InteropServices.UnmanagedType.I1)] System.Byte[] pin, [In()] int pinSize, [Out(), MarshalAs(UnmanagedType.LPArray, ArraySubType = System.Runtime.InteropServices.UnmanagedType.U2)] System.Char[] base64EncodedSignature, [In(), Out()] ref int base64EncodedSignatureSize, [In(), Out()] ref int detailError);

        /// <summary>マイナ資格確認XML署名/検証モジュール制御エラーコード</summary>
        enum MDIS_ERRCODE
        {
            /// <summary>
            /// Codes shared by the MS-type functions and the card-access functions, looked up by
            /// mdisGetErrMes. On their non-exception paths, most wrappers look up detailError.
            /// mdisCreatePrescriptionXml and mdisVerifyPrescriptionXML look up the return value
            /// itself.
            /// </summary>
            CXC_ERROR_SUCCESS = 0,               /* 正常終了                                           */
            CXC_ERROR_INVALID_PARAMETER = -101,  /* パラメーターの値が不正です                         */
            CXC_ERROR_BASE64_ENCODE_FAILED = -102,  /* Base64エンコードに失敗しました                     */
            CXC_ERROR_BASE64_DECODE_FAILED = -103,  /* Base64デコードに失敗しました                       */
            CXC_ERROR_UNEXPECTED = -199,  /* 予期せぬエラーが発生しました                       */
            CXSJ_ERROR_MBS_TO_WCS_FAILED = -601,  /* マルチバイト文字列からワイド文字列への変換に失敗しました */
            CXSJ_ERROR_WCS_TO_MBS_FAILED = -602,  /* ワイド文字列からマルチバイト文字列への変換に失敗しました */
            CXSJ_ERROR_INVALID_CERTIFICATE = -603,  /* 証明書データが不正です                             */
            CXSJ_ERROR_CLINICAL_DOCUMENT_XML_MANAGER = -611,  /* 電子処方箋ライブラリで例外が発生しました           */
            /// <summary>
            /// Besides coming from the native call, this code is also set by
            /// mdisVerifyPrescriptionXML itself when verification ran but the reported status is
            /// not 1.
            /// </summary>
            CXSJ_ERROR_VERIFY_PRESCRIPTION_SIGN_FAILED = -621,  /* 医師署名の検証に失敗しました                       */
            CXSJ_ERROR_VERIFY_PRESCRIPTION_SIGN_NO_SIGNATURE = -622,  /* 医師署名が付与されていません                       */
            CXSJ_ERROR_VERIFY_PRESCRIPTION_SIGN_UNKNOWN = -623,  /* 医師署名は未検証です                               */
            CXSJ_ERROR_VERIFY_PRESCRIPTION_SIGN_INVALID_XADES_FORM = -624,  /* 医師署名のXAdES形式が不正です                      */
            CXSJ_ERROR_VERIFY_PRESCRIPTION_SIGN_EXISTS = -625,  /* 医師署名が付与されています                         */
            CXSJ_ERROR_VERIFY_DISPENSING_SIGN_FAILED = -631,  /* 薬剤師署名の検証に失敗しました                     */
            CXSJ_ERROR_VERIFY_DISPENSING_SIGN_NO_SIGNATURE = -632,  /* 薬剤師署名が付与されていません                     */
            CXSJ_ERROR_VERIFY_DISPENSING_SIGN_UNKNOWN = -633,  /* 薬剤師署名は未検証です                             */
            CXSJ_ERROR_VERIFY_DISPENSING_SIGN_INVALID_XADES_FORM = -634,  /* 薬剤師署名のXAdES形式が不正です                    */
            HA_ERROR_SIGNEDPXLIB_GET_CERTIFICATE_FAILED = -801,  /* HPKIアクセスで証明書の取得に失敗しました           */
            HA_ERROR_SIGNEDPXLIB_CREATE_SIGN_FAILED = -802,  /* HPKIアクセスで署名値の生成に失敗しました           */
            HA_ERROR_MALLOC_FAILED = -811,  /* HPKIアクセスでメモリーの確保に失敗しました         */
            /// <summary>
            /// Returned by GetSignerCert and MakeSignature when the output buffer is too small. The
            /// size argument then holds the needed length negated, and mdisGetCertData and
            /// mdisMakeSignature retry once with a buffer of that length.
            /// </summary>
            HA_ERROR_NOT_ENOUTH_BUFFER_SIZE = -812,  /* HPKIアクセスで出力パラメーターのバッファサイズが不足しています */
            HA_ERROR_MBS_TO_WCS_FAILED = -813,  /* HPKIアクセスでマルチバイト文字列からワイド文字列への変換に失敗しました */
            HA_ERROR_WCS_TO_MBS_FAILED = -814,  /* HPKIアクセスでワイド文字列からマルチバイト文字列への変換に失敗しました */
            CXSD_ERROR_NOT_FOUND_INI_FILE = -901,  /* ClinicalXmlSigner.iniファイルが見つかりません       */
            CXSD_ERROR_NOT_SET_PROPERTY = -902,  /* ClinicalXmlSigner.iniファイルに必須プロパティの値が設定されていません */
            /// <summary>
            /// Java VM codes can come back from CreateJavaVm in the typed constructor and from
            /// DestroyJavaVm in Dispose. In both places any nonzero value is reported only as a
            /// general initialisation or teardown failure, without its text.
            /// </summary>
            CXSD_ERROR_FAILED_TO_LOAD_JVM = -903,  /* Java VMのロードに失敗しました                       */
            CXSD_ERROR_NO_FUNCTION_JNI_GETCREATEJAVAVMS = -904,  /* JNI_GetCreatedJavaVMs関数の取得に失敗しました      */
            CXSD_ERROR_NO_FUNCTION_JNI_CREATEJAVAVM = -905,  /* JNI_CreateJavaVM関数の取得に失敗しました           */
            CXSD_ERROR_FAILED_TO_ATTACH_JVM = -906,  /* Java VMのアタッチに失敗しました                     */
            CXSD_ERROR_FAILED_TO_GENERATE_JVM = -907,  /* Java VMの生成に失敗しました                         */
            CXSD_ERROR_JVM_NOT_GENERATED = -908,  /* Java VMが生成されていません                        */
            CXSD_ERROR_FAILED_TO_DESTROY_JVM = -909,  /* Java VMの破棄に失敗しました                         */
            CXSD_ERROR_NOT_FOUND_JAVA_CLASS = -910,  /* Javaクラスが見つかりません                         */
            CXSD_ERROR_NOT_FOUND_JAVA_STATIC_METHOD = -911,  /* Javaスタティックメソッドが見つかりません           */
            /// <summary>
            /// The same buffer rule applies to MakePrescriptionXML, MakePrescriptionDigest,
            /// SignPrescriptionXML and VerifyPrescriptionXML. Each wrapper retries exactly once, so
            /// a second too-small reply is handled as an ordinary failure.
            /// </summary>
            CXSD_ERROR_NOT_ENOUTH_BUFFER_SIZE = -912,  /* 出力パラメーターのバッファサイズが不足しています   */
            CXSD_ERROR_JVM_ALREADY_GENERATED = -913,  /* Java VMは既に生成されています                      */
            CXSD_ERROR_FAILED_TO_DETACH_JVM = -914,  /* Java VMのデタッチに失敗しました                     */
            CXSD_ERROR_ALREADY_ATTACHED_JVM = -915,  /* スレッドは既にJava VMにアタッチしています           */
            CXSD_ERROR_NOT_ATTACHED_JVM = -916,  /* スレッドはJava VMにアタッチしていません            */
            CXSD_ERROR_EXIST_THREAD_ATTACHED_JVM = -917,  /* Java VMにアタッチしているスレッドが存在します       */
            CXSD_ERROR_MALLOC_FAILED = -918,  /* メモリーの確保に失敗しました                       */
        }

        // 署名処理管理用
        SetDoc sd = new SetDoc();

        /// <summary>コンストラクタ</summary>
        public XmlSign()
        {
        }

        /// <summary>コンストラクタ</summary>
        /// <param name="type">モジュール種別番号</param>
        /// <param name="shomeiID">署名ID(リモート署名のみ。リモート署名使用時のみ指定)</param>
        public XmlSign(int type, string shomeiID = "")
        {
            // Stays -1 if the remote branch throws before its first native call. Any nonzero value
            // left after the switch marks the setup as failed.
            int rtn = -1;

            // Set before the setup and cleared at the end on failure, so bInit is false only when
            // the chosen setup returned nonzero.
            bInit = true;

            // Each flag records that one remote authentication window has been seen at least once,
            // and it stays set for the rest of the wait. Until one flag is set, a missing window
            // does not count towards deciding the windows were closed.
            bool bLogin = false;
            bool bShomeiBrowse = false;
            bool bMainBrowse = false;

            // Stored before the switch, so Dispose and every later call dispatch on the same type
            // even when setup fails.
            moduletype = type;

            switch (moduletype)
            {
                case (int)SignComp.HPKI:
                    // Card type only. Dispose pairs this with iodscmHpkiTerm for the same type.
                    rtn = iodscmHpkiInit(0);
                    break;
                //リモート署名使用時
                case (int)RemoteComp.FP_MYSECURE2:
                case (int)RemoteComp.FP_DESKTOP:
                case (int)RemoteComp.FP_MOBILE:
                // All four remote types share one login routine. Only the card type number passed
                // to the native login differs between them.
                case (int)RemoteComp.MD_MEDIS:
                    // The empty catch below swallows any exception from the native calls or window
                    // searches. rtn then keeps its last value, so success depends on the last
                    // token check made before the exception.
                    try
                    {

                        TraceLog.Write("ShomeiID [" + shomeiID + "]");

                        // A token that already verifies for this ID gives 0 and skips both the
                        // login and the wait.
                        rtn = iodscmSignHpkiSecondVerifyToken(shomeiID, sd.appSettings.AdapterPort);
                        TraceLog.Write("iodscmSignHpkiSecondVerifyToken [" + rtn.ToString() + "]");

                        if (rtn != 0)
                        {

                            // The card type is 4 for MD_MEDIS and moduletype minus 1 for the other
                            // remote types, the same rule CreateSignXml uses, so both must change
                            // together. The login result is only logged; the polling loop below
                            // decides success.
                            rtn = iodscmSignHpkiSecondLogin((moduletype == (int)RemoteComp.MD_MEDIS) ? 4 : moduletype - 1, shomeiID, sd.appSettings.AdapterPort);
                            TraceLog.Write("iodscmSignHpkiSecondLogin [" + rtn.ToString() + "]");

                            // Counts consecutive one-second passes in which none of the three
                            // windows exists after one had been seen. Seeing any of them again
                            // resets the count to zero.
                            int noWindowCount = 0;

                            // 証明書・ドキュメント管理画面が表示された状態なら
                            for (int wait = 0; wait < sd.appSettings.RemoteWait; wait++)
                            {

                                // Polls up to RemoteWait times, and a valid token breaks out with
                                // rtn 0. If the count runs out, rtn keeps the last nonzero token
                                // result and the setup is reported as failed.
                                rtn = iodscmSignHpkiSecondVerifyToken(shomeiID, sd.appSettings.AdapterPort);
                                TraceLog.Write("iodscmSignHpkiSecondVerifyToken [" + rtn.ToString() + "]");

                                if (rtn == 0)
                                {
                                    break;
                                }

                                //リモートのウィンドウタイトル判定
                                if (FindWindowByTitle("セカンド電子証明書管理"))
                                {
                                    TraceLog.Write("セカンド電子証明書管理 表示");
                                    // FindWindowByTitle matches titles as case-insensitive
                                    // substrings, so any window whose title contains this text
                                    // counts.
                                    bLogin = true;
                                }
                                if (FindWindowByTitle("hpkicardless-clientadapter-server"))
                                {
                                    TraceLog.Write("hpkicardless-clientadapter-server 表示");
                                    bShomeiBrowse = true;
                                }
                                // While the method-selection window is open, the pass neither
                                // sleeps nor counts: wait-- cancels the loop step. The user can
                                // stay on that window as long as needed, and the token keeps being
                                // checked without pause.
                                if (FindWindowByTitle("認証方法選択"))
                                {
                                    TraceLog.Write("認証方法選択 表示");
                                    bMainBrowse = true;
                                    wait--;
                                }
                                else
                                {
                                    // A one-second pause between counted passes makes RemoteWait
                                    // close to a limit in seconds, plus the time each token check
                                    // and window search take.
                                    System.Threading.Thread.Sleep(1000);

                                    // All three titles are searched again after the pause, which
                                    // catches a window closed during it.
                                    if (!FindWindowByTitle("セカンド電子証明書管理")
                                    && !FindWindowByTitle("hpkicardless-clientadapter-server")
                                    && !FindWindowByTitle("認証方法選択")
                                    )
                                    {
                                        // A missing window counts only after some window was seen,
                                        // so a browser that has not opened yet is not taken for
                                        // one the user closed.
                                        if (bLogin || bShomeiBrowse || bMainBrowse)
                                        {
                                            TraceLog.Write("リモート認証画面表示なし");
                                            noWindowCount++;
                                        }
                                    }
                                    else
                                    {
                                        noWindowCount = 0;
                                    }

                                    // Example: with NoWindowCount 3, three passes in a row without
                                    // any window end the wait, and setup fails with the last
                                    // nonzero token result. A NoWindowCount of 0 or less ends the
                                    // wait at the first pass that reaches this test.
                                    if (noWindowCount >= sd.appSettings.NoWindowCount)
                                    {
                                        TraceLog.Write("ウィンドウが閉じられていると判断して終了");
                                        break;
                                    }
                                }

                            }
                        }
                    }
                    catch
                    {
                    }
                    break;
                case (int)SignComp.MS:
                    // Creates the Java VM used by the MS-type functions. Dispose calls
                    // DestroyJavaVm for the same type.
                    rtn = CreateJavaVm();
                    break;
                default:
                    // Types with no setup of their own count as initialised.
                    rtn = 0;
                    break;
            }

            // Failure is logged, shown in a blocking message box and recorded in bInit.
            // Construction still completes, and Dispose will still run the teardown for the type.
            if (rtn != 0)
            {
                TraceLog.Write("XML署名モジュールの初期化に失敗しました");
                ErrorLog.Write("XML署名モジュールの初期化に失敗しました");
                RevMsgBox.Show("XML署名モジュールの初期化に失敗しました", "", 9F,"btOK", MessageBoxIcon.None);
                bInit = false;
            }
        }

        /// <summary>From IDisposable</summary>
        public void Dispose()
        {

            int rtn = -1;

            // Teardown covers only the card and MS types and runs whether or not setup succeeded.
            // Remote types have nothing to tear down here; their token logout is done by the
            // string-only constructor.
            switch (moduletype)
            {
                case (int)SignComp.HPKI:
                    rtn = iodscmHpkiTerm();
                    break;
                case (int)SignComp.MS:
                    rtn = DestroyJavaVm();
                    break;
                default:
                    rtn = 0;
                    break;
            }

            // A failed teardown is logged and shown in a message box but never thrown, so disposal
            // always completes.
            if (rtn != 0)
            {
                ErrorLog.Write("XML署名モジュールの終了処理に失敗しました");
                RevMsgBox.Show("XML署名モジュールの終了処理に失敗しました","", 9F,"btOK", MessageBoxIcon.None);
            }
        }

        // トークンログアウト
        public XmlSign(string shomeiID = "")
        {
            // new XmlSign() binds to the parameterless constructor, because C# prefers the
            // overload that needs no default argument; this one is reached with a single string
            // argument. moduletype stays 0 and no back end is set up.
            TraceLog.Write("shomeiID " + shomeiID);
            TraceLog.Write(string.Format("sd.appSettings.ShomeiAppliIndex2 {0}", sd.appSettings.ShomeiAppliIndex2));
            // Acts only when ShomeiAppliIndex2 names a remote type: any integer from FP_MYSECURE2
            // to FP_MOBILE inclusive, or MD_MEDIS.
            if ((sd.appSettings.ShomeiAppliIndex2 >= (int)RemoteComp.FP_MYSECURE2 && sd.appSettings.ShomeiAppliIndex2 <= (int)RemoteComp.FP_MOBILE) || sd.appSettings.ShomeiAppliIndex2 == (int)RemoteComp.MD_MEDIS)
            {
                // Logout is tried only for a token that still verifies. Its result is logged, and
                // nothing is returned or thrown.
                if (iodscmSignHpkiSecondVerifyToken(shomeiID, sd.appSettings.AdapterPort) == 0)
                {
                    TraceLog.Write("トークン ログアウト");
                    int nRtn = iodscmSignHpkiSecondLogout(shomeiID, sd.appSettings.AdapterPort);
                    TraceLog.Write(string.Format("Rtn={0}", nRtn));
                }
            }
        }

        /// <summary>
        /// CSVファイルからXMLファイルを作成
        /// </summary>
        /// <param name="sCSVFile">入力ファイル(処方箋CSV)</param> 
        /// <param name="sXMLFile">出力ファイル(XML)</param> 
        /// <returns>実行結果(0:正常終了,0以外：異常)</returns> 
        public int CSVtoXML(string sCSVFile, string sXMLFile)
        {
            // Every branch below assigns rtn, so -1 is only the starting value.
            int rtn = -1;

            using (new WriteTrace("CSVからXMLを作成"))
            {
                // Card and remote types share the path-based native converter. The MS type builds
                // the XML in memory and writes it itself.
                switch (moduletype)
                {
                    case (int)SignComp.HPKI:
                        rtn = iodCreatePrescriptionXml(sCSVFile, sXMLFile);
                        break;
                    case (int)RemoteComp.FP_MYSECURE2:
                    case (int)RemoteComp.FP_DESKTOP:
                    case (int)RemoteComp.FP_MOBILE:
                    case (int)RemoteComp.MD_MEDIS:
                        rtn = iodCreatePrescriptionXml(sCSVFile, sXMLFile);
                        break;
                    case (int)SignComp.MS:
                        rtn = mdisCreatePrescriptionXml(sCSVFile, sXMLFile);
                        break;
                    default:
                        // Any other type copies the CSV to the XML path, overwriting an existing
                        // file, and reports 0. Exceptions from File.Copy are not caught in this
                        // method and reach the caller.
                        File.Copy(sCSVFile, sXMLFile, true);
                        rtn = 0;
                        break;
                }
            }

            return rtn;
        }

        /// <summary>
        /// XML署名
        /// 署名付きXMLファイルを作成
        /// </summary>
        /// <param name="sXMLFile">入力ファイル(XML)</param> 
        /// <param name="eSignXMLFile">出力ファイル(署名付きXML)</param> 
        /// <param name="sPIN">PINコード</param> 
        /// <returns>実行結果(0:正常終了,0以外：異常)</returns> 
        public int CreateSignXml(string sXMLFile, string eSignXMLFile, string sPIN)
        {
            // Remains -1 for a type with no case below, which returns without any log entry.
            int rtn = -1;

            using (new WriteTrace("XML署名をおこなう"))
            {
                switch (moduletype)
                {
                    case (int)SignComp.HPKI:
                        // The card type always passes card type 0 to the native signer.
                        rtn = iodCreateSignXml(sXMLFile, eSignXMLFile, 0, sPIN);
                        break;
                    case (int)RemoteComp.FP_MYSECURE2:
                    case (int)RemoteComp.FP_DESKTOP:
                    case (int)RemoteComp.FP_MOBILE:
                    case (int)RemoteComp.MD_MEDIS:
                        int type;

                        // Same card-type rule as the remote login in the typed constructor.
                        type = (moduletype == (int)RemoteComp.MD_MEDIS)
                                    ? 4
                                    : moduletype - 1;

                        rtn = iodCreateSignXml(sXMLFile, eSignXMLFile, type, sPIN);
                        break;
                    case (int)SignComp.MS:
                        // The MS type signs in separate native steps (certificate, digest,
                        // signature, assembly); mdisCreateSignXml runs them in order.
                        rtn = mdisCreateSignXml(sXMLFile, eSignXMLFile, sPIN);
                        break;
                }
            }

            return rtn;

        }

        /// <summary>
        /// XML署名
        /// 署名付きXMLファイルを作成
        /// </summary>
        /// <param name="sMelsignExe">実行モジュールのフルパス(M'sOnline用)</param> 
        /// <param name="sXMLFile">入力ファイル(XML)</param> 
        /// <param name="eSignXMLFile">出力ファイル(署名付きXML)</param> 
        /// <param name="eShomeiID">署名ID</param> 
        /// <param name="eShomeiName">署名者名</param> 
        /// <returns>実行結果(0:正常終了,0以外：異常)</returns> 
        public int CreateSignXml(string sMelsignExe, string sXMLFile, string eSignXMLFile, string eShomeiID, string eShomeiName)
        {
            int rtn = -1;

            using (new WriteTrace("XML署名をおこなう"))
            {
                // Only types 5, 6, 8, 11 and MD_SOLUTION launch the external signer, and every
                // other type returns -1 with no log entry. mdsolCreateSignXml chooses the command
                // line from the same field.
                switch (moduletype)
                {
                    case 5:
                    case 6:
                    case (int)RemoteComp.MD_SOLUTION:
                    case 8:
                    case 11:
                        rtn = mdsolCreateSignXml(sMelsignExe, sXMLFile, eSignXMLFile, eShomeiID, eShomeiName);
                        break;
                    default:
                        break;
                }
            }
            return rtn;
        }

        /// <summary>
        /// 署名検証XMLファイルを作成
        /// </summary>
        /// <param name="sXMLFile">入力ファイル(署名付きXML)</param>
        /// <returns>実行結果(0:正常終了,0以外：異常)</returns> 
        public int VerifySignXml(string sXMLFile)
        {

            int rtn = -1;

            using (new WriteTrace("署名検証"))
            {
                // Only the card and MS types verify; remote and other types return -1 without a
                // log entry. Both verifiers return 0 only when their native result is 0, and the
                // MS one also requires status 1.
                switch (moduletype)
                {
                    case (int)SignComp.HPKI:
                        rtn = iodVerifyPrescriptionXML(sXMLFile);
                        break;
                    case (int)SignComp.MS:
                        rtn = mdisVerifyPrescriptionXML(sXMLFile);
                        break;
                }
            }

            return rtn;

        }

        /// <summary>
        /// 署名者証明書を取得
        /// </summary>
        public string GetCertData()
        {

            string data = null;

            // Card and MS types return the certificate as a string. The card path decodes raw
            // bytes as UTF-8, and the MS path returns Base64 text. Every other type returns null,
            // and so does every failure.
            switch (moduletype)
            {
                case (int)SignComp.HPKI:
                    data = iodGetCertData();
                    break;
                case (int)SignComp.MS:
                    data = mdisGetCertData();
                    break;

            }

            return data;

        }

        /// <summary>
        /// ログイン認証
        /// </summary>
        /// <param name="moduletype">モジュールパターン</param>
        /// <param name="sID">認証ID</param>
        /// <param name="sName">名前</param>
        public bool LoginNinsyo(int moduletype, string sID, string sName)
        {
            bool rtn = false;

            using (new WriteTrace("ログイン認証をおこなう"))
            {
                // Dispatches on the parameter, which hides the field, so an instance of any type
                // can start a login for another type.
                switch (moduletype)
                {
                    case (int)RemoteComp.FP_MYSECURE2:
                    case (int)RemoteComp.FP_DESKTOP:
                    case (int)RemoteComp.FP_MOBILE:
                        // FP types use the native remote login. MD_MEDIS has no case here and
                        // returns false.
                        rtn = iodLoginNinsyo(moduletype, sID);
                        break;
                    case 6:
                    case (int)RemoteComp.MD_SOLUTION:
                    case 8:
                        // Bare 6 and 8 and MD_SOLUTION run the helper executable. Every other
                        // type, including 11, returns false.
                        rtn = mdsolLoginNinsyo(moduletype, sID, sName);
                        break;
                    default:
                        break;
                }
            }
            return rtn;

        }



        #region プライベートメソッド

        /// <summary>
        /// CSVファイルからXMLファイルを作成
        /// </summary>
        /// <param name="sCSVFile">入力ファイル(処方箋CSV)</param> 
        /// <param name="sXMLFile">出力ファイル(XML)</param> 
        /// <returns>実行結果(0:正常終了,0以外：異常)</returns> 
        private int iodCreatePrescriptionXml(string sCSVFile, string sXMLFile)
        {

            // Unlike the sign and verify wrappers, a nonzero native code is returned unchanged, so
            // a caller of CSVtoXML sees the specific IOD_ERRCODE. Only an exception becomes -1.
            int rtn = 0;

            try
            {

                //処方箋XML作成
                rtn = iodscmXmlCreatePrescriptionXml(sCSVFile, sXMLFile);
                if (rtn != 0)
                {
                    ErrorLog.Write(string.Format("CSVからXMLへの変換に失敗しました：エラーコード[{0}]\r\n[{1}]", rtn, iodGetErrMes(rtn)));
                }

            }
            catch (Exception ex)
            {
                // A missing or unloadable native library surfaces here as an exception, so the
                // method returns -1 instead of throwing.
                ErrorLog.Write("CSVからXMLへの変換に失敗しました", ex);
                rtn = -1;
            }

            return rtn;

        }

        /// <summary>
        /// XML署名
        /// 署名付きXMLファイルを作成
        /// </summary>
        /// <param name="sXMLFile">入力ファイル(XML)</param> 
        /// <param name="eSignXMLFile">出力ファイル(署名付きXML)</param> 
        /// <param name="sPIN">PINコード</param> 
        /// <returns>実行結果(0:正常終了,0以外：異常)</returns> 
        private int iodCreateSignXml(string sXMLFile, string eSignXMLFile, int mode, string sPIN)
        {
            int rtn = 0;

            // The native call takes the output path first and the input path second, then the card
            // type, the PIN and the AdapterPort and ServicePort settings.
            try
            {
                //署名付きファイル作成
                rtn = iodscmSignCreateElectronicPrescriptionFile(eSignXMLFile, sXMLFile, mode, sPIN, sd.appSettings.AdapterPort, sd.appSettings.ServicePort);
                // Every nonzero code is logged with its text and then collapsed to -1, so a PIN
                // error and a missing file look the same to the caller.
                if (rtn != 0)
                {
                    ErrorLog.Write(string.Format("電子署名に失敗しました：エラーコード[{0}]\r\n[{1}]", rtn, iodGetErrMes(rtn)));
                    rtn = -1;
                }

            }
            catch (Exception ex)
            {

                ErrorLog.Write("電子署名に失敗しました", ex);
                rtn = -1;
            }

            return rtn;
        }

        /// <summary>
        /// XML署名検証
        /// </summary>
        /// <param name="sXMLFile">ファイル(XML)</param> 
        /// <returns>実行結果(0:正常終了,0以外：異常)</returns> 
        private int iodVerifyPrescriptionXML(string sXMLFile)
        {

            int rtn = 0;

            // Null buffers with zero lengths are passed for both CA arguments, so no CA data is
            // supplied from here.
            try
            {

                //署名検証
                rtn = iodscmSignVerifyElectronicPrescriptionFile(sXMLFile, null, 0, null, 0);
                // As with signing, the specific code appears only in the log, and the caller
                // receives -1.
                if (rtn != 0)
                {
                    ErrorLog.Write(string.Format("署名検証に失敗しました：エラーコード[{0}]\r\n[{1}]", rtn, iodGetErrMes(rtn)));
                    rtn = -1;
                }

            }
            catch (Exception ex)
            {
                ErrorLog.Write("署名検証に失敗しました", ex);
                rtn = -1;
            }

            return rtn;
        }

        /// <summary>
        /// 署名者証明書を取得
        /// </summary>
        private string iodGetCertData()
        {

            string signerCert = null;
            int signerCertSize = 0;
            // An empty array is kept until the probe reports the size.
            byte[] signerCertBuffer = new byte[signerCertSize];
            int rtn = 0;

            try
            {
                // The first call, with a null buffer and length 0, asks only for the certificate
                // length. A nonnegative result is that length, and a negative one is an error
                // code.
                rtn = iodscmHpkiGetSignerCert(0, null, 0);
                if (rtn >= 0)
                {
                    signerCertSize = rtn;
                    signerCertBuffer = new byte[signerCertSize];
                    // The second call fills a buffer of exactly that length, and its result is
                    // checked again below.
                    rtn = iodscmHpkiGetSignerCert(0, signerCertBuffer, signerCertSize);
                }
                if (rtn >= 0)
                {
                    // The whole buffer is decoded as UTF-8. Example: a probe result of 1500 gives
                    // a 1500-byte buffer, and all 1500 bytes become the string. A probe result of
                    // 0 returns an empty string, not null.
                    signerCert = System.Text.Encoding.UTF8.GetString(signerCertBuffer, 0, signerCertSize);
                }
                else
                {
                    // Logged with the code from whichever call failed, and the result is null.
                    ErrorLog.Write(string.Format("署名者証明書の取得に失敗しました：エラーコード[{0}]\r\n[{1}]", rtn, iodGetErrMes(rtn)));
                    signerCert = null;
                }
            }
            catch (Exception ex)
            {
                // If the exception came after a successful probe, rtn is still a nonnegative
                // length and the logged text is 不明なエラー.
                ErrorLog.Write(string.Format("署名者証明書の取得に失敗しました：エラーコード[{0}]\r\n[{1}]", rtn, iodGetErrMes(rtn)), ex);
                signerCert = null;
            }
            finally
            {
                signerCertBuffer = null;
                // Clears the buffer reference and forces a full, blocking garbage collection; the
                // bytes are not overwritten first. The MS-type helpers end the same way.
                GC.Collect();
            }

            return signerCert;
        }

        /// <summary>
        /// CSVファイルからXMLファイルを作成
        /// </summary>
        /// <param name="sCSVFile">入力ファイル(処方箋CSV)</param> 
        /// <param name="sXMLFile">出力ファイル(XML)</param> 
        /// <returns>実行結果(0:正常終了,0以外：異常)</returns> 
        private int mdisCreatePrescriptionXml(string sCSVFile, string sXMLFile)
        {

            int rtn = -1;

            byte[] inputPrescriptionCsv;
            // A one-byte buffer makes the first call report the needed size in most cases. The
            // size variable is in-out and is rewritten by every call.
            int outputPrescriptionXmlSize = 1;
            byte[] outputPrescriptionXml = new byte[outputPrescriptionXmlSize];

            try
            {

                //CSVファイルを取得
                using (var stream = new FileStream(sCSVFile, FileMode.Open, FileAccess.Read))
                {
                    // The CSV is read as raw bytes with no text decoding, so the native side
                    // receives the file in its own encoding.
                    inputPrescriptionCsv = new byte[stream.Length];
                    stream.Read(inputPrescriptionCsv, 0, inputPrescriptionCsv.Length);
                }

                //処方箋XML作成(初回)
                rtn = MakePrescriptionXML(inputPrescriptionCsv, inputPrescriptionCsv.Length, outputPrescriptionXml, ref outputPrescriptionXmlSize);
                // On a too-small buffer, the size argument holds the needed length negated.
                // Example: -5230 becomes a 5230-byte buffer and a second call; a second failure is
                // logged like any other.
                if (rtn == (int)MDIS_ERRCODE.CXSD_ERROR_NOT_ENOUTH_BUFFER_SIZE)  //バッファがたりない場合
                {
                    outputPrescriptionXmlSize *= -1;
                    outputPrescriptionXml = new byte[outputPrescriptionXmlSize];
                    rtn = MakePrescriptionXML(inputPrescriptionCsv, inputPrescriptionCsv.Length, outputPrescriptionXml, ref outputPrescriptionXmlSize);
                }
                // On success, the buffer is cut to the length written back, so only that many
                // bytes go to the file. FileMode.Create makes a new file or truncates an existing
                // one.
                if (rtn == 0)
                {

                    //戻りの文字列の長さを取得
                    Array.Resize(ref outputPrescriptionXml, outputPrescriptionXmlSize);
                    var rtnCode = Encoding.UTF8.GetString(outputPrescriptionXml, 0, outputPrescriptionXmlSize);

                    //処方箋XMLファイルを出力
                    using (var fileStream = new System.IO.FileStream(sXMLFile, System.IO.FileMode.Create))
                    {
                        using (var binaryWriter = new System.IO.BinaryWriter(fileStream))
                        {
                            // BinaryWriter.Write(byte[]) writes the bytes as they are with no
                            // length prefix, so the file holds exactly the XML the library
                            // produced.
                            binaryWriter.Write(outputPrescriptionXml);
                        }
                    }

                }
                else
                {
                    // This API has no detail code, so the return value itself is looked up. The
                    // method then returns -1.
                    ErrorLog.Write(string.Format("CSVからXMLへの変換に失敗しました：エラーコード[{0}]\r\n[{1}]", rtn, mdisGetErrMes(rtn)));
                    rtn = -1;
                }

            }
            catch (Exception ex)
            {
                ErrorLog.Write("CSVからXMLへの変換に失敗しました", ex);
                rtn = -1;
            }
            finally
            {
                inputPrescriptionCsv = null;
                outputPrescriptionXml = null;
                // Same forced collection as the other buffer-handling helpers.
                GC.Collect();
            }

            return rtn;

        }

        /// <summary>
        /// XML署名
        /// 署名付きXMLファイルを作成
        /// </summary>
        /// <param name="sXMLFile">入力ファイル(XML)</param> 
        /// <param name="eSignXMLFile">出力ファイル(署名付きXML)</param> 
        /// <param name="sPIN">PINコード</param> 
        /// <returns>実行結果(0:正常終了,0以外：異常)</returns> 
        private int mdisCreateSignXml(string sXMLFile, string eSignXMLFile, string sPIN)
        {

            string signerCert = null;
            string base64EncodedHash = null;
            string base64EncodedObject = null;
            string base64EncodedSignature = null;

            // Stays -1 when no certificate was obtained; mdisGetCertData has already logged why.
            int rtn = -1;

            //署名者証明書取得
            signerCert = mdisGetCertData();

            // The steps must run in this order: certificate, then a digest over the XML with that
            // certificate, then a signature over the digest with the PIN, then insertion of the
            // signature into the serialized object.
            if (!string.IsNullOrEmpty(signerCert))
            {

                //ハッシュ値取得
                rtn = mdisMakePrescriptionDigest(sXMLFile, signerCert, ref base64EncodedHash, ref base64EncodedObject);
                // Success also needs non-empty hash and object strings; otherwise -1 is returned
                // with no further log entry. The signature, which is null if signing failed, goes
                // straight to mdisSignPrescriptionXML, and that call's result becomes the return
                // value.
                if (rtn == 0 && !string.IsNullOrEmpty(base64EncodedHash) && !string.IsNullOrEmpty(base64EncodedObject))
                {

                    //署名作成
                    base64EncodedSignature = mdisMakeSignature(base64EncodedHash, sPIN);

                    //署名付きファイル作成
                    rtn = mdisSignPrescriptionXML(eSignXMLFile, base64EncodedSignature, base64EncodedObject);

                }
                else
                {
                    // Covers both a native digest failure and empty outputs.
                    rtn = -1;
                }

            }

            return rtn;

        }

        /// <summary>
        /// 署名者証明書を取得
        /// </summary>
        private string mdisGetCertData()
        {

            string signerCert = null;
            int detailError = 0;
            // Starts with room for one char, so the first call reports the real size through the
            // in-out argument.
            int base64EncodedSignerCertSize = 1;
            char[] base64EncodedSignerCert = new char[base64EncodedSignerCertSize];

            try
            {
                int rtn = GetSignerCert(base64EncodedSignerCert, ref base64EncodedSignerCertSize, ref detailError);
                // On HA_ERROR_NOT_ENOUTH_BUFFER_SIZE, the size holds the needed length negated.
                // Negating it sizes the buffer for the single retry.
                if (rtn == (int)MDIS_ERRCODE.HA_ERROR_NOT_ENOUTH_BUFFER_SIZE)
                {
                    base64EncodedSignerCertSize *= -1;
                    base64EncodedSignerCert = new char[base64EncodedSignerCertSize];
                    rtn = GetSignerCert(base64EncodedSignerCert, ref base64EncodedSignerCertSize, ref detailError);
                }
                if (rtn == 0)
                {
                    // The size written back is taken to include a terminating null, which size - 1
                    // drops. Example: a size of 1025 gives a 1024-character Base64 string.
                    signerCert = new string(base64EncodedSignerCert, 0, base64EncodedSignerCertSize - 1);
                }
                else
                {
                    // The log uses detailError, not rtn, so the message text comes from the detail
                    // code.
                    ErrorLog.Write(string.Format("署名者証明書の取得に失敗しました：エラーコード[{0}]\r\n[{1}]", detailError, mdisGetErrMes(detailError)));
                    signerCert = null;
                }

            }
            catch (Exception ex)
            {
                // Same detail-code log for an exception, and the result is null.
                ErrorLog.Write(string.Format("署名者証明書の取得に失敗しました：エラーコード[{0}]\r\n[{1}]", detailError, mdisGetErrMes(detailError)), ex);
                signerCert = null;
            }
            finally
            {
                base64EncodedSignerCert = null;
                GC.Collect();
            }

            return signerCert;

        }

        /// <summary>
        /// 署名対象文字列、ハッシュ値および署名者証明書取得
        /// </summary>
        /// <param name="sXMLFile">入力ファイル(XML)</param>
        /// <param name="SignerCert">署名者証明書</param>
        /// <param name="sHash">ハッシュ値</param> 
        /// <param name="sObject">署名対象文字列</param> 
        /// <returns>実行結果(0:正常終了、0以外：異常)</returns> 
        private int mdisMakePrescriptionDigest(string sXMLFile, string SignerCert, ref string sHash, ref string sObject)
        {

            int rtn = -1;

            int detailError = 0;
            // Both output buffers start at one char, so the first call reports both sizes.
            int base64EncodedHashSize = 1;
            int serializedSize = 1;
            char[] base64EncodedHash = new char[base64EncodedHashSize];
            char[] serialized = new char[serializedSize];
            byte[] inputPrescriptionXml;

            try
            {

                //処方箋XMLファイルを取得
                using (var stream = new FileStream(sXMLFile, FileMode.Open, FileAccess.Read))
                {
                    // The XML file is read whole as raw bytes.
                    inputPrescriptionXml = new byte[stream.Length];
                    stream.Read(inputPrescriptionXml, 0, inputPrescriptionXml.Length);
                }

                rtn = MakePrescriptionDigest(inputPrescriptionXml, inputPrescriptionXml.Length, SignerCert, base64EncodedHash, ref base64EncodedHashSize, serialized, ref serializedSize, ref detailError);
                // On a too-small reply, both sizes are negated and both buffers reallocated before
                // the single retry.
                if (rtn == (int)MDIS_ERRCODE.CXSD_ERROR_NOT_ENOUTH_BUFFER_SIZE)
                {
                    base64EncodedHashSize *= -1;
                    base64EncodedHash = new char[base64EncodedHashSize];
                    serializedSize *= -1;
                    serialized = new char[serializedSize];

                    rtn = MakePrescriptionDigest(inputPrescriptionXml, inputPrescriptionXml.Length, SignerCert, base64EncodedHash, ref base64EncodedHashSize, serialized, ref serializedSize, ref detailError);
                }
                // Each returned size is taken to include a terminating null, so one char is
                // dropped from each string.
                if (rtn == 0)
                {
                    sHash = new string(base64EncodedHash, 0, base64EncodedHashSize - 1);
                    sObject = new string(serialized, 0, serializedSize - 1);
                }
                else
                {
                    // On a native failure, sHash and sObject keep the values passed in, and the
                    // nonzero code is returned as is.
                    ErrorLog.Write(string.Format("ハッシュ値の取得に失敗しました：エラーコード[{0}]\r\n[{1}]", detailError, mdisGetErrMes(detailError)));
                }

            }
            catch (Exception ex)
            {
                ErrorLog.Write(string.Format("ハッシュ値の取得に失敗しました：エラーコード[{0}]\r\n[{1}]", detailError, mdisGetErrMes(detailError)), ex);
                // On an exception, both outputs are cleared and -1 is returned.
                sHash = null;
                sObject = null;
                rtn = -1;
            }
            finally
            {
                inputPrescriptionXml = null;
                base64EncodedHash = null;
                serialized = null;
                GC.Collect();
            }

            return rtn;

        }

        /// <summary>
        /// 署名値を作成
        /// </summary>
        /// <param name="sHash">ハッシュ値</param>
        /// <param name="sPin">PINコード</param>
        private string mdisMakeSignature(string sHash, string sPin)
        {

            string signature = null;
            int detailError = 0;
            // One char to start, so the first call reports the signature size.
            int base64EncodedSignatureSize = 1;
            char[] base64EncodedSignature = new char[base64EncodedSignatureSize];

            try
            {

                //PINコードをバイト配列に
                byte[] pin = System.Text.Encoding.ASCII.GetBytes(sPin);
                // pinSize is the byte count of the ASCII-encoded PIN, so any non-ASCII char has
                // already become '?'. A null PIN throws during encoding, and the method returns
                // null.
                int pinSize = pin.Length;

                int rtn = MakeSignature(sHash, pin, pinSize, base64EncodedSignature, ref base64EncodedSignatureSize, ref detailError);
                // Same single retry with a buffer sized from the negated length.
                if (rtn == (int)MDIS_ERRCODE.HA_ERROR_NOT_ENOUTH_BUFFER_SIZE)
                {
                    base64EncodedSignatureSize *= -1;
                    base64EncodedSignature = new char[base64EncodedSignatureSize];
                    rtn = MakeSignature(sHash, pin, pinSize, base64EncodedSignature, ref base64EncodedSignatureSize, ref detailError);
                }

                if (rtn == 0)
                {
                    // Dropping the terminating null, as in mdisGetCertData, gives the Base64
                    // signature.
                    signature = new string(base64EncodedSignature, 0, base64EncodedSignatureSize - 1);
                }
                else
                {
                    // The result is null, and mdisSignPrescriptionXML receives that null.
                    ErrorLog.Write(string.Format("署名値の取得に失敗しました：エラーコード[{0}]\r\n[{1}]", detailError, mdisGetErrMes(detailError)));
                    signature = null;
                }

            }
            catch (Exception ex)
            {
                ErrorLog.Write(string.Format("署名値の取得に失敗しました：エラーコード[{0}]\r\n[{1}]", detailError, mdisGetErrMes(detailError)), ex);
                signature = null;
            }
            finally
            {
                base64EncodedSignature = null;
                GC.Collect();
            }

            return signature;

        }

        /// <summary>
        /// 処方箋XMLに署名者情報を挿入
        /// 署名付きXMLファイルを作成
        /// </summary>
        /// <param name="SignXML">出力ファイル(署名付きXML)</param> 
        /// <param name="Signature">署名値</param>
        /// <param name="sObject">署名対象文字列</param>
        private int mdisSignPrescriptionXML(string SignXML, string Signature, string sObject)
        {

            int rtn = -1;

            int detailError = 0;
            // One byte to start, so the first call reports the signed XML size.
            int outputSignedPrescriptionXmlSize = 1;
            byte[] outputSignedPrescriptionXml = new byte[outputSignedPrescriptionXmlSize];

            try
            {

                rtn = SignPrescriptionXML(Signature, sObject, outputSignedPrescriptionXml, ref outputSignedPrescriptionXmlSize, ref detailError);
                // A too-small reply is retried once with the negated size.
                if (rtn == (int)MDIS_ERRCODE.CXSD_ERROR_NOT_ENOUTH_BUFFER_SIZE)
                {
                    outputSignedPrescriptionXmlSize *= -1;
                    outputSignedPrescriptionXml = new byte[outputSignedPrescriptionXmlSize];
                    rtn = SignPrescriptionXML(Signature, sObject, outputSignedPrescriptionXml, ref outputSignedPrescriptionXmlSize, ref detailError);
                }
                // The signed XML is trimmed to the written length and saved as raw bytes,
                // replacing any existing file at SignXML.
                if (rtn == 0)
                {

                    //戻りの文字列の長さを取得
                    Array.Resize(ref outputSignedPrescriptionXml, outputSignedPrescriptionXmlSize);
                    var rtnCode = Encoding.UTF8.GetString(outputSignedPrescriptionXml, 0, outputSignedPrescriptionXmlSize);

                    //署名付きXMLファイルを出力
                    using (var fileStream = new System.IO.FileStream(SignXML, System.IO.FileMode.Create))
                    {
                        using (var binaryWriter = new System.IO.BinaryWriter(fileStream))
                        {
                            binaryWriter.Write(outputSignedPrescriptionXml);
                        }
                    }

                }
                else
                {
                    // rtn is left as it came, so a native failure code is returned unchanged. The
                    // log text comes from detailError.
                    ErrorLog.Write(string.Format("署名に失敗しました：エラーコード[{0}]\r\n[{1}]", detailError, mdisGetErrMes(detailError)));
                }

            }
            catch (Exception ex)
            {
                ErrorLog.Write(string.Format("署名に失敗しました：エラーコード[{0}]\r\n[{1}]", detailError, mdisGetErrMes(detailError)), ex);
                // Only an exception turns the result into -1.
                rtn = -1;
            }
            finally
            {
                outputSignedPrescriptionXml = null;
                GC.Collect();
            }

            return rtn;

        }

        /// <summary>
        /// XML署名検証
        /// </summary>
        /// <param name="sXMLFile">入力ファイル(XML)</param>
        private int mdisVerifyPrescriptionXML(string sXMLFile)
        {

            int rtn = -1;
            int detailError = 0;
            int verifySignatureStatusPrescription = 0;
            // The failure-reason array has a fixed 32 slots. Its count is in-out and is set back
            // to 32 before the retry, because the first call may have changed it.
            int failureReasonsPrescriptionSize = 32;
            int[] failureReasonsPrescription = new int[failureReasonsPrescriptionSize];

            // The certificate, roles, policies and serial number buffers start at one element, so
            // the first call reports their sizes.
            int signerCertPrescriptionSize = 1;
            byte[] signerCertPrescription = new byte[signerCertPrescriptionSize];

            int hcRolesPrescriptionSize = 1;
            char[] hcRolesPrescription = new char[hcRolesPrescriptionSize];

            int certPoliciesPrescriptionSize = 1;
            char[] certPoliciesPrescription = new char[certPoliciesPrescriptionSize];

            int serialNumberPrescriptionSize = 1;
            char[] serialNumberPrescription = new char[serialNumberPrescriptionSize];

            byte[] inputXml;

            try
            {

                //処方箋XMLファイルを取得
                using (var stream = new FileStream(sXMLFile, FileMode.Open, FileAccess.Read))
                {
                    inputXml = new byte[stream.Length];
                    stream.Read(inputXml, 0, inputXml.Length);
                }

                rtn = VerifyPrescriptionXML(inputXml, inputXml.Length, ref verifySignatureStatusPrescription, failureReasonsPrescription, ref failureReasonsPrescriptionSize, signerCertPrescription, ref signerCertPrescriptionSize, hcRolesPrescription, ref hcRolesPrescriptionSize, certPoliciesPrescription, ref certPoliciesPrescriptionSize, serialNumberPrescription, ref serialNumberPrescriptionSize, ref detailError);
                // Only the four variable buffers are resized from their negated sizes; the reasons
                // array keeps its 32 slots.
                if (rtn == (int)MDIS_ERRCODE.CXSD_ERROR_NOT_ENOUTH_BUFFER_SIZE)
                {
                    failureReasonsPrescriptionSize = 32;
                    signerCertPrescriptionSize *= -1;
                    signerCertPrescription = new byte[signerCertPrescriptionSize];
                    hcRolesPrescriptionSize *= -1;
                    hcRolesPrescription = new char[hcRolesPrescriptionSize];
                    certPoliciesPrescriptionSize *= -1;
                    certPoliciesPrescription = new char[certPoliciesPrescriptionSize];
                    serialNumberPrescriptionSize *= -1;
                    serialNumberPrescription = new char[serialNumberPrescriptionSize];

                    rtn = VerifyPrescriptionXML(inputXml, inputXml.Length, ref verifySignatureStatusPrescription, failureReasonsPrescription, ref failureReasonsPrescriptionSize, signerCertPrescription, ref signerCertPrescriptionSize, hcRolesPrescription, ref hcRolesPrescriptionSize, certPoliciesPrescription, ref certPoliciesPrescriptionSize, serialNumberPrescription, ref serialNumberPrescriptionSize, ref detailError);
                }
                // 検証処理が完了しても署名が有効(1)でなければ検証失敗
                if (rtn == 0 && verifySignatureStatusPrescription != 1)
                {
                    rtn = (int)MDIS_ERRCODE.CXSJ_ERROR_VERIFY_PRESCRIPTION_SIGN_FAILED;
                }
                // From here, rtn is 0 only when the library succeeded and reported status 1.
                if (rtn == 0)
                {

                    //戻りの文字列の長さを取得
                    Array.Resize(ref signerCertPrescription, signerCertPrescriptionSize);
                    // The signer certificate comes back as raw bytes and is turned into Base64
                    // text.
                    var signerCertPrescriptionStr = Convert.ToBase64String(signerCertPrescription, 0, signerCertPrescriptionSize);

                    // 戻りの文字列の長さを取得
                    var hcRolesPrescriptionStr = (new string(hcRolesPrescription, 0, hcRolesPrescriptionSize - 2)).Split(new char[] { '\0' });
                    // Roles (above) and policies are null-separated lists; size - 2 drops the
                    // final two chars, and the rest is split on '\0'. Example: a, \0, b, \0, \0
                    // with size 5 keeps "a\0b", which splits into "a" and "b".
                    var certPoliciesPrescriptionStr = (new string(certPoliciesPrescription, 0, certPoliciesPrescriptionSize - 2)).Split(new char[] { '\0' });
                    // The serial number is a single string with one trailing null.
                    var serialNumberPrescriptionStr = new string(serialNumberPrescription, 0, serialNumberPrescriptionSize - 1);

                }
                else
                {
                    // The log uses rtn, which can be -621 set above as well as a native code.
                    ErrorLog.Write(string.Format("署名検証に失敗しました：エラーコード[{0}]\r\n[{1}]", rtn, mdisGetErrMes(rtn)));
                }

            }
            catch (Exception ex)
            {
                // An exception is logged with detailError and returns -1.
                ErrorLog.Write(string.Format("署名検証に失敗しました：エラーコード[{0}]\r\n[{1}]", detailError, mdisGetErrMes(detailError)), ex);
                rtn = -1;
            }
            finally
            {
                inputXml = null;
                signerCertPrescription = null;
                hcRolesPrescription = null;
                certPoliciesPrescription = null;
                serialNumberPrescription = null;
                GC.Collect();
            }

            return rtn;

        }

        /// <summary>
        /// コマンドライン引数として値を引用符で囲む
        /// </summary>
        /// <param name="value">値</param>
        /// <returns>引用符付きの値</returns>
        private static string QuoteArg(string value)
        {
            // A null value becomes an empty quoted argument.
            string s = value ?? "";
            // Each quote gets a backslash, and the backslashes directly before it are doubled,
            // following the Windows argument rules. Example: a\"b becomes a\\\"b.
            s = Regex.Replace(s, @"(\\*)""", @"$1$1\""");
            // Trailing backslashes are doubled so they do not escape the closing quote. Example:
            // C:\dir\ becomes "C:\dir\\" once wrapped.
            s = Regex.Replace(s, @"(\\+)$", @"$1$1");
            return "\"" + s + "\"";
        }

        /// <summary>
        /// XMLファイルに署名
        /// </summary>
        /// <param name="sMelsignExe">実行モジュールのフルパス</param>
        /// <param name="sXMLFile">入力ファイル(Melsign署名用XML)</param>
        /// <param name="sSignXMLFile">出力ファイル(署名付きXML)</param>
        /// <param name="sShomeiID">署名ID</param>
        /// <param name="sShomeiName">署名者名</param>
        /// <returns>処理結果(0:成功,-1:失敗,それ以外:署名エラー)</returns>
        private int mdsolCreateSignXml(string sMelsignExe, string sXMLFile, string sSignXMLFile, string sShomeiID, string sShomeiName)
        {

            // Stays -1 for any exception, such as an executable that cannot be started.
            int rtn = -1;

            TraceLog.Write("mdsolCreateSignXml 開始");

            try
            {

                using (Process proc = new Process())
                {
                    proc.StartInfo.FileName = sMelsignExe;
                    // Every case passes the input and output paths first. Type 5 adds fixed
                    // arguments but no ID or name; 6, MD_SOLUTION and 8 add the signer ID and name
                    // and differ only in one numeric argument; 11 passes just the paths.
                    switch (moduletype)
                    {
                        case 5:
                            proc.StartInfo.Arguments = QuoteArg(sXMLFile) + " " + QuoteArg(sSignXMLFile) + " 1 \"NULL\" 0";
                            break;
                        case 6:
                            proc.StartInfo.Arguments = QuoteArg(sXMLFile) + " " + QuoteArg(sSignXMLFile) + " 1 \"NULL\" 1 0 " + QuoteArg(sShomeiID) + " " + QuoteArg(sShomeiName);
                            break;
                        case (int)RemoteComp.MD_SOLUTION:
                            proc.StartInfo.Arguments = QuoteArg(sXMLFile) + " " + QuoteArg(sSignXMLFile) + " 1 \"NULL\" 1 1 " + QuoteArg(sShomeiID) + " " + QuoteArg(sShomeiName);
                            break;
                        case 8:
                            proc.StartInfo.Arguments = QuoteArg(sXMLFile) + " " + QuoteArg(sSignXMLFile) + " 1 \"NULL\" 1 2 " + QuoteArg(sShomeiID) + " " + QuoteArg(sShomeiName);
                            break;
                        case 11:
                            proc.StartInfo.Arguments = QuoteArg(sXMLFile) + " " + QuoteArg(sSignXMLFile);
                            break;
                    }

                    // FileName and Arguments are traced in full, including the signer ID and name.
                    TraceLog.Write(proc.StartInfo.FileName);
                    TraceLog.Write(proc.StartInfo.Arguments);

                    // WaitForExit has no timeout, so the calling thread blocks until the signer
                    // exits.
                    proc.Start();
                    proc.WaitForExit();

                    TraceLog.Write(string.Format("proc.ExitCode = {0}", proc.ExitCode));

                    // Exit code 1 means success and maps to 0, 0 maps to -1, and any other code is
                    // returned as is. Example: exit code 3 returns 3, which is nonzero and so is
                    // not success.
                    if (proc.ExitCode == 1)
                    {
                        rtn = 0; // 署名成功
                    }
                    else if(proc.ExitCode == 0)
                    {
                        rtn = -1; // 失敗
                    }
                    else
                    {
                        rtn = proc.ExitCode; // それ以外は署名エラー
                    }
                }

            }
            catch (Exception ex)
            {
                TraceLog.Write("署名に失敗しました", ex);
                ErrorLog.Write("署名に失敗しました", ex);
                rtn = -1;
            }

            TraceLog.Write("mdsolCreateSignXml 終了");

            return rtn;

        }

        /// <summary>
        /// XMLファイルに署名
        /// </summary>
        /// <param name="sMelsignExe">実行モジュールのフルパス(M'sOnline用)</param> 
        /// <param name="sXMLFile">入力ファイル(XML)</param> 
        /// <param name="sSignXMLFile">出力ファイル(署名付きXML)</param> 
        /// <param name="sShomeiID">署名ID</param>
        /// <param name="sShomeiName">署名者名</param>
        /// <returns>処理結果(0:成功,-1:失敗,それ以外:署名エラー)</returns> 
        private int medisCreateSignXml(string sMelsignExe, string sXMLFile, string sSignXMLFile, string sShomeiID, string sShomeiName)
        {

            // Same process and exit-code handling as mdsolCreateSignXml, with its own argument
            // sets for MD_MEDIS, 11 and 12.
            int rtn = -1;

            TraceLog.Write("medisCreateSignXml 開始");

            try
            {

                using (Process proc = new Process())
                {

                    proc.StartInfo.FileName = sMelsignExe;
                    // Here type 11 gets the ID-and-name form, while mdsolCreateSignXml gives 11
                    // the paths only, so the same moduletype builds different command lines in the
                    // two methods.
                    switch (moduletype)
                    {
                        case (int)RemoteComp.MD_MEDIS:
                            proc.StartInfo.Arguments = QuoteArg(sXMLFile) + " " + QuoteArg(sSignXMLFile) + " 1 \"NULL\" 0";
                            break;
                        case 11:
                            proc.StartInfo.Arguments = QuoteArg(sXMLFile) + " " + QuoteArg(sSignXMLFile) + " 1 \"NULL\" 1 0 " + QuoteArg(sShomeiID) + " " + QuoteArg(sShomeiName);
                            break;
                        case 12:
                            proc.StartInfo.Arguments = QuoteArg(sXMLFile) + " " + QuoteArg(sSignXMLFile) + " 1 \"NULL\" 1 1 " + QuoteArg(sShomeiID) + " " + QuoteArg(sShomeiName);
                            break;
                    }

                    TraceLog.Write(proc.StartInfo.FileName);
                    TraceLog.Write(proc.StartInfo.Arguments);

                    proc.Start();
                    proc.WaitForExit();

                    TraceLog.Write(string.Format("proc.ExitCode = {0}", proc.ExitCode));

                    // Exit code 1 maps to 0, 0 to -1, and any other code is passed through.
                    if (proc.ExitCode == 1)
                    {
                        rtn = 0; // 署名成功
                    }
                    else if (proc.ExitCode == 0)
                    {
                        rtn = -1; // 失敗
                    }
                    else
                    {
                        rtn = proc.ExitCode; // それ以外は署名エラー
                    }

                }

            }
            catch (Exception ex)
            {
                TraceLog.Write("署名に失敗しました", ex);
                ErrorLog.Write("署名に失敗しました", ex);
                rtn = -1;
            }

            TraceLog.Write("mdsolCreateSignXml 終了");

            return rtn;

        }

        /// <summary>
        /// HPKIリモート署名認証
        /// </summary>
        /// <param name="moduletype">認証種別</param>
        /// <param name="sID">認証ID</param>
        private bool iodLoginNinsyo(int moduletype, string sID)
        {

            bool rtn = false;

            TraceLog.Write("iodLoginNinsyo 開始");

            try
            {

                // Any exception inside this inner block is passed on to the outer catch, which
                // logs it and returns false.
                try
                {

                    TraceLog.Write("ShomeiID [" + sID + "]");

                    // A token that already verifies needs no login.
                    int nRet = iodscmSignHpkiSecondVerifyToken(sID, sd.appSettings.AdapterPort);
                    TraceLog.Write("iodscmSignHpkiSecondVerifyToken [" + nRet.ToString() + "]");

                    if (nRet != 0)
                    {
                        // The card type here is always moduletype minus 1. LoginNinsyo sends only
                        // FP types here, so the MD_MEDIS value 4 used elsewhere does not arise.
                        nRet = iodscmSignHpkiSecondLogin(moduletype - 1, sID, sd.appSettings.AdapterPort);

                        // Unlike the typed constructor, there is no wait for the browser: only an
                        // immediate 0 from the login counts as success.
                        if (nRet == 0)
                        {
                            rtn = true;
                        }

                    }
                    else
                    {
                        // Shows a modal message box and still reports success, since the existing
                        // token is usable.
                        MessageBox.Show("既にトークン取得済みです");
                        rtn = true;
                    }
                }
                catch
                {
                    throw;
                }

            }
            catch (Exception ex)
            {
                TraceLog.Write("認証トークン取得に失敗しました", ex);
                ErrorLog.Write("認証トークン取得に失敗しました", ex);
                rtn = false;
            }

            TraceLog.Write("iodLoginNinsyo 終了");

            return rtn;

        }

        /// <summary>
        /// ログイン認証
        /// </summary>
        /// <param name="moduletype">モジュールパターン</param>
        /// <param name="sShomeiID">認証ID</param>
        /// <param name="sShomeiName">名前</param>
        private bool mdsolLoginNinsyo(int moduletype, string sShomeiID, string sShomeiName)
        {

            bool rtn = false;

            // The helper executable is looked for in the directory of the MelsignExe setting. This
            // line is outside the try, so a null or invalid setting throws to the caller instead
            // of returning false.
            string exe = Path.Combine(Path.GetDirectoryName( sd.appSettings.MelsignExe), "PrePinCache.exe");

            TraceLog.Write("mdsolLoginNinsyo 開始");

            try
            {

                using (Process proc = new Process())
                {

                    proc.StartInfo.FileName = exe;
                    // 6, MD_SOLUTION and 8 pass the signer ID and name and differ only in one
                    // numeric argument; 11 passes two fixed arguments.
                    switch (moduletype)
                    {
                        case 6:
                            proc.StartInfo.Arguments = "\"NULL\" 1 0 " + QuoteArg(sShomeiID) + " " + QuoteArg(sShomeiName);
                            break;
                        case (int)RemoteComp.MD_SOLUTION:
                            proc.StartInfo.Arguments = "\"NULL\" 1 1 " + QuoteArg(sShomeiID) + " " + QuoteArg(sShomeiName);
                            break;
                        case 8:
                            proc.StartInfo.Arguments = "\"NULL\" 1 2 " + QuoteArg(sShomeiID) + " " + QuoteArg(sShomeiName);
                            break;
                        case 11:
                            proc.StartInfo.Arguments = "\"NULL\" \"NULL\"";
                            break;
                    }

                    TraceLog.Write(proc.StartInfo.FileName);
                    TraceLog.Write(proc.StartInfo.Arguments);

                    proc.Start();
                    proc.WaitForExit();

                    TraceLog.Write(string.Format("proc.ExitCode = {0}", proc.ExitCode));

                    // Only exit code 1 gives true. Exit code 0 and every other code leave false.
                    if (proc.ExitCode == 1)
                    {
                        rtn = true;
                    }
                    else if (proc.ExitCode == 0)
                    {
                        rtn = false;
                        // 失敗
                    }
                    else
                    {
                        // それ以外は署名エラー
                    }
                }

            }
            catch (Exception ex)
            {
                // An exception, such as a missing executable, also gives false.
                TraceLog.Write("認証トークン取得に失敗しました", ex);
                ErrorLog.Write("認証トークン取得に失敗しました", ex);
                rtn = false;
            }

            TraceLog.Write("mdsolLoginNinsyo 終了");

            return rtn;

        }




        /// <summary>
        /// キャッシュ済みPINコードを取得
        /// </summary>
        /// <param name="bFlg">PINキャッシュ使用</param>
        /// <param name="dHour">キャッシュ有効時間(時間)</param>
        /// <returns>PINコード(キャッシュなしは空文字)</returns>
        public string CheckPinCache(bool bFlg, decimal dHour)
        {
            // The cast truncates toward zero, so 1.9 hours becomes 1. A value outside the int
            // range throws OverflowException.
            int iHour = (int)dHour;

            return CheckPinCache(bFlg, iHour);
        }



        /// <summary>
        /// Returns the held PIN only when caching is on, a PIN is held, the signer certificate
        /// hashes to the stored value and the window has not passed; otherwise it returns an empty
        /// string. Example: a PIN stored at 9:00 with iHour 8 is returned until 17:00.
        /// </summary>
        public string CheckPinCache(bool bFlg, int iHour)
        {
            string sPin = "";

            // The window ends iHour hours after workTime, which SetPinCache set when it stored the
            // PIN. After a release, workTime is DateTime.MinValue, so the test fails for any
            // positive iHour, and a negative iHour makes AddHours throw.
            System.DateTime dtWork = Program.workTime.AddHours(iHour);

            if (bFlg)
            {
                // The certificate is fetched from the back end on every check, so each call asks
                // the card or library for it.
                string sCert = GetCertData();
                // GetMD5 swallows its errors, so a null certificate, which other types give,
                // hashes to an empty string.
                string sMD5 = GetMD5(sCert);
                if (Program.workPinCache && Program.workCert == sMD5 && dtWork > System.DateTime.Now)
                {
                    sPin = Program.workPIN;
                }
                else
                {
                    // Another card or a passed window: the held PIN no longer counts, so the next
                    // SetPinCache stores the PIN now entered and starts a new window.
                    Program.workPinCache = false;
                }
                // The current certificate's hash is always recorded. A later SetPinCache then
                // stores its PIN against this card, so the check must run before the store.
                Program.workCert = sMD5;
            }

            // With bFlg false, nothing is read or changed and the result is empty.
            return sPin;
        }

        /// <summary>
        /// Counterpart to CheckPinCache: stores, keeps or clears the PIN, certificate hash, flag
        /// and start time held in Program's static fields.
        /// </summary>
        public void SetPinCache(bool bFlg, string sPin)
        {
            if (bFlg)
            {
                // An empty or null PIN clears every field and resets workTime to
                // DateTime.MinValue.
                if (string.IsNullOrEmpty(sPin)) //Pinコード開放
                {
                    Program.workPIN = "";
                    Program.workCert = "";
                    Program.workPinCache = false;
                    Program.workTime = new DateTime();
                }
                else
                {
                    // A held PIN is not replaced, so the window counts from the first store. A
                    // CheckPinCache that finds no valid PIN releases it for the new one.
                    if (!Program.workPinCache)
                    {
                        Program.workPIN = sPin;
                        Program.workPinCache = true;
                        Program.workTime = System.DateTime.Now;
                    }
                }
            }
            else
            {
                // With caching off, everything is cleared the same way, whatever PIN is passed.
                Program.workPIN = "";
                Program.workCert = "";
                Program.workPinCache = false;
                Program.workTime = new DateTime();
            }
        }




        /// <summary>
        /// エラーコードに対するメッセージを取得
        /// </summary>
        /// <param name="iErrCode"></param>
        /// <returns></returns>
        private string iodGetErrMes(int iErrCode)
        {

            // Returns an empty string only if the switch throws. Any unlisted code, including a
            // positive length from iodGetCertData, gives 不明なエラー.
            string sRtn = "";

            try
            {

                switch (iErrCode)
                {

                    case (int)IOD_ERRCODE.IODSCM_ERR_SUCCESS: /* 正常終了            */
                        sRtn = "正常終了";
                        break;
                    case (int)IOD_ERRCODE.IODSCM_ERR_NO_CARD_IN_RW: /* RWにカードなし        */
                        sRtn = "RWにカードなし";
                        break;
                    case (int)IOD_ERRCODE.IODSCM_ERR_HPKI_CARD_ERROR: /* HPKIカード異常        */
                        sRtn = "HPKIカード異常";
                        break;
                    case (int)IOD_ERRCODE.IODSCM_ERR_PIN_ERROR: /* PIN異常            */
                        sRtn = "PIN異常";
                        break;
                    case (int)IOD_ERRCODE.IODSCM_ERR_PIN_BLOCKING: /* PIN閉塞            */
                        sRtn = "PIN閉塞";
                        break;

                    case (int)IOD_ERRCODE.IODSCM_ERR_CANNOT_OUTPUT_PRESCRIPTION_INFORMATION_CSV: /* 処方箋情報(CSV)が出力できない       */
                        sRtn = "処方箋情報(CSV)が出力できない";
                        break;
                    case (int)IOD_ERRCODE.IODSCM_ERR_CANNOT_OUTPUT_PRESCRIPTION_INFORMATION_FILE_XML: /* 処方箋情報(XML)が出力できない       */
                        sRtn = "処方箋情報(XML)が出力できない";
                        break;
                    case (int)IOD_ERRCODE.IODSCM_ERR_CANNOT_OUTPUT_ELECTRONIC_PRESCRIPTION_FILE_XML: /* 電子処方箋(XML)が出力できない       */
                        sRtn = "電子処方箋(XML)が出力できない";
                        break;
                    case (int)IOD_ERRCODE.IODSCM_ERR_CANNOT_OUTPUT_ELECTRONIC_PRESCRIPTION_FILE_XML_SIGNED: /* 電子処方箋(XML)(ES-XL)が出力できない   */
                        sRtn = "電子処方箋(XML)(ES-XL)が出力できない";
                        break;

                    case (int)IOD_ERRCODE.IODSCM_ERR_CANNOT_OUTPUT_DISPENSING_RESULT_INFORMATION_CSV: /* 調剤結果情報(CSV)が出力できない       */
                        sRtn = "調剤結果情報(CSV)が出力できない";
                        break;
                    case (int)IOD_ERRCODE.IODSCM_ERR_CANNOT_OUTPUT_DISPENSING_INFORMATION_FILE_XML_UNSIGNED: /* 調剤情報提供(XML)(署名前)が出力できない   */
                        sRtn = "調剤情報提供(XML)(署名前)が出力できない";
                        break;
                    case (int)IOD_ERRCODE.IODSCM_ERR_CANNOT_OUTPUT_DISPENSING_INFORMATION_FILE_XML: /* 調剤情報提供(XML)(ES)が出力できない    */
                        sRtn = "調剤情報提供(XML)(ES)が出力できない";
                        break;
                    case (int)IOD_ERRCODE.IODSCM_ERR_CANNOT_OUTPUT_DISPENSED_ELECTRONIC_PRESCRIPTION_XML: /* 調剤済み電子処方箋(XML)(ES-A)が出力できない */
                        sRtn = "調剤済み電子処方箋(XML)(ES-A)が出力できない";
                        break;

                    case (int)IOD_ERRCODE.IODSCM_ERR_NOT_EXIST_PRESCRIPTION_INFORMATION_CSV: /* 処方箋情報(CSV)が存在しない       */
                        sRtn = "処方箋情報(CSV)が存在しない";
                        break;
                    case (int)IOD_ERRCODE.IODSCM_ERR_NOT_EXIST_PRESCRIPTION_INFORMATION_FILE_XML: /* 処方箋情報(XML)が存在しない       */
                        sRtn = "処方箋情報(XML)が存在しない";
                        break;
                    case (int)IOD_ERRCODE.IODSCM_ERR_NOT_EXIST_ELECTRONIC_PRESCRIPTION_FILE_XML: /* 電子処方箋(XML)が存在しない       */
                        sRtn = "電子処方箋(XML)が存在しない";
                        break;
                    case (int)IOD_ERRCODE.IODSCM_ERR_NOT_EXIST_ELECTRONIC_PRESCRIPTION_FILE_XML_SIGNED: /* 電子処方箋(XML)(ES-XL)が存在しない   */
                        sRtn = "電子処方箋(XML)(ES-XL)が存在しない";
                        break;

                    case (int)IOD_ERRCODE.IODSCM_ERR_NOT_EXIST_DISPENSING_RESULT_INFORMATION_CSV: /* 調剤結果情報(CSV)が存在しない       */
                        sRtn = "調剤結果情報(CSV)が存在しない";
                        break;
                    case (int)IOD_ERRCODE.IODSCM_ERR_NOT_EXIST_DISPENSING_INFORMATION_FILE_XML_UNSIGNED: /* 調剤情報提供(XML)(署名前)が存在しない   */
                        sRtn = "調剤情報提供(XML)(署名前)が存在しない";
                        break;
                    case (int)IOD_ERRCODE.IODSCM_ERR_NOT_EXIST_DISPENSING_INFORMATION_FILE_XML: /* 調剤情報提供(XML)(ES)が存在しない    */
                        sRtn = "調剤情報提供(XML)(ES)が存在しない";
                        break;
                    case (int)IOD_ERRCODE.IODSCM_ERR_NOT_EXIST_DISPENSED_ELECTRONIC_PRESCRIPTION_XML: /* 調剤済み電子処方箋(XML)(ES-A)が存在しない */
                        sRtn = "調剤済み電子処方箋(XML)(ES-A)が存在しない";
                        break;

                    case (int)IOD_ERRCODE.IODSCM_ERR_NOT_PRESCRIPTION_INFORMATION_CSV: /* 処方箋情報(CSV)でない       */
                        sRtn = "処方箋情報(CSV)でない";
                        break;
                    case (int)IOD_ERRCODE.IODSCM_ERR_NOT_PRESCRIPTION_INFORMATION_FILE_XML: /* 処方箋情報(XML)でない       */
                        sRtn = "処方箋情報(XML)でない";
                        break;
                    case (int)IOD_ERRCODE.IODSCM_ERR_NOT_ELECTRONIC_PRESCRIPTION_FILE_XML: /* 電子処方箋(XML)でない       */
                        sRtn = "電子処方箋(XML)でない";
                        break;
                    case (int)IOD_ERRCODE.IODSCM_ERR_NOT_ELECTRONIC_PRESCRIPTION_FILE_XML_SIGNED: /* 電子処方箋(XML)(ES-XL)でない   */
                        sRtn = "電子処方箋(XML)(ES-XL)でない";
                        break;

                    case (int)IOD_ERRCODE.IODSCM_ERR_NOT_DISPENSING_RESULT_INFORMATION_CSV: /* 調剤結果情報(CSV)でない       */
                        sRtn = "調剤結果情報(CSV)でない";
                        break;
                    case (int)IOD_ERRCODE.IODSCM_ERR_NOT_DISPENSING_INFORMATION_FILE_XML_UNSIGNED: /* 調剤情報提供(XML)(署名前)でない   */
                        sRtn = "調剤情報提供(XML)(署名前)でない";
                        break;
                    case (int)IOD_ERRCODE.IODSCM_ERR_NOT_DISPENSING_INFORMATION_FILE_XML: /* 調剤情報提供(XML)(ES)でない    */
                        sRtn = "調剤情報提供(XML)(ES)でない";
                        break;
                    case (int)IOD_ERRCODE.IODSCM_ERR_NOT_DISPENSED_ELECTRONIC_PRESCRIPTION_XML: /* 調剤済み電子処方箋(XML)(ES-A)でない */
                        sRtn = "調剤済み電子処方箋(XML)(ES-A)でない";
                        break;

                    case (int)IOD_ERRCODE.IODSCM_ERR_HASH_VALUE_CANNOT_BE_CALCULATED: /* Hash値計算不能       */
                        sRtn = "Hash値計算不能";
                        break;
                    case (int)IOD_ERRCODE.IODSCM_ERR_UNVERIFIABLE_NO_CERTIFICATE: /* 検証不能(証明書なし)     */
                        sRtn = "検証不能(証明書なし)";
                        break;
                    case (int)IOD_ERRCODE.IODSCM_ERR_UNVERIFIABLE_CRL_UNSUITABLE: /* 検証不能(CRL不適)     */
                        sRtn = "検証不能(CRL不適)";
                        break;
                    case (int)IOD_ERRCODE.IODSCM_ERR_UNVERIFIABLE_CERTIFICATE_EXPIRED: /* 検証不能(証明書期限切れ)  */
                        sRtn = "検証不能(証明書期限切れ)";
                        break;

                    case (int)IOD_ERRCODE.IODSCM_ERR_HPKISECOND_TOKEN_INVALID: /* HPKIセカンド証明書トークン無効                         */
                        sRtn = "HPKIセカンド証明書トークン無効";
                        break;
                    case (int)IOD_ERRCODE.IODSCM_ERR_HPKISECOND_BROWSER_BOOT_FAILED: /* HPKIセカンド証明書認証ブラウザ起動失敗                */
                        sRtn = "HPKIセカンド証明書認証ブラウザ起動失敗";
                        break;
                    case (int)IOD_ERRCODE.IODSCM_ERR_HPKISECOND_CONNECT_CLIENTADAPTER_FAILED: /* リモート署名クライアントアダプタサービスとの通信に失敗 */
                        sRtn = "リモート署名クライアントアダプタサービスとの通信に失敗";
                        break;
                    case (int)IOD_ERRCODE.IODSCM_ERR_HPKISECOND_CONNECT_CLIENTSERVICE_FAILED: /* リモート署名APIサービスとの通信に失敗                  */
                        sRtn = "リモート署名APIサービスとの通信に失敗";
                        break;
                    case (int)IOD_ERRCODE.IODSCM_ERR_HPKISECOND_SIGN_PRESCRIPTION_FAILED: /* 電子処方箋のリモート署名発行に失敗                     */
                        sRtn = "電子処方箋のリモート署名発行に失敗";
                        break;
                    case (int)IOD_ERRCODE.IODSCM_ERR_HPKISECOND_SIGN_DISPENSING_FAILED: /* 調剤済み電子処方箋のリモート署名発行に失敗             */
                        sRtn = "調剤済み電子処方箋のリモート署名発行に失敗";
                        break;

                    default:
                        sRtn = "不明なエラー";
                        break;
                }

            }
            catch
            {
                sRtn = "";

            }

            return sRtn;

        }

        /// <summary>
        /// エラーコードに対するメッセージを取得
        /// </summary>
        /// <param name="iErrCode"></param>
        /// <returns></returns>
        private string mdisGetErrMes(int iErrCode)
        {

            // Same shape as iodGetErrMes, for MDIS_ERRCODE values: unlisted codes give 不明なエラー, and
            // 0 gives the success text, which is what gets logged when a failure left detailError
            // unset.
            string sRtn = "";

            try
            {

                switch (iErrCode)
                {
                    case (int)MDIS_ERRCODE.CXC_ERROR_SUCCESS: /* 正常終了                                           */
                        sRtn = "実行に成功しました";
                        break;
                    case (int)MDIS_ERRCODE.CXC_ERROR_INVALID_PARAMETER: /* パラメーターの値が不正です                         */
                        sRtn = "パラメーターの値が不正です";
                        break;
                    case (int)MDIS_ERRCODE.CXC_ERROR_BASE64_ENCODE_FAILED: /* Base64エンコードに失敗しました                     */
                        sRtn = "Base64エンコードに失敗しました";
                        break;
                    case (int)MDIS_ERRCODE.CXC_ERROR_BASE64_DECODE_FAILED: /* Base64デコードに失敗しました                       */
                        sRtn = "Base64デコードに失敗しました";
                        break;
                    case (int)MDIS_ERRCODE.CXC_ERROR_UNEXPECTED: /* 予期せぬエラーが発生しました                       */
                        sRtn = "予期せぬエラーが発生しました";
                        break;

                    case (int)MDIS_ERRCODE.CXSJ_ERROR_MBS_TO_WCS_FAILED: /* マルチバイト文字列からワイド文字列への変換に失敗しました */
                        sRtn = "マルチバイト文字列からワイド文字列への変換に失敗しました";
                        break;
                    case (int)MDIS_ERRCODE.CXSJ_ERROR_WCS_TO_MBS_FAILED: /* ワイド文字列からマルチバイト文字列への変換に失敗しました */
                        sRtn = "ワイド文字列からマルチバイト文字列への変換に失敗しました";
                        break;
                    case (int)MDIS_ERRCODE.CXSJ_ERROR_INVALID_CERTIFICATE: /* 証明書データが不正です                             */
                        sRtn = "証明書データが不正です";
                        break;
                    case (int)MDIS_ERRCODE.CXSJ_ERROR_CLINICAL_DOCUMENT_XML_MANAGER: /* 電子処方箋ライブラリで例外が発生しました           */
                        sRtn = "電子処方箋ライブラリで例外が発生しました";
                        break;
                    case (int)MDIS_ERRCODE.CXSJ_ERROR_VERIFY_PRESCRIPTION_SIGN_FAILED: /* 医師署名の検証に失敗しました                       */
                        sRtn = "医師署名の検証に失敗しました";
                        break;
                    case (int)MDIS_ERRCODE.CXSJ_ERROR_VERIFY_PRESCRIPTION_SIGN_NO_SIGNATURE: /* 医師署名が付与されていません                       */
                        sRtn = "医師署名が付与されていません";
                        break;
                    case (int)MDIS_ERRCODE.CXSJ_ERROR_VERIFY_PRESCRIPTION_SIGN_UNKNOWN: /* 医師署名は未検証です                               */
                        sRtn = "医師署名は未検証です";
                        break;
                    case (int)MDIS_ERRCODE.CXSJ_ERROR_VERIFY_PRESCRIPTION_SIGN_INVALID_XADES_FORM: /* 医師署名のXAdES形式が不正です                      */
                        sRtn = "医師署名のXAdES形式が不正です";
                        break;
                    case (int)MDIS_ERRCODE.CXSJ_ERROR_VERIFY_PRESCRIPTION_SIGN_EXISTS: /* 医師署名が付与されています                         */
                        sRtn = "医師署名が付与されています";
                        break;
                    case (int)MDIS_ERRCODE.CXSJ_ERROR_VERIFY_DISPENSING_SIGN_FAILED: /* 薬剤師署名の検証に失敗しました                     */
                        sRtn = "薬剤師署名の検証に失敗しました";
                        break;
                    case (int)MDIS_ERRCODE.CXSJ_ERROR_VERIFY_DISPENSING_SIGN_NO_SIGNATURE: /* 薬剤師署名が付与されていません                     */
                        sRtn = "薬剤師署名が付与されていません";
                        break;
                    case (int)MDIS_ERRCODE.CXSJ_ERROR_VERIFY_DISPENSING_SIGN_UNKNOWN: /* 薬剤師署名は未検証です                             */
                        sRtn = "薬剤師署名は未検証です";
                        break;
                    case (int)MDIS_ERRCODE.CXSJ_ERROR_VERIFY_DISPENSING_SIGN_INVALID_XADES_FORM: /* 薬剤師署名のXAdES形式が不正です                    */
                        sRtn = "薬剤師署名のXAdES形式が不正です";
                        break;
                    case (int)MDIS_ERRCODE.HA_ERROR_SIGNEDPXLIB_GET_CERTIFICATE_FAILED: /* HPKIアクセスで証明書の取得に失敗しました           */
                        sRtn = "HPKIアクセスで証明書の取得に失敗しました";
                        break;
                    case (int)MDIS_ERRCODE.HA_ERROR_SIGNEDPXLIB_CREATE_SIGN_FAILED: /* HPKIアクセスで署名値の生成に失敗しました           */
                        sRtn = "HPKIアクセスで署名値の生成に失敗しました";
                        break;
                    case (int)MDIS_ERRCODE.HA_ERROR_MALLOC_FAILED: /* HPKIアクセスでメモリーの確保に失敗しました         */
                        sRtn = "HPKIアクセスでメモリーの確保に失敗しました";
                        break;
                    case (int)MDIS_ERRCODE.HA_ERROR_NOT_ENOUTH_BUFFER_SIZE: /* HPKIアクセスで出力パラメーターのバッファサイズが不足しています */
                        sRtn = "HPKIアクセスで出力パラメーターのバッファサイズが不足しています";
                        break;
                    case (int)MDIS_ERRCODE.HA_ERROR_MBS_TO_WCS_FAILED: /* HPKIアクセスでマルチバイト文字列からワイド文字列への変換に失敗しました */
                        sRtn = "HPKIアクセスでマルチバイト文字列からワイド文字列への変換に失敗しました";
                        break;
                    case (int)MDIS_ERRCODE.HA_ERROR_WCS_TO_MBS_FAILED: /* HPKIアクセスでワイド文字列からマルチバイト文字列への変換に失敗しました */
                        sRtn = "HPKIアクセスでワイド文字列からマルチバイト文字列への変換に失敗しました";
                        break;
                    case (int)MDIS_ERRCODE.CXSD_ERROR_NOT_FOUND_INI_FILE: /* ClinicalXmlSigner.iniファイルが見つかりません       */
                        sRtn = "ClinicalXmlSigner.iniファイルが見つかりません";
                        break;
                    case (int)MDIS_ERRCODE.CXSD_ERROR_NOT_SET_PROPERTY: /* ClinicalXmlSigner.iniファイルに必須プロパティの値が設定されていません */
                        sRtn = "ClinicalXmlSigner.iniファイルに必須プロパティの値が設定されていません";
                        break;
                    case (int)MDIS_ERRCODE.CXSD_ERROR_FAILED_TO_LOAD_JVM: /* Java VMのロードに失敗しました                       */
                        sRtn = "Java VMのロードに失敗しました";
                        break;
                    case (int)MDIS_ERRCODE.CXSD_ERROR_NO_FUNCTION_JNI_GETCREATEJAVAVMS: /* JNI_GetCreatedJavaVMs関数の取得に失敗しました      */
                        sRtn = "JNI_GetCreatedJavaVMs関数の取得に失敗しました";
                        break;
                    case (int)MDIS_ERRCODE.CXSD_ERROR_NO_FUNCTION_JNI_CREATEJAVAVM: /* JNI_CreateJavaVM関数の取得に失敗しました           */
                        sRtn = "JNI_CreateJavaVM関数の取得に失敗しました";
                        break;
                    case (int)MDIS_ERRCODE.CXSD_ERROR_FAILED_TO_ATTACH_JVM: /* Java VMのアタッチに失敗しました                     */
                        sRtn = "Java VMのアタッチに失敗しました";
                        break;
                    case (int)MDIS_ERRCODE.CXSD_ERROR_FAILED_TO_GENERATE_JVM: /* Java VMの生成に失敗しました                         */
                        sRtn = "Java VMの生成に失敗しました";
                        break;
                    case (int)MDIS_ERRCODE.CXSD_ERROR_JVM_NOT_GENERATED: /* Java VMが生成されていません                        */
                        sRtn = "Java VMが生成されていません";
                        break;
                    case (int)MDIS_ERRCODE.CXSD_ERROR_FAILED_TO_DESTROY_JVM: /* Java VMの破棄に失敗しました                         */
                        sRtn = "Java VMの破棄に失敗しました";
                        break;
                    case (int)MDIS_ERRCODE.CXSD_ERROR_NOT_FOUND_JAVA_CLASS: /* Javaクラスが見つかりません                         */
                        sRtn = "Javaクラスが見つかりません";
                        break;
                    case (int)MDIS_ERRCODE.CXSD_ERROR_NOT_FOUND_JAVA_STATIC_METHOD: /* Javaスタティックメソッドが見つかりません           */
                        sRtn = "Javaスタティックメソッドが見つかりません";
                        break;
                    case (int)MDIS_ERRCODE.CXSD_ERROR_NOT_ENOUTH_BUFFER_SIZE: /* 出力パラメーターのバッファサイズが不足しています   */
                        sRtn = "出力パラメーターのバッファサイズが不足しています";
                        break;
                    case (int)MDIS_ERRCODE.CXSD_ERROR_JVM_ALREADY_GENERATED: /* Java VMは既に生成されています                      */
                        sRtn = "Java VMは既に生成されています";
                        break;
                    case (int)MDIS_ERRCODE.CXSD_ERROR_FAILED_TO_DETACH_JVM: /* Java VMのデタッチに失敗しました                     */
                        sRtn = "Java VMのデタッチに失敗しました";
                        break;
                    case (int)MDIS_ERRCODE.CXSD_ERROR_ALREADY_ATTACHED_JVM: /* スレッドは既にJava VMにアタッチしています           */
                        sRtn = "スレッドは既にJava VMにアタッチしています";
                        break;
                    case (int)MDIS_ERRCODE.CXSD_ERROR_NOT_ATTACHED_JVM: /* スレッドはJava VMにアタッチしていません            */
                        sRtn = "スレッドはJava VMにアタッチしていません";
                        break;
                    case (int)MDIS_ERRCODE.CXSD_ERROR_EXIST_THREAD_ATTACHED_JVM: /* Java VMにアタッチしているスレッドが存在します       */
                        sRtn = "Java VMにアタッチしているスレッドが存在します";
                        break;
                    case (int)MDIS_ERRCODE.CXSD_ERROR_MALLOC_FAILED: /* メモリーの確保に失敗しました                       */
                        sRtn = "メモリーの確保に失敗しました";
                        break;
                    default:
                        sRtn = "不明なエラー";
                        break;
                }

            }
            catch
            {
                sRtn = "";

            }

            return sRtn;

        }


        /// <summary>
        /// 文字列のMD5ハッシュを取得
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        private string GetMD5(string s)
        {
            // Builds lowercase hex with two chars per byte, so a successful hash is 32 chars. It
            // serves only to compare certificates in CheckPinCache.
            StringBuilder sb = new StringBuilder();

            try
            {
                using (MD5 md5 = MD5.Create())
                {

                    // The string is hashed as its UTF-8 bytes.
                    foreach (byte b in md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(s)))
                    {
                        sb.Append(b.ToString("x2"));
                    }
                }
            }
            catch
            {
            }

            // An empty result means hashing failed, for example on a null input.
            return sb.ToString();

        }

        /// <summary>
        /// 証明書チェック
        /// </summary>
        /// <returns></returns>
        public string CertCheck()
        {
            // Returns a serial number taken from the subject of a certificate whose issuer
            // contains HPKI-, from the current user's personal store. It returns an empty string
            // if none matches or anything throws.
            string sRtn = "";

            try
            {
                //証明書がそもそもあるかと有効期限のチェック
                using (X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser))
                {
                    // OpenExistingOnly makes a missing store throw, and the catch turns that into
                    // an empty result.
                    store.Open(OpenFlags.OpenExistingOnly);

                    //情報取得
                    foreach (X509Certificate2 x509 in store.Certificates)
                    {

                        // The issuer test is a case-sensitive substring match.
                        if (x509.Issuer.IndexOf("HPKI-") >= 0)
                        {
                            // The subject is split on commas, so each part keeps its leading
                            // space, and a value that itself contains a comma is split too.
                            // Example: " SERIALNUMBER=123" yields " 123", space included.
                            foreach (string p in x509.Subject.Split(','))
                            {
                                // SERIALNUMBER= is tested before SN= on each part. The break
                                // leaves only the inner loop, so when several certificates match,
                                // the last one enumerated wins.
                                if (p.IndexOf("SERIALNUMBER=") >= 0)
                                {
                                    sRtn = p.Replace("SERIALNUMBER=", "");
                                    break;

                                }
                                else if (p.IndexOf("SN=") >= 0)
                                {
                                    sRtn = p.Replace("SN=", "");
                                    break;
                                }
                            }
                        }
                    }
                    store.Close();

                }

            }
            catch
            {
                sRtn = "";
            }

            return sRtn;

        }

        //ウィンドウタイトル検索
        [DllImport("user32.dll", EntryPoint = "EnumWindows")]
        static extern bool EnumWindows(EnumWindowsProc lpEnumFunc, IntPtr lParam);

        /// <summary>
        /// CharSet.Auto selects the Unicode entry point on current Windows, matching the
        /// StringBuilder buffer.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "GetWindowText", CharSet = CharSet.Auto, SetLastError = true)]
        static extern int GetWindowText(IntPtr hWnd, StringBuilder lpString, int nMaxCount);

        [DllImport("user32.dll", EntryPoint = "GetWindowTextLength", SetLastError = true)]
        static extern int GetWindowTextLength(IntPtr hWnd);

        /// <summary>
        /// Callback shape for EnumWindows: return true to continue and false to stop.
        /// </summary>
        delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

        /// <summary>
        /// Returns whether any top-level window title contains keyword, ignoring case. The lambda
        /// lives only for the EnumWindows call, which runs the callback synchronously, so no
        /// reference to it needs to be kept.
        /// </summary>
        private bool FindWindowByTitle(string keyword)
        {
            bool bRtn = false;
            EnumWindows((hWnd, lParam) =>
            {

                int length = GetWindowTextLength(hWnd);
                // Windows with no title are skipped without reading any text.
                if (length == 0)
                {
                    return true;
                }

                // One extra char leaves room for the terminating null that GetWindowText writes,
                // so the whole title fits.
                var sb = new StringBuilder(length + 1);
                GetWindowText(hWnd, sb, sb.Capacity);

                string strWintitle = sb.ToString();

                if (!StrUty.IsEmpty(strWintitle))
                {
                    // Both strings are lowered with the current culture before the substring
                    // search.
                    if (strWintitle.ToLower().IndexOf(keyword.ToLower()) >= 0)
                    {
                        bRtn = true;
                        // Returning false stops the enumeration at the first match.
                        return false;
                    }
                }

                return true;
            }, IntPtr.Zero);
            // bRtn is set inside the callback and read once EnumWindows has returned.
            return bRtn;
        }
        #endregion

    }
}
