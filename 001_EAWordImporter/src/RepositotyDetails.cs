namespace EAWordImporter
{
    /// <summary>
    /// One object of the target package's tree as the import caches it: a model, a package or an
    /// element, with its name, kind ("otModel", "otPackage", "otElement") and GUID.
    /// </summary>
    public class RepositotyDetails
    {
        public EA.Element Eletype { get; set; }
        public EA.Package Pactype { get; set; }
        public string ObjName { get; set; }
        public string ObjType { get; set; }
        public string ObjGuid { get; set; }
        public int ObjMethdCount { get; set; }
    }
}
