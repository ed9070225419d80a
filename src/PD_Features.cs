namespace Teddy
{
    /// <summary>
    /// Fingerprint of a measurement that extract_Features builds: per voltage step (rows 0..14
    /// rising, 15..29 falling) the pulse statistics and spectral coefficients.
    /// </summary>
    public struct PD_Features
    {
        public double[,] koeff_fur;
        public double[,] koeff_dU_dPhi;
        public double[,] koeff_dU;
        public double[,] koeff_wht;
        public double[,] koeff_ht;

        public uint[] PD_periodes;
        public uint[] PD_bursts;
        public uint[] PD_peaks;
        public uint[] PD_pulses_neg_half;
        public uint[] PD_pulses_pos_half;

        public ulong[,] ImpPhase;
        public ulong[,] deltaT;
        public ulong[,] ImpPeri;
        public ulong[] Mittelwert;
        public ulong[] Streuung;
        public ulong[] AnzPuls;
        public ulong[] peri_per_stufe;

        public int sp_stufen_ein;
        public int sp_stufen_aus;
        public ushort structur_type;
    }
}
