#!/bin/sh
# Sets up the stand-ins of this machine (see README): the winspool.drv library.
set -e
cd "$(dirname "$0")"
gcc -shared -fPIC -Wall -o libwinspool.drv.so winspool.c
