using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace Teddy
{
    /// <summary>
    /// Reads cycle records from the measuring instrument on the first serial port that opens.
    /// A record is laid out like a TEDY4 cycle: UInt16 passed cycles, voltage, unused, pulse
    /// count, eight unused words, then UInt16 q and phi per pulse. The records carry no marker,
    /// so the instrument sends them only between the command bytes 'S' and 'E': Start writes S
    /// after emptying the input buffer, Stop and closing the window write E.
    /// </summary>
    public partial class MeasurementWindow : Window
    {
        public SerialPort myserialPort;
        private PD_Data Data;
        private MainWindow Main;
        private volatile bool measuring;

        public MeasurementWindow(PD_Data Dat, MainWindow main)
        {
            InitializeComponent();
            Data = Dat;
            Main = main;
            foreach (string name in SerialPort.GetPortNames())
            {
                SerialPort port = new SerialPort(name);
                try
                {
                    port.Open();
                    myserialPort = port;
                    break;
                }
                catch (Exception)
                {
                    port.Dispose();
                }
            }
            if (myserialPort == null)
                MessageBox.Show(" No serial port could be opened for the measurement");
        }

        private void Start_Click(object sender, RoutedEventArgs e)
        {
            // A new measurement starts empty, with onset, extinction and voltage limits at 0.
            Data.Data = new List<PD_Cycle>();
            Data.Name = null;
            Data.Date = DateTime.Now.ToString();
            Data.TE_Einsatz = 0;
            Data.TE_Aussatz = 0;
            Data.Max_Voltage = 0;
            Data.Min_Voltage = 0;
            StartButton.IsEnabled = false;
            Main.DisableMenu();
            myserialPort.DiscardInBuffer();
            myserialPort.Write("S");
            measuring = true;
            Task.Run(Read_Cycles);
        }

        private void Stop_Click(object sender, RoutedEventArgs e)
        {
            measuring = false;
            myserialPort.Write("E");
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            measuring = false;
            myserialPort.Write("E");
            myserialPort.Close();
        }

        /// <summary>
        /// Runs on a worker thread until Stop or Close; the cycles are added on the UI thread, so
        /// the open windows never see the list change under them.
        /// </summary>
        private void Read_Cycles()
        {
            try
            {
                BinaryReader reader = new BinaryReader(myserialPort.BaseStream);
                while (measuring)
                {
                    // A record's header is 24 bytes; waiting for it keeps Stop working when the
                    // instrument sends nothing.
                    if (myserialPort.BytesToRead < 24)
                    {
                        Thread.Sleep(5);
                        continue;
                    }
                    PD_Cycle cycle = new PD_Cycle();
                    cycle.Pulses = new List<PD_Puls>();
                    cycle.passed_cycles = reader.ReadUInt16();
                    cycle.Voltage = reader.ReadUInt16();
                    reader.ReadUInt16();
                    int pulse_Numbers = reader.ReadUInt16();
                    reader.ReadBytes(16);
                    for (int j = 0; j < pulse_Numbers; j++)
                    {
                        PD_Puls Puls = new PD_Puls();
                        Puls.q = reader.ReadUInt16();
                        Puls.phi = reader.ReadUInt16();
                        cycle.Pulses.Add(Puls);
                    }
                    cycle.No_Pulses = cycle.Pulses.Count;
                    Dispatcher.Invoke(() =>
                    {
                        Data.Data.Add(cycle);
                        CyclesText.Text = " Cycles: " + Data.Data.Count;
                        VoltageText.Text = " Voltage: " + (cycle.Voltage * Data.Calibration_factor_Voltage).ToString("N2") + " kV";
                    });
                }
            }
            catch (Exception)
            {
                // Closing the window closes the port, which ends a read that is waiting.
            }
            Dispatcher.BeginInvoke(() =>
            {
                StartButton.IsEnabled = true;
                Main.EnableMenu();
            });
        }
    }
}
