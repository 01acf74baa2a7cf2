using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Enterprise.Tests
{
    /// <summary>
    /// Answers the dialogs a job opens, as the user would: while the action runs, a timer on the
    /// UI thread hands every newly shown form to the answer, which reads it and clicks or closes it.
    /// </summary>
    static class Ui
    {
        public static List<Form> Run(Action action, Func<Form, bool> answer)
        {
            var seen = new List<Form>();
            var done = new HashSet<Form>();
            var timer = new Timer { Interval = 150 };
            // The answer runs outside the tick, so that the timer still ticks in a dialog the answer opens.
            timer.Tick += (s, e) =>
            {
                Form f = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Visible && !done.Contains(x));
                if (f == null) return;
                if (!seen.Contains(f)) seen.Add(f);
                done.Add(f);
                f.BeginInvoke(new Action(() => { if (!answer(f)) done.Remove(f); }));
            };
            timer.Start();
            try { action(); }
            finally { timer.Stop(); timer.Dispose(); }
            return seen;
        }

        /// <summary>Every text shown in the form and its controls (a message box draws its message itself).</summary>
        public static string Texts(Control c) =>
            c.Text + "\n" + c.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(c)
            + string.Join("\n", c.Controls.Cast<Control>().Select(Texts));

        public static T Find<T>(Control c, Func<T, bool> match = null) where T : Control =>
            c.Controls.Cast<Control>().Select(x => x as T != null && (match == null || match((T)x)) ? (T)x : Find(x, match))
                .FirstOrDefault(x => x != null);

        /// <summary>The tree's nodes, each before its children.</summary>
        public static IEnumerable<TreeNode> Nodes(TreeNodeCollection nodes) =>
            nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(Nodes(n.Nodes)));

        /// <summary>Picks the files in an open-file dialog; false when the form is no file dialog.</summary>
        public static bool ChooseFiles(Form f, params string[] paths)
        {
            var name = Find<ComboBox>(f, c => c.DropDownStyle != ComboBoxStyle.DropDownList);
            var open = Find<Button>(f, b => b.Text == "Open");
            if (name == null || open == null) return false;
            name.Text = string.Join(" ", paths.Select(p => "\"" + p + "\""));
            open.PerformClick();
            return true;
        }

        public static string Data(string file) =>
            System.IO.Path.GetFullPath(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../data", file));

        /// <summary>The user guide the install step puts in the machine's folder, and the address of one of its topics.</summary>
        public static readonly string GuidePage = EAWordImporter.Globals.HelpDirPath.Replace('\\', '/') + "index.html";
        public static string GuideTopic(string topic) => "file:///" + (GuidePage + "#" + topic).Replace(" ", "%20");

        /// <summary>Clicks the "?" of the form's title bar.</summary>
        public static void HelpButton(Form f) =>
            typeof(Form).GetMethod("OnHelpButtonClicked", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, new object[] { new System.ComponentModel.CancelEventArgs() });

        /// <summary>Runs the action with a desktop opener that records what it is handed; returns that.</summary>
        public static string Opened(Action action)
        {
            string folder = System.IO.Directory.CreateDirectory(System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            string opened = System.IO.Path.Combine(folder, "opened"), opener = System.IO.Path.Combine(folder, "xdg-open");
            System.IO.File.WriteAllText(opener, "#!/bin/sh\necho \"$1\" > " + opened + "\n");
            Mono.Unix.Native.Syscall.chmod(opener, Mono.Unix.Native.FilePermissions.ACCESSPERMS);
            string path = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", folder + ":" + path);
            try
            {
                action();
                for (int i = 0; i < 50 && !System.IO.File.Exists(opened); i++) System.Threading.Thread.Sleep(100);
            }
            finally { Environment.SetEnvironmentVariable("PATH", path); }
            return System.IO.File.Exists(opened) ? System.IO.File.ReadAllText(opened).Trim() : null;
        }

        public static bool PerformClickAndTrue(this Button b) { b.PerformClick(); return true; }

        /// <summary>Closes the form after reading it.</summary>
        public static bool Close(Form f) { f.Close(); return true; }
    }
}
