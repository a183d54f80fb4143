/*
 * Helpers over lists of Shomeisha objects: a linear ID lookup, an append, and filling a WinForms
 * combo box whose selection is chosen by matching IDString() against a given ID.
 */
using System;
using System.Collections.Generic;

namespace Prescription
{
    /// <summary>
    /// ディクショナリー　Utility
    /// </summary>
    static class DicUty
    {
        /// <summary>
        /// リストに指定したIDが含まれるか確認
        /// </summary>
        /// <param name="list"></param>
        /// <param name="id"></param>
        /// <returns>含まれていればtrue</returns>
        public static bool ListContainsKey(List<Shomeisha> list, string id)
        {
            // Linear scan that stops at the first element whose ID equals id; an empty list gives
            // false.
            foreach (Shomeisha temp in list)
            {
                if (temp.ID.Equals(id))
                {
                    return true;
                }
            }
            return false;
        }

        public static void Add(List<Shomeisha> list, String id, String name)
        {
            list.Add(new Shomeisha(id, name));
        }

        public static void InitComboShomeisha(List<Shomeisha> list, System.Windows.Forms.ComboBox cb, string sInitID)
        {
            cb.Items.Clear();

            Shomeisha sSelectItem = null;

            foreach (Shomeisha work in list)
            {
                cb.Items.Add(work);

                // If several items match, the last one wins; with no match SelectedItem is set to
                // null, leaving nothing selected.
                if (work.IDString() == sInitID)
                {
                    sSelectItem = work;
                }
            }

            cb.SelectedItem = sSelectItem;
        }
    }
}
