/*
 * Checks that the navigation links keep themselves consistent. Adding to a parent's collection
 * sets the child's reference and key, and assigning a reference sets the matching Id. A different
 * Id clears the reference, and moving or clearing children updates the collections on both sides.
 */
using PelsaLin.NRatings.RRDomain;
using Xunit;

namespace PelsaLin.Tests
{
    // Job 3: setting one end of a link keeps the foreign keys and the other end in step.
    public class RaceGraphTests
    {
        [Fact]
        public void ResultAddedToRaceGetsRaceAndRaceId()
        {
            var race = new Race { Id = 7 };
            var result = new RaceResult();

            race.RaceResults.Add(result);

            Assert.Same(race, result.Race);
            // RaceId takes the race's Id, here 7.
            Assert.Equal(7, result.RaceId);
        }

        [Fact]
        public void SettingLinksSetsTheirIdsAndAnotherKeyDropsTheLink()
        {
            var result = new RaceResult();
            result.Driver = new Driver { Id = 3 };
            result.Car = new Car { Id = 4 };
            Assert.Equal(3, result.DriverId);
            Assert.Equal(4, result.CarId);

            // A key that differs from the linked driver's Id, 5 against 3, drops the link but
            // keeps the new key.
            result.DriverId = 5;
            Assert.Null(result.Driver);
            Assert.Equal(5, result.DriverId);

            // The same holds for a string key: a TrackType with Id "oval" sets TrackTypeId, and
            // setting "road" then clears the TrackType.
            var race = new Race { TrackType = new TrackType { Id = "oval" } };
            Assert.Equal("oval", race.TrackTypeId);
            race.TrackTypeId = "road";
            Assert.Null(race.TrackType);
            Assert.Equal("road", race.TrackTypeId);
        }

        [Fact]
        public void SeasonAddedToSeriesGetsSeriesAndSeriesId()
        {
            var series = new Series { Id = 2 };
            var season = new Season();

            series.Seasons.Add(season);

            Assert.Same(series, season.Series);
            Assert.Equal(2, season.SeriesId);
        }

        [Fact]
        public void ResultMovedToAnotherRaceLeavesTheFirstRace()
        {
            var first = new Race { Id = 1 };
            var second = new Race { Id = 2 };
            var result = new RaceResult();
            first.RaceResults.Add(result);

            // Setting the reference from the child side moves the result: it leaves the first
            // race's collection, joins the second's, and RaceId becomes 2.
            result.Race = second;

            Assert.Empty(first.RaceResults);
            Assert.Contains(result, second.RaceResults);
            Assert.Equal(2, result.RaceId);
        }

        [Fact]
        public void LoopAndPitStopDataFollowTheirRace()
        {
            var race = new Race();
            var loop = new LoopData();
            var pitStop = new PitStopData();

            race.LoopDatas.Add(loop);
            // This link is set from the child side, and the race's collection picks it up.
            pitStop.Race = race;

            Assert.Same(race, loop.Race);
            Assert.Contains(pitStop, race.PitStopDatas);

            // Clearing the collection also releases each child's back reference.
            race.LoopDatas.Clear();
            Assert.Null(loop.Race);
        }
    }
}
