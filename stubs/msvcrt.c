/* Stand-in for msvcrt's _getch, Windows' C runtime, which libc lacks: reads one key without echo
   and returns it, or -1 at the end of input. */
#include <termios.h>
#include <unistd.h>

int _getch(void)
{
    struct termios Saved, Raw;
    unsigned char Key;
    int IsTerminal = tcgetattr(0, &Saved) == 0;
    ssize_t Count;
    if (IsTerminal)
    {
        Raw = Saved;
        Raw.c_lflag &= ~(ICANON | ECHO);
        Raw.c_cc[VMIN] = 1;
        Raw.c_cc[VTIME] = 0;
        tcsetattr(0, TCSANOW, &Raw);
    }
    Count = read(0, &Key, 1);
    if (IsTerminal)
        tcsetattr(0, TCSANOW, &Saved);
    return Count == 1 ? Key : -1;
}
