/*
 * Shared helpers for the pages: a database connection string, a routine that drops the domain
 * prefix from a Windows user name, and menu setup. The menu setup points two Xml controls at XML
 * data and XSLT transform files, and picks the activity menu by the user's role.
 */
using System;
using System.Web.UI.WebControls;
using System.Xml;
using Microsoft.VisualBasic;

namespace Prescription {
    sealed internal class Common {
        
        public const string mConnectionString = "server=(local);uid=sa;pwd=<password>;database=Prescription";
        public static object StripDomain(string sUserName) {
            int nPos = Strings.InStr(sUserName, @"\", CompareMethod.Binary);
            return Strings.Mid(sUserName, nPos + 1);
        }
        public static void SetupMenus(System.Web.UI.WebControls.Xml xmlActivities, System.Web.UI.WebControls.Xml xmlActions, System.Security.Principal.IPrincipal User) {

            /******** Setup Action Menu ********/
            xmlActions.DocumentSource = "xml/actions.xml";
            xmlActions.TransformSource = "xml/actions.xslt";
            /****** End Action Menu Setup ******/

            /***** Setup Activity Menu ******/
            if (User.IsInRole(@"MITARIO\Hire Administrators")) {
                xmlActivities.DocumentSource = "xml/activities.xml";
                xmlActivities.TransformSource = "xml/activities.xslt";
            }
            else if (User.IsInRole(@"MITARIO\Manager")) {
                xmlActivities.DocumentSource = "xml/manager.xml";
                xmlActivities.TransformSource = "xml/activities.xslt";
            }
            else if (User.IsInRole(@"MITARIO\Human Resources")) {
                xmlActivities.DocumentSource = "xml/hr.xml";
                xmlActivities.TransformSource = "xml/activities.xslt";
            }
            else if (User.IsInRole(@"MITARIO\Interviewer")) {
                xmlActivities.DocumentSource = "xml/interviewer.xml";
                xmlActivities.TransformSource = "xml/activities.xslt";
            }
            /***** End Activity Menu Setup ******/
        }
    }
}
