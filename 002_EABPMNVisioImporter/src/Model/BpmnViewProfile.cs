/*
 * Shows Visio shapes held by the Globals instance in a DataGrid. One filter keeps only shapes
 * whose ShapeDefaultElementtype is empty; another keeps one shape per ShapeOriginalName.
 * LoadEditprofileGridView is the entry point. It resets the selected pages, runs
 * checkboxValidation, and lets the Globals instance load grid values and the diagram-type
 * checklist. It then copies element types and stereotypes from the profile XML onto matching
 * shapes, narrows the shapes to the selected pages, and rebuilds the columns and binding from
 * scratch. The shape list, selected pages and filtered list all live on the shared Globals
 * instance, so their order of update matters.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Data;
using System.Collections.ObjectModel;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows;
using EABPMNVisioImporter.Common;
using EABPMNVisioImporter.Common.Profile;
using System.Windows.Input;
using System.Windows.Controls;



using Microsoft.Win32;
using Color = System.Windows.Media.Color;
using System.Windows.Data;
using MahApps.Metro.Controls;


namespace EABPMNVisioImporter.Model
{
    /// <summary>
    /// Class BpmnViewProfile.
    /// </summary>
    public partial class BpmnViewProfile : MetroWindow
    {
        /// <summary>
        /// The nodetree
        /// </summary>
        public ObservableCollection<Node> _nodeList = new ObservableCollection<Node>();

        // Globals class
        Globals gb = new Globals();

        /// <summary>
        /// One shape per distinct ShapeOriginalName, the first met, rebuilt by checkboxValidation
        /// each time grouping is on.
        /// </summary>
        List<Globals.VisioShape> grplst = new List<Globals.VisioShape>();
        /// <summary>
        /// The LST
        /// </summary>
        List<Globals.VisioShape> lst = new List<Globals.VisioShape>();

        /// <summary>
        /// Initializes a new instance of the <see cref="BpmnViewProfile" /> class.
        /// </summary>
        public BpmnViewProfile()
        {
            InitializeComponent();
            this.PreviewKeyDown += HandleEsc;
        }

        /// <summary>
        /// Hooked to PreviewKeyDown, so Escape closes the window before a focused child control can
        /// handle the key.
        /// </summary>
        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                base.Close();
            }
        }
        /// <summary>
        /// Checkboxes the validation.
        /// </summary>
        /// <param name="chkshowUnmappedObjectsIsChecked">if set to <c>true</c> [CHKSHOW unmapped objects is checked].</param>
        /// <param name="chkGroupByIsChecked">if set to <c>true</c> [CHK group by is checked].</param>
        public void checkboxValidation(bool chkshowUnmappedObjectsIsChecked, bool chkGroupByIsChecked)
        {
            // A shape counts as unmapped only when ShapeDefaultElementtype equals string.Empty; a
            // null value does not match.
            if (chkshowUnmappedObjectsIsChecked == true)
            {
                var binding = new Binding();

                lst = new List<Globals.VisioShape>();

                var Result = from c in gb.ShapesList.AsEnumerable()
                             where (c.ShapeDefaultElementtype == string.Empty)
                             select c;

                // Duplicates are skipped as judged by VisioShape's Equals, so the same shape is
                // never listed twice.
                if (Result.Count() > 0)
                {
                    foreach (var item in Result)
                    {
                        if (!lst.Contains(item))
                        {
                            lst.Add(item);
                        }
                    }
                }

                binding.Source = lst;
                BindingOperations.SetBinding(this.defaultPropertiesGridView, DataGrid.ItemsSourceProperty, binding);

            }

            // With both flags on, grouping works on the unmapped list built above. Otherwise it
            // groups the full shape list. For shapes Task on P1, Task on P2 and Gateway, grplst
            // holds the P1 Task and Gateway.
            if (chkGroupByIsChecked == true)
            {
                grplst = new List<Globals.VisioShape>();
                var binding = new Binding();

                if (chkshowUnmappedObjectsIsChecked == true)
                {
                    foreach (string str in (from x in lst select x.ShapeOriginalName).Distinct().ToList())
                    {
                        var newres = (from objrow in lst.AsEnumerable()
                                      where (objrow.ShapeOriginalName == str)
                                      select objrow).FirstOrDefault();

                        if (newres != null)
                        {
                            if (!grplst.Contains(newres))
                            {
                                grplst.Add(newres);
                            }
                        }
                    }
                }
                else
                {
                    foreach (string str in (from x in gb.ShapesList select x.ShapeOriginalName).Distinct().ToList())
                    {
                        var newres1 = (from objrow1 in gb.ShapesList.AsEnumerable()
                                       where (objrow1.ShapeOriginalName == str)
                                       select objrow1).FirstOrDefault();

                        if (newres1 != null)
                        {
                            if (!grplst.Contains(newres1))
                            {
                                grplst.Add(newres1);
                            }
                        }
                    }
                }
                binding.Source = grplst;
                // With both flags on, this binding replaces the one set from lst.
                BindingOperations.SetBinding(this.defaultPropertiesGridView, DataGrid.ItemsSourceProperty, binding);
            }
        }

        /// <summary>
        /// Closes the click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void Close_Click(object sender, RoutedEventArgs e)
        {
            base.Close();
        }

        /// <summary>
        /// Loads the editprofile grid view.
        /// </summary>
        /// <param name="profxml">The profxml.</param>
        /// <param name="chkshowUnmappedObjectsIsChecked">if set to <c>true</c> [CHKSHOW unmapped objects is checked].</param>
        /// <param name="chkGroupByIsChecked">if set to <c>true</c> [CHK group by is checked].</param>
        /// <param name="ProfileName">Name of the profile.</param>
        /// <param name="isView">if set to <c>true</c> [is view].</param>
        /// <param name="diagname">The diagname.</param>
        public void LoadEditprofileGridView(string profxml, bool chkshowUnmappedObjectsIsChecked, bool chkGroupByIsChecked, string ProfileName, bool isView, string diagname)
        {
            try
            {
                // Reset first so pages chosen in an earlier load do not carry into this one.
                gb.selectedItems = new List<string>();

                // Runs before the profile values from profxml are copied onto the shapes below, so
                // its unmapped filter sees element types as they stood beforehand.
                this.checkboxValidation(chkshowUnmappedObjectsIsChecked, chkGroupByIsChecked);

                gb.ToLoadValuesIndefaultPropertiesGridView(this.defaultPropertiesGridView, ProfileName, isView);

                gb.columnList.Insert(0, "All");
                gb.PopulateCheckBoxListView(this.txtdiagramtype, ref _nodeList);
                // Starts empty and is filled only when selectedItems has entries. With no selected
                // pages, the grid ends with no columns and no rows.
                gb.UpdatedShapesList = new List<Globals.VisioShape>();

                // Added condition for Diagramtype
                if (!string.IsNullOrEmpty(diagname))
                {
                    // For example "P1, P2" becomes ["P1", "P2"]. A name without a comma becomes a
                    // one-item list and is not trimmed. Empty pieces are kept, so "P1," also
                    // yields "".
                    gb.selectedItems = diagname.Contains(",") ? diagname.Split(',').Select(item => item.Trim()).ToList() : new List<string> { { diagname } };
                }
                else
                    gb.selectedItems.AddRange(_nodeList.Where(node => node.Index != 0).Select(node => node.Title).ToList());

                var eleType = new ElementType();
                // For each profile entry, only the first shape whose Name equals PropertyName on
                // the same PageName is updated. Later shapes with the same name and page keep
                // their old values.
                foreach (var sValue in eleType.Read(profxml).Select(doc => doc).ToList())
                {
                    var propname = sValue.PropertyName;
                    if (gb.ShapesList != null)
                    {
                        var shapes = (from objrow in gb.ShapesList.AsEnumerable()
                                      where (objrow.Name == propname && objrow.PageName == sValue.PageName)
                                      select objrow).FirstOrDefault();
                        if (shapes != null)
                        {
                            shapes.ShapeDefaultElementtype = sValue.ElementType1;
                            shapes.ShapeDefaultStereotype = sValue.Streotype;
                        }
                    }
                }

                // Added condition for Diagramtype
                if (gb.selectedItems.Count > 0)
                    gb.UpdatedShapesList = (from shape in gb.ShapesList where gb.selectedItems.Contains(shape.PageName) select shape).Distinct().ToList();

                // Shows "All" when no diagname is given, or when the number of selected items
                // equals the number of distinct page names. For pages P1 and P2 with diagname "P1,
                // P2", 2 equals 2, so the box shows "All". Only the counts are compared, not the
                // names.
                this.txtdiagramtype.Text = !string.IsNullOrEmpty(diagname)
                    ? ((gb.selectedItems.Count == (from item in gb.ShapesList select item.PageName).Distinct().Count()) ? "All" : diagname)
                    : "All";

                // Load GridViews
                this.defaultPropertiesGridView.ItemsSource = null;
                // Columns are rebuilt on every call; without clearing, repeated loads would stack
                // duplicate columns.
                this.defaultPropertiesGridView.Columns.Clear();

                // Turning off AutoGenerateColumns limits the grid to the five columns defined
                // below, not one per VisioShape property.
                this.defaultPropertiesGridView.AutoGenerateColumns = false;
                this.defaultPropertiesGridView.CanUserAddRows = false;

                if (gb.UpdatedShapesList.Count != 0)
                {
                    BrushConverter brsch = new BrushConverter();
                    // One header style is shared by all five columns. It is sealed below so it
                    // cannot change after columns start using it.
                    Style style = new Style(typeof(System.Windows.Controls.Primitives.DataGridColumnHeader));
                    style.Setters.Add(new Setter(Control.HorizontalContentAlignmentProperty, HorizontalAlignment.Left));

                    style.Setters.Add(new Setter(Control.BackgroundProperty, (System.Windows.Media.Brush)brsch.ConvertFrom("#FF095FAC")));
                    style.Setters.Add(new Setter(Control.ForegroundProperty, (System.Windows.Media.Brush)brsch.ConvertFrom("#FFFFFFFF")));
                    style.Setters.Add(new Setter(Control.FontFamilyProperty, new System.Windows.Media.FontFamily("Microsoft Sans Serif")));
                    style.Setters.Add(new Setter(Control.FontStyleProperty, FontStyles.Normal));
                    style.Setters.Add(new Setter(Control.VerticalContentAlignmentProperty, VerticalAlignment.Center));
                    style.Setters.Add(new Setter(Control.ForegroundProperty, (System.Windows.Media.Brush)brsch.ConvertFrom("#FFFFFFFF")));

                    style.Seal();

                    var col_VisioShapeType = new DataGridTextColumn();
                    col_VisioShapeType.Header = gb.VisioShapeType;
                    col_VisioShapeType.Binding = new Binding("ShapeOriginalName");
                    col_VisioShapeType.IsReadOnly = true;
                    col_VisioShapeType.Width = new DataGridLength(1, DataGridLengthUnitType.Star);
                    col_VisioShapeType.HeaderStyle = style;

                    this.defaultPropertiesGridView.Columns.Add(col_VisioShapeType);

                    var col_VisioShape = new DataGridTextColumn();
                    col_VisioShape.Header = gb.ShapeName;
                    col_VisioShape.Binding = new Binding("ShapeText");
                    col_VisioShape.IsReadOnly = true;
                    col_VisioShape.Width = new DataGridLength(1, DataGridLengthUnitType.Star);
                    col_VisioShape.HeaderStyle = style;

                    this.defaultPropertiesGridView.Columns.Add(col_VisioShape);

                    var col_VisioShapeText = new DataGridTextColumn();
                    col_VisioShapeText.Header = gb.ShapeText;
                    col_VisioShapeText.Binding = new Binding("Name");
                    col_VisioShapeText.IsReadOnly = true;
                    col_VisioShapeText.Width = new DataGridLength(1, DataGridLengthUnitType.Star);

                    col_VisioShapeText.HeaderStyle = style;

                    this.defaultPropertiesGridView.Columns.Add(col_VisioShapeText);

                    // The only editable column. Its choices are taken from the first column of
                    // EAVI.ToGetEAObjectType's table, and picking one writes to that row's
                    // ShapeDefaultStereotype.
                    var col_ObjectType = new DataGridComboBoxColumn();
                    col_ObjectType.Header = gb.ObjectType;

                    ObservableCollection<string> dsObjectType = new ObservableCollection<string>();
                    dsObjectType = EAVI.DataTableColumnToList(EAVI.ToGetEAObjectType(), 0, true);

                    col_ObjectType.ItemsSource = dsObjectType;
                    col_ObjectType.SelectedItemBinding = new Binding("ShapeDefaultStereotype");
                    col_ObjectType.Width = new DataGridLength(1, DataGridLengthUnitType.Star);

                    col_ObjectType.HeaderStyle = style;

                    this.defaultPropertiesGridView.Columns.Add(col_ObjectType);


                    var col_PageName = new DataGridTextColumn();
                    col_PageName.Header = gb.PageName;
                    col_PageName.Binding = new Binding("PageName");
                    col_PageName.IsReadOnly = true;
                    col_PageName.Width = new DataGridLength(1, DataGridLengthUnitType.Star);
                    col_PageName.HeaderStyle = style;


                    this.defaultPropertiesGridView.Columns.Add(col_PageName);


                    Binding itemsBinding = new Binding();
                    // Both filters are applied again on the page-filtered list, now that profile
                    // values are applied: unmapped first, then the first shape per
                    // ShapeOriginalName. With both flags on, unmapped Task on P1, mapped Task on
                    // P2 and unmapped Gateway on P1 give Task on P1 and Gateway on P1.
                    IEnumerable<Globals.VisioShape> shownShapes = gb.UpdatedShapesList;
                    if (chkshowUnmappedObjectsIsChecked)
                        shownShapes = shownShapes.Where(c => c.ShapeDefaultElementtype == string.Empty);
                    if (chkGroupByIsChecked)
                        shownShapes = shownShapes.GroupBy(c => c.ShapeOriginalName).Select(g => g.First());
                    // ToList takes a snapshot, so later changes to UpdatedShapesList add or remove
                    // no rows.
                    itemsBinding.Source = shownShapes.ToList();
                    // This binding replaces any source set earlier in this call or by
                    // checkboxValidation.
                    this.defaultPropertiesGridView.SetBinding(DataGrid.ItemsSourceProperty, itemsBinding);
                    this.defaultPropertiesGridView.Visibility = Visibility.Visible;
                    // Index 2 is the third column added, the one bound to Name; this depends on
                    // the order of the Add calls above.
                    this.defaultPropertiesGridView.Columns[2].Visibility = Visibility.Hidden;
                }
            }
            catch (Exception ex)
            {
                // An exception is logged and swallowed, so the grid can be left with only some of
                // its columns or its binding.
                ErrorLogs.LogException(ex);
            }
        }
    }
}
