/*
 * Registers a system-wide Windows hotkey for a window handle and id, then watches the
 * application's message loop for WM_HOTKEY messages carrying that id and raises the supplied
 * handler. The constructor registers through user32 and adds the instance as a message filter. The
 * finalizer removes the filter and unregisters, using whatever Handle holds at that time.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace GarvoVo.HotKeys
{
	public class HotKey : IMessageFilter
	{
		protected const Int32 WM_HOTKEY = 0x0312;

		#region Declarations

		/// <summary>
		/// Values are bit flags matching the Win32 modifier values, so they combine with |; for
		/// example, Alt | Control gives 3.
		/// </summary>
		public enum KeyModifiers
		{
			None = 0,
			Alt = 1,
			Control = 2,
			Shift = 4,
			Windows = 8
		}

		protected IntPtr _Handle;
		public IntPtr Handle
		{
			get
			{
				return _Handle;
			}
			set
			{
				_Handle = value;
			}
		}
		protected Int32 _ID;

		#endregion

		#region Constructor & Destructor
		public HotKey(IntPtr handle, Int32 id, Keys key, KeyModifiers keyModifier, EventHandler onHotKey)
		{
			_Handle = handle;
			_ID = id;
			_OnHotKey += onHotKey;

			// Registration runs before AddMessageFilter, so if it throws, the instance is never
			// added as a filter.
			RegisterHotKey(key, keyModifier);
			Application.AddMessageFilter(this);
		}
		~HotKey()
		{
			Application.RemoveMessageFilter(this);
			UnregisterHotKey(_Handle, _ID);
		} 
		#endregion

		#region Win32 Hotkey Functions
		[DllImport("user32.dll", SetLastError=true)]
		private static extern bool RegisterHotKey( IntPtr hWnd, Int32 id, KeyModifiers fsModifiers, Keys vk);

		[DllImport("user32.dll", SetLastError=true)]
		private static extern bool UnregisterHotKey(IntPtr hWnd, Int32 id);

		#endregion

		#region Event Handler

		protected event EventHandler _OnHotKey;

		#endregion

		#region Protected Methods
		/// <summary>
		/// Register the hotkey with Windows.
		/// </summary>
		/// <param name="key">Key that should be pressed to activate the hotkey.</param>
		/// <param name="keyModifier">You should specify the <see cref="KeyModifiers">modifiers</see> that must be pressed to trigger the hotkey in addition to the actual "Hot Key".</param>
		protected void RegisterHotKey(Keys key, KeyModifiers keyModifier)
		{
			if (key == Keys.None)
				throw new HotKeyException("A hotkey can only be bound to a key being pressed.");

			// Any false return from the Win32 call is reported with this one message.
			if (!RegisterHotKey(_Handle, _ID, keyModifier, key))
				throw new HotKeyException("Hotkey is already registered.");
		}
		#endregion

		#region Implementation of IMessageFilter
		public bool PreFilterMessage(ref Message m)
		{
			if (m.Msg == WM_HOTKEY)
			{
				// WParam holds the id given at registration, so instances sharing a handle need
				// distinct ids. Returning true consumes the message.
				if(m.WParam.ToInt32() == this._ID)
				{
					_OnHotKey(this, new EventArgs());
					return true;
				}
			}

			return false;
			
		}
		#endregion
	}

	public class HotKeyException : ApplicationException
	{
		public HotKeyException(string message) : base(message)
		{
			
		}
	}
}
