#!/bin/bash
# Starts the device stand-in on this machine: SFTP (Debian's openssh-server) on 127.0.0.1 port 22
# for the account fpauser / fpapass, and Modbus TCP (Debian's python3-pymodbus) on 127.0.0.1 port
# 502. Servers already running are left alone; the mapping is laid anew on every call.
set -e
here="$(cd "$(dirname "$0")" && pwd)"
root=/srv/fpa-device

id fpauser >/dev/null 2>&1 || useradd -M -d / -s /usr/sbin/nologin fpauser
echo fpauser:fpapass | chpasswd

mkdir -p "$root/etc/fpamodbus" "$root/tmp"
chown root:root "$root" "$root/etc" && chmod 755 "$root" "$root/etc"
chown fpauser "$root/tmp"
cp "$here/vars.xml" "$root/etc/fpamodbus/vars.xml"
rm -rf "$root/tmp/fpamodbus"

listening() { (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null; }

if ! listening 22; then
    ssh-keygen -A >/dev/null
    mkdir -p /run/sshd
    /usr/sbin/sshd -f "$here/sshd_config"
fi
if ! listening 502; then
    nohup /usr/bin/python3 "$here/modbus_server.py" "$here/registers.txt" >/dev/null 2>&1 &
fi
for port in 22 502; do
    for i in $(seq 50); do listening $port && break; sleep 0.2; done
done
