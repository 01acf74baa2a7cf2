/*
 * Acts as the entry point the EA host calls. It builds a nested menu tree from constant labels,
 * decides on each refresh whether an item is enabled, and routes each click to a Visio import
 * dialog, a profile manager, help or about, or the BPMN-to-Excel export. Menu state and clicks
 * share static session holders in several namespaces. EA_Connect and EA_OnContextItemChanged keep
 * Session.Repository current, because EA_GetMenuState and the export query read it from there.
 * Visio is started lazily on the first click that needs it and is reused afterwards.
 */
using System;
using System.Windows.Forms;
using EA;
using EAWordImporter;
using EABPMNVisioImporter.Common;
using EABPMNVisioImporter.Model;
using resources = EABPMNVisioImporter.Common.LanguageUtilities;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Visio;
using System.Data;
using System.Xml;
using EAObdatoVisioImporter.Model;
using EAObdatoVisioImporter.Common;

namespace EABPMNVisioImporter
{
	public class Addin
	{
		/// <summary>
		/// Created on demand by TryInitializeVisio and kept for later clicks; null means Visio has
		/// not started yet or failed to start.
		/// </summary>
		public Microsoft.Office.Interop.Visio.Application m_VisioApp = null;

		#region Menu Constants

		public static EA.Repository Repository;
		public static ObjectType ObjectType;
		/// <summary>
		/// Labels double as menu keys: EA_GetMenuItems matches a parent's label to choose its
		/// children, and EA_MenuClick compares itemName against these values, so renaming a label
		/// changes both the text shown and the dispatch. A leading hyphen makes EA treat the item
		/// as a submenu.
		/// </summary>
		public const string Mainheader = "-&BPMN Visualizer";
		public const string MenuConfigureProfiles = "-&Profile Manager";
		public const string MenuVisioImport = "-&Import Visio Document";
		public static string MenuMicrosoftImport = "Import Microsoft Visio Document";
		public static string MenuObdatoImport = "Import Obdato Visio Document";
		public static string MenuMicrosoftprofiles = "Microsoft Visio Profiles";
		public static string MenuOrbusprofiles = "Obdato Visio Profiles";
		public static string MenuProfileCreate = "Create Profile";
		public static string MenuProfileEdit = "Edit Profile";
		public static string MenuAbout = "About ";
		public static string MenuHelp = "Help";
		public static string MenuExcelBPMN = "BPMN to Excel";

		#endregion

		public string EA_Connect(EA.Repository repository)
		{
		        // The menu state and the jobs read the repository from Session; the host does not
		        // always report a context change before the first click.
		        EABPMNVisioImporter.Common.Session.Repository = repository;
		        return string.Empty;
		}
		/// <summary>
		/// The host calls this once for the root, with an empty menuName, and again for each
		/// submenu; an unknown parent yields an empty string. For example, opening the Import Visio
		/// Document entry returns the Microsoft and Obdato import items.
		/// </summary>
		public object EA_GetMenuItems(EA.Repository repository, string location, string menuName)
		{
			try
			{
				switch (menuName)
				{
					case "":
						return Mainheader;
					case Mainheader:
						return new string[] { MenuVisioImport, MenuConfigureProfiles, MenuExcelBPMN, MenuHelp, MenuAbout };
					case MenuVisioImport:
						return new string[] { MenuMicrosoftImport, MenuObdatoImport };
					case MenuConfigureProfiles:
						return new string[] { MenuMicrosoftprofiles, MenuOrbusprofiles };
				}
				return "";
			}
			catch { return ""; }

		}
		/// <summary>
		/// Joins child labels into one semicolon-terminated string, so two items give "A;B;". The
		/// root call is passed through as a single label. For a parent with no children,
		/// EA_GetMenuItems returns a string, the array cast throws, and the catch returns an empty
		/// string.
		/// </summary>
		public object EA_GetMenuItemsLx(EA.Repository Repository, string Location, string MenuName)
		{
			try
			{
				string sMenu = "";
				if (MenuName == "")
					return this.EA_GetMenuItems(Repository, Location, MenuName);

				string[] aMenus = (string[])this.EA_GetMenuItems(Repository, Location, MenuName);

				for (int i = 0; i < aMenus.Length; i++)
					sMenu = sMenu + aMenus[i] + ";";

				return sMenu;
			}
			catch (Exception)
			{
				return ("");
			}
		}

		/// <summary>
		/// Initializes visio.
		/// </summary>
		/// <returns> true if visio is initialized successfully </returns>
		private bool TryInitializeVisio()
		{

			try
			{
				// An existing instance is reused, so only the first successful call starts Visio.
				// On failure the error is logged, the user is warned, and the field is reset so
				// the next click tries again.
				if (m_VisioApp == null)
				{
					m_VisioApp = new InvisibleApp();
				}
			}
			catch(Exception ex)
			{
				EABPMNVisioImporter.Common.ErrorLogs.LogException(ex);
				MessageBox.Show(resources.GetStringValue("MICROSOFTVISIO_NOT_INSTALLED"), EABPMNVisioImporter.Common.Session.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				m_VisioApp = null;
			}

			return m_VisioApp != null;
		}

		public void EA_MenuClick(EA.Repository repository, string location, string menuName, string itemName)
		{
			try
			{
				// Help, About and the Excel export do not use Visio, so they skip starting it.
				// Every other item, including both profile managers, returns silently here if
				// Visio cannot start.
				if (itemName != MenuHelp && itemName != MenuAbout && itemName!= MenuExcelBPMN)
				{
					
					if (!TryInitializeVisio())
						return;
				}

				if (itemName == MenuMicrosoftImport)
				{ 
					// The import type is recorded in the shared session before the form opens, as
					// it is for the Microsoft profile manager below.
					EAWordImporter.Session.currentImport = EAWordImporter.Globals.ImportType.MICROSOFT;
					EA.Package selectedPackage = repository.GetTreeSelectedPackage();
					EAVisioImporter form = new EAVisioImporter();

					EABPMNVisioImporter.Common.Session.RootPackage = selectedPackage;

					form.ShowDialog();
				}
				else if (itemName == MenuObdatoImport)
				{
					EA.Package selectedPackage = repository.GetTreeSelectedPackage();
					EAObdatoVisioImporterForm form = new EAObdatoVisioImporterForm();

					// The Obdato importer keeps its own session, so both the root package and the
					// repository are copied into it here.
					EAObdatoVisioImporter.Common.Session.RootPackage = selectedPackage;
					EAObdatoVisioImporter.Common.Session.Repository = repository;

					form.ShowDialog();
				}
				else if (itemName == MenuMicrosoftprofiles)
				{
					EAWordImporter.Session.currentImport = EAWordImporter.Globals.ImportType.MICROSOFT;
					EAProfileManager form = new EAProfileManager();
					form.ShowDialog();
				}
				else if (itemName == MenuOrbusprofiles)
				{
					EAObdatoProfileManager f = new EAObdatoProfileManager();
					f.ShowDialog();
				}
				else if (itemName == MenuAbout)
				{
					EABPMNVisioImporter.Common.EAVI.ShowAbout(EABPMNVisioImporter.Common.Session.nDaysRemaining);
				}
				else if (itemName == MenuHelp)
				{
					EAWI.DoHelp("index.html#Visio_BPMN_Importer");

				}
				else if (itemName == MenuExcelBPMN)
				{
					
					

					ConfirmAction f = new ConfirmAction("BPMN");
					f.ShowDialog();

					// The dialog leaves its choice in the static cnfrmAct. True exports the
					// package's diagrams to the spreadsheet tab, false runs the activity export
					// through OpenBPMNExcel, and a result other than OK does nothing.
					if (ConfirmAction.cnfrmAct == true && f.DialogResult == DialogResult.OK) { 

						EABPMNVisioImporter.Common.Globals.dtDiag = new DataTable();

						EABPMNVisioImporter.Common.Session.RootPackage = repository.GetTreeSelectedPackage();
						// Lists only Analysis-type diagrams held directly in the selected package.
						// EA returns the rows as XML, which is then read into a DataSet.
						String data = "select t_diagram.ea_guid , t_diagram.Diagram_ID, t_diagram.Name, t_diagram.Diagram_Type from t_diagram where t_diagram.Package_ID = " + EABPMNVisioImporter.Common.Session.RootPackage.PackageID + " and t_diagram.Diagram_Type = 'Analysis' ";
						XmlDocument xmldoc = new XmlDocument();
						String returnXML = EABPMNVisioImporter.Common.Session.Repository.SQLQuery(data);
						xmldoc.LoadXml(returnXML);
						DataSet DS = new DataSet();
						using (XmlReader reader = new XmlNodeReader(xmldoc))
						{
							DS.ReadXml(reader);
						}
						// Each result row becomes a record in a table named Row. When nothing
						// matches, that table is absent, so a new empty table is used and the
						// count check below reports that there are no diagrams.
						EABPMNVisioImporter.Common.Globals.dtDiag = DS.Tables.Contains("Row") ? DS.Tables["Row"] : new DataTable();

						if (EABPMNVisioImporter.Common.Globals.dtDiag.Rows.Count != 0)
						{
							// The tab is created only when it is absent; the final branch handles
							// every other return value.
							int isitOpen = repository.IsTabOpen("BPMN Spreadsheet");

							if (isitOpen == 0)  // Blank
							{
								EABPMNVisioImporter.Common.Globals.LogFile = true;
								EAWordImporter.Session.currentImport = EAWordImporter.Globals.ImportType.BPMNTOEXCEL;
								EABPMNVisioImporter.Common.Session.Repository.AddTab("BPMN Spreadsheet", "EABPMNVisioImporter.ExcelBPMNSpreadsheet");
							}

							else if (isitOpen == 2)  // Raised
							{
								MessageBox.Show(EABPMNVisioImporter.Common.LanguageUtilities.GetStringValue("BPMN_SPREADSHEET_TAB_IS_ACTIVE"), EABPMNVisioImporter.Common.Session.ProductName);
								
							}


							else   // Hidden
							{
								repository.ActivateTab("BPMN Spreadsheet");
							}

						}
					
						else
							MessageBox.Show(resources.GetStringValue("ALERT_MESSAGE_NO_BPMN_DIAGRAMS"), EABPMNVisioImporter.Common.Session.ProductName);
					

					}
					else if (ConfirmAction.cnfrmAct == false && f.DialogResult == DialogResult.OK)
					{
						// Logging is switched on only for the duration of the OpenBPMNExcel run.
						EAWordImporter.Session.LogFile = true;
						EAWordImporter.Session.currentImport = EAWordImporter.Globals.ImportType.BPMNTOEXCELACTIVITY;
						new OpenBPMNExcel();
						EAWordImporter.Session.LogFile = false;
					}
				}


			}
			catch (Exception ex)
			{
				// Any failure during a click is logged and swallowed, so no exception reaches the
				// host.
				EABPMNVisioImporter.Common.ErrorLogs.LogException(ex);
			}
		}

		/// <summary>
		/// Reading Models throws when no project is loaded, and this method turns that into false.
		/// </summary>
		bool IsProjectOpen(EA.Repository repository)
		{
			try
			{
				// try an operation on the repostory to see if there is an open project 
				var dummy = repository.Models;
				return true;
			}
			catch
			{
				return false;
			}
		}

		public void EA_GetMenuState(EA.Repository repository, string location, string menuName, string itemName,ref bool isEnabled, ref bool isChecked)
		{
			// The check runs on every menu refresh, and its result is also stored for the About
			// box. With a project open, a value of -1 or of 1 to 30 enables the items; otherwise
			// only Help and About are enabled.
			EABPMNVisioImporter.Common.Session.nDaysRemaining = EABPMNVisioImporter.Common.EAVI.CheckLicense(repository);
			var adminDisabled = EABPMNVisioImporter.Common.Session.nDaysRemaining == -1;
			var enabled = EABPMNVisioImporter.Common.Session.nDaysRemaining > 0 && EABPMNVisioImporter.Common.Session.nDaysRemaining <= 30;

			var i = itemName == MenuHelp || itemName == MenuAbout;
			if (IsProjectOpen(repository) && (adminDisabled || enabled))
			{
				ObjectType type;
				switch (itemName)
				{
					case "Import Visio Document":
						// Enabled for a package context or when no context item is selected (type
						// 0); any other context type disables it.
						type = EABPMNVisioImporter.Common.Session.Repository.GetContextItemType();
						if (type == ObjectType.otPackage) {
							isEnabled = true;
						}
						else if ((int)type == 0)
						{
							isEnabled = true;
						}
						else
						{
							isEnabled = false;
						}

						break;
					case "BPMN to Excel":
						type = EABPMNVisioImporter.Common.Session.Repository.GetContextItemType();
						// BPMN to Excel needs either a package or an Analysis diagram as its
						// context.
						if (type == ObjectType.otPackage)
						{
							isEnabled = true;
						}
						else if (type == ObjectType.otDiagram)
						{
							// This cast relies on the context object being the diagram that set
							// the context type to otDiagram.
							if (((EA.Diagram)EABPMNVisioImporter.Common.Session.Repository.GetContextObject()).Type == "Analysis")
							{
								isEnabled = true;
							}
							else
							{
								isEnabled = false;
							}
						}
						else
						{
							isEnabled = false;
						}

						break;

					// Items without a special rule are enabled whenever a project is open and the
					// check passes.
					default:
						isEnabled = true;
						break;
				}
				
			}
			else
			{
				isEnabled = i;
			}
		}

		/// <summary>
		/// EA calls this method when Visio EA unloaded
		/// </summary>
		public void EA_Disconnect()
		{
			// Forces a collection and waits for finalizers to run before the host unloads the
			// add-in.
			GC.Collect();
			GC.WaitForPendingFinalizers();
		}

		public void EA_OnContextItemChanged(EA.Repository repository, string gUID, ObjectType ot)
		{
			// Keeps the shared repository reference in step with the host's current one for later
			// menu-state and click handling.
			EABPMNVisioImporter.Common.Session.Repository = repository;
		}

		public void EA_FileClose(EA.Repository repository)
		{
			try
			{
				
				// Closes the spreadsheet tab along with the file, and any exception raised here is
				// ignored.
				repository.RemoveTab("BPMN Spreadsheet");
				
			}
			catch { }
		}


	}


}
