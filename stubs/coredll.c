/* Stand-in for coredll.dll, the Windows CE kernel library (a device this machine is not).
   Built into libcoredll.so beside the programs; Mono finds "coredll.dll" under that name.
   Windows, power states and the screen are the device's: each call leaves this machine alone. */
#include <stdint.h>
#include <time.h>
#include <sys/time.h>

typedef struct
{
    uint16_t Year, Month, DayOfWeek, Day, Hour, Minute, Second, Milliseconds;
} SYSTEMTIME;

/* No window of the device's shell exists here. */
int FindWindow(const char *className, const char *windowName) { return 0; }
int ShowWindow(int windowHandle, int showCommand) { return 0; }

/* The device's power is not this machine's: nothing is switched off or reset. */
int SetSystemPowerState(const char *systemState, int stateFlags, int options) { return 0; }
int KernelIoControl(int code, void *inBuffer, int inSize, void *outBuffer, int outSize, int *returned) { return 0; }

/* The real UTC clock. */
void GetSystemTime(SYSTEMTIME *time)
{
    struct timeval now;
    struct tm utc;
    gettimeofday(&now, 0);
    gmtime_r(&now.tv_sec, &utc);
    time->Year = (uint16_t)(utc.tm_year + 1900);
    time->Month = (uint16_t)(utc.tm_mon + 1);
    time->DayOfWeek = (uint16_t)utc.tm_wday;
    time->Day = (uint16_t)utc.tm_mday;
    time->Hour = (uint16_t)utc.tm_hour;
    time->Minute = (uint16_t)utc.tm_min;
    time->Second = (uint16_t)utc.tm_sec;
    time->Milliseconds = (uint16_t)(now.tv_usec / 1000);
}

/* This machine's clock is left alone. */
uint32_t SetSystemTime(const SYSTEMTIME *time) { return 0; }

/* No screen device context: nothing is copied, so a screenshot comes out blank. */
void *GetDC(void *window) { return 0; }
int ReleaseDC(void *window, void *dc) { return 1; }
int BitBlt(void *dest, int x, int y, int width, int height, void *src, int xSrc, int ySrc, uint32_t rop) { return 0; }
