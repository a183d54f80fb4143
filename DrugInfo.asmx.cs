/*
 * Web service that reads drug and interaction rows from the Prescription database and returns them
 * as DataSets. List returns every drug ordered by ID, and Show returns the drugs matching one
 * name. GetInteractions resolves two names to IDs and then looks up their interaction in either
 * order. Each method builds its own adapters on the same connection string and keeps no state
 * between calls.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Xml.Serialization;
using Microsoft.VisualBasic.CompilerServices;
using System.Web.Services;

namespace Prescription {
    public class DrugInfo : System.Web.Services.WebService {
        
        private System.ComponentModel.Container components;
        
        public DrugInfo() {
            this.InitializeComponent();
        }
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
        }
        
        protected override void Dispose(bool disposing) {
        }
        
        [WebMethod()]
        public System.Data.DataSet List() {
            System.Data.SqlClient.SqlDataAdapter sqlAdapt;
            System.Data.DataSet dstData = new System.Data.DataSet();
            string sSQL = "Select * From tblDrugs ORDER BY DrugID";
            sqlAdapt = new System.Data.SqlClient.SqlDataAdapter(sSQL, "server=(local);uid=sa;pwd=<password>;database=Prescription");
            // Fill opens and closes the connection itself, and the rows land in the DataSet's
            // first table.
            sqlAdapt.Fill(dstData);
            return dstData;
        }
        
        [WebMethod()]
        public System.Data.DataSet Show(string sDrugName) {
            System.Data.SqlClient.SqlDataAdapter sqlAdapt;
            System.Data.DataSet dstData = new System.Data.DataSet();
            string sSQL = "Select * From tblDrugs WHERE DrugName=@DrugName ORDER BY DrugID";
            sqlAdapt = new System.Data.SqlClient.SqlDataAdapter(sSQL, "server=(local);uid=sa;pwd=<password>;database=Prescription");
            // The name is sent as a parameter; a null name becomes an empty string, which matches
            // only drugs whose name is empty.
            sqlAdapt.SelectCommand.Parameters.AddWithValue("@DrugName", sDrugName ?? string.Empty);
            sqlAdapt.Fill(dstData);
            return dstData;
        }

        [WebMethod()]
        public System.Data.DataSet GetInteractions(string sDrugName1, string sDrugName2) {
            System.Data.SqlClient.SqlDataAdapter sqlAdapt1;
            System.Data.SqlClient.SqlDataAdapter sqlAdapt2;
            System.Data.SqlClient.SqlDataAdapter sqlAdapt3;
            // Receives the interaction rows from the first query and, when that finds none, from
            // the reversed query as well.
            System.Data.DataSet dstData = new System.Data.DataSet();

            System.Data.DataSet dstDrugIDData1 = new System.Data.DataSet();
            System.Data.DataSet dstDrugIDData2 = new System.Data.DataSet();
            int DrugID1;
            int DrugID2;


            //Get DrugID's for Interaction Drugs
            string sSQL = "Select DrugID, DrugName From tblDrugs WHERE DrugName=@DrugName"; 
            sqlAdapt2 = new System.Data.SqlClient.SqlDataAdapter(sSQL, "server=(local);uid=sa;pwd=<password>;database=Prescription");
            sqlAdapt2.SelectCommand.Parameters.AddWithValue("@DrugName", sDrugName1 ?? string.Empty);
            sqlAdapt2.Fill(dstDrugIDData1);
            // An unknown name gives the ID -1, which no interaction row holds, so the result is an
            // empty table; when several share the name, the first row returned gives the ID.
            DrugID1 = dstDrugIDData1.Tables[0].Rows.Count > 0 ? Convert.ToInt32(dstDrugIDData1.Tables[0].Rows[0]["DrugID"]) : -1;

            // A separate adapter repeats the same lookup for the second name.
            sSQL = "Select DrugID, DrugName From tblDrugs WHERE DrugName=@DrugName";
            sqlAdapt3 = new System.Data.SqlClient.SqlDataAdapter(sSQL, "server=(local);uid=sa;pwd=<password>;database=Prescription");
            sqlAdapt3.SelectCommand.Parameters.AddWithValue("@DrugName", sDrugName2 ?? string.Empty);
            sqlAdapt3.Fill(dstDrugIDData2);
            // Same rule as the first drug.
            DrugID2 = dstDrugIDData2.Tables[0].Rows.Count > 0 ? Convert.ToInt32(dstDrugIDData2.Tables[0].Rows[0]["DrugID"]) : -1;

            //Get interaction data
            sSQL = "Select * From tblInteractions WHERE DrugID1='" + DrugID1 + "' AND DrugID2='" + DrugID2 + "' ORDER BY DrugID1";
            // Only the two resolved integer IDs go into this query text, tried first with the
            // first drug as DrugID1.
            sqlAdapt1 = new System.Data.SqlClient.SqlDataAdapter(sSQL, "server=(local);uid=sa;pwd=<password>;database=Prescription");
            sqlAdapt1.Fill(dstData);
            
            // Interaction rows may hold the pair in either order, so when the given order finds
            // nothing the reversed pair is queried. Fill adds those rows to the same default
            // table. For example, names resolving to 3 and 7 look first for (3,7), then for (7,3).
            if (dstData.Tables[0].Rows.Count == 0) {
                sSQL = "Select * From tblInteractions WHERE DrugID1='" + DrugID2 + "' AND DrugID2='" + DrugID1 + "' ORDER BY DrugID1";
                System.Data.SqlClient.SqlDataAdapter sqlAdapt4;
                sqlAdapt4 = new System.Data.SqlClient.SqlDataAdapter(sSQL, "server=(local);uid=sa;pwd=<password>;database=Prescription");
                sqlAdapt4.Fill(dstData);
            }

            // The DataSet holds one table, which is empty when neither order matches or when
            // either name was unknown.
            return dstData;
        }
    }
}
