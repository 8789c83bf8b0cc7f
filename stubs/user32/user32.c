/* Stand-in for the two user32.dll calls that Login makes, which Mono on Linux lacks: it keeps a
   value for each window and index, as Windows keeps a window class's style. */
#define SLOTS 64

static struct { void *hwnd; int index; int value; } slots[SLOTS];
static int used;

static int *find(void *hwnd, int index)
{
    int i;
    for (i = 0; i < used; i++)
        if (slots[i].hwnd == hwnd && slots[i].index == index)
            return &slots[i].value;
    if (used == SLOTS)
        used = 0;
    slots[used].hwnd = hwnd;
    slots[used].index = index;
    slots[used].value = 0;
    return &slots[used++].value;
}

int GetClassLong(void *hwnd, int index)
{
    return *find(hwnd, index);
}

int SetClassLong(void *hwnd, int index, int value)
{
    int *slot = find(hwnd, index);
    int old = *slot;
    *slot = value;
    return old;
}
