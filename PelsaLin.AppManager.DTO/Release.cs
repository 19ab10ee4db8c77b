/*
 * Mutable data carrier for one release, linking an Application and a ReleaseType object and
 * holding change-log entries, with no logic of its own.
 */
using System;
using System.Collections.Generic;

namespace PelsaLin.AppManager.DTO {
    public class Release {
        public int ID { get; set; }
        public Application Application { get; set; }
        public string Version { get; set; }
        public DateTime VersionDate { get; set; }
        public ReleaseType ReleaseType { get; set; }
        public DateTime ReleaseDate { get; set; }
        /// <summary>
        /// Not initialized here, so it stays null until a caller assigns a list.
        /// </summary>
        public List<ReleaseChangeLog> ReleaseChanges { get; set; }
    }
}
