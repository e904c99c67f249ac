# Stand-in for the device's Modbus TCP server: serves the holding registers listed in the file
# given as its argument on 127.0.0.1 port 502, register N at zero-based address N-1.
import sys

from pymodbus.datastore import ModbusSequentialDataBlock, ModbusServerContext, ModbusSlaveContext
from pymodbus.server import StartTcpServer

values = {}
with open(sys.argv[1]) as f:
    for line in f:
        if line.strip() and not line.startswith("#"):
            register, value = line.split("=")
            values[int(register)] = int(value)

block = ModbusSequentialDataBlock(0, [values.get(r, 0) for r in range(1, max(values) + 1)])
context = ModbusServerContext(slaves=ModbusSlaveContext(hr=block, zero_mode=True), single=True)
StartTcpServer(context=context, address=("127.0.0.1", 502))
