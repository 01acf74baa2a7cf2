/*
 * A name dialog for saving a profile. It trims the typed name and rejects it if it is empty, if a
 * profile file of that name already exists in either profile directory, or if it contains a
 * character not allowed in file names. Only when every check passes does it store the name in
 * BPMNSave and set Result before closing. Cancel, Escape or any other close leaves BPMNSave null
 * and Result false.
 */
using System;

using System.IO;
using System.Windows.Interop;
using System.Windows;
using EABPMNVisioImporter.Common;
using System.Windows.Input;
using System.Windows.Controls;
using MahApps.Metro.Controls;
using Microsoft.Win32;


namespace EABPMNVisioImporter.Model
{
    /// <summary>
    /// Interaction logic for BPMNSaveAs.xaml
    /// </summary>
    public partial class BPMNSaveAs : MetroWindow
    {
        
        /// <summary>
        /// Filled only on a successful Add, with the same trimmed text that passed validation.
        /// </summary>
        public string BPMNSave;
        public bool Result;


        public BPMNSaveAs()
        {
            InitializeComponent();
            this.PreviewKeyDown += HandleEsc;
        }

        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                Close();
            }
        }


        /// <summary>
        /// The checks run in order and the first one that fails reports a message and returns
        /// false. For example " Sales " arrives as "Sales", and the duplicate check looks for
        /// VisioProfileDirPath + "Sales" + ProfileFileExtension and for the same name under
        /// UVisioProfileDirPath.
        /// </summary>
        public bool validation(string name)
        {
            try
            {
                if (name == string.Empty)
                {                    
                    EAVI.CallMessage(Session.ProductName, LanguageUtilities.GetStringValue("NOTIFY_NAME"), "OK");
                    return false;
                }
                if (File.Exists(Session.VisioProfileDirPath + name + Session.ProfileFileExtension) || File.Exists(Session.UVisioProfileDirPath + name + Session.ProfileFileExtension))
                {
                    EAVI.CallMessage(Session.ProductName, "Profile name '" + name + "' already exists!", "OK");
                    // The text box is cleared after a duplicate or bad-character failure but left
                    // as typed after an empty-name failure.
                    txtName.Text = string.Empty;
                    return false;
                }

                if (name.IndexOfAny(new char[] { ':', '*', '?', '\"', '<', '>', '|', '/', '\\' }) != -1)
                {
                    EAVI.CallMessage(Session.ProductName, "Unable to Save '" + name + "'.", "OK");
                    txtName.Text = string.Empty;
                    return false;
                }
                return true;
            }
            catch (Exception e)
            {
                ErrorLogs.LogException(e);
                return true;
            }
        }

        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Only space characters are trimmed, not tabs, so an entry of all spaces becomes
                // empty and fails the first check.
                if (this.validation(txtName.Text.TrimStart(' ').TrimEnd(' ')))
                {
                    BPMNSave = txtName.Text.TrimStart(' ').TrimEnd(' ');
                    Result = true;
                    Close();
                }             }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
