/*
 * Lets the user review shapes that arrived unmapped in a DataTable, choose a value for each one
 * from a combo list, and return a rebuilt table to the caller. The constructor stores the incoming
 * table in Dtfinal. When the window first renders, ToLoadValuesIndefaultPropertiesGridView builds
 * the grid columns, turns each row into a VisioShape held in gb.ShapesList, and binds that list to
 * the grid. Continue reads the grid items back into a new table, replaces Dtfinal and sets
 * IsContinue to true. Close and Escape leave IsContinue false and Dtfinal pointing at the table
 * the constructor received.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using EABPMNVisioImporter.Common;
using static EABPMNVisioImporter.Common.Globals;
namespace EABPMNVisioImporter.Model
{
    /// <summary>
    /// Interaction logic for UnMappedObjects.xaml
    /// </summary>
    public partial class UnMappedObjects : MahApps.Metro.Controls.MetroWindow
    {
        /// <summary>
        /// Holds the shape list the grid binds to, and supplies the column-name strings used both
        /// to read input rows and as grid headers.
        /// </summary>
        Globals gb = new Globals();
        /// <summary>
        /// The caller reads this after the window closes; only a completed Continue sets it to
        /// true.
        /// </summary>
        public bool IsContinue = false;
        /// <summary>
        /// Starts as the input table and is replaced only when Continue finishes without an
        /// exception.
        /// </summary>
        public DataTable Dtfinal = new DataTable();
        public UnMappedObjects(DataTable dt)
        {
            InitializeComponent();
            // A fresh list for each window, so the rows loaded on render start from empty.
            gb.ShapesList = new List<VisioShape>();
            Dtfinal = dt;
            // PreviewKeyDown tunnels, so Escape is seen here even while a grid cell is being
            // edited.
            this.PreviewKeyDown += new KeyEventHandler(HandleEsc);
        }
        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                IsContinue = false;
                this.Close();
            }
        }
        /// <summary>
        /// Dismisses the window without changing Dtfinal, so the caller gets back the table it
        /// passed in.
        /// </summary>
        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            IsContinue = false;
            this.Close();
        }

        private void BtnContinue_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (new WaitCursor())
                {
                    DataTable UpdatedList = new DataTable();
                    // Stereotype is added first because it has no grid column; the remaining
                    // columns copy the grid header texts in display order.
                    UpdatedList.Columns.Add("Stereotype");
                    foreach (DataGridColumn dgcol in defaultPropertiesGridView.Columns)
                    {
                        UpdatedList.Columns.Add(dgcol.Header.ToString());
                    }
                    // Items are the bound VisioShape objects, including values committed through
                    // the combo column.
                    foreach (var item in defaultPropertiesGridView.Items)
                    {
                        DataRow dr = UpdatedList.NewRow();
                        VisioShape Vs = item as VisioShape;
                        // Items that are not VisioShape produce no row.
                        if (Vs != null)
                        {
                            // These column names must match the header strings from Globals; a
                            // missing name throws, the exception is logged, and the window stays
                            // open with IsContinue unchanged.
                            dr["Object Type"] = Vs.ShapeDefaultElementtype;
                            // Prefixes the chosen combo value, so a selection of "Task" is written
                            // as "BPMN2.0::Task".
                            dr["Stereotype"] = ("BPMN2.0::" + Vs.ShapeDefaultStereotype);
                            dr["Visio Shape Type"] = Vs.ShapeOriginalName;
                            dr["Shape Name"] = Vs.Name;
                            dr["Shape Text"] = Vs.ShapeText;
                            dr["Page Name"] = Vs.PageName;
                            UpdatedList.Rows.Add(dr);
                        }
                    }
                    Dtfinal = UpdatedList;
                    IsContinue = true;
                    // Close runs inside the using block, so the wait cursor is released only after
                    // the window has closed.
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }

        /// <summary>
        /// ContentRendered fires after the window is first shown, so the grid is filled once the
        /// window is visible.
        /// </summary>
        private void UnMappedObjects1_ContentRendered(object sender, EventArgs e)
        {
            try
            {
                ToLoadValuesIndefaultPropertiesGridView();
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }
        /// <summary>
        /// Rebuilds every column from scratch, then loads Dtfinal into gb.ShapesList and binds it,
        /// in that order.
        /// </summary>
        public void ToLoadValuesIndefaultPropertiesGridView()
        {
            try
            {
                BrushConverter bc = new BrushConverter();
                // A single header style is built once and shared by all five columns.
                Style st = new Style(typeof(DataGridColumnHeader));
                st.Setters.Add(new Setter(HorizontalContentAlignmentProperty, HorizontalAlignment.Left));
                st.Setters.Add(new Setter(BackgroundProperty, bc.ConvertFrom("#FF095FAC")));
                st.Setters.Add(new Setter(ForegroundProperty, bc.ConvertFrom("#FFFFFFFF")));
                st.Setters.Add(new Setter(FontFamilyProperty, new FontFamily("Microsoft Sans Serif")));
                st.Setters.Add(new Setter(FontStyleProperty, FontStyles.Normal));
                st.Setters.Add(new Setter(VerticalContentAlignmentProperty, VerticalAlignment.Center));
                st.Setters.Add(new Setter(ForegroundProperty, bc.ConvertFrom("#FFFFFFFF")));
                st.Seal();
                // The old source and columns are cleared first. AutoGenerateColumns is then turned
                // off so that the VisioShape properties add no extra columns.
                defaultPropertiesGridView.ItemsSource = null;
                defaultPropertiesGridView.Columns.Clear();
                defaultPropertiesGridView.AutoGenerateColumns = false;
                // Without a placeholder row, every grid item is a real VisioShape when Continue
                // reads the items.
                defaultPropertiesGridView.CanUserAddRows = false;
                DataGridTextColumn dgShapeType = new DataGridTextColumn();
                dgShapeType.Header = gb.VisioShapeType;
                dgShapeType.Binding = new Binding("ShapeOriginalName");
                dgShapeType.IsReadOnly = true;
                dgShapeType.Width = new DataGridLength(1.0, DataGridLengthUnitType.Star);
                dgShapeType.HeaderStyle = st;
                defaultPropertiesGridView.Columns.Add(dgShapeType);
                DataGridTextColumn dgShapeText = new DataGridTextColumn();
                dgShapeText.Header = gb.ShapeName;
                dgShapeText.Binding = new Binding("ShapeText");
                dgShapeText.IsReadOnly = true;
                dgShapeText.Width = new DataGridLength(1.0, DataGridLengthUnitType.Star);
                dgShapeText.HeaderStyle = st;
                defaultPropertiesGridView.Columns.Add(dgShapeText);
                DataGridTextColumn dgShapeName = new DataGridTextColumn();
                dgShapeName.Header = gb.ShapeText;
                dgShapeName.Binding = new Binding("Name");
                dgShapeName.IsReadOnly = true;
                dgShapeName.Width = new DataGridLength(1.0, DataGridLengthUnitType.Star);
                dgShapeName.HeaderStyle = st;
                defaultPropertiesGridView.Columns.Add(dgShapeName);
                // The options come from EAVI. A selection is written to ShapeDefaultStereotype,
                // and Continue then stores that value in the Stereotype column.
                DataGridComboBoxColumn dgObjectType = new DataGridComboBoxColumn();
                dgObjectType.Header = gb.ObjectType;
                ObservableCollection<string> obstype = new ObservableCollection<string>();
                obstype = EAVI.DataTableColumnToList(EAVI.ToGetEAObjectType(), 0, true);
                dgObjectType.ItemsSource = obstype;
                dgObjectType.SelectedItemBinding = new Binding("ShapeDefaultStereotype");
                dgObjectType.Width = new DataGridLength(1.0, DataGridLengthUnitType.Star);
                dgObjectType.HeaderStyle = st;
                defaultPropertiesGridView.Columns.Add(dgObjectType);
                DataGridTextColumn dgPageName = new DataGridTextColumn();
                dgPageName.Header = gb.PageName;
                dgPageName.Binding = new Binding("PageName");
                dgPageName.IsReadOnly = true;
                dgPageName.Width = new DataGridLength(1.0, DataGridLengthUnitType.Star);
                dgPageName.HeaderStyle = st;
                defaultPropertiesGridView.Columns.Add(dgPageName);
                // Each input row must have every column named below. A DBNull value becomes an
                // empty string. A missing column throws before the binding is set, which leaves
                // the grid with columns but no rows.
                foreach (DataRow drItem in Dtfinal.Rows)
                {
                    gb.ShapesList.Add(new VisioShape()
                    {
                        ShapeText = drItem[gb.ShapeText].ToString(),
                        ShapeDefaultElementtype = drItem[gb.ObjectType].ToString(),
                        ShapeDefaultStereotype = drItem[gb.Stereotype].ToString(),
                        Name = drItem[gb.ShapeName].ToString(),
                        ShapeOriginalName = drItem[gb.OriginalShapeName].ToString(),
                        PageName = drItem[gb.PageName].ToString()
                    });
                }
                // The list is fully filled before binding because a List raises no change
                // notifications, so rows added later would not appear.
                Binding myBinding = new Binding();
                myBinding.Source = gb.ShapesList;
                BindingOperations.SetBinding(defaultPropertiesGridView, ItemsControl.ItemsSourceProperty, myBinding);
                // Index 2 is the third column added, the one bound to Name. It is hidden but still
                // in Columns, so Continue still creates a table column from its header.
                defaultPropertiesGridView.Columns[2].Visibility = Visibility.Hidden;
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }

        /// <summary>
        /// Puts the current cell into edit mode when focus enters the grid, so the combo cell opens
        /// without an extra click; read-only columns stay out of edit mode.
        /// </summary>
        private void DefaultPropertiesGridView_GotFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                ((DataGrid)sender).BeginEdit(e);
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }

        private void DefaultPropertiesGridView_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            try
            {
                if (e.EditAction == DataGridEditAction.Commit)
                {
                    DataGridBoundColumn dataGridBoundColumn = e.Column as DataGridBoundColumn;
                    if (dataGridBoundColumn != null && ((Binding)dataGridBoundColumn.Binding).Path.Path == "Col2")
                    {
                        var rowIndex = e.Row.GetIndex();
                        var editingTextBox = e.EditingElement as TextBox;
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }

        /// <summary>
        /// Opens the help topic identified by this anchor string.
        /// </summary>
        private void HelpButton_Click(object sender, RoutedEventArgs e)
        {
            using (new WaitCursor())
            {
                EAVI.DoHelp("#Unmappedobjects_during_import");
            }
        }
    }

}
