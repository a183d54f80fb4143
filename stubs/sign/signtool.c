/*
 * スタンドイン: 外部署名ツール(設定 MelsignExe の PrescriptionSign.exe)と、その横の PrePinCache.exe。
 * 入力は処方箋XML、または処方箋CSV(先に処方箋XMLにする)。引数は XmlSign が渡すとおり。終了コード 1 が成功、0 が失敗。
 *   PrescriptionSign.exe 入力XML 出力XML [1 PIN|"NULL" 0]                  カード署名
 *   PrescriptionSign.exe 入力XML 出力XML 1 "NULL" 1 種別 署名者ID 署名者名  リモート署名(PrePinCacheのログインが要る)
 *   PrePinCache.exe "NULL" 1 種別 署名者ID 署名者名   リモート署名のログイン(トークンを state/tool_token_<ID> に作る)
 *   PrePinCache.exe "NULL" "NULL"                    カードのPINを先に入力してキャッシュする(state/tool_pincache)
 * カードのPINは引数、キャッシュ、標準入力(PIN: の問い合わせ)の順に取る。
 */
#include "signstub.h"
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

static void tool_path(char *buf, size_t sz, const char *kind, const char *id)
{
    char name[400];
    snprintf(name, sizeof name, "tool_%s%s", kind, id ? id : "");
    for (char *p = name + 5; *p; p++) if (*p == '/') *p = '_';
    ss_state_path(buf, sz, name);
}

/* カードのPIN: 引数 -> キャッシュ -> 標準入力 */
static int card_pin(const char *arg, char *pin, size_t sz)
{
    char p[4096];
    if (arg && strcmp(arg, "NULL") != 0) { snprintf(pin, sz, "%s", arg); return 0; }
    tool_path(p, sizeof p, "pincache", NULL);
    size_t n;
    char *c = ss_read(p, &n);
    if (c) { snprintf(pin, sz, "%s", c); free(c); return 0; }
    fprintf(stderr, "PIN: ");
    if (!fgets(pin, (int)sz, stdin)) return -1;
    pin[strcspn(pin, "\r\n")] = 0;
    return 0;
}

static int sign_main(int argc, char **argv)
{
    char pin[256], p[4096];
    if (argc < 3) return 0;
    if (argc >= 6 && strcmp(argv[5], "1") == 0) {
        if (argc < 9) return 0;
        tool_path(p, sizeof p, "token_", argv[7]);
        if (!ss_exists(p)) { fprintf(stderr, "認証トークンがありません[%s]\n", argv[7]); return 0; }
    } else {
        if (card_pin(argc >= 5 ? argv[4] : NULL, pin, sizeof pin) != 0 || ss_check_pin(pin, strlen(pin)) != 0) {
            fprintf(stderr, "PINが違います\n");
            return 0;
        }
    }
    /* 入力がCSVのまま(XmlSign の CSVtoXML は外部ツールの種別では写すだけ)なら、先に処方箋XMLにする */
    size_t n, xn;
    char *in = ss_read(argv[1], &n);
    if (!in) return 0;
    if (!strstr(in, "<PrescriptionDocument>")) {
        char *x = ss_csv_to_xml(in, n, &xn);
        if (!x || ss_write(argv[2], x, xn) != 0) { free(in); free(x); return 0; }
        free(x);
        free(in);
        return ss_sign_file(argv[2], argv[2]) == 0 ? 1 : 0;
    }
    free(in);
    return ss_sign_file(argv[1], argv[2]) == 0 ? 1 : 0;
}

static int cache_main(int argc, char **argv)
{
    char pin[256], p[4096];
    if (argc >= 6 && strcmp(argv[2], "1") == 0) {
        tool_path(p, sizeof p, "token_", argv[4]);
        char b[600];
        int n = snprintf(b, sizeof b, "kind=%s\nname=%s\n", argv[3], argv[5]);
        return ss_write(p, b, n) == 0 ? 1 : 0;
    }
    if (argc >= 3 && strcmp(argv[2], "NULL") == 0) {
        tool_path(p, sizeof p, "pincache", NULL);
        remove(p);
        if (card_pin(NULL, pin, sizeof pin) != 0 || ss_check_pin(pin, strlen(pin)) != 0) { fprintf(stderr, "PINが違います\n"); return 0; }
        return ss_write(p, pin, strlen(pin)) == 0 ? 1 : 0;
    }
    return 0;
}

int main(int argc, char **argv)
{
    const char *b = strrchr(argv[0], '/');
    b = b ? b + 1 : argv[0];
    return strncmp(b, "PrePinCache", 11) == 0 ? cache_main(argc, argv) : sign_main(argc, argv);
}
