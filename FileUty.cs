/*
 * Backs up, relocates and prunes files for the import and request flows, driven by settings on
 * SetDoc.appSettings. Backup and the three-argument Move both prune old backups, create the
 * subfolder under BackupDir on demand and then write or copy into it. Move then clears a
 * same-named temp copy and, unless told not to, removes the matching res_/req_ files from ResDir
 * through DelResFile. Every public method catches its exceptions and reports them to ErrorLog
 * instead of throwing.
 */
using System;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.IO;

namespace Prescription
{
    /// <summary>
    /// File関連をまとめたUtility
    /// </summary>
    static class FileUty
    {
        #region バックアップファイル作成　
        /// <summary>
        /// バックアップファイルを作成する リクエスト処理とレセプト取込処理で使用
        /// </summary>
        /// <param name="sd"></param>
        /// <param name="sFileName"></param>
        /// <param name="XDoc"></param>

        public static void Backup(SetDoc sd, string sSubFolder, string sFileName, XDocument XDoc, System.Text.Encoding enc, string sTraceLogMes)
        {
            try
            {

                // With ChkBackup off nothing is written, pruned or logged.
                if (sd.appSettings.ChkBackup)
                {
                    //古い履歴を削除
                    DelOldBackup((int)sd.appSettings.DelBackup * -1, sd.appSettings.BackupDir);
                    //サブフォフォルダ追加
                    if (!System.IO.Directory.Exists(System.IO.Path.Combine(sd.appSettings.BackupDir, sSubFolder)))
                    {
                        System.IO.Directory.CreateDirectory(System.IO.Path.Combine(sd.appSettings.BackupDir, sSubFolder));
                    }
                    // Three-part Combine gives BackupDir\sSubFolder\sFileName; an existing file of
                    // that name is overwritten by the writer.
                    string sFile = System.IO.Path.Combine(sd.appSettings.BackupDir, sSubFolder, sFileName);


                    using (XmlTextWriter wr = new XmlTextWriter(sFile, enc))
                    {
                        XDoc.Save(wr);

                        if (sd.appSettings.ChkTrace)
                        {
                            TraceLog.Write(sTraceLogMes + "[" + sFile + "]");
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ErrorLog.Write("ファイルバックアップエラー", e);
            }
        }

        public static void Move(SetDoc sd, string sFilePath, string sSubFolder, bool bFlg = false)
        {
            try
            {
                //indir取込確定したファイルを次で退避する
                //本番にする用にどのファイルを使ったか履歴を残しておく必要があるため SetDoc.htOperateBackPath["RSFD"];
                //Backupdir => csv_in_res_BACK  res⇒back変更
                //例 c:/RECEDATA/csv_in_res_BACK/res_xxxxxxx.csv
                //                              res_xxxxxxx.zip
                //                              req_xxxxxxx.csv


                if (sd.appSettings.ChkBackup && System.IO.File.Exists(sFilePath))
                {
                    //古い履歴を削除
                    DelOldBackup((int)sd.appSettings.DelBackup * -1, sd.appSettings.BackupDir);

                    // The source is copied with overwrite, not moved, into BackupDir\sSubFolder
                    // under its own name; the original stays for DelResFile below. A missing
                    // source skips the backup step but not the cleanup that follows.
                    string sMvtDir = System.IO.Path.Combine(sd.appSettings.BackupDir, sSubFolder);

                    if (!System.IO.Directory.Exists(sMvtDir))
                    {
                        System.IO.Directory.CreateDirectory(System.IO.Path.Combine(sd.appSettings.BackupDir, sSubFolder));
                    }

                    string sFileMove = System.IO.Path.Combine(sMvtDir, System.IO.Path.GetFileName(sFilePath));
                    System.IO.File.Copy(sFilePath, sFileMove, true);
                }

                // Any file in the user temp folder with the same name as the source is deleted,
                // whether or not a backup was taken.
                string sBackFilePath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetFileName(sFilePath));
                if (System.IO.File.Exists(sBackFilePath))
                {
                    System.IO.File.Delete(sBackFilePath);
                }

                // インポート元フォルダのファイルを削除
                if (!bFlg)
                {
                    // Passing bFlg true keeps the source and its paired res_/req_ files in ResDir.
                    DelResFile(sFilePath, sd.appSettings.ResDir, sd.appSettings.ChkResSave);
                }

            }
            catch (Exception e)
            {
                ErrorLog.Write("ファイル退避エラー" + "\r\n" + e.Message + "\r\nファイル名[" + sFilePath + "]", e);
            }
        }

        public static void Move(string sOldPath, string sNewPath)
        {
            try
            {
                // Copy with overwrite then delete, so an existing target is replaced; if the copy
                // fails the source is untouched, and if the delete fails both copies remain, with
                // the error only logged.
                System.IO.File.Copy(sOldPath, sNewPath, true);

                System.IO.File.Delete(sOldPath);
            }
            catch (Exception e)
            {
                ErrorLog.Write("ファイル移動エラー" + "\r\n" + e.Message + "\r\nファイル名[" + sNewPath + "]", e);
            }
        }
        #endregion

        #region ファイル削除（リソースフォルダ）
        /// <summary>
        /// 取込み完了後において不要なリソースフォルダ内のファイルを削除する
        /// </summary>
        /// <param name="sResFilePath"></param>
        /// <param name="sResFolder"></param>
        public static bool DelResFile(string sResFilePath, string sResFolder, bool bChkSave)
        {
            bool bRet = true;

            try
            {
                // When ChkResSave is set and Program.bAPI is true, nothing is deleted and the call
                // reports success.
                if (bChkSave && Program.bAPI)
                {
                    return true;
                }
                string sResFileName = System.IO.Path.GetFileNameWithoutExtension(sResFilePath);
                // Both the res_ name and its req_ counterpart are targets, compared without
                // extension: res_001.csv matches res_001.zip and req_001.csv in sResFolder.
                // Replace changes every occurrence of res_ in the name.
                string sCompFileName = sResFileName.Replace("res_", "req_");

                string[] sWorkFileArray = System.IO.Directory.GetFiles(sResFolder);

                foreach (string file in sWorkFileArray)
                {
                    string sWorkFileName = System.IO.Path.GetFileNameWithoutExtension(file);

                    if (sCompFileName == sWorkFileName  || sResFileName == sWorkFileName)
                    {
                        string sResFile = file;
                        // A failed delete of one file is logged and turns the result false, but
                        // the loop continues with the remaining files.
                        try
                        {
                            System.IO.File.Delete(sResFile);
                        }
                        catch (Exception ex1)
                        {
                            bRet = false;
                            ErrorLog.Write(sResFile + " ファイル削除時にエラーがありました。詳細はログファイルを参照下さい", ex1);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                bRet = false;
                ErrorLog.Write("ファイル削除時にエラーがありました。詳細はログファイルを参照下さい", e);
            }

            return bRet;
        }

        /// <summary>
        /// 前日以前のファイルは不要なので削除
        /// </summary>
        /// <param name="sResFolder"></param>
        /// <returns></returns>
        public static bool DelResFile(string sResFolder)
        {
            bool bRet = true;

            try
            {
                // Cutoff is yesterday at 00:00, so a file last written at or before that moment is
                // removed while one written later yesterday survives. Only the top level of
                // sResFolder is scanned.
                DateTime dt = DateTime.Today.AddDays(-1);

                DirectoryInfo di = new DirectoryInfo(sResFolder);

                //フォルダ中のファイル取得
                foreach (FileInfo fi in di.GetFiles())
                {
                    //最終更新日時が指定した日数経過していたら削除
                    if (fi.LastWriteTime <= dt)
                    {
                        fi.Delete();
                    }
                }
            }
            catch (Exception ex)
            {
                bRet = false;
                ErrorLog.Write("ファイル削除時にエラーがありました。詳細はログファイルを参照下さい", ex);
            }

            return bRet;
        }
        #endregion

        #region ファイル削除（バックアップフォルダ）
        /// <summary>
        /// 古いバックアップファイルを削除する
        /// </summary>
        /// <param name="deldate"></param>
        /// <param name="sBackupDir"></param>
        private static void DelOldBackup(double deldate, string sBackupDir)
        {
            try
            {
                //日付を取得
                DateTime dt = DateTime.Today.AddDays(deldate);

                // deldate arrives negated from the callers, so a DelBackup of 30 sets the cutoff
                // to today's midnight minus 30 days; files at or before it are deleted in
                // BackupDir and all its subfolders. A DelBackup of 0 makes the cutoff today's
                // midnight.
                DirectoryInfo di = new DirectoryInfo(sBackupDir);

                //フォルダ中のファイル取得
                foreach (FileInfo fi in di.GetFiles("*", SearchOption.AllDirectories))
                {
                    //最終更新日時が指定した日数経過していたら削除
                    if (fi.LastWriteTime <= dt)
                    {
                        fi.Delete();
                    }
                }
            }
            catch (Exception e)
            {
                // Pruning failures are only logged, so Backup and Move still go on to write their
                // new file.
                ErrorLog.Write("ファイル削除エラー", e);
            }

        }
        #endregion
    }
}
