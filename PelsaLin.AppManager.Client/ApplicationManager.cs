/*
 * Asks the service for the releases newer than a given version and reports the result through one
 * event. GetReleasesInfo builds a client from WCFConfig's binding and address, hooks the
 * completion handler and starts the async call. The handler closes or aborts the client and turns
 * the release list into a ReleasesInfo. Every path ends in OnCheckingFinished. Failures are not
 * thrown; they are stored in the result's Exception. A null or empty list gives a result whose
 * ReturnObject is never set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Forms;
using PelsaLin.AppManager.Client.AppManagerService;
using PelsaLin.AppManager.DTO;
using PelsaLin.Framework.Common.EventHandling;
using PelsaLin.Framework.Common.Validation;

namespace PelsaLin.AppManager.Client {
    public class ApplicationManager {
        public event EventHandler<EventArgs<ValidatedResult<ReleasesInfo>>> NewReleaseCheckFinished;

        /// <summary>
        /// If strGUID is malformed, the Guid constructor throws inside the try. In that case the
        /// event fires before this method returns; otherwise it fires later from the completion
        /// handler.
        /// </summary>
        public void GetReleasesInfo(String strGUID, String currentVersion) {
            AppManagerServiceClient appManClient = null;
            try {
                appManClient = new AppManagerServiceClient(WCFConfig.GetBasicHTTPBinding(),
                                                           WCFConfig.GetRemoteAddress());
                appManClient.GetNewReleasesCompleted += appManClient_GetNewReleasesCompleted;
                appManClient.GetNewReleasesAsync(new Guid(strGUID), currentVersion);
            } catch (Exception ex) {
                // The client is null here if its constructor was what threw.
                if (appManClient != null)
                    appManClient.Abort();
                ValidatedResult<ReleasesInfo> result = new ValidatedResult<ReleasesInfo>();
                result.Exception = ex;
                OnCheckingFinished(result);
            }
        }

        private void appManClient_GetNewReleasesCompleted(object sender, GetNewReleasesCompletedEventArgs e) {
            AppManagerServiceClient appManClient = (AppManagerServiceClient)sender;
            ValidatedResult<ReleasesInfo> result = new ValidatedResult<ReleasesInfo>();
            // A failed call leaves the channel faulted, so it is aborted rather than closed.
            if (e.Error != null) {
                appManClient.Abort();
                result.Exception = e.Error;
            } else {
                try {
                    // If Close throws, the catch below aborts the client and reports the
                    // exception, and no ReleasesInfo is built.
                    appManClient.Close();
                    List<Release> releases = e.Result;
                    if (releases != null && releases.Count > 0) {
                        ReleasesInfo info = new ReleasesInfo();
                        String version = null;
                        String changeLog = "";
                        String appURL = null;


                        // LatestVersion is the first element's version, so it depends on the order
                        // in which the service returns the list.
                        version = releases[0].Version;

                        foreach (Release release in releases) {
                            // Only the first release's Application URL is kept.
                            if (appURL == null)
                                appURL = release.Application.URL;

                            // For a release with Version "2.1" and ReleaseType Name "Major", this
                            // adds "v2.1   (<short date>, Major)". Its change lines follow, each
                            // starting with "- ", and then a blank line.
                            changeLog += "v" + release.Version + "   (" + release.VersionDate.ToShortDateString() +
                                         ", " + release.ReleaseType.Name + ")\n";

                            // Change entries are listed in ascending Sequence order.
                            foreach (ReleaseChangeLog log in release.ReleaseChanges.OrderBy(cl => cl.Sequence))
                                changeLog += "- " + log.LogText + "\n";

                            changeLog += "\n";
                        }

                        info.LatestVersion = version;
                        info.ChangeLog = changeLog;
                        info.AppURL = appURL;
                        result.ReturnObject = info;
                    }
                } catch (Exception ex) {
                    appManClient.Abort();
                    result.Exception = ex;
                }
            }

            OnCheckingFinished(result);
        }

        private void OnCheckingFinished(ValidatedResult<ReleasesInfo> result) {
            if (NewReleaseCheckFinished != null)
                NewReleaseCheckFinished(this, new EventArgs<ValidatedResult<ReleasesInfo>>(result));
        }
    }
}
