using System;

using System.Reflection;
using System.IO;
using System.Windows.Interop;
using System.Windows;
using EABPMNVisioImporter.Common;
using System.Windows.Input;
using System.Windows.Controls;
using MahApps.Metro.Controls;


namespace EABPMNVisioImporter.Model
{
    /// <summary>
    /// Interaction logic for About.xaml
    /// </summary>
    public partial class About : MetroWindow
    {
        /// <summary>
        /// constructor.
        /// </summary>
        /// <param name="nTrialDays">Remaining trial days</param>
        public About(int nTrialDays)
        {
            // The label and text controls below are declared in About.xaml, so they exist only
            // after InitializeComponent has run.
            InitializeComponent();
            productName.Content = this.GetAssemblyProduct();
            string title = string.Format(AssemblyTitle);
            Version.Content = string.Format("Version {0}", AssemblyVersion);
            addin.Content = string.Format(AssemblyTitle);
            copyRight.Content = AssemblyCopyright;
            companyName.Content = AssemblyCompany;
            txtDescription.Text = AssemblyDescription;
            // A value of -1 marks a full licence; any positive number is the count of trial days
            // left, and zero or any other negative value is shown as an invalid licence.
            if (nTrialDays == -1)
            {
                license.Content = "Licensed User";
            }
            else if (nTrialDays > 0)
            {
                license.Content = string.Format("Trial Version: {0} days remaining", nTrialDays);
            }
            else
            {
                license.Content = "Invalid License";
            }
            // PreviewKeyDown is a tunnelling event, so the window sees Escape before a focused
            // child such as the read-only description box can handle it.
            this.PreviewKeyDown += HandleEsc;
        }

        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                Close();
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// Get.
        /// </summary>
        /// <returns>Returns assembly product.</returns>
        public string GetAssemblyProduct()
        {
            // Passing false skips inherited attributes; when the attribute is absent the method
            // returns an empty string rather than null, so the label never shows null.
            object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyProductAttribute), false);
            if (attributes.Length == 0)
            {
                return "";
            }

            return ((AssemblyProductAttribute)attributes[0]).Product;
        }

        /// <summary>
        /// Gets the version of the executing assembly together with the installed version bit.
        /// </summary>
        public string AssemblyVersion
        {
            get
            {
                string vrsn = EAWordImporter.CommonUtilities.GetInstalledVersionBit();
                return Assembly.GetExecutingAssembly().GetName().Version.ToString()+" - ("+vrsn+")";
            }
        }

        /// <summary>
        /// Get.
        /// </summary>
        /// <returns>Returns assembly description.</returns>
        public string AssemblyDescription
        {
            get
            {
                // This follows the same rule as the product lookup: with no attribute the text box
                // gets an empty string.
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false);
                if (attributes.Length == 0)
                {
                    return "";
                }

                return ((AssemblyDescriptionAttribute)attributes[0]).Description;
            }
        }

        /// <summary>
        /// Get.
        /// </summary>
        /// <returns>Returns assembly copyright.</returns>
        public string AssemblyCopyright
        {
            get
            {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
                if (attributes.Length == 0)
                {
                    return "";
                }

                return ((AssemblyCopyrightAttribute)attributes[0]).Copyright;
            }
        }

        /// <summary>
        /// Get.
        /// </summary>
        /// <returns>Returns assembly company.</returns>
        public string AssemblyCompany
        {
            get
            {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);

                if (attributes.Length == 0)

                {

                    return "";

                }

                return ((AssemblyCompanyAttribute)attributes[0]).Company;

            }

        }


        /// <summary>
        /// Gets the title information for the file containing the manifest,
        /// or the first file in the assembly if no manifest is present.
        /// </summary>
        public string AssemblyTitle
        {
            // Only an empty title falls back to the file name. CodeBase is a file URI, and
            // GetFileNameWithoutExtension keeps just the last path segment without its extension.
            get
            {
                // Get all Title attributes on this assembly
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
                // If there is at least one Title attribute
                if (attributes.Length > 0)
                {
                    // Select the first one
                    AssemblyTitleAttribute titleAttribute = (AssemblyTitleAttribute)attributes[0];
                    // If it is not an empty string, return it
                    if (titleAttribute.Title != "")
                        return titleAttribute.Title;
                }
                // If there was no Title attribute, or if the Title attribute was the empty string, return the .exe name
                return Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().CodeBase);
            }

        }
    }
}
