/* Stand-in for the abort dialog of SDBase.dll that 004's llrcWrapper calls when a remote call outlives its
 * timeout. There is no window: the library keeps the dialog's shown state, waits the milliseconds it is
 * given, and reports aborted once abort has been pressed. llrcPressAbort is the abort button, for the
 * tests and the example. Mono loads it as libSDBase.so from beside the assemblies. */
#include <unistd.h>

static volatile int shown;
static volatile int aborted;

/* Shows (1) or hides (0) the dialog; showing it starts a new wait, not aborted. */
int llrcShowAbortDlg(int bShow)
{
    if (bShow)
        aborted = 0;
    shown = bShow != 0;
    return 0;
}

int llrcIsAbortDlg(void)
{
    return shown;
}

/* Processes the dialog for nMilliseconds; returns nonzero while it is still up, 0 once abort was pressed. */
int llrcProcessAbortDlg(int nMilliseconds)
{
    if (nMilliseconds > 0)
        usleep((useconds_t)nMilliseconds * 1000);
    return shown && !aborted;
}

int llrcIsAborted(void)
{
    return aborted;
}

/* The abort button: closes a shown dialog as aborted. Returns 1 when a dialog was up, 0 otherwise. */
int llrcPressAbort(void)
{
    if (!shown)
        return 0;
    aborted = 1;
    shown = 0;
    return 1;
}
