// Stand-in for the Office add-in runtime's ribbon (Microsoft.Office.Tools.Ribbon): the ribbon, its
// tabs, groups and controls as plain objects with their properties and events. Nothing is drawn
// here; the host (examples/OfficeHost) shows them and calls the Perform… methods when the user acts,
// which raise the events as Office does. Setting a property in code raises no event, as in Office.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Tools.Ribbon
{
    public delegate void RibbonControlEventHandler(object sender, RibbonControlEventArgs e);
    public delegate void RibbonUIEventHandler(object sender, RibbonUIEventArgs e);

    public class RibbonControlEventArgs : EventArgs
    {
        public RibbonControlEventArgs(RibbonControl control) { Control = control; }
        public RibbonControl Control { get; }
    }

    public class RibbonUIEventArgs : EventArgs
    {
    }

    public enum RibbonButtonType { Button, ToggleButton }

    /// <summary>What an add-in's CreateRibbonExtensions answers: its ribbons.</summary>
    public interface IRibbonExtension
    {
    }

    public abstract class RibbonComponent
    {
        public string Name { get; set; }
        public object Tag { get; set; }
        public void SuspendLayout() { }
        public void ResumeLayout(bool performLayout) { }
        public void PerformLayout() { }
    }

    public abstract class RibbonControl : RibbonComponent
    {
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;
        public string Label { get; set; }
        public string ScreenTip { get; set; }
        public string SuperTip { get; set; }
    }

    public class RibbonTab : RibbonComponent
    {
        public string Label { get; set; }
        public bool Visible { get; set; } = true;
        public IList<RibbonGroup> Groups { get; } = new List<RibbonGroup>();
    }

    public class RibbonGroup : RibbonComponent
    {
        public string Label { get; set; }
        public bool Visible { get; set; } = true;
        public RibbonDialogLauncher DialogLauncher { get; set; }
        public IList<RibbonControl> Items { get; } = new List<RibbonControl>();
    }

    public class RibbonDialogLauncher : RibbonComponent
    {
        public event RibbonControlEventHandler Click;
        public void PerformClick() => Click?.Invoke(this, new RibbonControlEventArgs(null));
    }

    /// <summary>Stacks its items in a row or a column of a group.</summary>
    public class RibbonBox : RibbonControl
    {
        public IList<RibbonControl> Items { get; } = new List<RibbonControl>();
    }

    public class RibbonLabel : RibbonControl
    {
    }

    public class RibbonButton : RibbonControl
    {
        public Image Image { get; set; }
        public bool ShowImage { get; set; }
        public RibbonControlSize ControlSize { get; set; } = RibbonControlSize.RibbonControlSizeRegular;
        public event RibbonControlEventHandler Click;
        public void PerformClick() => Click?.Invoke(this, new RibbonControlEventArgs(this));
    }

    /// <summary>A button with a menu of items below it.</summary>
    public class RibbonSplitButton : RibbonButton
    {
        public RibbonButtonType ButtonType { get; set; }
        public IList<RibbonControl> Items { get; } = new List<RibbonControl>();
    }

    /// <summary>A menu of items.</summary>
    public class RibbonMenu : RibbonControl
    {
        public Image Image { get; set; }
        public bool ShowImage { get; set; }
        public RibbonControlSize ControlSize { get; set; } = RibbonControlSize.RibbonControlSizeRegular;
        public IList<RibbonControl> Items { get; } = new List<RibbonControl>();
    }

    /// <summary>Clicking toggles Checked, then raises Click.</summary>
    public class RibbonCheckBox : RibbonControl
    {
        public bool Checked { get; set; }
        public event RibbonControlEventHandler Click;
        public void PerformClick()
        {
            Checked = !Checked;
            Click?.Invoke(this, new RibbonControlEventArgs(this));
        }
    }

    public class RibbonEditBox : RibbonControl
    {
        public string Text { get; set; }
        public string SizeString { get; set; }
        public int MaxLength { get; set; }
        public event RibbonControlEventHandler TextChanged;
        /// <summary>The user enters a text.</summary>
        public void PerformTextChanged(string text)
        {
            Text = text;
            TextChanged?.Invoke(this, new RibbonControlEventArgs(this));
        }
    }

    /// <summary>An edit box with a list of items to pick its text from.</summary>
    public class RibbonComboBox : RibbonEditBox
    {
        public IList<RibbonDropDownItem> Items { get; } = new List<RibbonDropDownItem>();
    }

    public class RibbonDropDownItem
    {
        public string Label { get; set; }
        public object Tag { get; set; }
        public Image Image { get; set; }
        public string ScreenTip { get; set; }
        public string SuperTip { get; set; }
    }

    /// <summary>A list to pick one item from.</summary>
    public class RibbonDropDown : RibbonControl
    {
        private RibbonDropDownItem selected;
        private bool picked;

        public IList<RibbonDropDownItem> Items { get; } = new List<RibbonDropDownItem>();

        /// <summary>
        /// The item picked or set (null once set to null); the first item while none is, or when
        /// the one picked is no longer in the list.
        /// </summary>
        public RibbonDropDownItem SelectedItem
        {
            get => picked && (selected == null || Items.Contains(selected)) ? selected : Items.FirstOrDefault();
            set { selected = value; picked = true; }
        }

        public int SelectedItemIndex
        {
            get => Items.IndexOf(SelectedItem);
            set => SelectedItem = Items[value];
        }

        public event RibbonControlEventHandler SelectionChanged;
        /// <summary>The user picks an item.</summary>
        public void PerformSelectionChanged(RibbonDropDownItem item)
        {
            SelectedItem = item;
            SelectionChanged?.Invoke(this, new RibbonControlEventArgs(this));
        }
    }

    /// <summary>Creates the ribbon's parts, and knows the ribbons made with it.</summary>
    public class RibbonFactory
    {
        internal List<RibbonBase> Ribbons { get; } = new List<RibbonBase>();

        public RibbonTab CreateRibbonTab() => new RibbonTab();
        public RibbonGroup CreateRibbonGroup() => new RibbonGroup();
        public RibbonDialogLauncher CreateRibbonDialogLauncher() => new RibbonDialogLauncher();
        public RibbonBox CreateRibbonBox() => new RibbonBox();
        public RibbonLabel CreateRibbonLabel() => new RibbonLabel();
        public RibbonButton CreateRibbonButton() => new RibbonButton();
        public RibbonSplitButton CreateRibbonSplitButton() => new RibbonSplitButton();
        public RibbonMenu CreateRibbonMenu() => new RibbonMenu();
        public RibbonCheckBox CreateRibbonCheckBox() => new RibbonCheckBox();
        public RibbonEditBox CreateRibbonEditBox() => new RibbonEditBox();
        public RibbonComboBox CreateRibbonComboBox() => new RibbonComboBox();
        public RibbonDropDown CreateRibbonDropDown() => new RibbonDropDown();
        public RibbonDropDownItem CreateRibbonDropDownItem() => new RibbonDropDownItem();
    }

    /// <summary>Base of an add-in's ribbon class; its designer half fills Tabs and wires the events.</summary>
    public class RibbonBase : Component, IRibbonExtension
    {
        public RibbonBase(RibbonFactory factory)
        {
            Factory = factory;
            factory.Ribbons.Add(this);
        }

        public RibbonFactory Factory { get; }
        public string Name { get; set; }
        public string RibbonType { get; set; }
        public IList<RibbonTab> Tabs { get; } = new List<RibbonTab>();

        public event RibbonUIEventHandler Load;
        public event EventHandler Close;

        public void SuspendLayout() { }
        public void ResumeLayout(bool performLayout) { }
        public void PerformLayout() { }

        /// <summary>Office has loaded the ribbon.</summary>
        public void PerformLoad() => Load?.Invoke(this, new RibbonUIEventArgs());
        /// <summary>Office closes the ribbon.</summary>
        public void PerformClose() => Close?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>Base of an add-in's generated ThisRibbonCollection (Globals.Ribbons).</summary>
    public class RibbonCollectionBase
    {
        private readonly RibbonFactory factory;

        protected RibbonCollectionBase(RibbonFactory factory) { this.factory = factory; }

        protected T GetRibbon<T>() where T : RibbonBase => factory.Ribbons.OfType<T>().FirstOrDefault();
    }
}
