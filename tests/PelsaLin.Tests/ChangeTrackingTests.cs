/*
 * Checks that each entity records its own state. Accepting changes from one entity resets every
 * entity linked to it, and later edits mark entities Modified while keeping the value from before
 * the first edit. Collection edits are logged on the owning entity, deletion breaks links, and
 * keys are fixed once tracked. All of this survives a DataContractSerializer round trip.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using PelsaLin.NRatings.RRDomain;
using Xunit;

namespace PelsaLin.Tests
{
    // Jobs 4 and 5: entities record their own changes, and a tracked graph travels with them.
    public class ChangeTrackingTests
    {
        [Fact]
        public void AcceptAllChangesReachesTheWholeGraph()
        {
            var series = new Series { Id = 1 };
            var season = new Season { Id = 2 };
            var race = new Race { Id = 3 };
            var result = new RaceResult { Id = 4, Driver = new Driver { Id = 5 } };
            var loop = new LoopData { Id = 6 };
            series.Seasons.Add(season);
            season.Races.Add(race);
            race.RaceResults.Add(result);
            race.LoopDatas.Add(loop);

            // The call is made on the race in the middle of the graph, not on the root, so the
            // walk must follow links both upward to the series and downward to the driver and loop
            // data.
            race.AcceptAllChanges();

            foreach (IObjectWithChangeTracker entity in new IObjectWithChangeTracker[] { series, season, race, result, result.Driver, loop })
            {
                Assert.Equal(ObjectState.Unchanged, entity.ChangeTracker.State);
                Assert.True(entity.ChangeTracker.ChangeTrackingEnabled);
            }
        }

        [Fact]
        public void EditMarksModifiedAndKeepsTheFirstOriginalValue()
        {
            var result = new RaceResult { DriverId = 1 };
            result.DriverId = 2;
            // Before acceptance the entity is new: an edit leaves it Added and stores no original
            // value.
            Assert.Equal(ObjectState.Added, result.ChangeTracker.State);
            Assert.Empty(result.ChangeTracker.OriginalValues);

            result.AcceptAllChanges();
            result.DriverId = 3;
            // After two edits, the stored original is 2, the accepted value, not 3, so only the
            // first change to a property is remembered.
            result.DriverId = 4;

            Assert.Equal(ObjectState.Modified, result.ChangeTracker.State);
            Assert.Equal(2, result.ChangeTracker.OriginalValues["DriverId"]);
        }

        [Fact]
        public void CollectionChangesAreRecordedAndARemovalCancelsAnAddition()
        {
            var race = new Race();
            var kept = new RaceResult();
            race.RaceResults.Add(kept);
            race.AcceptAllChanges();
            // The collection logs are read from the race's tracker, keyed by property name.
            var tracker = race.ChangeTracker;

            var added = new RaceResult();
            race.RaceResults.Add(added);
            Assert.Contains(added, tracker.ObjectsAddedToCollectionProperties["RaceResults"]);
            // A child added to a tracked parent has tracking turned on as well.
            Assert.True(added.ChangeTracker.ChangeTrackingEnabled);

            // Removing an entity that was added since acceptance cancels the addition, and the key
            // goes once its list is empty.
            race.RaceResults.Remove(added);
            Assert.False(tracker.ObjectsAddedToCollectionProperties.ContainsKey("RaceResults"));

            race.RaceResults.Remove(kept);
            // An entity that was present at acceptance is logged as removed instead.
            Assert.Contains(kept, tracker.ObjectsRemovedFromCollectionProperties["RaceResults"]);
        }

        [Fact]
        public void DeletedReleasesTheLinks()
        {
            var race = new Race();
            var result = new RaceResult { Driver = new Driver { Id = 1 } };
            race.RaceResults.Add(result);
            race.AcceptAllChanges();

            // Setting Deleted directly also detaches the result: its Race and Driver become null
            // and the race's collection loses it.
            result.ChangeTracker.State = ObjectState.Deleted;

            Assert.Equal(ObjectState.Deleted, result.ChangeTracker.State);
            Assert.Null(result.Race);
            Assert.Null(result.Driver);
            Assert.Empty(race.RaceResults);
        }

        [Fact]
        public void KeyChangeIsRefusedOnceTracked()
        {
            var race = new Race { Id = 1 };
            // The key may change freely before acceptance; afterwards, setting a new Id throws
            // InvalidOperationException.
            race.Id = 2;
            race.AcceptAllChanges();

            Assert.Throws<InvalidOperationException>(() => race.Id = 3);
        }

        [Fact]
        public void TrackedGraphSurvivesDataContractSerializer()
        {
            var season = new Season { Id = 1, Name = "2010" };
            var race = new Race { Id = 2 };
            var result = new RaceResult { Id = 3, DriverId = 1 };
            season.Races.Add(race);
            race.RaceResults.Add(result);
            race.AcceptAllChanges();
            result.DriverId = 9;
            // The graph now holds one modified result and one result added to the race's
            // collection, so the copy has both kinds of change to carry.
            race.RaceResults.Add(new RaceResult { Id = 4 });

            var serializer = new DataContractSerializer(typeof(Race));
            Race copy;
            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, race);
                // The stream is rewound so that ReadObject reads from the start.
                stream.Position = 0;
                copy = (Race)serializer.ReadObject(stream);
            }

            Assert.Equal("2010", copy.Season.Name);
            Assert.Equal(2, copy.RaceResults.Count);
            var resultCopy = copy.RaceResults[0];
            // Back references must resolve to the same deserialized object, not to a second copy
            // of the race.
            Assert.Same(copy, resultCopy.Race);
            Assert.Equal(ObjectState.Modified, resultCopy.ChangeTracker.State);
            Assert.Equal(1, resultCopy.ChangeTracker.OriginalValues["DriverId"]);
            // The logged addition and the second collection item must be one object after
            // deserialization.
            Assert.Same(copy.RaceResults[1], copy.ChangeTracker.ObjectsAddedToCollectionProperties["RaceResults"][0]);
            // Changes to its results and its collection leave the race's own state unchanged.
            Assert.Equal(ObjectState.Unchanged, copy.ChangeTracker.State);

            // Tracking still works on the copy: a scalar edit marks it Modified.
            copy.RaceName = "Daytona";
            Assert.Equal(ObjectState.Modified, copy.ChangeTracker.State);
        }
    }
}
