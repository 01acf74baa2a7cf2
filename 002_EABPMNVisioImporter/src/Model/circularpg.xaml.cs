/*
 * Shows the progress of an import in a window and lets the user abort it. The constructor creates
 * an Importer as the window's data context. Each change to the summary text box copies its last
 * line into a rich text box, coloured by keywords, and "Completed" or "Aborted" lines swap which
 * of Close and Abort is enabled. Aborting, from the button or by closing the window, asks for
 * confirmation and then requests cancellation of the Importer's background worker.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;

using MahApps.Metro.Controls;
using EABPMNVisioImporter.Common;

namespace EABPMNVisioImporter.Model
{
    /// <summary>
    /// Interaction logic for circularpg.xaml
    /// </summary>
    public partial class Circularpg : MetroWindow
    {
        private Importer mVM;
        /// <summary>
        /// Each summary line becomes one paragraph of this document, so the rich text box only
        /// grows while the window is open.
        /// </summary>
        FlowDocument mcFlowDoc = new FlowDocument();

        public Circularpg(Globals gb)
        {
            InitializeComponent();
            RtxtSummary.Document = mcFlowDoc;
            // Close stays disabled until the import ends or an abort is confirmed.
            btnClose.IsEnabled = false;
            btnAbort.IsEnabled = true;
            mVM = new Importer(gb);
            this.DataContext = mVM;
           PreviewKeyDown += new KeyEventHandler(HandleEsc);
        }

        private void HandleEsc(object sender, KeyEventArgs e)
        {
            // Close raises the Closing event, so Escape goes through the same abort confirmation
            // as the window's close box.
            if (e.Key == Key.Escape) { Close(); }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        public void txtSummary_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                BrushConverter bc = new BrushConverter();
                // Only the text after the last newline is copied. For example, "Reading\nImport
                // Completed" adds "Import Completed", colours it green and enables Close. Every
                // text change appends a paragraph, even when the last line is unchanged.
                string line = txtSummary.Text.Split('\n').LastOrDefault();
                Paragraph paragraph = new Paragraph();
                paragraph.LineHeight = 10;
                paragraph.Inlines.Add(new Run(line));
                RtxtSummary.Document.Blocks.Add(paragraph);
                if (line != "\n")
                    {
                    if (line.Contains("Success") || line.Contains("Completed"))
                    {
                        paragraph.Foreground = (Brush)bc.ConvertFrom("#FF008000");
                    }
                    else
                    if (line.Contains("Failed") || line.Contains("Aborted") || line.Contains("No Objects were found in this diagram"))
                    {
                        // Failure lines are shown in opaque red.
                        paragraph.Foreground = (Brush)bc.ConvertFrom("#FFFF0000");
                    }
                }
                if (line.Contains("Aborted") || line.Contains("Completed"))
                {
                    btnClose.IsEnabled = true;
                    btnAbort.IsEnabled = false;
                }
                RtxtSummary.ScrollToEnd();
            }
            catch (Exception ex)
            { ErrorLogs.LogException(ex); }
        }

        private void btnAbort_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (EAVI.CallMessage(Session.ProductName, LanguageUtilities.GetStringValue("ABORT_CONFIRMATION"), "Hidden"))
                {
                    ErrorLogs.ImportLog("Aborting process start");
                    // BackgroundWorker.CancelAsync throws InvalidOperationException unless
                    // cancellation support is switched on first.
                    mVM.Worker.WorkerSupportsCancellation = true;
                    mVM.Worker.CancelAsync();
                    btnClose.IsEnabled = true;
                    btnAbort.IsEnabled = false;
                }
            }
            catch (Exception ex)
            { ErrorLogs.LogException(ex); }
        }

        /// <summary>
        /// WorkerSupportsCancellation doubles as the "abort already requested" flag: while it is
        /// false and the import is still running, closing is refused and only confirms an abort;
        /// once an abort was confirmed here or via btnAbort, or the import ended, the next close
        /// goes through.
        /// </summary>
        private void Circularpg1_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                if (!mVM.Worker.WorkerSupportsCancellation && btnAbort.IsEnabled)
                {
                    if (EAVI.CallMessage(Session.ProductName, LanguageUtilities.GetStringValue("ABORT_CONFIRMATION"), "Hidden"))
                    {
                        mVM.Worker.WorkerSupportsCancellation = true;
                        mVM.Worker.CancelAsync();
                        btnClose.IsEnabled = true;
                        btnAbort.IsEnabled = false;
                    }
                    // The close is cancelled even after an abort is confirmed, so the window stays
                    // open to show the abort result. The next close then goes through.
                    e.Cancel = true;
                }
                else
                {
                    e.Cancel = false;
                }
            }
            catch (Exception ex)
            { ErrorLogs.LogException(ex); }
        }        
    }
}
