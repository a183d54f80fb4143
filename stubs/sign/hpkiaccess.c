/*
 * スタンドイン: マイナ資格確認XML署名/検証モジュールのカードアクセス HpkiAccess.dll(HPKIカード)。
 * GetSignerCert: 署名者証明書(Base64, UTF-16)。MakeSignature: ハッシュ値(Base64)にPINを照合して署名。
 * 出力が足りないときは HA_ERROR_NOT_ENOUTH_BUFFER_SIZE と負のサイズ(NUL込みの文字数)を返す。
 */
#include "signstub.h"
#include <stdlib.h>
#include <string.h>

#define CXC_ERROR_INVALID_PARAMETER -101
#define HA_ERROR_SIGNEDPXLIB_GET_CERTIFICATE_FAILED -801
#define HA_ERROR_SIGNEDPXLIB_CREATE_SIGN_FAILED -802
#define HA_ERROR_NOT_ENOUTH_BUFFER_SIZE -812

static int put_u16(const char *s, uint16_t *out, int *size, int *detailError)
{
    int n = ss_u8_to_u16(s, NULL, 0);
    int r = 0;
    if (!out || *size < n) { *size = -n; r = HA_ERROR_NOT_ENOUTH_BUFFER_SIZE; }
    else { ss_u8_to_u16(s, out, n); *size = n; }
    if (detailError) *detailError = r;
    return r;
}

int GetSignerCert(uint16_t *base64EncodedSignerCert, int *base64EncodedSignerCertSize, int *detailError)
{
    if (!base64EncodedSignerCertSize) return CXC_ERROR_INVALID_PARAMETER;
    char *c = ss_cert_b64();
    if (!c) { if (detailError) *detailError = HA_ERROR_SIGNEDPXLIB_GET_CERTIFICATE_FAILED; return HA_ERROR_SIGNEDPXLIB_GET_CERTIFICATE_FAILED; }
    int r = put_u16(c, base64EncodedSignerCert, base64EncodedSignerCertSize, detailError);
    free(c);
    return r;
}

int MakeSignature(const uint16_t *base64EncodedHash, const unsigned char *pin, int pinSize, uint16_t *base64EncodedSignature, int *base64EncodedSignatureSize, int *detailError)
{
    if (!base64EncodedHash || !pin || !base64EncodedSignatureSize) { if (detailError) *detailError = CXC_ERROR_INVALID_PARAMETER; return CXC_ERROR_INVALID_PARAMETER; }
    if (ss_check_pin((const char *)pin, pinSize) != 0) { if (detailError) *detailError = HA_ERROR_SIGNEDPXLIB_CREATE_SIGN_FAILED; return HA_ERROR_SIGNEDPXLIB_CREATE_SIGN_FAILED; }
    char *h = ss_u16_to_u8(base64EncodedHash);
    char *s = ss_sign_b64(NULL, 0, h);
    free(h);
    if (!s) { if (detailError) *detailError = HA_ERROR_SIGNEDPXLIB_CREATE_SIGN_FAILED; return HA_ERROR_SIGNEDPXLIB_CREATE_SIGN_FAILED; }
    int r = put_u16(s, base64EncodedSignature, base64EncodedSignatureSize, detailError);
    free(s);
    return r;
}
