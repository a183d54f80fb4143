/*
 * Sorts an integer mode into overlapping groups by fixed sets of values. isPIN (1, 9) is a subset
 * of isLOCAL (1, 5, 9), isSOLRemote (6–8) is a subset of isSOL, and isIORemote accepts 2–4 and 10.
 */
namespace Prescription {
    using System.Security.Cryptography.X509Certificates;
    using System.Windows.Forms;

    internal static class ModUty {

        // ＩＤＭ－ＩＯ接続時の送受信で日レセと通信するモードかどうか
        public static bool isIORemote(int iMode) {
            bool rc = false;
            // Modes 2–4 and 10 pass only this check; no other method here accepts them.
            if((iMode >= 2 && iMode <= 4) || iMode == 10) {
                rc = true;
            }
            return rc;
        }
        // レセコンと通信するモードかどうか
        public static bool isLOCAL(int iMode) {
            bool rc = false;
            switch(iMode) {
                case 1:
                case 9:
                // Mode 5 also passes isSOL, so the local and external groups overlap on it.
                case 5: 
                    rc = true;
                    break;
                default:
                    break;
            }
            return rc;
        }

        // ＰＩＮコード使用するモードかどうか
        public static bool isPIN(int iMode) {
            bool rc = false;
            // Every mode accepted here also passes isLOCAL.
            if(iMode == 1 || iMode == 9) {
                rc = true;
            }
            return rc;
        }

        // 署名付き送受信で日レセ、外部連携システムと通信するモードかどうか
        public static bool isSOLRemote(int iMode) {
            bool rc = false;
            if(iMode >= 6 && iMode <= 8) {
                rc = true;
            }
            return rc;
        }

        // 送受信で外部連携システムと通信するモードかどうか
        public static bool isSOL(int iMode) {
            bool rc = false;
            // This covers all of isSOLRemote (6-8), plus 5 and 11.
            if((iMode >= 5 && iMode <= 8) || iMode == 11) {
                rc = true;
            }
            return rc;
        }
        
    }
}
