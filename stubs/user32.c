/* Stand-in for Windows' user32.dll: keeps the registered hotkeys; sends no WM_HOTKEY. */
struct hotKey
{
	void *hWnd;
	int id, modifiers, vk, used;
};
static struct hotKey keys[64];

int RegisterHotKey(void *hWnd, int id, int modifiers, int vk)
{
	int i, free = -1;
	for (i = 63; i >= 0; i--)
	{
		if (!keys[i].used)
			free = i;
		else if (keys[i].modifiers == modifiers && keys[i].vk == vk)
			return 0;
	}
	if (free < 0)
		return 0;
	keys[free] = (struct hotKey){ hWnd, id, modifiers, vk, 1 };
	return 1;
}

int UnregisterHotKey(void *hWnd, int id)
{
	int i;
	for (i = 0; i < 64; i++)
	{
		if (keys[i].used && keys[i].hWnd == hWnd && keys[i].id == id)
		{
			keys[i].used = 0;
			return 1;
		}
	}
	return 0;
}
