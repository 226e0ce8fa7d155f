// Stand-in for the device's soft input panel (the on-screen keyboard). There is none on this
// host, so nothing toggles it; setting Enabled raises EnabledChanged as the device's keyboard
// button did, and Bounds is the panel's 240x80 rectangle at the bottom of the screen.
using System;
using System.Drawing;

namespace Microsoft.WindowsCE.Forms
{
	public class InputPanel
	{
		bool enabled;

		public event EventHandler EnabledChanged;

		public bool Enabled
		{
			get { return enabled; }
			set
			{
				enabled = value;
				if(EnabledChanged != null)
					EnabledChanged(this, EventArgs.Empty);
			}
		}

		public Rectangle Bounds
		{
			get { return new Rectangle(0, 240, 240, 80); }
		}
	}
}
