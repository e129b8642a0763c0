namespace Renvaren.UIElements.Controls
{
	using System;
	using System.Windows.Forms;
	using Renvaren.UIElements;
	using System.ComponentModel;
	using System.Xml.Serialization;
	using System.Drawing;
	using System.Drawing.Design;
	#region UIOptionViewControl
	/// <summary>
	/// Lists images and labels acting as editors of one type. Images and labels are arranged in vertical sections. Sections contain rows of elements. Contains a navigation system to jump from page to page if a page is defined for an input.
	/// </summary>
	[Designer(typeof(Renvaren.UIElements.Controls.Design.UIOptionViewControlDesigner), typeof(System.ComponentModel.Design.IDesigner)),
	System.ComponentModel.DefaultEvent("ButtonStateChanged")]
	public class UIOptionViewControl : UIElementControl
	{
		#region Fields (1)

		/// <summary>
		/// This field holds the same object as UIControl, cast once in the constructor, so later
		/// members need no cast of their own.
		/// </summary>
		private Renvaren.UIElements .UIOptionView m_optionView;
		#endregion
		#region Constructors (1)

		///<summary>
		///Creates a new instance of the <see cref="UIOptionViewControl" /> class.
		///</summary>
		public UIOptionViewControl()
			: base(new Renvaren.UIElements .UIOptionView())
		{
			// The cast cannot fail because the base constructor was just handed a UIOptionView.
			m_optionView = (Renvaren.UIElements .UIOptionView)this.UIControl;
		}
		#endregion

		#region Properties (29)

		/// <summary>
		/// An ambient value of null means no font of its own is stored here, so the designer treats
		/// the font as inherited and does not serialize it.
		/// </summary>
		[AmbientValue(null),
		Category("Appearance - Section"),
		Description("The font used to display section header."),
		Localizable(true)]
		public Font HeaderFont
		{
			get { return m_optionView.HeaderFont; }
			set { m_optionView.HeaderFont = value; }
		}
		/// <summary>
		/// Color.Empty is the ambient value, so an unset colour is treated as inherited and is left
		/// out of the designer code. The same rule holds for the other colour properties in this
		/// section.
		/// </summary>
		[AmbientValue(typeof(Color), "Empty"),
		Category("Appearance - Section"),
		Description("The color used to display section header.")]
		public Color HeaderForeColor
		{
			get { return m_optionView.HeaderForeColor; }
			set { m_optionView.HeaderForeColor = value; }
		}

		[AmbientValue(typeof(Color), "Empty"),
		Category("Appearance - Section"),
		Description("The color used to display row title when the row is selected.")]
		public Color SelectedForeColor
		{
			get { return  m_optionView.SelectedForeColor; }
			set { m_optionView.SelectedForeColor = value; }
		}

		[AmbientValue(null),
		Category("Appearance - Section"),
		Description("The font used to display row description."),
		Localizable(true)]
		public Font LabelFont
		{
			get { return m_optionView.LabelFont; }
			set { m_optionView.LabelFont = value; }
		}

		[AmbientValue(typeof(Color), "Empty"),
		Category("Appearance - Section"),
		Description("The color used to display row description.")]
		public Color LabelForeColor
		{
			get { return m_optionView.LabelForeColor; }
			set { m_optionView.LabelForeColor = value; }
		}
        [AmbientValue(typeof(Color), "Empty"),
        Category("Appearance - Section"),
		Description("The color used to display row description when the row is selected.")]
        public Color SelectedLabelForeColor
        {
            get { return m_optionView.SelectedLabelForeColor; }
            set { m_optionView.SelectedLabelForeColor = value; }
        }

		 [Category("Appearance - Section")]
        public int SectionBorderThickness
        {
          get { return m_optionView.SectionBorderThickness; }
          set { m_optionView.SectionBorderThickness = value; }
        }

		 [Category("Appearance - Section")]
		 public Color SectionBorderColor
		 {
			 get { return m_optionView.SectionBorderColor; }
			 set { m_optionView.SectionBorderColor = value; }
		 }

		 [Category("Appearance - Section")]
		 public Color OddRowColor
		 {
			 get { return m_optionView.OddRowColor; }
			 set { m_optionView.OddRowColor = value; }
		 }
		 [Category("Appearance - Section")]
		 public Color RowColor
		 {
			 get { return m_optionView.RowColor; }
			 set { m_optionView.RowColor = value;}
		 }

		 [Category("Appearance - Section")]
		 public Color SelectedRowColor
		 {
			 get { return m_optionView.SelectedRowColor; }
			 set { m_optionView.SelectedRowColor = value; }
		 }

		 [Category("Appearance - Section")]
		 public Color SelectedBorderColor
		 {
			 get { return m_optionView.SelectedBorderColor; }
			 set { m_optionView.SelectedBorderColor = value; }
		 }

		 [Category("Appearance - Section")]
		 public int SectionRoundedCornerRadius
		 {
			 get { return m_optionView.SectionRoundedCornerRadius; }
			 set { m_optionView.SectionRoundedCornerRadius = value; }
		 }

		 [Category("Appearance - Section")]
		 public OptionLabelType DefaultRowType
		 {
			 get { return m_optionView.DefaultRowType; }
			 set { m_optionView.DefaultRowType = value; }
		 }
		 
		 [Category("Behavior")]
		 public bool ShowSectionTitles
		 {
			 get { return m_optionView.ShowSectionTitles; }
			 set { m_optionView.ShowSectionTitles = value; }
		 }

		 [Category("Behavior")]
		 public bool ShowIcons
		 {
			 get { return m_optionView.ShowIcons; }
			 set { m_optionView.ShowIcons = value; }
		 }
		 [Category("Behavior")]
		 public int PageAnimationDelay
		 {
			 get { return m_optionView.PageAnimationDelay; }
			 set { m_optionView.PageAnimationDelay = value; }
		 }
		 [Category("Appearance - Section")]
		 public int RowHeight
		 {
			 get { return m_optionView.RowHeight; }
			 set { m_optionView.RowHeight = value; }
		 }
		 [Category("Appearance - Section")]
		 public int IconAreaWidth
		 {
			 get { return m_optionView.IconAreaWidth; }
			 set { m_optionView.IconAreaWidth = value; }
		 }
		 /// <summary>
		 /// There is no setter. Content serialization makes the designer write out the items of the
		 /// existing collection instead of replacing it.
		 /// </summary>
		 [Category("Appearance"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		 public OptionSectionCollection Sections
		 {
			 get { return m_optionView.Sections; }
		 }
		/// <summary>
		/// Gets or sets the scroll position
		/// </summary>
		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Point ScrollPosition
		{
			get{return m_optionView.ScrollPosition;}
			set{m_optionView.ScrollPosition = value;}
		}

		/// <summary>
		/// Specifies the physical friction that influences the speed of scrolling.
		/// </summary>
		[Category("Scrollbars"),
		Description("Specifies the physical friction that influences the speed of scrolling.")]
		public int TouchScrollFriction
		{
			set{m_optionView.TouchScrollFriction = value;}
			get{return m_optionView.TouchScrollFriction;}
		}


		/// <summary>
		/// Parametric value for touch scroll. Determines how many pixels between screen
		/// samples to consider as significant, so it can be treated as real touch movement.
		/// </summary>
		[Category("Scrollbars"),
		Description("Parametric value for touch scroll.")]
		public int TouchScrollSensitivity
		{
			set{m_optionView.TouchScrollSensitivity = value;}
			get{return m_optionView.TouchScrollSensitivity;}
		}

		/// <summary>
		/// Specifies the bounce mode on document edges.
		/// </summary>
		[Category("Scrollbars"),
		Description("Specifies the bounce mode on document edges.")]
		public BounceMode BounceMode
		{
			set{m_optionView.BounceMode = value;}
			get{return m_optionView.BounceMode;}
		}

		/// <summary>
		/// Gets or sets whether to use default or custom scrollers. Default scrollers are static on the right and bottom.
		/// </summary>
		[Browsable(false),
		XmlIgnore,
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Obsolete("Use property \"ScrollBarsMode=ScrollBarsMode.AutoHide\" instead of \"AutoHideScrollers\" ",false)]
		public bool AutoHideScrollers
		{
			// Reads true only for AutoHide. Any other mode, not only Fixed, reads false.
			get{return m_optionView.ScrollBarsMode == ScrollBarsMode.AutoHide;}
			// Writing false always selects Fixed, even if the view was in some other mode before.
			set{m_optionView.ScrollBarsMode = value?ScrollBarsMode.AutoHide:ScrollBarsMode.Fixed;}
		}

		/// <summary>
		/// Gets or sets scroll bars mode. Default scrollers are static on the right and bottom.
		/// </summary>
		[Category("Scrollbars")]
		public ScrollBarsMode ScrollBarsMode
		{
			set{m_optionView.ScrollBarsMode = value;}
			get{return m_optionView.ScrollBarsMode;}
		}

		


		/// <summary>
		/// Gets or sets whether to show the horizontal and vertical scroll bars or not.
		/// </summary>
		[Category("Scrollbars")]
		public ScrollBars ScrollBarsVisibility
		{
			set{m_optionView.ScrollBarsVisibility = value;}
			get{return m_optionView.ScrollBarsVisibility;}
		}

		/// <summary>
		/// Gets or sets the size of Horizontal scroll bars.
		/// </summary>
		[Category("Scrollbars")]
		public int HorizontalScrollBarSize
		{
			set{m_optionView.HorizontalScrollBarSize = value;}
			get{return m_optionView.HorizontalScrollBarSize;}
		}


		/// <summary>
		/// Gets or sets the size of Vertical scroll bars.
		/// </summary>
		[Category("Scrollbars")]
		public int VerticalScrollBarSize
		{
			set{m_optionView.VerticalScrollBarSize = value;}
			get{return m_optionView.VerticalScrollBarSize;}
		}

		#endregion
		#region Methods (6)

		/// <summary>
		///	Selects the given option button and focuses it.
		/// </summary>
		public bool Select(OptionLabel item)
		{
			// This forwards to the inner view, which handles both selecting the option and
			// focusing it.
			return m_optionView.Select(item);
		}

		/// <summary>
		/// Scrolls the view to the specified element making sure that it is visible in the view.
		/// </summary>
		/// <param name="item"></param>
		/// <returns>True if the view was scrolled, otherwise false.</returns>
		public bool EnsureVisible(OptionLabel item)
		{
				return m_optionView.EnsureVisible(item);
		}

		/// <summary>
		/// Scrolls the view to the specified element making sure that it is visible in the view.
		/// </summary>
		/// <param name="optionControl"></param>
		public override void EnsureVisible(UIElement optionControl)
		{
			m_optionView.EnsureVisible(optionControl);
		}

		/// <summary>
		/// Scrolls the view to the focused element making sure that it is visible in the view.
		/// </summary>
		public override void EnsureVisibleFocusedElement()
		{
			// The selected item of the option view counts as its focused element. What happens
			// when nothing is selected depends on the inner view's EnsureVisible.
			this.EnsureVisible(m_optionView.SelectedItem);
		}

		/// <summary>
		/// Jump back to the homepage.
		/// </summary>
		/// <returns>True if a jump was made, false otherwise.</returns>
		public bool BackToHomePage()
		{
			return m_optionView.BackToHomePage();
		}

		/// <summary>
		/// Jump to the previous page.
		/// </summary>
		/// <returns>True if a jump was made, false otherwise.</returns>
		public bool BackToPreviousPage()
		{
			return m_optionView.BackToPreviousPage();
		}
		#endregion

		#region Events (8)

		/// <summary>
		/// Occurs when the page is going to be changed.
		/// </summary>
		[Category("Action"),
		Description("Occurs when the page is going to be changed.")]
		public event UIOptionActionEventArgsHandler OptionPageChanging
		{
			// The event accessors pass subscriptions straight to the inner view, so handlers are
			// held there and never by this control. A handler must be removed through the same
			// control it was added on.
			add{ m_optionView.OptionPageChanging += value; }
			remove{ m_optionView.OptionPageChanging -= value; }
		}

		/// <summary>
		/// Occurs when the page is changed.
		/// </summary>
		[Category("Action"),
		Description("Occurs when the page is changed.")]
		public event UIOptionActionEventArgsHandler OptionPageChanged
		{
			add{ m_optionView.OptionPageChanged += value; }
			remove{ m_optionView.OptionPageChanged -= value; }
		}		
		
		/// <summary>
		/// This is hidden from the property grid and kept only so existing subscribers still work.
		/// It forwards to the same inner event as before.
		/// </summary>
		[Category("Action"),
		Description("Occurs when the button is going to chang its state."),
		Browsable(false),
		Obsolete("Use OnItemChanging event instead.")]
		public event UIOptionActionEventArgsHandler ButtonStateChanging
		{
			add{ m_optionView.ButtonStateChanging+= value; }
			remove{ m_optionView.ButtonStateChanging -= value; }
		}

		[Category("Action"),
		Description("Occurs when the button changed is state."),
		Browsable(false),
		Obsolete("Use OnItemChanged event instead.")]
		public event UIOptionActionEventArgsHandler ButtonStateChanged
		{
			add{ m_optionView.ButtonStateChanged += value; }
			remove{ m_optionView.ButtonStateChanged-= value; }
		}
		/// <summary>
		/// Occurs when the item is about to change.
		/// </summary>
		[Category("Action"),
		Description("Occurs when the item is about to change.")]
		public event UIOptionItemChangingEventHandler ItemChanging
		{
			add{ m_optionView.ItemChanging+= value; }
			remove{ m_optionView.ItemChanging -= value; }
		}
		/// <summary>
		/// Occurs when the item was changed.
		/// </summary>
		[Category("Action"),
		Description("Occurs when the item was changed.")]
		public event UIOptionActionEventArgsHandler ItemChanged
		{
			add{ m_optionView.ItemChanged += value; }
			remove{ m_optionView.ItemChanged-= value; }
		}

		/// <summary>
		/// Occurs when the selection is going to be changed.
		/// </summary>
		[Category("Action"),
		Description("Occurs when the selection is going to be changed.")]
		public event UIOptionViewSelectionEventHandler SelectionChanging
		{
			add{ m_optionView.SelectionChanging+= value; }
			remove{ m_optionView.SelectionChanging -= value; }
		}

		/// <summary>
		/// Occurs when the selection was changed.
		/// </summary>
		[Category("Action"),
		Description("Occurs when the selection changed.")]
		public event EventHandler SelectionChanged
		{
			add{ m_optionView.SelectionChanged+= value; }
			remove{ m_optionView.SelectionChanged -= value; }
		}
		#endregion

	}
	#endregion
}
