/*
 * Builds the new-release dialog with known values and checks what each control shows, that the
 * download link carries the URL as its data, and that the close button disposes the form.
 */
using System.Windows.Forms;
using PelsaLin.AppManager.Client.GUI;
using Xunit;

namespace PelsaLin.Tests
{
    // Job 2: the dialog that tells the user of a new release.
    public class NewVersionDialogTests
    {
        [Fact]
        public void DialogShowsTheReleaseAndCloseClosesIt()
        {
            const string url = "http://www.vendor.example/software/nratings";
            // Versions are passed without a prefix; the dialog adds "v" and shows the change log
            // as given.
            var form = new frmNewVersion("NRatings", "1.0.0", "1.10.0", "- Loop data import\n", url);
            form.Show();

            Assert.Equal("NRatings: NEW VERSION AVAILABLE !", form.Text);
            Assert.EndsWith("NRatings", form.Controls["lblNewVersionDetected"].Text);
            Assert.Equal("v1.0.0", form.Controls["txtYourVersion"].Text);
            Assert.Equal("v1.10.0", form.Controls["txtLatestVersion"].Text);
            Assert.Equal("- Loop data import\n", form.Controls["txtChangeLog"].Text);
            var link = (LinkLabel)form.Controls["lnkDownload"];
            Assert.Equal(url, link.Text);
            // The link label must hold exactly one link, whose data is the URL, so that a click
            // has a single target.
            Assert.Single(link.Links);
            Assert.Equal(url, link.Links[0].LinkData);

            ((Button)form.Controls["butClose"]).PerformClick();

            // Closing disposes the form rather than only hiding it.
            Assert.True(form.IsDisposed);
        }
    }
}
