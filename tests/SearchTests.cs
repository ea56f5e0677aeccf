/*
 * Tests parsing of ion types from fragment and loss strings, and building usage records for plugin
 * actions.
 */
using System;
using System.Linq;
using Pritelio.Lcms.Search;
using Xunit;

namespace Tests
{
    public class SearchTests
    {
        [Fact]
        public void IonTypeFromFragmentAndLoss()
        {
            // Fragment and loss letters match without regard to case.
            Assert.Equal(IonType.BMinusH2O, IonTypeConversion.DetermineTypeFromFragmentAndLossStrings("b", "-h2o"));
            Assert.Equal(IonType.Y, IonTypeConversion.DetermineTypeFromFragmentAndLossStrings("Y", ""));
            // A loss other than water maps to the Other variant.
            Assert.Equal(IonType.YMinusOther, IonTypeConversion.DetermineTypeFromFragmentAndLossStrings("y", "-CO"));
            // Fragment c has no ion type and is rejected.
            Assert.Throws<ArgumentException>(() => IonTypeConversion.DetermineTypeFromFragmentAndLossStrings("c", ""));
        }

        [Fact]
        public void UsageActionFromSingleParameterAndAnonymousType()
        {
            var single = RecordPluginUserAction.FromSingleParameter("Export", TimeSpan.FromSeconds(2), 42);
            // A single parameter is stored as text in the Parameters attribute, with the time
            // taken kept.
            Assert.Equal("42", single.Attributes.Single(a => a.Name == "Parameters").Value);
            Assert.Equal(TimeSpan.FromSeconds(2), single.TimeTaken);

            var anonymous = RecordPluginUserAction.FromAnonymousType("Search", new { Count = 3, Engine = "x" });
            // Properties of the anonymous object become attributes in declaration order. TimeTaken
            // stays null when none is given.
            Assert.Equal(new[] { "Count=\"3\"", "Engine=\"x\"" }, anonymous.Attributes.Select(a => a.ToString()));
            Assert.Null(anonymous.TimeTaken);

            var withNull = RecordPluginUserAction.FromAnonymousType("Search", new { Engine = (string)null });
            // A null property value is written as an empty attribute.
            Assert.Equal("Engine=\"\"", withNull.Attributes.Single().ToString());
        }
    }
}
