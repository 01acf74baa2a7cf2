// The host's window: each ribbon tab a tab page, each group a box, each ribbon control a WinForms
// control that raises the ribbon control's event when used. The window follows the ribbon's state
// (labels, texts, items, enabled, visible) and shows the add-in's visible task panes on its right.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Tools;
using Microsoft.Office.Tools.Ribbon;

namespace OfficeHost
{
    /// <summary>
    /// Each update closure registered while the window is built is rerun by UpdateFromRibbon, both
    /// on the timer and after every event the window raises, so changes the add-in makes by itself
    /// also appear.
    /// </summary>
    public class RibbonWindow : Form
    {
        private readonly Host host;
        /// <summary>
        /// Each closure copies one piece of ribbon state onto a WinForms control; all of them are
        /// added while the constructor runs, and they run in the order they were added.
        /// </summary>
        private readonly List<Action> updates = new List<Action>();
        /// <summary>
        /// Each task pane maps to the GroupBox that wraps it, so a pane is wrapped only once;
        /// entries are never removed, only hidden.
        /// </summary>
        private readonly Dictionary<CustomTaskPane, Control> panes = new Dictionary<CustomTaskPane, Control>();
        /// <summary>
        /// This is a WinForms timer, so its Tick runs on the UI thread while the ribbon's state is
        /// polled every 300 ms.
        /// </summary>
        private readonly Timer timer = new Timer { Interval = 300 };

        public RibbonWindow(Host host, string title)
        {
            this.host = host;
            Text = title;
            ClientSize = new Size(1000, 300);
            var tabs = new TabControl { Dock = DockStyle.Fill };
            foreach (RibbonBase ribbon in host.Ribbons.OfType<RibbonBase>())
                foreach (RibbonTab tab in ribbon.Tabs)
                {
                    var page = new TabPage(tab.Label);
                    // With wrapping off, a tab's groups stay in one row, and AutoScroll scrolls
                    // them when they are wider than the page.
                    var row = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true, WrapContents = false };
                    foreach (RibbonGroup group in tab.Groups)
                    {
                        var box = new GroupBox { Text = group.Label, AutoSize = true };
                        var items = Column();
                        box.Controls.Add(items);
                        // This places the column below the GroupBox caption.
                        items.Location = new Point(4, 18);
                        foreach (RibbonControl item in group.Items) items.Controls.Add(Make(item));
                        updates.Add(() => { box.Text = group.Label; box.Visible = group.Visible; });
                        row.Controls.Add(box);
                    }
                    page.Controls.Add(row);
                    updates.Add(() => page.Text = tab.Label);
                    tabs.TabPages.Add(page);
                }
            Controls.Add(tabs);
            timer.Tick += (s, e) => UpdateFromRibbon();
            // The first update runs on Shown, before the timer starts, so the controls have their
            // texts when first seen; closing the window stops the polling.
            Shown += (s, e) => { UpdateFromRibbon(); timer.Start(); };
            FormClosed += (s, e) => timer.Stop();
        }

        /// <summary>
        /// A top-down column wraps into a further column once it would pass 230 pixels in height,
        /// and it grows no wider than 400.
        /// </summary>
        static FlowLayoutPanel Column() => new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true, WrapContents = true, MaximumSize = new Size(400, 230) };

        /// <summary>The WinForms control for a ribbon control, wired to raise its event.</summary>
        Control Make(RibbonControl item)
        {
            Control made;
            switch (item)
            {
                case RibbonBox b:
                    var row = new FlowLayoutPanel { AutoSize = true, WrapContents = false, Margin = Padding.Empty };
                    foreach (RibbonControl inner in b.Items) row.Controls.Add(Make(inner));
                    made = row;
                    break;
                // One press on a split button raises its click and then opens its menu, while a
                // menu only opens.
                case RibbonSplitButton s:
                    made = MenuButton(s, s.Items, s.PerformClick);
                    break;
                case RibbonMenu m:
                    made = MenuButton(m, m.Items, null);
                    break;
                case RibbonButton b:
                    var button = new Button { AutoSize = true };
                    button.Click += (s, e) => Raise(b.PerformClick);
                    updates.Add(() => button.Text = b.Label);
                    made = button;
                    break;
                case RibbonCheckBox c:
                    var check = new CheckBox { AutoSize = true };
                    check.Click += (s, e) => Raise(c.PerformClick);
                    updates.Add(() => { check.Text = c.Label; check.Checked = c.Checked; });
                    made = check;
                    break;
                case RibbonComboBox c:
                    var combo = new ComboBox { Width = 200, DropDownStyle = ComboBoxStyle.DropDown };
                    // SelectionChangeCommitted fires only on a user's choice, not when an update
                    // fills the list, so a refresh does not raise the ribbon event again.
                    combo.SelectionChangeCommitted += (s, e) => Raise(() => c.PerformTextChanged((string)combo.SelectedItem));
                    // Typed text reaches the ribbon when focus leaves the box, and only if it
                    // differs from the ribbon's text, with a null text counting as empty.
                    combo.Validated += (s, e) => { if (combo.Text != (c.Text ?? "")) Raise(() => c.PerformTextChanged(combo.Text)); };
                    // The text is not overwritten while the box has focus, so polling does not
                    // undo typing in progress.
                    updates.Add(() => { SetItems(combo, c.Items); if (!combo.Focused) combo.Text = c.Text ?? ""; });
                    made = Labelled(c, combo);
                    break;
                case RibbonEditBox t:
                    var text = new TextBox { Width = 200 };
                    text.Validated += (s, e) => { if (text.Text != (t.Text ?? "")) Raise(() => t.PerformTextChanged(text.Text)); };
                    updates.Add(() => { if (!text.Focused) text.Text = t.Text ?? ""; });
                    made = Labelled(t, text);
                    break;
                case RibbonDropDown d:
                    var list = new ComboBox { Width = 200, DropDownStyle = ComboBoxStyle.DropDownList };
                    // SetItems keeps the list's items in the ribbon's order, so the chosen index
                    // names the same ribbon item.
                    list.SelectionChangeCommitted += (s, e) => Raise(() => d.PerformSelectionChanged(d.Items[list.SelectedIndex]));
                    // The ribbon's index is not applied while the list is open, so a refresh does
                    // not move the choice under the user.
                    updates.Add(() => { SetItems(list, d.Items); if (!list.DroppedDown) list.SelectedIndex = d.SelectedItemIndex; });
                    made = Labelled(d, list);
                    break;
                default:
                    var label = new Label { AutoSize = true };
                    updates.Add(() => label.Text = item.Label);
                    made = label;
                    break;
            }
            made.Name = item.Name;
            // Every control also follows Visible and Enabled; this closure is added after the
            // type-specific ones, so it runs after them.
            updates.Add(() => { made.Visible = item.Visible; made.Enabled = item.Enabled; });
            return made;
        }

        Control Labelled(RibbonControl item, Control input)
        {
            var row = new FlowLayoutPanel { AutoSize = true, WrapContents = false, Margin = Padding.Empty };
            var label = new Label { AutoSize = true, Anchor = AnchorStyles.Left };
            updates.Add(() => label.Text = item.Label);
            row.Controls.Add(label);
            row.Controls.Add(input);
            return row;
        }

        Button MenuButton(RibbonControl item, IList<RibbonControl> items, Action click)
        {
            var button = new Button { AutoSize = true };
            var menu = new ContextMenuStrip();
            button.Click += (s, e) =>
            {
                // The click, if there is one, is raised before the menu is built, so the entries
                // show the state it leaves behind.
                if (click != null) Raise(click);
                menu.Items.Clear();
                // The menu is rebuilt on each press from the items visible at that moment, and
                // only RibbonButton entries raise anything when chosen.
                foreach (RibbonControl inner in items.Where(i => i.Visible))
                {
                    var entry = new ToolStripMenuItem(inner.Label) { Enabled = inner.Enabled };
                    if (inner is RibbonButton b) entry.Click += (s2, e2) => Raise(b.PerformClick);
                    menu.Items.Add(entry);
                }
                // When no items are visible, nothing opens.
                if (menu.Items.Count > 0) menu.Show(button, new Point(0, button.Height));
            };
            // The ▾ mark appears whenever the control has items, whether they are visible or not.
            updates.Add(() => button.Text = item.Label + (items.Count > 0 ? " ▾" : ""));
            return button;
        }

        static void SetItems(ComboBox combo, IList<RibbonDropDownItem> items)
        {
            string[] labels = items.Select(i => i.Label ?? "").ToArray();
            // Unchanged labels skip the rebuild, because clearing Items would reset the selection
            // and text on every 300 ms tick.
            if (combo.Items.Cast<string>().SequenceEqual(labels)) return;
            combo.Items.Clear();
            combo.Items.AddRange(labels);
        }

        void Raise(Action action)
        {
            // The window refreshes right after the event instead of waiting up to 300 ms for the
            // timer.
            action();
            UpdateFromRibbon();
        }

        /// <summary>Shows the ribbon's current state, and the task panes that are visible.</summary>
        public void UpdateFromRibbon()
        {
            foreach (Action update in updates) update();
            foreach (CustomTaskPane pane in host.AddIn.Factory.TaskPaneCollections.SelectMany(c => c))
            {
                // A pane gets its box the first time it is seen visible, and hidden panes that
                // were never shown are skipped; the box takes the pane's width only at that point,
                // and the pane's control is moved into it to fill it.
                if (!panes.TryGetValue(pane, out Control shown))
                {
                    if (!pane.Visible) continue;
                    shown = new GroupBox { Text = pane.Title, Dock = DockStyle.Right, Width = pane.Width };
                    pane.Control.Dock = DockStyle.Fill;
                    shown.Controls.Add(pane.Control);
                    Controls.Add(shown);
                    panes[pane] = shown;
                }
                shown.Visible = pane.Visible;
            }
        }
    }
}
