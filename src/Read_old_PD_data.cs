/*
 * Reads a binary partial-discharge recording into a PD_Data object, choosing a layout from the
 * signature in the first 10 characters. The header for that layout supplies the charge and voltage
 * calibration factors. For WDSP/PD-REC files, Find_Daten_TE_Einsatz also parses onset and
 * extinction voltages from a text block. Cycle records, each a pulse count followed by
 * charge/phase pairs, are then appended to Data.Data until the data runs out. Afterwards the
 * voltage extremes and onset/extinction values are scaled, and for names containing ".kon" the
 * onset and extinction values are derived from the observed voltage range.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Globalization;

namespace Teddy
{


    /// <summary>
    /// Holds only static methods; all results are written into the PD_Data passed in, and nothing
    /// is kept between calls.
    /// </summary>
    public class Read_old_PD_data
    {

        /// <summary>
        /// Returns the detected format code (0, 1, 3, 4 or 5). It returns -1 for an empty name, an
        /// unsupported range setting or any error other than end of stream. Data.Data is replaced
        /// by a new empty list before any check, so even a -1 result leaves the earlier cycles
        /// cleared.
        /// </summary>
        public static int Read_Test_File(string fileName, PD_Data Data)
        {
            // Stays 0 when no signature matches, and reading still goes on with the 1-byte cycle
            // count and the case 0 pulse layout.
            int file_typ = 0;
            int division_test = 0;
            if (Data.Data != null) Data.Data.Clear();
            Data.Data = new List<PD_Cycle>();
            if (fileName == "")
                return (-1);
            try
            {
                using FileStream fid = new FileStream(fileName,
                   FileMode.Open,
                    System.IO.FileAccess.Read,
                    FileShare.Read);
                using BinaryReader iin = new BinaryReader(fid);

                char[] cb = iin.ReadChars(10);
                string Head = new string(cb);
                if (Head.Contains("WDSP 1.2"))
                { file_typ = 1; Data.resolution = 8; }
                if (Head.Contains("PD-REC.1"))
                { file_typ = 1; Data.resolution = 8; }
                if (Head.Contains("TEDY2 16"))
                { file_typ = 3; Data.resolution = 10; }
                if (Head.Contains("TEDY3 17"))
                { file_typ = 4; Data.resolution = 10; }
                if (Head.Contains("TEDY4 20"))
                { file_typ = 5; Data.resolution = 12; }
                // An unrecognised file prints a message and then blocks on a console key press
                // before reading continues.
                if (file_typ == 0)
                {   // deug
                    Console.WriteLine(" Problem: Filetype not recognised!!!!!!!!!!!!!!!!!!!!");
                    Console.ReadKey();
                }

                // PD-Datei
                double mean_voltage = 0;
                // Min starts very high so the first averaged voltage that is accepted replaces it.
                Data.Max_Voltage = 0; Data.Min_Voltage = 10000000;
                UInt64 z_id = 0;
                if (file_typ == 1)
                {
                    cb = iin.ReadChars(502);
                    Head = new string(cb);
                    int found = Find_Daten_TE_Einsatz(Head, out Data.TE_Einsatz, out Data.TE_Aussatz);
                    // Both values are needed; if only the onset value was found, it is discarded
                    // as well.
                    if (found != 2)
                    {
                        Data.TE_Einsatz = 0;
                        Data.TE_Aussatz = 0;
                    }
                    // Fields are skipped by fixed byte counts, so the positions of the range flag
                    // and of both calibration pairs depend on these exact lengths.
                    byte[] b = iin.ReadBytes(34);
                    UInt32 header_value = iin.ReadUInt32();
                    b = iin.ReadBytes(24);
                    UInt16 multi_range = iin.ReadUInt16();
                    if (multi_range != 1)
                    {
                        MessageBox.Show(" Attention Multi Ramge or old FPGA File :  Not Supported!");
                        return (-1);
                    }
                    b = iin.ReadBytes(6);
                    float Float1 = iin.ReadSingle();
                    double Calibration_factor_Charge = iin.ReadDouble();

                    // With resolution 8 this is Float1 * factor * 8 / 128, that is Float1 * factor
                    // / 16.
                    Data.Calibration_factor_Charge = Float1 * Calibration_factor_Charge * Data.resolution / 128;

                    b = iin.ReadBytes(2);
                    Float1 = iin.ReadSingle();
                    double Calibration_factor_Voltage = iin.ReadDouble();

                    Data.Calibration_factor_Voltage = Float1 * Calibration_factor_Voltage / 1.414213;
                    Data.dB_Scale = true;

                }
                // Most header fields are read into throwaway variables only to advance the stream;
                // the check below tests only the last of the six consecutive UInt16 reads before
                // it.
                if (file_typ >2)  // For TEDY-V2 to TEDY-V4
                {
                    Char[] b = iin.ReadChars(10);
                    UInt16 uint16;
                    b = iin.ReadChars(12);
                    b = iin.ReadChars(10);
                    b = iin.ReadChars(502);
                    uint16 = iin.ReadUInt16();
                    uint16 = iin.ReadUInt16();
                    int troop_width = iin.ReadInt32();
                    int meas_time = iin.ReadInt32();
                    uint16 = iin.ReadUInt16();
                    uint16 = iin.ReadUInt16();
                    float float32 = iin.ReadSingle();
                    uint16 = iin.ReadUInt16();
                    float32 = iin.ReadSingle();
                    uint16 = iin.ReadUInt16();
                    uint16 = iin.ReadUInt16();
                    uint16 = iin.ReadUInt16();
                    uint16 = iin.ReadUInt16();
                    uint16 = iin.ReadUInt16();
                    uint16 = iin.ReadUInt16();
                    if (uint16 != 0)
                    {
                        MessageBox.Show(" Attention Multi Range or old FPGA File :  Not Supported yet!");
                        return (-1);
                    }
                    uint16 = iin.ReadUInt16();

                    Data.LOGARITHMIC_DECADES = iin.ReadDouble();

                    uint16 = iin.ReadUInt16();
                    byte[] BB = iin.ReadBytes(18);
                    BB = iin.ReadBytes(4);
                    float Float2 = BitConverter.ToSingle(BB, 0);
                    BB = iin.ReadBytes(8);
                    double Calibration_factor_Charge2 = BitConverter.ToDouble(BB, 0);
                    // With resolution 10 the result is Float2 * factor * 10 / 64, and with 12 it
                    // is * 12 / 64. If the product is zero, for example because the stored float
                    // is 0, the raw stored factor is used instead.
                    Data.Calibration_factor_Charge = Float2 * Calibration_factor_Charge2 * Data.resolution / 64;
                    if (Data.Calibration_factor_Charge == 0)
                        Data.Calibration_factor_Charge = Calibration_factor_Charge2;

                    uint16 = iin.ReadUInt16();
                    uint16 = iin.ReadUInt16();
                    BB = iin.ReadBytes(4);
                    Float2 = BitConverter.ToSingle(BB, 0);
                    BB = iin.ReadBytes(8);
                    Double Calibration_factor_Voltage2 = BitConverter.ToDouble(BB, 0);

                    Data.Calibration_factor_Voltage = Float2 * Calibration_factor_Voltage2 / 1.414213;
                    if (Data.Calibration_factor_Voltage == 0)
                        Data.Calibration_factor_Voltage = 0.7071070623732069;
                    Data.dB_Scale = true;

                }

                int abort_read = 0;
                UInt16 Q_Max = 0;
                // Reading stops when 8 or fewer bytes remain or after a cycle found to be
                // truncated.
                while ((fid.Position < (fid.Length - 8) && (abort_read == 0)))
                {
                    // A cycle header is 7 bytes in the older layouts (one count byte plus three
                    // UInt16) and 24 bytes in TEDY files. A TEDY header that runs past the end
                    // throws EndOfStreamException, which is treated as a normal finish.
                    UInt16 passed_Cycles = 0;
                    if (file_typ < 3)
                        passed_Cycles = iin.ReadByte();
                    else passed_Cycles = iin.ReadUInt16();
                    UInt16 voltage = iin.ReadUInt16();
                    UInt16 dumy2 = iin.ReadUInt16();
                    UInt16 pulse_Numbers = iin.ReadUInt16();
                    UInt16 dummy = 0;

                    if (file_typ > 2)
                    {
                        dummy = iin.ReadUInt16();
                        dummy = iin.ReadUInt16();
                        dummy = iin.ReadUInt16();
                        dummy = iin.ReadUInt16();
                        dummy = iin.ReadUInt16();
                        dummy = iin.ReadUInt16();
                        dummy = iin.ReadUInt16();
                        dummy = iin.ReadUInt16();
                    }

                    // Each pulse is 3 bytes in the older formats and 4 in the TEDY formats; a cycle
                    // whose pulses would run past the end of the file ends reading, and it is not
                    // added.
                    if (fid.Position <= (fid.Length - pulse_Numbers * (file_typ < 3 ? 3 : 4)))
                    {
                        division_test += passed_Cycles;
                        z_id++;
                        PD_Cycle New_cycle = new PD_Cycle();
                        New_cycle.Pulses = new List<PD_Puls>();

                        UInt16 tmpQ = 0;
                        UInt16 tmpPhi = 0;
                        // More than 1000 pulses only raises a warning box; the pulses are still
                        // read.
                        if (pulse_Numbers > 1000)
                            MessageBox.Show("unplausieble Daten: ia >1000");
                        for (int j = 0; j < pulse_Numbers; j++)
                        {
                            PD_Puls Puls = new PD_Puls();
                            // The charge is read as follows. In case 0 it is a signed byte, and a
                            // negative value keeps its low 7 bits (-3 is 0xFD, which gives 125).
                            // In case 1 it is an unsigned byte. In case 2 it is the absolute value
                            // of a signed byte. TEDY files use a 16-bit charge. The phase is a
                            // UInt16 in every layout.
                            switch (file_typ)
                            {
                                case 0:
                                   
                                    SByte QQ = iin.ReadSByte();
                                    if (QQ > 0) tmpQ = (UInt16)QQ;
                                    else tmpQ = (UInt16)(QQ & 0x7f);
                                    tmpPhi = iin.ReadUInt16();
                                    break;
                                case 1:
                                    tmpQ = iin.ReadByte();
                                    tmpPhi = iin.ReadUInt16();
                                    break;
                                case 2:
                                    SByte Qu = iin.ReadSByte();
                                    if (Qu < 0)
                                        tmpQ = (UInt16)(-1 * Qu);
                                    else tmpQ = (UInt16)Qu;
                                    tmpPhi = iin.ReadUInt16();
                                    break;
                                default:
                                    tmpQ = iin.ReadUInt16();
                                    tmpPhi = iin.ReadUInt16();
                                    break;
                            }
                            Puls.q = tmpQ;
                            Puls.phi = tmpPhi;
                            New_cycle.Pulses.Add(Puls);
                            if (tmpQ > Q_Max) Q_Max = tmpQ;
                        }
                        New_cycle.No_Pulses = New_cycle.Pulses.Count;
                        New_cycle.passed_cycles = passed_Cycles;
                        New_cycle.Voltage = voltage;
                        Data.Data.Add(New_cycle);
                        // The exponential average starts at 0, so a steady 100 gives 5 after one
                        // cycle and 9.75 after two. After 100 cycles it reaches about 99.4
                        // (0.95^100 is about 0.006). For this reason extremes are taken only from
                        // cycle 101 on.
                        mean_voltage = 0.95 * mean_voltage + 0.05 * New_cycle.Voltage;
                        if ((mean_voltage > Data.Max_Voltage) && (z_id > 100)) Data.Max_Voltage = mean_voltage;
                        if ((mean_voltage < Data.Min_Voltage) && (z_id > 100)) Data.Min_Voltage = mean_voltage;
                    }
                    else
                        abort_read = 1;
                }
                iin.Close();
                fid.Close();
                iin.Dispose();
                fid.Dispose();
            }
            catch (Exception Ex)
            {
                // End of stream counts as a normal finish: the cycles read so far are kept, the
                // steps below still run and the file type is returned.
                if (Ex is EndOfStreamException)
                {
                    // still ok
                }
                else
                {
                    // Other errors, including a FormatException from parsing the header voltages,
                    // show the message and return -1. Data.Data keeps the cycles added so far.
                    MessageBox.Show(Ex.Message);
                    return (-1);
                }
            }
            Data.Name = fileName;
            // If no cycle beyond the 100th was read, Max stays 0 and Min stays at its large start
            // value, both multiplied by the factor.
            Data.Max_Voltage *= Data.Calibration_factor_Voltage;
            Data.Min_Voltage *= Data.Calibration_factor_Voltage;
            Data.TE_Einsatz /= 1.414213;
            Data.TE_Aussatz /= 1.414213;
            var found_kon = fileName.IndexOf(".kon", StringComparison.OrdinalIgnoreCase);
            // A match at position 0 is not counted; any later ".kon" in the name is. With 100
            // cycles or fewer there is no voltage range (Max is 0), and nothing is derived.
            if (found_kon > 0 && Data.Max_Voltage > 0)
            {
                // For example, Max 1000 and Min 850 give a spread of 0.15, which is above 0.10, so
                // Min becomes 900 and the onset and extinction are both set to 900. A spread of
                // 0.05 keeps Min as it is.
                if ((Data.Max_Voltage - Data.Min_Voltage) / Data.Max_Voltage > 0.10)
                    Data.Min_Voltage = Data.Max_Voltage * 0.9;
                Data.TE_Einsatz = Data.Min_Voltage;
                Data.TE_Aussatz = Data.Min_Voltage;
            }

            return (file_typ);
        }

        /// <summary>
        /// Returns how many values were found in order: 0 without the onset label, 1 with only the
        /// onset, and 2 with both. The extinction label is searched from the start of the whole
        /// text. Each value is the text between its label and the next space, or the end of the
        /// text. It is parsed with the invariant culture, so '.' is the decimal separator. An empty
        /// or non-numeric value throws FormatException.
        /// </summary>
        public static int Find_Daten_TE_Einsatz(string hKomText, out double teEinsatz, out double teAussatz)
        {
            // Setze Standardwerte
            teEinsatz = 0;
            teAussatz = 0;

            // Suche nach "Einsetzspannung:" und erhöhe startIndex, um hinter die gefundene Position zu springen
            int startIndex = hKomText.IndexOf("Einsetzspannung: ");
            if (startIndex == -1)
                return (0);
            startIndex += "Einsetzspannung: ".Length; // Überspringe den Text

            int endIndex = hKomText.IndexOf(' ', startIndex);
            if (endIndex == -1)
            {
                // fallback
                endIndex = hKomText.Length;
            }

            string einsatzStr = hKomText.Substring(startIndex, endIndex - startIndex).Trim();
            teEinsatz = double.Parse(einsatzStr, CultureInfo.InvariantCulture);

            // Suche nach "Aussetzspannung:" und erhöhe startIndex, um hinter die gefundene Position zu springen
            startIndex = hKomText.IndexOf("Aussetzspannung: ");
            if (startIndex == -1)
                return (1);
            startIndex += "Aussetzspannung: ".Length; // Überspringe den Text

            endIndex = hKomText.IndexOf(' ', startIndex);
            if (endIndex == -1)
            {
                // fallback
                endIndex = hKomText.Length; ;
            }

            string aussatzStr = hKomText.Substring(startIndex, endIndex - startIndex).Trim();
            teAussatz = double.Parse(aussatzStr, CultureInfo.InvariantCulture);

            return (2);
        }
    }
}
