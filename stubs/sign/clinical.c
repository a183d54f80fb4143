/*
 * スタンドイン: マイナ資格確認XML署名/検証モジュール ClinicalXmlSigner.dll(Java VM 上の電子処方箋ライブラリ)。
 * XmlSign が宣言する入口を実装する。出力バッファが足りないときは CXSD_ERROR_NOT_ENOUTH_BUFFER_SIZE を返し、
 * サイズ引数に必要なサイズを負の数で書く(文字列はNUL込み)。文字列の引数・出力は UTF-16。
 */
#include "signstub.h"
#include <stdlib.h>
#include <string.h>
#include <openssl/evp.h>

#define CXC_ERROR_INVALID_PARAMETER -101
#define CXSJ_ERROR_INVALID_CERTIFICATE -603
#define CXSJ_ERROR_CLINICAL_DOCUMENT_XML_MANAGER -611
#define CXSJ_ERROR_VERIFY_PRESCRIPTION_SIGN_FAILED -621
#define CXSJ_ERROR_VERIFY_PRESCRIPTION_SIGN_NO_SIGNATURE -622
#define CXSJ_ERROR_VERIFY_PRESCRIPTION_SIGN_INVALID_XADES_FORM -624
#define CXSJ_ERROR_VERIFY_PRESCRIPTION_SIGN_EXISTS -625
#define CXSD_ERROR_JVM_NOT_GENERATED -908
#define CXSD_ERROR_NOT_ENOUTH_BUFFER_SIZE -912
#define CXSD_ERROR_JVM_ALREADY_GENERATED -913

static int g_jvm = 0;

int CreateJavaVm(void)
{
    if (g_jvm) return CXSD_ERROR_JVM_ALREADY_GENERATED;
    g_jvm = 1;
    return 0;
}

int DestroyJavaVm(void)
{
    if (!g_jvm) return CXSD_ERROR_JVM_NOT_GENERATED;
    g_jvm = 0;
    return 0;
}

/* バイト列の出力(足りなければ必要なサイズを負で返す) */
static int put_bytes(const char *src, int n, unsigned char *out, int *size)
{
    if (!size) return CXC_ERROR_INVALID_PARAMETER;
    if (!out || *size < n) { *size = -n; return CXSD_ERROR_NOT_ENOUTH_BUFFER_SIZE; }
    memcpy(out, src, n);
    *size = n;
    return 0;
}

int MakePrescriptionXML(const unsigned char *inputPrescriptionCsv, int inputPrescriptionCsvSize, unsigned char *outputPrescriptionXml, int *outputPrescriptionXmlSize)
{
    if (!g_jvm) return CXSD_ERROR_JVM_NOT_GENERATED;
    if (!inputPrescriptionCsv || inputPrescriptionCsvSize <= 0) return CXC_ERROR_INVALID_PARAMETER;
    size_t n;
    char *x = ss_csv_to_xml((const char *)inputPrescriptionCsv, inputPrescriptionCsvSize, &n);
    if (!x) return CXSJ_ERROR_CLINICAL_DOCUMENT_XML_MANAGER;
    int r = put_bytes(x, (int)n, outputPrescriptionXml, outputPrescriptionXmlSize);
    free(x);
    return r;
}

int RetrievePrescriptionCSV(const unsigned char *inputXml, int inputXmlSize, unsigned char *outputCsv, int *outputCsvSize)
{
    if (!g_jvm) return CXSD_ERROR_JVM_NOT_GENERATED;
    if (!inputXml || inputXmlSize <= 0) return CXC_ERROR_INVALID_PARAMETER;
    size_t n;
    char *x = malloc(inputXmlSize + 1);
    memcpy(x, inputXml, inputXmlSize);
    x[inputXmlSize] = 0;
    char *c = ss_xml_to_csv(x, inputXmlSize, &n);
    free(x);
    if (!c) return CXSJ_ERROR_CLINICAL_DOCUMENT_XML_MANAGER;
    int r = put_bytes(c, (int)n, outputCsv, outputCsvSize);
    free(c);
    return r;
}

/* 署名対象の直列化: 処方箋XMLのBase64 + "." + 署名者証明書 */
int MakePrescriptionDigest(const unsigned char *inputPrescriptionXml, int inputPrescriptionXmlSize, const uint16_t *base64EncodedSignerCert,
                           uint16_t *base64EncodedHash, int *base64EncodedHashSize, uint16_t *serialized, int *serializedSize, int *detailError)
{
    if (!g_jvm) return CXSD_ERROR_JVM_NOT_GENERATED;
    if (!inputPrescriptionXml || inputPrescriptionXmlSize <= 0 || !base64EncodedSignerCert || !base64EncodedHashSize || !serializedSize)
        return CXC_ERROR_INVALID_PARAMETER;
    char *x = malloc(inputPrescriptionXmlSize + 1);
    memcpy(x, inputPrescriptionXml, inputPrescriptionXmlSize);
    x[inputPrescriptionXmlSize] = 0;
    if (strstr(x, "<Signature>")) { free(x); if (detailError) *detailError = CXSJ_ERROR_VERIFY_PRESCRIPTION_SIGN_EXISTS; return CXSJ_ERROR_VERIFY_PRESCRIPTION_SIGN_EXISTS; }
    char *cert = ss_u16_to_u8(base64EncodedSignerCert);
    char *hash = ss_hash_b64(x, inputPrescriptionXmlSize);
    int xb = 4 * ((inputPrescriptionXmlSize + 2) / 3);
    char *ser = malloc(xb + strlen(cert) + 2);
    EVP_EncodeBlock((unsigned char *)ser, inputPrescriptionXml, inputPrescriptionXmlSize);
    strcat(ser, ".");
    strcat(ser, cert);
    int hn = ss_u8_to_u16(hash, NULL, 0), sn = ss_u8_to_u16(ser, NULL, 0);
    int r = 0;
    if (!base64EncodedHash || !serialized || *base64EncodedHashSize < hn || *serializedSize < sn) {
        *base64EncodedHashSize = -hn;
        *serializedSize = -sn;
        r = CXSD_ERROR_NOT_ENOUTH_BUFFER_SIZE;
    } else {
        ss_u8_to_u16(hash, base64EncodedHash, hn);
        ss_u8_to_u16(ser, serialized, sn);
        *base64EncodedHashSize = hn;
        *serializedSize = sn;
    }
    if (detailError) *detailError = r;
    free(x); free(cert); free(hash); free(ser);
    return r;
}

int SignPrescriptionXML(const uint16_t *base64EncodedSignature, const uint16_t *serialized, unsigned char *outputSignedPrescriptionXml, int *outputSignedPrescriptionXmlSize, int *detailError)
{
    if (!g_jvm) return CXSD_ERROR_JVM_NOT_GENERATED;
    if (!base64EncodedSignature || !serialized || !outputSignedPrescriptionXmlSize) {
        if (detailError) *detailError = CXC_ERROR_INVALID_PARAMETER;
        return CXC_ERROR_INVALID_PARAMETER;
    }
    char *sig = ss_u16_to_u8(base64EncodedSignature), *ser = ss_u16_to_u8(serialized);
    char *dot = strchr(ser, '.');
    int r = CXSJ_ERROR_INVALID_CERTIFICATE;
    if (dot && *sig) {
        *dot = 0;
        size_t xl = strlen(ser);
        unsigned char *x = malloc(xl + 1);
        int n = EVP_DecodeBlock(x, (unsigned char *)ser, (int)xl);
        for (size_t k = xl; k > 0 && ser[k - 1] == '='; k--) n--;
        size_t on;
        char *o = n > 0 ? (x[n] = 0, ss_insert_sig((char *)x, n, sig, dot + 1, &on)) : NULL;
        r = o ? put_bytes(o, (int)on, outputSignedPrescriptionXml, outputSignedPrescriptionXmlSize) : CXSJ_ERROR_CLINICAL_DOCUMENT_XML_MANAGER;
        free(o);
        free(x);
    }
    if (detailError) *detailError = r;
    free(sig); free(ser);
    return r;
}

/* UTF-16 の出力(NUL込みの長さ。list は二重NULで終わる並び) */
static int put_u16(const char *s, int list, uint16_t *out, int *size, int *shortflag)
{
    int n = ss_u8_to_u16(s, NULL, 0) + (list ? 1 : 0);
    if (!out || *size < n) { *size = -n; *shortflag = 1; return 0; }
    ss_u8_to_u16(s, out, n);
    if (list) out[n - 1] = 0;
    *size = n;
    return 0;
}

int VerifyPrescriptionXML(const unsigned char *inputXml, int inputXmlSize, int *verifySignatureStatusPrescription, int *failureReasonsPrescription,
                          int *numOfFailureReasonsPrescription, unsigned char *signerCertPrescription, int *signerCertPrescriptionSize,
                          uint16_t *hcRolesPrescription, int *hcRolesPrescriptionSize, uint16_t *certPoliciesPrescription, int *certPoliciesPrescriptionSize,
                          uint16_t *serialNumberPrescription, int *serialNumberPrescriptionSize, int *detailError)
{
    if (!g_jvm) return CXSD_ERROR_JVM_NOT_GENERATED;
    if (!inputXml || inputXmlSize <= 0 || !signerCertPrescriptionSize || !hcRolesPrescriptionSize || !certPoliciesPrescriptionSize || !serialNumberPrescriptionSize)
        return CXC_ERROR_INVALID_PARAMETER;
    char *x = malloc(inputXmlSize + 1);
    memcpy(x, inputXml, inputXmlSize);
    x[inputXmlSize] = 0;
    unsigned char *der = NULL;
    int dn = 0;
    char serial[128] = "";
    int v = ss_verify(x, inputXmlSize, &der, &dn, serial, sizeof serial);
    free(x);
    int r;
    switch (v) {
    case 0: r = 0; break;
    case 1: r = CXSJ_ERROR_VERIFY_PRESCRIPTION_SIGN_NO_SIGNATURE; break;
    case 3: r = 0; break;   /* 検証は完了する: 署名者が信頼できないことは状態(0:無効)で返す */
    case 4: r = CXSJ_ERROR_VERIFY_PRESCRIPTION_SIGN_INVALID_XADES_FORM; break;
    default: r = CXSJ_ERROR_VERIFY_PRESCRIPTION_SIGN_FAILED; break;
    }
    if (verifySignatureStatusPrescription) *verifySignatureStatusPrescription = v == 0 ? 1 : 0;
    if (numOfFailureReasonsPrescription) {
        if (v != 0 && failureReasonsPrescription && *numOfFailureReasonsPrescription > 0) { failureReasonsPrescription[0] = v; *numOfFailureReasonsPrescription = 1; }
        else *numOfFailureReasonsPrescription = 0;
    }
    if (r == 0) {
        int sh = 0;
        if (!signerCertPrescription || *signerCertPrescriptionSize < dn) { *signerCertPrescriptionSize = -dn; sh = 1; }
        else { memcpy(signerCertPrescription, der, dn); *signerCertPrescriptionSize = dn; }
        put_u16("Doctor", 1, hcRolesPrescription, hcRolesPrescriptionSize, &sh);
        put_u16("STUB-POLICY", 1, certPoliciesPrescription, certPoliciesPrescriptionSize, &sh);
        put_u16(serial, 0, serialNumberPrescription, serialNumberPrescriptionSize, &sh);
        if (sh) r = CXSD_ERROR_NOT_ENOUTH_BUFFER_SIZE;
    }
    free(der);
    if (detailError) *detailError = r;
    return r;
}
