// Stands in for the measuring instrument, which these machines lack: it writes one PD cycle
// record per 20 ms mains cycle to a serial port, in the layout that MeasurementWindow reads,
// from the command byte 'S' until the command byte 'E' (Start and Stop in the program).
// Commands are read only between two records, so the records start and stop at a record
// boundary. Usage: MeasuringDevice PORT [SECONDS]; the voltage rises, stays and falls over
// SECONDS (default 60), again and again until the program is stopped, sending or not.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Threading;

if (args.Length < 1)
{
    Console.Error.WriteLine("usage: MeasuringDevice PORT [SECONDS]");
    return 1;
}
double span = args.Length > 1 ? double.Parse(args[1], CultureInfo.InvariantCulture) : 60;
const double peak = 1000;       // raw voltage at the top of the course
const double inception = 600;   // raw voltage above which discharges start

using SerialPort port = new SerialPort(args[0]);
port.Open();
BinaryWriter writer = new BinaryWriter(port.BaseStream);
Random random = new Random();
Stopwatch clock = Stopwatch.StartNew();
bool sending = false;
for (long cycle = 0; ; cycle++)
{
    while (port.BytesToRead > 0)
    {
        int command = port.ReadByte();
        if (command == 'S')
            sending = true;
        else if (command == 'E')
            sending = false;
    }
    if (sending)
    {
        // A third of the span rising, a third at the peak, a third falling.
        double t = cycle * 0.02 % span / span;
        double voltage = peak * Math.Min(1, Math.Min(3 * t, 3 - 3 * t));
        List<(ushort q, ushort phi)> pulses = new List<(ushort q, ushort phi)>();
        if (voltage > inception)
        {
            double over = voltage / inception;
            int count = random.Next((int)(10 * over));
            for (int i = 0; i < count; i++)
            {
                // Around the rising flank of the positive (45°) or the negative (225°) half wave.
                double phase = (random.Next(2) == 0 ? 8192 : 40960) + 4000 * (random.NextDouble() - 0.5) * 2;
                double charge = 1500 * over + 300 * (random.NextDouble() - 0.5);
                pulses.Add(((ushort)Math.Clamp(charge, 0, 4095), (ushort)phase));
            }
            pulses.Sort((a, b) => a.phi.CompareTo(b.phi));
        }
        writer.Write((ushort)1);
        writer.Write((ushort)voltage);
        writer.Write((ushort)0);
        writer.Write((ushort)pulses.Count);
        for (int i = 0; i < 8; i++)
            writer.Write((ushort)0);
        foreach ((ushort q, ushort phi) in pulses)
        {
            writer.Write(q);
            writer.Write(phi);
        }
        writer.Flush();
    }
    int wait = (int)((cycle + 1) * 20 - clock.ElapsedMilliseconds);
    if (wait > 0)
        Thread.Sleep(wait);
}
