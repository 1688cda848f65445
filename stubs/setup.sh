#!/bin/sh
# Sets up the stand-ins of this machine (see README): the winspool.drv library, the shop's
# printers as CUPS queues, and the Run key that Windows' registry always has.
set -e
cd "$(dirname "$0")"
gcc -shared -fPIC -Wall -o libwinspool.drv.so winspool.c
pgrep -x cupsd >/dev/null || cupsd
for printer in Receipt Invoice; do
    lpadmin -p $printer -E -v file:///dev/null
done
csharp -e 'Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run").Close();'
