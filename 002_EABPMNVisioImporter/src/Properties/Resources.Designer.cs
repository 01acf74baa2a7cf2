namespace EABPMNVisioImporter.Properties
{
    /// <summary>
    /// The add-in's resources: the map from the BPMN stencil's masters to BPMN 2.0 stereotypes and
    /// the stereotypes with the object types they apply to (XML text).
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("EABPMNVisioImporter.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static string BPMNMapping => ResourceManager.GetString("BPMNMapping");

        internal static string EAStereotypes => ResourceManager.GetString("EAStereotypes");
    }
}
