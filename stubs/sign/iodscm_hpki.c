/*
 * スタンドイン: セキュア署名モジュールのHPKIアダプタ libIodScmHPKI(HPKIカードリーダとカード)。
 * XmlSign が宣言する iodscmHpkiInit/Term/GetSignerCert/GenerateSignature を、
 * stubs/sign のソフトウェア鍵と固定PINで実装する。
 */
#include "signstub.h"
#include <stdlib.h>
#include <string.h>

#define IODSCM_ERR_SUCCESS 0
#define IODSCM_ERR_HPKI_CARD_ERROR ((int)-2147479264)
#define IODSCM_ERR_PIN_ERROR ((int)-2147479024)

static int g_init = 0;

int iodscmHpkiInit(int mode)
{
    g_init = 1;
    return IODSCM_ERR_SUCCESS;
}

int iodscmHpkiTerm(void)
{
    if (!g_init) return IODSCM_ERR_HPKI_CARD_ERROR;
    g_init = 0;
    return IODSCM_ERR_SUCCESS;
}

/* 署名者証明書(Base64のテキスト)。bufCert=NULL なら必要な長さを返す */
int iodscmHpkiGetSignerCert(int typCard, unsigned char *bufCert, int lenCert)
{
    if (!g_init) return IODSCM_ERR_HPKI_CARD_ERROR;
    char *c = ss_cert_b64();
    if (!c) return IODSCM_ERR_HPKI_CARD_ERROR;
    int n = (int)strlen(c);
    if (bufCert) {
        if (lenCert < n) { free(c); return IODSCM_ERR_HPKI_CARD_ERROR; }
        memcpy(bufCert, c, n);
    }
    free(c);
    return n;
}

/* 署名対象データに署名(署名値はBase64のテキスト)。bufSign=NULL なら必要な長さを返す */
int iodscmHpkiGenerateSignature(int typCard, unsigned char *bufSign, int lenSign, const unsigned char *bufData, int lenData, const char *strPin)
{
    if (!g_init) return IODSCM_ERR_HPKI_CARD_ERROR;
    if (!strPin || ss_check_pin(strPin, strlen(strPin)) != 0) return IODSCM_ERR_PIN_ERROR;
    char *s = ss_sign_b64((const char *)bufData, lenData, NULL);
    if (!s) return IODSCM_ERR_HPKI_CARD_ERROR;
    int n = (int)strlen(s);
    if (bufSign) {
        if (lenSign < n) { free(s); return IODSCM_ERR_HPKI_CARD_ERROR; }
        memcpy(bufSign, s, n);
    }
    free(s);
    return n;
}
