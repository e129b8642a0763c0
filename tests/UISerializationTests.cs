/*
 * Round-trips elements through UIWriter and UIReader, using XmlWriter and XmlReader over in-memory
 * strings. Tests write properties or a collection to a string, read them into fresh objects and
 * compare the values.
 */
using System.Collections;
using System.IO;
using System.Xml;
using Renvaren.Drawing;
using Renvaren.UIElements;
using Xunit;

public class UISerializationTests
{
    /// <summary>
    /// The XmlWriter is disposed before the StringWriter is read, so all output is flushed into it.
    /// </summary>
    static string Write(System.Action<UIWriter> write)
    {
        var sw = new StringWriter();
        using (var xw = XmlWriter.Create(sw))
            write(new UIWriter(xw));
        return sw.ToString();
    }

    static UIReader Reader(string xml) => new UIReader(XmlReader.Create(new StringReader(xml)));

    [Fact]
    public void ElementXmlAttributePropertiesRoundTrip()
    {
        // Value 150 only fits once Maximum 200 is read; BarMargins goes through its type converter.
        var bar = new UIProgressBar { Maximum = 200, Value = 150, BarStyle = ProgressBarBarStyle.MarqueeBlocks, ShowText = false,
            BarMargins = new Thickness(1, 2, 3, 4), TextFormat = "{1} of {3}", ProgressCornerStyles = RoundedCornerStyles.TopLeft | RoundedCornerStyles.BottomRight };
        string xml = Write(w => w.WriteProperties("Bar", bar, false));
        // Text is not written as an attribute, yet the copy's Text reads "150 of 200", produced
        // from TextFormat, Value and Maximum.
        Assert.DoesNotContain(" Text=", xml);

        var copy = new UIProgressBar();
        Reader(xml).ReadProperties(copy, null, null);
        Assert.Equal(new object[] { 200, 150, ProgressBarBarStyle.MarqueeBlocks, false, new Thickness(1, 2, 3, 4), "{1} of {3}", "150 of 200", RoundedCornerStyles.TopLeft | RoundedCornerStyles.BottomRight },
            new object[] { copy.Maximum, copy.Value, copy.BarStyle, copy.ShowText, copy.BarMargins, copy.TextFormat, copy.Text, copy.ProgressCornerStyles });
    }

    [Fact]
    public void CollectionRoundTripCreatesItemsOfTheWrittenTypes()
    {
        var list = new ArrayList { new UIButton { Text = "A", AutoCheck = true, PressedContentOffset = 1 }, new UISpinButton { AdornmentType = AdornmentType.Plus, RepeatRate = 40 } };
        string xml = Write(w => w.WriteCollection(list, "Items", "Item", false));
        // An empty collection writes nothing at all, not even the Items element.
        Assert.Equal("", Write(w => w.WriteCollection(new ArrayList(), "Items", "Item", false)));

        var read = new ArrayList();
        // Each item comes back as the type it was written as, with its properties restored.
        Reader(xml).ReadCollection(read, "Item");
        var button = Assert.IsType<UIButton>(read[0]);
        var spin = Assert.IsType<UISpinButton>(read[1]);
        Assert.Equal(("A", true, 1, AdornmentType.Plus, 40), (button.Text, button.AutoCheck, button.PressedContentOffset, spin.AdornmentType, spin.RepeatRate));
    }
}
