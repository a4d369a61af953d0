using System;
using System.Windows.Forms;

namespace WindowStyles
{
	/// <summary>
	/// Shared hook that turns the application's key-down messages into KeyDown, with the modifier
	/// keys held. A handler that sets Handled stops the message.
	/// </summary>
	public class KeyboardHook : MessageFilterHelper
	{
		private const int WM_KEYDOWN = 0x100;

		private static KeyboardHook m_instance;

		public event KeyEventHandler KeyDown;

		protected KeyboardHook()
		{
		}

		/// <summary>
		/// After Dispose the next call makes a new hook.
		/// </summary>
		public static KeyboardHook Instance
		{
			get
			{
				if (m_instance == null)
					m_instance = new KeyboardHook();
				return m_instance;
			}
		}

		/// <summary>
		/// True while any window still handles the hook's keys.
		/// </summary>
		public bool InUse
		{
			get { return KeyDown != null; }
		}

		protected override void OnPreFilterMessage(PreFilterMessageEventArgs e)
		{
			base.OnPreFilterMessage(e);

			if ((e.Message.Msg == WM_KEYDOWN) && (KeyDown != null))
			{
				KeyEventArgs ke = new KeyEventArgs((Keys)(int)e.Message.WParam | Control.ModifierKeys);

				// A handled key goes no further, not even to the other handlers
				foreach (KeyEventHandler handler in KeyDown.GetInvocationList())
				{
					handler(this, ke);
					if (ke.Handled)
					{
						e.FilterMessage = true;
						break;
					}
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);

			if (m_instance == this)
				m_instance = null;
		}
	}
}
