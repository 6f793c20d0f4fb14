using UnityEngine.UIElements;

namespace RaldaVio.SDK.Editor.Helpers
{
	public static class UIToolkitHelper
	{
		/// <summary>
		/// Shows or hides the element through its display style, so a hidden element takes no space.
		/// </summary>
		public static void SetActive(this VisualElement element, bool active)
		{
			if (element == null)
				return;
			element.style.display = active ? DisplayStyle.Flex : DisplayStyle.None;
		}
	}
}
