using System;
using UnityEngine.UIElements;

namespace RaldaVio.SDK.Editor.UIToolkitWindows
{
	/// <summary>
	/// A button added to the end of its parent; a disabled button ignores clicks.
	/// </summary>
	public class CUIToolkitButton
	{
		private readonly Button _button;

		public CUIToolkitButton(VisualElement parent, string text, Action onClick)
		{
			_button = new Button(onClick) { text = text };
			parent?.Add(_button);
		}

		public void SetDisable(bool disable)
		{
			_button.SetEnabled(!disable);
		}
	}
}
