/*
 * Shows a fixed-size window saying a newer version exists, with both versions, the change log and
 * a clickable download URL. The window beeps when it loads.
 */
using System;
using System.Drawing;
using System.Media;
using System.Windows.Forms;

namespace PelsaLin.AppManager.Client.GUI {
    /// <summary>
    /// Form to notify the user of a new version available
    /// </summary>
    public partial class frmNewVersion : Form {
        public frmNewVersion(string applicationName, string yourVersion, string latestVersion, string changeLog, string url) {
            InitializeComponent();
            // Setting the minimum and maximum size to the designed size stops the form from being
            // resized.
            this.MaximumSize = this.Size;
            this.MinimumSize = this.Size;
            this.Text = applicationName + ": NEW VERSION AVAILABLE !";
            lblNewVersionDetected.Text += "\n\r" + applicationName;
            lblNewVersionDetected.TextAlign = ContentAlignment.MiddleCenter;
            txtYourVersion.Text = "v" + yourVersion;
            txtLatestVersion.Text = "v" + latestVersion;
            lnkDownload.Text = url;
            // The link covers the whole URL text and carries the URL as its LinkData. A null url
            // throws here.
            lnkDownload.Links.Add(0, url.Length, url);
            txtChangeLog.Text = changeLog;
        }

        private void frmNewVersion_Load(object sender, EventArgs e) {
            SystemSounds.Beep.Play();
        }

        private void butClose_Click(object sender, EventArgs e) {
            this.Close();
        }

        private void lnkDownload_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            Uri uri;
            // Only absolute http or https addresses are opened. Any other value does nothing.
            if (Uri.TryCreate(e.Link.LinkData.ToString(), UriKind.Absolute, out uri) &&
                (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
                System.Diagnostics.Process.Start(uri.AbsoluteUri);
        }
    }
}
