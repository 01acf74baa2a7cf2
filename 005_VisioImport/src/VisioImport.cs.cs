/*
 * The host application calls the public EA_ methods of this add-in entry class. Menu items come
 * from resource strings, and EA_GetMenuItemsLx joins them with semicolons. EA_MenuClick compares
 * the clicked item with those strings to run the import, open help or show the about box. The
 * import first requires an unlocked, non-root package selected in the tree. EA_GetMenuState
 * enables items only when a project is open and the license check passes, except help and about.
 */
#pragma warning disable 0162

using EA;
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace VisioImport
{
	public class Addin
	{
		/// <summary>
		/// Static, and overwritten on each menu-state query.
		/// </summary>
		private static int nDaysRemaining;
		private const int APP_REQUIRED_EA_BUILD = 813; //this is the minimun build number required for a plug-in to be notified of the Context Changed event
		public static HHHelpClass m_HTMLHelp;

		public Addin()
		{

			// Static, so each new Addin replaces the help file path.
			m_HTMLHelp = new HHHelpClass(Globals.VisioAppFolderPath + "\\VisioImport.chm", "");

		}

		public void EA_OnContextItemChanged(Repository Repository, string GUID, ObjectType ot)
		{
			Globals.Repository = Repository;
		}

		public string EA_Connect(Repository r)
		{

			if (r.LibraryVersion < APP_REQUIRED_EA_BUILD)
			{
			}
			return "";
		}

		public object EA_GetMenuItems(Repository Repository, string MenuLocation, string MenuName)
		{
			// An empty menu name asks for the top-level entry, so only the root caption is
			// returned.
			if (MenuName == "")
			{
				return VisioImport.Properties.Resources.IDS_MNU_ROOT;
			}
			else
			{
				string[] aryMenus = { VisioImport.Properties.Resources.IDS_MNU_IMPORT, "-", VisioImport.Properties.Resources.IDS_MNU_HELP, VisioImport.Properties.Resources.IDS_MNU_ABOUT };
				return aryMenus;
			}
		}

		public object EA_GetMenuItemsLx(Repository Repository, string MenuLocation, string MenuName)
		{
			try
			{
				if (MenuName == "")
				{
					return EA_GetMenuItems(Repository, MenuLocation, MenuName);
				}
				else
				{
					string varMember = "";
					var aryTempItems = (string[])EA_GetMenuItems(Repository, MenuLocation, MenuName);
					// For example, the items Import, -, Help and About become
					// "Import;-;Help;About;", with a trailing semicolon. Any exception, such as a
					// failed cast, returns "".
					for (var nCount = 0; nCount <= aryTempItems.Length - 1; nCount++)
					{
						varMember = varMember + aryTempItems[nCount] + ";";
					}
					return varMember;
				}
			}
			catch (Exception)
			{
				return "";
			}
		}

		public void EA_MenuClick(Repository Repository, string MenuLocation, string MenuName, string ItemName)
		{
			if (ItemName == VisioImport.Properties.Resources.IDS_MNU_IMPORT)
			{
				Session.CurrentImport = Globals.ImportType.itVisio;
				Package rootPackage = Repository.GetTreeSelectedPackage();

				if (rootPackage != null)
				{
					// A ParentID of 0 marks a root model, which cannot be an import target.
					if (rootPackage.ObjectType == ObjectType.otPackage && rootPackage.ParentID != 0)
					{

						if (rootPackage.Element.Locked) {
							MessageBox.Show(VisioImport.Properties.Resources.IDS_ERROR_PACKAGE_LOCKED, VisioImport.Properties.Resources.IDS_APP_NAME, MessageBoxButtons.OK, MessageBoxIcon.Warning);
						}
						else {
							var impDlg = new ImportDlg();
							impDlg.m_Repository = Repository;
							impDlg.m_RootPackage = rootPackage;
							impDlg.ShowDialog();
						}
					}
					else if (rootPackage.ParentID == 0)
					{
						var msg = VisioImport.Properties.Resources.IDS_IMPORTDLG_SELECTPACKAGE;
						msg = msg.Replace("\\n", "\n");
						MessageBox.Show(msg, VisioImport.Properties.Resources.IDS_APP_NAME, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}

				}
				else
				{
					var msg = VisioImport.Properties.Resources.IDS_IMPORTDLG_SELECTPACKAGE;
					msg = msg.Replace("\\n", "\n");
					MessageBox.Show(msg, VisioImport.Properties.Resources.IDS_APP_NAME, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}
			else if (ItemName == VisioImport.Properties.Resources.IDS_MNU_HELP)
			{
				// Window handle 0 means the help window has no owner form.
				HHHelpClass.HtmlHelp(0, m_HTMLHelp.GetFileName(), HHHelpClass.HH_DISPLAY_TOPIC, 0u);
			}
			else if (ItemName == VisioImport.Properties.Resources.IDS_MNU_ABOUT)
			{
				var about = new AboutDlg();
				about.ShowDialog();
			}

		}

		private bool IsProjectOpen(Repository Repository)
		{
			try
			{
				// Reading Models throws when no project is open. The exception is logged and false
				// is returned.
				Collection modelsCol = Repository.Models;
				return true;
			}
			catch (Exception ex)
			{
				ErrorLogs.LogException(ex);
				return false;
			}
		}

		public void EA_GetMenuState(Repository Repository, string Location, string MenuName, string ItemName, out bool IsEnabled, out bool IsChecked)
		{
			IsChecked = false;
			nDaysRemaining = Globals.CheckLicense(Repository);
			// CheckLicense runs on every state query. A value of -1 means licensed, and 1 to 30
			// means a trial day. For example, 12 enables the items, while 0 or 45 disables them.
			bool licensedOK = nDaysRemaining == -1;
			bool withinTrial = nDaysRemaining > 0 && nDaysRemaining <= 30;
			// Compared with literal captions rather than resource strings. Help and About stay
			// enabled even without a project or license.
			bool helpActions = ItemName == "&Help" || ItemName == "&About";

			if (IsProjectOpen(Repository) && (licensedOK || withinTrial))
			{
				IsEnabled = true;
			}
			else {
				IsEnabled = helpActions;
			}
		}
	}
}
