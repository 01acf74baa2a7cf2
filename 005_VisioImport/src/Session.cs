namespace VisioImport
{
    /// <summary>
    /// The add-in's state for the running import: which import writes the logs, and whether the
    /// import log is kept.
    /// </summary>
    static class Session
    {
        public static Globals.ImportType CurrentImport { get; set; }
        public static bool LogFile { get; set; }
    }
}
