/* Stand-in for the one wininet.dll call the add-in makes, InternetGetConnectedState.
   Mono loads libwininet.so for "wininet.dll". It reports whether this machine has a network
   route: an up route (RTF_UP) in /proc/net/route on an interface other than "lo". */
#include <stdio.h>
#include <string.h>

int InternetGetConnectedState(int description, int reserved)
{
    char line[512], ifname[64];
    unsigned long dest, gw;
    unsigned int flags;
    int up = 0;
    FILE *f = fopen("/proc/net/route", "r");
    (void)description; (void)reserved;
    if (!f) return 0;
    if (fgets(line, sizeof line, f))
        while (!up && fgets(line, sizeof line, f))
            if (sscanf(line, "%63s %lx %lx %x", ifname, &dest, &gw, &flags) == 4 && strcmp(ifname, "lo") && (flags & 1))
                up = 1;
    fclose(f);
    return up;
}
