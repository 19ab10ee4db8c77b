/*
 * Holds a release check's outcome: newest version, combined change log, download URL.
 */
using System;

namespace PelsaLin.AppManager.Client {
    public class ReleasesInfo {
        public String LatestVersion {
            get; set;
        }

        public String ChangeLog {
            get; set;
        }

        public String AppURL {
            get; set;
        }
    }
}
