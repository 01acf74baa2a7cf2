/*
 * A fixed-size modal box that shows the add-in's assembly company, description and version, with
 * the version suffixed by which registry view holds an Excel add-in key. The constructor builds
 * the controls and then overwrites the title and label. ShowIt keeps the repository reference only
 * while the dialog is open, and the FormClosed handler clears it. The assembly properties read
 * attributes of the executing assembly and fall back to an empty string when an attribute is
 * absent.
 */
#pragma warning disable 0162

using Microsoft.Win32;
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace VisioImport
{
	internal class AboutDlg : System.Windows.Forms.Form
	{
		#region "Windows Form Designer generated code "
		public EA.Repository m_Repository;
		public Button cmdOK;
		public ToolTip ToolTip1;
		public PictureBox Image1;
		public Label Label1;
		private System.ComponentModel.IContainer components = null;

		public AboutDlg() : base()
		{
			//This call is required by the Windows Form Designer.
			InitializeComponent();
			// Must run after InitializeComponent, which sets a fixed title that this line
			// replaces.
			Text = VisioImport.Properties.Resources.IDS_APP_NAME;
			// Joined with single spaces, so a missing company or description leaves a doubled
			// space.
			Label1.Text = AssemblyCompany + " " + AssemblyDescription + " " + AssemblyVersion;
		}

		public void ShowIt(EA.Repository Repository)
		{
			m_Repository = Repository;
			ShowDialog();
		}

		public string AssemblyTitle
		{
			get
			{
				object[] attributes = Assembly.GetExecutingAssembly().
									  GetCustomAttributes(typeof(AssemblyTitleAttribute),
									  false);
				if (attributes.Length > 0)
				{
					var titleAttribute = (AssemblyTitleAttribute)attributes[0];
					if (titleAttribute.Title != "")
					{
						return titleAttribute.Title;
					}
				}
				// Used when there is no title attribute or its title is empty; the assembly's
				// CodeBase file name without extension becomes the title.
				return System.IO.Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().CodeBase);
			}
		}

		public string AssemblyVersion
		{
			get {
				var installedVersion = GetInstalledVersionBit();
				return Assembly.GetExecutingAssembly().GetName().Version.ToString() + " - (" + installedVersion + ")";
			}
		}

		public string AssemblyDescription
		{
			get
			{
				object[] attributes = Assembly.GetExecutingAssembly().
									  GetCustomAttributes(typeof(AssemblyDescriptionAttribute),
									  false);
				if (attributes.Length == 0)
				{
					return "";
				}
				return ((AssemblyDescriptionAttribute)attributes[0]).Description;
			}
		}

		public string AssemblyProduct
		{
			get
			{
				object[] attributes = Assembly.GetExecutingAssembly().
									  GetCustomAttributes(typeof(AssemblyProductAttribute),
									  false);
				if (attributes.Length == 0)
				{
					return "";
				}
				return ((AssemblyProductAttribute)attributes[0]).Product;
			}
		}

		public string AssemblyCopyright
		{
			get
			{
				object[] attributes = Assembly.GetExecutingAssembly().
									  GetCustomAttributes(typeof(AssemblyCopyrightAttribute),
									  false);
				if (attributes.Length == 0)
				{
					return "";
				}
				return ((AssemblyCopyrightAttribute)attributes[0]).Copyright;
			}
		}

		public string AssemblyCompany
		{
			get
			{
				object[] attributes = Assembly.GetExecutingAssembly().
									  GetCustomAttributes(typeof(AssemblyCompanyAttribute),
									  false);
				if (attributes.Length == 0)
				{
					return "";
				}
				return ((AssemblyCompanyAttribute)attributes[0]).Company;
			}
		}

		private void cmdOK_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void AboutDlg_Closed(object sender, System.Windows.Forms.FormClosedEventArgs e)
		{
			// Drops the repository reference that ShowIt stored.
			m_Repository = null;
		}

		/// <summary>
		/// The 64-bit view is checked first, so when both keys exist the result is "64-bit".
		/// OpenSubKey returns null for a missing key, and each opened key is disposed by its using
		/// block.
		/// </summary>
		public string GetInstalledVersionBit()
		{
			var keyName64 = "SOFTWARE\\Microsoft\\Office\\Excel\\AddIns\\EAWIExcel";
			var keyName32 = @"SOFTWARE\WOW6432Node\Microsoft\Office\Excel\AddIns\EAWIExcel";
			using (RegistryKey key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64).OpenSubKey(keyName64))
			{
				if (key != null)
				{
					return "64-bit";
				}
			}
			using (RegistryKey key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey(keyName32))
			{
				if (key != null)
				{
					return "32-bit";
				}
			}
			return "";
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(AboutDlg));
			cmdOK = new Button();
			ToolTip1 = new ToolTip(components);
			Image1 = new PictureBox();
			Label1 = new Label();
			((System.ComponentModel.ISupportInitialize)Image1).BeginInit();
			this.SuspendLayout();
			// 
			// cmdOK
			// 
			cmdOK.BackColor = System.Drawing.SystemColors.Control;
			cmdOK.Cursor = Cursors.Default;
			cmdOK.DialogResult = DialogResult.Cancel;
			cmdOK.ForeColor = System.Drawing.SystemColors.ControlText;
			cmdOK.Location = new Point(94, 165);
			cmdOK.Name = "cmdOK";
			cmdOK.RightToLeft = RightToLeft.No;
			cmdOK.Size = new Size(73, 25);
			cmdOK.TabIndex = 2;
			cmdOK.Text = "OK";
			cmdOK.UseVisualStyleBackColor = false;
			cmdOK.Click += new EventHandler(cmdOK_Click);
			// 
			// Image1
			// 
			Image1.Cursor = Cursors.Default;
			Image1.Image = (Image)resources.GetObject("Image1.Image");
			Image1.Location = new Point(30, 21);
			Image1.Name = "Image1";
			Image1.Size = new Size(210, 70);
			Image1.TabIndex = 4;
			Image1.TabStop = false;
			// 
			// Label1
			// 
			Label1.BackColor = System.Drawing.SystemColors.Control;
			Label1.Cursor = Cursors.Default;
			Label1.ForeColor = System.Drawing.SystemColors.ControlText;
			Label1.Location = new Point(14, 109);
			Label1.Name = "Label1";
			Label1.RightToLeft = RightToLeft.No;
			Label1.Size = new Size(233, 49);
			Label1.TabIndex = 3;
			Label1.Text = "Label1";
			Label1.TextAlign = ContentAlignment.TopCenter;
			// 
			// AboutDlg
			// 
			this.AutoScaleDimensions = new SizeF(6f, 13f);
			this.AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(260, 210);
			this.Controls.Add(cmdOK);
			this.Controls.Add(Image1);
			this.Controls.Add(Label1);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			this.Name = "AboutDlg";
			this.Padding = new Padding(9);
			ShowIcon = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			this.Text = "About EA";
			FormClosed += new FormClosedEventHandler(AboutDlg_Closed);
			((System.ComponentModel.ISupportInitialize)Image1).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}

}
