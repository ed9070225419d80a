/*
 * Holds one measurement record: header values such as the calibration factors, unit, scale and
 * voltage limits, followed by a list of cycles that each carry their own list of pulses.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class PD_Data
{
    public string Name;
    public string Date;
    public double Calibration_factor_Charge = 0;
    public double Calibration_factor_Voltage = 0;
    public string Unite;
    public bool dB_Scale;
    public int resolution = 0;
    public double LOGARITHMIC_DECADES;
    public double TE_Einsatz;
    public double TE_Aussatz;
    public double Max_Voltage;
    public double Min_Voltage;
    public List<PD_Cycle> Data;

}

public class PD_Cycle
{
    public double Voltage { get; set; }
    public int No_Pulses { get; set; }
    public uint passed_cycles { get; set; }

    public List<PD_Puls> Pulses;
}

public class PD_Puls
{
    /// <summary>
    /// Each pulse stores q and phi as 16-bit unsigned values, so each ranges from 0 to 65535.
    /// </summary>
    public ushort q;
    public ushort phi;
}
