#!/usr/bin/env python3
"""Stand-in for the online eligibility terminal's file interface, which carries the national
e-prescription service. It is not the service: it watches the request folder, answers each
`<kind>req_<id>.xml` with `<kind>res_<id>.xml` in the response folder, and keeps what it was sent
(registered prescriptions) in a state folder of its own, so that later requests are answered
from it. A request it cannot read gets an error answer.

    python3 stubs/terminal.py --req REQDIR --res RESDIR [--state DIR] [--consent FILE]
    python3 stubs/terminal.py [--state DIR] --dispense PRESCRIPTION_ID [--pharmacy NAME]
"""
import argparse, base64, json, os, random, re, sys, time
import xml.etree.ElementTree as ET
from datetime import datetime


def decode_xml(data):
    """Parses request bytes in the encoding the XML declaration names (UTF-8 or Shift_JIS)."""
    m = re.match(rb'<\?xml[^>]*encoding=["\']([^"\']+)', data)
    enc = m.group(1).decode() if m else "utf-8"
    text = data.decode(enc)
    return ET.fromstring(re.sub(r'^\s*<\?xml[^>]*\?>', '', text)), enc


def text(el, name):
    found = el.find(name) if el is not None else None
    return (found.text or "") if found is not None else ""


def csv_records(csv):
    """Prescription CSV records: {record number: [fields of each line]}."""
    recs = {}
    for line in csv.replace("\r\n", "\n").split("\n"):
        v = line.strip().split(",")
        if v[0].isdigit():
            recs.setdefault(v[0], []).append(v)
    return recs


def field(recs, rec, i):
    rows = recs.get(rec) or [[]]
    return rows[0][i] if len(rows[0]) > i else ""


def make_pdf(lines):
    """A one-page A4 PDF (bytes) showing the lines; Japanese through the standard CID font
    HeiseiKakuGo-W5 (UniJIS-UCS2-H), which a viewer substitutes, so nothing is embedded."""
    ops = ["BT /F1 11 Tf 50 800 Td 16 TL"] + ["<%s> Tj T*" % ln.encode("utf-16-be").hex() for ln in lines] + ["ET"]
    stream = "\n".join(ops).encode()
    objs = [b"<< /Type /Catalog /Pages 2 0 R >>",
            b"<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
            b"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 5 0 R >> >> /Contents 4 0 R >>",
            b"<< /Length %d >>\nstream\n" % len(stream) + stream + b"\nendstream",
            b"<< /Type /Font /Subtype /Type0 /BaseFont /HeiseiKakuGo-W5 /Encoding /UniJIS-UCS2-H /DescendantFonts [6 0 R] >>",
            b"<< /Type /Font /Subtype /CIDFontType0 /BaseFont /HeiseiKakuGo-W5 /CIDSystemInfo << /Registry (Adobe) /Ordering (Japan1) /Supplement 2 >> /FontDescriptor 7 0 R /DW 1000 /W [1 95 500 231 632 500] >>",
            b"<< /Type /FontDescriptor /FontName /HeiseiKakuGo-W5 /Flags 4 /FontBBox [-92 -250 1010 922] /ItalicAngle 0 /Ascent 880 /Descent -120 /CapHeight 737 /StemV 93 >>"]
    out, offs = b"%PDF-1.4\n", []
    for i, o in enumerate(objs, 1):
        offs.append(len(out))
        out += b"%d 0 obj\n" % i + o + b"\nendobj\n"
    xref = len(out)
    out += b"xref\n0 %d\n0000000000 65535 f \n" % (len(objs) + 1) + b"".join(b"%010d 00000 n \n" % x for x in offs)
    return out + b"trailer\n<< /Size %d /Root 1 0 R >>\nstartxref\n%d\n%%%%EOF\n" % (len(objs) + 1, xref)


class Terminal:
    def __init__(self, state):
        self.state = state
        os.makedirs(state, exist_ok=True)
        self.path = os.path.join(state, "prescriptions.json")
        self.load()

    def load(self):
        """Reads the kept prescriptions again (dispensings recorded by --dispense meanwhile)."""
        self.rx = json.load(open(self.path, encoding="utf-8")) if os.path.exists(self.path) else []

    def save(self):
        with open(self.path, "w", encoding="utf-8") as f:
            json.dump(self.rx, f, ensure_ascii=False, indent=1)

    def insured(self, body):
        return [v for n, v in self.insured_out(body)]

    def find(self, pid):
        return next((p for p in self.rx if p["id"] == pid), None)

    def payload_csv(self, body):
        """The prescription CSV carried as Base64 of the CSV itself, or of the signed prescription XML
        (one Record element a CSV line)."""
        data = base64.b64decode(text(body, "PrescriptionInformation"))
        if data.lstrip().startswith(b"<"):
            return "\n".join(r.text or "" for r in decode_xml(data)[0].iter("Record"))
        return data.decode("utf-8")

    # --- kinds -------------------------------------------------------------
    def com01(self, hosp, body):
        return []

    def dmp01(self, hosp, body):
        return []

    def dmp02(self, hosp, body):
        """Duplicate check: each drug of the new prescription that a registered prescription of
        the same insured person already holds, with that prescription's date."""
        recs = csv_records(self.payload_csv(body))
        codes = {r[5] for r in recs.get("201", []) if len(r) > 6}
        own, consent = text(body, "OwnInstitutionCheck") == "1", text(body, "ConsentFlag") == "1"
        dup = ET.Element("DuplicateList")
        for p in self.rx:
            if p["status"] != "registered" or p["insured"] != self.insured(body):
                continue
            if p["hosp"] == hosp and not own:
                continue
            for d in p["drugs"]:
                if d["code"] in codes:
                    e = ET.SubElement(dup, "Duplicate")
                    for n, v in (("DrugCode", d["code"]), ("DrugName", d["name"]),
                                 ("Amount", d.get("amount", "")), ("Unit", d.get("unit", "")), ("PrescriptionDate", p["date"]),
                                 ("MedicalInstitutionName", p["hospname"] if consent else "")):
                        ET.SubElement(e, n).text = v
        return self.insured_out(body) + [("PatientId", field(recs, "11", 1)),
                                         ("Name", field(recs, "11", 2)), dup]

    def insured_out(self, body):
        return [(n, text(body, n)) for n in ("InsurerNumber", "InsuredCardSymbol",
                                              "InsuredIdentificationNumber", "InsuredBranchNumber")]

    def pir01(self, hosp, body):
        """Registration: keeps the prescription and issues its ID and access code."""
        csv = self.payload_csv(body)
        recs = csv_records(csv)
        p = {"id": "%020d" % random.randrange(10 ** 19, 10 ** 20), "access": "%04d" % random.randrange(10000),
             "hosp": hosp, "hospname": field(recs, "1", 4), "insured": self.insured(body),
             "patient": field(recs, "11", 1), "name": field(recs, "11", 2), "date": field(recs, "51", 1),
             "status": "registered", "payload": text(body, "PrescriptionInformation"),
             "drugs": [{"code": r[5], "name": r[6], "amount": r[7] if len(r) > 7 else "", "unit": r[9] if len(r) > 9 else ""}
                       for r in recs.get("201", []) if len(r) > 6]}
        self.rx.append(p)
        self.save()
        return self.registered(p)

    def registered(self, p):
        return [("PrescriptionId", p["id"]), ("AccessCode", p["access"]), ("PatientId", p["patient"]),
                ("Name", p["name"]), ("PrescriptionDate", p["date"])]

    def kept(self, pid, status, what):
        """The kept prescription with this ID, which must be in the given state for `what`."""
        p = self.find(pid)
        if p is None:
            raise ServiceError("EPSE1001", "処方箋IDが登録されていません[%s]" % pid)
        if p["status"] != status:
            raise ServiceError("EPSE1002", "%sできない処方箋です(%s)[%s]" % (what, p["status"], pid))
        return p

    def pir02(self, hosp, body):
        """Cancel: a registered prescription becomes cancelled."""
        p = self.kept(text(body, "PrescriptionId"), "registered", "取消")
        p["status"] = "cancelled"
        self.save()
        return [("PrescriptionId", p["id"])]

    def pir03(self, hosp, body):
        """Change: a new prescription (new ID and access code) replaces the registered one."""
        old = self.kept(text(body, "PrescriptionId"), "registered", "変更")
        items = self.pir01(hosp, body)
        old["status"], self.rx[-1]["replaces"] = "changed", old["id"]
        self.save()
        return items

    def pir04(self, hosp, body):
        """Undo a cancel: the cancelled prescription is registered again."""
        p = self.kept(text(body, "PrescriptionId"), "cancelled", "取消の取消")
        p["status"] = "registered"
        self.save()
        return [("PrescriptionId", p["id"])]

    def pir05(self, hosp, body):
        """Undo a change: the prescription the change issued goes, the one it replaced comes back."""
        new = self.kept(text(body, "PrescriptionId"), "registered", "変更の取消")
        old_id = text(body, "OriginalPrescriptionId")
        if new.get("replaces") != old_id:
            raise ServiceError("EPSE1003", "変更元の処方箋IDが違います[%s]" % old_id)
        new["status"] = "withdrawn"
        self.find(old_id)["status"] = "registered"
        self.save()
        return [("PrescriptionId", old_id)]

    def pir06(self, hosp, body):
        """Copy: a one-page PDF of the kept prescription, as Base64."""
        p = self.kept(text(body, "PrescriptionId"), "registered", "控え取得")
        kept = ET.Element("MessageBody")
        ET.SubElement(kept, "PrescriptionInformation").text = p["payload"]
        recs = csv_records(self.payload_csv(kept))
        lines = ["処方箋控え", "処方箋ID: " + p["id"], "引換番号: " + p["access"],
                 "医療機関: " + p["hospname"], "患者: %s %s" % (p["patient"], p["name"]),
                 "交付年月日: " + p["date"], ""]
        for r in recs.get("201", []):
            if len(r) > 9:
                lines.append("RP%s  %s  %s%s" % (r[1], r[6], r[7], r[9]))
        return self.registered(p) + [("PrescriptionPdf", base64.b64encode(make_pdf(lines)).decode())]

    # --- dispensing results, prescription ID search, history/health-check PDFs, consent ---
    consent = []    # consent records (--consent): insured, name, medication/checkup "1", checkups

    def drr01(self, hosp, body):
        """Dispensing results of this institution's prescriptions: of one (PrescriptionId, with the
        dispensed contents) or of those issued in the period (StartDate..EndDate). Refill
        dispensings (after the first) only with RefillFlag 1; no dispensing yet: an empty type."""
        pid = text(body, "PrescriptionId")
        if pid:
            found = [p for p in self.rx if p["id"] == pid and p["hosp"] == hosp]
            if not found:
                raise ServiceError("EPSE1001", "該当する処方箋がありません")
        else:
            found = [p for p in self.rx if p["hosp"] == hosp and text(body, "StartDate") <= p["date"] <= text(body, "EndDate")]
        refill = text(body, "RefillFlag") == "1"
        lst = ET.Element("DispensingResultList")
        for p in found:
            for d in [d for d in p.get("dispensing", []) if refill or d["refill"] == 0] or [{}]:
                e = ET.SubElement(lst, "DispensingResult")
                for n, v in (("PrescriptionId", p["id"]), ("PrescriptionDate", p["date"]), ("PatientId", p["patient"]),
                             ("Name", p["name"]), ("DispensingResultType", d.get("type", "")),
                             ("DispensingDate", d.get("date", "")), ("PharmacyName", d.get("pharmacy", "")),
                             ("ConveyedMatter", d.get("conveyed", "")), ("RefillCount", str(d.get("refill", "")))):
                    ET.SubElement(e, n).text = v
                if pid and d:
                    ET.SubElement(e, "DispensingInformation").text = d["payload"]
        return [lst]

    def pir07(self, hosp, body):
        """Prescription ID search: the prescriptions held for the insured person, issued in the period."""
        lst = ET.Element("PrescriptionList")
        for p in self.rx:
            if p["insured"] == self.insured(body) and text(body, "StartDate") <= p["date"] <= text(body, "EndDate"):
                e = ET.SubElement(lst, "Prescription")
                for n, v in (("PrescriptionId", p["id"]), ("MedicalInstitutionName", p["hospname"]),
                             ("PrescriptionDate", p["date"]), ("PrescriptionStatus", STATUS.get(p["status"], p["status"])),
                             ("PatientId", p["patient"]), ("Name", p["name"])):
                    ET.SubElement(e, n).text = v
        return self.insured_out(body) + [lst]

    def person(self, body, flag):
        """The consent record of the insured person; no record or no such consent: an error."""
        c = next((c for c in self.consent if c["insured"] == self.insured(body)), None)
        if not c or c.get(flag) != "1":
            raise ServiceError(NO_CONSENT, "閲覧同意がありません")
        return c

    def pdf01(self, hosp, body):
        """Medication history PDF: the drugs of the person's registered prescriptions in the period."""
        c = self.person(body, "medication")
        rows = ["%s %s %s %s" % (p["date"], p["hospname"], d["code"], d["name"]) for p in self.rx
                if p["status"] == "registered" and p["insured"] == self.insured(body)
                and text(body, "StartDate") <= p["date"] <= text(body, "EndDate") for d in p["drugs"]]
        if not rows:
            raise ServiceError(NO_DATA, "薬剤情報がありません")
        head = ["薬剤情報 " + c["name"], " ".join(self.insured(body)),
                "期間 %s-%s 種別 %s 区分 %s" % (text(body, "StartDate"), text(body, "EndDate"), text(body, "ViewType"), text(body, "Classification")), ""]
        return self.insured_out(body) + [("PdfData", base64.b64encode(make_pdf(head + rows)).decode())]

    def pdf02(self, hosp, body):
        """Health check PDF: the person's recorded health checks."""
        c = self.person(body, "checkup")
        if not c.get("checkups"):
            raise ServiceError(NO_DATA, "特定健診情報がありません")
        rows = ["%s 身長 %s 体重 %s 血圧 %s HbA1c %s" % (k["date"], k["height"], k["weight"], k["bp"], k["hba1c"]) for k in c["checkups"]]
        head = ["特定健診情報 " + c["name"], " ".join(self.insured(body)), "区分 " + text(body, "Classification"), ""]
        return self.insured_out(body) + [("PdfData", base64.b64encode(make_pdf(head + rows)).decode())]

    def cns01(self, hosp, body):
        """Consent as recorded for the person (not recorded: no consent)."""
        c = next((c for c in self.consent if c["insured"] == self.insured(body)), {})
        return self.insured_out(body) + [("Birthdate", text(body, "Birthdate")),
                                         ("InsuredCardClassification", text(body, "InsuredCardClassification")),
                                         ("PharmacistsInfoConsFlg", c.get("medication", "0")),
                                         ("SpecificHealthCheckupsInfoConsFlg", c.get("checkup", "0"))]

    KINDS = {"EPSsiCOM01": com01, "EPSsiDMP01": dmp01, "EPSsiDMP02": dmp02, "EPSsiPIR01": pir01,
             "EPSsiPIR02": pir02, "EPSsiPIR03": pir03, "EPSsiPIR04": pir04, "EPSsiPIR05": pir05, "EPSsiPIR06": pir06,
             "EPSsiPIR07": pir07, "EPSsiDRR01": drr01, "OQSsiPDF01": pdf01, "OQSsiPDF02": pdf02, "OQSsiCNS01": cns01}

    # --- files -------------------------------------------------------------
    def answer(self, req_path, res_dir):
        name = os.path.basename(req_path)
        kind, ident = name.split("req_", 1)
        data = open(req_path, "rb").read()
        enc, hosp, items = "utf-8", "", []
        try:
            self.load()
            root, enc = decode_xml(data)
            hosp = text(root.find("MessageHeader"), "MedicalInstitutionCode")
            ident = text(root.find("MessageHeader"), "ArbitraryFileIdentifier") or ident[:-4]
            items = [("ProcessingResultStatus", "1")] + self.KINDS[kind](self, hosp, root.find("MessageBody"))
        except ServiceError as e:
            items = [("ProcessingResultStatus", "2"), ("ProcessingResultCode", e.code),
                     ("ProcessingResultMessage", str(e))]
        except Exception as e:
            items = [("ProcessingResultStatus", "2"), ("ProcessingResultCode", "EPSE9999"),
                     ("ProcessingResultMessage", "要求を読めません: %s" % e)]
            ident = ident[:-4] if ident.endswith(".xml") else ident
        msg = ET.Element("XmlMsg")
        head = ET.SubElement(msg, "MessageHeader")
        for n, v in (("ProcessExecutionTime", datetime.now().strftime("%Y%m%d%H%M%S")),
                     ("MedicalInstitutionCode", hosp), ("ArbitraryFileIdentifier", ident)):
            ET.SubElement(head, n).text = v
        body = ET.SubElement(msg, "MessageBody")
        for it in items:
            if isinstance(it, tuple):
                ET.SubElement(body, it[0]).text = it[1]
            else:
                body.append(it)
        out = ('<?xml version="1.0" encoding="%s"?>' % enc + ET.tostring(msg, encoding="unicode")).encode(enc)
        res = os.path.join(res_dir, kind + "res_" + ident + ".xml")
        with open(res, "wb") as f:
            f.write(out)
        os.remove(req_path)
        return res


class ServiceError(Exception):
    def __init__(self, code, message):
        super().__init__(message)
        self.code = code


# result codes of the history/health-check PDFs (OnShikaku maps them to the ErrCode values)
NO_DATA, NO_CONSENT = "OQSW0001", "OQSW0002"
STATUS = {"registered": "登録済", "cancelled": "取消済", "changed": "変更済", "withdrawn": "取消済"}


def dispense(state, pid, pharmacy):
    """Stands in for a pharmacy: records a dispensing of the prescription as prescribed (the first,
    then refills) in the state folder; the running stand-in answers it with EPSsiDRR01."""
    t = Terminal(state)
    p = t.find(pid)
    if p is None:
        sys.exit("no such prescription: " + pid)
    n = len(p.setdefault("dispensing", []))
    p["dispensing"].append({"type": "1", "date": datetime.now().strftime("%Y%m%d"), "pharmacy": pharmacy,
                            "conveyed": "1", "refill": n, "payload": p["payload"]})
    t.save()


def main():
    ap = argparse.ArgumentParser()
    ap.add_argument("--req", required="--dispense" not in sys.argv)
    ap.add_argument("--res", required="--dispense" not in sys.argv)
    ap.add_argument("--state", default=os.path.join(os.path.dirname(os.path.abspath(__file__)), "state"))
    ap.add_argument("--consent", default=os.path.join(os.path.dirname(os.path.abspath(__file__)), "consent.json"))
    ap.add_argument("--dispense", metavar="PRESCRIPTION_ID")
    ap.add_argument("--pharmacy", default="スタンドイン薬局")
    a = ap.parse_args()
    if a.dispense:
        return dispense(a.state, a.dispense, a.pharmacy)
    t = Terminal(a.state)
    t.consent = json.load(open(a.consent, encoding="utf-8"))["persons"]
    for d in (a.req, a.res):
        os.makedirs(d, exist_ok=True)
    print("terminal stand-in: %s -> %s" % (a.req, a.res), flush=True)
    while True:
        for name in sorted(os.listdir(a.req)):
            path = os.path.join(a.req, name)
            # a file still being written is left for the next round
            if "req_" in name and name.endswith(".xml") and time.time() - os.path.getmtime(path) > 0.3:
                print("answered", t.answer(path, a.res), flush=True)
        time.sleep(0.2)


if __name__ == "__main__":
    main()
