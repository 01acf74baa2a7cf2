/*
 * Lays out the default-conversion dialog and wires the list, OK, Cancel, Help and Load events to
 * handlers in the other partial file.
 */
#pragma warning disable 0162

using System;
using System.Drawing;
using System.Windows.Forms;

namespace VisioImport
{
	partial class DefaultDiagramsDlg : System.Windows.Forms.Form
	{

		#region "Windows Form Designer generated code "
		private System.ComponentModel.IContainer components = null;

		[System.Diagnostics.DebuggerNonUserCode()]
		protected override void Dispose(bool disposing)
		{
			if (disposing) {
				if ((components != null)) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		[System.Diagnostics.DebuggerNonUserCode()]
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			ToolTip1 = new ToolTip(components);
			cmdOK = new Button();
			cmdHelp = new Button();
			List1 = new ListBox();
			lblConnectorType = new Label();
			lblObjectType = new Label();
			lblDiagramType = new Label();
			Label2 = new Label();
			Label1 = new Label();
			this.SuspendLayout();
			cmdCancel = new Button();
			txtDiagramType = new TextBox();
			txtObjectType = new TextBox();
			txtConnectorType = new TextBox();
			// 
			// txtConnectorType
			// 
			txtConnectorType.AcceptsReturn = true;
			txtConnectorType.BackColor = System.Drawing.SystemColors.Window;
			txtConnectorType.Cursor = Cursors.IBeam;
			txtConnectorType.ForeColor = System.Drawing.SystemColors.WindowText;
			txtConnectorType.Location = new Point(402, 109);
			txtConnectorType.MaxLength = 0;
			txtConnectorType.Name = "txtConnectorType";
			txtConnectorType.RightToLeft = RightToLeft.No;
			txtConnectorType.Size = new Size(121, 20);
			txtConnectorType.TabIndex = 21;
			txtConnectorType.Text = "ConnectorType";
			// 
			// txtObjectType
			// 
			txtObjectType.AcceptsReturn = true;
			txtObjectType.BackColor = System.Drawing.SystemColors.Window;
			txtObjectType.Cursor = Cursors.IBeam;
			txtObjectType.ForeColor = System.Drawing.SystemColors.WindowText;
			txtObjectType.Location = new Point(402, 69);
			txtObjectType.MaxLength = 0;
			txtObjectType.Name = "txtObjectType";
			txtObjectType.RightToLeft = RightToLeft.No;
			txtObjectType.Size = new Size(121, 20);
			txtObjectType.TabIndex = 20;
			txtObjectType.Text = "ObjectType";
			// 
			// txtDiagramType
			// 
			txtDiagramType.AcceptsReturn = true;
			txtDiagramType.BackColor = System.Drawing.SystemColors.Window;
			txtDiagramType.Cursor = Cursors.IBeam;
			txtDiagramType.ForeColor = System.Drawing.SystemColors.WindowText;
			txtDiagramType.Location = new Point(402, 29);
			txtDiagramType.MaxLength = 0;
			txtDiagramType.Name = "txtDiagramType";
			txtDiagramType.RightToLeft = RightToLeft.No;
			txtDiagramType.Size = new Size(121, 20);
			txtDiagramType.TabIndex = 18;
			txtDiagramType.Text = "DiagramType";
			// 
			// cmdHelp
			// 
			cmdHelp.BackColor = System.Drawing.SystemColors.Control;
			cmdHelp.Cursor = Cursors.Default;
			cmdHelp.DialogResult = DialogResult.Cancel;
			cmdHelp.ForeColor = System.Drawing.SystemColors.ControlText;
			cmdHelp.Location = new Point(458, 181);
			cmdHelp.Name = "cmdHelp";
			cmdHelp.RightToLeft = RightToLeft.No;
			cmdHelp.Size = new Size(81, 25);
			cmdHelp.TabIndex = 17;
			cmdHelp.Text = "&Help";
			ToolTip1.SetToolTip(cmdHelp, "Copy warnings");
			cmdHelp.UseVisualStyleBackColor = false;
			cmdHelp.Click += new EventHandler(cmdHelp_Click);
			// 
			// cmdCancel
			// 
			cmdCancel.BackColor = System.Drawing.SystemColors.Control;
			cmdCancel.Cursor = Cursors.Default;
			cmdCancel.ForeColor = System.Drawing.SystemColors.ControlText;
			cmdCancel.Location = new Point(370, 181);
			cmdCancel.Name = "cmdCancel";
			cmdCancel.RightToLeft = RightToLeft.No;
			cmdCancel.Size = new Size(81, 25);
			cmdCancel.TabIndex = 16;
			cmdCancel.Text = "Cancel";
			cmdCancel.UseVisualStyleBackColor = false;
			cmdCancel.Click += new EventHandler(cmdCancel_Click);
			// 
			// cmdOK
			// 
			cmdOK.BackColor = System.Drawing.SystemColors.Control;
			cmdOK.Cursor = Cursors.Default;
			cmdOK.ForeColor = System.Drawing.SystemColors.ControlText;
			cmdOK.Location = new Point(282, 181);
			cmdOK.Name = "cmdOK";
			cmdOK.RightToLeft = RightToLeft.No;
			cmdOK.Size = new Size(81, 25);
			cmdOK.TabIndex = 15;
			cmdOK.Text = "OK";
			cmdOK.UseVisualStyleBackColor = false;
			cmdOK.Click += new EventHandler(cmdOK_Click);
			// 
			// List1
			// 
			List1.Location = new Point(12, 29);
			List1.Name = "List1";
			List1.Size = new Size(265, 121);
			List1.TabIndex = 22;
			List1.SelectedIndexChanged += new EventHandler(List1_SelectedIndexChanged);
			List1.DoubleClick += new EventHandler(List1_DoubleClick);
			// 
			// lblConnectorType
			// 
			lblConnectorType.BackColor = System.Drawing.SystemColors.Control;
			lblConnectorType.Cursor = Cursors.Default;
			lblConnectorType.ForeColor = System.Drawing.SystemColors.ControlText;
			lblConnectorType.Location = new Point(298, 109);
			lblConnectorType.Name = "lblConnectorType";
			lblConnectorType.RightToLeft = RightToLeft.No;
			lblConnectorType.Size = new Size(97, 17);
			lblConnectorType.TabIndex = 23;
			lblConnectorType.Text = "Connector Type:";
			// 
			// lblObjectType
			// 
			lblObjectType.BackColor = System.Drawing.SystemColors.Control;
			lblObjectType.Cursor = Cursors.Default;
			lblObjectType.ForeColor = System.Drawing.SystemColors.ControlText;
			lblObjectType.Location = new Point(298, 69);
			lblObjectType.Name = "lblObjectType";
			lblObjectType.RightToLeft = RightToLeft.No;
			lblObjectType.Size = new Size(97, 17);
			lblObjectType.TabIndex = 22;
			lblObjectType.Text = "Object Type:";
			// 
			// lblDiagramType
			// 
			lblDiagramType.BackColor = System.Drawing.SystemColors.Control;
			lblDiagramType.Cursor = Cursors.Default;
			lblDiagramType.ForeColor = System.Drawing.SystemColors.ControlText;
			lblDiagramType.Location = new Point(298, 29);
			lblDiagramType.Name = "lblDiagramType";
			lblDiagramType.RightToLeft = RightToLeft.No;
			lblDiagramType.Size = new Size(97, 17);
			lblDiagramType.TabIndex = 19;
			lblDiagramType.Text = "Diagram Type:";
			// 
			// Label2
			// 
			Label2.Location = new Point(11, 153);
			Label2.Name = "Label2";
			Label2.Size = new Size(265, 57);
			Label2.TabIndex = 24;
			// 
			// Label1
			// 
			Label1.BackColor = System.Drawing.SystemColors.Control;
			Label1.Cursor = Cursors.Default;
			Label1.ForeColor = System.Drawing.SystemColors.ControlText;
			Label1.Location = new Point(2, 5);
			Label1.Name = "Label1";
			Label1.RightToLeft = RightToLeft.No;
			Label1.Size = new Size(529, 17);
			Label1.TabIndex = 12;
			Label1.Text = "Select a UML diagram type that the Visio document(s) most closely represent:";
			// 
			// UMLDiagramsDlg
			// 
			this.AutoScaleDimensions = new SizeF(6f, 13f);
			this.AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(541, 210);
			this.Controls.Add(txtConnectorType);
			this.Controls.Add(txtObjectType);
			this.Controls.Add(txtDiagramType);
			this.Controls.Add(cmdHelp);
			this.Controls.Add(cmdCancel);
			this.Controls.Add(cmdOK);
			this.Controls.Add(List1);
			this.Controls.Add(lblConnectorType);
			this.Controls.Add(lblObjectType);
			this.Controls.Add(lblDiagramType);
			this.Controls.Add(Label2);
			this.Controls.Add(Label1);
			this.Name = "UMLDiagramsDlg";
			this.Text = "Select default conversions";
			this.Load += new EventHandler(UMLDiagrams_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
