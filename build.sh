#!/bin/bash
# Installs what a new machine lacks (Debian's Mono, Xvfb, OpenSSH server and pymodbus), builds the
# program and its tests, and starts the device stand-in of stubs/device.
set -e
cd "$(dirname "$0")"
if ! command -v mono >/dev/null || ! command -v Xvfb >/dev/null || ! [ -x /usr/sbin/sshd ] \
        || ! /usr/bin/python3 -c "import pymodbus" 2>/dev/null; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mono-complete xvfb openssh-server python3-pymodbus >/dev/null
fi
dotnet build ModbusSrvCfgTool.slnx -v quiet -nologo
bash stubs/device/start.sh
