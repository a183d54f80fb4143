/*
 * スタンドイン: セキュア署名モジュールのXML変換 libIodScmXML。
 * iodscmXmlCreatePrescriptionXml: 処方箋CSVファイルから処方箋XMLファイル(1レコード1要素)を作る。
 */
#include "signstub.h"
#include <stdlib.h>

#define IODSCM_ERR_CANNOT_OUTPUT_PRESCRIPTION_INFORMATION_FILE_XML ((int)-2147474943)
#define IODSCM_ERR_NOT_EXIST_PRESCRIPTION_INFORMATION_CSV ((int)-2147475198)
#define IODSCM_ERR_NOT_PRESCRIPTION_INFORMATION_CSV ((int)-2147475197)

int iodscmXmlCreatePrescriptionXml(const char *csvPath, const char *xmlPath)
{
    size_t n, xn;
    char *csv = csvPath ? ss_read(csvPath, &n) : NULL;
    if (!csv) return IODSCM_ERR_NOT_EXIST_PRESCRIPTION_INFORMATION_CSV;
    char *xml = ss_csv_to_xml(csv, n, &xn);
    free(csv);
    if (!xml) return IODSCM_ERR_NOT_PRESCRIPTION_INFORMATION_CSV;
    int r = ss_write(xmlPath, xml, xn);
    free(xml);
    return r == 0 ? 0 : IODSCM_ERR_CANNOT_OUTPUT_PRESCRIPTION_INFORMATION_FILE_XML;
}
