/*
 * Checks the natural sort orders of races and seasons, which List.Sort uses when no comparer is
 * given. It also checks that byte arrays compare by content and that adding the same entity twice
 * to a TrackableCollection keeps one copy.
 */
using System;
using System.Collections.Generic;
using PelsaLin.NRatings.RRDomain;
using Xunit;

namespace PelsaLin.Tests
{
    // Job 6: ordering, byte-array equality and a collection without duplicates.
    public class OrderingTests
    {
        [Fact]
        public void RacesOrderByDateThenRRRaceID()
        {
            var late = new Race { RaceDate = new DateTime(2010, 5, 1), RRRaceID = "A" };
            var earlyB = new Race { RaceDate = new DateTime(2010, 4, 1), RRRaceID = "B" };
            // Two races share a date, so RRRaceID decides between them: A comes before B, and both
            // come before the May race.
            var earlyA = new Race { RaceDate = new DateTime(2010, 4, 1), RRRaceID = "A" };
            var races = new List<Race> { late, earlyB, earlyA };

            races.Sort();

            Assert.Equal(new[] { earlyA, earlyB, late }, races);
        }

        [Fact]
        public void SeasonsOrderByName()
        {
            var seasons = new List<Season> { new Season { Name = "2011" }, new Season { Name = "2009" } };

            seasons.Sort();

            // ToString gives the season's name; "2009" sorts before "2011".
            Assert.Equal("2009", seasons[0].ToString());
        }

        [Fact]
        public void BinaryEqualsComparesContent()
        {
            Assert.True(EqualityComparer.BinaryEquals(new byte[] { 1, 2 }, new byte[] { 1, 2 }));
            Assert.False(EqualityComparer.BinaryEquals(new byte[] { 1, 2 }, new byte[] { 1, 3 }));
            // Arrays of different lengths are unequal even when they share a prefix.
            Assert.False(EqualityComparer.BinaryEquals(new byte[] { 1, 2 }, new byte[] { 1 }));
            Assert.False(EqualityComparer.BinaryEquals(new byte[] { 1 }, null));
            // A null array is unequal to any array, but two nulls count as equal.
            Assert.True(EqualityComparer.BinaryEquals(null, null));
        }

        [Fact]
        public void TrackableCollectionRefusesADuplicate()
        {
            var results = new TrackableCollection<RaceResult>();
            var result = new RaceResult();

            results.Add(result);
            // The second Add of the same object is ignored, leaving one item.
            results.Add(result);

            Assert.Single(results);
        }
    }
}
