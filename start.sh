#!/bin/bash
# Builds the program, starts the device stand-in and opens the main window under Mono.
set -e
cd "$(dirname "$0")"
bash build.sh
MONO_IOMAP=all exec mono ModbusSrvCfgTool/bin/Debug/net48/ModbusSrvCfgTool.exe
