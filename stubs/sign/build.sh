#!/bin/sh
# スタンドイン(署名モジュールのネイティブライブラリと外部署名ツール)を作る。出力は stubs/sign/out/。
# 要るもの: gcc, libssl-dev(OpenSSL の libcrypto)。Prescription.csproj のビルドから呼ばれる。
set -e
cd "$(dirname "$0")"
HOME_DIR="$(pwd)"
mkdir -p out
CC="${CC:-gcc}"
CFLAGS="-O2 -fPIC -Wall -Wno-unused-parameter -Wno-unused-label -DSIGN_HOME=\"$HOME_DIR\""
for lib in "libIodScmHPKI:iodscm_hpki.c" "libIodScmXML:iodscm_xml.c" "libIodScmSIGN:iodscm_sign.c" \
           "libClinicalXmlSigner:clinical.c" "libHpkiAccess:hpkiaccess.c"; do
    name="${lib%%:*}"; src="${lib#*:}"
    $CC $CFLAGS -shared -o "out/$name.so" "$src" signstub.c -lcrypto
done
$CC $CFLAGS -o out/PrescriptionSign.exe signtool.c signstub.c -lcrypto
cp out/PrescriptionSign.exe out/PrePinCache.exe
