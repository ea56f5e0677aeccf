/*
 * Checks list and enum helpers from the core library: a seeded Shuffle, index-based Fill, Swap,
 * and EnumExtensions.GetValues.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pritelio.Evteza.Core;
using Xunit;

namespace Tests
{
    public class EvtezaCoreTests
    {
        [Fact]
        public void ShuffleIsAPermutationThatTheSeedRepeats()
        {
            var first = Enumerable.Range(0, 20).ToList();
            var second = Enumerable.Range(0, 20).ToList();
            // Equal lists shuffled with the same seed end in the same order. Sorting back gives
            // the original, so no element is lost or repeated.
            first.Shuffle(7);
            second.Shuffle(7);
            Assert.Equal(first, second);
            Assert.NotEqual(Enumerable.Range(0, 20), first);
            Assert.Equal(Enumerable.Range(0, 20), first.OrderBy(x => x));
        }

        [Fact]
        public void FillAndSwap()
        {
            IList<int> list = new int[4];
            // Fill passes each index to the function and stores the result there.
            list.Fill(i => i * i);
            Assert.Equal(new[] { 0, 1, 4, 9 }, list);
            list.Swap(0, 3);
            Assert.Equal(new[] { 9, 1, 4, 0 }, list);
            // Index 1 is past the end of a one-element list.
            Assert.Throws<ArgumentOutOfRangeException>(() => new List<int> { 1 }.Swap(0, 1));
        }

        [Fact]
        public void GetValuesListsTheEnum()
        {
            Assert.Equal(new[] { DayOfWeek.Sunday, DayOfWeek.Monday, DayOfWeek.Tuesday, DayOfWeek.Wednesday, DayOfWeek.Thursday, DayOfWeek.Friday, DayOfWeek.Saturday },
                EnumExtensions.GetValues<DayOfWeek>());
            // int is not an enum. ToList forces enumeration, so the throw is seen whether
            // GetValues checks at the call or on first iteration.
            Assert.Throws<ArgumentException>(() => EnumExtensions.GetValues<int>().ToList());
        }
    }
}
