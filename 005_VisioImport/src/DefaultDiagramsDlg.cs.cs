/*
 * Lets the user pick a preset diagram, element and connector type, or enter custom ones. Load
 * applies resource strings and fills the list. Selecting index 0 raises SelectedIndexChanged,
 * which copies the preset into the text boxes, enables them only for the custom entry and writes a
 * description. OK copies the boxes into the public fields and sets m_HasOKed. GetChoice shows the
 * dialog modally and returns that flag, so Cancel or closing the window yields false.
 */
#pragma warning disable 0162

using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace VisioImport
{
	public partial class DefaultDiagramsDlg : System.Windows.Forms.Form
	{
		/// <summary>
		/// Stays false unless OK is clicked, and the three m_Default fields are set only then.
		/// </summary>
		public bool m_HasOKed;
		public string m_DefaultElement;
		public string m_DefaultConnector;
		public string m_DefaultDiagram;
		/// <summary>
		/// Parallel arrays indexed by list position. Index 7 is set only in m_ImportTypes, so the
		/// other three hold null there and must not be read for the custom entry.
		/// </summary>
		private string[] m_ImportTypes;
		private string[] m_ObjectTypes;
		private string[] m_DiagramTypes;
		private string[] m_ConnectorTypes;
		public TextBox txtConnectorType;
		public TextBox txtObjectType;
		public TextBox txtDiagramType;
		public Button cmdHelp;
		public ToolTip ToolTip1;
		public Button cmdCancel;
		public Button cmdOK;
		public ListBox List1;
		public Label lblConnectorType;
		public Label lblObjectType;
		public Label lblDiagramType;
		public Label Label2;
		public Label Label1;
		[System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public DefaultDiagramsDlg() : base()
		{
			InitializeComponent();
		}

		private void cmdCancel_Click(System.Object eventSender, System.EventArgs eventArgs)
		{
			Close();
		}

		private void InitImportTypes()
		{
			// Resizing a null array creates a new array of length 8.
			System.Array.Resize<string>(ref m_ImportTypes, 8);
			System.Array.Resize<string>(ref m_ObjectTypes, 8);
			System.Array.Resize<string>(ref m_DiagramTypes, 8);
			System.Array.Resize<string>(ref m_ConnectorTypes, 8);

			// Do not localize these strings

			//'Communication
			m_ImportTypes[0] = "Communication";
			m_DiagramTypes[0] = "Collaboration";
			m_ObjectTypes[0] = "Object";
			m_ConnectorTypes[0] = "Association";

			//'Activity
			m_ImportTypes[1] = "Activity";
			m_DiagramTypes[1] = "Activity";
			m_ObjectTypes[1] = "Activity";
			m_ConnectorTypes[1] = "ControlFlow";

			//'Activity with Object flows
			m_ImportTypes[2] = "Activity (Object)";
			m_DiagramTypes[2] = "Activity";
			m_ObjectTypes[2] = "Activity";
			m_ConnectorTypes[2] = "ObjectFlow";

			//'Class
			m_ImportTypes[3] = "Class";
			m_DiagramTypes[3] = "Class";
			m_ObjectTypes[3] = "Class";
			m_ConnectorTypes[3] = "Association";

			//'Object
			m_ImportTypes[4] = "Object";
			m_DiagramTypes[4] = "Object";
			m_ObjectTypes[4] = "Object";
			m_ConnectorTypes[4] = "Association";

			//'Component
			m_ImportTypes[5] = "Component";
			m_DiagramTypes[5] = "Component";
			m_ObjectTypes[5] = "Component";
			m_ConnectorTypes[5] = "Association";

			//'Deployment
			m_ImportTypes[6] = "Deployment";
			m_DiagramTypes[6] = "Deployment";
			m_ObjectTypes[6] = "Node";
			m_ConnectorTypes[6] = "Association";

			//'Custom
			m_ImportTypes[7] = "Custom ...";

			// now add the types to the dialog box and fire the event
			int i;
			// Adds all eight entries, so list positions match the array indices.
			var loopTo = m_ImportTypes.Length - 1;
			for (i = 0; i <= loopTo; i++)
				List1.Items.Add(m_ImportTypes[i]);

			// Raises SelectedIndexChanged, which fills the text boxes and Label2 before the dialog
			// is shown.
			List1.SelectedIndex = 0;
		}

		private void EnableControls()
		{
			switch (List1.SelectedIndex)
			{
				// Index 7 is the "Custom ..." entry, the only one whose type boxes can be edited.
				case 7:
					{
						txtDiagramType.Enabled = true;
						txtObjectType.Enabled = true;
						txtConnectorType.Enabled = true;
						break;
					}

				default:
					{
						txtDiagramType.Enabled = false;
						txtObjectType.Enabled = false;
						txtConnectorType.Enabled = false;
						break;
					}
			}
		}

		private void MapElementAndConnector()
		{
			switch (List1.SelectedIndex)
			{
				// Keeps whatever the boxes already hold. After choosing Deployment and then
				// Custom, the user starts from Deployment, Node and Association.
				case 7:
					{
						// custom
						// leave the values as is
						break;
					}

				default:
					{
						// For example, index 2 ("Activity (Object)") gives Activity, Activity and
						// ObjectFlow.
						txtDiagramType.Text = m_DiagramTypes[List1.SelectedIndex];
						txtObjectType.Text = m_ObjectTypes[List1.SelectedIndex];
						txtConnectorType.Text = m_ConnectorTypes[List1.SelectedIndex];
						break;
					}
			}
		}

		private void cmdHelp_Click(System.Object sender, System.EventArgs e)
		{
		}

		private void cmdOK_Click(System.Object sender, System.EventArgs e)
		{
			m_HasOKed = true;
			m_DefaultElement = txtObjectType.Text;
			m_DefaultConnector = txtConnectorType.Text;
			m_DefaultDiagram = txtDiagramType.Text;

			Close();
		}

		private void UMLDiagrams_Load(System.Object sender, System.EventArgs e)
		{
			Text = VisioImport.Properties.Resources.IDS_CONVERSION_TITLE;
			Label1.Text = VisioImport.Properties.Resources.IDS_CONVERSION_SELECT;
			cmdOK.Text = VisioImport.Properties.Resources.IDS_OK;
			cmdCancel.Text = VisioImport.Properties.Resources.IDS_CANCEL;
			cmdHelp.Text = VisioImport.Properties.Resources.IDS_HELP;
			InitImportTypes();
		}

		private void List1_SelectedIndexChanged(System.Object sender, System.EventArgs e)
		{
			// Mapping must come first, because the description built below reads the text boxes it
			// fills.
			MapElementAndConnector();
			EnableControls();

			if (List1.SelectedIndex == 7)
			{
				var desc = VisioImport.Properties.Resources.IDS_MAPDLG_DESC_CUSTOM;
				// The resource text holds literal backslash-n pairs, which are turned into real
				// line breaks here.
				desc = desc.Replace("\\n", "\n");
				Label2.Text = desc;
			}
			else
			{
				// The array order (diagram, object, connector) decides which value each
				// placeholder in the predefined description receives.
				string[] strArray = { txtDiagramType.Text, txtObjectType.Text, txtConnectorType.Text };
				var desc = VisioImport.Properties.Resources.IDS_MAPDLG_DESC_PREDEF;
				desc = desc.Replace("\\n", "\n");
				desc = desc.Replace("\\t", "\t");
				Label2.Text = Utils.FormatRString(desc, strArray);
			}
		}

		private void List1_DoubleClick(System.Object sender, System.EventArgs e)
		{
			// A double-click accepts a preset at once. On the custom entry it does nothing, so the
			// user can type the types first.
			if (List1.SelectedIndex != 7)
				cmdOK_Click(cmdOK, e);
		}

		public bool GetChoice()
		{
			ShowDialog();
			return m_HasOKed;
		}
	}
}
