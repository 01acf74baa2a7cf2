/*
 * A Windows Forms dialog that reads a Visio BPMN drawing and prepares it for import into the EA
 * repository. Browsing opens the drawing through the shared Globals instance gb and lists the
 * pages that have shapes. Choosing a profile preselects pages and options from that profile's XML.
 * Preview reopens the drawing and walks each selected page, filling DataSet tables on gb (Diagram,
 * Element, ElementTag, DiagramObjects, ConnectorTag) plus connector and shape lists; it then
 * applies the profile mapping, may ask about unmapped shapes, and shows the result as a tree.
 * Import becomes enabled only when InitiateImport finishes a preview, and it hands gb to a
 * progress form before releasing Visio.
 */
using EABPMNVisioImporter.Common;
using EABPMNVisioImporter.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Forms;
using static EABPMNVisioImporter.Common.EAVI;
using static EABPMNVisioImporter.Common.Globals;
using static EABPMNVisioImporter.Common.Session;
using static EABPMNVisioImporter.Common.LanguageUtilities;
using static EABPMNVisioImporter.Common.Profile;
using System.Xml.Linq;
using ComboBox = System.Windows.Forms.ComboBox;
using ListView = System.Windows.Forms.ListView;
using System.Diagnostics.Contracts;
using EA;
using Image = System.Drawing.Image;
using Node = EAObdatoVisioImporter.Common.Node;
using EAUnMappedObjects = EAObdatoVisioImporter.Model.EAObdatoUnMappedObjects;

namespace EABPMNVisioImporter.Model
{
	/// <summary>
	/// The handlers share their state through the fields below and through the static session and
	/// global members, so the order in which the user acts decides what each handler sees: first
	/// browse, then pick a profile, then preview, then import.
	/// </summary>
	public class EAVisioImporter : System.Windows.Forms.Form
	{
		#region Variable Declarartion

		/// <summary>
		/// Set when MultiSelectCombo_MouseDown shows the shared dropdown form and cleared when that
		/// handler hides it. DropdownForm_Deactivate hides the form without touching this flag.
		/// </summary>
		private bool isDropdownVisible;

		/// <summary>
		/// Page entries for the multi-select combo, filled by gb.PopulateCheckBoxList after a file
		/// is browsed. The entry titled "All" stands for every page. The IsSelected flags decide
		/// which pages a preview reads, and the list is replaced with an empty one on every browse.
		/// </summary>
		public ObservableCollection<Node> _nodeList = new ObservableCollection<Node>();

		/// <summary>
		/// The one Globals instance this form works with. It holds the Visio application and
		/// document, the DataSet and tables built by preview, the selected page names and the
		/// profile XML. EAProgressForm receives this same instance, so whatever preview fills is
		/// what the import uses.
		/// </summary>
		Globals gb = new Globals();
		/// <summary>
		/// Reassigned to a new list for each connector before its bend points are collected, so
		/// every ConnectorList entry keeps its own list even though this field is shared.
		/// </summary>
		List<DiagramLink_double> xYPoints = new List<DiagramLink_double>();
		private Dictionary<string, object> ItemsSource = new Dictionary<string, object>();
		private string Text_new = string.Empty;
		/// <summary>
		/// Set from DocumentPath of the first entry in the chosen profile each time a profile with
		/// a readable XML is selected.
		/// </summary>
		public string profile_file_name = string.Empty;

		/// <summary>
		/// Rows of the preview table whose stereotype is empty. Replaced on every browse and every
		/// preview.
		/// </summary>
		DataTable UnmappedObjectTable = new DataTable();
		#endregion
		#region Constructor

		public EAVisioImporter()
		{
			InitializeComponent();
			this.btnImport.Enabled = false;
			ImportSessionId = string.Empty;
			// This runs after InitializeComponent, which sets AutoScaleMode to Dpi, so the form
			// ends up with no automatic scaling.
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.chkEnableSync.Enabled = false;
			this.chkWriteLog.Enabled = false;
			this.chkskipUnmappedObjects.Enabled = false;
			this.treeView1.Visible = false;
			System.Drawing.Bitmap baseImageList = new System.Drawing.Bitmap(EAWordImporter.Properties.Resources.bmp00039_32);
			System.Drawing.Bitmap baseImageList2 = new System.Drawing.Bitmap(EAWordImporter.Properties.Resources.baseicons_32);
			// The baseicons strip is appended first and the bmp00039 strip after it, so the second
			// strip's icons get indexes that follow all of the first strip's. The tree icon
			// indexes point into this combined list.
			this.imageList2.Images.AddStrip(baseImageList2);
			this.imageList2.Images.AddStrip(baseImageList);
			this.treeView1.ImageList = this.imageList2;
			// InitializeComponent sets KeyPreview to true, which lets this form-level KeyDown see
			// Escape even while a child control has focus.
			this.KeyDown += HandleEsc;
			MultiSelectCombo.Enabled = false;
		}

		// Event handler for Escape key
		private void HandleEsc(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == System.Windows.Forms.Keys.Escape)
			{
				Close();
			}
		}

		#endregion

		#region Btn Browse .. Select Visio file Event
		/// <summary>
		/// Selected the File using Open Dialog
		/// </summary>
		/// <param name="sender">Open Button</param>
		/// <param name="e"></param>

		private void BtnBrowse_Click(object sender, EventArgs e)
		{
			try {
				// Any document left open by an earlier browse or preview is closed first, with
				// Saved set to true so that Visio does not prompt. The finally block releases the
				// application COM object and clears both references even when Close throws, so
				// later code never holds a stale document.
				if (gb.MVisioApp != null)
				{
					try {
						if (gb.Doc != null)
						{
							gb.Doc.Saved = true;
							gb.Doc.Close();
						}
					}
					catch (COMException ex1) {

						ErrorLogs.LogException(ex1);
					}
					finally
					{
						if (Marshal.IsComObject(gb.MVisioApp))
						{
							Marshal.ReleaseComObject(gb.MVisioApp);
						}
						gb.MVisioApp = null;
						gb.Doc = null;
					}
				}

				// The list is replaced before the dialog opens, so even a cancelled dialog leaves
				// the form without the earlier file's pages.
				_nodeList = new ObservableCollection<Node>();
				System.Windows.Forms.OpenFileDialog openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
				openFileDialog1.Title = "Open Visio Document";
				openFileDialog1.Filter = "Visio Drawing Files (*.vsdx;*.vsd;)|*.vsdx;*.vsd";
				if (openFileDialog1.ShowDialog() == DialogResult.OK)
				{
					System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
					txtFileName.Text = openFileDialog1.FileName;
					// The shared FileName is read later as the document name for hyperlink
					// matching, as the name of the child package created on import, and in log
					// lines.
					FileName = txtFileName.Text;
					this.MultiSelectCombo.Text = string.Empty;
					this.ddlProfile.Text = string.Empty;
					// CopyAndOpenVisioFile is expected to set gb.Doc. The null check below covers
					// an open that failed, in which case no pages are listed.
					gb.CopyAndOpenVisioFile();
					gb.columnList = new List<string>();
					if (gb.Doc != null) {


						// Only pages that contain at least one shape become choices. For example,
						// a page "Process" with 12 shapes and an empty page "Notes" give a list
						// with only "Process". The names go into gb.columnList, which
						// PopulateCheckBoxList turns into the entries of _nodeList.
						gb.columnList.AddRange(gb.Doc.Pages.Cast<Microsoft.Office.Interop.Visio.Page>().Select((page) => new { page = page, sp = page.Shapes }).Where(c => c.sp.Count != 0).Select(c => c.page.Name));
						gb.PopulateCheckBoxList(MultiSelectCombo, ref _nodeList);
						// Page selection stays locked until a profile is chosen, because
						// ddlProfile_SelectedIndexChanged is the handler that enables it.
						MultiSelectCombo.Enabled = false;
						// The document is closed as soon as the page names are read. Preview opens
						// the file again through InitiateImport.
						gb.Doc.Close();
					}
					// The sync, log and skip options become usable only after a file has been
					// picked.
					this.chkEnableSync.Enabled = true;
					this.chkWriteLog.Enabled = true;
					this.chkskipUnmappedObjects.Enabled = true;
					UnmappedObjectTable = new DataTable();
				}
			}
			catch (Exception ex)
			{
				ErrorLogs.LogException(ex);
			}
			finally {
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
			}
		}
		#endregion
		#region ddlProic_SeleceIndexChanged .. Profile combo selected index chanaged Event
		/// <summary>
		/// Selected the Profile from dropdown
		/// </summary>
		/// <param name="sender">Profiles combo</param>
		/// <param name="e"></param>
		private void ddlProfile_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			try
			{
				// Any change of profile invalidates the preview: the tree is cleared, import is
				// disabled and page selection is locked until the code below confirms that the
				// profile file exists.
				this.treeView1.Nodes.Clear();
				this.btnImport.Enabled = false;
				this.MultiSelectCombo.Enabled = false;
				// The group header rows can be picked in the list. Picking one moves the selection
				// to index 0, the blank entry that profileLoad places first. Setting SelectedIndex
				// raises this event again, so a nested call runs for the blank item, and this call
				// then continues with SelectedItem now the blank entry.
				if (this.ddlProfile.SelectedItem?.ToString() == PROFILE_TYPE_SYSTEM_DEFINED_DG || this.ddlProfile.SelectedItem?.ToString() == PROFILE_TYPE_USER_DEFINED_DG)
				{
					this.ddlProfile.SelectedIndex = 0;
				}
				// Profile XML and the skip option are cleared first, so that a profile whose file
				// is missing keeps nothing from the previous profile.
				gb.ProfileXML = string.Empty;
				chkskipUnmappedObjects.Checked = false;
				if (this.ddlProfile.SelectedItem != null)
				{
					ProfileName = this.ddlProfile.SelectedItem.ToString();
					string diagramlist = string.Empty;
					// The profile file may live in either profile folder; finding it in one of
					// them is enough.
					if (File.Exists(VisioProfileDirPath + ProfileName + ProfileFileExtension) || File.Exists(UVisioProfileDirPath + ProfileName + ProfileFileExtension))
					{
						// Page selection is enabled and the XML is loaded only when both a profile
						// and a Visio file are present. Without a file, ProfileXML stays empty and
						// the whole block below is skipped.
						if (ProfileName != string.Empty && txtFileName.Text != string.Empty)
						{
							this.MultiSelectCombo.Enabled = true;
							gb.ProfileXML = CommonUtilities.GetProfileMetaDeta(ProfileName, string.Empty);
						}
						if (!(string.IsNullOrEmpty(gb.ProfileXML)) && gb.ProfileXML != string.Empty)
						{
							Profile prof = new Profile();
							// Only the first profile entry returned by Read is used. Its
							// DocumentPath and Diagrams drive the preselection below.
							Profile part = prof.Read(gb.ProfileXML).Select(pro => pro).FirstOrDefault();
							profile_file_name = part.DocumentPath;
							diagramlist = part.Diagrams;
							if (!String.IsNullOrEmpty(diagramlist))
							{
								// Diagrams is a comma-separated list that is split and trimmed, so
								// "Page-1, Page-2" becomes ["Page-1", "Page-2"], and a single name
								// with no comma becomes a one-item list. This assignment replaces
								// gb.selectedItems.
								gb.selectedItems = diagramlist.Contains(",") ? diagramlist.Split(new char[] { ',' }).Select(item => item.Trim()).ToList() : new List<string> { diagramlist };
							}
							else
							{
								// When the profile stores no Diagrams, the titles of entries whose
								// Index is not 0 are appended to whatever gb.selectedItems already
								// holds, so this path adds to the list rather than replacing it.
								gb.selectedItems.AddRange((_nodeList.Where(node => node.Index != 0).Select(node => node.Title).ToList()));
							}

							// Entries with Index -1 are always cleared. Every other entry is
							// selected exactly when its title is in gb.selectedItems.
							foreach (var node in _nodeList)
							{
								if (node.Index != -1)
								{
									node.IsSelected = gb.selectedItems.Contains(node.Title);
								}
								else
								{
									node.IsSelected = false;
								}
							}

							// result is taken before the "All" entry is touched. Comparing it with
							// Count - 1 asks whether every entry but one is selected: with "All"
							// plus three pages, three selected pages give 3 == 4 - 1, so "All" is
							// checked as well.
							var result = _nodeList.Where(x => x.IsSelected).Select(x => x.Title).ToList();

							if (result.Count == _nodeList.Count - 1)
							{
								_nodeList.Where(node => node.Title == "All").ToList().ForEach(node => node.IsSelected = true);
							}

							// The combo is set up only after the selection flags are final, so it
							// can show the checked state.
							gb.SetupMultiSelectComboBox(MultiSelectCombo, _nodeList);

							if (result.Count == _nodeList.Count - 1)
							{
								// The combo shows either "All" or the selected titles joined with
								// commas, for example "Page-1,Page-3". Setting Text raises
								// MultiSelectCombo_TextChanged, which again clears the preview.
								MultiSelectCombo.Text = "All";
							}
							else
							{
								MultiSelectCombo.Text = string.Join(",", result.Select(p => p.ToString()));
							}

							// The stored value goes through Convert.ToBoolean. A value it cannot
							// convert throws, and the catch below logs it.
							if (part.SkipUnmappedObject != null)
							{
								chkskipUnmappedObjects.Checked = Convert.ToBoolean(part.SkipUnmappedObject);
							}
						}
					}
				}
				else {
					// With nothing selected, ProfileName becomes empty, and Validation then
					// rejects a preview.
					ProfileName = string.Empty;
				}


				Cursor.Current = System.Windows.Forms.Cursors.Default;
			}
			catch (Exception ex)
			{
				ErrorLogs.LogException(ex);
			}

		}

		/// <summary>
		/// Depth-first search: each child is tested first, then its whole subtree, before the next
		/// child is looked at. Returns the first control of type T found in that order, or null
		/// when parent is null or nothing matches.
		/// </summary>
		private static T FindControl<T>(System.Windows.Forms.Control parent) where T : System.Windows.Forms.Control
		{
			if (parent == null)
				return null;
			foreach (System.Windows.Forms.Control child in parent.Controls)
			{
				var child1 = child as T;
				if (child1 != null)
					return child1;
				var result = FindControl<T>(child);
				if (result != null)
					return result;

			}
			return null;
		}
		#endregion        
		#region CheckBox Event
		private void chkskipUnmappedObjects_CheckedChanged(object sender, EventArgs e)
		{
			// Checking the box reloads the profile XML for the profile named by the combo's
			// SelectedValue when its file exists in either profile folder. Unchecking clears the
			// preview and re-enables Preview, because with the box cleared InitiateImport may stop
			// to ask about unmapped shapes.
			if (chkskipUnmappedObjects.Checked)
			{
				try
				{
					var profName = ddlProfile?.SelectedValue?.ToString();

					if (File.Exists(VisioProfileDirPath + profName + ProfileFileExtension) || File.Exists(UVisioProfileDirPath + profName + ProfileFileExtension))
					{
						if (profName != string.Empty)
						{
							gb.ProfileXML = CommonUtilities.GetProfileMetaDeta(profName, string.Empty);
						}
					}
				}
				catch (Exception ex)
				{
					ErrorLogs.LogException(ex);
				}
			}
			else
			{
				this.treeView1.Nodes.Clear();
				btnPreview.Enabled = true;
				this.btnImport.Enabled = false;
			}
		}

		private void chkWriteLog_CheckedChanged(object sender, EventArgs e)
		{
			// The shared LogFile flag follows the box. InitiateImport and btnImport_Click set it
			// back to false.
			LogFile = chkWriteLog.Checked;
		}
		#endregion
		#region Profile Drop down items Load
		public void profileLoad()
		{
			try
			{
				// The list is rebuilt on every drop-down, so profiles added through the profile
				// dialogs appear without reopening this form.
				string currentSelection = ddlProfile.SelectedItem?.ToString();  // Store the current selection
				ddlProfile.Items.Clear();
				string uVisioprofilepath = UVisioProfileDirPath;
				string visioprofilepath = VisioProfileDirPath;
				string[] userFiles = new string[] { };
				string[] sysFiles = new string[] { };

				// Files from UVisioProfileDirPath go into sysFiles and are labelled "System
				// Defined Profile" below. Files from VisioProfileDirPath go into userFiles and are
				// labelled "User Defined Profile".
				if (Directory.Exists(UVisioProfileDirPath))
				{
					// Every file in the folder is listed, whatever its extension. The ".profile"
					// text is removed from the names below.
					sysFiles = Directory.GetFiles(uVisioprofilepath).Select(k => Path.GetFileName(k)).ToArray();
				}

				if (Directory.Exists(VisioProfileDirPath))
				{
					userFiles = Directory.GetFiles(visioprofilepath).Select(k => Path.GetFileName(k)).ToArray();
				}

				// The blank first item has a null Category. OrderBy places null before any string,
				// so this item always ends up at index 0, which ddlProfile_SelectedIndexChanged
				// relies on when it resets the selection.
				List<Item> items = new List<Item>
				{
					new Item { Name = string.Empty}
				};
				foreach (var fileName in userFiles)
				{
					items.Add(new Item { Name = fileName.Replace(".profile", string.Empty), Category = "User Defined Profile" });
				}
				foreach (var fileName in sysFiles)
				{
					items.Add(new Item { Name = fileName.Replace(".profile", string.Empty), Category = "System Defined Profile" });
				}

				// Sorting by category and then by name gives the blank item, then the "System
				// Defined Profile" names, then the "User Defined Profile" names, because "S" sorts
				// before "U".
				var sortedItems = items.OrderBy(item => item.Category).ThenBy(item => item.Name).ToList();

				string lastCategory = "";
				foreach (var item in sortedItems)
				{
					string category = item.Category;
					string name = item.Name;

					// A header row is inserted whenever the category differs from the previous
					// item's, and never for the blank item. Example: blank, (A, System) and (B,
					// User) give "", "System Defined Profile", "A", "User Defined Profile", "B".
					if (lastCategory != category && !String.IsNullOrEmpty(category))
					{
						ddlProfile.Items.Add(category);
					}
					ddlProfile.Items.Add(name);
					lastCategory = category;
				}
				// Items.Clear dropped the selection. It is restored only when the same text still
				// exists, and setting SelectedItem raises SelectedIndexChanged, which loads that
				// profile again.
				if (!string.IsNullOrEmpty(currentSelection) && ddlProfile.Items.Contains(currentSelection))
				{
					ddlProfile.SelectedItem = currentSelection;  // Restore the previous selection
				}
			}
			catch (Exception ex)
			{

				ErrorLogs.LogException(ex);
			}



		}
		private void ddlProfile_DropDown(object sender, EventArgs e)
		{
			try
			{
				profileLoad();
			}
			catch (Exception ex)
			{

				ErrorLogs.LogException(ex);
			}
		}
		private void ddlProfile_DrawItem(object sender, DrawItemEventArgs e)
		{
			try
			{
				// DrawItem can be raised with Index -1 when there is no item to draw, and that
				// call is ignored.
				if (e.Index > -1)
				{
					// A row counts as a header only when its text equals one of the two category
					// names. Headers get a fixed gray fill and maroon text, with no DrawBackground
					// or focus rectangle, so they never look selected.
					string itemText = ((ComboBox)sender).Items[e.Index].ToString();

					if (itemText == "System Defined Profile" || itemText == "User Defined Profile") // Check if item is a group name
					{
						e.Graphics.FillRectangle(Brushes.LightGray, e.Bounds); // Set background color
						e.Graphics.DrawString(itemText, this.ddlProfile.Font, Brushes.Maroon, e.Bounds.X, e.Bounds.Y); // Set text color
					}
					else
					{
						e.DrawBackground();
						e.Graphics.DrawString(itemText, this.ddlProfile.Font, Brushes.Black, e.Bounds.X, e.Bounds.Y);
						e.DrawFocusRectangle();
					}
				}
			}
			catch (Exception ex)
			{
				ErrorLogs.LogException(ex);
			}
		}

		#endregion


		/// <summary>
		/// Translate the X Point of Visio process object to EA Diagram object.
		/// </summary>
		/// <param name="visioDiagramPos"></param>
		/// <returns></returns>
		private Int32 TranslatePointX(double visioDiagramPos)
		{
			// Visio internal units are inches, scaled here by 120 per inch. The cast truncates
			// toward zero, so 2.54 inches gives 304.8, which becomes 304.
			return (Int32)(visioDiagramPos * 120d);
		}

		/// <summary>
		/// Translate the Y Point of Visio process object to EA Diagram object.
		/// </summary>
		/// <param name="visioDiagramPos"></param>
		/// <returns></returns>
		private Int32 TranslatePointY(double visioDiagramPos)
		{
			// Distance is measured down from the page top and negated. With PageHeight 8.5, y 8.0
			// gives -(int)(0.5 * 120) = -60, and y 8.5 gives 0, so lower points are more negative.
			// PageHeight must already be set for the current page.
			return -(Int32)((PageHeight - visioDiagramPos) * 120d);
		}

		#region Defaulting the Profile
		/// <summary>
		/// Generating the Profile for Visio Process based on the Visio MasterName of process
		/// </summary>
		/// <returns>Dataset after generating the Profile</returns>
		private DataTable ToLoadValuesIndefaultPropertiesGridView()
		{
			using (new WaitCursor())
			{
				// Every run starts fresh: the DataSet and all gb tables are replaced with empty
				// ones. The Columns.Count == 0 checks below therefore add each named table to the
				// new DataSet exactly once per run.
				DataTable dt = new DataTable();
				gb.ds = new DataSet();
				gb.connList = new List<ConnectorList>();
				gb.diagramTable = new DataTable();
				gb.connTagTable = new DataTable();
				gb.diaObjTable = new DataTable();
				gb.eleTagTable = new DataTable();
				gb.elementTable = new DataTable();
				try
				{
					// dt is the table returned for the grid and the unmapped-shape check.
					// InitiateImport filters it by literal column names, so those names must match
					// the values of these gb fields.
					dt.Columns.Add(gb.ShapeName);
					dt.Columns.Add(gb.ShapeText);
					dt.Columns.Add(gb.ObjectType);
					dt.Columns.Add(gb.Stereotype);
					dt.Columns.Add(gb.ChangeProperty);
					dt.Columns.Add(gb.OriginalShapeName);
					dt.Columns.Add(gb.PageName);
					gb.ShapesList = new List<VisioShape>();
					// The selection is recomputed from _nodeList without "All", and pages are
					// matched by exact Name.
					gb.selectedItems = _nodeList.Where(n => n.IsSelected && n.Title != "All").Select(n => n.Title).ToList();

					foreach (Microsoft.Office.Interop.Visio.Page page in gb.Doc.Pages.Cast<Microsoft.Office.Interop.Visio.Page>().Where(p => gb.selectedItems.Contains(p.Name)))
					{
						DataRow dr;
						if (gb.diagramTable.Columns.Count == 0)
						{
							gb.diagramTable = gb.ds.Tables.Add("Diagram");
							gb.diagramTable.Columns.Add("Name");
							gb.diagramTable.Columns.Add("Type");
							gb.diagramTable.Columns.Add("VisioPageID");
							gb.diagramTable.Columns.Add("EA GUID");
						}
						dr = gb.diagramTable.NewRow();
						dr["Name"] = page.Name;
						dr["Type"] = DefaultTypeMap[SDocumentTemplate].SDefaultDiagram;
						dr["VisioPageID"] = page.NameU;
						string guidvalue = string.Empty;
						try
						{
							// The page's Prop.EAGUID formula is stripped of quotes and then
							// matched against the GUID pattern. Any failure, including a missing
							// cell, leaves the GUID empty.
							guidvalue = page.PageSheet["Prop.EAGUID"].FormulaU.Trim(new char[] { '\"' });
							guidvalue = Regex.Match(guidvalue, Importer.GuidPattern).Value;
						}
						catch
						{
							guidvalue = String.Empty;
						}
						dr["EA GUID"] = guidvalue;
						gb.diagramTable.Rows.Add(dr);
						// PageHeight must be set before any shape on this page is translated,
						// because TranslatePointY reads it.
						PageHeight = page.PageSheet.Cells["PageHeight"].ResultIU;
						foreach (Microsoft.Office.Interop.Visio.Shape subshape in page.Shapes)
						{
							// Each shape has its own try block: a failure is logged and the loop
							// moves on to the next shape. Rows already added for the failing shape
							// are kept.
							try
							{
								string eAGuid = string.Empty;
								try
								{
									string guidmatch = subshape["Prop.EAGUID"].FormulaU.Trim(new char[] { '\"' });
									eAGuid = Regex.Match(guidmatch, Importer.GuidPattern).Value;
								}
								catch
								{
									eAGuid = String.Empty;
								}
								string masterName = string.Empty;
								string eAElementName = string.Empty;
								string eAElementType = string.Empty;
								string eAElementStereotype = string.Empty;
								string eAElementNote = string.Empty;
								string HyperLink = string.Empty;
								int cffContainerValue = 0;
								bool haveparent = false;
								string parent_Name = string.Empty;
								masterName = gb.GetVisioShapeType(subshape);
								eAElementName = subshape.Text;

								string docName = Path.GetFileNameWithoutExtension(FileName);
								// Collects the SubAddress of each link whose Address contains the
								// document's file name or is empty, joined by commas. Two such
								// links to "Page-2" and "Page-3" give "Page-2,Page-3". Links to
								// other files are ignored.
								if (subshape.Hyperlinks.Count > 0)
								{
									for (int j = 0; j < subshape.Hyperlinks.Count; j++)
									{
										if (subshape.Hyperlinks[j].Address.Contains(docName) || subshape.Hyperlinks[j].Address == string.Empty)
										{
											if (!string.IsNullOrEmpty(HyperLink))
											{
												HyperLink += ",";
											}
											HyperLink += subshape.Hyperlinks[j].SubAddress;
										}
									}
								}
								string _UniqueID;

								Microsoft.Office.Interop.Visio.Shape _shape;
								// visGetOrMakeGUID returns the shape's GUID and creates one when
								// the shape has none. This string is the key that joins the rows
								// of the Element, ElementTag, DiagramObjects and ConnectorTag
								// tables and the connector list.
								_UniqueID = subshape.get_UniqueID((short)(Microsoft.Office.Interop.Visio.VisUniqueIDArgs.visGetOrMakeGUID));
								_shape = subshape;
								// The classification picks the branch: StElement shapes produce
								// element rows and StConnector shapes produce connector entries.
								// Any other kind produces nothing.
								var ProcessShapeType = gb.GetProcessShapeType(_shape, page);
								if (ProcessShapeType == ProcessShapeType.StElement)
								{
									string _masterName = gb.GetVisioShapeType(_shape);
									string _eAElementType = string.Empty;
									string _eAElementStereotype = string.Empty;
									var _OriginalShapeName = gb.GetName(_shape);
									// For Task and Collapsed Sub-Process masters, the shape
									// category from User.msvShapeCategories, with its quotes
									// removed, replaces the GetName result. This name decides
									// which property extractor GetElementProperties runs.
									if (_shape.Master != null)
									{
										if (_shape.Master.Name == "Task" || _shape.Master.Name == "Collapsed Sub-Process")
										{
											_OriginalShapeName = getShapeProperty("User.msvShapeCategories", subshape).Replace("\"", string.Empty).Trim();
										}
									}

									gb.GetVisioTypeSimilarEaPropMAp(_shape, SDocumentTemplate, ref _eAElementType, ref _eAElementStereotype, _masterName);
									#region ShapeList

									gb.ShapesList.Add(new VisioShape
									{
										ShapeText = _shape.Text,
										ShapeDefaultElementtype = _eAElementType,
										ShapeDefaultStereotype = _eAElementStereotype,
										Name = _shape.Name,
										Shape = _shape,
										ShapeOriginalName = _OriginalShapeName,
										PageName = page.Name
									});
									#endregion

									// One preview row per element. The "BPMN2.0::" prefix is
									// removed, so "BPMN2.0::Activity" shows as "Activity".
									// ChangeProperty starts out equal to Stereotype.
									DataRow drow = dt.NewRow();
									drow[gb.OriginalShapeName] = _OriginalShapeName;
									drow[gb.ShapeName] = _shape.Name;
									drow[gb.ShapeText] = _shape.Text;
									drow[gb.ObjectType] = _eAElementType;
									drow[gb.Stereotype] = _eAElementStereotype.Replace("BPMN2.0::", String.Empty);
									drow[gb.ChangeProperty] = _eAElementStereotype.Replace("BPMN2.0::", String.Empty);
									drow[gb.PageName] = page.Name;
									dt.Rows.Add(drow);
									#region ElementList
									// The element row's type and stereotype come from the
									// master-name mapping and are separate from the preview
									// defaults above. When the master or its stereotype is not
									// mapped, both stay empty.
									if (MasterToEATypeMap.ContainsKey(masterName))
									{
										var eastereoTName = MasterToEATypeMap[masterName].SEAStereotypeName;
										if (EATypes.ContainsKey(eastereoTName))
										{
											eAElementType = EATypes[eastereoTName].SapplyType;
											eAElementStereotype = EATypes[eastereoTName].Sname;
										}
									}

									// Shapes whose name starts with "Sheet" become Text elements
									// holding their text as the note, with line breaks turned into
									// CRLF. Those with no text are skipped here, after their
									// preview row and ShapesList entry were already added.
									if (subshape.Name.StartsWith("Sheet"))
									{
										if (subshape.Text != "")
										{
											eAElementType = "Text";
											eAElementNote = subshape.Text.Replace("\n", "\r\n");
										}
										else
										{
											continue;
										}
									}
									if (subshape.Name.StartsWith("Text Annotation") && subshape.Text != "")
									{
										eAElementType = "Note";
										eAElementNote = subshape.Text.Replace("\n", "\r\n");
										eAElementStereotype = "BPMN2.0::TextAnnotation";
									}
									// The lane count of a CFF Container is kept so that
									// PopulateTreeView can hide containers whose value is 1.
									if (masterName == "CFF Container")
									{
										cffContainerValue = Convert.ToInt32(getShapeProperty("User.numLanes", subshape));
									}

									// Only the PinX formula is used below, to find a parent shape.
									var inX = subshape.get_CellsSRC((short)(Microsoft.Office.Interop.Visio.VisSectionIndices.visSectionObject), (short)(Microsoft.Office.Interop.Visio.VisRowIndices.visRowXFormOut), (short)(Microsoft.Office.Interop.Visio.VisCellIndices.visXFormPinX));
									var inY = subshape.get_CellsSRC((short)(Microsoft.Office.Interop.Visio.VisSectionIndices.visSectionObject), (short)(Microsoft.Office.Interop.Visio.VisRowIndices.visRowXFormOut), (short)(Microsoft.Office.Interop.Visio.VisCellIndices.visXFormPinY));
									var relation = subshape["Relationships"].FormulaU;
									var validateRelation = getShapeProperty("Relationships", subshape);
									// The parent is taken from the first rule that matches the
									// Relationships text, and shapes whose text contains "Group"
									// get no parent at all. For
									// "...DEPENDSON(4,Sheet.5!SheetRef())", the second rule takes
									// the text after "(4," up to the "!", giving "Sheet.5".
									if (!validateRelation.Contains("Group"))
									{
										if (validateRelation.Contains("4") && validateRelation.Contains("Pool / Lane"))
										{
											int lastIndexPool = validateRelation.IndexOf("Pool");
											string poolParent = validateRelation.Substring(lastIndexPool);
											// The text runs from the first "Pool" to one character
											// before the first "!" after it, so "Pool /
											// Lane.5'!SheetRef()" gives "Pool / Lane.5".
											parent_Name = poolParent.Substring(0, poolParent.IndexOf("!") - 1);
											haveparent = true;
										}
										else if (validateRelation.Contains("DEPENDSON(4,"))
										{
											int lastIndexOfposition = validateRelation.IndexOf("(4,");
											string parentName = validateRelation.Substring(lastIndexOfposition);
											if (parentName.IndexOf("!") > 0)
											{
												parent_Name = parentName.Substring(3, parentName.IndexOf("!") - 3);
												haveparent = true;
											}
										}
										else if (validateRelation.Contains("DEPENDSON(5,Swimlane List"))
										{
											string containerMargin = getShapeProperty("User.msvSDContainerMargin.Value", subshape);
											// The parent is everything before the first "!" in the
											// container margin formula.
											parent_Name = containerMargin.Substring(0, containerMargin.IndexOf("!"));
											haveparent = true;
										}
										else if (inX.Formula.Contains("PNTX(LOCTOPAR(PNT("))
										{
											int lastIndexOfposition = inX.Formula.IndexOf("!");
											// For a PinX formula such as
											// "PNTX(LOCTOPAR(PNT(Sheet.3!Width...", the text
											// before the first "!" has its prefix removed, giving
											// "Sheet.3".
											parent_Name = inX.Formula.Substring(0, lastIndexOfposition).Replace("PNTX(LOCTOPAR(PNT(", string.Empty);
											haveparent = true;
										}
									}

									double shapeleft, shapebottom, shaperight, shapetop;
									int LeftX, RightX, TopX, BottomX;
									// The bounding box is translated into EA coordinates. On an
									// 8.5-inch page, left 1.0, right 2.5, top 7.0 and bottom 6.0
									// give Left 120, Right 300, Top -180 and Bottom -300.
									subshape.BoundingBox(short.Parse("1"), out shapeleft, out shapebottom, out shaperight, out shapetop);
									LeftX = TranslatePointX(shapeleft);
									RightX = TranslatePointX(shaperight);
									TopX = TranslatePointY(shapetop);
									BottomX = TranslatePointY(shapebottom);
									// A mapped "Group" type is stored as "Boundary".
									if (eAElementType == "Group")
									{
										eAElementType = "Boundary";
									}
									if (gb.elementTable.Columns.Count == 0)
									{

										gb.elementTable = gb.ds.Tables.Add("Element");
										gb.elementTable.Columns.Add("MasterName");
										gb.elementTable.Columns.Add("originalShapeName");
										gb.elementTable.Columns.Add("ShapeName");
										gb.elementTable.Columns.Add("Name");
										gb.elementTable.Columns.Add("Type");
										gb.elementTable.Columns.Add("StereoType");
										gb.elementTable.Columns.Add("Note");
										gb.elementTable.Columns.Add("PageName");
										gb.elementTable.Columns.Add("uniqueGuid");
										gb.elementTable.Columns.Add("parentName");
										gb.elementTable.Columns.Add("haveParent");
										gb.elementTable.Columns.Add("cffContainerValue");
										gb.elementTable.Columns.Add("EAGuid");
										gb.elementTable.Columns.Add("HyperLink");
									}

									DataRow elementRow = gb.elementTable.NewRow();
									elementRow["MasterName"] = masterName;
									elementRow["originalShapeName"] = _OriginalShapeName;
									elementRow["ShapeName"] = _shape.Name;
									elementRow["Name"] = eAElementName;
									elementRow["Type"] = eAElementType;
									elementRow["StereoType"] = eAElementStereotype;
									elementRow["Note"] = eAElementNote;
									elementRow["PageName"] = page.Name;
									elementRow["uniqueGuid"] = _UniqueID;
									elementRow["parentName"] = parent_Name;
									elementRow["haveParent"] = haveparent;
									elementRow["cffContainerValue"] = cffContainerValue;
									elementRow["EAGuid"] = eAGuid;
									elementRow["HyperLink"] = HyperLink;
									gb.elementTable.Rows.Add(elementRow);
									// Tags go into ElementTag under the same unique id, so
									// PopulateTreeView and the import can find them again.
									GetElementProperties(_OriginalShapeName, eAElementName, subshape, page, _UniqueID);
									#endregion
									#region DiagramObjects
									// The DiagramObjects table is created here, before
									// GetDiagramObject runs, because Adddatarow writes to its
									// columns without checking that they exist.
									if (gb.diaObjTable.Columns.Count == 0)
									{
										gb.diaObjTable = gb.ds.Tables.Add("DiagramObjects");
										gb.diaObjTable.Columns.Add("Left");
										gb.diaObjTable.Columns.Add("Right");
										gb.diaObjTable.Columns.Add("Top");
										gb.diaObjTable.Columns.Add("Bottom");
										gb.diaObjTable.Columns.Add("sColor");
										gb.diaObjTable.Columns.Add("sFont");
										gb.diaObjTable.Columns.Add("PageName");
										gb.diaObjTable.Columns.Add("uniqueGuid");
									}
									GetDiagramObject(subshape, eAElementType, _OriginalShapeName, page, _UniqueID, LeftX, RightX, TopX, BottomX);
									#endregion
								}
								if (ProcessShapeType == ProcessShapeType.StConnector)
								{
									var ExShapeName = subshape.Name;
									var nameconditionsplit = "";
									var sourceshape = string.Empty;
									var targetshape = string.Empty;
									var steroType = string.Empty;
									// Ends that are glued: the sheet glued to BeginX becomes the
									// source and the one glued to EndX the target, both by NameU.
									// An end that is not glued stays empty.
									foreach (Microsoft.Office.Interop.Visio.Connect item in subshape.Connects)
									{
										if (item.FromCell.Name == "BeginX")
										{
											sourceshape = item.ToSheet.NameU;
										}
										else if (item.FromCell.Name == "EndX")
										{
											targetshape = item.ToSheet.NameU;
										}
									}

									double x, y;
									int xPt, yPt;

									short i;
									xYPoints = new List<DiagramLink_double>();
									// Reads rows of the first geometry section until a row has no
									// X cell. Rows 0 and 1 are skipped, and each later row's local
									// X and Y are converted to page coordinates with XYToPage and
									// then to EA coordinates. All three coordinate pairs are kept
									// for each point.
									for (i = 0; subshape.get_CellsSRCExists((short)(Microsoft.Office.Interop.Visio.VisSectionIndices.visSectionFirstComponent),
										i, (short)(Microsoft.Office.Interop.Visio.VisCellIndices.visX), 0) != 0; i++)
									{
										if (i != 0 & i != 1)
										{
											var inX = subshape.get_CellsSRC((short)(Microsoft.Office.Interop.Visio.VisSectionIndices.visSectionFirstComponent), i, (short)(Microsoft.Office.Interop.Visio.VisCellIndices.visX));
											var inY = subshape.get_CellsSRC((short)(Microsoft.Office.Interop.Visio.VisSectionIndices.visSectionFirstComponent), i, (short)(Microsoft.Office.Interop.Visio.VisCellIndices.visY));
											subshape.XYToPage(inX.ResultIU, inY.ResultIU, out x, out y);
											xPt = TranslatePointX(x);
											yPt = TranslatePointY(y);
											xYPoints.Add(new DiagramLink_double { ShapeX = inX.ResultIU, ShapeY = inY.ResultIU, PageX = x, PageY = y, EAX = xPt, EAY = yPt });
										}
									}

									// Visio adds a suffix to repeated names, so "Sequence Flow.12"
									// is cut back to "Sequence Flow".
									if (ExShapeName.Contains('.'))
									{
										ExShapeName = ExShapeName.Split(new char[] { '.' }).FirstOrDefault();
									}
									// Other names are used as the type candidate as they are. The
									// three standard names take their type from
									// Prop.BpmnConnectingObjectType, and a failed read leaves the
									// candidate empty.
									if (ExShapeName.ToLower() != "sequence flow" && ExShapeName.ToLower() != "association" && ExShapeName.ToLower() != "message flow")
									{
										nameconditionsplit = ExShapeName;
									}
									else
									{
										try
										{
											nameconditionsplit = getShapeProperty("Prop.BpmnConnectingObjectType", subshape);
										}
										catch (Exception)
										{
											nameconditionsplit = "";
										}
									}

									// A dynamic connector whose property read throws is added with
									// whatever type candidate it has, and the loop moves on to the
									// next shape without reading connector tags.
									if (ExShapeName.ToLower() == "dynamic connector")
									{
										try
										{
											nameconditionsplit = getShapeProperty("Prop.BpmnConnectingObjectType", subshape);
										}
										catch
										{
											gb.connList.Add(new ConnectorList()
											{
												ConnectorShapeName = subshape.Name,
												EAGuid = eAGuid,
												ConnectorName = subshape.Text,
												ConnectorType = nameconditionsplit,
												SourceShapeName = sourceshape,
												TargetShapeName = targetshape,
												SteroType = steroType,
												PageName = page.Name,
												ConnuniqueGuid = _UniqueID,
												GbxYPoints = xYPoints
											});
											continue;
										}
									}

									// Only the three INDEX formulas pick a type; anything else,
									// including a plain shape name, becomes Sequence Flow. The
									// type passed on below is therefore always one of the three.
									switch (nameconditionsplit)
									{
										case "INDEX(0,Prop.BpmnConnectingObjectType.Format)":
											nameconditionsplit = "Sequence Flow";
											steroType = "BPMN2.0::SequenceFlow";
											break;
										case "INDEX(1,Prop.BpmnConnectingObjectType.Format)":
											nameconditionsplit = "Message Flow";
											steroType = "BPMN2.0::MessageFlow";
											break;
										case "INDEX(2,Prop.BpmnConnectingObjectType.Format)":
											nameconditionsplit = "Association";
											steroType = "BPMN2.0::Association";
											break;
										default:
											nameconditionsplit = "Sequence Flow";
											steroType = "BPMN2.0::SequenceFlow";
											break;
									}
									// Connectorlist
									gb.connList.Add(new ConnectorList()
									{
										ConnectorShapeName = subshape.Name,
										EAGuid = eAGuid,
										ConnectorName = subshape.Text,
										ConnectorType = nameconditionsplit,
										SourceShapeName = sourceshape,
										TargetShapeName = targetshape,
										SteroType = steroType,
										PageName = page.Name,
										ConnuniqueGuid = _UniqueID,
										GbxYPoints = xYPoints
									});
									GetConnectorProperties(nameconditionsplit, subshape, page, _UniqueID);
								}
							}
							catch (Exception ex)
							{
								ErrorLogs.LogException(ex);
							}

						}

					}
				}
				catch (Exception ex)
				{
					ErrorLogs.LogException(ex);
					return new DataTable();
				}
				return dt;
			}
		}
		#endregion
		public void GetElementProperties(string originalShapeName, string eAElementName, Microsoft.Office.Interop.Visio.Shape shape, Microsoft.Office.Interop.Visio.Page page, string uniqueGuid)
		{
			try
			{
				// The ElementTag table is created on the first call, before dispatch, because the
				// extractor methods add rows without checking that it exists.
				if (gb.eleTagTable.Columns.Count == 0)
				{
					gb.eleTagTable = gb.ds.Tables.Add("ElementTag");
					gb.eleTagTable.Columns.Add("originalShapeName");
					gb.eleTagTable.Columns.Add("TagName");
					gb.eleTagTable.Columns.Add("TagValue");
					gb.eleTagTable.Columns.Add("uniqueGuid");
				}
				// The choice follows the original shape name. Other names get only the
				// documentation tag below.
				switch (originalShapeName)
				{
					case "Task":// taskType
						taskProperties(shape, eAElementName, originalShapeName, page, uniqueGuid);
						break;
					case "Gateway":// gatewayType
						gatewayProperties(shape, eAElementName, originalShapeName, page, uniqueGuid);
						break;
					case "Intermediate Event":
					case "Start Event":
					case "End Event":
						//eventType
						EventProperties(shape, eAElementName, originalShapeName, page, uniqueGuid);
						break;
					case "Collapsed Sub-Process":// activity type
					case "Expanded Sub-Process":
						SubProcessproperties(shape, eAElementName, originalShapeName, page, uniqueGuid);
						break;
					case "Message":// isInitiating
						MessageProperties(shape, eAElementName, originalShapeName, page, uniqueGuid);
						break;
					case "Data Object":
						// isCollection
						DataObjectProperties(shape, eAElementName, originalShapeName, page, uniqueGuid);
						break;
					case "Pool / Lane":// participantMultiplicity
						PoolLaneProperties(shape, eAElementName, originalShapeName, page, uniqueGuid);
						break;
				}
				string documentation = getShapeProperty("Prop.BpmnDocumentation", shape);
				// Quotes are removed only when the value both starts and ends with one, so
				// "\"Check stock\"" becomes "Check stock". An empty result adds no row.
				if (!String.IsNullOrEmpty(documentation) && documentation.StartsWith("\"") && documentation.EndsWith("\""))
				{
					documentation = documentation.Substring(1, documentation.Length - 2);
				}
				if (!string.IsNullOrEmpty(documentation))
				{
					DataRow dr = gb.eleTagTable.NewRow();
					dr["originalShapeName"] = originalShapeName;
					dr["TagName"] = "documentation";
					dr["TagValue"] = documentation;
					dr["uniqueGuid"] = uniqueGuid;
					gb.eleTagTable.Rows.Add(dr);
				}
			}
			catch (Exception ex)
			{
				ErrorLogs.LogException(ex);
			}
		}
		public void GetDiagramObject(Microsoft.Office.Interop.Visio.Shape shape, string eAElementType, string originalShapeName, Microsoft.Office.Interop.Visio.Page page, string uniqueGuid, double eALeft, double eARight, double eATop, double eABottom)
		{
			try
			{
				// These colour cells hold an index into the document's colour table, read as int.
				// Each index is used only when it is less than Colors.Count.
				var BCol = (int)shape.get_CellsSRC((short)(Microsoft.Office.Interop.Visio.VisSectionIndices.visSectionObject), (short)(Microsoft.Office.Interop.Visio.VisRowIndices.visRowFill),
						(short)(Microsoft.Office.Interop.Visio.VisCellIndices.visFillForegnd)).ResultIU;
				var BFont = (int)shape.get_CellsSRC((short)(Microsoft.Office.Interop.Visio.VisSectionIndices.visSectionCharacter),
					(short)(Microsoft.Office.Interop.Visio.VisRowIndices.visRowCharacter), (short)(Microsoft.Office.Interop.Visio.VisCellIndices.visCharacterColor)).ResultIU;
				var LCol = (int)shape.get_CellsSRC((short)(Microsoft.Office.Interop.Visio.VisSectionIndices.visSectionObject), (short)(Microsoft.Office.Interop.Visio.VisRowIndices.visRowLine),
					(short)(Microsoft.Office.Interop.Visio.VisCellIndices.visLineColor)).ResultIU;
				string sColor = string.Empty;
				Microsoft.Office.Interop.Visio.Color col = null;
				string sFont = string.Empty;
				if (gb.Doc.Colors.Count > BCol)
				{
					col = gb.Doc.Colors[BCol];
					// The fill is recorded unless it is pure white or pure black, while the text
					// and line colours below are recorded unless black. Each adds
					// "Key=PaletteEntry;", so a shape can get a string such as "BCol=4;LCol=2;".
					if (col.Red != 255 || col.Green != 255 || col.Blue != 255)
					{
						if (col.Red != 0 || col.Green != 0 || col.Blue != 0)
						{
							sColor += "BCol" + "=" + col.PaletteEntry + ";";
						}
					}
				}
				if (gb.Doc.Colors.Count > BFont)
				{
					col = gb.Doc.Colors[BFont];
					if (col.Red != 0 || col.Green != 0 || col.Blue != 0)
					{
						sColor += "BFol" + "=" + col.PaletteEntry + ";";
					}
				}
				if (gb.Doc.Colors.Count > LCol)
				{
					col = gb.Doc.Colors[LCol];
					if (col.Red != 0 || col.Green != 0 || col.Blue != 0)
					{
						sColor += "LCol" + "=" + col.PaletteEntry + ";";
					}
				}
				// Only Text elements get a font string, for example
				// "font=Arial;fontsz=300;bold=1;italic=0;ul=0;charset=0;pitch=34;". Every other
				// element gets an empty sFont.
				if (eAElementType == "Text")
				{
					sFont = "font=";
					var ShapeFont = shape.get_CellsSRC((short)(Microsoft.Office.Interop.Visio.VisSectionIndices.visSectionCharacter), (short)(Microsoft.Office.Interop.Visio.VisRowIndices.visRowCharacter),
						(short)(Microsoft.Office.Interop.Visio.VisCellIndices.visCharacterFont));
					var ShapeSize = shape.get_CellsSRC((short)(Microsoft.Office.Interop.Visio.VisSectionIndices.visSectionCharacter), (short)(Microsoft.Office.Interop.Visio.VisRowIndices.visRowCharacter),
						(short)(Microsoft.Office.Interop.Visio.VisCellIndices.visCharacterSize));
					var ShapeStyle = shape.get_CellsSRC((short)(Microsoft.Office.Interop.Visio.VisSectionIndices.visSectionCharacter), (short)(Microsoft.Office.Interop.Visio.VisRowIndices.visRowCharacter),
						(short)(Microsoft.Office.Interop.Visio.VisCellIndices.visCharacterStyle));
					if (ShapeFont != null)
					{
						int tempFoneindex = (int)ShapeFont.ResultIU;
						// The face name comes from GetFaceName and is empty when the lookup fails.
						sFont = sFont + GetFaceName(tempFoneindex) + ";";
					}
					else
					{
						sFont += "Arial;";
					}

					if (ShapeSize != null)
					{
						// The size in inches goes through the point scale and is then multiplied
						// by 10, so 0.25 inch gives 30 and then 300.
						int tempSetSize = TranslatePointX(ShapeSize.ResultIU) * 10;
						sFont = sFont + "fontsz=" + tempSetSize.ToString() + ";";
					}
					else
					{
						sFont += "fontsz=160;";
					}

					if (ShapeStyle != null)
					{
						short tempStyle = (short)ShapeStyle.ResultIU;
						// Bit 1 of the style value sets bold and bit 2 sets italic. Other bits are
						// ignored.
						if ((tempStyle & 1) != 0) { sFont = sFont + "bold=1;"; } else { sFont += "bold=0;"; }
						if ((tempStyle & 2) != 0) { sFont = sFont + "italic=1;"; } else { sFont += "italic=0;"; }
					}
					sFont += "ul=0;charset=0;pitch=34;";
					Adddatarow(page, sColor, sFont, uniqueGuid, eALeft, eARight, eATop, eABottom);
				}
				else
					Adddatarow(page, sColor, sFont, uniqueGuid, eALeft, eARight, eATop, eABottom);
			}
			catch (Exception ex)
			{
				ErrorLogs.LogException(ex);
			}
		}
		/// <summary>
		/// The columns are created by ToLoadValuesIndefaultPropertiesGridView with the default
		/// string type, so the coordinates are stored as text.
		/// </summary>
		public void Adddatarow(Microsoft.Office.Interop.Visio.Page page, string sColor, string sFont, string uniqueGuid, double eALeft, double eARight, double eATop, double eABottom)
		{
			DataRow dr1 = gb.diaObjTable.NewRow();
			dr1["Left"] = eALeft;
			dr1["Right"] = eARight;
			dr1["Top"] = eATop;
			dr1["Bottom"] = eABottom;
			dr1["sColor"] = sColor;
			dr1["sFont"] = sFont;
			dr1["PageName"] = page.Name;
			dr1["uniqueGuid"] = uniqueGuid;
			gb.diaObjTable.Rows.Add(dr1);
		}
		/// <summary>
		/// The font is looked up in the application's ActiveDocument, not in gb.Doc. Returns an
		/// empty string when there is no active document or the lookup throws.
		/// </summary>
		public string GetFaceName(int index)
		{
			try
			{

				if (gb.MVisioApp.ActiveDocument != null)
				{
					return gb.MVisioApp.ActiveDocument.Fonts[index].Name;
				}
			}
			catch (Exception ex)
			{
				ErrorLogs.LogException(ex);
			}
			return string.Empty;
		}
		public void GetConnectorProperties(string conType, Microsoft.Office.Interop.Visio.Shape shape, Microsoft.Office.Interop.Visio.Page page, string uniqueGuid)
		{//messageFlow , dynamic connector with Document , sequence flow , association
			try
			{
				string conditiontype = string.Empty;
				// The ConnectorTag table is created on the first call and then reused for the rest
				// of the run.
				if (gb.connTagTable.Columns.Count == 0)
				{
					gb.connTagTable = gb.ds.Tables.Add("ConnectorTag");
					gb.connTagTable.Columns.Add("ConnectorType");
					gb.connTagTable.Columns.Add("ConnectorName");
					gb.connTagTable.Columns.Add("ConnectorTagName");
					gb.connTagTable.Columns.Add("ConnectorTagValue");
					gb.connTagTable.Columns.Add("PageName");
					gb.connTagTable.Columns.Add("uniqueGuid");
				}
				// Sequence flows get a ConditionType of Expression or Default from INDEX 1 or 2.
				// Associations get a Direction of None, One or Both from INDEX 0, 1 or 2. Any
				// other value adds no tag.
				switch (conType)
				{
					case "Sequence Flow":// conditionType
					case "Dynamic Connector":
						conditiontype = getShapeProperty("Prop.BpmnConditionType", shape);
						if (conditiontype == "INDEX(1,Prop.BpmnConditionType.Format)")
						{
							DataRow dr = gb.connTagTable.NewRow();
							dr["ConnectorType"] = conType;
							dr["ConnectorName"] = shape.Text;
							dr["ConnectorTagName"] = "ConditionType";
							dr["ConnectorTagValue"] = "Expression";
							dr["PageName"] = page.Name;
							dr["uniqueGuid"] = uniqueGuid;
							gb.connTagTable.Rows.Add(dr);
						}
						else if (conditiontype == "INDEX(2,Prop.BpmnConditionType.Format)")
						{
							DataRow dr = gb.connTagTable.NewRow();
							dr["ConnectorType"] = conType;
							dr["ConnectorName"] = shape.Text;
							dr["ConnectorTagName"] = "ConditionType";
							dr["ConnectorTagValue"] = "Default";
							dr["PageName"] = page.Name;
							dr["uniqueGuid"] = uniqueGuid;
							gb.connTagTable.Rows.Add(dr);
						}
						break;
					case "Association":// direction
						var direction = getShapeProperty("Prop.BpmnDirection", shape);
						if (direction == "INDEX(0,Prop.BpmnDirection.Format)")
						{
							DataRow dr = gb.connTagTable.NewRow();
							dr["ConnectorType"] = conType;
							dr["ConnectorName"] = shape.Text;
							dr["ConnectorTagName"] = "Direction";
							dr["ConnectorTagValue"] = "None";
							dr["PageName"] = page.Name;
							dr["uniqueGuid"] = uniqueGuid;
							gb.connTagTable.Rows.Add(dr);
						}
						else if (direction == "INDEX(1,Prop.BpmnDirection.Format)")
						{
							DataRow dr = gb.connTagTable.NewRow();
							dr["ConnectorType"] = conType;
							dr["ConnectorName"] = shape.Text;
							dr["ConnectorTagName"] = "Direction";
							dr["ConnectorTagValue"] = "One";
							dr["PageName"] = page.Name;
							dr["uniqueGuid"] = uniqueGuid;
							gb.connTagTable.Rows.Add(dr);
						}
						else if (direction == "INDEX(2,Prop.BpmnDirection.Format)")
						{
							DataRow dr = gb.connTagTable.NewRow();
							dr["ConnectorType"] = conType;
							dr["ConnectorName"] = shape.Text;
							dr["ConnectorTagName"] = "Direction";
							dr["ConnectorTagValue"] = "Both";
							dr["PageName"] = page.Name;
							dr["uniqueGuid"] = uniqueGuid;
							gb.connTagTable.Rows.Add(dr);
						}
						break;
				}
				string documentation = getShapeProperty("Prop.BpmnDocumentation", shape);
				// The first and last characters are removed from any value of two or more
				// characters, whether or not they are quotes. Shorter values are kept as they are.
				if (documentation != null && documentation.Length >= 2)
				{
					documentation = documentation.Substring(1, documentation.Length - 2);
				}
				if (!string.IsNullOrEmpty(documentation))
				{
					DataRow dr = gb.connTagTable.NewRow();
					dr["ConnectorType"] = conType;
					dr["ConnectorName"] = shape.Text;
					dr["ConnectorTagName"] = "Documentation";
					dr["ConnectorTagValue"] = documentation;
					dr["PageName"] = page.Name;
					dr["uniqueGuid"] = uniqueGuid;
					gb.connTagTable.Rows.Add(dr);
				}
			}
			catch (Exception ex)
			{
				ErrorLogs.LogException(ex);
			}
		}
		public void taskProperties(Microsoft.Office.Interop.Visio.Shape shape, string eAElementName, string originalShapeName, Microsoft.Office.Interop.Visio.Page page, string uniqueGuid)
		{
			try
			{
				string tagName = "";
				string tagValue = "";
				string loopType = getShapeProperty("Prop.BpmnLoopType", shape);
				string tasktype = getShapeProperty("Prop.BpmnTaskType", shape);
				string isForCompensation = getShapeProperty("Prop.BpmnIsForCompensation", shape);
				string boundaryType = getShapeProperty("Prop.BpmnBoundaryType", shape);
				DataRow dr = null;
				// Loop type INDEX 1 gives Standard, INDEX 2 gives MultiInstance, and INDEX 3 gives
				// MultiInstance plus isSequential=true.
				if (loopType == "INDEX(1,Prop.BpmnLoopType.Format)")
				{
					dr = gb.eleTagTable.NewRow();
					dr["originalShapeName"] = originalShapeName;
					dr["TagName"] = "loopCharacteristics";
					dr["TagValue"] = "Standard";
					dr["uniqueGuid"] = uniqueGuid;
					gb.eleTagTable.Rows.Add(dr);
				}
				else if (loopType == "INDEX(2,Prop.BpmnLoopType.Format)")
				{
					dr = gb.eleTagTable.NewRow();
					dr["originalShapeName"] = originalShapeName;
					dr["TagName"] = "loopCharacteristics";
					dr["TagValue"] = "MultiInstance";
					dr["uniqueGuid"] = uniqueGuid;
					gb.eleTagTable.Rows.Add(dr);
					tagName = "loopCharacteristics";
					tagValue = "Parallel MultiInstance";
				}
				else if (loopType == "INDEX(3,Prop.BpmnLoopType.Format)")
				{
					dr = gb.eleTagTable.NewRow();
					dr["originalShapeName"] = originalShapeName;
					dr["TagName"] = "loopCharacteristics";
					dr["TagValue"] = "MultiInstance";
					dr["uniqueGuid"] = uniqueGuid;
					gb.eleTagTable.Rows.Add(dr);

					dr = gb.eleTagTable.NewRow();
					dr["originalShapeName"] = originalShapeName;
					dr["TagName"] = "isSequential";
					dr["TagValue"] = "true";
					dr["uniqueGuid"] = uniqueGuid;
					gb.eleTagTable.Rows.Add(dr);
				}

				// Task types INDEX 1 to 9 each give one taskType value. Any other value leaves the
				// taskType tag out.
				if (tasktype == "INDEX(1,Prop.BpmnTaskType.Format)")
				{// Service Task
					tagName = "taskType";
					tagValue = "Service";
				}
				else if (tasktype == "INDEX(2,Prop.BpmnTaskType.Format)")
				{// receive task
					tagName = "taskType";
					tagValue = "Receive";
				}
				else if (tasktype == "INDEX(3,Prop.BpmnTaskType.Format)")
				{// send task
					tagName = "taskType";
					tagValue = "Send";
				}
				else if (tasktype == "INDEX(4,Prop.BpmnTaskType.Format)")
				{// user task
					tagName = "taskType";
					tagValue = "User";
				}
				else if (tasktype == "INDEX(5,Prop.BpmnTaskType.Format)")
				{// script task
					tagName = "taskType";
					tagValue = "Script";
				}
				else if (tasktype == "INDEX(6,Prop.BpmnTaskType.Format)")
				{// abstract task
					tagName = "taskType";
					tagValue = "Abstract";
				}
				else if (tasktype == "INDEX(7,Prop.BpmnTaskType.Format)")
				{// manual task
					tagName = "taskType";
					tagValue = "Manual";
				}
				else if (tasktype == "INDEX(8,Prop.BpmnTaskType.Format)")
				{// instantiating receive task
					tagName = "taskType";
					tagValue = "InstantiatingReceive";
				}
				else if (tasktype == "INDEX(9,Prop.BpmnTaskType.Format)")
				{// business rule
					tagName = "taskType";
					tagValue = "BusinessRule";
				}

				// An instantiating receive task is written as two rows, taskType=Receive and
				// instantiate=true.
				if (tagName == "taskType")
				{
					if (tagValue != "InstantiatingReceive")
					{
						dr = gb.eleTagTable.NewRow();
						dr["originalShapeName"] = originalShapeName;
						dr["TagName"] = tagName;
						dr["TagValue"] = tagValue;
						dr["uniqueGuid"] = uniqueGuid;
						gb.eleTagTable.Rows.Add(dr);
					}
					else if (tagValue == "InstantiatingReceive")
					{
						dr = gb.eleTagTable.NewRow();
						dr["originalShapeName"] = originalShapeName;
						dr["TagName"] = tagName;
						dr["TagValue"] = "Receive";
						dr["uniqueGuid"] = uniqueGuid;
						gb.eleTagTable.Rows.Add(dr);

						dr = gb.eleTagTable.NewRow();
						dr["originalShapeName"] = originalShapeName;
						dr["TagName"] = "instantiate";
						dr["TagValue"] = "true";
						dr["uniqueGuid"] = uniqueGuid;
						gb.eleTagTable.Rows.Add(dr);
					}
				}

				// Only TRUE adds a row, and BoundaryType INDEX 1 marks the task as a called
				// activity.
				if (isForCompensation == "TRUE")
				{
					dr = gb.eleTagTable.NewRow();
					dr["originalShapeName"] = originalShapeName;
					dr["TagName"] = "isForCompensation";
					dr["TagValue"] = "true";
					dr["uniqueGuid"] = uniqueGuid;
					gb.eleTagTable.Rows.Add(dr);
				}
				if (boundaryType == "INDEX(1,Prop.BpmnBoundaryType.Format)")
				{//  Call Activity
					dr = gb.eleTagTable.NewRow();
					dr["originalShapeName"] = originalShapeName;
					dr["TagName"] = "isACalledActivity";
					dr["TagValue"] = "true";
					dr["uniqueGuid"] = uniqueGuid;
					gb.eleTagTable.Rows.Add(dr);
				}

				if (tagName == "isACalledActivity" && tagValue == "Call")
				{
					dr = gb.eleTagTable.NewRow();
					dr["originalShapeName"] = originalShapeName;
					dr["TagName"] = "isACalledActivity";
					dr["TagValue"] = "true";
					dr["uniqueGuid"] = uniqueGuid;
					gb.eleTagTable.Rows.Add(dr);
				}
			}
			catch (Exception ex)
			{
				ErrorLogs.LogException(ex);
			}
		}
		public void gatewayProperties(Microsoft.Office.Interop.Visio.Shape shape, string eAElementName, string originalShapeName, Microsoft.Office.Interop.Visio.Page page, string uniqueGuid)
		{
			try
			{
				bool eventcheck = false, exclusiveTypeCheck = false;
				//Element 1: [gatewayType]=[Event]
				//Element 2: [eventGatewayType]=[Exclusive]
				//Element 3: [instantiate]=[true]

				string gatewayType = getShapeProperty("Prop.BpmnGatewayType", shape);
				string exclusiveType = getShapeProperty("Prop.BpmnExclusiveType", shape);
				string markerVisible = getShapeProperty("Prop.BpmnMarkerVisible", shape);
				DataRow dr = null;
				// INDEX 0 adds no row at this point; it only turns on the exclusive-type and
				// marker checks further down. Types 1 and 4 each add three rows:
				// gatewayType=Event, an eventGatewayType and instantiate=true.
				if (gatewayType == "INDEX(0,Prop.BpmnGatewayType.Format)")
				{// ExclusiveXOR
					eventcheck = true;
					exclusiveTypeCheck = true;
				}
				else if (gatewayType == "INDEX(1,Prop.BpmnGatewayType.Format)")
				{// EventBasedExclusiveGateway
					dr = gb.eleTagTable.NewRow();
					dr["originalShapeName"] = originalShapeName;
					dr["TagName"] = "gatewayType";
					dr["TagValue"] = "Event";
					dr["uniqueGuid"] = uniqueGuid;
					gb.eleTagTable.Rows.Add(dr);

					dr = gb.eleTagTable.NewRow();
					dr["originalShapeName"] = originalShapeName;
					dr["TagName"] = "eventGatewayType";
					dr["TagValue"] = "Exclusive";
					dr["uniqueGuid"] = uniqueGuid;
					gb.eleTagTable.Rows.Add(dr);

					dr = gb.eleTagTable.NewRow();
					dr["originalShapeName"] = originalShapeName;
					dr["TagName"] = "instantiate";
					dr["TagValue"] = "true";
					dr["uniqueGuid"] = uniqueGuid;
					gb.eleTagTable.Rows.Add(dr);
				}
				else if (gatewayType == "INDEX(2,Prop.BpmnGatewayType.Format)")
				{// InclusiveOR
					dr = gb.eleTagTable.NewRow();
					dr["originalShapeName"] = originalShapeName;
					dr["TagName"] = "gatewayType";
					dr["TagValue"] = "Inclusive";
					dr["uniqueGuid"] = uniqueGuid;
					gb.eleTagTable.Rows.Add(dr);
				}
				else if (gatewayType == "INDEX(3,Prop.BpmnGatewayType.Format)")
				{// ANDThread
					dr = gb.eleTagTable.NewRow();
					dr["originalShapeName"] = originalShapeName;
					dr["TagName"] = "gatewayType";
					dr["TagValue"] = "Parallel";
					dr["uniqueGuid"] = uniqueGuid;
					gb.eleTagTable.Rows.Add(dr);
				}
				else if (gatewayType == "INDEX(4,Prop.BpmnGatewayType.Format)")
				{// EventParallel
					dr = gb.eleTagTable.NewRow();
					dr["originalShapeName"] = originalShapeName;
					dr["TagName"] = "gatewayType";
					dr["TagValue"] = "Event";
					dr["uniqueGuid"] = uniqueGuid;
					gb.eleTagTable.Rows.Add(dr);

					dr = gb.eleTagTable.NewRow();
					dr["originalShapeName"] = originalShapeName;
					dr["TagName"] = "eventGatewayType";
					dr["TagValue"] = "Parallel";
					dr["uniqueGuid"] = uniqueGuid;
					gb.eleTagTable.Rows.Add(dr);

					dr = gb.eleTagTable.NewRow();
					dr["originalShapeName"] = originalShapeName;
					dr["TagName"] = "instantiate";
					dr["TagValue"] = "true";
					dr["uniqueGuid"] = uniqueGuid;
					gb.eleTagTable.Rows.Add(dr);
				}
				else if (gatewayType == "INDEX(5,Prop.BpmnGatewayType.Format)")
				{//Complex
					dr = gb.eleTagTable.NewRow();
					dr["originalShapeName"] = originalShapeName;
					dr["TagName"] = "gatewayType";
					dr["TagValue"] = "Complex";
					dr["uniqueGuid"] = uniqueGuid;
					gb.eleTagTable.Rows.Add(dr);
				}

				// Reached only for INDEX 0. Exclusive type INDEX 1 adds gatewayType=Event, and a
				// TRUE or FALSE marker setting adds markerVisible. Any other marker value adds
				// nothing.
				if (eventcheck == true)
				{
					if (exclusiveType == "INDEX(1,Prop.BpmnExclusiveType.Format)")
					{// ExclusiveEvent
						dr = gb.eleTagTable.NewRow();
						dr["originalShapeName"] = originalShapeName;
						dr["TagName"] = "gatewayType";
						dr["TagValue"] = "Event";
						dr["uniqueGuid"] = uniqueGuid;
						gb.eleTagTable.Rows.Add(dr);
					}
					if (exclusiveTypeCheck == true)
					{
						if (markerVisible == "TRUE")
						{
							dr = gb.eleTagTable.NewRow();
							dr["originalShapeName"] = originalShapeName;
							dr["TagName"] = "markerVisible";
							dr["TagValue"] = "true";
							dr["uniqueGuid"] = uniqueGuid;
							gb.eleTagTable.Rows.Add(dr);
						}
						if (markerVisible == "FALSE")
						{
							dr = gb.eleTagTable.NewRow();
							dr["originalShapeName"] = originalShapeName;
							dr["TagName"] = "markerVisible";
							dr["TagValue"] = "false";
							dr["uniqueGuid"] = uniqueGuid;
							gb.eleTagTable.Rows.Add(dr);
						}
					}
				}
			}
			catch (Exception ex)
			{
				ErrorLogs.LogException(ex);
			}
		}
		public void EventProperties(Microsoft.Office.Interop.Visio.Shape shape, string eAElementName, string originalShapeName, Microsoft.Office.Interop.Visio.Page page, string uniqueGuid)
		{
			try
			{
				DataRow dr = null;
				string eventType = getShapeProperty("Prop.BpmnEventType", shape);
				string triggerOrResult = getShapeProperty("Prop.BpmnTriggerOrResult", shape);

				// The event type gives at most one or two rows. The second row is added only when
				// the trigger formula is exactly INDEX(0,...).
				if (eventType == "INDEX(1,Prop.BpmnEventType.Format)")
				{// NonInterruptingMessageStartEvent
					dr = gb.eleTagTable.NewRow();
					dr["originalShapeName"] = originalShapeName;
					dr["TagName"] = "isInterrupting";
					dr["TagValue"] = "false";
					dr["uniqueGuid"] = uniqueGuid;
					gb.eleTagTable.Rows.Add(dr);

					if (dr["TagValue"].ToString() == "false" && triggerOrResult == "INDEX(0,Prop.BpmnTriggerOrResult.Format)")
					{
						dr = gb.eleTagTable.NewRow();
						dr["originalShapeName"] = originalShapeName;
						dr["TagName"] = "eventDefinition";
						dr["TagValue"] = "Message";
						dr["uniqueGuid"] = uniqueGuid;
						gb.eleTagTable.Rows.Add(dr);
					}
				}
				else if (eventType == "INDEX(2,Prop.BpmnEventType.Format)")
				{// MessageIntermediateCatchEvent
					dr = gb.eleTagTable.NewRow();
					dr["originalShapeName"] = originalShapeName;
					dr["TagName"] = "EventType";
					dr["TagValue"] = "Intermediate";
					dr["uniqueGuid"] = uniqueGuid;
					gb.eleTagTable.Rows.Add(dr);

					if (dr["TagValue"].ToString() == "Intermediate" && triggerOrResult == "INDEX(0,Prop.BpmnTriggerOrResult.Format)")
					{
						dr = gb.eleTagTable.NewRow();
						dr["originalShapeName"] = originalShapeName;
						dr["TagName"] = "eventDefinition";
						dr["TagValue"] = "None";
						dr["uniqueGuid"] = uniqueGuid;
						gb.eleTagTable.Rows.Add(dr);
					}
				}
				else if (eventType == "INDEX(3,Prop.BpmnEventType.Format)")
				{// MessageBoundaryEvent
					dr = gb.eleTagTable.NewRow();
					dr["originalShapeName"] = originalShapeName;
					dr["TagName"] = "cancelActivity";
					dr["TagValue"] = "false";
					dr["uniqueGuid"] = uniqueGuid;
					gb.eleTagTable.Rows.Add(dr);
				}
				else if (eventType == "INDEX(4,Prop.BpmnEventType.Format)")
				{// MessageEndEvent
					dr = gb.eleTagTable.NewRow();
					dr["originalShapeName"] = originalShapeName;
					dr["TagName"] = "catchOrThrow";
					dr["TagValue"] = "Throw";
					dr["uniqueGuid"] = uniqueGuid;
					gb.eleTagTable.Rows.Add(dr);

					if (dr["TagValue"].ToString() == "Throw" && triggerOrResult == "INDEX(0,Prop.BpmnTriggerOrResult.Format)")
					{
						dr = gb.eleTagTable.NewRow();
						dr["originalShapeName"] = originalShapeName;
						dr["TagName"] = "eventDefinition";
						dr["TagValue"] = "None";
						dr["uniqueGuid"] = uniqueGuid;
						gb.eleTagTable.Rows.Add(dr);
					}
				}
				else if (eventType == "INDEX(5,Prop.BpmnEventType.Format)")
				{// MessageStartEvent
					dr = gb.eleTagTable.NewRow();
					dr["originalShapeName"] = originalShapeName;
					dr["TagName"] = "EventType";
					dr["TagValue"] = "End";
					dr["uniqueGuid"] = uniqueGuid;
					gb.eleTagTable.Rows.Add(dr);
				}

				// Each trigger kind is recognised in either of two formula forms, a lookup by
				// literal name or an INDEX into Prop.BpmnEventDetailType.Format, and the first
				// match adds one eventDefinition row. Other formulas add none.
				if (triggerOrResult == "IF(LOOKUP(\"Message\",Prop.BpmnTriggerOrResult.Format)>-1,\"Message\",INDEX(0,Prop.BpmnTriggerOrResult.Format))" ||
					triggerOrResult == "IF(LOOKUP(INDEX(1,Prop.BpmnEventDetailType.Format),Prop.BpmnTriggerOrResult.Format)>-1,INDEX(1,Prop.BpmnEventDetailType.Format),INDEX(0,Prop.BpmnTriggerOrResult.Format))")
				{// Messages - BPMN 1.1
					dr = gb.eleTagTable.NewRow();
					dr["originalShapeName"] = originalShapeName;
					dr["TagName"] = "eventDefinition";
					dr["TagValue"] = "Message";
					dr["uniqueGuid"] = uniqueGuid;
					gb.eleTagTable.Rows.Add(dr);
				}

				else if (triggerOrResult == "IF(LOOKUP(\"Timer\",Prop.BpmnTriggerOrResult.Format)>-1,\"Timer\",INDEX(0,Prop.BpmnTriggerOrResult.Format))" ||
					triggerOrResult == "IF(LOOKUP(INDEX(2,Prop.BpmnEventDetailType.Format),Prop.BpmnTriggerOrResult.Format)>-1,INDEX(2,Prop.BpmnEventDetailType.Format),INDEX(0,Prop.BpmnTriggerOrResult.Format))")
				{// Timer - BPMN 1.1
					dr = gb.eleTagTable.NewRow();
					dr["originalShapeName"] = originalShapeName;
					dr["TagName"] = "eventDefinition";
					dr["TagValue"] = "Timer";
					dr["uniqueGuid"] = uniqueGuid;
					gb.eleTagTable.Rows.Add(dr);
				}

				else if (triggerOrResult == "IF(LOOKUP(\"Conditional\",Prop.BpmnTriggerOrResult.Format)>-1,\"Conditional\",INDEX(0,Prop.BpmnTriggerOrResult.Format))" ||
					triggerOrResult == "IF(LOOKUP(INDEX(6,Prop.BpmnEventDetailType.Format),Prop.BpmnTriggerOrResult.Format)>-1,INDEX(6,Prop.BpmnEventDetailType.Format),INDEX(0,Prop.BpmnTriggerOrResult.Format))")
				{// Conditional -BPMN 1.1
					dr = gb.eleTagTable.NewRow();
					dr["originalShapeName"] = originalShapeName;
					dr["TagName"] = "eventDefinition";
					dr["TagValue"] = "Conditional";
					dr["uniqueGuid"] = uniqueGuid;
					gb.eleTagTable.Rows.Add(dr);
				}

				else if (triggerOrResult == "IF(LOOKUP(\"Signal\",Prop.BpmnTriggerOrResult.Format)>-1,\"Signal\",INDEX(0,Prop.BpmnTriggerOrResult.Format))" ||
					triggerOrResult == "IF(LOOKUP(INDEX(8,Prop.BpmnEventDetailType.Format),Prop.BpmnTriggerOrResult.Format)>-1,INDEX(8,Prop.BpmnEventDetailType.Format),INDEX(0,Prop.BpmnTriggerOrResult.Format))")
				{// Signal -BPMN 1.1
					dr = gb.eleTagTable.NewRow();
					dr["originalShapeName"] = originalShapeName;
					dr["TagName"] = "eventDefinition";
					dr["TagValue"] = "Signal";
					dr["uniqueGuid"] = uniqueGuid;
					gb.eleTagTable.Rows.Add(dr);
				}

				else if (triggerOrResult == "IF(LOOKUP(\"Multiple\",Prop.BpmnTriggerOrResult.Format)>-1,\"Multiple\",INDEX(0,Prop.BpmnTriggerOrResult.Format))" ||
					triggerOrResult == "IF(LOOKUP(INDEX(10,Prop.BpmnEventDetailType.Format),Prop.BpmnTriggerOrResult.Format)>-1,INDEX(10,Prop.BpmnEventDetailType.Format),INDEX(0,Prop.BpmnTriggerOrResult.Format))")
				{// Multiple - BPMN 1.1
					dr = gb.eleTagTable.NewRow();
					dr["originalShapeName"] = originalShapeName;
					dr["TagName"] = "eventDefinition";
					dr["TagValue"] = "Multiple";
					dr["uniqueGuid"] = uniqueGuid;
					gb.eleTagTable.Rows.Add(dr);
				}

				else if (triggerOrResult == "IF(LOOKUP(\"Error\",Prop.BpmnTriggerOrResult.Format)>-1,\"Error\",INDEX(0,Prop.BpmnTriggerOrResult.Format))" ||
					triggerOrResult == "IF(LOOKUP(INDEX(3,Prop.BpmnEventDetailType.Format),Prop.BpmnTriggerOrResult.Format)>-1,INDEX(3,Prop.BpmnEventDetailType.Format),INDEX(0,Prop.BpmnTriggerOrResult.Format))")
				{// Error - BPMN 1.1
					dr = gb.eleTagTable.NewRow();
					dr["originalShapeName"] = originalShapeName;
					dr["TagName"] = "eventDefinition";
					dr["TagValue"] = "Error";
					dr["uniqueGuid"] = uniqueGuid;
					gb.eleTagTable.Rows.Add(dr);
				}

				else if (triggerOrResult == "IF(LOOKUP(\"Compensation\",Prop.BpmnTriggerOrResult.Format)>-1,\"Compensation\",INDEX(0,Prop.BpmnTriggerOrResult.Format))" ||
					triggerOrResult == "IF(LOOKUP(INDEX(5,Prop.BpmnEventDetailType.Format),Prop.BpmnTriggerOrResult.Format)>-1,INDEX(5,Prop.BpmnEventDetailType.Format),INDEX(0,Prop.BpmnTriggerOrResult.Format))")
				{// Compensation - BPMN 1.1
					dr = gb.eleTagTable.NewRow();
					dr["originalShapeName"] = originalShapeName;
					dr["TagName"] = "eventDefinition";
					dr["TagValue"] = "Compensation";
					dr["uniqueGuid"] = uniqueGuid;
					gb.eleTagTable.Rows.Add(dr);
				}

				else if (triggerOrResult == "IF(LOOKUP(\"Escalation\",Prop.BpmnTriggerOrResult.Format)>-1,\"Escalation\",INDEX(0,Prop.BpmnTriggerOrResult.Format))" ||
					triggerOrResult == "IF(LOOKUP(INDEX(11,Prop.BpmnEventDetailType.Format),Prop.BpmnTriggerOrResult.Format)>-1,INDEX(11,Prop.BpmnEventDetailType.Format),INDEX(0,Prop.BpmnTriggerOrResult.Format))")
				{// Escalation - BPMN 1.1
					dr = gb.eleTagTable.NewRow();
					dr["originalShapeName"] = originalShapeName;
					dr["TagName"] = "eventDefinition";
					dr["TagValue"] = "Escalation";
					dr["uniqueGuid"] = uniqueGuid;
					gb.eleTagTable.Rows.Add(dr);
				}

				else if (triggerOrResult == "IF(LOOKUP(\"Parallel Multiple\",Prop.BpmnTriggerOrResult.Format)>-1,\"Parallel Multiple\",INDEX(0,Prop.BpmnTriggerOrResult.Format))" ||
					triggerOrResult == "IF(LOOKUP(INDEX(12,Prop.BpmnEventDetailType.Format),Prop.BpmnTriggerOrResult.Format)>-1,INDEX(12,Prop.BpmnEventDetailType.Format),INDEX(0,Prop.BpmnTriggerOrResult.Format))")
				{// Parallel Multiple  - BPMN 1.1
					dr = gb.eleTagTable.NewRow();
					dr["originalShapeName"] = originalShapeName;
					dr["TagName"] = "eventDefinition";
					dr["TagValue"] = "ParallelMultiple";
					dr["uniqueGuid"] = uniqueGuid;
					gb.eleTagTable.Rows.Add(dr);
				}

				else if (triggerOrResult == "IF(LOOKUP(\"Cancel\",Prop.BpmnTriggerOrResult.Format)>-1,\"Cancel\",INDEX(0,Prop.BpmnTriggerOrResult.Format))" ||
					triggerOrResult == "IF(LOOKUP(INDEX(4,Prop.BpmnEventDetailType.Format),Prop.BpmnTriggerOrResult.Format)>-1,INDEX(4,Prop.BpmnEventDetailType.Format),INDEX(0,Prop.BpmnTriggerOrResult.Format))")
				{// Cancel - BPMN 1.1
					dr = gb.eleTagTable.NewRow();
					dr["originalShapeName"] = originalShapeName;
					dr["TagName"] = "eventDefinition";
					dr["TagValue"] = "Cancel";
					dr["uniqueGuid"] = uniqueGuid;
					gb.eleTagTable.Rows.Add(dr);
				}

				else if (triggerOrResult == "IF(LOOKUP(\"Link\",Prop.BpmnTriggerOrResult.Format)>-1,\"Link\",INDEX(0,Prop.BpmnTriggerOrResult.Format))" ||
					triggerOrResult == "IF(LOOKUP(INDEX(7,Prop.BpmnEventDetailType.Format),Prop.BpmnTriggerOrResult.Format)>-1,INDEX(7,Prop.BpmnEventDetailType.Format),INDEX(0,Prop.BpmnTriggerOrResult.Format))")
				{// Link - BPMN 1.1
					dr = gb.eleTagTable.NewRow();
					dr["originalShapeName"] = originalShapeName;
					dr["TagName"] = "eventDefinition";
					dr["TagValue"] = "Link";
					dr["uniqueGuid"] = uniqueGuid;
					gb.eleTagTable.Rows.Add(dr);
				}

				else if (triggerOrResult == "IF(LOOKUP(\"Terminate\",Prop.BpmnTriggerOrResult.Format)>-1,\"Terminate\",INDEX(0,Prop.BpmnTriggerOrResult.Format))" ||
					triggerOrResult == "IF(LOOKUP(INDEX(9,Prop.BpmnEventDetailType.Format),Prop.BpmnTriggerOrResult.Format)>-1,INDEX(9,Prop.BpmnEventDetailType.Format),INDEX(0,Prop.BpmnTriggerOrResult.Format))")
				{// Terminate - BPMN 1.1
					dr = gb.eleTagTable.NewRow();
					dr["originalShapeName"] = originalShapeName;
					dr["TagName"] = "eventDefinition";
					dr["TagValue"] = "Terminate";
					dr["uniqueGuid"] = uniqueGuid;
					gb.eleTagTable.Rows.Add(dr);
				}

				else if (triggerOrResult == "IF(LOOKUP(\"None\",Prop.BpmnTriggerOrResult.Format)>-1,\"None\",INDEX(0,Prop.BpmnTriggerOrResult.Format))" ||
					triggerOrResult == "IF(LOOKUP(INDEX(0,Prop.BpmnEventDetailType.Format),Prop.BpmnTriggerOrResult.Format)>-1,INDEX(0,Prop.BpmnEventDetailType.Format),INDEX(0,Prop.BpmnTriggerOrResult.Format))")
				{// None - BPMN 1.1
					dr = gb.eleTagTable.NewRow();
					dr["originalShapeName"] = originalShapeName;
					dr["TagName"] = "eventDefinition";
					dr["TagValue"] = "None";
					dr["uniqueGuid"] = uniqueGuid;
					gb.eleTagTable.Rows.Add(dr);
				}
			}
			catch (Exception ex)
			{
				ErrorLogs.LogException(ex);
			}
		}
		public void SubProcessproperties(Microsoft.Office.Interop.Visio.Shape shape, string eAElementName, string originalShapeName, Microsoft.Office.Interop.Visio.Page page, string uniqueGuid)
		{
			try
			{
				string tagName = "";
				string tagValue = "";
				string adHoc = string.Empty;
				bool subprocesscheck = false;
				bool isadhoc = false;
				string loopType = getShapeProperty("Prop.BpmnLoopType", shape);
				string isForCompensation = getShapeProperty("Prop.BpmnIsForCompensation", shape);
				string boundaryType = getShapeProperty("Prop.BpmnBoundaryType", shape);
				string subprocesstype = getShapeProperty("Prop.BpmnSubProcessType", shape);
				string activitytype = getShapeProperty("Prop.BpmnActivityType", shape);
				DataRow dr = null;
				// Every sub-process gets activityType=Sub-Process before any other tag.
				dr = gb.eleTagTable.NewRow();
				dr["originalShapeName"] = originalShapeName;
				dr["TagName"] = "activityType";
				dr["TagValue"] = "Sub-Process";
				dr["uniqueGuid"] = uniqueGuid;
				gb.eleTagTable.Rows.Add(dr);

				// adHoc is read only for sub-process type INDEX 0, and adHocOrdering further down
				// only when adHoc is TRUE.
				if (subprocesstype == "INDEX(0,Prop.BpmnSubProcessType.Format)")
				{
					adHoc = getShapeProperty("Prop.BpmnAdHoc", shape);
					subprocesscheck = true;
				}


				// Loop type INDEX 1 gives Standard, INDEX 2 gives MultiInstance, and INDEX 3 gives
				// MultiInstance plus isSequential=true.
				if (loopType == "INDEX(1,Prop.BpmnLoopType.Format)")
				{// Standard Task
					tagName = "LoopType";
					tagValue = "Standard";
				}
				else if (loopType == "INDEX(2,Prop.BpmnLoopType.Format)")
				{// Parallel MultiInstance Task
					tagName = "LoopType";
					tagValue = "Parallel MultiInstance";
				}
				else if (loopType == "INDEX(3,Prop.BpmnLoopType.Format)")
				{// Sequential MultiInstance Task
					tagName = "LoopType";
					tagValue = "Sequential MultiInstance";
				}

				if (tagName == "LoopType")
				{
					if (tagValue == "Standard")
					{
						dr = gb.eleTagTable.NewRow();
						dr["originalShapeName"] = originalShapeName;
						dr["TagName"] = "loopCharacteristics";
						dr["TagValue"] = "Standard";
						dr["uniqueGuid"] = uniqueGuid;
						gb.eleTagTable.Rows.Add(dr);
					}
					else if (tagValue == "Parallel MultiInstance" || tagValue == "Sequential MultiInstance")
					{
						dr = gb.eleTagTable.NewRow();
						dr["originalShapeName"] = originalShapeName;
						dr["TagName"] = "loopCharacteristics";
						dr["TagValue"] = "MultiInstance";
						dr["uniqueGuid"] = uniqueGuid;
						gb.eleTagTable.Rows.Add(dr);
						if (tagValue == "Sequential MultiInstance")
						{
							dr = gb.eleTagTable.NewRow();
							dr["originalShapeName"] = originalShapeName;
							dr["TagName"] = "isSequential";
							dr["TagValue"] = "true";
							dr["uniqueGuid"] = uniqueGuid;
							gb.eleTagTable.Rows.Add(dr);
						}
					}
				}

				// Here both TRUE and FALSE are written; other values add nothing.
				if (isForCompensation == "FALSE")
				{// FALSE
					dr = gb.eleTagTable.NewRow();
					dr["originalShapeName"] = originalShapeName;
					dr["TagName"] = "isForCompensation";
					dr["TagValue"] = "false";
					dr["uniqueGuid"] = uniqueGuid;
					gb.eleTagTable.Rows.Add(dr);
				}
				else if (isForCompensation == "TRUE")
				{
					dr = gb.eleTagTable.NewRow();
					dr["originalShapeName"] = originalShapeName;
					dr["TagName"] = "isForCompensation";
					dr["TagValue"] = "true";
					dr["uniqueGuid"] = uniqueGuid;
					gb.eleTagTable.Rows.Add(dr);
				}
				// Boundary type INDEX 1, 2 or 3 gives exactly one of isACalledActivity,
				// triggeredByEvent or isATransaction set to true.
				if (boundaryType == "INDEX(1,Prop.BpmnBoundaryType.Format)")
				{
					tagName = "isACalledActivity";
					tagValue = "Call";
				}
				else if (boundaryType == "INDEX(2,Prop.BpmnBoundaryType.Format)")
				{
					tagName = "triggeredByEvent";
					tagValue = "Event";
				}
				else if (boundaryType == "INDEX(3,Prop.BpmnBoundaryType.Format)")
				{
					tagName = "isATransaction";
					tagValue = "Transaction";
				}
				if (tagName == "isACalledActivity" && tagValue == "Call")
				{
					dr = gb.eleTagTable.NewRow();
					dr["originalShapeName"] = originalShapeName;
					dr["TagName"] = "isACalledActivity";
					dr["TagValue"] = "true";
					dr["uniqueGuid"] = uniqueGuid;
					gb.eleTagTable.Rows.Add(dr);
				}
				if (tagName == "triggeredByEvent" && tagValue == "Event")
				{
					dr = gb.eleTagTable.NewRow();
					dr["originalShapeName"] = originalShapeName;
					dr["TagName"] = "triggeredByEvent";
					dr["TagValue"] = "true";
					dr["uniqueGuid"] = uniqueGuid;
					gb.eleTagTable.Rows.Add(dr);
				}
				if (tagName == "isATransaction" && tagValue == "Transaction")
				{
					dr = gb.eleTagTable.NewRow();
					dr["originalShapeName"] = originalShapeName;
					dr["TagName"] = "isATransaction";
					dr["TagValue"] = "true";
					dr["uniqueGuid"] = uniqueGuid;
					gb.eleTagTable.Rows.Add(dr);
				}
				// Element 2: [adHoc]=[true]
				if (subprocesscheck)
				{
					if (adHoc == "TRUE")
					{
						dr = gb.eleTagTable.NewRow();
						dr["originalShapeName"] = originalShapeName;
						dr["TagName"] = "adHoc";
						dr["TagValue"] = "true";
						dr["uniqueGuid"] = uniqueGuid;
						gb.eleTagTable.Rows.Add(dr);
						isadhoc = true;
					}
				}
				if (isadhoc)
				{
					string adHocOrdering = getShapeProperty("Prop.BpmnAdHocOrdering", shape);
					if (adHocOrdering == "INDEX(0,Prop.BpmnAdHocOrdering.Format)")
					{
						dr = gb.eleTagTable.NewRow();
						dr["originalShapeName"] = originalShapeName;
						dr["TagName"] = "adHocOrdering";
						dr["TagValue"] = "Sequential";
						dr["uniqueGuid"] = uniqueGuid;
						gb.eleTagTable.Rows.Add(dr);
					}
					else if (adHocOrdering == "INDEX(1,Prop.BpmnAdHocOrdering.Format)")
					{
						dr = gb.eleTagTable.NewRow();
						dr["originalShapeName"] = originalShapeName;
						dr["TagName"] = "adHocOrdering";
						dr["TagValue"] = "Parallel";
						dr["uniqueGuid"] = uniqueGuid;
						gb.eleTagTable.Rows.Add(dr);
					}
				}
			}
			catch (Exception ex)
			{
				ErrorLogs.LogException(ex);
			}
		}
		public void MessageProperties(Microsoft.Office.Interop.Visio.Shape shape, string eAElementName, string originalShapeName, Microsoft.Office.Interop.Visio.Page page, string uniqueGuid)
		{
			try
			{
				string isInitiating = getShapeProperty("Prop.BpmnInitiating", shape);
				// Both "TRUE" and "1" count as initiating. "FALSE" writes false, and any other
				// value adds no row.
				if (isInitiating == "TRUE" || isInitiating == "1")
				{
					DataRow dr = gb.eleTagTable.NewRow();
					dr["originalShapeName"] = originalShapeName;
					dr["TagName"] = "isInitiating";
					dr["TagValue"] = "true";
					dr["uniqueGuid"] = uniqueGuid;
					gb.eleTagTable.Rows.Add(dr);
				}
				else if (isInitiating == "FALSE")
				{
					DataRow dr = gb.eleTagTable.NewRow();
					dr["originalShapeName"] = originalShapeName;
					dr["TagName"] = "isInitiating";
					dr["TagValue"] = "false";
					dr["uniqueGuid"] = uniqueGuid;
					gb.eleTagTable.Rows.Add(dr);
				}
			}
			catch (Exception ex)
			{
				ErrorLogs.LogException(ex);
			}
		}
		public void DataObjectProperties(Microsoft.Office.Interop.Visio.Shape shape, string eAElementName, string originalShapeName, Microsoft.Office.Interop.Visio.Page page, string uniqueGuid)
		{
			try
			{
				// Only the exact texts FALSE and TRUE add an isCollection row.
				string isCollection = getShapeProperty("Prop.BpmnCollection", shape);
				if (isCollection == "FALSE")
				{
					DataRow dr = gb.eleTagTable.NewRow();
					dr["originalShapeName"] = originalShapeName;
					dr["TagName"] = "isCollection";
					dr["TagValue"] = "false";
					dr["uniqueGuid"] = uniqueGuid;
					gb.eleTagTable.Rows.Add(dr);
				}
				else if (isCollection == "TRUE")
				{
					DataRow dr = gb.eleTagTable.NewRow();
					dr["originalShapeName"] = originalShapeName;
					dr["TagName"] = "isCollection";
					dr["TagValue"] = "true";
					dr["uniqueGuid"] = uniqueGuid;
					gb.eleTagTable.Rows.Add(dr);
				}
			}
			catch (Exception ex)
			{
				ErrorLogs.LogException(ex);
			}
		}
		public void PoolLaneProperties(Microsoft.Office.Interop.Visio.Shape shape, string eAElementName, string originalShapeName, Microsoft.Office.Interop.Visio.Page page, string uniqueGuid)
		{
			try
			{
				// Only the exact texts FALSE and TRUE add a participantMultiplicity row.
				string participantMultiplicity = getShapeProperty("Prop.BpmnMultiInstance", shape);
				if (participantMultiplicity == "FALSE")
				{
					DataRow dr = gb.eleTagTable.NewRow();
					dr["originalShapeName"] = originalShapeName;
					dr["TagName"] = "participantMultiplicity";
					dr["TagValue"] = "false";
					dr["uniqueGuid"] = uniqueGuid;
					gb.eleTagTable.Rows.Add(dr);
				}
				else if (participantMultiplicity == "TRUE")
				{
					DataRow dr = gb.eleTagTable.NewRow();
					dr["originalShapeName"] = originalShapeName;
					dr["TagName"] = "participantMultiplicity";
					dr["TagValue"] = "true";
					dr["uniqueGuid"] = uniqueGuid;
					gb.eleTagTable.Rows.Add(dr);
				}
			}
			catch (Exception ex)
			{
				ErrorLogs.LogException(ex);
			}
		}
		#region ifButton for Profile
		private void btnProfileManager_Click(object sender, System.EventArgs e)
		{
			// Opened as a modal dialog. Profile changes show up the next time the profile list
			// drops down.
			EAProfileManager em = new EAProfileManager();
			em.ShowDialog();
		}
		#endregion
		private void btnClose_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void btnHelp_Click(object sender, EventArgs e)
		{
			using (new WaitCursor())
			{
				EAWordImporter.EAWI.DoHelp("index.html#Visio BPMN Interface");
			}
		}

		private void Preview_Click(object sender, EventArgs e)
		{
			if (this.Validation())
			{
				this.labelStatus.Text = "Generating preview, please wait...";
				this.labelStatus.Visible = true;
				treeView1.Visible = true;
				// The global state is reset and the type maps are loaded before InitiateImport,
				// which relies on both when it builds the tables.
				gb.ResetAll();
				gb.LoadTypeMaps();
				if (this.ddlProfile.SelectedItem != null)
				{
					// A null selection gives an empty ProfileName, and InitiateImport then skips
					// the profile mapping.
					ProfileName = this.ddlProfile.SelectedItem.ToString();
				}
				else
				{
					ProfileName = string.Empty;
				}
				this.InitiateImport();
				this.labelStatus.Visible = false;
			}

		}
		private void txtPackName_TextChanged(object sender, EventArgs e)
		{
			// Changing the package name invalidates the preview, so import stays disabled until
			// Preview runs again.
			this.treeView1.Nodes.Clear();
			this.btnImport.Enabled = false;
			this.btnPreview.Enabled = true;
		}

		private void MultiSelectCombo_TextChanged(object sender, EventArgs e)
		{
			// Any change to the page text, including the one made by the profile handler, also
			// invalidates the preview.
			this.treeView1.Nodes.Clear();
			this.btnImport.Enabled = false;
			this.btnPreview.Enabled = true;
		}
		/// <summary>
		/// Validating the User Inputs before importing the Visio diagram to EA.
		/// </summary>
		/// <returns></returns>
		public bool Validation()
		{
			try
			{

				// The checks run in this order, and the first one that fails shows its message and
				// returns false. Both the profile box text and ProfileName must be non-empty, and
				// at least one real page, not "All", must be selected.
				if (string.IsNullOrEmpty(ddlProfile.Text))
				{
					EAVI.CallMessage("Importer!", GetStringValue("PLEASE_SELECT_THE_PROFILE"), System.Windows.Forms.MessageBoxButtons.OK);
					return false;
				}
				if (string.IsNullOrEmpty(txtFileName.Text))
				{
					EAVI.CallMessage("Importer!", GetStringValue("PLEASE_SELECT_THE_VISIO_FILE"), System.Windows.Forms.MessageBoxButtons.OK);
					return false;
				}
				if (string.IsNullOrEmpty(ProfileName))
				{
					EAVI.CallMessage("Importer!", GetStringValue("PLEASE_SELECT_THE_PROFILE"), System.Windows.Forms.MessageBoxButtons.OK);
					return false;
				}
				if (string.IsNullOrEmpty(txtPackName.Text))
				{
					EAVI.CallMessage("Importer!", GetStringValue("ENTER_THE_PACKAGE_NAME"), System.Windows.Forms.MessageBoxButtons.OK);
					return false;
				}
				if (!_nodeList.Any(n => n.IsSelected && n.Title != "All"))
				{
					EAVI.CallMessage("Importer!", GetStringValue("SELECTED_DIAGRAM_TO_IMPORT"), System.Windows.Forms.MessageBoxButtons.OK);
					return false;
				}
				return true;
			}
			catch (Exception ex)
			{
				ErrorLogs.LogException(ex);
				return false;
			}
			
		}

		public void PopulateTreeView()
		{
			try {
				this.treeView1.Nodes.Clear();
                var packageString = txtPackName.Text;
                var documentName = Path.GetFileNameWithoutExtension(txtFileName.Text);

                // The icon map is built the first time it is needed and reused after that.
                if (EAWordImporter.EAWIImageList.ObjectTypeMap.Count == 0)
                {
                    EAWordImporter.EAWIImageList.BuildObjectTypeMap();
                }
                // Add package to the TreeView
                var packageNode = new TreeNode(packageString);
                string tooltip = "Package";
                packageNode.ToolTipText = tooltip;
                // Every icon lookup falls back to the "Unidentified" entry when its key is
                // missing.
                var imgKey = EAWordImporter.EAWIImageList.ObjectTypeMap.ContainsKey(tooltip) ? EAWordImporter.EAWIImageList.ObjectTypeMap[tooltip] : EAWordImporter.EAWIImageList.ObjectTypeMap["Unidentified"];
                packageNode.ImageIndex = imgKey;
                packageNode.SelectedImageIndex = imgKey;

                this.treeView1.Nodes.Add(packageNode);


                // Add diagram to the TreeView             
                var diagramNode = new TreeNode(documentName);
                diagramNode.ToolTipText = tooltip;
                diagramNode.ImageIndex = imgKey;
                diagramNode.SelectedImageIndex = imgKey;
                packageNode.Nodes.Add(diagramNode);

                // Loop through each object in the dataset
                foreach (DataRow row in gb.elementTable.Rows)
                {
                    string masterName = row["MasterName"].ToString();
                    int cffValue = Convert.ToInt32(row["cffContainerValue"]);
                    string mappedText = row["Name"].ToString();
                    // Swimlane List and Phase List shapes are never shown. A Separator is shown
                    // only when it has text, and a CFF Container only when its lane value is not
                    // 1.
                    if (masterName != "Swimlane List" && masterName != "Phase List" && (masterName != "Separator" || (masterName == "Separator" && mappedText != string.Empty))
                        && (masterName != "CFF Container" || (masterName == "CFF Container" && cffValue != 1)))
                    {
                        string uniqueId = row["uniqueGuid"].ToString();
                        string pageName = row["PageName"].ToString();
                        string shapeName = row["ShapeName"].ToString();
                        string visioType = row["MasterName"].ToString();
                        string objectType = row["Type"].ToString();
                        string objectStereotype = row["StereoType"].ToString();

                        // Retrieve the tags for the object
                        DataRow[] selectedRows = gb.eleTagTable.Select("uniqueGuid = '" + uniqueId + "'");

                        string pageNodeText = pageName ?? "";
                        // The tree runs package, document, page and then page again under the
                        // BPMNDiagram icon, followed by the object, Properties and tags.
                        var pageNode = FindOrCreateNode(diagramNode, pageNodeText, tooltip);
                        pageNode.ToolTipText = tooltip;
                        string objTypeNodeText = pageName ?? "";
                        var objTypeNode = FindOrCreateNode(pageNode, objTypeNodeText, "BPMNDiagram");
                        objTypeNode.ToolTipText = "Diagram";
                        // The label is the shape text when it is not blank and differs from the
                        // master name, and otherwise the shape name.
                        string objNodeText = !string.IsNullOrWhiteSpace(mappedText) && mappedText != masterName ? mappedText ?? "" : shapeName ?? "";          
                        var objNode = FindOrCreateNode(objTypeNode, objNodeText, objectType);
                        objNode.ToolTipText = objectType;

                        // Add properties to the object node
                        var propImgKey = EAWordImporter.EAWIImageList.ObjectTypeMap.ContainsKey("Property") ? EAWordImporter.EAWIImageList.ObjectTypeMap["Property"] : EAWordImporter.EAWIImageList.ObjectTypeMap["Unidentified"];
                        TreeNode propertiesNode = null;

                        // The Properties node is created only when at least one tag has both a
                        // name and a value, and the stereotype line is added only in that case.
                        foreach (DataRow selectedRow in selectedRows)
                        {
                            string tagName = selectedRow["TagName"].ToString();
                            string tagValue = selectedRow["TagValue"].ToString();

                            if (!string.IsNullOrWhiteSpace(tagName) && !string.IsNullOrWhiteSpace(tagValue))
                            {
                                if (propertiesNode == null)
                                {
                                    propertiesNode = FindOrCreateNode(objNode, "Properties", "Property");
                                }

                                var tagNode = new TreeNode(tagName + ": " + tagValue, propImgKey, propImgKey);
                                tagNode.ToolTipText = "Property";
                                propertiesNode.Nodes.Add(tagNode);
                            }
                        }
                        if (propertiesNode != null)
                        {
                            // Add stereotypes to the properties node
                            var stereotypeNode = new TreeNode("Stereotype: " + objectStereotype, propImgKey, propImgKey);
                            stereotypeNode.ToolTipText = "Property";
                            propertiesNode.Nodes.Add(stereotypeNode);
                        }
                    }
                }
                // Everything is expanded and the view scrolled back to the package node at the
                // top.
                treeView1.ExpandAll();
                if (treeView1.Nodes.Count > 0)
                {
                    treeView1.TopNode = treeView1.Nodes[0];
                }
            }
            catch (Exception ex)
            {
				ErrorLogs.LogException(ex);
			}
        }
		private TreeNode FindOrCreateNode(TreeNode parent, string text, string typeKey)
        {
            // Matches by exact text among direct children only. Two objects with the same label on
            // the same page therefore share one node, and their tags end up under the same
            // Properties node.
            foreach (TreeNode node in parent.Nodes)
            {
                if (node.Text == text)
                {
                    return node;
                }
            }

            var imgKey = EAWordImporter.EAWIImageList.ObjectTypeMap.ContainsKey(typeKey) ? EAWordImporter.EAWIImageList.ObjectTypeMap[typeKey] : EAWordImporter.EAWIImageList.ObjectTypeMap["Unidentified"];
            var newNode = new TreeNode(text, imgKey, imgKey);
            parent.Nodes.Add(newNode);
            return newNode;
        }
		#region Main Importing Logic
		/// <summary>
		/// Opening Visio file and import to EA repository
		/// </summary>
		public bool InitiateImport()
		{
			try
			{
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
				DataTable dtSelected = new DataTable();

				// The document from the browse or an earlier preview is closed and released first,
				// so that the file is opened fresh below.
				if (gb.Doc != null)
				{
					try
					{
						gb.Doc.Saved = true;
						gb.Doc.Close();
					}
					catch (Exception ex1)
					{
						ErrorLogs.LogException(ex1);
					}
					finally
					{
						if (Marshal.IsComObject(gb.Doc))
						{
							Marshal.ReleaseComObject(gb.Doc);
						}
						gb.Doc = null;
					}
					gb.ReleaseCOM();
				}

				

				using (new WaitCursor())
				{
					// Opening, table building and profile mapping all run under a wait cursor.
					// When a profile is chosen, the profile mapping replaces the types and
					// stereotypes in the preview table.
					gb.CopyAndOpenVisioFile();
					ErrorLogs.ImportLog(FileName + " - Started importing");
					dtSelected = ToLoadValuesIndefaultPropertiesGridView();
					if (ProfileName != string.Empty)
					{
						dtSelected = gb.ToLoadElemenTypeFromProfilesToUI(dtSelected, false);
					}
				}
				// In effect a row counts as unmapped when its Stereotype is empty. Swimlane List,
				// Phase List, Separator and Sheet rows are excluded.
				DataRow[] UnmappedObjectList = dtSelected.Select("([Stereotype]='' or ([Object Type]='' and [Stereotype]='') ) and [OriginalShapeName] <> 'Swimlane List' and [OriginalShapeName] <> 'Phase List' and [OriginalShapeName] <> 'Separator' and [OriginalShapeName] <> 'Sheet'");
				if (UnmappedObjectList.Length != 0)
				{
					this.UnmappedObjectTable = UnmappedObjectList.CopyToDataTable();
				}
				else
					this.UnmappedObjectTable = new DataTable();
				// The unmapped-objects dialog appears only when such rows exist and the skip box
				// is unchecked. Both of its outcomes still build the tree and enable import.
				if (UnmappedObjectTable.Rows.Count != 0 && !chkskipUnmappedObjects.Checked)
				{
					System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
					EAUnMappedObjects em = new EAUnMappedObjects(UnmappedObjectTable);
					em.ShowDialog();
					if (em.IsContinue)
					{
						chkskipUnmappedObjects.Enabled = true;
						UnMappedData = em.Dtfinal;
						if (gb.elementTable != null && UnMappedData != null)
						{
							// For rows the dialog left with a TextAnnotation stereotype, the shape
							// text is copied into the matching element row's empty Note.
							foreach (DataRow unmappedRow in UnMappedData.Rows)
							{
								string stereotypeValue = unmappedRow["Stereotype"]?.ToString() ?? string.Empty;
								if (stereotypeValue.IndexOf("TextAnnotation", StringComparison.OrdinalIgnoreCase) >= 0)
								{
									string shapeName = unmappedRow["Shape Name"]?.ToString() ?? string.Empty;
									string pageName = unmappedRow["Page Name"]?.ToString() ?? string.Empty;
									string shapeText = unmappedRow["Shape Text"]?.ToString() ?? string.Empty;

									if (!string.IsNullOrEmpty(shapeName) && !string.IsNullOrEmpty(shapeText))
									{
										// Single quotes are doubled so that names containing them
										// stay valid in the filter expression.
										DataRow[] matchingRows = gb.elementTable.Select($"[ShapeName] = '{shapeName.Replace("'", "''")}' and [PageName] = '{pageName.Replace("'", "''")}'");
										if (matchingRows.Length > 0)
										{
											// Update the Note field in elementTable with the shapeText if it's currently empty
											if (string.IsNullOrEmpty(matchingRows[0]["Note"].ToString()))
												matchingRows[0]["Note"] = shapeText.Replace("\n", "\r\n");
										}
									}
								}
							}
						}

						labelStatus.Visible = false;
						PopulateTreeView();
						btnPreview.Enabled = false;
						btnImport.Enabled = true;
						LogFile = false;
					}
					else
					{
						labelStatus.Visible = false;
						PopulateTreeView();
						btnPreview.Enabled = false;
						btnImport.Enabled = true;
						em.Close();
					}

				}
				else
				{
					PopulateTreeView();
					btnPreview.Enabled = false;
					btnImport.Enabled = true;
				}

				
				// Returns true on every path that finishes. Any exception is logged, releases
				// Visio and returns false.
				return true;
			}
			catch (Exception ex)
			{
				ErrorLogs.LogException(ex);
				gb.ReleaseCOM();
				return false;
			}
			finally {
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
			}
		}
		#endregion

		#region Settings Events

		#region Enable Sync
		private void chkEnableSync_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				if (chkEnableSync.Checked)
				{
					btnPreview.Enabled = true;
					btnImport.Enabled = false;
					// Choosing the save path is modal, and cancelling it unchecks the box, which
					// runs this handler again through its unchecked branch.
					Form syncDocSavePath = new EAWordImporter.SyncDocumentSavePath(true, txtFileName.Text);
					syncDocSavePath.ShowDialog();
					if (syncDocSavePath.DialogResult == DialogResult.Cancel)
						chkEnableSync.Checked = false;
				}
				else
					chkEnableSync.Checked = false;
				this.treeView1.Nodes.Clear();
			}
			catch (Exception ex)
			{
				ErrorLogs.LogException(ex);
			}
		}
		#endregion
		#endregion

		private void btnAddNew_Click(object sender, System.EventArgs e)
		{
			EACreateProfile em = new EACreateProfile();
			em.ShowDialog();
		}


		private void btnImport_Click(object sender, EventArgs e)
		{
			// With sync enabled, the chosen file is copied to the sync path first if no file is
			// there yet.
			if (!System.IO.File.Exists(EAWordImporter.Session.syncFilePath) && chkEnableSync.Checked == true)
				File.Copy(txtFileName.Text, EAWordImporter.Session.syncFilePath);
			if (gb.Doc != null)
			{
				// Packages are created only when gb.Doc is set, which preview leaves open. A new
				// package named from the package box goes under Session.RootPackage, and a child
				// named after the file goes into Session.DocPackage.
				EA.Package package = Session.RootPackage.Packages.AddNew(txtPackName.Text, "Package");
				var packageGUID = package.PackageGUID;
				package.Update();
				Session.DocPackage = (EA.Package)package.Packages.AddNew(Path.GetFileNameWithoutExtension(FileName), "Package");
				Session.DocPackage.Update();
			}
			Globals.IsSynced = chkEnableSync.Checked;
			// Unless GUIDs are written into a backup document, the sync path points at the chosen
			// file itself.
			if (!EAWordImporter.Session.writeGuidinBackupDocument)
				EAWordImporter.Session.syncFilePath = txtFileName.Text;
			
			// The progress form is modal and receives gb with the tables from preview. After it
			// returns, the document is closed without a save prompt, the form closes, COM is
			// released and the flags are cleared.
			Session.Cpg1 = new EAProgressForm(gb);
			Session.Cpg1.ShowDialog();
			gb.Doc.Saved = true;
			gb.Doc.Close();
			this.Close();
			gb.ReleaseCOM();
			LogFile = false;
			EAWordImporter.Session.writeGuidinBackupDocument = false;
		}

        #region to Enable MultiSelecyCombo mouse Events
        private void MultiSelectCombo_MouseDown(object sender, MouseEventArgs e)
        {
			// Each mouse-down toggles the shared dropdown form, placing it just below the combo.
			// Deactivate is removed before it is added so that repeated opens never attach the
			// handler twice.
			ComboBox combo = sender as ComboBox;
            if (isDropdownVisible)
            {
                Globals.dropdownFormGlobal.Hide();
                isDropdownVisible = false;
            }
            else
            {
                // Show the dropdown list
                if (Globals.dropdownFormGlobal != null)
                {
					System.Drawing.Point position = combo.PointToScreen(new System.Drawing.Point(0, combo.Height));
					Globals.dropdownFormGlobal.Location = position;
					Globals.dropdownFormGlobal.Deactivate -= DropdownForm_Deactivate;
                    Globals.dropdownFormGlobal.Deactivate += DropdownForm_Deactivate;
                    Globals.dropdownFormGlobal.Show();
                    Globals.dropdownFormGlobal.BringToFront();
                    isDropdownVisible = true;
                }
            }
        }
        /// <summary>
        /// Hides the shared dropdown form when it loses focus, but only if it is visible.
        /// </summary>
        private void DropdownForm_Deactivate(object sender, EventArgs e)
        {
            // Hide the dropdown list when it loses focus
            if (Globals.dropdownFormGlobal != null && Globals.dropdownFormGlobal.Visible)
            {
                Globals.dropdownFormGlobal.Hide();
            }
        }
		private void MultiSelectCombo_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Typing is swallowed, so the page text can change only through the dropdown and code.
			e.Handled = true; // Prevent default key behavior
		}
		#endregion

		#region Windows Form Designer generated code

		private System.ComponentModel.IContainer components;
		public System.Windows.Forms.Label lblDocument;
		public System.Windows.Forms.Label lblProfile;
		public System.Windows.Forms.Label lblPackage;
		public System.Windows.Forms.Label lblDiagram;
		public System.Windows.Forms.TextBox txtFileName;
		public System.Windows.Forms.TextBox txtPackName;
		public System.Windows.Forms.ComboBox ddlProfile;
		public System.Windows.Forms.ComboBox MultiSelectCombo;
		public System.Windows.Forms.CheckBox chkskipUnmappedObjects;
		public System.Windows.Forms.CheckBox chkWriteLog;
		public System.Windows.Forms.Button btnBrowse;
		public System.Windows.Forms.Button btnAddNew;
		public System.Windows.Forms.Button btnProfileManager;
		public System.Windows.Forms.Button btnImport;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.Button btnHelp;
		public System.Windows.Forms.Button btnPreview;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.TreeView treeView1;
		private System.Windows.Forms.CheckBox chkEnableSync;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.ImageList imageList2;
		private System.Windows.Forms.Label labelStatus;

		/// <summary>
		/// Disposes the designer component container before the base form cleanup.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the controls and wires the handlers. Both combos are owner-drawn drop-down lists,
		/// so no text can be typed and ddlProfile_DrawItem paints the profile entries.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EAVisioImporter));
			this.lblDocument = new System.Windows.Forms.Label();
			this.lblProfile = new System.Windows.Forms.Label();
			this.lblPackage = new System.Windows.Forms.Label();
			this.lblDiagram = new System.Windows.Forms.Label();
			this.txtFileName = new System.Windows.Forms.TextBox();
			this.txtPackName = new System.Windows.Forms.TextBox();
			this.ddlProfile = new System.Windows.Forms.ComboBox();
			this.MultiSelectCombo = new System.Windows.Forms.ComboBox();
			this.chkskipUnmappedObjects = new System.Windows.Forms.CheckBox();
			this.chkWriteLog = new System.Windows.Forms.CheckBox();
			this.btnBrowse = new System.Windows.Forms.Button();
			this.btnAddNew = new System.Windows.Forms.Button();
			this.btnProfileManager = new System.Windows.Forms.Button();
			this.btnImport = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.btnHelp = new System.Windows.Forms.Button();
			this.btnPreview = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.chkEnableSync = new System.Windows.Forms.CheckBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.labelStatus = new System.Windows.Forms.Label();
			this.treeView1 = new System.Windows.Forms.TreeView();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.imageList2 = new System.Windows.Forms.ImageList(this.components);
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// lblDocument
			resources.ApplyResources(this.lblDocument, "lblDocument");
			this.lblDocument.Name = "lblDocument";
			// lblProfile
			resources.ApplyResources(this.lblProfile, "lblProfile");
			this.lblProfile.Name = "lblProfile";
			// lblPackage
			resources.ApplyResources(this.lblPackage, "lblPackage");
			this.lblPackage.Name = "lblPackage";
			// lblDiagram
			resources.ApplyResources(this.lblDiagram, "lblDiagram");
			this.lblDiagram.Name = "lblDiagram";
			// txtFileName
			this.txtFileName.BackColor = System.Drawing.SystemColors.Window;
			resources.ApplyResources(this.txtFileName, "txtFileName");
			this.txtFileName.Name = "txtFileName";
			this.txtFileName.ReadOnly = true;
			// txtPackName
			resources.ApplyResources(this.txtPackName, "txtPackName");
			this.txtPackName.Name = "txtPackName";
			this.txtPackName.TextChanged += new System.EventHandler(this.txtPackName_TextChanged);
			// ddlProfile
			this.ddlProfile.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.ddlProfile.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.ddlProfile, "ddlProfile");
			this.ddlProfile.FormattingEnabled = true;
			this.ddlProfile.Name = "ddlProfile";
			this.ddlProfile.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.ddlProfile_DrawItem);
			this.ddlProfile.DropDown += new System.EventHandler(this.ddlProfile_DropDown);
			this.ddlProfile.SelectedIndexChanged += new System.EventHandler(this.ddlProfile_SelectedIndexChanged);
			// MultiSelectCombo
			this.MultiSelectCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.MultiSelectCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.MultiSelectCombo, "MultiSelectCombo");
			this.MultiSelectCombo.FormattingEnabled = true;
			this.MultiSelectCombo.Name = "MultiSelectCombo";
			this.MultiSelectCombo.TextChanged += new System.EventHandler(this.MultiSelectCombo_TextChanged);
			this.MultiSelectCombo.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.MultiSelectCombo_KeyPress);
			this.MultiSelectCombo.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MultiSelectCombo_MouseDown);
			// chkskipUnmappedObjects
			resources.ApplyResources(this.chkskipUnmappedObjects, "chkskipUnmappedObjects");
			this.chkskipUnmappedObjects.Name = "chkskipUnmappedObjects";
			this.chkskipUnmappedObjects.UseVisualStyleBackColor = true;
			this.chkskipUnmappedObjects.CheckedChanged += new System.EventHandler(this.chkskipUnmappedObjects_CheckedChanged);
			// chkWriteLog
			resources.ApplyResources(this.chkWriteLog, "chkWriteLog");
			this.chkWriteLog.Name = "chkWriteLog";
			this.chkWriteLog.UseVisualStyleBackColor = true;
			this.chkWriteLog.CheckedChanged += new System.EventHandler(this.chkWriteLog_CheckedChanged);
			// btnBrowse
			resources.ApplyResources(this.btnBrowse, "btnBrowse");
			this.btnBrowse.Name = "btnBrowse";
			this.btnBrowse.UseVisualStyleBackColor = true;
			this.btnBrowse.Click += new System.EventHandler(this.BtnBrowse_Click);
			// btnAddNew
			resources.ApplyResources(this.btnAddNew, "btnAddNew");
			this.btnAddNew.Name = "btnAddNew";
			this.btnAddNew.UseVisualStyleBackColor = true;
			this.btnAddNew.Click += new System.EventHandler(this.btnAddNew_Click);
			// btnProfileManager
			resources.ApplyResources(this.btnProfileManager, "btnProfileManager");
			this.btnProfileManager.Name = "btnProfileManager";
			this.btnProfileManager.UseVisualStyleBackColor = true;
			this.btnProfileManager.Click += new System.EventHandler(this.btnProfileManager_Click);
			// btnImport
			resources.ApplyResources(this.btnImport, "btnImport");
			this.btnImport.Name = "btnImport";
			this.btnImport.UseVisualStyleBackColor = true;
			this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
			// btnClose
			resources.ApplyResources(this.btnClose, "btnClose");
			this.btnClose.Name = "btnClose";
			this.btnClose.UseVisualStyleBackColor = true;
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// btnHelp
			resources.ApplyResources(this.btnHelp, "btnHelp");
			this.btnHelp.Name = "btnHelp";
			this.btnHelp.UseVisualStyleBackColor = true;
			this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
			// btnPreview
			resources.ApplyResources(this.btnPreview, "btnPreview");
			this.btnPreview.Name = "btnPreview";
			this.btnPreview.UseVisualStyleBackColor = true;
			this.btnPreview.Click += new System.EventHandler(this.Preview_Click);
			// groupBox1
			this.groupBox1.Controls.Add(this.chkEnableSync);
			this.groupBox1.Controls.Add(this.txtFileName);
			this.groupBox1.Controls.Add(this.lblDocument);
			this.groupBox1.Controls.Add(this.lblProfile);
			this.groupBox1.Controls.Add(this.lblPackage);
			this.groupBox1.Controls.Add(this.lblDiagram);
			this.groupBox1.Controls.Add(this.txtPackName);
			this.groupBox1.Controls.Add(this.btnAddNew);
			this.groupBox1.Controls.Add(this.ddlProfile);
			this.groupBox1.Controls.Add(this.btnBrowse);
			this.groupBox1.Controls.Add(this.MultiSelectCombo);
			this.groupBox1.Controls.Add(this.chkWriteLog);
			this.groupBox1.Controls.Add(this.chkskipUnmappedObjects);
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// chkEnableSync
			resources.ApplyResources(this.chkEnableSync, "chkEnableSync");
			this.chkEnableSync.Name = "chkEnableSync";
			this.chkEnableSync.CheckedChanged += new System.EventHandler(this.chkEnableSync_CheckedChanged);
			// groupBox2
			this.groupBox2.Controls.Add(this.labelStatus);
			this.groupBox2.Controls.Add(this.treeView1);
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// labelStatus
			this.labelStatus.BackColor = System.Drawing.Color.Lavender;
			this.labelStatus.ForeColor = System.Drawing.Color.DarkBlue;
			resources.ApplyResources(this.labelStatus, "labelStatus");
			this.labelStatus.Name = "labelStatus";
			// treeView1
			resources.ApplyResources(this.treeView1, "treeView1");
			this.treeView1.Name = "treeView1";
			this.treeView1.ShowNodeToolTips = true;
			// imageList1
			this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			resources.ApplyResources(this.imageList1, "imageList1");
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			// imageList2
			this.imageList2.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			resources.ApplyResources(this.imageList2, "imageList2");
			this.imageList2.TransparentColor = System.Drawing.Color.Transparent;
			// EAVisioImporter
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.btnPreview);
			this.Controls.Add(this.btnHelp);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.btnImport);
			this.Controls.Add(this.btnProfileManager);
			this.ForeColor = System.Drawing.SystemColors.ControlText;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "EAVisioImporter";
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

		/// <summary>
		/// One entry for the profile list: a profile name and the group it belongs to. Only the
		/// blank entry has a null Category.
		/// </summary>
		public class Item
		{
			public string Name { get; set; }
			public string Category { get; set; }
		}

	}
}
