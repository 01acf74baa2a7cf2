/*
 * Runs a multi-step wizard for editing an import profile from a sample Word document. It localizes
 * the controls, checks each step before showing the next one, and rebuilds a preview tree of the
 * parsed result. The step 1 settings decide whether tables are parsed and where element properties
 * are read from. ConvertWordDocToDataTable then reads the document into style, property and header
 * tables, and saves the raw document table as XML schema and data files in the session's temporary
 * folder. RefreshPreviewTree reloads those two files on each step change and runs them through the
 * current profile XML, so the files must be written before a preview can show anything. The
 * ActivateStepN methods each check the step before them, and the Previous button reuses those
 * methods, so going back also re-runs that check.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using System.Xml.XPath;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;

namespace EAWordImporter
{	
    public partial class WordEditProfileForm : Form
    {
        #region WIZARD STEPS SETUP

        /// <summary>
        /// Sets every caption from a resource key through LanguageUtilities, so a new control needs
        /// its key added here. Some keys are shared: both connector buttons use
        /// CONFIGURE_CONNECTORS, the three block labels reuse the step 2 to 4 group box titles, and
        /// the two copy-values controls use one key.
        /// </summary>
        private void SetLanguageDefaults()
        {
            //Step1
            this.groupBoxStep1.Text = LanguageUtilities.GetStringValue("PROFILE_INFORMATION");
            this.labelSampleDocument.Text = LanguageUtilities.GetStringValue("SAMPLE_DOCUMENT");
            this.labelProfileName.Text = LanguageUtilities.GetStringValue("PROFILE_NAME");
            this.labelProfileDesc.Text = LanguageUtilities.GetStringValue("PROFILE_DESC");
            
            this.buttonBrowse.Text = LanguageUtilities.GetStringValue("BROWSE");
            this.groupBoxStep1.Text = LanguageUtilities.GetStringValue("CREATE_PROFILE_PROFILE_INFO_GROUPBOX_TITLE");
            this.groupBoxEP.Text = LanguageUtilities.GetStringValue("CREATE_PROFILE_EP_GROUPBOX_TITLE");
            this.groupBoxED.Text = LanguageUtilities.GetStringValue("CREATE_PROFILE_ED_GROUPBOX_TITLE");
            this.labelDelimitedBy.Text = LanguageUtilities.GetStringValue("CREATE_PROFILE_DELIMITED_BY");
            this.buttonHelp.Text = LanguageUtilities.GetStringValue("HELP");


            this.buttonClose.Text = LanguageUtilities.GetStringValue("CLOSE");
            this.buttonPrevious.Text = LanguageUtilities.GetStringValue("PREVIOUS");
            this.buttonNext.Text = LanguageUtilities.GetStringValue("NEXT");
            this.buttonCreate.Text = LanguageUtilities.GetStringValue("CREATE");
            this.buttonConfigureCon.Text = LanguageUtilities.GetStringValue("CONFIGURE_CONNECTORS");
            this.buttonConfigureDocCon.Text = LanguageUtilities.GetStringValue("CONFIGURE_CONNECTORS");

            this.radioButtonEPStructNone.Text = LanguageUtilities.GetStringValue("CREATE_PROFILE_EP_STRUCT_NONE");
            this.radioButtonEPStructInlineText.Text = LanguageUtilities.GetStringValue("CREATE_PROFILE_EP_STRUCT_INLINE_TEXT");
            this.radioButtonEPStructValueInSameCell.Text = LanguageUtilities.GetStringValue("CREATE_PROFILE_EP_STRUCT_VALUE_IN_SAME_CELL");
            this.radioButtonEPStructValueInSameRowRightCell.Text = LanguageUtilities.GetStringValue("CREATE_PROFILE_EP_STRUCT_VALUE_IN_SAME_ROW_RIGHT_CELL");
            this.radioButtonEPStructValueInBelowRowSameColumn.Text = LanguageUtilities.GetStringValue("CREATE_PROFILE_EP_STRUCT_VALUE_IN_BELOW_ROW_SAME_COLUMN");

            this.radioButtonEDStructNone.Text = LanguageUtilities.GetStringValue("CREATE_PROFILE_ED_TABLE_STRUCT_NONE");
            this.radioButtonEDStructHeaderInRow.Text = LanguageUtilities.GetStringValue("CREATE_PROFILE_ED_TABLE_STRUCT_HEADER_IN_ROW");
            this.radioButtonEDStructHeaderInColumn.Text = LanguageUtilities.GetStringValue("CREATE_PROFILE_ED_TABLE_STRUCT_HEADER_IN_COLUMN");

            this.Step2GroupBox.Text = LanguageUtilities.GetStringValue("CREATE_PROFILE_STEP2_GROUPBOX_TITLE");
            this.Step3GroupBox.Text = LanguageUtilities.GetStringValue("CREATE_PROFILE_STEP3_GROUPBOX_TITLE");
            this.Step4GroupBox.Text = LanguageUtilities.GetStringValue("CREATE_PROFILE_STEP4_GROUPBOX_TITLE");
            this.Step5GroupBox.Text = LanguageUtilities.GetStringValue("CREATE_PROFILE_STEP5_GROUPBOX_TITLE");
            this.Step6GroupBox.Text = LanguageUtilities.GetStringValue("CREATE_PROFILE_STEP6_GROUPBOX_TITLE");

            this.groupBoxPreview.Text = LanguageUtilities.GetStringValue("CREATE_PROFILE_PREVIEW_GROUPBOX_TITLE");

            this.buttonResetHierarchy.Text = LanguageUtilities.GetStringValue("CREATE_PROFILE_RESET_HIERARCHY_BUTTON");
            this.buttonApplyAutoHierarchy.Text = LanguageUtilities.GetStringValue("CREATE_PROFILE_APPLY_AUTO_HIERARCHY_BUTTON");

            this.labelBlock1.Text = LanguageUtilities.GetStringValue("CREATE_PROFILE_STEP2_GROUPBOX_TITLE");
            this.labelBlock2.Text = LanguageUtilities.GetStringValue("CREATE_PROFILE_STEP3_GROUPBOX_TITLE");
            this.labelBlock3.Text = LanguageUtilities.GetStringValue("CREATE_PROFILE_STEP4_GROUPBOX_TITLE");
            this.CopyValuesToEmptyCell.Text = LanguageUtilities.GetStringValue("LBL_COPY_COLUMAS_TAGVALUES");
            this.ColumnValuesToBlankCell.Text = LanguageUtilities.GetStringValue("LBL_COPY_COLUMAS_TAGVALUES");
            this.Text = LanguageUtilities.GetStringValue("EDIT_PROFILE_FORM");
        }

        #endregion

        #region WIZARD STEP METHODS

        /// <summary>
        /// Rebuilds the preview from scratch. The auto-number counters are reset first, so
        /// numbering in the new tree starts over instead of carrying on from the last build. The
        /// tree is cleared before any other work, so if a later step throws, the tree is left empty
        /// rather than showing an older result.
        /// </summary>
        private void RefreshPreviewTree()
        {
            try
            {
                this.oAutoNumberData.ResetCounters();
                this.treeView1.Nodes.Clear();

                DataTable dt = new DataTable();
                DataTable dtResult = new DataTable();

                // The schema is read before the data so that ReadXml fills columns with their
                // saved types. Both files are the ones ConvertWordDocToDataTable writes under the
                // session's temporary folder, so this preview depends on that conversion having
                // written them.
                dt.ReadXmlSchema(new StringReader(FileSystem.ReadFile(Globals.WTmpDirPath + Session.CreateProfileSessionId + "\\" + Globals.TmpOriginalSchemaFileName)));
                dt.ReadXml(new StringReader(FileSystem.ReadFile(Globals.WTmpDirPath + Session.CreateProfileSessionId + "\\" + Globals.TmpOriginalDataFileName)));

                // The stored raw document table is interpreted again with the current profile XML
                // on each call. Mapping edits made in steps 3 to 5 therefore appear in the preview
                // without reading the Word document again.
                dtResult = OpenXmlUtilities.ProcessWordDocument(dt, this.ProfileName, GetProfileXml());

                // An empty result leaves the tree with no nodes and raises no message.
                if (dtResult.Rows.Count > 0)
                {
                    treeView1.BuildPreviewTree(dtResult, this.FileName, this.oAutoNumberData);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are only logged. The user sees an empty or partly built tree and no
                // error text.
                ErrorLogs.LogException(ex);
            }
        }

        /// <summary>
        /// Moves the wizard back one step by calling the ActivateStep method of the target step.
        /// Those methods check the step before the target, so going back from step 3 runs
        /// IsStep1Valid again. If that check fails, StepIndex stays at 3. Step 6 goes back to step
        /// 5, and step 1 has no case because Previous is disabled there.
        /// </summary>
        private void PreviousButton_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                switch (this.StepIndex)
                {
                    case 2: this.ActivateStep1(); break;
                    case 3: ActivateStep2();
                            // Restores the width saved in originalFormWidth. This assignment runs
                            // whether or not ActivateStep2 accepted step 1.
                            this.Width = this.originalFormWidth;
                            break;
                    case 4: this.ActivateStep3(); break;
                    case 5: 
                        this.ActivateStep4();

                        // Hierarchies are reset when user goes back to step 4
                        foreach (DataRow dr in dtHierarchies.Rows)
                        {
                            // Each saved hierarchy row writes its DocumentStyleParentId back onto
                            // the style in dtDocumentStyles that has the same DocumentStyleId,
                            // which undoes parent changes made on step 5. Single quotes are
                            // doubled to escape them in the filter expression. Indexing
                            // foundRow[0] needs a matching style row for every hierarchy row.
                            DataRow[] foundRow = dtDocumentStyles.Select("DocumentStyleId='" + dr["DocumentStyleId"].ToString().Replace("'", "''") + "'");
                            foundRow[0]["DocumentStyleParentId"] = dr["DocumentStyleParentId"];
                        }
                        // The preview is rebuilt after the parents are restored, so the tree shows
                        // the reset hierarchy.
                        this.RefreshPreviewTree();
                        break;
                    case 6: 
                        this.ActivateStep5(); 
                        break;
                }
                Cursor.Current = Cursors.Default;
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }

        /// <summary>
        /// Copies the step 1 controls into the form's profile settings before checking them. Those
        /// settings are therefore updated even when a check then fails. Checks run in order and the
        /// first one that fails shows its message and returns false.
        /// </summary>
        private bool IsStep1Valid()
        {
            this.FileName = this.DocumentFilePathTextBox.Text;
            this.ProfileName = this.ProfileNameTextBox.Text;

            this.PropertyDelimiter = this.PropertyDelimiterTextBox.Text;
            this.HasElementProperty = this.radioButtonEPStructNone.Checked ? false : true;
            this.HasElementDefinitionTable = this.radioButtonEDStructNone.Checked ? false : true;
            
            // Each group's checked radio button holds its structure id in Tag. One button in each
            // group must be checked and tagged for these two lines to produce ids.
            string epId = groupBoxEP.Controls.OfType<RadioButton>().FirstOrDefault(r => r.Checked).Tag.ToString();
            string edId = this.groupBoxED.Controls.OfType<RadioButton>().FirstOrDefault(r => r.Checked).Tag.ToString();

            this.EPTableStructId = epId;
            this.EDTableStructId = edId;

            // The EP id decides where element properties are read from. An id of "-1" or "0" gives
            // EPContainedIn "1", which ConvertWordDocToDataTable reads from paragraph text. Any
            // other id gives "2", which it reads from tables.
            if (epId == "-1" || epId == "0")
            {
                this.EPContainedIn = "1";
            }
            else
            {
                this.EPContainedIn = "2";
            }

            // Tables are parsed when element properties sit in tables or when an element
            // definition table is used. Example: HasElementProperty true, EPContainedIn "1" and
            // HasElementDefinitionTable false give false, so only paragraphs are converted. With
            // HasElementDefinitionTable true the result is true.
            this.ParseTable = ((this.HasElementProperty && this.EPContainedIn == "2")) || this.HasElementDefinitionTable ? true : false;

            if (String.IsNullOrEmpty(this.ProfileName))
            {
                MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_PROFILE_NAME_EMPTY"), Session.ProductName);
                return false;
            }

            // Rejects a profile name that contains any of these characters. The message appends
            // the same set, so the user sees which characters are refused.
            if (this.ProfileName.Contains('\\') ||
                this.ProfileName.Contains('/') ||
                this.ProfileName.Contains('*') ||
                this.ProfileName.Contains('?') ||
                this.ProfileName.Contains('\"') ||
                this.ProfileName.Contains('<') ||
                this.ProfileName.Contains('>') ||
                this.ProfileName.Contains('|') ||
                this.ProfileName.Contains('\"') ||
                this.ProfileName.Contains(':'))
            {
                MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_PROFILENAME_NOT_WELL_FORMED") + "\n\\ / : * ? \" < > |", Session.ProductName);
                return false;
            }

            if (String.IsNullOrEmpty(this.FileName))
            {
                MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_SELECT_WORD_DOCUMENT"), Session.ProductName);
                return false;
            }
            else
            {
                // The path is only checked for existence here. ConvertWordDocToDataTable later
                // copies the file from this path.
                if (!File.Exists(this.FileName))
                {
                    MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_DOCUMENT_DOES_NOT_EXIST") + "\n" + this.FileName, Session.ProductName);
                    return false;
                }
            }

            if (this.HasElementProperty)
            {
                // Only leading spaces are trimmed. A delimiter made only of spaces counts as
                // empty, while " :" passes and is kept with its space.
                if (String.IsNullOrEmpty(this.PropertyDelimiter.TrimStart(' ')))
                {
                    MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_DELIMITER_EMPTY"), Session.ProductName);
                    return false;
                }
            }
            else
            {
                // With no element properties, the delimiter is set to ":" and written back to the
                // text box, so later calls that take a delimiter still receive one.
                this.PropertyDelimiter = this.PropertyDelimiterTextBox.Text = ":";
            }

            return true;
        }

        /// <summary>
        /// Step 2 has no checks, so ActivateStep3 always goes ahead.
        /// </summary>
        private bool IsStep2Valid()
        {
            return true;
        }

        /// <summary>
        /// Checks the step 3 mappings on every row of dtDocumentProperties and stops at the first
        /// row that breaks a rule.
        /// </summary>
        private bool IsStep3Valid()
        {
            for (int index = 0; index < dtDocumentProperties.Rows.Count; index += 1)
            {
                string lrPropertyType = this.dtDocumentProperties.Rows[index]["EAElementProperty"].ToString();
                // Rows that are blank, "EMPTY" or "Connector" skip the uniqueness rule. Any other
                // element property may be mapped by only one row, unless Session.sMultiLineProps
                // lists it.
                if (!String.IsNullOrEmpty(lrPropertyType) && lrPropertyType != "EMPTY" && lrPropertyType != "Connector")
                {
                    // The type is searched for wrapped in semicolons, so the list has to start and
                    // end with ';'. For example, type "Alias" matches the entry ";Alias;" but not
                    // ";Aliases;".
                    if (!Session.sMultiLineProps.Contains(";"+ lrPropertyType +";"))
                    {
                        // Select counts every row with this mapping, the current row included, so
                        // more than one match means a duplicate. Single quotes are doubled to
                        // escape them in the filter.
                        DataRow[] foundRow2 = this.dtDocumentProperties.Select("EAElementProperty='" + lrPropertyType.Replace("'", "''") + "'");
                        if (foundRow2.Length > 1)
                        {
                            MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_PROPERTY_CANNOT_SET_MORETHAN_ONE"), Session.ProductName);
                            return false;
                        }
                    }
                }

                if (lrPropertyType == "Connector")
                {
                    // connectorTagvalue is a comma-separated list, and each entry may carry a ':'
                    // suffix. Only the part before the first ':' is checked, as the name of
                    // another document property. Example: "Owner:Name,Parent" checks "Owner" and
                    // then "Parent". Empty names, such as those from a trailing comma, are
                    // skipped.
                    String connectorTagvalue = this.dtDocumentProperties.Rows[index]["connectorTagvalue"].ToString();
                    if (connectorTagvalue != "")
                    {
                        String[] vconnectorTagvalue = connectorTagvalue.Split(',');
                        foreach (String eachvconnectorTagvalue in vconnectorTagvalue)
                        {
                            String[] vconnectorTagType = eachvconnectorTagvalue.Split(':');
                            String connectorMappingTag = vconnectorTagType[0].ToString();
                            if (connectorMappingTag != "")
                            {
                                // The named property must exist. Only the first row with that name
                                // is used, and its mapping must be blank, "EMPTY" or "Connector".
                                // A reference to a property mapped to any other element property
                                // fails the check.
                                DataRow foundRow4 = dtDocumentProperties.Select("DocumentPropertyName = '" + connectorMappingTag.Replace("'", "''") + "'").FirstOrDefault<DataRow>();
                                if (foundRow4 == null)
                                {
                                    MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_INVALID_MAPPINGS"), Session.ProductName);
                                    return false;
                                }
                                String connectorMappingTagType = foundRow4["EAElementProperty"].ToString();
                                if (connectorMappingTagType != "Connector" && connectorMappingTagType != "EMPTY" && !String.IsNullOrEmpty(connectorMappingTagType))
                                {
                                    MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_INVALID_MAPPINGS"), Session.ProductName);
                                    return false;
                                }
                            }
                        }
                    }
                }
            }
            return true;
        } 

        /// <summary>
        /// Applies the step 3 rules to table headers, with two differences: duplicates are counted
        /// only within one TableStyleId, and there is no multi-line exemption. Each row then also
        /// gets the glossary check below.
        /// </summary>
        private bool IsStep4Valid()
        {
            for (int index = 0; index < dtTableHeaderProperties.Rows.Count; index += 1)
            {
                string lhPropertyType = this.dtTableHeaderProperties.Rows[index]["EAElementProperty"].ToString();
                string tableStyleId = this.dtTableHeaderProperties.Rows[index]["TableStyleId"].ToString();
                if (!String.IsNullOrEmpty(lhPropertyType) && lhPropertyType != "EMPTY" && lhPropertyType != "Connector")
                {
                    // Scoping by TableStyleId means headers in styles T1 and T2 may each map the
                    // same property once. Two headers in T1 mapping the same property fail.
                    DataRow[] foundRow2 = this.dtTableHeaderProperties.Select("EAElementProperty='" + lhPropertyType.Replace("'", "''") + "' and TableStyleId='" + tableStyleId.Replace("'", "''") + "'");
                    if (foundRow2.Length > 1)
                    {
                        MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_PROPERTY_CANNOT_SET_MORETHAN_ONE"), Session.ProductName);
                        return false;
                    }
                }

                if (lhPropertyType == "Connector")
                {
                    String connectorTagvalue = this.dtTableHeaderProperties.Rows[index]["connectorTagvalue"].ToString();
                    if (connectorTagvalue != "")
                    {
                        String[] vconnectorTagvalue = connectorTagvalue.Split(',');
                        foreach (String eachvconnectorTagvalue in vconnectorTagvalue)
                        {
                            String[] vconnectorTagType = eachvconnectorTagvalue.Split(':');
                            String connectorMappingTag = vconnectorTagType[0].ToString();
                            if (connectorMappingTag != "")
                            {
                                // The referenced name is searched among all header rows, not only
                                // those with the same table style.
                                DataRow foundRow4 = dtTableHeaderProperties.Select("DocumentPropertyName = '" + connectorMappingTag.Replace("'", "''") + "'").FirstOrDefault<DataRow>();
                                if (foundRow4 == null)
                                {
                                    MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_INVALID_MAPPINGS"), Session.ProductName);
                                    return false;
                                }
                                String connectorMappingTagType = foundRow4["EAElementProperty"].ToString();
                                if (connectorMappingTagType != "Connector" && connectorMappingTagType != "EMPTY" && !String.IsNullOrEmpty(connectorMappingTagType))
                                {
                                    MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_INVALID_MAPPINGS"), Session.ProductName);
                                    return false;
                                }
                            }
                        }
                    }
                }
                // Glossary rule: if any header with this row's TableStyleId is typed Glossary, the
                // properties mapped across those Glossary rows must include both Glossary_Term and
                // Glossary_Type. The check runs once for each row, so a style with several rows is
                // checked again with the same outcome.
                if (this.dtTableHeaderProperties.Columns.Contains("EAElementType") && this.dtTableHeaderProperties.Columns.Contains("TableStyleId"))
                {
                    DataRow[] foundRowEAElementType = this.dtTableHeaderProperties.Select("EAElementType='Glossary' and TableStyleId='" + tableStyleId.Replace("'", "''") + "'");
                    if (foundRowEAElementType.Length > 0)
                    {
                        // Collects the distinct mapped properties of the Glossary rows in this
                        // table style.
                        List<string> propertyList = new List<string>();
                        foreach (DataRow dr in foundRowEAElementType)
                        {
                            if (this.dtTableHeaderProperties.Columns.Contains("EAElementProperty"))
                            {
                                if (dr["EAElementProperty"] != null)
                                {
                                    string elementProperty = dr["EAElementProperty"].ToString();
                                    if (!propertyList.Contains(elementProperty)) propertyList.Add(elementProperty);
                                }
                            }
                        }

                        if (!propertyList.Contains("Glossary_Term"))
                        {
                            // The table style id is appended to the message, with single quotes
                            // doubled as in the filter.
                            MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_IMPROPER_GLOSSARY_MAPPINGS") + tableStyleId.Replace("'", "''"), Session.ProductName);
                            return false;
                        }
                        if (!propertyList.Contains("Glossary_Type"))
                        {
                            MessageBox.Show(LanguageUtilities.GetStringValue("NOTIFY_IMPROPER_GLOSSARY_MAPPINGS") + tableStyleId.Replace("'", "''"), Session.ProductName);
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        private bool IsStep5Valid()
        {
            return true;
        }

        /// <summary>
        /// Reads the selected Word document into the tables that later steps edit. Every table and
        /// both Session snapshots are replaced first, so running this again discards earlier
        /// mappings. Any exception is logged, and the tables keep whatever was assigned before the
        /// failure.
        /// </summary>
        private void ConvertWordDocToDataTable()
        {
            try
            {
                this.dtDocumentStyles = new DataTable();
                this.dtDocumentProperties = new DataTable();
                this.dtTableHeaderProperties = new DataTable();
                Session.dtDocProp = new DataTable();
                Session.dtTableProp = new DataTable();

                List<string> ElementsToConvert = new List<string>();
                DataTable dtDocument = new DataTable();
                Session.removeDuplicates = false;

                // The document is copied into the session's temporary folder, overwriting any
                // earlier copy, and that copy is opened read-only. The user's own file is not
                // opened here.
                File.Copy(this.FileName, Globals.WTmpDirPath + Session.CreateProfileSessionId + "\\" + Globals.TmpDocFileName, true);
                // The using block disposes the package once styles and elements are read.
                // dtDocument keeps the converted content afterwards.
                using (WordprocessingDocument myDoc = WordprocessingDocument.Open(Globals.WTmpDirPath + Session.CreateProfileSessionId + "\\" + Globals.TmpDocFileName, false))
                {
                    this.dtDocumentStyles = OpenXmlUtilities.GetStylesFromDocument(myDoc);

                    // Paragraphs are always converted. Tables are added only when IsStep1Valid set
                    // ParseTable.
                    ElementsToConvert.Add(Globals.PARAGRAPH);

                    if (this.ParseTable)
                    {
                        ElementsToConvert.Add(Globals.TABLE);
                    }

                    dtDocument = OpenXmlUtilities.WordDocumentToDataTable(myDoc, ElementsToConvert);
                }

                if (this.HasElementProperty)
                {
                    if (this.EPContainedIn == "1")
                    {
                        // EPContainedIn "1" reads properties from the paragraph text with the
                        // delimiter. "2" reads them from tables using the chosen EP structure id.
                        this.dtDocumentProperties = OpenXmlUtilities.GetPropertiesFromText(dtDocument, this.PropertyDelimiter);
                    }
                    else if (this.EPContainedIn == "2")
                    {
                        this.dtDocumentProperties = OpenXmlUtilities.GetPropertiesFromTable(dtDocument, this.EPTableStructId, this.PropertyDelimiter, this.HasElementProperty);
                    }

                    //Remove empty properites from grid
                    DataRow[] EmptyPropertyRow = this.dtDocumentProperties.Select("DocumentPropertyName = ' '");
                    // Rows whose name is exactly one space are deleted. The filter does not match
                    // empty names or longer runs of blanks. Deleting through the array returned by
                    // Select is fine, and AcceptChanges then removes those rows for good and also
                    // commits any other pending changes on the table.
                    if (EmptyPropertyRow.Length > 0)
                    {
                        foreach (DataRow dr in EmptyPropertyRow)
                        {
                            dr.Delete();
                        }
                        dtDocumentProperties.AcceptChanges();
                    }

                    // DataTable.Copy gives Session its own snapshot of structure and data, so
                    // later grid edits to dtDocumentProperties do not change Session.dtDocProp.
                    Session.dtDocProp = dtDocumentProperties.Copy();
                }

                if (this.HasElementDefinitionTable)
                {
                    this.dtTableHeaderProperties = OpenXmlUtilities.GetHeadersFromTable(dtDocument, this.EDTableStructId, this.PropertyDelimiter, this.HasElementProperty);
                    
                    // A null header table ends the method here. The schema and data files below
                    // are then not written on this run.
                    if (dtTableHeaderProperties == null)
                        return;                    
                    
                    //Remove empty headers from grid
                    DataRow[] EmptyHeaderRow = this.dtTableHeaderProperties.Select("DocumentPropertyName = ' '");
                    if (EmptyHeaderRow.Length > 0)
                    {
                        foreach (DataRow dr in EmptyHeaderRow)
                        {
                            dr.Delete();
                        }
                        dtTableHeaderProperties.AcceptChanges();
                    }

                 

                    // Header snapshot for Session, taken after the blank headers are removed.
                    Session.dtTableProp = dtTableHeaderProperties.Copy();
                }

                StringWriter writer = new StringWriter();
                StringWriter writer2 = new StringWriter();

                // Schema and data are saved separately so that RefreshPreviewTree can restore
                // column types when it reads them back.
                dtDocument.WriteXmlSchema(writer);
                dtDocument.WriteXml(writer2);

                FileSystem.WriteFile(Globals.WTmpDirPath + Session.CreateProfileSessionId + "\\" + Globals.TmpOriginalSchemaFileName, writer.ToString(), false, true);
                FileSystem.WriteFile(Globals.WTmpDirPath + Session.CreateProfileSessionId + "\\" + Globals.TmpOriginalDataFileName, writer2.ToString(), false, true);
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }

        #region WIZARD STEP & VIEW SWITCHING

        /// <summary>
        /// Shows step 1 without any check. Previous is disabled because no earlier step exists, the
        /// preview is cleared, and the status image is resized to newImageWidth by newImageHeight.
        /// </summary>
        private void ActivateStep1()
        {
            this.StepIndex = 1;
            this.labelStepGuide.Text = LanguageUtilities.GetStringValue("CREATE_PROFILE_STEP1_GUIDE");
            this.labelStepPreviewGuide.Text = LanguageUtilities.GetStringValue("CREATE_PROFILE_STEP1_PREVIEW_GUIDE");
            this.groupBoxStep1.Visible = true;
            this.groupBoxEP.Visible = true;
            this.groupBoxED.Visible = true;
            this.Step2GroupBox.Visible = false;
            this.Step3GroupBox.Visible = false;
            this.Step4GroupBox.Visible = false;
            this.Step5GroupBox.Visible = false;
            this.Step6GroupBox.Visible = false;
            // Among these ActivateStep methods, groupBox2 is shown only on step 1 and groupBox3
            // only on step 2.
            this.groupBox2.Visible = true;
            this.groupBox3.Visible = false;
            this.buttonPrevious.Enabled = false;
            this.buttonNext.Enabled = true;
            this.buttonCreate.Enabled = false;
            this.treeView1.Nodes.Clear();
            this.pictureBoxStatus.Image = Session.resizeImage(Properties.Resources.Step1, new Size(newImageWidth, newImageHeight));
        }

        /// <summary>
        /// Each ActivateStepN checks the previous step first and changes nothing when that check
        /// fails. StepIndex, visible panels and buttons then stay as they were.
        /// </summary>
        private void ActivateStep2()
        {
            if (this.IsStep1Valid())
            {
                this.StepIndex = 2;
                this.labelStepGuide.Text = LanguageUtilities.GetStringValue("CREATE_PROFILE_STEP2_GUIDE");
                this.labelStepPreviewGuide.Text = LanguageUtilities.GetStringValue("CREATE_PROFILE_STEP2_PREVIEW_GUIDE");
                this.groupBoxStep1.Visible = false;
                this.groupBoxEP.Visible = false;
                this.groupBoxED.Visible = false;
                this.Step2GroupBox.Visible = true;
                this.Step3GroupBox.Visible = false;
                this.Step4GroupBox.Visible = false;
                this.Step5GroupBox.Visible = false;
                this.Step6GroupBox.Visible = false;
                this.groupBox2.Visible = false;
                this.groupBox3.Visible = true;
                this.buttonPrevious.Enabled = true;
                this.buttonNext.Enabled = true;
                this.buttonCreate.Enabled = false;
                this.treeView1.Nodes.Clear();
                this.pictureBoxStatus.Image = Session.resizeImage(Properties.Resources.Step2, new Size(newImageWidth, newImageHeight));
            }
        }

        /// <summary>
        /// Besides switching panels, step 3 fills connector defaults and refreshes the preview.
        /// </summary>
        private void ActivateStep3()
        {
            if (this.IsStep2Valid())
            {
                this.StepIndex = 3;
                this.labelStepGuide.Text = LanguageUtilities.GetStringValue("CREATE_PROFILE_STEP3_GUIDE");
                this.labelStepPreviewGuide.Text = LanguageUtilities.GetStringValue("CREATE_PROFILE_STEP3_PREVIEW_GUIDE");
                this.groupBoxStep1.Visible = false;
                this.groupBoxEP.Visible = false;
                this.groupBoxED.Visible = false;
                this.Step2GroupBox.Visible = false;
                this.Step3GroupBox.Visible = true;
                this.Step4GroupBox.Visible = false;
                this.Step5GroupBox.Visible = false;
                this.Step6GroupBox.Visible = false;
                this.groupBox2.Visible = false;
                this.groupBox3.Visible = false;
                this.buttonPrevious.Enabled = true;
                this.buttonNext.Enabled = true;
                this.buttonCreate.Enabled = false;

                // Without element properties, the step is still entered, but its group is
                // disabled, its grid hidden and the guide text replaced. The user can only press
                // Next.
                if (!this.HasElementProperty)
                {
                    Step3GroupBox.Enabled = false;
                    this.propertiesGridView.Visible = false;
                    this.labelStepGuide.Text = LanguageUtilities.GetStringValue("CREATE_PROFILE_STEP3_GUIDE_NOT_APPLICABLE");
                }
                else
                {
                    Step3GroupBox.Enabled = true;
                    this.propertiesGridView.Visible = true;
                }
                // The column check skips tables that lack EAElementProperty, such as the empty
                // tables created at the start of conversion. Each Connector row gets defaults only
                // for blank settings: direction "Source to Desti", type "Association", target
                // column "Name" and delimiter ",". Values the user already chose are kept across
                // repeated visits.
                if (this.dtDocumentProperties.Columns.Contains("EAElementProperty"))
                {
                    DataRow[] foundRow5 = this.dtDocumentProperties.Select("EAElementProperty = 'Connector'");
                    foreach (DataRow dr in foundRow5)
                    {
                        if (dr["connectorDirection"].ToString() == "") dr["connectorDirection"] = "Source to Desti";
                        if (dr["connectorType"].ToString() == "") dr["connectorType"] = "Association";
                        if (dr["TargetColumnType"].ToString() == "") dr["TargetColumnType"] = "Name";
                        if (dr["connectorDelimiter"].ToString() == "") dr["connectorDelimiter"] = ",";
                    }

                }
                // Header rows can hold Connector mappings too, so they get the same defaults.
                if (this.dtTableHeaderProperties.Columns.Contains("EAElementProperty"))
                {
                    DataRow[] foundRow6 = this.dtTableHeaderProperties.Select("EAElementProperty = 'Connector'");
                    foreach (DataRow dr in foundRow6)
                    {
                        if (dr["connectorDirection"].ToString() == "") dr["connectorDirection"] = "Source to Desti";
                        if (dr["connectorType"].ToString() == "") dr["connectorType"] = "Association";
                        if (dr["TargetColumnType"].ToString() == "") dr["TargetColumnType"] = "Name";
                        if (dr["connectorDelimiter"].ToString() == "") dr["connectorDelimiter"] = ",";
                    }
                }

                // The preview is refreshed after the defaults are filled, so it uses complete
                // connector settings.
                this.RefreshPreviewTree();
                this.pictureBoxStatus.Image = Session.resizeImage(Properties.Resources.Step3, new Size(newImageWidth, newImageHeight));
            }
        }

        /// <summary>
        /// Mirrors step 3 for the element definition table after IsStep3Valid passes. It fills
        /// connector defaults again, so Connector mappings made on step 3 have settings before the
        /// preview is built.
        /// </summary>
        private void ActivateStep4()
        {
            if (this.IsStep3Valid())
            {
                this.StepIndex = 4;
                this.labelStepGuide.Text = LanguageUtilities.GetStringValue("CREATE_PROFILE_STEP4_GUIDE");
                this.labelStepPreviewGuide.Text = LanguageUtilities.GetStringValue("CREATE_PROFILE_STEP4_PREVIEW_GUIDE");
                this.groupBoxStep1.Visible = false;
                this.groupBoxEP.Visible = false;
                this.groupBoxED.Visible = false;
                this.Step2GroupBox.Visible = false;
                this.Step3GroupBox.Visible = false;
                this.Step4GroupBox.Visible = true;
                this.Step5GroupBox.Visible = false;
                this.Step6GroupBox.Visible = false;
                this.groupBox2.Visible = false;
                this.groupBox3.Visible = false;
                this.buttonPrevious.Enabled = true;
                this.buttonNext.Enabled = true;
                // Next is made visible as well as enabled here and in step 5.
                this.buttonNext.Visible = true;
                this.buttonCreate.Enabled = false;
                // Without an element definition table, the step is shown disabled with a
                // not-applicable guide and a hidden grid.
                if (!this.HasElementDefinitionTable)
                {
                    this.Step4GroupBox.Enabled = false;
                    this.tableHeadersGridView.Visible = false;
                    this.labelStepGuide.Text = LanguageUtilities.GetStringValue("CREATE_PROFILE_STEP4_GUIDE_NOT_APPLICABLE");
                }
                else
                {
                    Step4GroupBox.Enabled = true;
                    this.tableHeadersGridView.Visible = true;
                }
                if (this.dtDocumentProperties.Columns.Contains("EAElementProperty"))
                {
                    DataRow[] foundRow5 = this.dtDocumentProperties.Select("EAElementProperty = 'Connector'");
                    foreach (DataRow dr in foundRow5)
                    {
                        if (dr["connectorDirection"].ToString() == "") dr["connectorDirection"] = "Source to Desti";
                        if (dr["connectorType"].ToString() == "") dr["connectorType"] = "Association";
                        if (dr["TargetColumnType"].ToString() == "") dr["TargetColumnType"] = "Name";
                        if (dr["connectorDelimiter"].ToString() == "") dr["connectorDelimiter"] = ",";
                    }
                }
                if (this.dtTableHeaderProperties.Columns.Contains("EAElementProperty"))
                {
                    DataRow[] foundRow6 = this.dtTableHeaderProperties.Select("EAElementProperty = 'Connector'");
                    foreach (DataRow dr in foundRow6)
                    {
                        if (dr["connectorDirection"].ToString() == "") dr["connectorDirection"] = "Source to Desti";
                        if (dr["connectorType"].ToString() == "") dr["connectorType"] = "Association";
                        if (dr["TargetColumnType"].ToString() == "") dr["TargetColumnType"] = "Name";
                        if (dr["connectorDelimiter"].ToString() == "") dr["connectorDelimiter"] = ",";
                    }
                }

                this.RefreshPreviewTree();
                this.pictureBoxStatus.Image = Session.resizeImage(Properties.Resources.Step4, new Size(newImageWidth, newImageHeight));
            }
        }

        /// <summary>
        /// Runs after IsStep4Valid passes. SetHierarchyGridView is called before the preview
        /// refresh, so the tree is built with the hierarchy grid already set up.
        /// </summary>
        private void ActivateStep5()
        {
            if (this.IsStep4Valid())
            {
                this.StepIndex = 5;
                this.labelStepGuide.Text = LanguageUtilities.GetStringValue("CREATE_PROFILE_STEP5_GUIDE");
                this.labelStepPreviewGuide.Text = LanguageUtilities.GetStringValue("CREATE_PROFILE_STEP5_PREVIEW_GUIDE");
                this.groupBoxStep1.Visible = false;
                this.groupBoxEP.Visible = false;
                this.groupBoxED.Visible = false;
                this.Step2GroupBox.Visible = false;
                this.Step3GroupBox.Visible = false;
                this.Step4GroupBox.Visible = false;
                this.Step5GroupBox.Visible = true;
                this.Step6GroupBox.Visible = false;
                this.groupBox2.Visible = false;
                this.groupBox3.Visible = false;
                this.buttonPrevious.Enabled = true;
                this.buttonNext.Enabled = true;
                this.buttonNext.Visible = true;
                this.buttonCreate.Enabled = false;

                SetHierarchyGridView();
                this.RefreshPreviewTree();
                this.pictureBoxStatus.Image = Session.resizeImage(Properties.Resources.Step5, new Size(newImageWidth, newImageHeight));
            }
        }
        #endregion
        #endregion
    }
}
