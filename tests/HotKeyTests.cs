/*
 * Tests HotKey by building window messages and routing them through Application.FilterMessage,
 * which reaches any HotKey constructed in a test, so each test checks how a HotKey handles
 * messages, refuses keys, and releases its key.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using GarvoVo.HotKeys;
using Xunit;

public class HotKeyTests
{
	/// <summary>
	/// The message's wParam carries the hotkey id; the return value tells whether a filter consumed
	/// the message.
	/// </summary>
	static Boolean Send(Int32 msg, Int32 id)
	{
		Message m = Message.Create(IntPtr.Zero, msg, (IntPtr)id, IntPtr.Zero);
		return Application.FilterMessage(ref m);
	}

	[Fact]
	public void PressRunsHandlerOfItsIdOnly()
	{
		Int32 calls = 0;
		new HotKey(IntPtr.Zero, 1, Keys.F1, HotKey.KeyModifiers.Control, (s, e) => calls++);
		Assert.True(Send(0x0312, 1));
		// A message with another id must go unhandled.
		Assert.False(Send(0x0312, 2));
		// 0x0100 is WM_KEYDOWN rather than WM_HOTKEY (0x0312), so even a matching id is ignored.
		Assert.False(Send(0x0100, 1));
		Assert.Equal(1, calls);
	}

	[Fact]
	public void RegisterRefusesNoKeyAndTakenKey()
	{
		Assert.Throws<HotKeyException>(() => new HotKey(IntPtr.Zero, 3, Keys.None, HotKey.KeyModifiers.None, null));
		new HotKey(IntPtr.Zero, 4, Keys.F2, HotKey.KeyModifiers.Alt, null);
		// Same F2 and Alt as the hotkey kept above, so the key is already taken.
		Assert.Throws<HotKeyException>(() => new HotKey(IntPtr.Zero, 5, Keys.F2, HotKey.KeyModifiers.Alt, null));
	}

	/// <summary>
	/// NoInlining keeps the HotKey reference inside this frame, so nothing reaches it after return.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	static void RegisterAndDrop()
	{
		// Removing it from the filters drops the application's reference, leaving it collectable.
		Application.RemoveMessageFilter(new HotKey(IntPtr.Zero, 6, Keys.F3, HotKey.KeyModifiers.Shift, null));
	}

	[Fact]
	public void CollectedHotKeyFreesItsKey()
	{
		RegisterAndDrop();
		GC.Collect();
		GC.WaitForPendingFinalizers();
		// The test expects the finalized instance to have released Shift+F3, so registering it
		// again must not throw.
		new HotKey(IntPtr.Zero, 7, Keys.F3, HotKey.KeyModifiers.Shift, null);
	}
}
