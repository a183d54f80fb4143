/*
 * スタンドイン: セキュア署名モジュールの署名 libIodScmSIGN と、その先のHPKIカード・HPKIリモート署名サービス。
 * typCard 0 はカード(固定PINを照合)、1-4 はリモート署名(ログインで作るトークンが要る)。
 * トークンは stubs/sign/state/token_<アダプタポート>_<署名者ID>: ログインで作り、ログアウトで消す(実行をまたいで続く)。
 */
#include "signstub.h"
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include <unistd.h>

#define IODSCM_ERR_SUCCESS 0
#define IODSCM_ERR_PIN_ERROR ((int)-2147479024)
#define IODSCM_ERR_CANNOT_OUTPUT_ELECTRONIC_PRESCRIPTION_FILE_XML_SIGNED ((int)-2147474431)
#define IODSCM_ERR_NOT_EXIST_PRESCRIPTION_INFORMATION_FILE_XML ((int)-2147474942)
#define IODSCM_ERR_NOT_EXIST_ELECTRONIC_PRESCRIPTION_FILE_XML_SIGNED ((int)-2147474430)
#define IODSCM_ERR_NOT_ELECTRONIC_PRESCRIPTION_FILE_XML_SIGNED ((int)-2147474429)
#define IODSCM_ERR_HASH_VALUE_CANNOT_BE_CALCULATED ((int)-2147471088)
#define IODSCM_ERR_UNVERIFIABLE_NO_CERTIFICATE ((int)-2147471072)
#define IODSCM_ERR_HPKISECOND_TOKEN_INVALID ((int)-2147466992)
#define IODSCM_ERR_HPKISECOND_SIGN_PRESCRIPTION_FAILED ((int)-2147466928)

/* 直前に確かめた(ログインした)署名者ID。署名要求はこの署名者のトークンで送る */
static char g_id[256] = "";
static int g_port = 0;

static void token_path(char *buf, size_t sz, const char *id, int port)
{
    char name[400];
    snprintf(name, sizeof name, "token_%d_%s", port, id ? id : "");
    for (char *p = name; *p; p++) if (*p == '/') *p = '_';
    ss_state_path(buf, sz, name);
}

int iodscmSignHpkiSecondVerifyToken(const char *strShomeiID, int portAdapter)
{
    char p[4096];
    if (!strShomeiID || !*strShomeiID) return IODSCM_ERR_HPKISECOND_TOKEN_INVALID;
    token_path(p, sizeof p, strShomeiID, portAdapter);
    if (!ss_exists(p)) return IODSCM_ERR_HPKISECOND_TOKEN_INVALID;
    snprintf(g_id, sizeof g_id, "%s", strShomeiID);
    g_port = portAdapter;
    return IODSCM_ERR_SUCCESS;
}

int iodscmSignHpkiSecondLogin(int typCard, const char *strShomeiID, int portAdapter)
{
    char p[4096], b[128];
    if (!strShomeiID || !*strShomeiID || typCard < 1 || typCard > 4) return IODSCM_ERR_HPKISECOND_TOKEN_INVALID;
    token_path(p, sizeof p, strShomeiID, portAdapter);
    int n = snprintf(b, sizeof b, "type=%d\ntime=%ld\n", typCard, (long)time(NULL));
    if (ss_write(p, b, n) != 0) return IODSCM_ERR_HPKISECOND_TOKEN_INVALID;
    snprintf(g_id, sizeof g_id, "%s", strShomeiID);
    g_port = portAdapter;
    return IODSCM_ERR_SUCCESS;
}

int iodscmSignHpkiSecondLogout(const char *strShomeiID, int portAdapter)
{
    char p[4096];
    token_path(p, sizeof p, strShomeiID, portAdapter);
    if (!ss_exists(p)) return IODSCM_ERR_HPKISECOND_TOKEN_INVALID;
    unlink(p);
    if (strShomeiID && strcmp(g_id, strShomeiID) == 0) g_id[0] = 0;
    return IODSCM_ERR_SUCCESS;
}

/* 電子署名ファイル作成: strEPX(出力)に strPIX(処方箋XML)の署名付きXMLを書く */
int iodscmSignCreateElectronicPrescriptionFile(const char *strEPX, const char *strPIX, int typCard, const char *strPin, int portAdapter, int portService)
{
    if (!strPIX || !ss_exists(strPIX)) return IODSCM_ERR_NOT_EXIST_PRESCRIPTION_INFORMATION_FILE_XML;
    if (typCard == 0) {
        if (!strPin || ss_check_pin(strPin, strlen(strPin)) != 0) return IODSCM_ERR_PIN_ERROR;
    } else {
        char p[4096];
        token_path(p, sizeof p, g_id, portAdapter);
        if (!g_id[0] || g_port != portAdapter || !ss_exists(p)) return IODSCM_ERR_HPKISECOND_TOKEN_INVALID;
    }
    if (ss_sign_file(strPIX, strEPX) != 0) return typCard == 0 ? IODSCM_ERR_CANNOT_OUTPUT_ELECTRONIC_PRESCRIPTION_FILE_XML_SIGNED : IODSCM_ERR_HPKISECOND_SIGN_PRESCRIPTION_FAILED;
    return IODSCM_ERR_SUCCESS;
}

/* 署名検証(CA・タイムスタンプCAのバッファは使わない: 信頼する証明書は trust.crt) */
int iodscmSignVerifyElectronicPrescriptionFile(const char *strEPXX, const unsigned char *bufCaRt, int lenCaRt, const unsigned char *bufCaTs, int lenCaTs)
{
    size_t n;
    char *x = strEPXX ? ss_read(strEPXX, &n) : NULL;
    if (!x) return IODSCM_ERR_NOT_EXIST_ELECTRONIC_PRESCRIPTION_FILE_XML_SIGNED;
    int v = ss_verify(x, n, NULL, NULL, NULL, 0);
    free(x);
    switch (v) {
    case 0: return IODSCM_ERR_SUCCESS;
    case 2: return IODSCM_ERR_HASH_VALUE_CANNOT_BE_CALCULATED;
    case 3: return IODSCM_ERR_UNVERIFIABLE_NO_CERTIFICATE;
    default: return IODSCM_ERR_NOT_ELECTRONIC_PRESCRIPTION_FILE_XML_SIGNED;
    }
}
