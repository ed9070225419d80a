/*
 * Opens a window that plots partial-discharge data with ScottPlot, either charge against voltage
 * (QU) or charge and voltage against time. calculate_Graph condenses every recorded cycle into
 * 1000 points by keeping the highest pulse charge per bucket and a smoothed voltage. The
 * constructor then pads unused points, sets the axis limits and adds one scatter for QU. In time
 * mode it adds two scatters, with voltage on a right-hand axis.
 */
using ScottPlot;
using ScottPlot.Plottables;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Teddy
{
    /// <summary>
    /// Interaction logic for Graph_Window.xaml
    /// </summary>
    /// 
    /// This is class is for drawing a graph from PD-Data.
    /// For TQ the voltage is drawn on a second axis on the right side.


    public partial class Graph_Window : Window
    {
        private bool dB_Scale = true;
        private bool QU_Flag = true;
        public Graph_Window(PD_Data Data, bool QU)
        {
            InitializeComponent();
            // Fixed 1000-point buffers; calculate_Graph fills them in place, so they must exist
            // before it is called.
            double[] Voltage = new double[1000];
            double[] Time = new double[1000];
            double[] Charge = new double[1000];
            dB_Scale = Data.dB_Scale;
            QU_Flag = QU;
            calculate_Graph(Data, QU, Voltage, Charge, Time);
            //Draw Graph
            if (QU)
                QUPlot.Plot.XLabel("Voltage kV", 12);
            else
                QUPlot.Plot.XLabel("Time [s]", 12);
            if (Data.dB_Scale)
                QUPlot.Plot.YLabel("Charge [dBuV]", 12);
            else
                QUPlot.Plot.YLabel("Appereant Charge [pC]", 12);

            double MaxC = -100;
            double MinC = 100000000;
            double MaxV = 0;
            double MinV = 100000000;
            double MaxT;
            // Only MaxC and MaxV feed the axis limits below.
            for (int i = 0; i < Voltage.Length; i++)
            {
                
                if (Charge[i] > MaxC) MaxC=Charge[i];
                if (Charge[i] < MinC) MinC = Charge[i];
                if (Voltage[i] > MaxV) MaxV = Voltage[i];
                if (Voltage[i] < MinV) MinV = Voltage[i];

            }
            // MaxU keeps the unrounded peak voltage so that the right axis and the padding use the
            // measured value, not the Suport.round_up result.
            double MaxU = MaxV;
            MaxC = Suport.round_up(MaxC);
            MaxV = Suport.round_up(MaxV);
            // Each cycle stands for 0.02 s, so 3000 cycles give a time span of 60 s before
            // rounding.
            MaxT = Suport.round_up(0.02 * Data.Data.Count);
            // With fewer than 1000 cycles, calculate_Graph fills at most one point per cycle, so
            // the trailing entries stay at 0. Moving them to the last voltage or end time stops
            // the line from dropping back to the origin.
            if (Data.Data.Count < 1000)
            {
                for (int i = Data.Data.Count; i < 1000; i++)
                {
                    if (QU) Voltage[i] = MaxU;
                    else Time[i] = 0.02 * Data.Data.Count;
                }
            }
            if (Data.dB_Scale) //Same Scale for all Graphs
            {
                if (QU)
                {
                    // The -80 to -40 range matches the dB conversion in calculate_Graph, which
                    // maps raw pulse values 0 to 256 (or 0 to 4096) onto -80 to -40.
                    QUPlot.Plot.Axes.SetLimits(0, MaxV, -80, -40);//Starting Graph
                }
                else
                    QUPlot.Plot.Axes.SetLimits(0, MaxT, -80, -40);//Starting Graph

            }
            else
            {
                if (QU)
                    QUPlot.Plot.Axes.SetLimits(0, MaxV, 0, MaxC);//Starting Graph
                else
                    QUPlot.Plot.Axes.SetLimits(0, MaxT, 0, MaxC);//Starting Graph
            }
            if (QU)
               QUPlot.Plot.Add.Scatter(Voltage, Charge);
            else
            {
                //New Double Axis commands
                Scatter ChargeLine = QUPlot.Plot.Add.Scatter(Time, Charge);
                Scatter VoltageLine = QUPlot.Plot.Add.Scatter(Time, Voltage);
                VoltageLine.Color = ScottPlot.Color.Gray(0);
                VoltageLine.MarkerStyle = MarkerStyle.None;
                // Each series is bound to its own Y axis, so charge and voltage scale
                // independently over the shared time axis.
                ChargeLine.Axes.YAxis = QUPlot.Plot.Axes.Left; //Charge Line is Left
                VoltageLine.Axes.YAxis = QUPlot.Plot.Axes.Right;//Voltage Line is Right
                QUPlot.Plot.Axes.Left.Label.ForeColor = ChargeLine.Color;
                QUPlot.Plot.Axes.Right.Label.ForeColor = VoltageLine.Color;
                QUPlot.Plot.Axes.Right.Label.Text = " U [kV]";
                // These limits apply only to the bottom and right axes, leaving the left (charge)
                // limits set above untouched.
                QUPlot.Plot.Axes.SetLimits(0, MaxT, 0, MaxU, QUPlot.Plot.Axes.Bottom, QUPlot.Plot.Axes.Right);
            }
            PixelPadding p = new PixelPadding(100, 100, 100, 50);
            // The margins are fixed instead of automatic, leaving room for the labels on both
            // sides.
            QUPlot.Plot.Layout.Fixed(p);
            QUPlot.Plot.Title("File: "+Data.Name+"    "+Data.Date);
            QUPlot.Refresh();
        }

        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
        }
        private void calculate_Graph(PD_Data Data, bool QU, double[] Voltage, double[] Charge, double[] Time)
        {
            double Filter_d;
            if (Data.dB_Scale)
                Filter_d = -80;
            else
                Filter_d = 0;
            // The buffers are preset to the baseline (-80 in dB mode, 0 in linear mode), so
            // buckets that never receive data plot at the bottom.
            if (Data.dB_Scale)
                for (int i = 0; i < 1000; i++)
                {
                    Voltage[i] = 0;
                    Time[i]= 0;
                    Charge[i] = -80;
                }
            else
                for (int i = 0; i < 1000; i++)
                {
                    Voltage[i] = 0;
                    Charge[i] =0;
                    Time[i] = 0;
                }
            // With 5000 cycles, fa is 5, so about five cycles fall into each point.
            double fa = Data.Data.Count/1000.0;//Step between calculated Data points
            ulong ia = 0;
            double va = 0;
            double qa = 0;
            int io = 0;
            foreach (PD_Cycle Cycle in Data.Data)
            {
                ia++; 
                if (Data.dB_Scale)
                {
                    foreach (PD_Puls Puls in Cycle.Pulses)
                    {
                        double q;
                        // For 8-bit data, a raw value of 128 gives -80 + 40·128/256 = -60 dB.
                        if (Data.resolution == 8) 
                            q =-80 + 40.0 * Puls.q / 256.0;
                        else 
                            q =-80+  40.0 * Puls.q / 4096.0;
                        if (q > Filter_d) 
                            Filter_d = q;
                        qa = qa * 0.9 +0.1 * q; 
                    }
                }
                else
                {
                    foreach (PD_Puls Puls in Cycle.Pulses)
                    {
                        double q;
                        if (Data.resolution == 8)
                            q = MathF.Pow(10, (float)(4.0 * Puls.q / 256)) * Data.Calibration_factor_Charge;
                        else
                            q = MathF.Pow(10, (float)(4.0 * Puls.q / 4096)) * Data.Calibration_factor_Charge;

                        if (q > 0)
                        {
                            if (q > Filter_d)
                                Filter_d = q;
                            qa = qa * 0.9 + 0.1 * q;
                        }
                    }
                }
                // The first two cycles seed the voltage directly, so the 0.9/0.1 running average
                // does not start from zero.
                if (ia < 3)
                    va = Math.Abs(Data.Calibration_factor_Voltage * Cycle.Voltage);
                else
                    va = 0.9 * va + 0.1 * Math.Abs(Data.Calibration_factor_Voltage * Cycle.Voltage);
                // A point is written once the cycle count passes the bucket edge; for fa = 5 this
                // happens at ia = 6, 11 and so on. At most one point is written per cycle.
                if(ia> (io+1) * fa)
                {
                    Voltage[io] =  va;

                    Charge[io]= Filter_d;
                    Time[io] = ia * 0.02;
                    io++;
                    // The peak is reset to the baseline, so each point holds only the highest
                    // charge of its own bucket.
                    if (Data.dB_Scale)
                        Filter_d = -80;
                    else
                        Filter_d = 0;

                }
            }
            // The last point is forced to the end of the recording, holding the final smoothed
            // voltage and the peak gathered since the last bucket closed.
            Voltage[999] = va;
            Charge[999] = Filter_d;
            Time[999] = 0.02*Data.Data.Count;
            if (Voltage[0] == 0) Voltage[0] = Voltage[1];
            // A first point still at the baseline is replaced by the second point, so the curve
            // does not start with a spike to the baseline.
            if (Charge[0] == 0|| Charge[0] == -80) Charge[0] = Charge[1];
        }
    }
    
}
