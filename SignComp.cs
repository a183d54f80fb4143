/*
 * Maps signing-module choices to fixed numbers; no value is shared between the local and remote
 * sets.
 */
namespace Prescription
{
    /// <summary>
    /// 署名モジュール(ローカル署名)：設定画面の署名モジュール選択のインデックス
    /// </summary>
    public enum SignComp
    {
        HPKI = 1,
        MS = 9,
    }

    /// <summary>
    /// 署名モジュール(リモート署名)：設定画面の署名モジュール選択のインデックス
    /// </summary>
    public enum RemoteComp
    {
        FP_MYSECURE2 = 2,
        FP_DESKTOP = 3,
        FP_MOBILE = 4,
        MD_SOLUTION = 7,
        MD_MEDIS = 10,
    }
}
