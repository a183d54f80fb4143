#!/usr/bin/env python3
# Stand-in for the ORCA billing server's XML web API (api01rv2/orca12), as ORCAConnect calls it.
# Serves on 127.0.0.1 the five paths ORCAConnect builds:
#   POST /api/api01rv2/patientlst2v2?class=01  patient by ID            -> xmlio2/patientlst2res (Api_Result "00")
#   POST /api/api01rv2/patientlst3v2?class=01  by name/birth/sex        -> xmlio2/patientlst2res (Api_Result "00")
#   POST /api/api01rv2/patientlst6v2           patient's insurances     -> xmlio2/patientlst2res (Api_Result "000")
#   POST /api/api01rv2/insuranceinf1v2         insurance kinds          -> xmlio2/insuranceinfres
#   POST /api/orca12/patientmodv2?class=01     register a new patient   -> xmlio2/patientmodres (Api_Result "00")
# Answers are computed from a small patient file (orca_patients.json beside this file, or --data) and the
# patients registered through patientmodv2 while it runs (kept in memory). Basic auth: --user / --key
# (the settings' User and Pass); anything else gets 401.
# Usage: python3 stubs/orca.py --port 18080 [--user ormaster] [--key ormaster] [--data FILE]
import argparse, base64, datetime, json, os, threading, urllib.parse
import xml.etree.ElementTree as ET
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

HOKEN_KEYS = ["InsuranceProvider_Class", "InsuranceProvider_Number", "InsuranceProvider_WholeName",
              "HealthInsuredPerson_Symbol", "HealthInsuredPerson_Number", "HealthInsuredPerson_Branch_Number",
              "RelationToInsuredPerson", "Certificate_StartDate", "Certificate_ExpiredDate"]
KOUHI_KEYS = ["PublicInsurance_Class", "PublicInsurance_Name", "PublicInsurer_Number",
              "PublicInsuredPerson_Number", "Certificate_IssuedDate", "Certificate_ExpiredDate"]
BASIC_KEYS = ["Patient_ID", "WholeName", "WholeName_inKana", "BirthDate", "Sex"]

lock = threading.Lock()
data = {}


def ymd(s):
    return (s or "").replace("-", "").replace("/", "").strip()


def bare(s):
    return (s or "").replace(" ", "").replace("\u3000", "")


def sub(parent, name, text=None, kind="string"):
    e = ET.SubElement(parent, name, {"type": kind})
    if text is not None:
        e.text = text
    return e


def record(parent, name, src, keys):
    e = sub(parent, name, kind="record")
    for k in keys:
        sub(e, k, src.get(k, ""))
    return e


def answer(res_name, result, message):
    root = ET.Element("xmlio2")
    res = sub(root, res_name, kind="record")
    sub(res, "Information_Date", datetime.date.today().isoformat())
    sub(res, "Api_Result", result)
    sub(res, "Api_Result_Message", message)
    return root, res


def valid_on(item, start_key, base):
    # 基準日に有効な保険・公費のみ(日付が無ければ有効)
    b = ymd(base)
    return not b or ((ymd(item.get(start_key)) or "0") <= b <= (ymd(item.get("Certificate_ExpiredDate")) or "99999999"))


def req_text(body, path):
    e = body.find(path)
    return (e.text or "").strip() if e is not None and e.text else ""


def patientlst2(body):
    ids = [(e.text or "").strip() for e in body.iter("Patient_ID")]
    found = [p for p in data["patients"] if p["Patient_ID"] in ids]
    root, res = answer("patientlst2res", "00" if found else "01", "処理終了" if found else "該当患者なし")
    if found:
        lst = sub(res, "Patient_Information", kind="array")
        for p in found:
            record(lst, "Patient_Information_child", p, BASIC_KEYS)
    return root


def patientlst3(body):
    name = bare(req_text(body, "patientlst3req/WholeName"))
    b_from = ymd(req_text(body, "patientlst3req/Birth_StartDate"))
    b_to = ymd(req_text(body, "patientlst3req/Birth_EndDate"))
    sex = req_text(body, "patientlst3req/Sex")
    found = [p for p in data["patients"]
             if (name in ("", "*") or name in bare(p["WholeName"]) or name in bare(p["WholeName_inKana"]))
             and (not b_from or ymd(p["BirthDate"]) >= b_from) and (not b_to or ymd(p["BirthDate"]) <= b_to)
             and (not sex or p["Sex"] == sex)]
    root, res = answer("patientlst2res", "00" if found else "01", "処理終了" if found else "該当患者なし")
    if found:
        lst = sub(res, "Patient_Information", kind="array")
        for p in found:
            e = record(lst, "Patient_Information_child", p, BASIC_KEYS)
            hl = sub(e, "HealthInsurance_Information", kind="array")
            for h in p["hoken"]:
                record(hl, "HealthInsurance_Information_child", h, HOKEN_KEYS)
            kl = sub(e, "PublicInsurance_Information", kind="array")
            for k in p["kouhi"]:
                record(kl, "PublicInsurance_Information_child", k, KOUHI_KEYS)
    return root


def patientlst6(body):
    pid = req_text(body, "patientlst6req/Patient_ID")
    base = req_text(body, "patientlst6req/Base_Date")
    p = next((x for x in data["patients"] if x["Patient_ID"] == pid), None)
    if p is None:
        return answer("patientlst2res", "010", "該当患者なし")[0]
    root, res = answer("patientlst2res", "000", "処理終了")
    record(res, "Patient_Information", p, BASIC_KEYS)
    # 保険組合せ: 保険ごとに1件(公費はその中)、保険が無く公費のみなら公費だけの1件
    kouhi = [k for k in p["kouhi"] if valid_on(k, "Certificate_IssuedDate", base)]
    hoken = [h for h in p["hoken"] if valid_on(h, "Certificate_StartDate", base)] or ([{}] if kouhi else [])
    hl = sub(res, "HealthInsurance_Information", kind="array")
    for h in hoken:
        e = record(hl, "HealthInsurance_Information_child", h, HOKEN_KEYS)
        kl = sub(e, "PublicInsurance_Information", kind="array")
        for k in kouhi:
            record(kl, "PublicInsurance_Information_child", k, KOUHI_KEYS)
    return root


def insuranceinf1(body):
    root, res = answer("insuranceinfres", "000", "処理終了")
    info = sub(res, "Insurance_Information", kind="record")
    hl = sub(info, "HealthInsurance_Information", kind="array")
    for c, n in data["hoken_kinds"]:
        record(hl, "HealthInsurance_Information_child", {"InsuranceProvider_Class": c, "InsuranceProvider_WholeName": n},
               ["InsuranceProvider_Class", "InsuranceProvider_WholeName"])
    kl = sub(info, "PublicInsurance_Information", kind="array")
    for c, n in data["kouhi_kinds"]:
        record(kl, "PublicInsurance_Information_child", {"PublicInsurance_Class": c, "PublicInsurance_Name": n},
               ["PublicInsurance_Class", "PublicInsurance_Name"])
    return root


def patientmod(body, mode):
    req = body.find("patientmodreq")
    if mode != "01" or req is None:
        return answer("patientmodres", "91", "処理区分未対応(" + mode + ")")[0]
    p = {k: req_text(req, k) for k in BASIC_KEYS}
    try:
        datetime.date.fromisoformat(p["BirthDate"])
    except ValueError:
        return answer("patientmodres", "10", "生年月日が不正です")[0]
    if not bare(p["WholeName"]) or p["Sex"] not in ("1", "2"):
        return answer("patientmodres", "11", "氏名または性別が不正です")[0]
    if p["Patient_ID"] in ("", "*"):
        p["Patient_ID"] = "%05d" % (max([int(x["Patient_ID"]) for x in data["patients"]] + [0]) + 1)
    elif any(x["Patient_ID"] == p["Patient_ID"] for x in data["patients"]):
        return answer("patientmodres", "12", "患者番号が既に存在します")[0]
    hi = req.find("HealthInsurance_Information")
    h = {k: req_text(hi, k) for k in HOKEN_KEYS} if hi is not None else {}
    p["hoken"] = [h] if h.get("InsuranceProvider_Number") else []
    p["kouhi"] = [{k: req_text(c, k) for k in KOUHI_KEYS} for c in req.iter("PublicInsurance_Information_child")
                  if req_text(c, "PublicInsurance_Class")]
    data["patients"].append(p)
    root, res = answer("patientmodres", "00", "登録終了")
    record(res, "Patient_Information", p, BASIC_KEYS)
    return root


ROUTES = {"/api/api01rv2/patientlst2v2": patientlst2, "/api/api01rv2/patientlst3v2": patientlst3,
          "/api/api01rv2/patientlst6v2": patientlst6, "/api/api01rv2/insuranceinf1v2": insuranceinf1}


class Handler(BaseHTTPRequestHandler):
    def do_POST(self):
        if self.headers.get("Authorization", "") != "Basic " + self.server.auth:
            self.send_response(401)
            self.send_header("WWW-Authenticate", 'Basic realm="orca"')
            self.send_header("Content-Length", "0")
            self.end_headers()
            return
        url = urllib.parse.urlparse(self.path)
        body = ET.fromstring(self.rfile.read(int(self.headers.get("Content-Length", "0"))).decode("utf-8"))
        with lock:
            if url.path == "/api/orca12/patientmodv2":
                root = patientmod(body, urllib.parse.parse_qs(url.query).get("class", [""])[0])
            elif url.path in ROUTES:
                root = ROUTES[url.path](body)
            else:
                root = None
        if root is None:
            self.send_error(404)
            return
        out = ET.tostring(root, encoding="utf-8", xml_declaration=True)
        self.send_response(200)
        self.send_header("Content-Type", "application/xml; charset=UTF-8")
        self.send_header("Content-Length", str(len(out)))
        self.end_headers()
        self.wfile.write(out)


def main():
    ap = argparse.ArgumentParser(description="ORCA API stand-in")
    ap.add_argument("--port", type=int, default=18080)
    ap.add_argument("--user", default="ormaster")
    ap.add_argument("--key", default="ormaster")
    ap.add_argument("--data", default=os.path.join(os.path.dirname(os.path.abspath(__file__)), "orca_patients.json"))
    a = ap.parse_args()
    with open(a.data, encoding="utf-8") as f:
        data.update(json.load(f))
    srv = ThreadingHTTPServer(("127.0.0.1", a.port), Handler)
    srv.auth = base64.b64encode((a.user + ":" + a.key).encode("utf-8")).decode("ascii")
    print("ORCA stand-in on http://127.0.0.1:%d" % a.port, flush=True)
    srv.serve_forever()


if __name__ == "__main__":
    main()
