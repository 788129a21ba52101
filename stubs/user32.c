/* Stand-in for the keyboard of user32.dll on this OS: GetAsyncKeyState, the one function that
   TelleTec.KeyInterceptor calls. It reads the real key state of the X display named by $DISPLAY
   (XQueryKeymap of libX11): 0x8000 while the key is down, 0 while it is up, for a code that is not
   mapped here, or when no display opens. TelleTec.csproj builds it into libuser32.so. */
#include <X11/Xlib.h>
#include <X11/keysym.h>

static Display *display;

static int KeyDown(char *keys, KeySym sym)
{
    KeyCode code;

    if (sym == NoSymbol) return 0;
    code = XKeysymToKeycode(display, sym);
    if (code == 0) return 0;
    return (keys[code / 8] >> (code % 8)) & 1;
}

short GetAsyncKeyState(int vk)
{
    char keys[32];
    KeySym sym1 = NoSymbol;
    KeySym sym2 = NoSymbol;

    if (display == NULL) display = XOpenDisplay(NULL);
    if (display == NULL) return 0;

    if (vk >= 0x41 && vk <= 0x5A) sym1 = XK_a + (vk - 0x41);        /* A..Z */
    else if (vk >= 0x30 && vk <= 0x39) sym1 = XK_0 + (vk - 0x30);   /* 0..9 */
    else switch (vk)
    {
        case 0x10: sym1 = XK_Shift_L; sym2 = XK_Shift_R; break;     /* Shift */
        case 0x11: sym1 = XK_Control_L; sym2 = XK_Control_R; break; /* Ctrl */
        case 0x12: sym1 = XK_Alt_L; sym2 = XK_Alt_R; break;         /* Alt */
        case 0xA0: sym1 = XK_Shift_L; break;
        case 0xA1: sym1 = XK_Shift_R; break;
        case 0xA2: sym1 = XK_Control_L; break;
        case 0xA3: sym1 = XK_Control_R; break;
        case 0xA4: sym1 = XK_Alt_L; break;
        case 0xA5: sym1 = XK_Alt_R; break;
        case 0x09: sym1 = XK_Tab; break;
        case 0x0D: sym1 = XK_Return; break;
        case 0x1B: sym1 = XK_Escape; break;
        case 0x20: sym1 = XK_space; break;
        default: return 0;
    }

    XQueryKeymap(display, keys);
    if (KeyDown(keys, sym1) || KeyDown(keys, sym2)) return (short)0x8000;
    return 0;
}
