/*
 * Wrapped in using, it logs a start line, then an end line and the elapsed time on Dispose, but
 * only while ChkTrace is true in its SetDoc's appSettings.
 */
namespace Prescription
{
	using System.Diagnostics;

    /// <summary>
    /// サブルーチンの開始～終了ログ
    /// usintするだけでその間のログ記録・処理時間がログ出力される
    /// </summary>
    public class WriteTrace : System.IDisposable
    {
        private SetDoc sd = new SetDoc();
        private Stopwatch sw = new Stopwatch();
        private string MethodName = "";
        public WriteTrace(string name = "")
        {
            if (sd.appSettings.ChkTrace)
            {
                MethodName = name;
                TraceLog.Write(MethodName + "　開始");
                sw.Start();
            }
        }

        public void Dispose()
        {
            // ChkTrace is read again here; if it became true after construction, the name logged
            // is empty and the stopwatch, never started, reports zero.
            if (sd.appSettings.ChkTrace)
            {
                sw.Stop();
                TraceLog.Write(MethodName + "　終了");
                TraceLog.Write(MethodName + "　経過時間：" + sw.Elapsed.ToString());
            }
        }
    }
}
