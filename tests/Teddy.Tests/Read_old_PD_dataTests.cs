using System;
using System.IO;
using System.Windows;
using Teddy;
using Xunit;

namespace Teddy.Tests
{
    public class Read_old_PD_dataTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance per test, so each test gets its own folder, which Dispose
        /// deletes with everything in it.
        /// </summary>
        private readonly string folder = Directory.CreateTempSubdirectory("teddy").FullName;

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// A TEDY4 file: the header in the order Read_Test_File reads it, then one record per
        /// voltage, each with two pulses. The last record's pulses end at the end of the file,
        /// unless a cut-off cycle header of <paramref name="cutHeader"/> bytes follows.
        /// </summary>
        private string WriteTedy4(string name, Func<int, ushort> voltage, int records, int cutHeader = 0)
        {
            string path = Path.Combine(folder, name);
            using BinaryWriter w = new BinaryWriter(File.Create(path));
            w.Write("TEDY4 2024".ToCharArray());
            // The four text fields after the 10-character type tag, 534 characters in all; ASCII
            // characters are written as one byte each.
            w.Write(new string(' ', 10 + 12 + 10 + 502).ToCharArray());
            w.Write((ushort)0); w.Write((ushort)0); w.Write(0); w.Write(0);
            w.Write((ushort)0); w.Write((ushort)0); w.Write(0f); w.Write((ushort)0); w.Write(0f);
            for (int i = 0; i < 7; i++) w.Write((ushort)0);
            // Read back as LOGARITHMIC_DECADES, which is asserted to be 4.
            w.Write(4.0);
            w.Write((ushort)0); w.Write(new byte[18]);
            // The 2 and 3.2 here, with resolution 12, give Calibration_factor_Charge = 2 * 3.2 *
            // 12 / 64 = 1.2.
            w.Write(2f); w.Write(3.2);
            w.Write((ushort)0); w.Write((ushort)0);
            w.Write(2f); w.Write(1.414213);
            for (int i = 0; i < records; i++)
            {
                // Passed cycles 1, the voltage, a zero word, then the pulse count of 2, which the
                // q/phi pairs below must match.
                w.Write((ushort)1); w.Write(voltage(i)); w.Write((ushort)0); w.Write((ushort)2);
                for (int k = 0; k < 8; k++) w.Write((ushort)0);
                w.Write((ushort)1000); w.Write((ushort)16384);
                w.Write((ushort)2000); w.Write((ushort)49152);
            }
            // With cutHeader > 0 the file ends inside the next cycle header; the reader must keep
            // the records it already has.
            w.Write(new byte[cutHeader]);
            return path;
        }

        private string WriteWdsp(ushort multiRange)
        {
            string path = Path.Combine(folder, "old.ote");
            using BinaryWriter w = new BinaryWriter(File.Create(path));
            w.Write("WDSP 1.2  ".ToCharArray());
            w.Write("Einsetzspannung: 12.5 Aussetzspannung: 10.0".PadRight(502).ToCharArray());
            w.Write(new byte[34]); w.Write(0u); w.Write(new byte[24]);
            // 1 is read normally; 2 makes Read_Test_File return -1 with a message.
            w.Write(multiRange);
            // 0.5 with resolution 8 gives Calibration_factor_Charge = 2 * 0.5 * 8 / 128 = 0.0625.
            w.Write(new byte[6]); w.Write(2f); w.Write(0.5);
            w.Write(new byte[2]); w.Write(2f); w.Write(1.414213);
            for (int i = 0; i < 3; i++)
            {
                w.Write((byte)1); w.Write((ushort)500); w.Write((ushort)0); w.Write((ushort)1);
                w.Write((byte)100); w.Write((ushort)8192);
            }
            return path;
        }

        [Fact]
        public void Tedy4_file_gives_cycles_calibration_and_voltage_range()
        {
            string path = WriteTedy4("record.ote", i => 1000, 150);
            PD_Data data = new PD_Data();

            Assert.Equal(5, Read_old_PD_data.Read_Test_File(path, data));

            Assert.Equal(12, data.resolution);
            Assert.Equal(150, data.Data.Count);
            PD_Cycle cycle = data.Data[0];
            Assert.Equal(1000, cycle.Voltage);
            Assert.Equal(1u, cycle.passed_cycles);
            Assert.Equal(2, cycle.No_Pulses);
            Assert.Equal(2000, cycle.Pulses[1].q);
            Assert.Equal(49152, cycle.Pulses[1].phi);
            Assert.Equal(4, data.LOGARITHMIC_DECADES);
            Assert.Equal(2 * 3.2 * 12 / 64, data.Calibration_factor_Charge, 9);
            Assert.Equal(2, data.Calibration_factor_Voltage, 9);
            // The smoothed voltage after k cycles of 1000 is 1000 (1 - 0.95^k); the first 100
            // cycles are left out of the range.
            Assert.Equal(2 * 1000 * (1 - Math.Pow(0.95, 150)), data.Max_Voltage, 6);
            // The range starts at the 101st cycle, so the smallest smoothed value is the one after
            // 101 cycles.
            Assert.Equal(2 * 1000 * (1 - Math.Pow(0.95, 101)), data.Min_Voltage, 6);
            Assert.Equal(0, data.TE_Einsatz);
            Assert.Equal(path, data.Name);
        }

        [Fact]
        public void File_ending_inside_a_cycle_header_keeps_the_cycles_read()
        {
            string path = WriteTedy4("cut.ote", i => 1000, 150, 10);
            PD_Data data = new PD_Data();

            Assert.Equal(5, Read_old_PD_data.Read_Test_File(path, data));

            Assert.Equal(150, data.Data.Count);
            Assert.Equal(path, data.Name);
            Assert.Equal(2 * 1000 * (1 - Math.Pow(0.95, 150)), data.Max_Voltage, 6);
            // The file is closed again: nobody else holds it.
            File.Open(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
        }

        [Fact]
        public void Kon_file_takes_inception_from_the_voltage_range()
        {
            string path = WriteTedy4("ramp.kon", i => (ushort)(10 * i), 150);
            PD_Data data = new PD_Data();

            Read_old_PD_data.Read_Test_File(path, data);

            Assert.Equal(0.9 * data.Max_Voltage, data.Min_Voltage, 9);
            Assert.Equal(data.Min_Voltage, data.TE_Einsatz);
            Assert.Equal(data.Min_Voltage, data.TE_Aussatz);
        }

        [Fact]
        public void Wdsp_file_reads_inception_and_extinction_from_its_comment()
        {
            PD_Data data = new PD_Data();

            Assert.Equal(1, Read_old_PD_data.Read_Test_File(WriteWdsp(1), data));

            Assert.Equal(8, data.resolution);
            // The comment values are divided by the 1.414213 written in the header: 12.5 /
            // 1.414213 ≈ 8.839.
            Assert.Equal(12.5 / 1.414213, data.TE_Einsatz, 9);
            Assert.Equal(10.0 / 1.414213, data.TE_Aussatz, 9);
            Assert.Equal(2 * 0.5 * 8 / 128.0, data.Calibration_factor_Charge, 9);
            Assert.Equal(2, data.Calibration_factor_Voltage, 9);
            Assert.Equal(3, data.Data.Count);
            Assert.Equal(100, data.Data[0].Pulses[0].q);
            Assert.Equal(8192, data.Data[0].Pulses[0].phi);
        }

        [Fact]
        public void Unreadable_input_returns_minus_one()
        {
            PD_Data data = new PD_Data();
            Assert.Equal(-1, Read_old_PD_data.Read_Test_File("", data));
            Assert.Empty(data.Data);

            // Cleared so only messages from the next call are matched.
            MessageBox.Shown.Clear();
            Assert.Equal(-1, Read_old_PD_data.Read_Test_File(WriteWdsp(2), data));
            Assert.Contains(MessageBox.Shown, text => text.Contains("Multi Ramge"));
        }

        [Fact]
        public void Find_Daten_TE_Einsatz_counts_the_values_found()
        {
            Assert.Equal(0, Read_old_PD_data.Find_Daten_TE_Einsatz("no values", out double on, out double off));
            Assert.Equal(1, Read_old_PD_data.Find_Daten_TE_Einsatz("Einsetzspannung: 12.5", out on, out off));
            Assert.Equal(12.5, on);
            // A value that is not found leaves its out parameter at 0.
            Assert.Equal(0, off);
            Assert.Equal(2, Read_old_PD_data.Find_Daten_TE_Einsatz("Einsetzspannung: 12.5 Aussetzspannung: 10.0 kV", out on, out off));
            Assert.Equal(10.0, off);
        }

        [Fact]
        public void Round_up_goes_to_the_next_step()
        {
            Assert.Equal(800, Suport.round_up(730), 9);
            Assert.Equal(2, Suport.round_up(2), 9);
            Assert.Equal(1.5, Suport.round_up(1), 9);
        }
    }
}
