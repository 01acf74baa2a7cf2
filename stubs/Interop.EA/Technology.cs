// Stand-in for the modelling tool's automation API (namespace EA): what the tool's built-in
// BPMN 2.0 technology adds. A diagram made with one of its diagram types is stored with the base
// type "Analysis" (the technology's type kept in StyleEx), and an element or connector given one
// of its stereotypes gets the stereotype's tagged values. Only the tags the add-ins write are listed.
using System.Collections.Generic;

namespace EA
{
    internal static class Technology
    {
        private static readonly Dictionary<string, string> DiagramBaseTypes = new Dictionary<string, string>
        {
            ["BPMN2.0"] = "Analysis"
        };

        private static readonly Dictionary<string, string[]> StereotypeTags = new Dictionary<string, string[]>
        {
            ["BPMN2.0::Activity"] = new[] { "activityType", "taskType", "loopCharacteristics", "isSequential", "isForCompensation", "isACalledActivity", "isATransaction", "triggeredByEvent", "adHoc", "adHocOrdering", "documentation" },
            ["BPMN2.0::Gateway"] = new[] { "gatewayType", "eventGatewayType", "instantiate", "markerVisible", "documentation" },
            ["BPMN2.0::StartEvent"] = new[] { "eventDefinition", "isInterrupting", "documentation" },
            ["BPMN2.0::IntermediateEvent"] = new[] { "eventDefinition", "catchOrThrow", "cancelActivity", "documentation" },
            ["BPMN2.0::EndEvent"] = new[] { "eventDefinition", "documentation" },
            ["BPMN2.0::Pool"] = new[] { "participantMultiplicity", "documentation" },
            ["BPMN2.0::Lane"] = new[] { "documentation" },
            ["BPMN2.0::Message"] = new[] { "isInitiating", "documentation" },
            ["BPMN2.0::DataObject"] = new[] { "isCollection", "documentation" },
            ["BPMN2.0::DataStore"] = new[] { "isCollection", "documentation" },
            ["BPMN2.0::Group"] = new[] { "documentation" },
            ["BPMN2.0::TextAnnotation"] = new[] { "documentation" },
            ["BPMN2.0::SequenceFlow"] = new[] { "conditionType", "documentation" },
            ["BPMN2.0::MessageFlow"] = new[] { "documentation" },
            ["BPMN2.0::Association"] = new[] { "documentation" }
        };

        /// <summary>The stored type of a diagram type: "Technology::Type" gives the technology's base type.</summary>
        public static string DiagramType(string type)
        {
            int sep = (type ?? "").IndexOf("::");
            string baseType;
            return sep > 0 && DiagramBaseTypes.TryGetValue(type.Substring(0, sep), out baseType) ? baseType : type;
        }

        public static string[] Tags(string stereotype)
        {
            string[] tags;
            return StereotypeTags.TryGetValue(stereotype ?? "", out tags) ? tags : new string[0];
        }
    }
}
