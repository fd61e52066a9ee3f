/*
 * A button that marks the Up and Down arrows as input keys, so its key events receive them instead
 * of focus navigation.
 */
using System.Windows.Forms;

namespace JaldeNia.UI
{
	class UpDownKeyCapturingButton : Button
	{
		protected override bool IsInputKey(Keys keyData)
		{
			switch (keyData)
			{
				case Keys.Up:
				case Keys.Down:
					{
						
						return true;
					}
				default:
					{
						// Every other key keeps the Button's default handling.
						return base.IsInputKey(keyData);
					}
			}
		}

	}
}
