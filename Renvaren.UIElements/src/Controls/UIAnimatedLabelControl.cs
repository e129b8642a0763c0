using System.Windows.Forms;
using System.ComponentModel;

namespace Renvaren.UIElements.Controls
{
    /// <summary>
    /// Control containing working animated text element.
    /// </summary>
    [Docking(DockingBehavior.Never)]
    public class UIAnimatedLabelControl : UIElementControl
    {
        private UIAnimatedLabel m_animationText;

        /// <summary>
        /// Inicialization
        /// </summary>
        public UIAnimatedLabelControl()
            : base(new UIAnimatedLabel())
        {
            // Kept as a typed reference to the element passed to the base constructor, so the
            // properties below need no cast.
            m_animationText = (UIAnimatedLabel)this.UIControl;
        }

        /// <summary>
        /// Gets or sets the text associated with this control.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Browsable(true)]
        public override string Text
        {
            // Overridden only to make Text browsable and serialized by the designer; the value
            // itself is held by the base.
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
            }
        }

        /// <summary>
        /// Gets or set string format in text.
        /// </summary>
        [Localizable(true)]
        [Category("Appearance")]
        [Description("The string of format specifier characters that indicate how a text is to be displayed.")]
        [DefaultValue("{0}")]
        public string TextFormat
        {
            // The default is "{0}", meaning the text is shown unchanged unless a format is set.
            get { return m_animationText.TextFormat; }
            set { m_animationText.TextFormat = value; }
        }

        /// <summary>
        /// Get or set direction in which label will be animated
        /// </summary>
        [Category("Behavior"), Description("Direction in which label will be animated")]
        public AnimationType AnimationType { get { return m_animationText.AnimationType; } set { m_animationText.AnimationType = value; } }

        /// <summary>
        /// Get or set speed of animation defined as number of pixels per minute.
        /// </summary>
        [Category("Behavior"), Description("Speed of animation defined as number of pixels per minute.")]
        public int AnimationSpeed { get { return m_animationText.AnimationSpeed; } set { m_animationText.AnimationSpeed = value; } }

        /// <summary>
        /// Get if animation is started
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public bool AnimationStarted { get { return m_animationText.AnimationStarted; } }

        /// <summary>
        /// Resets the text position.
        /// </summary>
        public void ResetTextPosition()
        {
            m_animationText.ResetTextPosition();
        }

        /// <summary>
        /// Start animation.
        /// </summary>
        /// <remarks>
        /// Return True if text is longer than text element to start animation.
        /// </remarks>
        public bool StartAnimation()
        {
            // Returns false when the text fits inside the element, since there is then nothing to
            // scroll.
            return m_animationText.StartAnimation();
        }

        /// <summary>
        /// Stop animation.
        /// </summary>
        /// <remarks>
        /// Return True if text was in moving state and animation was stopped.
        /// </remarks>
        public bool StopAnimation()
        {
            // Returns true only if the text was moving and has now been stopped.
            return m_animationText.StopAnimation();
        }
    }
}
