/*
 * Tests the MVVM helpers. Input view models parse Text, apply their rules, and expose Error,
 * IsValid and Value. Value changes only when the text passes every rule, so bad text leaves the
 * last good value in place. The file also covers an observable collection that forwards or defers
 * change notifications, and a relay command.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using Pritelio.Atlanta.Extensions;
using Pritelio.Atlanta.MVVM;
using Xunit;

namespace Tests
{
    public class AtlantaViewModelTests
    {
        public AtlantaViewModelTests()
        {
            // xUnit makes a new instance for each test, so this runs before every test. Without
            // it, a culture with a decimal comma would reject "12.5" and format the bounds
            // differently in the messages.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        }

        [Fact]
        public void NumberUpdatesValueOnlyWhenTextParsesAndPassesEveryRule()
        {
            // The second argument is the starting Value, as the failed texts in the ranged case
            // leave 2.
            var positive = new PositiveDoubleViewModel("Tolerance", 1);
            positive.Text = "12.5";
            Assert.Equal(12.5, positive.Value);
            Assert.True(positive.IsValid);
            positive.Text = "1x";
            Assert.Equal("Tolerance must be a decimal number.", positive.Error);
            // "1x" fails to parse and gets the format message. "0" parses but breaks the
            // greater-than-zero rule, so parsing is checked before the sign.
            positive.Text = "0";
            Assert.Equal("Tolerance must be greater than zero.", positive.Error);
            positive.Text = "";
            Assert.Equal("Please enter a value for Tolerance.", positive.Error);
            // Three failing texts in a row leave the last accepted 12.5.
            Assert.Equal(12.5, positive.Value);

            // The initializer sets Text after construction, so "-1" is validated. It parses as an
            // integer but fails the zero-or-more rule.
            var nonNegative = new NonNegativeIntegerViewModel("Count", 3) { Text = "-1" };
            Assert.Equal("Count must be a whole number of zero or more.", nonNegative.Error);
            nonNegative.Text = "0";
            Assert.Equal(0, nonNegative.Value);

            // 5 lies outside 1 to 4, so Value keeps the starting 2.
            var ranged = new RangedIntegerViewModel("Charge", 2, 1, 4) { Text = "5" };
            Assert.Equal("Charge must be a whole number from 1 to 4.", ranged.Error);
            Assert.Equal(2, ranged.Value);

            // The rule returns null for a good value and a message otherwise: 3 % 2 is 1, so Error
            // becomes "odd".
            var custom = new CustomValidatedNumberViewModel<int>("Even", 2, v => v % 2 == 0 ? null : "odd") { Text = "3" };
            Assert.Equal("odd", custom.Error);
        }

        [Fact]
        public void EmptyTextTakesTheDefaultAndShowsTheHint()
        {
            // By default empty text is an error, and Hint is empty.
            var model = new NonNegativeDoubleViewModel("Width", 2) { Text = "" };
            Assert.False(model.IsValid);
            Assert.Equal(string.Empty, model.Hint);
            // Allowing empty text makes the present empty text valid at once, with Value 7,
            // without Text being set again. SetHint then replaces the default hint.
            model.AllowEmptyWithDefault(7);
            Assert.True(model.IsValid);
            Assert.Equal(7, model.Value);
            Assert.Equal("Leave empty to use the default.", model.Hint);
            model.SetHint("auto");
            Assert.Equal("auto", model.Hint);
        }

        [Fact]
        public void ChangingARangedDoublesBoundsRevalidates()
        {
            // 900 lies within 100 to 1000.
            var model = new RangedDoubleViewModel("m/z", 500, 2, 100, 1000) { Text = "900" };
            Assert.True(model.IsValid);
            // Changing a bound checks the present text again: 900 is now above 800 and fails, but
            // the accepted Value stays 900.
            model.MaximumValue = 800;
            Assert.Equal("m/z must be from 100.00 to 800.00.", model.Error);
            Assert.Equal(900, model.Value);
            // Setting 950 first leaves the range 950 to 800 for a moment. Once the maximum is
            // 2000, 900 still fails because it is below 950.
            model.MinimumValue = 950;
            model.MaximumValue = 2000;
            Assert.Equal("m/z must be from 950.00 to 2000.00.", model.Error);
            // Lowering the minimum to 0 makes 900 valid again.
            model.MinimumValue = 0;
            Assert.True(model.IsValid);
        }

        [Fact]
        public void NamesMustBeNonEmptyAndUnique()
        {
            // OtherNames holds the names already taken, against which each new text is checked.
            var model = new NonEmptyUniqueNameViewModel { OtherNames = new[] { "Run 1" } };
            model.Text = "Run 2";
            Assert.True(model.IsValid);
            // A name of only spaces counts as empty.
            model.Text = " ";
            Assert.Equal("Please enter a name.", model.Error);
            model.Text = "Run 1";
            Assert.Equal("Please enter a unique name.", model.Error);
            // Both failures keep the last valid name.
            Assert.Equal("Run 2", model.Value);
        }

        /// <summary>
        /// Minimal bindable item whose setter always raises PropertyChanged for Size.
        /// </summary>
        private class Item : BindableObject
        {
            private int size;
            public int Size
            {
                get { return size; }
                set { size = value; RaisePropertyChanged(() => Size); }
            }
        }

        /// <summary>
        /// Records deferred notifications in order instead of raising them; its Dispose does
        /// nothing.
        /// </summary>
        private class Deferrer : IDeferListChangedEvents
        {
            public readonly List<string> Changes = new List<string>();
            public void DeferItemPropertyChanged(PropertyChangedEventArgs e) { Changes.Add(e.PropertyName); }
            public void DeferCollectionChanged() { Changes.Add("collection"); }
            public void Dispose() { }
        }

        [Fact]
        public void CollectionForwardsItemChangesAndDefersBothKinds()
        {
            var first = new Item();
            var collection = new ExtendedObservableCollection<Item>(new[] { first, new Item { Size = 5 } });
            var forwarded = new List<string>();
            var collectionChanges = 0;
            collection.ItemPropertyChanged += (s, e) => forwarded.Add(e.PropertyName);
            collection.CollectionChanged += (s, e) => collectionChanges++;
            // A change on a contained item comes out of the collection as ItemPropertyChanged with
            // the property name.
            first.Size = 1;
            Assert.Equal(new[] { "Size" }, forwarded);

            var deferrer = new Deferrer();
            // While DeferChanges is set, item changes and collection changes both go to the
            // deferrer, and neither event fires.
            collection.DeferChanges = deferrer;
            first.Size = 2;
            // Removing the one item with Size 5 gives one "collection" entry and no
            // CollectionChanged event.
            collection.RemoveAll(i => i.Size == 5);
            Assert.Equal(new[] { "Size", "collection" }, deferrer.Changes);
            Assert.Equal(new[] { "Size" }, forwarded);
            Assert.Equal(0, collectionChanges);

            collection.DeferChanges = null;
            // With deferral cleared, Remove raises CollectionChanged once. It also unhooks the
            // item, so the change that follows is not forwarded.
            collection.Remove(first);
            first.Size = 3;
            Assert.Empty(collection);
            Assert.Equal(1, collectionChanges);
            Assert.Equal(new[] { "Size" }, forwarded);

            // Items removed by Clear are unhooked as well, so the change to second is not
            // forwarded.
            var second = new Item();
            collection.Add(second);
            collection.Clear();
            second.Size = 4;
            Assert.Equal(new[] { "Size" }, forwarded);
        }

        [Fact]
        public void RelayCommandStaysDisabledOnceItsPredicateThrows()
        {
            var executed = new List<object>();
            // The predicate throws for null and compares ints otherwise. Execute passes its
            // parameter straight to the action.
            var command = new RelayCommand(executed.Add, p => { if (p == null) throw new InvalidOperationException(); return (int)p > 0; });
            Assert.True(command.CanExecute(1));
            Assert.False(command.CanExecute(0));
            command.Execute(4);
            Assert.Equal(new object[] { 4 }, executed);
            // The first throw passes out to the caller. After it, CanExecute returns false even
            // for 1, which was true before.
            Assert.Throws<InvalidOperationException>(() => command.CanExecute(null));
            Assert.False(command.CanExecute(1));
        }
    }
}
