/*
 * Runs the library's design-time classes inside a DesignSurface, with Names as its name service.
 * Drop does what the toolbox does: it creates a component through the designer host and then calls
 * its designer's InitializeNewComponent. Afterwards the tests check the starting content each
 * designer creates, the components it reports as associated, its selection rules, its layout and
 * adornment painting, and how template, grid, theme and data properties are shown. The converter
 * tests call type converters directly, with Context supplying the instance and property descriptor
 * they look at.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Renvaren.UIElements;
using Renvaren.UIElements.Controls;
using Renvaren.UIElements.Controls.Design;
using Renvaren.UIElements.Design;
using Renvaren.UIElements.Design.UITypeEditor;
using Xunit;

// Mono's DesignSurface, with a form as its root, stands in for the forms designer.
public class DesignTests
{
    // Names new components by type, as the forms designer does.
    class Names : INameCreationService
    {
        /// <summary>
        /// The name is the type name plus the container's current count plus one, e.g. OptionLabel3
        /// when two components are already sited. IsValidName and ValidateName accept any name.
        /// </summary>
        public string CreateName(IContainer container, Type type) => type.Name + (container.Components.Count + 1);
        public bool IsValidName(string name) => true;
        public void ValidateName(string name) { }
    }

    /// <summary>
    /// BeginLoad with typeof(Form) makes a Form the root component. Every call builds a new
    /// surface, so tests never share a container.
    /// </summary>
    static IDesignerHost Surface()
    {
        var services = new ServiceContainer();
        services.AddService(typeof(INameCreationService), new Names());
        var surface = new DesignSurface(services);
        surface.BeginLoad(typeof(Form));
        return (IDesignerHost)surface.GetService(typeof(IDesignerHost));
    }

    // Drops a new component of type T, as the toolbox does: create, then initialise as new.
    static T Drop<T>(IDesignerHost host, out ComponentDesigner designer, string name = null) where T : IComponent
    {
        // CreateComponent sites the component in the host's container before its designer is
        // looked up. A null name leaves the choice to the host, which has Names as its name
        // service.
        var c = (T)host.CreateComponent(typeof(T), name);
        designer = (ComponentDesigner)host.GetDesigner(c);
        // Passing null gives no default values. Several designers are expected to add their
        // starting items at this step.
        designer.InitializeNewComponent(null);
        return c;
    }

    static T Drop<T>(IDesignerHost host) where T : IComponent => Drop<T>(host, out _);

    /// <summary>
    /// Supplies the instance, its named property descriptor and, when the instance is sited, its
    /// site's container. GetService returns null, so converters see no services, and change
    /// notifications are accepted and ignored.
    /// </summary>
    class Context : ITypeDescriptorContext
    {
        public Context(object instance, string property)
        {
            Instance = instance;
            PropertyDescriptor = TypeDescriptor.GetProperties(instance)[property];
        }
        public IContainer Container => (Instance as IComponent)?.Site?.Container;
        public object Instance { get; }
        public PropertyDescriptor PropertyDescriptor { get; }
        public object GetService(Type t) => null;
        public void OnComponentChanged() { }
        public bool OnComponentChanging() => true;
    }

    /// <summary>
    /// Lists the runtime type of each item in order, for comparing a collection's starting content.
    /// </summary>
    static Type[] Types(IEnumerable items) => items.Cast<object>().Select(i => i.GetType()).ToArray();

    [Fact]
    public void Option_view_designers_start_with_a_section_of_label_check_box_and_switch_and_list_sections_last_first()
    {
        IDesignerHost host = Surface();
        var control = Drop<UIOptionViewControl>(host, out ComponentDesigner controlDesigner);
        var view = Drop<UIOptionView>(host, out ComponentDesigner viewDesigner);
        Assert.IsType<UIOptionViewControlDesigner>(controlDesigner);
        Assert.IsType<UIOptionViewDesigner>(viewDesigner);
        // The same checks run for the hosted control and for the bare element, each with its own
        // designer.
        foreach (var (sections, designer) in new[] { (control.Sections, controlDesigner), (view.Sections, viewDesigner) })
        {
            OptionSection first = sections[0];
            Assert.Single(sections);
            Assert.Equal(new[] { typeof(OptionLabel), typeof(OptionCheckBox), typeof(OptionSwitchButton) }, Types(first.Items));
            // Every starting item, and the section itself, is expected to be sited in the
            // surface's own container rather than a separate one.
            Assert.All(first.Items.Cast<IComponent>().Append(first), c => Assert.Same(host.Container, c.Site.Container));
            var second = (OptionSection)host.CreateComponent(typeof(OptionSection));
            sections.Add(second);
            Assert.Equal(new object[] { second, first }, designer.AssociatedComponents.Cast<object>());
        }
        // An OptionPage created without InitializeNewComponent already has its OptionPageDesigner.
        Assert.IsType<OptionPageDesigner>(host.GetDesigner(host.CreateComponent(typeof(OptionPage))));
    }

    [Fact]
    public void New_option_items_are_named_after_their_sites_and_theme_values_are_their_defaults()
    {
        IDesignerHost host = Surface();
        OptionItemCollection items = Drop<UIOptionView>(host).Sections[0].Items;
        // Each starting item's Text equals its site name, which Names built from the type name and
        // the container count.
        Assert.All(items.Cast<OptionItem>(), i => Assert.Equal(i.Site.Name, i.Text));
        PropertyDescriptor fullRow = TypeDescriptor.GetProperties(items[1])["FullRowCheck"];
        // The FullRowCheck descriptor is expected to carry a DefaultValue equal to a new
        // OptionCheckBox's own value. While that value is unchanged, ShouldSerializeValue is
        // false.
        Assert.Equal(new OptionCheckBox().FullRowCheck, fullRow.Attributes.OfType<DefaultValueAttribute>().Single().Value);
        Assert.False(fullRow.ShouldSerializeValue(items[1]));
    }

    [Fact]
    public void Every_host_control_with_a_parameterless_constructor_is_dropped_through_an_element_control_designer()
    {
        IDesignerHost host = Surface();
        // Finds every concrete UIElementControl subclass in the library's assembly that has a
        // public parameterless constructor. Each must get a designer assignable to
        // UIElementControlDesigner, and InitializeNewComponent must not throw.
        foreach (Type type in typeof(UIElementControl).Assembly.GetTypes().Where(t => typeof(UIElementControl).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null))
            Assert.IsAssignableFrom<UIElementControlDesigner>(host.GetDesigner(host.CreateComponent(type))).InitializeNewComponent(null);
    }

    [Fact]
    public void Roller_panel_starts_with_one_hidden_roller_of_its_editor_type_and_rollers_size_only_sideways()
    {
        IDesignerHost host = Surface();
        var panel = Drop<UIRollerPanelControl>(host, out ComponentDesigner designer);
        // The editor is read from the Rollers property's Editor attribute and must create UIRoller
        // items.
        var editor = (UIRollerCollectionEditor)TypeDescriptor.GetProperties(panel)["Rollers"].GetEditor(typeof(System.Drawing.Design.UITypeEditor));
        Assert.Equal(typeof(UIRoller), editor.ItemType);
        // The panel is expected to start with one sited roller. Its designer reports the Rollers
        // collection object itself as the associated components.
        var roller = (UIRoller)Assert.Single(panel.Rollers.Cast<object>());
        Assert.NotNull(roller.Site);
        Assert.Same(panel.Rollers, designer.AssociatedComponents);

        foreach (Type type in new[] { typeof(UIDateTimeRollerControl), typeof(UIColorRollerControl) })
        {
            // Only the sizing bits of SelectionRules are compared: top and bottom sizing must be
            // off and left and right sizing on. Bits such as Moveable are not checked.
            var rules = ((UIRollerBaseDesigner)host.GetDesigner(host.CreateComponent(type))).SelectionRules;
            Assert.Equal(SelectionRules.None, rules & (SelectionRules.TopSizeable | SelectionRules.BottomSizeable));
            Assert.Equal(SelectionRules.LeftSizeable | SelectionRules.RightSizeable, rules & (SelectionRules.LeftSizeable | SelectionRules.RightSizeable));
        }
    }

    // A list view of 200 x 100 with two label templates: a stretched one 20 high, then one of 50 x 30.
    static UIListViewDesigner ListWithTemplates(IDesignerHost host, out UIListView list, out UILabel a, out UILabel b)
    {
        list = Drop<UIListView>(host, out ComponentDesigner designer);
        list.Size = new Size(200, 100);
        a = Drop<UILabel>(host);
        b = Drop<UILabel>(host);
        a.Layout = new ElementLayout(HAlignment.Stretch, VAlignment.Center, new Thickness(0, 7, 0, 0), new Size(0, 20));
        // b is 30 high, so once stacked under a's 20 it spans 20 to 50 of the template area.
        b.Size = new Size(50, 30);
        // Templates are set through their property descriptors, as a property grid sets them, so
        // component-change notifications are raised.
        TypeDescriptor.GetProperties(list)["DataTemplate"].SetValue(list, a);
        TypeDescriptor.GetProperties(list)["AlternateDataTemplate"].SetValue(list, b);
        return (UIListViewDesigner)designer;
    }

    [Fact]
    public void List_view_designer_stacks_its_templates_at_the_top_and_hides_their_placement()
    {
        IDesignerHost host = Surface();
        UIListViewDesigner designer = ListWithTemplates(host, out UIListView list, out UILabel a, out UILabel b);
        var c = Drop<UILabel>(host);
        PropertyDescriptorCollection props = TypeDescriptor.GetProperties(list);
        Assert.Null(props["SelectedDataTemplate"].GetValue(list)); // the built-in template is not a designed one
        Assert.Same(a, list.DataTemplate);
        Assert.Same(list, a.Parent);
        Rectangle content = list.ContentRectangle;
        Assert.Equal(new Rectangle(content.Location, new Size(content.Width, 20)), a.Bounds);
        // Bounds are relative to the stack of templates: a takes 0 to 20, so b starts at y 20.
        // BoundsInContainer adds the content rectangle's offset to that.
        Assert.Equal(new Rectangle(0, 20, 50, 30), ((UIElementDesigner)host.GetDesigner(b)).Bounds);
        Assert.Equal(new Rectangle(content.X, content.Y + 20, 50, 30), ((UIElementDesigner)host.GetDesigner(b)).BoundsInContainer);
        // Fifty items make the list long enough to scroll 30 pixels down.
        list.DataSource = Enumerable.Range(0, 50).ToArray();
        list.ScrollPosition = new Point(0, 30);
        Assert.Equal(30, list.ScrollPosition.Y);
        Assert.Equal(content.Y + 20, ((UIElementDesigner)host.GetDesigner(b)).BoundsInContainer.Y); // templates keep their place
        Assert.Equal(new object[] { a, b }, designer.AssociatedComponents.Cast<object>());
        // After the refresh, the template a no longer exposes AutoSize, while c, a label that is
        // not a template, still does.
        TypeDescriptor.Refresh(a);
        Assert.Null(TypeDescriptor.GetProperties(a)["AutoSize"]);
        Assert.NotNull(TypeDescriptor.GetProperties(c)["AutoSize"]);

        // A new size or padding lays the templates out again.
        props["Size"].SetValue(list, new Size(300, 100));
        Assert.Equal(list.ContentRectangle.Width, a.Bounds.Width);
        props["Padding"].SetValue(list, new Thickness(10));
        Assert.Equal(list.ContentRectangle.Location, a.Bounds.Location);

        // A replaced template goes back to the list's own parent.
        props["DataTemplate"].SetValue(list, c);
        Assert.Null(a.Parent);
        Assert.Same(list, c.Parent);
    }

    [Fact]
    public void List_view_designer_paints_its_templates_stacked_with_dashed_outlines()
    {
        UIListViewDesigner designer = ListWithTemplates(Surface(), out UIListView list, out UILabel a, out UILabel b);
        list.BackColor = Color.White;
        a.BackColor = Color.Red;
        b.BackColor = Color.Blue;
        using (var bmp = new Bitmap(200, 100))
        using (Graphics g = Graphics.FromImage(bmp))
        {
            var e = new PaintEventArgs(g, new Rectangle(0, 0, 200, 100));
            // The templates are expected to paint stacked at the top. Red a covers y 0 to 20 and
            // blue b, 50 wide, covers 20 to 50, so (30, 60) below them and (100, 30) right of b
            // show the white list.
            Utils.DrawElement(designer, e, Rectangle.Empty);
            Assert.Equal(new[] { Color.Red, Color.Blue, Color.White, Color.White }.Select(k => k.ToArgb()),
                new[] { bmp.GetPixel(30, 10), bmp.GetPixel(30, 30), bmp.GetPixel(30, 60), bmp.GetPixel(100, 30) }.Select(k => k.ToArgb()));
            designer.OnPaintAdornments(e);
            // ControlPaint.Dark of white is the colour counted as outline. dashes(y) counts how
            // many of a row's 200 pixels have that colour.
            int outline = ControlPaint.Dark(Color.White).ToArgb(), top = list.ContentRectangle.Y;
            Func<int, int> dashes = y => Enumerable.Range(0, 200).Count(x => bmp.GetPixel(x, y).ToArgb() == outline);
            Assert.InRange(dashes(top + 19), 60, 198); // the bottom of the first
            Assert.InRange(dashes(top + 20), 15, 50); // the top of the second
            // Row 55 lies below both templates, which end at 50 from the content top, so no
            // outline pixel is expected there.
            Assert.Equal(0, dashes(top + 55));
        }
    }

    [Fact]
    public void Panel_designer_adds_dropped_elements_outlines_its_content_and_places_them_where_scrolled()
    {
        IDesignerHost host = Surface();
        var view = Drop<UIScrollView>(host, out ComponentDesigner d);
        var designer = (UIScrollViewDesigner)d;
        view.Size = new Size(80, 60);
        var label = Drop<UILabel>(host);
        designer.AddElement(label, null, true);
        Assert.Same(view, label.Parent);
        // The four offsets match the left, top, right and bottom edges of the 80 x 60 view.
        Assert.Equal(new[] { 0, 0, 80, 60 }, designer.SnapLines.Select(l => l.Offset));
        using (var bmp = new Bitmap(80, 60))
        using (Graphics g = Graphics.FromImage(bmp))
        {
            designer.OnPaintAdornments(new PaintEventArgs(g, new Rectangle(0, 0, 80, 60)));
            // A new Bitmap starts fully transparent (ARGB 0). The gray content outline is expected
            // at (0, 1), and the middle stays untouched.
            Assert.Equal(Color.Gray.ToArgb(), bmp.GetPixel(0, 1).ToArgb());
            Assert.Equal(0, bmp.GetPixel(40, 30).ToArgb());
        }
        label.Size = new Size(80, 200);
        view.ScrollPosition = new Point(0, 30);
        view.SetBounds(new Rectangle(10, 0, 80, 60));
        // Moving the view to x 10 and scrolling 30 down puts the label at (10, -30) in the
        // container: 10 + 0 across and 0 - 30 down. The first snap line follows to 10.
        Assert.Equal(new Point(10, -30), ((UIElementDesigner)host.GetDesigner(label)).BoundsInContainer.Location);
        Assert.Equal(10, designer.SnapLines[0].Offset);

        // A template leaves the panel's children and, replaced, goes back to them.
        var list = Drop<UIListView>(host);
        designer.AddElement(list, null, true);
        PropertyDescriptor template = TypeDescriptor.GetProperties(list)["DataTemplate"];
        // As a template, the label leaves the view's elements. Clearing the template appends it
        // after the list rather than back in its old first place.
        template.SetValue(list, label);
        Assert.Equal(new UIElement[] { list }, view.m_elements);
        template.SetValue(list, null);
        Assert.Equal(new UIElement[] { list, label }, view.m_elements);
        Assert.Same(view, label.Parent);
        Assert.False(label.IsTemplate);
        // Back among the view's elements, its designer bounds again follow its HostLocation.
        Assert.Equal(label.HostLocation, ((UIElementDesigner)host.GetDesigner(label)).BoundsInContainer.Location);
    }

    [Fact]
    public void Element_converters_hide_template_and_owner_set_properties()
    {
        IDesignerHost host = Surface();
        var list = Drop<UIListView>(host);
        var template = Drop<UILabel>(host);
        TypeDescriptor.GetProperties(list)["DataTemplate"].SetValue(list, template);
        TypeConverter converter = TypeDescriptor.GetConverter(typeof(UILabel));
        Assert.IsType<UIElementConverter>(converter);
        var owner = new UIOptionView();
        // With the label serving as the designed list's DataTemplate, the converter offers no
        // expandable properties. An undesigned list whose template is an unsited label still
        // offers them.
        Assert.False(converter.GetPropertiesSupported(new Context(list, "DataTemplate")));
        Assert.True(converter.GetPropertiesSupported(new Context(new UIListView { DataTemplate = new UILabel() }, "DataTemplate")));

        // A list's template may be any designed control but the list itself.
        var templates = TypeDescriptor.GetProperties(list)["DataTemplate"].Converter.GetStandardValues(new Context(list, "DataTemplate"));
        Assert.Contains(template, templates.Cast<object>());
        Assert.DoesNotContain(list, templates.Cast<object>());

        PropertyDescriptorCollection props = new UIButtonConverter().GetProperties(null, new UIButton(), null);
        Assert.Null(props["Text"]);
        Assert.Null(props["Margin"]);
        Assert.NotNull(props["Font"]);

        // Only Left and Right are offered for a text-box button's horizontal alignment, so Stretch
        // and any other HAlignment values are left out.
        var align = new UITextBoxButtonHorizontalAlignmentConverter(typeof(HAlignment)).GetStandardValues(null);
        Assert.Equal(new object[] { HAlignment.Left, HAlignment.Right }, align.Cast<object>());
    }

    [Fact]
    public void Thickness_converts_to_and_from_text_and_to_its_constructor()
    {
        var label = new UILabel();
        TypeConverter converter = TypeDescriptor.GetConverter(typeof(Thickness));
        var context = new Context(label, "Padding");
        CultureInfo culture = CultureInfo.InvariantCulture;
        // Spaces around each of the four comma-separated numbers are trimmed. The numbers are read
        // as left, top, right and bottom, as the CreateInstance check at the end confirms.
        var t = (Thickness)converter.ConvertFrom(context, culture, " 1, 2,3 ,4");
        Assert.Equal(new Thickness(1, 2, 3, 4), t);
        Assert.Equal("1, 2, 3, 4", converter.ConvertTo(context, culture, t, typeof(string)));
        Assert.Null(converter.ConvertFrom(context, culture, "  "));
        Assert.Throws<ArgumentException>(() => converter.ConvertFrom(context, culture, "1, 2, 3"));
        Assert.ThrowsAny<Exception>(() => converter.ConvertFrom(context, culture, "1, 2, x, 4"));

        // A uniform thickness is described by the one-argument constructor holding its single
        // value. An uneven one is described by a constructor that, when invoked, rebuilds an equal
        // value.
        var all = (InstanceDescriptor)converter.ConvertTo(context, culture, new Thickness(5), typeof(InstanceDescriptor));
        Assert.Equal(new object[] { 5 }, all.Arguments.Cast<object>());
        var each = (InstanceDescriptor)converter.ConvertTo(context, culture, t, typeof(InstanceDescriptor));
        Assert.Equal(new Thickness(1, 2, 3, 4), each.Invoke());

        Assert.Equal(new[] { "All", "Left", "Top", "Right", "Bottom" }, converter.GetProperties(context, t).Cast<PropertyDescriptor>().Select(p => p.Name));
        label.Padding = new Thickness(5);
        // With only All given, the result is a uniform 9, whatever the label's padding of 5. With
        // all five given, the four sides 1, 2, 3 and 4 win over All = 5.
        Assert.Equal(new Thickness(9), converter.CreateInstance(context, new Hashtable { ["All"] = 9 }));
        Assert.Equal(new Thickness(1, 2, 3, 4), converter.CreateInstance(context, new Hashtable { ["All"] = 5, ["Left"] = 1, ["Top"] = 2, ["Right"] = 3, ["Bottom"] = 4 }));
    }

    public class Customer
    {
        public string Name { get; set; }
        public int Age { get; set; }
        public Customer[] Friends { get; set; }
    }

    // An element with a data context, as the data converters expect.
    public class Bound : Component
    {
        [DefaultValue(null)]
        public object DataSource { get; set; }
        public object DataContext { get; set; }
        [TypeConverter(typeof(DataSourceMemberConverter))]
        public string DataSourceMember { get; set; }
        [TypeConverter(typeof(DataMemberConverter))]
        public string DisplayMember { get; set; }
    }

    [Fact]
    public void Data_member_converters_list_the_members_of_the_source_or_the_data_context()
    {
        var customers = new[] { new Customer() };
        var bound = new Bound { DataContext = Tuple.Create(customers, "label") };
        TypeConverter member = TypeDescriptor.GetProperties(bound)["DisplayMember"].Converter;
        TypeConverter sourceMember = TypeDescriptor.GetProperties(bound)["DataSourceMember"].Converter;
        Func<TypeConverter, string[]> values = c => c.GetStandardValues(new Context(bound, c == member ? "DisplayMember" : "DataSourceMember")).Cast<string>().ToArray();

        // With no DataSource, the data context's members are offered after an empty entry and
        // "(DataContext)". Item1, the Customer array, is among them; Item2, the string, is not.
        Assert.Equal(new[] { "", "(DataContext)", "Item1" }, values(sourceMember));
        bound.DataSourceMember = "Item1";
        // Choosing Item1 makes DisplayMember list the properties of Customer, the element type of
        // that array.
        Assert.Equal(new[] { "", "Name", "Age", "Friends" }, values(member));
        // The lower-case spelling is still expected to select the data context itself, so its
        // Item1 and Item2 are listed.
        bound.DataSourceMember = "(datacontext)";
        Assert.Equal(new[] { "", "Item1", "Item2" }, values(member));
        // Once a DataSource is set it takes over: no source member is offered beyond the empty
        // one, and display members come from the source's Customer elements.
        bound.DataSource = customers;
        Assert.Equal(new[] { "" }, values(sourceMember));
        Assert.Equal(new[] { "", "Name", "Age", "Friends" }, values(member));

        // The empty member is shown as "(None)" and converts back to empty. Other text passes
        // through unchanged.
        Assert.Equal("(None)", member.ConvertTo(null, null, "", typeof(string)));
        Assert.Equal("", member.ConvertFrom(null, null, "(None)"));
        Assert.Equal("Age", sourceMember.ConvertFrom(null, null, "Age"));
        var list = new UIListView { DataSource = customers };
        Assert.Equal(new[] { "", "Name", "Age", "Friends" }, TypeDescriptor.GetProperties(list)["ValueMember"].Converter.GetStandardValues(new Context(list, "ValueMember")).Cast<string>());
    }

    // A bar and its items, which are not part of this library, as the bar designers expect them.
    [Designer(typeof(UIBarItemDesigner))]
    public class BarItem : UILabel
    {
    }

    public class BarItems : CollectionBase
    {
        public BarItem this[int i] => (BarItem)List[i];
        public void Add(BarItem item) => List.Add(item);
    }

    [Designer(typeof(UIBaseButtonBarDesigner))]
    public class Bar : UIControl
    {
        [Editor(typeof(UIBarItemCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public BarItems Items { get; } = new BarItems();
    }

    [Fact]
    public void Button_bar_starts_with_three_items_named_after_their_sites_and_theme_values_are_their_defaults()
    {
        IDesignerHost host = Surface();
        var bar = Drop<Bar>(host, out ComponentDesigner designer);
        Assert.Equal(new[] { typeof(BarItem), typeof(BarItem), typeof(BarItem) }, Types(bar.Items));
        // The designer lists the three starting items last first: Items[2], Items[1], Items[0].
        Assert.Equal(Enumerable.Range(0, 3).Select(i => bar.Items[2 - i]), designer.AssociatedComponents.Cast<object>());

        // Dropped with the name "save", the item takes that site name as its Text. Unlike an
        // unchanged theme value, Text is then serialized.
        var item = Drop<BarItem>(host, out _, "save");
        Assert.Equal("save", item.Text);
        PropertyDescriptorCollection props = TypeDescriptor.GetProperties(item);
        Assert.True(props["Text"].ShouldSerializeValue(item));
        PropertyDescriptor fore = props["ForeColor"];
        // ForeColor's DefaultValue equals a new BarItem's colour, so it is not serialized until
        // changed. After it is set to Orange, it can be reset to that default.
        Assert.Equal(new BarItem().ForeColor, fore.Attributes.OfType<DefaultValueAttribute>().Single().Value);
        Assert.False(fore.ShouldSerializeValue(item));
        fore.SetValue(item, Color.Orange);
        Assert.True(fore.CanResetValue(item));
        fore.ResetValue(item);
        Assert.Equal(new BarItem().ForeColor, item.ForeColor);
    }

    // A grid panel and a cell, which are not part of this library, as the grid designer expects them.
    [Designer(typeof(UIGridPanelDesigner))]
    public class Grid : UIControl
    {
        public ArrayList Columns { get; } = new ArrayList();
        public ArrayList Rows { get; } = new ArrayList();
    }

    public class Cell : UILabel
    {
        /// <summary>
        /// Internal, with a default of (1, 2). The test sets it only through the GridLocation
        /// property descriptor that the grid designer is expected to supply.
        /// </summary>
        internal Point GridLocation { get; set; } = new Point(1, 2);
    }

    [Fact]
    public void Grid_panel_designer_gives_the_cells_of_its_host_a_grid_location_while_it_is_open()
    {
        IDesignerHost host = Surface();
        // The cell is created before the grid, so the extra property must also appear for cells
        // already in the host.
        var cell = (Cell)host.CreateComponent(typeof(Cell));
        var grid = host.CreateComponent(typeof(Grid));
        PropertyDescriptor location = TypeDescriptor.GetProperties(cell)["GridLocation"];
        location.SetValue(cell, new Point(0, 1));
        Assert.Equal(new Point(0, 1), cell.GridLocation);
        Assert.Null(TypeDescriptor.GetProperties(host.CreateComponent(typeof(UILabel)))["GridLocation"]);
        host.DestroyComponent(grid);
        // TypeDescriptor caches property lists, so Refresh is needed before the removal can be
        // seen.
        TypeDescriptor.Refresh(cell);
        Assert.Null(TypeDescriptor.GetProperties(cell)["GridLocation"]);
    }

    /// <summary>
    /// Subclasses the editor only to reach its protected CreateNewItemTypes.
    /// </summary>
    class ItemsEditor : OptionItemCollectionEditor
    {
        public ItemsEditor() : base(typeof(OptionItemCollection)) { }
        public Type[] Offered => CreateNewItemTypes();
    }

    [Fact]
    public void Section_items_editor_offers_every_kind_of_option()
    {
        Assert.IsType<OptionItemCollectionEditor>(TypeDescriptor.GetProperties(new OptionSection())["Items"].GetEditor(typeof(System.Drawing.Design.UITypeEditor)));
        Type[] types = new ItemsEditor().Offered;
        Assert.Equal(7, types.Distinct().Count());
        // Each offered type must build, through its parameterless constructor, an instance that is
        // an OptionItem.
        Assert.All(types, t => Assert.IsAssignableFrom<OptionItem>(Activator.CreateInstance(t)));
    }
}
