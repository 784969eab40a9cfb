/*
 * Stand-in for the keyboard-state calls of Windows' user32: the calling thread's key states,
 * set with SetKeyboardState and read with GetKeyState (high bit: the key is down; low bit:
 * toggled).
 */
#include <string.h>

static __thread unsigned char keys[256];

short GetKeyState(int virtualKey)
{
    unsigned char state = keys[virtualKey & 255];
    return (short)(((state & 0x80) ? 0xFF80 : 0) | (state & 1));
}

int SetKeyboardState(const unsigned char *state)
{
    memcpy(keys, state, sizeof keys);
    return 1;
}
