#!/usr/bin/python3
"""Stand-in for the robot's controller board, not a rebuild of it.

A Modbus RTU slave at address 1, 9600 baud 8N1, on the serial device named by the first
argument. pymodbus answers every request from one store of 300 registers that serves both the
holding and the input registers, so a write changes what a later read returns. Any further
arguments are the starting values of registers 0, 1, 2, ... (decimal).
"""
import sys

from pymodbus.datastore import ModbusSequentialDataBlock, ModbusServerContext, ModbusSlaveContext
from pymodbus.server import StartSerialServer
from pymodbus.transaction import ModbusRtuFramer

values = [int(value) for value in sys.argv[2:]]
registers = ModbusSequentialDataBlock(0, values + [0] * (300 - len(values)))
board = ModbusSlaveContext(hr=registers, ir=registers, zero_mode=True)
StartSerialServer(context=ModbusServerContext(slaves={1: board}, single=False), framer=ModbusRtuFramer,
                  port=sys.argv[1], baudrate=9600, bytesize=8, parity="N", stopbits=1)
