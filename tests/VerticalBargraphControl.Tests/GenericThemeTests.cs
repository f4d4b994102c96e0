/*
 * Checks the default theme by reading Generic.xaml from the test output folder as plain XML,
 * without loading it through WPF. It picks the single style and template targeting
 * VerticalBargraphControl, then checks five named parts, their element types, and that the font
 * setters hold usable values.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace VerticalBargraphControl {
    public class GenericThemeTests {

        /// <summary>
        /// Elements are matched in the presentation namespace, but x:Name attributes sit in the
        /// XAML namespace.
        /// </summary>
        static readonly XNamespace Wpf = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
        static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";

        [Fact]
        public void DefaultStyleHoldsTheTemplatePartsAndTheScaleFont() {
            XDocument theme = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "Generic.xaml"));
            // Single fails the test when no style or several styles match, and TargetType is
            // compared as raw markup text.
            XElement style = theme.Root.Elements(Wpf + "Style")
                .Single(s => (string)s.Attribute("TargetType") == "{x:Type local:VerticalBargraphControl}");
            XElement template = style.Descendants(Wpf + "ControlTemplate")
                .Single(t => (string)t.Attribute("TargetType") == "{x:Type local:VerticalBargraphControl}");

            foreach (var (name, type) in new[] {
                ("LayoutRoot", "Grid"), ("scaleGrid", "Grid"), ("valueGrid", "Grid"),
                ("separatorGrid", "Grid"), ("bargraphIndicator", "Rectangle") }) {
                XElement part = template.Descendants().SingleOrDefault(e => (string)e.Attribute(X + "Name") == name);
                Assert.True(part != null, name + " is missing from the template");
                Assert.Equal(Wpf + type, part.Name);
            }

            string Setter(string property) => style.Elements(Wpf + "Setter")
                .Where(s => (string)s.Attribute("Property") == property)
                .Select(s => (string)s.Attribute("Value")).SingleOrDefault();

            Assert.False(string.IsNullOrWhiteSpace(Setter("ElementFontFamily")));
            // Invariant culture makes "12.5" parse the same on any locale, and a missing setter
            // makes Parse throw.
            Assert.True(double.Parse(Setter("ScaleFontSize"), System.Globalization.CultureInfo.InvariantCulture) > 0);
        }
    }
}
