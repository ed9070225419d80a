/*
 * Turns the recorded pulse cycles in Data.Data into a feature pattern stored in te_muster; the
 * file also holds a canvas drawing helper and the click handler that starts the next training run.
 * extract_Features walks the cycles once, in stored order. For each cycle it smooths the cycle
 * voltage and builds phase harmonics of pulse height and of two voltage-derived terms. It adds
 * these, together with pulse counts, phase bins, pulse-gap bins and height sums, into one
 * te_muster row per voltage level. With SpVariation 1 a rising/falling step state machine picks
 * the row; otherwise row 0 is used throughout. After the pass the sums become means, standard
 * deviations and per-period averages, and each level count is cut at the first level with fewer
 * than 50 active periods.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Teddy
{
    /// <summary>
    /// Classification.xaml の相互作用ロジック
    /// </summary>
    public partial class Classification : Window
    {
        /// <summary>
        /// Draws a rectangle from (x1,y1) to (x2,y2) with a 1-pixel black outline and the given
        /// fill, then a light-gray ellipse of the same width below it. Width and height are x2 - x1
        /// and y2 - y1, so callers pass x2 ≥ x1 and y2 ≥ y1.
        /// </summary>
        private void Rectangle(double x1, double y1, double x2, double y2, SolidColorBrush brush, Canvas myCanvas)
        {
            Rectangle myRectangle = new Rectangle();
            myRectangle.Stroke = Brushes.Black;
            myRectangle.StrokeThickness = 1;
            myRectangle.Fill = brush;
            myRectangle.Width = x2 - x1;
            myRectangle.Height = y2 - y1;
            myCanvas.Children.Add(myRectangle);

            Canvas.SetLeft(myRectangle, x1);
            Canvas.SetTop(myRectangle, y1);

            Ellipse myEllipse = new Ellipse();
            myEllipse.Fill = Brushes.LightGray;
            myEllipse.Width = x2 - x1;
            // The ellipse height is a fifth of the smaller side: a 50 by 200 rectangle gives
            // Math.Min(10, 40) = 10.
            myEllipse.Height = Math.Min((x2 - x1) * 0.2, (y2 - y1) * 0.2);

            myCanvas.Children.Add(myEllipse);
            Canvas.SetLeft(myEllipse, x1);
            // The ellipse top sits half its own height below the rectangle's bottom edge: with
            // height 10 and y2 = 200 it starts at 205, leaving a 5-unit gap.
            Canvas.SetTop(myEllipse, y2 + myEllipse.Height * 0.5);
        }
        /// <summary>
        /// NextTrainingClass is raised before the run starts, and Modus selects the argument passed
        /// to train_Algorithem_Voltage.
        /// </summary>
        private async void Trainnext_Click(object sender, RoutedEventArgs e)
        {
            // The handler runs on the UI thread, so the training call goes through Task.Run and
            // the progress bar stays visible until the await returns. While it is visible a
            // training still runs, and Next starts no second one beside it.
            if (LoadingProgressBar.Visibility == Visibility.Visible) return;
            Trainnext.Visibility = Visibility.Visible;
            NextTrainingClass++;
            LoadingProgressBar.Visibility = Visibility.Visible;
            // Modus 2 passes 1 to the training call; any other Modus value passes 2.
            if (Modus == 2)
                await Task.Run(() => train_Algorithem_Voltage(1));
            else
                await Task.Run(() => train_Algorithem_Voltage(2));
            // Runs only after the awaited training returns normally; an exception from the run
            // skips this line.
            LoadingProgressBar.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// SpVariation 1 splits the data into rising rows 0 to 14 and falling rows 15 to 29 by
        /// voltage steps; SpVariation 0 puts every cycle into row 0.
        /// </summary>
        private void extract_Features(int SpVariation)
        {
            //Klassifikationen
            //Sp_Variation: 0 = keine Spannungsvariation
            //				1 = Spannungsvariation
            // Spannungserhöhung pro Stufe: 30%


            int i = 1;//Laufvariable Anstieg / Abfall
            // q is the current voltage level; a cycle contributes to te_muster only while q is
            // between 1 and 15.
            int q = 0;//Stufenzaehler
            int j = 0;
            // x is the te_muster row written for the current level: q - 1 while rising and q + 14
            // while falling.
            int x = 0;//extensiver Zaehler durch TU-Stufen

            double d;//geglaettete Spannung
            int p;//Anzahl Pulse der aktuellen Periode
            double energie;
            double ht = 0, ht_u = 0;
            double ht_m = 0;
            // Multiplying a phase value by phi_skala maps 65536 to 360, so 16384 gives 90; the
            // result indexes the degree tables below.
            double phi_skala = 0.0054931640625;
            double cos_norm = 0.96;
            double cos_norm_c = 0.04;
            double[] hsr = new double[7];          /* Phasenkoordinaten der Normalen der Phasenachsen */
            double[] hsi = new double[7];          /* Phasenkoordinaten der Normalen der Phasenachsen */
            double[] vsr = new double[7];         /* Phasenkoordinaten in Normalrichtung der Phasenachsen */
            double[] vsi = new double[7];         /* Phasenkoordinaten in Normalrichtung der Phasenachsen */

            double[] vsr_u = new double[7];         /* Phasenkoordinaten in Normalrichtung der Phasenachsen */
            double[] vsi_u = new double[7];         /* Phasenkoordinaten in Normalrichtung der Phasenachsen */

            double[] vsr_m = new double[7];         /* Phasenkoordinaten in Normalrichtung der Phasenachsen */
            double[] vsi_m = new double[7];         /* Phasenkoordinaten in Normalrichtung der Phasenachsen */

            double[] fur_v = new double[7];
            double[] fur_h = new double[7];
            double[] dAdPhi_i = new double[7];
            double[] dAdPhi_r = new double[7];
            double[] dAdPhi_l = new double[7];
            double[] dAdPhi_l_i = new double[7];
            double[] dA_i = new double[7];
            double[] dA_r = new double[7];
            double[] dA_l = new double[7];
            double[] dA_l_i = new double[7];


            ulong t;
            ulong pt = 0;
            double phi;
            ulong pphi = 0;
            ulong pcycle = 0;
            phi = 0;
            // Pulses with a height at or above grenze2 count as peaks; the limit drops to 126 when
            // Data.resolution is below 9.
            double grenze2 = 2046;
            if (Data.resolution < 9) grenze2 = 126;

            // Cosine and sine tables for whole degrees 0 to 360, so the harmonic loop looks values
            // up instead of calling Math.Cos and Math.Sin for every pulse.
            double[] phietemp = new double[361];
            double[] phi_1temp = new double[361];
            for (int ti = 0; ti <= 360; ti++)
            {
                phietemp[ti] = Math.Cos(ti * 3.141 / 180);
                phi_1temp[ti] = Math.Sin(ti * 3.141 / 180);
            }

            // The pattern arrays are created only when koeff_fur is still null; later calls reuse
            // them, and the loops below set every one of them back to zero.
            if (te_muster.koeff_fur == null)
            {
                te_muster = new PD_Features();
                te_muster.structur_type = (ushort)SpVariation;
                // Thirty rows, one per level: rows 0 to 14 hold the rising steps and 15 to 29 the
                // falling steps. Each koeff row holds 24 values: cosine parts of harmonics 1 to 6
                // in columns 0 to 5, sine parts in 6 to 11, and their absolute period-to-period
                // changes in 12 to 17 and 18 to 23.
                te_muster.koeff_fur = new double[30, 24];
                te_muster.koeff_dU_dPhi = new double[30, 24];
                te_muster.koeff_dU = new double[30, 24];
                te_muster.koeff_wht = new double[30, 16];
                te_muster.koeff_ht = new double[30, 16];

                te_muster.PD_periodes = new uint[30];
                te_muster.PD_bursts = new uint[30];
                te_muster.PD_peaks = new uint[30];
                te_muster.PD_pulses_neg_half = new uint[30];
                te_muster.PD_pulses_pos_half = new uint[30];

                te_muster.ImpPhase = new ulong[30, 8];
                te_muster.deltaT = new ulong[30, 8];
                te_muster.ImpPeri = new ulong[30, 8];
                te_muster.Mittelwert = new ulong[30];
                te_muster.Streuung = new ulong[30];
                te_muster.AnzPuls = new ulong[30];
                te_muster.peri_per_stufe = new ulong[30];
            }


            for (int l = 0; l < 30; l++)
            {
                te_muster.PD_periodes[l] = 0;
                te_muster.PD_pulses_pos_half[l] = 0;
                te_muster.PD_pulses_neg_half[l] = 0;
                te_muster.PD_bursts[l] = 0;
                te_muster.PD_peaks[l] = 0;
                te_muster.AnzPuls[l] = 0;
            }
            // These accumulators start at zero on each call; vs*, fur_*, dAdPhi_l* and dA_l* then
            // carry over from cycle to cycle within the pass.
            for (int ti = 0; ti <= 6; ti++)
            {
                hsr[ti] = 0;
                hsi[ti] = 0;
                vsr[ti] = 0;
                vsi[ti] = 0;
                vsr_u[ti] = 0;
                vsi_u[ti] = 0;
                vsr_m[ti] = 0;
                vsi_m[ti] = 0;
                fur_h[ti] = 0;
                fur_v[ti] = 0;
                dAdPhi_r[ti] = 0;
                dAdPhi_i[ti] = 0;
                dAdPhi_l[ti] = 0;
                dAdPhi_l_i[ti] = 0;
                dA_r[ti] = 0;
                dA_i[ti] = 0;
                dA_l[ti] = 0;
                dA_l_i[ti] = 0;
            }

            d = 0; p = 0; energie = 0; t = 0; i = 1; p = 0;
            // With voltage variation q starts at 0, so nothing is recorded until the smoothed
            // voltage first passes the inception level. Without it q is 1 and x stays 0, so every
            // cycle lands in row 0.
            if (SpVariation == 1)
            {
                te_muster.structur_type = 1;
                q = 0;
                x = 0;
            }
            else
            {
                te_muster.structur_type = 0;
                q = 1;
                x = 0;
            }

            te_muster.sp_stufen_ein = 0;
            te_muster.sp_stufen_aus = 0;
            for (int l = 0; l < 30; l++)
            {
                te_muster.peri_per_stufe[l] = 0;
                for (int k = 0; k < 24; k++)
                {
                    te_muster.koeff_fur[l, k] = 0;
                    te_muster.koeff_dU_dPhi[l, k] = 0;
                    te_muster.koeff_dU[l, k] = 0;
                }
                for (int k = 0; k < 16; k++)
                {
                    te_muster.koeff_ht[l, k] = 0;
                    te_muster.koeff_wht[l, k] = 0;
                }
                for (int k = 0; k < 8; k++)
                {
                    te_muster.ImpPhase[l, k] = 0;
                    te_muster.deltaT[l, k] = 0;
                    te_muster.ImpPeri[l, k] = 0;
                    te_muster.Mittelwert[l] = 0;
                    te_muster.Streuung[l] = 0;
                }
            }

            double Einsatz = Data.TE_Einsatz;

            // Below 2 the stepped mode is dropped: after the message the method continues as if
            // SpVariation were 0, with q = 1 and all data in row 0.
            if (Einsatz < 2.0 && SpVariation == 1)
            {
                MessageBox.Show("Ups: Data.TE_Einsatz < 2 kV. Please check.\n You can set PD Inception and Extinction Voltage by mouse click in the PRPT-diagram !!!  ");
                SpVariation = 0;
                te_muster.structur_type = 0;
                q = 1;
            }

            // pt_net holds the phase of the previous pulse and pw_net_alt its voltage term; both
            // carry across cycles, so the first pulse of a cycle is compared with the last pulse
            // before it.
            double pt_net = 0;
            double pw_net_h = 0;
            double pw_net_v = 0;
            double pw_net = 0;
            double pw_net_alt = 0;
            ulong cycle_no = 0;
            // cycle_no is the running cycle index built from passed_cycles; pt holds the index of
            // the previously processed cycle.
            foreach (PD_Cycle _zyklus in Data.Data)
            {
                // Periodenanfang detektiert
                cycle_no += _zyklus.passed_cycles;
                // Exponential smoothing with weight 0.3 on the new calibrated voltage: from d = 0,
                // with a calibrated voltage of 10 per cycle, d becomes 3, then 5.1, then 6.57. A
                // cycle with Voltage 0 or less leaves d unchanged.
                if (_zyklus.Voltage > 0)
                    d = d * 0.7 + 0.3 * Data.Calibration_factor_Voltage * _zyklus.Voltage;


                // Fuer Fingerprints :
                for (int k = 0; k <= 6; k++)
                {
                    hsr[k] = 0; hsi[k] = 0; dAdPhi_r[k] = 0; dAdPhi_i[k] = 0; dA_r[k] = 0; dA_i[k] = 0;
                }

                // After a gap of more than one cycle this lifts pt_net by at least 131070, so for
                // a following pulse with a phase below that, deltaT is not positive and its slope
                // and difference terms are set to zero.
                if (_zyklus.passed_cycles > 1) pt_net += _zyklus.passed_cycles * 65535u;

                for (p = 0; p < _zyklus.No_Pulses; p++)
                { //wenn noch Pulse da sind:
                    // Pulse height is |q| * 4; it weights the harmonic sums in hsr and hsi.
                    energie = Math.Abs((int)_zyklus.Pulses[p].q) * 4;
                    phi = _zyklus.Pulses[p].phi;
                    //Leistung
                    if (d > 1)
                        pw_net = d * Math.Sin(phi * 9.5873799e-05);
                    else
                        pw_net = 100 * Math.Sin(phi * 9.5873799e-05);
                    //Leistungsdifferenz
                    double deltaT = (phi - pt_net) * 9.5873799e-05;
                    // pw_net is the sine of the pulse phase (9.5873799e-05 maps 65536 to about 2π)
                    // times d when d is above 1, or times 100 otherwise. pw_net_v is its change
                    // from the previous pulse, and pw_net_h is that change per unit of phase.
                    pw_net_v = pw_net - pw_net_alt;

                    // Only a phase that rises from the previous pulse gives a slope; an equal or
                    // lower phase sets both terms to zero, so no division by zero or by a negative
                    // step occurs.
                    if (deltaT > 0)
                    {
                        pw_net_h = (pw_net - pw_net_alt) / deltaT;
                    }
                    else
                    {
                        pw_net_h = 0;
                        pw_net_v = 0;
                    }
                    hsr[0] = hsr[0] + energie;
                    for (int k = 1; k <= 6; k++)
                    {
                        // Angle of the k-th harmonic in whole degrees: phi 16384 with k = 3 gives
                        // 90 * 3 = 270. A negative result is reset to 0 so the table index stays
                        // valid.
                        int l = ((int)(_zyklus.Pulses[p].phi * phi_skala * k)) % 360;
                        if (l < 0 || l > 360) l = 0;

                        hsr[k] = hsr[k] + phietemp[l] * energie;
                        hsi[k] = hsi[k] + phi_1temp[l] * energie;
                        dAdPhi_r[k] = dAdPhi_r[k] + phietemp[l] * pw_net_h;
                        dAdPhi_i[k] = dAdPhi_i[k] + phi_1temp[l] * pw_net_h;
                        dA_r[k] = dA_r[k] + phietemp[l] * pw_net_v;
                        dA_i[k] = dA_i[k] + phi_1temp[l] * pw_net_v;
                    }
                    pw_net_alt = pw_net;
                    pt_net = phi;
                }

                energie = 0;
                pw_net_h = 0;
                pw_net_v = 0;
                // ht, ht_m and ht_u are the Euclidean lengths of the 12-component vectors (six
                // cosine and six sine sums) for harmonics 1 to 6; harmonic 0 is not included.
                for (j = 1; j <= 6; j++)
                {
                    energie += hsr[j] * hsr[j];
                    energie += hsi[j] * hsi[j];
                    pw_net_h += dAdPhi_i[j] * dAdPhi_i[j];
                    pw_net_h += dAdPhi_r[j] * dAdPhi_r[j];
                    pw_net_v += dA_i[j] * dA_i[j];
                    pw_net_v += dA_r[j] * dA_r[j];
                }
                ht = Math.Sqrt(energie);
                ht_m = Math.Sqrt(pw_net_h);
                ht_u = Math.Sqrt(pw_net_v);
                // A cycle without pulses gives zero lengths; replacing them with 1 keeps the
                // divisions below finite and leaves zero vectors at zero.
                if (ht == 0) ht = 1;
                if (ht_m == 0) ht_m = 1;
                if (ht_u == 0) ht_u = 1;

                // The vs* vectors track the normalized harmonics, with weight 0.96 on the old
                // value and 0.04 on the new one.
                for (int k = 1; k <= 6; k++)
                {
                    vsi[k] = cos_norm * vsi[k] + cos_norm_c * hsi[k] / ht;
                    vsr[k] = cos_norm * vsr[k] + cos_norm_c * hsr[k] / ht;
                    vsr_m[k] = cos_norm * vsr_m[k] + cos_norm_c * dAdPhi_r[k] / ht_m;
                    vsi_m[k] = cos_norm * vsi_m[k] + cos_norm_c * dAdPhi_i[k] / ht_m;
                    vsr_u[k] = cos_norm * vsr_u[k] + cos_norm_c * dA_r[k] / ht_u;
                    vsi_u[k] = cos_norm * vsi_u[k] + cos_norm_c * dA_i[k] / ht_u;
                }
             
                // p is the number of cycles since the last processed record, and the p - 1 cycles
                // in between are handled as cycles without pulses. Example: pt = 10 and cycle_no =
                // 13 give two silent cycles.
                p = (int)(cycle_no-pt);
                // For each silent cycle at a valid level, the level's period count rises and the
                // smoothed vectors decay by 0.96. The previous normalized harmonics are added to
                // change columns 12 to 23 and then cleared, so a drop to silence counts as a
                // change and a second silent cycle adds nothing.
                for (int k = 1; k < p; k++)
                {
                    if (q > 0 && q <= 15)
                        te_muster.peri_per_stufe[x]++;
                    for (j = 1; j <= 6; j++)
                    {
                        vsi[j] = cos_norm * vsi[j];
                        vsr[j] = cos_norm * vsr[j];
                     
                        vsi_m[j] = cos_norm * vsi_m[j];
                        vsr_m[j] = cos_norm * vsr_m[j];
                        
                        vsi_u[j] = cos_norm * vsi_u[j];
                        vsr_u[j] = cos_norm * vsr_u[j];
                        if (q > 0 && q <= 15)
                        {
                            te_muster.koeff_fur[x, j - 1 + 12] += Math.Abs(fur_v[j]);
                            te_muster.koeff_fur[x, j - 1 + 18] += Math.Abs(fur_h[j]);
                            te_muster.koeff_dU_dPhi[x, j - 1 + 12] += Math.Abs(dAdPhi_l[j]);
                            te_muster.koeff_dU_dPhi[x, j - 1 + 18] += Math.Abs(dAdPhi_l_i[j]);
                            te_muster.koeff_dU[x, j - 1 + 12] += Math.Abs(dA_l[j]);
                            te_muster.koeff_dU[x, j - 1 + 18] += Math.Abs(dA_l_i[j]);
                            fur_v[j] = 0;
                            fur_h[j] = 0;
                            dAdPhi_l[j] = 0;
                            dAdPhi_l_i[j] = 0;
                            dA_l[j] = 0;
                            dA_l_i[j] = 0;
                        }
                    }//for (j = 1; j <= 6 ; j++)

                }//for ( ; k<p ;k++)
                // The current cycle is recorded only while q is within 1 to 15, that is, at a
                // level that has been reached and not left.
                if (q > 0 && q <= 15)
                {
                    te_muster.peri_per_stufe[x]++;
                    for (j = 1; j <= 6; j++)
                    {
                        // Columns 0 to 11 sum the normalized harmonics. Columns 12 to 23 sum their
                        // absolute change from the previous recorded cycle, whose vector is then
                        // replaced by this one. All sums are divided by the period count after the
                        // pass.
                        te_muster.koeff_fur[x, j - 1] += (float)(hsr[j] / ht);
                        te_muster.koeff_fur[x, j - 1 + 6] += (float)(hsi[j] / ht);
                        te_muster.koeff_fur[x, j - 1 + 12] += Math.Abs(hsr[j] / ht - fur_v[j]);
                        te_muster.koeff_fur[x, j - 1 + 18] += Math.Abs(hsi[j] / ht - fur_h[j]);
                        te_muster.koeff_dU_dPhi[x, j - 1] += (float)(dAdPhi_r[j] / ht_m);
                        te_muster.koeff_dU_dPhi[x, j - 1 + 6] += (float)(dAdPhi_i[j] / ht_m);
                        te_muster.koeff_dU_dPhi[x, j - 1 + 12] += Math.Abs(dAdPhi_r[j] / ht_m - dAdPhi_l[j]);
                        te_muster.koeff_dU_dPhi[x, j - 1 + 18] += Math.Abs(dAdPhi_i[j] / ht_m - dAdPhi_l_i[j]);
                        te_muster.koeff_dU[x, j - 1] += (float)(dA_r[j] / ht_u);
                        te_muster.koeff_dU[x, j - 1 + 6] += (float)(dA_i[j] / ht_u);
                        te_muster.koeff_dU[x, j - 1 + 12] += Math.Abs(dA_r[j] / ht_u - dA_l[j]);
                        te_muster.koeff_dU[x, j - 1 + 18] += Math.Abs(dA_i[j] / ht_u - dA_l_i[j]);


                        fur_v[j] = hsr[j] / ht;
                        fur_h[j] = hsi[j] / ht;
                        dAdPhi_l[j] = dAdPhi_r[j] / ht_m;
                        dAdPhi_l_i[j] = dAdPhi_i[j] / ht_m;
                        dA_l[j] = dA_r[j] / ht_u;
                        dA_l_i[j] = dA_i[j] / ht_u;
                    }

                    // anz_pulse counts pulses with non-zero height. phase maps phi onto 0 to about
                    // 100, so values below 50 fall in the first half of the cycle.
                    int anz_pulse = 0;
                    if (_zyklus.No_Pulses > 0)
                    {
                        int phase_alt = -200;
                        int phase = 0;
                        int burst = 0;
                        int hoehe = 0;
                        int max_hoehe = 0;
                        for (int z = 0; z < _zyklus.No_Pulses; z++)
                        {
                            hoehe = Math.Abs((int)_zyklus.Pulses[z].q) * 4;
                            if (hoehe > max_hoehe) max_hoehe = hoehe;
                            if (hoehe != 0)
                            {
                                anz_pulse++;
                                phase = (int)(_zyklus.Pulses[z].phi * 0.001525902);
                                // Half-wave and peak counts only take pulses whose phase is above
                                // that of the previous pulse.
                                if (phase > phase_alt)
                                {
                                    if (phase < 50)
                                        te_muster.PD_pulses_pos_half[x]++;
                                    else
                                        te_muster.PD_pulses_neg_half[x]++;
                                    if (hoehe >= grenze2)
                                        te_muster.PD_peaks[x]++;
                                }
                            }
                            // Every pulse within 1 phase unit of the one before adds to burst.
                            // This includes zero-height pulses, for which phase keeps its previous
                            // value; more than 5 such steps mark the cycle as a burst.
                            if (phase - phase_alt <= 1) burst++;
                            phase_alt = phase;
                        }
                        // PD_periodes counts cycles with at least one non-zero pulse; after the
                        // pass it is the divisor for the koeff sums and the test for usable
                        // levels.
                        if (max_hoehe > 0) te_muster.PD_periodes[x]++;
                        if (burst > 5) te_muster.PD_bursts[x]++;
                    }

                    //Feld ImpPeri[x][0]: Summe der Periodenabstände zwischen den ausgewerteten Zyklen
                    //Feld ImpPeri[x][1]: Anzahl der Spannungs-Halbwellenanfänge eines Spg-Zyklus (Anzahl der Impulshaesche) mit genau 1 Impuls
                    //Feld ImpPeri[x][2]: Anzahl der Spannungs-Halbwellenanfänge eines Spg-Zyklus (Anzahl der Impulshaesche) mit max. 3 Impulsen
                    //Feld ImpPeri[x][3]: Anzahl der Spannungs-Halbwellenanfänge eines Spg-Zyklus (Anzahl der Impulshaesche) mit max. 7 Impulsen
                    //Feld ImpPeri[x][4]: Anzahl der Spannungs-Halbwellenanfänge eines Spg-Zyklus (Anzahl der Impulshaesche) mit max. 11 Impulsen
                    //Feld ImpPeri[x][5]: Anzahl der Spannungs-Halbwellenanfänge eines Spg-Zyklus (Anzahl der Impulshaesche) mit max. 29 Impulsen
                    //Feld ImpPeri[x][6]: Anzahl der Spannungs-Halbwellenanfänge eines Spg-Zyklus (Anzahl der Impulshaesche) mit max. 49 Impulsen
                    //Feld ImpPeri[x][7]: Anzahl der Spannungs-Halbwellenanfänge eines Spg-Zyklus (Anzahl der Impulshaesche) mit mind. 50 Impulsen

                    if (pt + 1 < cycle_no)
                        te_muster.ImpPeri[x, 0] += cycle_no - pt;

                    // Column 0 above grows only when at least one cycle was skipped. The chain
                    // tests upper bounds in order, so each cycle falls into exactly one column; a
                    // cycle whose pulses all have height 0 lands in column 2, since 0 < 4.
                    if (anz_pulse == 1)
                        te_muster.ImpPeri[x, 1]++;
                    else
                        if (anz_pulse < 4)
                        te_muster.ImpPeri[x, 2]++;
                    else
                                if (anz_pulse < 8)
                        te_muster.ImpPeri[x, 3]++;
                    else
                                    if (anz_pulse < 12)
                        te_muster.ImpPeri[x, 4]++;
                    else
                                        if (anz_pulse < 30)
                        te_muster.ImpPeri[x, 5]++;
                    else
                                            if (anz_pulse < 50)
                        te_muster.ImpPeri[x, 6]++;
                    else
                        te_muster.ImpPeri[x, 7]++;

                    // Every non-zero pulse at a valid level is counted once in each of four
                    // ImpPhase bin pairs: columns 0/1, 2/3, 4/5 and 6/7.
                    for (int z = 0; z < _zyklus.No_Pulses; z++)
                    {
                        if (_zyklus.Pulses[z].q != 0)
                        {
                            // Column 0 takes phases within 5461 of 0 or 65536, and within 5461 of
                            // 32768 (27307 to 38229). The other pairs likewise use a range plus
                            // its copy shifted by 32768, such as 16384 to 21845 and 49152 to
                            // 54613.
                            if (_zyklus.Pulses[z].phi < 5461)
                                te_muster.ImpPhase[x, 0]++;
                            else
                                if (_zyklus.Pulses[z].phi > 60075)
                                te_muster.ImpPhase[x, 0]++;
                            else
                                    if (_zyklus.Pulses[z].phi > 27307 && _zyklus.Pulses[z].phi < 38229)
                                te_muster.ImpPhase[x, 0]++;
                            else
                                te_muster.ImpPhase[x, 1]++;

                            if (_zyklus.Pulses[z].phi > 16384 && _zyklus.Pulses[z].phi < 21845)
                                te_muster.ImpPhase[x, 2]++;
                            else
                                if (_zyklus.Pulses[z].phi > 49152 && _zyklus.Pulses[z].phi < 54613)
                                te_muster.ImpPhase[x, 2]++;
                            else
                                te_muster.ImpPhase[x, 3]++;

                            if (_zyklus.Pulses[z].phi > 20935 && _zyklus.Pulses[z].phi < 28217)
                                te_muster.ImpPhase[x, 4]++;
                            else
                                if (_zyklus.Pulses[z].phi > 53703 && _zyklus.Pulses[z].phi < 60985)
                                te_muster.ImpPhase[x, 4]++;
                            else
                                te_muster.ImpPhase[x, 5]++;

                            if (_zyklus.Pulses[z].phi > 0 && _zyklus.Pulses[z].phi < 16384)
                                te_muster.ImpPhase[x, 6]++;
                            else
                                 if (_zyklus.Pulses[z].phi > 32768 && _zyklus.Pulses[z].phi < 49152)
                                te_muster.ImpPhase[x, 6]++;
                            else
                                te_muster.ImpPhase[x, 7]++;

                            // t is the distance to the previous non-zero pulse, counting 65536 per
                            // cycle. A pulse at phi 1000 in cycle 11 after one at 60000 in cycle
                            // 10 gives 65536 + 1000 - 60000 = 6536, which lands in deltaT column
                            // 1. pcycle and pphi start at 0 and carry across levels.
                            t = (cycle_no - pcycle) * (1 << 16) + _zyklus.Pulses[z].phi - pphi;
                            if (t < 3277)
                                te_muster.deltaT[x, 0]++;
                            else
                                if (t < 19661)
                                te_muster.deltaT[x, 1]++;
                            else
                                    if (t < 36045)
                                te_muster.deltaT[x, 2]++;
                            else
                                        if (t < 68813)
                                te_muster.deltaT[x, 3]++;
                            else
                                            if (t < 101581)
                                te_muster.deltaT[x, 4]++;
                            else
                                                if (t < 134349)
                                te_muster.deltaT[x, 5]++;
                            else
                                                    if (t < 327680)
                                te_muster.deltaT[x, 6]++;
                            else
                                te_muster.deltaT[x, 7]++;

                            pcycle = cycle_no;
                            pphi = _zyklus.Pulses[z].phi;
                            // Sum, sum of squares and count of the heights per row; after the pass
                            // they become mean and standard deviation.
                            ulong impulshoehe = (uint)Math.Abs(_zyklus.Pulses[z].q * 4);
                            if (impulshoehe != 0)
                            {
                                te_muster.Mittelwert[x] += impulshoehe;
                                te_muster.AnzPuls[x]++;
                                te_muster.Streuung[x] = te_muster.Streuung[x] + impulshoehe * impulshoehe;
                            }
                        }
                    }
                }


                //***Beginn Ereignisanalyse Anfang (mit Spannungsvariation)*************************/
                if (SpVariation == 1)
                {
                    // Rising phase: each time the smoothed voltage passes the current threshold, q
                    // moves up one level (at most 15), x becomes q - 1, and the next threshold is
                    // (0.3 q + 1) times TE_Einsatz. With TE_Einsatz 10, passing 10 gives q 1, row
                    // 0 and threshold 13; passing 13 gives q 2, row 1 and threshold 16.
                    if (i == 1)
                    { //1. Anstiegsphase
                        if (d > Einsatz)
                        {
                            q++;
                            if (q > 15) q = 15;
                            x = q + (i - 1) * 30 / 2 - 1;
                            Einsatz = (0.3 * q + 1) * Data.TE_Einsatz;
                            te_muster.sp_stufen_ein = q;
                        }
                        // The switch to falling uses the unsmoothed calibrated voltage at 95 % of
                        // Max_Voltage. q is recomputed from d and TE_Aussatz, rounded up and
                        // capped at 15, and x becomes q + 14. Example: TE_Aussatz 8 and d = 14
                        // give (1.75 - 1) / 0.3 = 2.5, so q 3, row 17 and threshold 12.8.
                        if ((Data.Calibration_factor_Voltage * _zyklus.Voltage) >= (Data.Max_Voltage * 0.95))
                        {
                            i = 2;
                            q = (int)Math.Ceiling(((1 * d) / Data.TE_Aussatz - 1) / 0.3);
                            if (q > 15) q = 15;
                            Einsatz = ((0.3) * ((q - 1)) + 1) * Data.TE_Aussatz;
                            if (q <= 15) te_muster.sp_stufen_aus = q; else te_muster.sp_stufen_aus = 15;
                            x = q + (i - 1) * 30 / 2 - 1;
                        }
                    }
                    else
                    {//2. Abfall
                        // Falling phase: when d drops below the threshold, q steps down and the
                        // threshold becomes (0.3 (q - 1) + 1) times TE_Aussatz. Once q reaches 0,
                        // the gates above stop all recording.
                        if (d < Einsatz && (q > 0))
                        {
                            q--;
                            Einsatz = ((0.3) * ((q - 1)) + 1) * Data.TE_Aussatz;
                            x = q + (i - 1) * 30 / 2 - 1;
                        }
                    }

                }
                //************ Ende Algorithmus 2 (Ereignisanalyse) Ende *************************/
                pt = cycle_no;
            }//for period

            //zum Schluss der Energiewertung:
            if (SpVariation == 0)
            {
                // In single-row mode the pattern reports one rising level (row 0) and no falling
                // levels.
                te_muster.sp_stufen_ein = 1;
                te_muster.sp_stufen_aus = 0;
            }
            // Both counts are capped at 15, so the loops below stay within rows 0 to 14 and 15 to
            // 29.
            if (te_muster.sp_stufen_ein > 15) te_muster.sp_stufen_ein = 15;
            if (te_muster.sp_stufen_aus > 15) te_muster.sp_stufen_aus = 15;
            // Rows 0 to sp_stufen_ein - 1 get mean = Σh / n and standard deviation = sqrt((Σh² −
            // (Σh)² / n) / n). Heights 4 and 8 give Σh 12, Σh² 80 and n 2, so the mean is 6 and
            // the deviation sqrt((80 − 72) / 2) = 2. Rows without pulses get 0.
            p = te_muster.sp_stufen_ein;
            for ( int k = 0; k<p; k++)
            {
                if (te_muster.AnzPuls[k] != 0)
                {
                    double temp1 = te_muster.Mittelwert[k];
                    double temp2 = te_muster.Streuung[k];
                    double temp3 = te_muster.AnzPuls[k];
                    te_muster.Mittelwert[k] = (ulong)(temp1 / temp3);
                    te_muster.Streuung[k] = (ulong)Math.Sqrt((temp2 - temp1 * temp1 / temp3) / temp3);
                }
                else
                {
                    te_muster.Mittelwert[k] = 0;
                    te_muster.Streuung[k] = 0;
                }
            }
            // Same conversion for the falling rows, 15 to 15 + sp_stufen_aus - 1.
            p = te_muster.sp_stufen_aus;
            for ( int k = 15; k<p+15; k++)
            {
                if (te_muster.AnzPuls[k] != 0)
                {
                    double temp1 = te_muster.Mittelwert[k];
                    double temp2 = te_muster.Streuung[k];
                    double temp3 = te_muster.AnzPuls[k];
                    te_muster.Mittelwert[k] = (ulong)(temp1 / temp3);
                    te_muster.Streuung[k] = (ulong)Math.Sqrt((temp2 - temp1 * temp1 / temp3) / temp3);
                }
                else
                {
                    te_muster.Mittelwert[k] = 0;
                    te_muster.Streuung[k] = 0;
                }
            }
            //Vorbereitung für Normierung
            for ( int k = 0; k<30; k++)
            {
                // Each of the 30 koeff rows is divided by its count of cycles with pulses, or by 1
                // when there were none, so the rows become per-period averages.
                pt = te_muster.PD_periodes[k];
                if (pt == 0) pt = 1;
                for (j = 0; j < 24; j++)
                {
                    te_muster.koeff_fur[k, j] /= pt;
                    te_muster.koeff_dU_dPhi[k, j] /= pt;
                    te_muster.koeff_dU[k, j] /= pt;
                }
            }
            //Ermittlung achtbare Teilentladungs-Einsätze:
            p = te_muster.sp_stufen_ein;
            // The rising level count is cut at the first level from 1 upward with fewer than 50
            // active periods; row 0 is not checked. Setting k to 40 ends the loop, since p is at
            // most 15.
            for ( int k = 1; k<p; k++)
                if (te_muster.PD_periodes[k] < 50)
            {
                    te_muster.sp_stufen_ein = k;
                    k = 40;
            }									//zu wenig TE
            p = te_muster.sp_stufen_aus;
            // Same cut for the falling rows from 15 upward, so the falling count can drop to 0; 40
            // exceeds p + 15, which is at most 30.
            for ( int k = 15; k<p+15; k++)
                if (te_muster.PD_periodes[k] < 50)
            {
                    te_muster.sp_stufen_aus = k - 15;
                    k = 40;
            }									//zu wenig TE
            p = 0;
        }
    }
}
