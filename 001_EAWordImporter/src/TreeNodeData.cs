namespace EAWordImporter
{
    /// <summary>What a node of a repository tree stands for: its lock, ID, GUID and kind ("PACKAGE", "ELEMENTS" or "DIAGRAM").</summary>
    public class TreeNodeData
    {
        public bool m_bIsLocked;
        public int m_iID;
        public string m_sGUID;
        public string m_TYPE;
    }
}
