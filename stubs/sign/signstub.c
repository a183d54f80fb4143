/*
 * スタンドイン共通部(HPKIカード・リモート署名サービス・署名モジュールの代わり)。
 * 鍵・証明書・固定PINは SIGN_HOME(stubs/sign)に置く。SIGNSTUB_CARD でカード(フォルダ名)を差し替えられる。
 * 署名は OpenSSL の RSA/SHA-256。検証は署名値と、証明書が trust.crt と同じであることを確かめる。
 */
#include "signstub.h"
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <openssl/evp.h>
#include <openssl/pem.h>
#include <openssl/x509.h>
#include <openssl/bn.h>

#ifndef SIGN_HOME
#define SIGN_HOME "."
#endif

#define SIG_OPEN "<Signature><SignatureValue>"
#define SIG_MID "</SignatureValue><X509Certificate>"
#define SIG_CLOSE "</X509Certificate></Signature>"
#define ROOT_OPEN "<PrescriptionDocument>"
#define ROOT_CLOSE "</PrescriptionDocument>"

char *ss_read(const char *path, size_t *len)
{
    FILE *f = fopen(path, "rb");
    if (!f) return NULL;
    fseek(f, 0, SEEK_END);
    long n = ftell(f);
    fseek(f, 0, SEEK_SET);
    char *b = malloc(n + 1);
    if (fread(b, 1, n, f) != (size_t)n) { fclose(f); free(b); return NULL; }
    fclose(f);
    b[n] = 0;
    if (len) *len = n;
    return b;
}

int ss_write(const char *path, const char *buf, size_t len)
{
    FILE *f = fopen(path, "wb");
    if (!f) return -1;
    size_t w = fwrite(buf, 1, len, f);
    fclose(f);
    return w == len ? 0 : -1;
}

int ss_exists(const char *path)
{
    struct stat st;
    return stat(path, &st) == 0;
}

static void card_path(char *buf, size_t sz, const char *name)
{
    const char *card = getenv("SIGNSTUB_CARD");
    snprintf(buf, sz, "%s/%s/%s", SIGN_HOME, (card && *card) ? card : "card", name);
}

void ss_state_path(char *buf, size_t sz, const char *name)
{
    char dir[4096];
    snprintf(dir, sizeof dir, "%s/state", SIGN_HOME);
    mkdir(dir, 0755);
    snprintf(buf, sz, "%s/%s", dir, name);
}

/* ---- 文字列の組立て ---- */
typedef struct { char *p; size_t n, cap; } sbuf;
static void sb_add(sbuf *b, const char *s, size_t n)
{
    if (b->n + n + 1 > b->cap) { b->cap = (b->n + n + 1) * 2; b->p = realloc(b->p, b->cap); }
    memcpy(b->p + b->n, s, n);
    b->n += n;
    b->p[b->n] = 0;
}
static void sb_str(sbuf *b, const char *s) { sb_add(b, s, strlen(s)); }

static int is_utf8(const unsigned char *s, size_t n)
{
    for (size_t i = 0; i < n;) {
        unsigned char c = s[i];
        int k = c < 0x80 ? 0 : (c & 0xE0) == 0xC0 ? 1 : (c & 0xF0) == 0xE0 ? 2 : (c & 0xF8) == 0xF0 ? 3 : -1;
        if (k < 0 || i + k >= n + (k == 0)) return 0;
        for (int j = 1; j <= k; j++) if ((s[i + j] & 0xC0) != 0x80) return 0;
        i += k + 1;
    }
    return 1;
}

char *ss_csv_to_xml(const char *csv, size_t len, size_t *outlen)
{
    sbuf b = {0};
    sb_str(&b, is_utf8((const unsigned char *)csv, len) ? "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n" : "<?xml version=\"1.0\" encoding=\"Shift_JIS\"?>\n");
    sb_str(&b, ROOT_OPEN "\n");
    size_t i = 0;
    if (len >= 3 && (unsigned char)csv[0] == 0xEF && (unsigned char)csv[1] == 0xBB && (unsigned char)csv[2] == 0xBF) i = 3;
    int recs = 0;
    while (i < len) {
        size_t e = i;
        while (e < len && csv[e] != '\n') e++;
        size_t le = e;
        if (le > i && csv[le - 1] == '\r') le--;
        if (le > i) {
            size_t f = i;
            while (f < le && csv[f] != ',') f++;
            sb_str(&b, "<Record no=\"");
            sb_add(&b, csv + i, f - i);
            sb_str(&b, "\">");
            for (size_t k = i; k < le; k++) {
                if (csv[k] == '&') sb_str(&b, "&amp;");
                else if (csv[k] == '<') sb_str(&b, "&lt;");
                else if (csv[k] == '>') sb_str(&b, "&gt;");
                else sb_add(&b, csv + k, 1);
            }
            sb_str(&b, "</Record>\n");
            recs++;
        }
        i = e + 1;
    }
    sb_str(&b, ROOT_CLOSE "\n");
    if (recs == 0) { free(b.p); return NULL; }
    *outlen = b.n;
    return b.p;
}

char *ss_xml_to_csv(const char *xml, size_t len, size_t *outlen)
{
    sbuf b = {0};
    const char *p = xml, *end = xml + len;
    sb_add(&b, "", 0);
    while ((p = strstr(p, "<Record")) && p < end) {
        const char *s = strchr(p, '>');
        const char *e = s ? strstr(s, "</Record>") : NULL;
        if (!e) break;
        for (const char *k = s + 1; k < e; k++) {
            if (!strncmp(k, "&amp;", 5)) { sb_str(&b, "&"); k += 4; }
            else if (!strncmp(k, "&lt;", 4)) { sb_str(&b, "<"); k += 3; }
            else if (!strncmp(k, "&gt;", 4)) { sb_str(&b, ">"); k += 3; }
            else sb_add(&b, k, 1);
        }
        sb_str(&b, "\n");
        p = e + 9;
    }
    if (b.n == 0) { free(b.p); return NULL; }
    *outlen = b.n;
    return b.p;
}

/* ---- 鍵・証明書 ---- */
int ss_check_pin(const char *pin, size_t len)
{
    char path[4096], line[256];
    card_path(path, sizeof path, "pin");
    FILE *f = fopen(path, "r");
    if (!f || !pin) { if (f) fclose(f); return -1; }
    int rtn = -1;
    while (fgets(line, sizeof line, f)) {
        if (line[0] == '#') continue;
        line[strcspn(line, "\r\n")] = 0;
        rtn = (strlen(line) == len && memcmp(line, pin, len) == 0) ? 0 : -1;
        break;
    }
    fclose(f);
    return rtn;
}

static X509 *load_cert(const char *path)
{
    FILE *f = fopen(path, "r");
    if (!f) return NULL;
    X509 *x = PEM_read_X509(f, NULL, NULL, NULL);
    fclose(f);
    return x;
}

static EVP_PKEY *load_key(void)
{
    char path[4096];
    card_path(path, sizeof path, "signer.key");
    FILE *f = fopen(path, "r");
    if (!f) return NULL;
    EVP_PKEY *k = PEM_read_PrivateKey(f, NULL, NULL, NULL);
    fclose(f);
    return k;
}

static char *b64(const unsigned char *d, int n)
{
    char *o = malloc(4 * ((n + 2) / 3) + 1);
    EVP_EncodeBlock((unsigned char *)o, d, n);
    return o;
}

static unsigned char *unb64(const char *s, size_t n, int *outn)
{
    unsigned char *o = malloc(n + 1);
    int r = EVP_DecodeBlock(o, (const unsigned char *)s, (int)n);
    if (r < 0) { free(o); return NULL; }
    while (n > 0 && s[n - 1] == '=') { n--; r--; }
    *outn = r;
    return o;
}

char *ss_cert_b64(void)
{
    char path[4096];
    card_path(path, sizeof path, "signer.crt");
    X509 *x = load_cert(path);
    if (!x) return NULL;
    unsigned char *der = NULL;
    int n = i2d_X509(x, &der);
    char *r = b64(der, n);
    OPENSSL_free(der);
    X509_free(x);
    return r;
}

char *ss_hash_b64(const char *data, size_t len)
{
    unsigned char md[32];
    unsigned int n = 0;
    EVP_Digest(data, len, md, &n, EVP_sha256(), NULL);
    return b64(md, n);
}

char *ss_sign_b64(const char *data, size_t len, const char *hash_b64)
{
    EVP_PKEY *k = load_key();
    if (!k) return NULL;
    unsigned char md[64];
    int mdn = 32;
    if (data) {
        unsigned int n;
        EVP_Digest(data, len, md, &n, EVP_sha256(), NULL);
    } else {
        unsigned char *h = unb64(hash_b64, strlen(hash_b64), &mdn);
        if (!h || mdn != 32) { free(h); EVP_PKEY_free(k); return NULL; }
        memcpy(md, h, 32);
        free(h);
    }
    EVP_PKEY_CTX *c = EVP_PKEY_CTX_new(k, NULL);
    size_t sl = 0;
    char *r = NULL;
    if (EVP_PKEY_sign_init(c) > 0 && EVP_PKEY_CTX_set_signature_md(c, EVP_sha256()) > 0
        && EVP_PKEY_sign(c, NULL, &sl, md, 32) > 0) {
        unsigned char *s = malloc(sl);
        if (EVP_PKEY_sign(c, s, &sl, md, 32) > 0) r = b64(s, (int)sl);
        free(s);
    }
    EVP_PKEY_CTX_free(c);
    EVP_PKEY_free(k);
    return r;
}

char *ss_insert_sig(const char *xml, size_t len, const char *sig_b64, const char *cert_b64, size_t *outlen)
{
    const char *pos = NULL, *p = xml;
    while ((p = strstr(p, ROOT_CLOSE))) { pos = p; p++; }
    if (!pos || strstr(xml, "<Signature>")) return NULL;
    sbuf b = {0};
    sb_add(&b, xml, pos - xml);
    sb_str(&b, SIG_OPEN);
    sb_str(&b, sig_b64);
    sb_str(&b, SIG_MID);
    sb_str(&b, cert_b64);
    sb_str(&b, SIG_CLOSE);
    sb_add(&b, pos, len - (pos - xml));
    *outlen = b.n;
    return b.p;
}

int ss_sign_file(const char *in, const char *out)
{
    size_t n, on;
    char *x = ss_read(in, &n);
    if (!x) return -1;
    char *sig = ss_sign_b64(x, n, NULL), *cert = ss_cert_b64(), *o = NULL;
    int rtn = -1;
    if (sig && cert && (o = ss_insert_sig(x, n, sig, cert, &on))) rtn = ss_write(out, o, on);
    free(x); free(sig); free(cert); free(o);
    return rtn;
}

int ss_verify(const char *xml, size_t len, unsigned char **certder, int *certlen, char *serial, size_t serialsz)
{
    const char *s = strstr(xml, SIG_OPEN);
    if (!strstr(xml, ROOT_OPEN)) return 4;
    if (!s) return 1;
    const char *m = strstr(s, SIG_MID), *e = m ? strstr(m, SIG_CLOSE) : NULL;
    if (!e) return 4;
    const char *sv = s + strlen(SIG_OPEN), *cv = m + strlen(SIG_MID);
    int sn = 0, cn = 0;
    unsigned char *sig = unb64(sv, m - sv, &sn), *der = unb64(cv, e - cv, &cn);
    if (!sig || !der) { free(sig); free(der); return 4; }
    /* 署名対象 = <Signature> を除いた内容 */
    size_t tail = len - ((e + strlen(SIG_CLOSE)) - xml);
    size_t cl = (s - xml) + tail;
    char *content = malloc(cl + 1);
    memcpy(content, xml, s - xml);
    memcpy(content + (s - xml), e + strlen(SIG_CLOSE), tail);
    const unsigned char *dp = der;
    X509 *x = d2i_X509(NULL, &dp, cn);
    int rtn = 4;
    if (x) {
        EVP_PKEY *pk = X509_get0_pubkey(x);
        EVP_MD_CTX *c = EVP_MD_CTX_new();
        rtn = (EVP_DigestVerifyInit(c, NULL, EVP_sha256(), NULL, pk) > 0
               && EVP_DigestVerify(c, sig, sn, (unsigned char *)content, cl) == 1) ? 0 : 2;
        EVP_MD_CTX_free(c);
        if (rtn == 0) {
            char tp[4096];
            snprintf(tp, sizeof tp, "%s/trust.crt", SIGN_HOME);
            X509 *t = load_cert(tp);
            if (!t || X509_cmp(t, x) != 0) rtn = 3;
            X509_free(t);
        }
        if (serial) {
            BIGNUM *bn = ASN1_INTEGER_to_BN(X509_get0_serialNumber(x), NULL);
            char *h = BN_bn2hex(bn);
            snprintf(serial, serialsz, "%s", h);
            OPENSSL_free(h);
            BN_free(bn);
        }
        X509_free(x);
    }
    if (certder && rtn != 4) { *certder = der; *certlen = cn; der = NULL; }
    free(sig); free(der); free(content);
    return rtn;
}

/* ---- UTF-16 ---- */
char *ss_u16_to_u8(const uint16_t *s)
{
    if (!s) return NULL;
    sbuf b = {0};
    sb_add(&b, "", 0);
    for (; *s; s++) {
        uint32_t c = *s;
        if (c >= 0xD800 && c < 0xDC00 && s[1] >= 0xDC00 && s[1] < 0xE000) { c = 0x10000 + ((c - 0xD800) << 10) + (s[1] - 0xDC00); s++; }
        char t[4];
        int n;
        if (c < 0x80) { t[0] = c; n = 1; }
        else if (c < 0x800) { t[0] = 0xC0 | (c >> 6); t[1] = 0x80 | (c & 0x3F); n = 2; }
        else if (c < 0x10000) { t[0] = 0xE0 | (c >> 12); t[1] = 0x80 | ((c >> 6) & 0x3F); t[2] = 0x80 | (c & 0x3F); n = 3; }
        else { t[0] = 0xF0 | (c >> 18); t[1] = 0x80 | ((c >> 12) & 0x3F); t[2] = 0x80 | ((c >> 6) & 0x3F); t[3] = 0x80 | (c & 0x3F); n = 4; }
        sb_add(&b, t, n);
    }
    return b.p;
}

int ss_u8_to_u16(const char *s, uint16_t *buf, int n)
{
    int k = 0;
    const unsigned char *p = (const unsigned char *)s;
    while (*p) {
        uint32_t c;
        if (*p < 0x80) c = *p++;
        else if ((*p & 0xE0) == 0xC0) { c = ((p[0] & 0x1F) << 6) | (p[1] & 0x3F); p += 2; }
        else if ((*p & 0xF0) == 0xE0) { c = ((p[0] & 0x0F) << 12) | ((p[1] & 0x3F) << 6) | (p[2] & 0x3F); p += 3; }
        else { c = ((p[0] & 0x07) << 18) | ((p[1] & 0x3F) << 12) | ((p[2] & 0x3F) << 6) | (p[3] & 0x3F); p += 4; }
        if (c >= 0x10000) {
            c -= 0x10000;
            if (buf && k + 1 < n) { buf[k] = 0xD800 + (c >> 10); buf[k + 1] = 0xDC00 + (c & 0x3FF); }
            k += 2;
        } else {
            if (buf && k < n) buf[k] = c;
            k++;
        }
    }
    if (buf && k < n) buf[k] = 0;
    return k + 1;
}
