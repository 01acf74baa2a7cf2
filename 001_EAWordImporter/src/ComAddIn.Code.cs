/*
 * Builds a static lookup from element and diagram type names to integer values, and answers
 * whether a given name belongs to a small set of element names on older repository libraries.
 * BuildObjectTypeMap fills the shared ObjectTypeMap in one pass and must run only once per
 * process, since Dictionary.Add throws on a key already present. IncludeListInTreeNode reads the
 * library version from Session.Repository and does not consult the map.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Linq;
using EA;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using DocumentFormat.OpenXml.Drawing;
using A = DocumentFormat.OpenXml.Drawing;
using DW = DocumentFormat.OpenXml.Drawing.Wordprocessing;
using PIC = DocumentFormat.OpenXml.Drawing.Pictures;
using M = DocumentFormat.OpenXml.Math;
using SD = System.Drawing;
using System.Web;
using System.Linq;

namespace EAWordImporter
{
	public static class EAWIImageList
	{
		/// <summary>
		/// Shared by every caller in the process, and empty until BuildObjectTypeMap runs. Keys use
		/// the default case-sensitive string comparer, so spelling variants such as "UseCase" and
		/// "Usecase" are entered as separate keys.
		/// </summary>
		public static Dictionary<string, int> ObjectTypeMap = new Dictionary<string, int>();

		/// <summary>
		/// Adds every entry with Dictionary.Add, so a second call throws ArgumentException on the
		/// first key, "DiagramFrame", before changing anything. Many names share one value, so the
		/// mapping is many-to-one and a value cannot be turned back into a single name.
		/// </summary>
		public static int BuildObjectTypeMap()
		{
			ObjectTypeMap.Add("DiagramFrame", 103); // shtUmlElements
			ObjectTypeMap.Add("Action", 104); // shtUmlElements
			ObjectTypeMap.Add("ActionPin", 106); // shtUmlElements
			ObjectTypeMap.Add("ActivityRegion", 105); // shtUmlElements
			ObjectTypeMap.Add("ActivityPartition", 116); // shtUmlElements
			ObjectTypeMap.Add("Change", 53); // shtUmlElements
			ObjectTypeMap.Add("ConditionalNode", 231); // shtUmlElements
			ObjectTypeMap.Add("DataStore", 25); // shtUmlElements
			ObjectTypeMap.Add("Decision", 56); // shtUmlElements
			ObjectTypeMap.Add("DeploymentSpecification", 82); // shtUmlElements
			ObjectTypeMap.Add("Device", 9); // shtUmlElements
			ObjectTypeMap.Add("ExecutionEnvironment", 9); // shtUmlElements
			ObjectTypeMap.Add("Node", 9); // shtUmlElements
			ObjectTypeMap.Add("CentralBufferNode", 5); // shtUmlElements
			ObjectTypeMap.Add("Event", 24); // shtUmlElements
			ObjectTypeMap.Add("ExceptionHandler", 110); // shtUmlElements
			ObjectTypeMap.Add("ExpansionRegion", 105); // shtUmlElements
			ObjectTypeMap.Add("Feature", 190); // shtUmlElements
			ObjectTypeMap.Add("InteractionFragment", 101); // shtUmlElements
			ObjectTypeMap.Add("InteractionOccurrence", 102); // shtUmlElements
			ObjectTypeMap.Add("InterruptibleActivityRegion", 108); // shtUmlElements
			ObjectTypeMap.Add("Issue", 52); // shtUmlElements
			ObjectTypeMap.Add("Label", 16); // shtUmlElements
      ObjectTypeMap.Add("GUIElement", 16); // shtUmlElements
			
			ObjectTypeMap.Add("LoopNode", 231); // shtUmlElements
			ObjectTypeMap.Add("MergeNode", 56); // shtUmlElements
			ObjectTypeMap.Add("MessageEndpoint", 100); // shtUmlElements
			ObjectTypeMap.Add("Part", 118); // shtUmlElements
			ObjectTypeMap.Add("Region", 116); // shtUmlElements
			ObjectTypeMap.Add("Report", 17); // shtUmlElements
			ObjectTypeMap.Add("Task", 239); // shtUmlElements
			ObjectTypeMap.Add("Risk", 238); // shtUmlElements
			ObjectTypeMap.Add("StateMachine", 132); // shtUmlElements
			ObjectTypeMap.Add("StateNode", 128); // shtUmlElements
			ObjectTypeMap.Add("Synchronization", 116); // shtUmlElements
			ObjectTypeMap.Add("TimeLine", 113); // shtUmlElements
			ObjectTypeMap.Add("Trigger", 198); // shtUmlElements
			ObjectTypeMap.Add("UMLDiagram", 103); // shtUmlElements
			
			ObjectTypeMap.Add("Screen", 11); // shtUmlElements

			ObjectTypeMap.Add("Package", 4);  // shtUmlElements
			ObjectTypeMap.Add("Class", 5);  // shtUmlElements
			ObjectTypeMap.Add("Actor", 6);  // shtUmlElements
			ObjectTypeMap.Add("UseCase", 7);  // shtUmlElements
			// Three spellings of this type all map to 7, so a lookup succeeds whichever of them
			// the caller passes.
			ObjectTypeMap.Add("Use Case", 7);  // shtUmlElements
			ObjectTypeMap.Add("Usecase", 7);  // shtUmlElements
			ObjectTypeMap.Add("Interface", 8);  // shtUmlElements
			ObjectTypeMap.Add("ProvidedInterface", 8);  // shtUmlElements
			ObjectTypeMap.Add("Component", 10);  // shtUmlElements
			ObjectTypeMap.Add("Requirement", 19);  // shtUmlElements
			ObjectTypeMap.Add("State", 20);  // shtUmlElements
			ObjectTypeMap.Add("Method", 22);  // shtUmlElements
			ObjectTypeMap.Add("Operation", 22);  // shtUmlElements
			ObjectTypeMap.Add("Attribute", 23);  // shtUmlElements
			ObjectTypeMap.Add("TestScript", 24);  // shtUmlElements
			ObjectTypeMap.Add("MethodParameter", 24);  // shtUmlElements
			ObjectTypeMap.Add("Object", 25);  // shtUmlElements
			ObjectTypeMap.Add("Association", 58);  // shtUmlElements
			ObjectTypeMap.Add("Collaboration", 60);  // shtUmlElements
			ObjectTypeMap.Add("CollaborationOccurrence", 60);  // shtUmlElements
			ObjectTypeMap.Add("Artifact", 82);  // shtUmlElements
			ObjectTypeMap.Add("Port", 95); // shtUmlElements
			ObjectTypeMap.Add("Interaction", 102);  // shtUmlElements
			
			// These keys include the "=" and a digit, so they match only when the caller passes
			// the whole string; the five map in order to 29 through 33.
			ObjectTypeMap.Add("VICON=1", 29);  // shtUmlElements
			ObjectTypeMap.Add("VICON=2", 30);  // shtUmlElements
			ObjectTypeMap.Add("VICON=3", 31);  // shtUmlElements
			ObjectTypeMap.Add("VICON=4", 32);  // shtUmlElements
			ObjectTypeMap.Add("VICON=5", 33);  // shtUmlElements
			ObjectTypeMap.Add("Simple", 34);  // shtUmlElements
			
			ObjectTypeMap.Add("Sequence", 57);  // shtUmlElements
			
			ObjectTypeMap.Add("Activity", 21);  // shtUmlElements
			ObjectTypeMap.Add("Entity", 5);  // shtUmlElements

			// Names with a leading "D" hold values separate from the plain names; for example
			// "DActivity" gives 181 while "Activity" gives 21.
			ObjectTypeMap.Add("DLogical", 175);  // shtUmlElements
			ObjectTypeMap.Add("DPackage", 176);  // shtUmlElements
			ObjectTypeMap.Add("DObject", 177);  // shtUmlElements
			ObjectTypeMap.Add("DComponent", 178);  // shtUmlElements
			ObjectTypeMap.Add("DDeployment", 179);  // shtUmlElements
			ObjectTypeMap.Add("DUse Case", 180);  // shtUmlElements
			ObjectTypeMap.Add("DUseCase", 180);  // shtUmlElements
			ObjectTypeMap.Add("DActivity", 181);  // shtUmlElements
			ObjectTypeMap.Add("DCompositeStructure", 182);  // shtUmlElements
			ObjectTypeMap.Add("DStatechart", 183);  // shtUmlElements
			ObjectTypeMap.Add("DCollaboration", 184);  // shtUmlElements
			ObjectTypeMap.Add("DSequence", 185);  // shtUmlElements
			ObjectTypeMap.Add("DTiming", 186);  // shtUmlElements
			ObjectTypeMap.Add("DInteractionOverview", 187);  // shtUmlElements
			ObjectTypeMap.Add("DCustom", 188);  // shtUmlElements
			ObjectTypeMap.Add("DAnalysis", 189);  // shtUmlElements
			
			ObjectTypeMap.Add("Model", 208);  // shtUmlElements
			ObjectTypeMap.Add("BPMNDiagram", 189);  // shtUmlElements
			
			ObjectTypeMap.Add("Property", 117);  // shtUmlElements
			ObjectTypeMap.Add("Glossary", 117);  // shtUmlElements
			ObjectTypeMap.Add("Custom", 117);  // shtUmlElements

			ObjectTypeMap.Add("Signal", 196);  // shtUmlElements
			ObjectTypeMap.Add("InformationItem", 204);  // shtUmlElements
			
			ObjectTypeMap.Add("PrimitiveType", 229);  // shtUmlElements
			ObjectTypeMap.Add("DataType", 230);  // shtUmlElements
			ObjectTypeMap.Add("Enumeration", 247);  // shtUmlElements
			
			ObjectTypeMap.Add("Boundary", 174);  // shtUmlElements
			ObjectTypeMap.Add("Constraint", 96);  // shtUmlElements
			ObjectTypeMap.Add("Note", 26);  // shtUmlElements
			ObjectTypeMap.Add("Text", 96);  // shtUmlElements
			
			ObjectTypeMap.Add("Unidentified", 24); // shtUmlElements
			
			// Aliases to above elements
			
			ObjectTypeMap.Add("Timing", 186); // shtUmlElements
			// Like "Timing" above, "CompositeStructure", "Deployment" and "Analysis" reuse the
			// value of their D-prefixed entry (182, 179 and 189), while "Statechart" and "Logical"
			// map to 3 instead.
			ObjectTypeMap.Add("CompositeStructure", 182); // shtUmlElements
			ObjectTypeMap.Add("Statechart", 3); // shtUmlElements
			ObjectTypeMap.Add("Deployment", 179); // shtUmlElements
			ObjectTypeMap.Add("Analysis", 189); // shtUmlElements
			ObjectTypeMap.Add("Logical", 3); // shtUmlElements

			// The result is a constant 0; a failure shows up only as an exception from Add.
			return 0;
		}

		/// <summary>
		/// Returns true only when the repository's LibraryVersion is below 1600 and Include exactly
		/// matches one of four names, otherwise false. For example, version 1500 with "Note" gives
		/// true, version 1500 with "note" gives false because Equals is case-sensitive, and version
		/// 1600 gives false for any name. A null Include matches nothing and yields false.
		/// </summary>
		public static bool IncludeListInTreeNode(string Include)
		{
			// Check for EA V14 recognition of new UML 2 elements
			if (Session.Repository.LibraryVersion < 1600)
			{
				// Check for new V14 meta elements
				string[] NewMetaElements = { "Boundary", "Constraint", "Note", "Text" };
				// The four names are distinct, so SingleOrDefault finds at most one match and
				// returns null when there is none rather than throwing.
				string MetaElementFound = NewMetaElements.Where(arr => arr.Equals(Include)).SingleOrDefault();
				if (MetaElementFound != null) return true;
			}
			return false;
		}
	}
}
