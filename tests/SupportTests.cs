/*
 * Checks helper classes without a terminal: settings written by Helpers.NewSetting and read back
 * by SetDoc, the first-error rule of ErrCode, mode-number membership in ModUty, save and reload of
 * the three data tables, and the date helpers in StrUty.
 */
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace Prescription.Tests
{
    /// <summary>設定・エラーコード・モード・取得データリスト・日付規則</summary>
    public class SupportTests
    {
        [Fact]
        public void SettingsRoundTripKeepsKeyEncryptedAndSignerList()
        {
            Helpers.NewSetting(s =>
            {
                s.Pass = "api-key-123";
                s.SSLPass = "";
                s.SetLastPin("9999");
                s.ShomeiList.Add(new Shomeisha("D001", "医師 太郎"));
                s.ReqDir = "/tmp/req";
            });
            // The raw settings file must not hold the API key or the last PIN as plain text, yet a
            // new SetDoc reads both back unchanged.
            string sFile = File.ReadAllText(SetDoc.SettingPath);
            Assert.DoesNotContain("api-key-123", sFile);
            Assert.DoesNotContain("9999", sFile);

            SetDoc sd = new SetDoc();
            Assert.Equal("api-key-123", sd.appSettings.Pass);
            Assert.Equal("", sd.appSettings.SSLPass);
            Assert.Equal("9999", sd.appSettings.GetLastPin());
            Assert.Equal("/tmp/req", sd.appSettings.ReqDir);
            Assert.True(DicUty.ListContainsKey(sd.appSettings.ShomeiList, "D001"));
            Assert.Equal("医師 太郎", sd.appSettings.ShomeiList[0].ToString());
        }

        [Fact]
        public void FirstErrorWinsAndItsMessageIsWritten()
        {
            Helpers.NewSetting();
            ErrCode.Init();
            Assert.Equal(ErrCode.CSVFILE_NOT_FOUND, ErrCode.SetErr(ErrCode.CSVFILE_NOT_FOUND, "x.csv"));
            // A later error does not replace the first: SetErr returns the code already held, and
            // Program.exeRtn stays at it.
            Assert.Equal(ErrCode.CSVFILE_NOT_FOUND, ErrCode.SetErr(ErrCode.TIME_OUT));
            Assert.Equal(ErrCode.CSVFILE_NOT_FOUND, Program.exeRtn);
            string sMes = File.ReadAllText(Path.Combine(System.Windows.Forms.Application.StartupPath, "ErrMes"));
            // The message file holds the first error's text with its argument appended after a
            // colon.
            Assert.Equal("処方内容CSVファイルが見つかりません:x.csv", sMes.Trim());
            // Init clears the held error so later tests start with none.
            ErrCode.Init();
            Assert.True(ErrCode.IsNoErr());
        }

        [Fact]
        public void ModeSetsOverlapAsDocumented()
        {
            // Mode numbers can belong to several sets at once, for example 5 is local and SOL but
            // not PIN, while 11 is SOL without being SOL remote.
            Assert.True(ModUty.isLOCAL(5) && ModUty.isSOL(5) && !ModUty.isPIN(5));
            Assert.True(ModUty.isPIN(1) && ModUty.isPIN(9) && ModUty.isLOCAL(9));
            Assert.True(ModUty.isIORemote(10) && !ModUty.isIORemote(5));
            Assert.True(ModUty.isSOLRemote(7) && ModUty.isSOL(11) && !ModUty.isSOLRemote(11));
            Assert.False(ModUty.isLOCAL(0) || ModUty.isSOL(0) || ModUty.isIORemote(12));
        }

        [Fact]
        public void TablesFindTheirRowsAndSurviveSaveAndReload()
        {
            ShohouTable syo = new ShohouTable();
            syo.ShohouList.Add(new ShohouResult { PtID = "P1", PrescriptionId = "ID1", HikaeFlg = true });
            ShikakuTable ons = new ShikakuTable();
            ons.ShikakuList.Add(new Shikaku { Name = "A", H_bango = "06123456", Kigo = "K", Bango = "1", EdaBan = "01" });
            ons.ShikakuList[0].KouhiList.Add(new Kouhi { FutanNo = "54136015" });
            ChofukuCheckTable chk = new ChofukuCheckTable();
            chk.ChofukuCheckList.Add(new ChofukuCheck { UUID = "U1", Result = "重複あり" });
            syo.Save(); ons.Save(); chk.Save();
            // Clear empties the lists in memory only, so lookups miss until ReLoad reads the saved
            // files back.
            syo.Clear(); ons.Clear(); chk.Clear();
            Assert.Null(syo.GetDataFromPrescript("ID1"));

            syo.ReLoad(); ons.ReLoad(); chk.ReLoad();
            Assert.True(syo.GetDataFromPrescript("ID1").HikaeFlg);
            Assert.Null(syo.GetDataFromPrescript("ID2"));
            Assert.Equal("54136015", ons.GetPtData("06123456", "K", "1", "01").KouhiList[0].FutanNo);
            // Patient lookup matches all four keys; changing only the last one finds nothing and
            // returns null.
            Assert.Null(ons.GetPtData("06123456", "K", "1", "02"));
            Assert.Equal("重複あり", chk.GetChofukuFromUUID("U1").Result);
        }

        [Fact]
        public void SearchAndConsentDatesFollowTheDateRules()
        {
            Assert.True(StrUty.IsDate("20260101"));
            Assert.False(StrUty.IsDate("20261301"));
            Assert.False(StrUty.IsDate(""));
            Assert.Equal("19800101", StrUty.GetSeireki("1980/01/01", "yyyyMMdd"));
            Assert.Equal("20190430", StrUty.GetSeireki("平成31年04月30日", "yyyyMMdd"));
            // Text that is not a date converts to an empty string instead of throwing.
            Assert.Equal("", StrUty.GetSeireki("x", "yyyyMMdd"));
        }
    }
}
