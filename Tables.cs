/*
 * Persists lists of fetched records as XML files beside the executable. SaveTable<T> does the
 * loading, saving and clearing. Each subclass supplies only its file name, exposes the shared list
 * and adds one lookup.
 */
namespace Prescription
{
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using System.Windows.Forms;
    using System.Xml.Serialization;

    /// <summary>
    /// 取得データリストの保存・読込(実行ファイルと同じフォルダのXMLファイル)
    /// </summary>
    public abstract class SaveTable<T>
    {
        /// <summary>
        /// ReLoad and Clear empty this list in place, so references taken from the exposed list
        /// properties stay live across reloads.
        /// </summary>
        protected List<T> list = new List<T>();

        protected abstract string FileName { get; }

        private string FilePath
        {
            get { return Path.Combine(Application.StartupPath, FileName); }
        }

        public void ReLoad()
        {
            list.Clear();
            // With no file the list is left empty.
            if (File.Exists(FilePath))
            {
                using (StreamReader sr = new StreamReader(FilePath, Encoding.UTF8))
                {
                    list.AddRange((List<T>)new XmlSerializer(typeof(List<T>)).Deserialize(sr));
                }
            }
        }

        public void Save()
        {
            // Overwrites the whole file with the current list.
            using (StreamWriter sw = new StreamWriter(FilePath, false, Encoding.UTF8))
            {
                new XmlSerializer(typeof(List<T>)).Serialize(sw, list);
            }
        }

        public void Clear()
        {
            list.Clear();
        }
    }

    public class ShohouTable : SaveTable<ShohouResult>
    {
        protected override string FileName { get { return "ShohouTable.xml"; } }

        public List<ShohouResult> ShohouList { get { return list; } }

        public ShohouResult GetDataFromPrescript(string sPrescriptionId)
        {
            // Find returns the first match, or null when there is none.
            return list.Find(sr => sr.PrescriptionId == sPrescriptionId);
        }
    }

    public class ShikakuTable : SaveTable<Shikaku>
    {
        protected override string FileName { get { return "ShikakuTable.xml"; } }

        public List<Shikaku> ShikakuList { get { return list; } }

        public Shikaku GetPtData(string sHBango, string sKigo, string sBango, string sEda)
        {
            // FindLast makes the most recently added entry win when several share the same
            // insurance numbers.
            return list.FindLast(sk => sk.H_bango == sHBango && sk.Kigo == sKigo && sk.Bango == sBango && sk.EdaBan == sEda);
        }
    }

    public class ChofukuCheckTable : SaveTable<ChofukuCheck>
    {
        protected override string FileName { get { return "ChofukuCheckTable.xml"; } }

        public List<ChofukuCheck> ChofukuCheckList { get { return list; } }

        public ChofukuCheck GetChofukuFromUUID(string sUUID)
        {
            return list.Find(cfc => cfc.UUID == sUUID);
        }
    }
}
