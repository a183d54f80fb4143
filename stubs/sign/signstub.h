/*
 * スタンドイン共通部: HPKIカード・リモート署名サービス・署名モジュールの代わりに、
 * stubs/sign のソフトウェア鍵(card/signer.key, 固定PIN card/pin)で本物のRSA署名(SHA-256)をおこなう。
 * 署名付きXML = 処方箋XMLの閉じタグ直前に <Signature>(署名値と証明書) を挿入したもの。
 * 署名対象は <Signature> を除いた内容そのもの。内容が変われば検証は失敗する。
 */
#ifndef SIGNSTUB_H
#define SIGNSTUB_H
#include <stddef.h>
#include <stdint.h>

/* 読込(malloc、*len に長さ)。失敗は NULL */
char *ss_read(const char *path, size_t *len);
int ss_write(const char *path, const char *buf, size_t len);

/* 処方箋CSV -> 処方箋XML(1レコード1要素)。戻り値 malloc */
char *ss_csv_to_xml(const char *csv, size_t len, size_t *outlen);
/* 処方箋XML -> CSV */
char *ss_xml_to_csv(const char *xml, size_t len, size_t *outlen);

/* カードのPIN照合(0:一致) */
int ss_check_pin(const char *pin, size_t len);
/* 署名者証明書(DERのBase64)。戻り値 malloc */
char *ss_cert_b64(void);
/* 内容のSHA-256 ハッシュ(Base64) */
char *ss_hash_b64(const char *data, size_t len);
/* 内容に署名(Base64)。ハッシュ(Base64)を渡すときは data=NULL */
char *ss_sign_b64(const char *data, size_t len, const char *hash_b64);
/* XMLに署名を挿入(戻り値 malloc) */
char *ss_insert_sig(const char *xml, size_t len, const char *sig_b64, const char *cert_b64, size_t *outlen);
/* 内容を署名してファイル出力(0:成功) */
int ss_sign_file(const char *in, const char *out);

/* 署名付きXMLの検証
 * 0:正常 1:署名なし 2:署名値不正(内容の改変) 3:証明書が信頼されない 4:形式不正 */
int ss_verify(const char *xml, size_t len, unsigned char **certder, int *certlen, char *serial, size_t serialsz);

/* 状態フォルダ(トークン・PINキャッシュ)のファイル名 */
void ss_state_path(char *buf, size_t sz, const char *name);
int ss_exists(const char *path);

/* UTF-16 <-> UTF-8 */
char *ss_u16_to_u8(const uint16_t *s);
/* UTF-8 を UTF-16 で buf へ(NUL込みの文字数を返す。buf=NULLなら数えるだけ) */
int ss_u8_to_u16(const char *s, uint16_t *buf, int n);
#endif
