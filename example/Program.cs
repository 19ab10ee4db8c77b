// The library's one short example: it plays the part of a program that uses these parts.
using System;
using System.Threading;
using System.Windows.Forms;
using PelsaLin.AppManager.Client;
using PelsaLin.AppManager.Client.GUI;
using PelsaLin.Framework.Common.Validation;
using PelsaLin.NRatings.RRDomain;

namespace PelsaLin.Example {
    public static class Program {
        /// <summary>
        /// Windows Forms needs a single-threaded apartment for the dialog shown at the end.
        /// </summary>
        [STAThread]
        public static int Main(string[] args) {
            // Exit codes stay distinct: 1 for bad arguments, 2 for a failed check, 0 otherwise.
            if (args.Length != 2) {
                Console.WriteLine("usage: PelsaLin.Example.exe <product GUID> <running version>");
                return 1;
            }
            ShowRaceResultStates();
            return CheckForNewRelease(args[0], args[1]);
        }

        private static void ShowRaceResultStates() {
            Season season = new Season { Id = 1, Name = "2010" };
            Race race = new Race { Id = 1, RaceName = "Daytona 500", RaceDate = new DateTime(2010, 2, 14), RRRaceID = "R1" };
            RaceResult winner = new RaceResult { Id = 1, DriverId = 1, FinishPosition = 1 };
            RaceResult runnerUp = new RaceResult { Id = 2, DriverId = 2, FinishPosition = 2 };
            season.Races.Add(race);
            race.RaceResults.Add(winner);
            race.RaceResults.Add(runnerUp);
            // Accepting changes after the graph is built resets the tracked states, so the single
            // edit below is the only change the printout shows.
            season.AcceptAllChanges();

            // An edit to a scalar on an accepted entity marks that entity Modified, while the race
            // that holds it keeps its own state.
            runnerUp.FinishPosition = 3;

            Console.WriteLine("Season " + season.Name + ": " + season.ChangeTracker.State);
            Console.WriteLine("Race " + race.RaceName + ": " + race.ChangeTracker.State);
            foreach (RaceResult result in race.RaceResults)
                Console.WriteLine("Result of driver " + result.DriverId + ", finished " + result.FinishPosition + ": " + result.ChangeTracker.State);
        }

        private static int CheckForNewRelease(string productGUID, string currentVersion) {
            ValidatedResult<ReleasesInfo> check = null;
            // A ManualResetEvent stays set once signalled, so WaitOne returns even if the handler
            // runs before the wait begins.
            ManualResetEvent finished = new ManualResetEvent(false);
            ApplicationManager manager = new ApplicationManager();
            manager.NewReleaseCheckFinished += (sender, e) => {
                check = e.ArgObject;
                finished.Set();
            };
            manager.GetReleasesInfo(productGUID, currentVersion);
            // The wait has no time limit, so the program stays here until NewReleaseCheckFinished
            // is raised.
            finished.WaitOne();

            // A failed check, such as a product GUID that does not parse or no server listening,
            // comes back in Exception rather than being thrown.
            if (check.Exception != null) {
                Console.WriteLine("Release check failed: " + check.Exception);
                return 2;
            }
            // A null ReturnObject with no exception means there is no newer release.
            if (check.ReturnObject == null) {
                Console.WriteLine("up to date");
                return 0;
            }
            ReleasesInfo info = check.ReturnObject;
            Console.WriteLine("New version " + info.LatestVersion + " at " + info.AppURL);
            // Application.Run shows the dialog and returns once it is closed; its close button
            // disposes the form.
            Application.Run(new frmNewVersion("NRatings", currentVersion, info.LatestVersion, info.ChangeLog, info.AppURL));
            return 0;
        }
    }
}
