// Starts an Office add-in as its program would: OfficeHost <add-in> [document]. Prints the
// ribbon's controls with their state, then shows the ribbon until the window is closed.
using System;
using System.Linq;
using Microsoft.Office.Tools.Ribbon;

namespace OfficeHost
{
    public static class Program
    {
        /// <summary>
        /// WinForms, which this method starts, needs its UI thread in a single-threaded apartment.
        /// </summary>
        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: OfficeHost <add-in: " + string.Join(" | ", Host.Kinds.Keys) + "> [document]");
                // Exit code 2 marks a usage error, while a run that reaches the window's close
                // returns 0.
                return 2;
            }
            System.Windows.Forms.Application.EnableVisualStyles();
            // An unknown add-in name makes Host.Start throw, and nothing here catches it.
            Host host = Host.Start(args[0]);
            if (args.Length > 1) host.Open(args[1]);
            // Only ribbons that are RibbonBase are listed; other IRibbonExtension objects are
            // skipped, here and in the window.
            foreach (RibbonBase ribbon in host.Ribbons.OfType<RibbonBase>())
                foreach (RibbonTab tab in ribbon.Tabs)
                {
                    Console.WriteLine("[" + tab.Label + "]");
                    foreach (RibbonGroup group in tab.Groups)
                    {
                        Console.WriteLine("  " + group.Label + (group.Visible ? "" : " (hidden)"));
                        foreach (RibbonControl item in group.Items) Print(item, "    ");
                    }
                }
            // Run blocks until the window is closed, and Stop then gets the same ribbons that
            // Start returned.
            System.Windows.Forms.Application.Run(new RibbonWindow(host, args[0]));
            host.Stop();
            return 0;
        }

        static void Print(RibbonControl item, string indent)
        {
            // An edit box adds its text in quotes, a check box adds [x] or [ ], and any other
            // control adds nothing.
            string value = item is RibbonEditBox t ? " = \"" + t.Text + "\"" : item is RibbonCheckBox c ? (c.Checked ? " [x]" : " [ ]") : "";
            // Only the word Ribbon is cut from the type name, so a RibbonButton prints as Button.
            Console.WriteLine(indent + item.GetType().Name.Replace("Ribbon", "") + " " + item.Name + ": " + item.Label + value
                + (item.Enabled ? "" : " (disabled)") + (item.Visible ? "" : " (hidden)"));
            // Boxes, menus and split buttons print their inner controls recursively, two more
            // spaces deep per level.
            var items = item is RibbonBox b ? b.Items : item is RibbonMenu m ? m.Items : item is RibbonSplitButton s ? s.Items : null;
            if (items != null) foreach (RibbonControl inner in items) Print(inner, indent + "  ");
            if (item is RibbonComboBox combo) foreach (RibbonDropDownItem i in combo.Items) Console.WriteLine(indent + "  - " + i.Label);
            if (item is RibbonDropDown list) foreach (RibbonDropDownItem i in list.Items) Console.WriteLine(indent + "  - " + i.Label);
        }
    }
}
