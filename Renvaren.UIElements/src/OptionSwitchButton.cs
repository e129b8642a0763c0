/*
 * A check-box option shown as a switch. Its constructor clears the inherited SelectionEnabled
 * flag. The switch element is sized from its checked image, is not focusable and is placed
 * right-aligned and vertically centred.
 */
using System.Xml.Serialization;
using System.Drawing;
using Renvaren.Drawing;

namespace Renvaren.UIElements
{
    public class OptionSwitchButton : OptionCheckBox
    {
        public OptionSwitchButton()
        {
            m_flags &= ~(InternalOptionItemFlags.SelectionEnabled);
        }

        protected override UIElement OnCreateElement()
        {
            UISwitchButton el = new UISwitchButton();
            el.IsFocusable = false;
            el.AutoSize = false;
            Size buttonSize = Size.Empty;
            if (el.CheckedBoxImage != null)
            {
                buttonSize = el.CheckedBoxImage.Size;
                // Above 100% scaling, the image size is divided back by the DPI factors. Example:
                // at 150% a 90-pixel-wide image gives a width of 60.
                if (Constants.X_DPIScale > 1)
                {
                    buttonSize.Width = (int)(buttonSize.Width / Constants.X_DPIScale);
                    buttonSize.Height = (int)(buttonSize.Height / Constants.Y_DPIScale);
                }
            }
            else
                buttonSize = el.DefaultSize;


            el.FocusedBackground.BorderThickness = 0;
            // Border and padding are added after the image size is scaled down.
            el.AddBorderAndPadding(ref buttonSize);

            el.Layout = new ElementLayout(HAlignment.Right, VAlignment.Center, Thickness.Empty, buttonSize);

            return el;
        }
    }
}
