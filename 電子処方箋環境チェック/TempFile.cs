namespace 電子処方箋環境チェック
{
    /// <summary>
    /// Copies an existing file into the user's temp folder and deletes the copy on Dispose, so a
    /// caller can hand the copy to other code and leave the source file untouched.
    /// </summary>
    public class TempFile : System.IDisposable
    {
        public string path;
        public TempFile(string sMotoFile)
        {
            this.path = "";
            try
            {
                // A missing source is not an error: path stays empty and Dispose then finds no
                // file, so nothing is deleted.
                if (System.IO.File.Exists(sMotoFile))
                {
                    // Each copy gets a new empty temp file of its own, so no other copy or file is
                    // overwritten or later deleted; overwrite is on to fill that empty file.
                    this.path = System.IO.Path.GetTempFileName();
                    System.IO.File.Copy(sMotoFile, this.path, true);
                }
            }
            catch (System.Exception ex)
            {
                // The temp file made for a copy that failed is removed, as no caller disposes it.
                this.Dispose();
                // Only the message is carried over, so the caller gets a plain Exception without
                // the original type or stack.
                throw new System.Exception(ex.Message);
            }
        }
        public void Dispose()
        {
            if (System.IO.File.Exists(this.path))
            {
                System.IO.File.Delete(this.path);
            }
        }
    }
}
