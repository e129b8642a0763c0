// Names the element files import (UIColorRoller.cs, DateTimeList.cs) but use nothing from.
namespace Renvaren
{
	internal static class NativeMethods
	{
	}
}

namespace Renvaren.Localization
{
}

namespace Renvaren.Controls.CommonControls
{
}

namespace Renvaren.UIElements.MessageListView
{
}
