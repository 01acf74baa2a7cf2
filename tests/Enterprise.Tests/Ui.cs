using System;
using System.Collections.Generic;
using System.Linq;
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
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Reverse().ToList())
                {
                    if (!f.Visible || done.Contains(f)) continue;
                    if (!seen.Contains(f)) seen.Add(f);
                    if (answer(f)) done.Add(f);
                    break;
                }
            };
            timer.Start();
            try { action(); }
            finally { timer.Stop(); timer.Dispose(); }
            return seen;
        }

        /// <summary>Every text shown in the form and its controls.</summary>
        public static string Texts(Control c) =>
            c.Text + "\n" + string.Join("\n", c.Controls.Cast<Control>().Select(Texts));

        public static T Find<T>(Control c, Func<T, bool> match = null) where T : Control =>
            c.Controls.Cast<Control>().Select(x => x as T != null && (match == null || match((T)x)) ? (T)x : Find(x, match))
                .FirstOrDefault(x => x != null);

        /// <summary>Closes the form after reading it.</summary>
        public static bool Close(Form f) { f.Close(); return true; }
    }
}
