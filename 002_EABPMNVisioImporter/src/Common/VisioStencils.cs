/*
 * Writes and reads a small XML document that names the default EA element, stereotype, connector
 * and diagram for a Visio stencil. Create emits one fixed document for the BPMN stencil and
 * ignores the instance's properties. Read takes the Stencil child of the root and copies its
 * attributes into a new object.
 */
using System.Diagnostics;
using System.Text;
using System.Xml.Linq;

namespace EABPMNVisioImporter.Common
{
    public class VisioStencils
    {
        public string Name { get; set; }
        public string DefaultElement { get; set; }
        public string DefaultConnector { get; set; }
        public string DefaultDiagram { get; set; }
        public string DefaultStereotype { get; set; }

        public string Create()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
            builder.Append("<VisioStencil>");
            builder.Append("<Documentation id=\"STENCEL\" name=\"Visio Stencil\" alias=\"Stencil\" version=\"\" notes=\"Visio Stencil to EA Types\" />");

            // The values are fixed literals: Activity, BPMN2.0::Activity, SequenceFlow and
            // BPMN2.0::Business Process. They are still passed through the escaping helper.
            builder.Append("<Stencil name=\"" + CommonUtilities.EscapeXmlSpecialCharacters("BPMN") + "\" defaultElement=\"" + CommonUtilities.EscapeXmlSpecialCharacters("Activity") + "\" defaultStereotype=\"" + CommonUtilities.EscapeXmlSpecialCharacters("BPMN2.0::Activity") + "\" defaultConnector=\"" + CommonUtilities.EscapeXmlSpecialCharacters("SequenceFlow") + "\" defaultDiagram=\"" + CommonUtilities.EscapeXmlSpecialCharacters("BPMN2.0::Business Process") + "\">");

            builder.Append("</Stencil>");

            builder.Append("</VisioStencil>");

            return builder.ToString();
        }
        public VisioStencils Read(string xml)
        {
            // Element returns only the first Stencil directly under the root, and the
            // Documentation element is skipped. If there is no Stencil, every property of the
            // returned object stays null. A missing attribute on an existing Stencil becomes an
            // empty string.
            XElement stencil = XElement.Parse(xml)
                              .Element("Stencil");
            VisioStencils visioStencils = new VisioStencils();
            if (stencil != null)
            {
                visioStencils.Name = stencil.Attribute("name") != null ? stencil.Attribute("name").Value : string.Empty;
                visioStencils.DefaultElement = stencil.Attribute("defaultElement") != null ? stencil.Attribute("defaultElement").Value : string.Empty;
                visioStencils.DefaultConnector = stencil.Attribute("defaultConnector") != null ? stencil.Attribute("defaultConnector").Value : string.Empty;
                visioStencils.DefaultDiagram = stencil.Attribute("defaultDiagram") != null ? stencil.Attribute("defaultDiagram").Value : string.Empty;
                visioStencils.DefaultStereotype = stencil.Attribute("defaultStereotype") != null ? stencil.Attribute("defaultStereotype").Value : string.Empty;
            }

            return visioStencils;
        }
    }
}
