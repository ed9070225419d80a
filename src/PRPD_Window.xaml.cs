/*
 * Plots the pulses of a PD_Data record on a canvas in one of three views picked by the
 * constructor's PRPD value. A value of 1 counts pulses in a 256 by 256 grid of charge against
 * phase. A value of 2 counts them against the logarithmic time since the previous pulse. A value
 * of 3 or more paints charge by phase against elapsed cycles into a bitmap. The constructor
 * computes the statistics and the grid once, and DrawPRPD or DrawPRPT rebuilds every canvas child
 * from these fields on each resize, with helpers that take y measured from the bottom. In the
 * bitmap view a mouse move opens a 200 pixel magnifier, and in any view a click stores an
 * inception or extinction voltage back into the record.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace Teddy
{
    /// <summary>
    /// Interaktionslogik für PRPD_Window.xaml
    /// </summary>
    public partial class PRPD_Window : Window
    {
        /// <summary>
        /// Pulses per second in the fullest grid cell at 50 cycles per second, after
        /// Suport.round_up. It is also the top label of the colour bar in the histogram views.
        /// </summary>
        double rate = 0;
        long[,] GraphData;
        /// <summary>
        /// Pulse counts filled by APH_Charge, indexed [row, column]. The row is 255 minus the
        /// clamped charge, so large charges sit in low rows (drawn at the top). The column is a
        /// phase bin or a time-between-pulses bin.
        /// </summary>
        long[,] PRPD_data = new long[256, 256];
        /// <summary>
        /// Largest cell in PRPD_data. Every cell count is divided by it to pick the cell's colour.
        /// </summary>
        long Max_N = 0;
        double x_MAXf;
        /// <summary>
        /// Largest calibrated charge, rounded up, from Max_Charge.
        /// </summary>
        double y_MAXf;
        string Caption;
        string Label;
        string y_Label;
        /// <summary>
        /// Copied from the record. It selects dBuV or pC axis and colour bar labels.
        /// </summary>
        bool dB_Scale = true;
        /// <summary>
        /// View selector: 1 is the phase histogram, 2 is the time-between-pulses histogram, and 3
        /// or more is the phase against time bitmap with a magnifier.
        /// </summary>
        int PRPD_Flag = 1;
        int ak_Phase;
        /// <summary>
        /// Mean charge from Find_Noise_Level: the sum of charges divided by the pulse count.
        /// </summary>
        uint median;
        /// <summary>
        /// Square root of twice the population variance of the charges, from Find_Noise_Level.
        /// </summary>
        uint streung;
        string Filename = "";
        /// <summary>
        /// Unrounded rate divided by rounded rate. Scaling cell colours by it makes a cell's colour
        /// fraction equal its pulse rate over the rounded rate, matching the colour bar labels,
        /// which run up to the rounded rate.
        /// </summary>
        double stauchung;
        /// <summary>
        /// Canvas size cached at the last draw. Every drawing step positions by fractions of these,
        /// and DrawLine and Rectangle flip y against y_width.
        /// </summary>
        double x_width;
        double y_width;
        /// <summary>
        /// Sine of each whole degree from 0 to 359, used for the phase view's envelope.
        /// </summary>
        double[] sinus;
        /// <summary>
        /// Colour table from make_heatmap. Index 0 is red, and higher indices run through yellow,
        /// green and cyan to blue at 255.
        /// </summary>
        Color[] magma;
        PD_Data DData;
        /// <summary>
        /// Magnifier controls. Canvas_MouseMove creates them on first use, and Window_SizeChanged
        /// drops them because each redraw clears the canvas.
        /// </summary>
        Image myImageControl;
        WriteableBitmap writeableBitmap;
        Border border;

        /// <summary>
        /// The order of steps matters: rate needs Max_N from APH_Charge, and make_heatmap must run
        /// before any draw because Rectangle and the bitmap code index magma. Before layout the
        /// canvas height is 0, so the draw here can return early; the SizeChanged handler then does
        /// the real drawing.
        /// </summary>
        public PRPD_Window(PD_Data Data, int PRPD)
        {
            InitializeComponent();
            DData = Data;
            dB_Scale = Data.dB_Scale;
            PRPD_Flag = PRPD;
            this.SizeChanged += new SizeChangedEventHandler(Window_SizeChanged);

            y_MAXf = Max_Charge(Data);
            Find_Noise_Level(Data);
            Max_N = APH_Charge(Data, PRPD);
            // Max_N pulses over Count cycles at 50 cycles per second. Example: 400 pulses in the
            // fullest cell over 1000 cycles gives 20 pulses per second.
            rate = (Max_N * 50d) / (Data.Data.Count);
            // Keeps the raw rate so the division below yields raw over rounded. Example: if
            // round_up turns 17 into 20, stauchung becomes 0.85.
            stauchung = rate;
            rate = Suport.round_up(rate);
            stauchung /= rate;
            sinus = new double[360];
            for (int i = 0; i < 360; i++)
                sinus[i] = Math.Sin((i / 360f) * Math.PI * 2);
            make_heatmap();
            Filename = Data.Name;
            // Values 1 and 2 share the histogram drawing; any higher value draws the bitmap view.
            if (PRPD_Flag < 3)
                DrawPRPD();
            else
                DrawPRPT(Data);
        }

        /// <summary>
        /// Converts a click inside the plot area (10–85 % of the width, 10–90 % of the height) to a
        /// cycle. That cycle's calibrated voltage is stored as the inception voltage if it lies in
        /// the first half of the record, or as the extinction voltage otherwise.
        /// </summary>
        private void Canvas_MouseDown(object sender, MouseButtonEventArgs e)

        {
            Point p = e.GetPosition(myCanvas);
            // Prüfen, ob der Klick innerhalb des Canvas liegt
            if (p.X > myCanvas.ActualWidth*0.1 && p.Y > myCanvas.ActualHeight * 0.1 && p.X < myCanvas.ActualWidth * 0.85 && p.Y < myCanvas.ActualHeight * 0.9)
            {
                // Counts cycles from 1 while walking the record.
                ulong index = 0;
                // Maps the pointer to a cycle number, taking the plot as starting at 10 % of the
                // width and spanning 75 % of it. Example: with 1000 cycles, a click at 47.5 % of the
                // width gives x = 1000*0.375/0.75 = 500.
                ulong x = (ulong)((DData.Data.Count * (p.X - x_width * 0.1) / (x_width * 0.75)));
                double voltage = 0;
                // Walks to the x-th cycle. If the click maps past the last cycle, the loop ends
                // with voltage still 0 and index equal to Count, which falls into the extinction
                // branch.
                foreach (PD_Cycle Cycle in DData.Data)
                {
                    // Setzth Einsatz oder Aussatz
                    index++;
                    if (index >= x)
                    {
                        voltage = Cycle.Voltage * DData.Calibration_factor_Voltage;
                        break;
                    }
                }
                // Example: with 1000 cycles, index 400 is below 500 and sets the inception
                // voltage.
                if (index < DData.Data.Count * 0.5)
                {
                    DData.TE_Einsatz = voltage;
                    MessageBox.Show("PD Inception Voltage Set to : " + voltage.ToString("N1") + " kV");
                }
                else
                {
                    DData.TE_Aussatz = voltage;
                    MessageBox.Show("PD Extinction Voltage Set to : " + voltage.ToString("N1") + " kV");
                }

            }
        }

        /// <summary>
        /// Only the bitmap view has a magnifier: a 200 by 200 box kept centred on the pointer and
        /// hidden outside the plot area.
        /// </summary>
        private void Canvas_MouseMove(object sender, MouseEventArgs e)
        {
            if (PRPD_Flag < 3)
                return;

            // Zeiger auf dem Monitor
            Point p = e.GetPosition(myCanvas);

            // Erstellen des Lupeobjektes
            if (myImageControl == null)
            {
                // Built once and kept until a resize. The Rgb24 format must match the 3-byte
                // pixels DrawMagnifier writes.
                myImageControl = new System.Windows.Controls.Image();

                // Erstellen der Lupe mit Hilfe der WriteableBitmap
                writeableBitmap = new WriteableBitmap(200, 200, 96, 96, PixelFormats.Rgb24, null);

                myImageControl.Source = writeableBitmap;

                // Erstellen einer Border, um das Bild im Canvas zu platzieren
                border = new System.Windows.Controls.Border();

                // Legen der Rahmenfarbe
                border.BorderBrush = Brushes.Black;

                // Legen der Stärke des Rahmens
                border.BorderThickness = new System.Windows.Thickness(2);

                Canvas.SetZIndex(border, 1);

                // Das Image soll innerhalb der Border angezeigt werden
                border.Child = myImageControl;

                // Hinzufügen der Border zum Canvas
                myCanvas.Children.Add(border);
            }
            // Wenn der Zeiger nicht innerhalb des Canvas ist, Lupe unsichtbar machen
            if ((p.X < myCanvas.ActualWidth * 0.1) || (p.Y < myCanvas.ActualHeight * 0.1) ||
                (p.X > myCanvas.ActualWidth * 0.85) || p.Y > myCanvas.ActualHeight * 0.9)
            {
                myImageControl.Visibility = System.Windows.Visibility.Hidden;
                border.Visibility = Visibility.Hidden;
                return;
            }
            else
            {
                double magnifierWidth = 200; // Breite des Bildes
                // Centres the box on the pointer, then clamps it inside the canvas, with 1 pixel
                // as the lowest left and top position.
                double iLeft = p.X - (magnifierWidth / 2);
                double iTop = p.Y - (magnifierWidth / 2);

                if (iLeft < 1) 
                    iLeft = 1;
                if (iLeft > myCanvas.ActualWidth - magnifierWidth)
                    iLeft = myCanvas.ActualWidth - magnifierWidth;
                if (iTop < 1)
                    iTop = 1;
                if (iTop > myCanvas.ActualHeight - magnifierWidth)
                    iTop = myCanvas.ActualHeight - magnifierWidth;

                // Lupe sichtbar machen
                myImageControl.Visibility = System.Windows.Visibility.Visible;
                // Refills the bitmap from the data for each move before the border is placed.
                DrawMagnifier((int)p.X, (int)p.Y);
                if (border != null)
                {
                    border.Visibility = Visibility.Visible;
                    Canvas.SetZIndex(border, 1);
                    Canvas.SetTop(border, iTop);
                    Canvas.SetLeft(border, iLeft);
                    // Aktualisieren anzeigen
                    myCanvas.UpdateLayout();
                    myCanvas.InvalidateVisual();
                }
            }
        }

        /// <summary>
        /// The redraw below clears all canvas children, so the magnifier references are nulled here
        /// and Canvas_MouseMove builds new ones on the next move.
        /// </summary>
        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            x_width = myCanvas.ActualWidth;
            y_width = myCanvas.ActualHeight;
            // Lupe löschen
            if (myImageControl != null)
            {
                myImageControl = null;
                border = null;
                writeableBitmap = null;
            }

            if (PRPD_Flag < 3)
                DrawPRPD();
            else
                DrawPRPT(DData);
        }

        /// <summary>
        /// Draws either histogram view entirely from PRPD_data, Max_N, stauchung and rate. Each
        /// call starts from an empty canvas, so it can run on every resize.
        /// </summary>
        private void DrawPRPD()
        {
            x_width = myCanvas.ActualWidth;
            y_width = myCanvas.ActualHeight;
            // Zero height means the canvas has not been laid out yet.
            if (y_width == 0) return;
            // Alte Steuerelemente aus Canvas entfernen.
            myCanvas.Children.Clear();

            // The two histogram views differ only in the x-axis caption here and in the grid
            // further down.
            if (PRPD_Flag == 1)
            {
                if (dB_Scale)
                    DrawLabel(0.045 * x_width, 0.05 * y_width, "Charge q [dBuV]", 16, myCanvas);
                else
                    DrawLabel(0.05 * x_width, 0.045 * y_width, "Charge q [pC]", 16, myCanvas);
                DrawLabel(0.45 * x_width, 0.94 * y_width, "Phase [degree]", 16, myCanvas);
            }
            else
            {
                if (dB_Scale)
                    DrawLabel(0.045 * x_width, 0.05 * y_width, "Charge q [dBuV]", 16, myCanvas);
                else
                    DrawLabel(0.05 * x_width, 0.045 * y_width, "Charge q [pC]", 16, myCanvas);
                DrawLabel(0.4 * x_width, 0.94 * y_width, "Time between pulses dt [ms]", 16, myCanvas);
            }
            DrawLabel(0.1 * x_width, 0.95 * y_width, "File: " + Filename + "   " + DData.Date, 12, myCanvas);

            // Each nonzero grid cell becomes one rectangle. Columns span 10 % to 85 % of the width
            // in 256 steps, and rows span 10 % to 90 % of the height. Row 0 is at the top, because
            // Rectangle measures y from the bottom and j falls as y grows.
            Double dx = x_width / 10F;
            Double dy1 = y_width - y_width * 0.1;
            Double xPos = 0F;
            double j = 0;
            for (int y = 0; y < 256; y++)
            {
                j = y_width - y_width * (0.1 + (y + 1) / 256F * 0.8);
                for (int x = 0; x < 256; x++)
                {

                    xPos = x_width / 10F + x_width * (x + 1) / 256F * 0.75;
                    if (PRPD_data[y, x] > 0)
                    {
                        // The colour index falls as the count rises. Example: with stauchung 0.85,
                        // the fullest cell gives f = 216.75, colour 216 and magma index 39. A cell
                        // with a quarter of Max_N gives 54 and index 201.
                        double f = PRPD_data[y, x] * stauchung / Max_N * 255;
                        int color = (int)f;
                        Rectangle(dx, j, xPos, dy1, (255 - color), myCanvas);
                    }
                    // The next cell starts 0.3 % before this one ends, so neighbouring rectangles
                    // overlap slightly.
                    dx = xPos * 0.997F;
                }
                dy1 = j;
                dx = x_width / 10F;
            }

            // Sinuseinhüllende
            if (PRPD_Flag == 1)
            {
                double s1 = 0.75 * x_width / 360;
                for (int i = 0; i < 359; i++)
                {
                    System.Windows.Shapes.Line myLine = new System.Windows.Shapes.Line();
                    myLine.Stroke = System.Windows.Media.Brushes.Blue;
                    myLine.StrokeThickness = 2;
                    myLine.X1 = s1 * i + x_width * 0.1;
                    myLine.Y1 = y_width * (0.4 * (1 - sinus[i]) + 0.1);
                    myLine.X2 = s1 * (i + 1) + x_width * 0.1;
                    myLine.Y2 = y_width * (0.4 * (1 - sinus[i + 1]) + 0.1);
                    myCanvas.Children.Add(myLine);
                    Canvas.SetTop(myLine, 0);
                    Canvas.SetLeft(myLine, 0);
                }
            }

            // Colour bar: a background in magma[2], then 256 strips whose index rises from the top
            // of the bar downward, so the top shows the colour of the fullest cells. Each next
            // strip's edge is raised by 0.3 % so that strips overlap.
            Rectangle(x_width * 0.88, y_width * 0.2, x_width * 0.92, y_width * 0.8, 2, myCanvas);
            dx = x_width * 0.88;
            xPos = x_width * 0.92;
            dy1 = y_width * 0.8;
            j = 0;
            for (int i = 0; i < 256; i++)
            {
                j = (y_width * 0.8) - y_width * (i + 1) / 256F * 0.6;
                Rectangle(dx, j, xPos, dy1, i, myCanvas);
                dy1 = j * 1.003;
            }

            // Eleven major, twenty medium and a hundred minor ticks over the bar's 60 % height.
            for (int i = 0; i < 11; i++)
                DrawLine(x_width * 0.92, y_width * (0.2 + (i / 10F) * 0.6), x_width * 0.93, y_width * (0.2 + (i / 10F) * 0.6), 1, myCanvas);
            for (int i = 0; i < 100; i++)
            {
                DrawLine(x_width * 0.92, y_width * (0.2 + (i / 100F) * 0.6), x_width * 0.9225F, y_width * (0.2 + (i / 100F) * 0.6), 1, myCanvas);
            }
            for (int i = 0; i < 20; i++)
            {
                DrawLine(x_width * 0.92, y_width * (0.2 + (i / 20F) * 0.6), x_width * 0.925F, y_width * (0.2 + (i / 20F) * 0.6), 1, myCanvas);
            }
            // Labels run from 0 at the bottom to rate at the top in tenths. Example: rate 20 gives
            // 0.00, 2.00 … 20.00.
            for (int i = 0; i < 11; i++)
            {
                double rate2 = i * rate / 10;
                String st1 = rate2.ToString("N2");
                DrawLabel(x_width * 0.93F, y_width * (0.8 - (i + 0.3F) / 10 * 0.6), st1, 12, myCanvas);
            }
            DrawLabel(x_width * 0.88F, y_width * 0.16, "Pulses/s", 16, myCanvas);
            // Frame lines; DrawLine measures y from the bottom.
            DrawLine(x_width / 10F, y_width / 10F, x_width / 10F, y_width * 18F / 20, 1, myCanvas);
            DrawLine(x_width / 11F, y_width * 18F / 20F, x_width * 0.85, y_width * 18F / 20F, 1, myCanvas);
            int ytick = 1;

            // Nine vertical lines every 45 degrees across 75 % of the width, labelled 0 to 360.
            if (PRPD_Flag == 1)
            {
                x_MAXf = 360;
                for (int i = 0; i < 9; i++)
                {
                    DrawLine(x_width / 10F + x_width * 0.75F * i / 8F, y_width / 10F, x_width / 10F + x_width * 0.75F * i / 8F, y_width * 18.2F / 20F, 1, myCanvas);
                }
                for (int i = 0; i < 9; i++)
                {
                    double phase = i * x_MAXf / 8F;
                    String st = phase.ToString("N0");
                    DrawLabel(x_width * (0.092F + (i / 8F) * 0.75F), y_width * 18.2F / 20F, st, 12, myCanvas);
                }
            }
            else
            {
                // Log time axis: a column's fraction is log10(dt·10)/6, as in APH_Charge, so
                // decade i starts at 10^i/10 ms. The inner loop draws nine lines per decade at
                // log10(j4·10^i) sixths of the axis; for example, j4 = 2 and i = 0 sit 0.301/6
                // along. The bold lines mark decade borders.
                double log_dt = 0;
                for (int i = 0; i < 6; i++)
                {
                    for (int j4 = 1; j4 < 10; j4++)
                    {
                        log_dt = Math.Log10(j4 * Math.Pow(10, i));
                        DrawLine(x_width / 10F + (x_width * log_dt) / 6F * 0.75F, y_width * 0.1, x_width / 10F + (x_width * log_dt) / 6F * 0.75F, y_width * 18F / 20, 1, myCanvas);
                    }
                }
                for (int i = 1; i < 7; i++)
                    DrawLine(x_width / 10F + 1F + x_width * i / 6F * 0.75F, y_width * 0.09, x_width / 10F + 1F + x_width * i / 6F * 0.75F, y_width * 18F / 20, 2, myCanvas);
                // A 20 ms gap falls at log10(200)/6 ≈ 0.384 of the axis, and the label is placed
                // just left of that point.
                double x1 = x_width * 0.15F + ((x_width * 1.801F) / 6F) * 0.75F;
                double y1 = y_width * 17.9F / 20F;

                DrawLabel(x1, y1, "20 ms", 14, myCanvas);
                double dt_ms = 0;
                String st1 = "";
                // Decade labels are 0.10, 1, 10 … 100000 ms; only the first one needs decimals.
                for (int i = 0; i < 7; i++)
                {
                    if (i == 0)
                    {
                        dt_ms = Math.Pow(10, i) / 10F;
                        st1 = dt_ms.ToString("N2") + " ms";
                    }
                    else
                    {
                        dt_ms = Math.Pow(10, i) / 10F;
                        st1 = dt_ms.ToString("N0") + " ms";
                    }
                    DrawLabel(x_width * 0.15F + (x_width * (i - 0.5F) / 6F) * 0.75F, y_width * 18.2F / 20, st1, 14, myCanvas);
                }
            }
            // Eight grid lines, with labels from -40 dBuV at the top down to -80 at the bottom in
            // 5 dB steps.
            if (dB_Scale)
            {
                for (int i = 0; i < 8; i++)
                    DrawLine(x_width / 11F, y_width * (0.1F + (i / 8F) * 0.8F), x_width / 10 + x_width * 0.75F, y_width * (0.1F + (i / 8F) * 0.8F), 1, myCanvas);
                for (int i = 0; i < 9; i++)
                {
                    double dBuV = -40 - 5 * i;
                    String st2 = dBuV.ToString("N0") + " dBuV";
                    DrawLabel(0.04 * x_width, y_width * (0.1 + (i - 0.2) / 8 * 0.8), st2, 16, myCanvas);
                }
            }
            else
            {
                // Steps i by its own decade (1–9, then 10–90, and so on) and maps each value to k1
                // = 0.25·log10(i) − 0.14496 of the plot height, so four decades fill the height.
                // Values outside about 0 to 1 are skipped; i = 4 is the lowest one drawn (k1 ≈
                // 0.006). The values 10, 100, 1000 and 10000 land at 0.105, 0.355, 0.605 and 0.855
                // and get bold lines and labels.
                int i1 = 1;
                String st3 = "";
                if (ytick < 11)
                    for (int i = 1; i < 1000000; i = i + i1)
                    {
                        switch (i)
                        {
                            case 1:
                                {
                                    st3 = "1pC";
                                    i1 = 1;
                                    break;
                                }
                            case 10:
                                {
                                    st3 = "10pC";
                                    i1 = 10;
                                    break;
                                }
                            case 100:
                                {
                                    st3 = "100pC";
                                    i1 = 100;
                                    break;
                                }
                            case 1000:
                                {
                                    st3 = "1.000pC";
                                    i1 = 1000;
                                    break;
                                }
                            case 10000:
                                {
                                    st3 = "10nC";
                                    i1 = 10000;
                                    break;
                                }
                            case 100000:
                                {
                                    st3 = "100nC";
                                    i1 = 100000;
                                    break;
                                }
                            case 1000000:
                                {
                                    st3 = "1.000nC";
                                    i1 = 1000000;
                                    break;
                                }
                        }
                        double k1 = 0.25 * Math.Log10(i) - 0.14496;
                        if ((k1 > -0.001) && (k1 < 1))
                        {
                            DrawLine(x_width * 0.1F, y_width * (0.1F + k1 * 0.8F), x_width / 10F + x_width * 0.75F, y_width * (0.1F + k1 * 0.8F), 1, myCanvas);
                            switch (i)
                            {
                                case 1:
                                case 10:
                                case 100:
                                case 1000:
                                case 10000:
                                case 100000:
                                case 1000000:
                                    {
                                        DrawLine(x_width * 0.09, y_width * (0.1F + k1 * 0.8F), x_width / 10 + x_width * 0.75F, y_width * (0.1F + k1 * 0.8F), 2, myCanvas);
                                        // Labels use top-down coordinates, so 0.83 − k1·0.8
                                        // mirrors the line's position, 0.9 − 0.8·k1 from the top,
                                        // shifted 7 % of the height upward.
                                        DrawLabel(0.05 * x_width, y_width * (0.83F - k1 * 0.8F), st3, 16, myCanvas);
                                        break;
                                    }
                            }
                        }
                        DrawLine(x_width * 0.1F, y_width * 0.1F, x_width / 10F + x_width * 0.75F, y_width * 0.1F, 1, myCanvas);
                    }
            }
        }
        /// <summary>
        /// Paints one bitmap column per nx cycles. For each phase row it keeps the largest clamped
        /// charge met in those cycles, then colours the row from magma, or white where empty, and
        /// writes the column. Time runs left to right over 75 % of the width, and phase runs top to
        /// bottom over 80 % of the height.
        /// </summary>
        private void DrawPRPT(PD_Data Data)
        {
            x_width = myCanvas.ActualWidth;
            y_width = myCanvas.ActualHeight;
            if (y_width == 0) return;

            // Alte Steuerelemente aus Canvas entfernen.
            myCanvas.Children.Clear();

            // Example: 10000 cycles on a 750-pixel plot width give nx = 13.3. The clamp keeps nx
            // between 1 and 1000, so short records fill fewer columns than wx, and longer records
            // stop at wx columns.
            double nx = Data.Data.Count / (x_width * 0.75);
            if (nx > 1000) nx = 1000;
            if (nx < 1) nx = 1;
            int ny = (int)(y_width * 0.8);
            if (ny < 10) ny = 10;
            // Largest charge per phase row since the last written column.
            int[] buf = new int[ny];
            for (int i = 0; i < ny; i++)
                buf[i] = 0;
            int j = 0;
            int n = 0;

            int wx = (int)(x_width * 0.75);
            int wy = (int)(y_width * 0.8);


            WriteableBitmap wb = new WriteableBitmap(wx, wy, 96, 96, System.Windows.Media.PixelFormats.Rgb24, null);
            // One bitmap column of 3-byte Rgb24 pixels.
            byte[] buf1 = new byte[(wy + 1) * 3];
            foreach (PD_Cycle it in Data.Data)
            {
                n = n + 1;
                // 8-bit records use the charge directly, clamped to 1–255; others shift it right
                // by 4 bits and clamp it to 255.
                if (Data.resolution == 8)
                {
                    foreach (PD_Puls itp in it.Pulses)
                    {
                        if (itp.q > 0 && itp.phi > 0)
                        {
                            int qq = Math.Abs((int)itp.q);
                            if (qq < 1) qq = 1;
                            if (qq > 255) qq = 255;
                            // Scales phase by wy/65536 to a row. Example: with wy = 640, phi 32768
                            // gives row 320.
                            int phi = (int)(wy / 65536.0 * itp.phi);
                            if (qq > buf[phi])
                                buf[phi] = qq;
                        }
                    }
                }
                else
                {
                    foreach (PD_Puls itp in it.Pulses)
                    {
                        if (itp.q > 0 && itp.phi > 0)
                        {
                            int qq = Math.Abs(itp.q >>4);
                            if (qq < 0) qq = 0;
                            if (qq > 255) qq = 255;
                            int phi = (int)(wy / 65536.0 * itp.phi);
                            if (qq > buf[phi])
                                buf[phi] = qq;
                        }
                    }
                }
                // Store  bitmap
                if (n > j * nx)
                {
                    for (int i = 0; i < wy; i++)
                    {
                        int k = i * 3;
                        if (buf[i] == 0)
                        {
                            buf1[k] = 255;
                            buf1[k + 1] = 255;
                            buf1[k + 2] = 255;
                        }
                        else
                        {
                            // Larger charges take lower magma indices: charge 255 is red and
                            // charge 1 uses magma[254], near blue.
                            buf1[k] = magma[255 - buf[i]].R;
                            buf1[k + 1] = magma[255 - buf[i]].G;
                            buf1[k + 2] = magma[255 - buf[i]].B;
                        }
                        // Cleared so the next column starts from empty rows.
                        buf[i] = 0;
                    }

                    // Writes a 1-pixel-wide column with a stride of 3 bytes. Columns beyond the
                    // bitmap width are dropped.
                    if (j < wx) wb.WritePixels(new Int32Rect(j, 0, 1, (int)(y_width * 0.8)), buf1, 3, 0); // Store Image
                    j = j + 1;
                }
            }
            System.Windows.Controls.Image Image1 = new System.Windows.Controls.Image();
            Image1.Source = wb;
            myCanvas.Children.Add(Image1);
            // Places the bitmap at the plot's top-left corner, 10 % in from the left and top.
            Canvas.SetTop(Image1, y_width * 0.1);
            Canvas.SetLeft(Image1, x_width * 0.1);

            DrawLabel(0.045 * x_width, 0.05 * y_width, "Phase [degree]", 16, myCanvas);
            DrawLabel(0.45 * x_width, 0.94 * y_width, "time [s]", 16, myCanvas);

            // Same colour bar as in DrawPRPD; only the labels differ.
            Rectangle(x_width * 0.88, y_width * 0.2, x_width * 0.92, y_width * 0.8, 2, myCanvas);
            double dx = x_width * 0.88;
            double xPos = x_width * 0.92;
            double dy = y_width * 0.8;
            double j1 = 0;
            for (int i = 0; i < 256; i++)
            {
                j1 = (y_width * 0.8) - y_width * (i + 1) / 256F * 0.6;
                Rectangle(dx, j1, xPos, dy, i, myCanvas);
                dy = j1 * 1.003;
            }

            if (!dB_Scale)
            {
                for (int i = 0; i < 11; i++)
                    DrawLine(x_width * 0.92, y_width * (0.2 + (i / 10F) * 0.6), x_width * 0.93, y_width * (0.2 + (i / 10F) * 0.6), 1, myCanvas);
                for (int i = 0; i < 100; i++)
                {
                    DrawLine(x_width * 0.92, y_width * (0.2 + (i / 100F) * 0.6), x_width * 0.9225F, y_width * (0.2 + (i / 100F) * 0.6), 1, myCanvas);
                }
                for (int i = 0; i < 20; i++)
                {
                    DrawLine(x_width * 0.92, y_width * (0.2 + (i / 20F) * 0.6), x_width * 0.925F, y_width * (0.2 + (i / 20F) * 0.6), 1, myCanvas);
                }
                for (int i = 0; i < 11; i++)
                {
                    // The colour follows the charge over four decades, as Graph_Window converts
                    // it to pC: i tenths of the bar stand for 10^(4*i/10) times the calibration.
                    double charge = Math.Pow(10, 4 * i / 10F) * Data.Calibration_factor_Charge;
                    String st1 = charge.ToString("N2");
                    DrawLabel(x_width * 0.93F, y_width * (0.8 - (i + 0.3F) / 10 * 0.6), st1, 12, myCanvas);
                }
                DrawLabel(x_width * 0.88F, y_width * 0.16, "Charge [pC]", 16, myCanvas);
            }
            else
            {
                // In dBuV, nine labels run from -80 at the bottom to -40 at the top in 5 dB steps,
                // with ticks spanning 0.2 to 0.8 of the height.
                for (int i = 0; i < 9; i++)
                    DrawLine(x_width * 0.92, y_width * (0.2 + (i / 10F) * 0.75), x_width * 0.93, y_width * (0.2 + (i / 10F) * 0.75), 1, myCanvas);
                for (int i = 0; i < 80; i++)
                {
                    DrawLine(x_width * 0.92, y_width * (0.2 + (i / 100F) * 0.75), x_width * 0.9225F, y_width * (0.2 + (i / 100F) * 0.75), 1, myCanvas);
                }
                for (int i = 0; i < 16; i++)
                {
                    DrawLine(x_width * 0.92, y_width * (0.2 + (i / 20F) * 0.75), x_width * 0.925F, y_width * (0.2 + (i / 20F) * 0.75), 1, myCanvas);
                }
                for (int i = 0; i < 9; i++)
                {
                    double dBuV = -80 + 5 * i;
                    String st1 = dBuV.ToString("N2");
                    DrawLabel(x_width * 0.93F, y_width * (.805F - (i + 0.3F) / 10 * 0.75), st1, 12, myCanvas);
                }
                DrawLabel(x_width * 0.88F, y_width * 0.155, "Charge [dBuV]", 16, myCanvas);
            }
            DrawLine(x_width / 10F, y_width / 10F, x_width / 10F, y_width * 0.9F, 1, myCanvas);
            DrawLine(x_width * 0.095F, y_width * 0.9F, x_width * 0.85F, y_width * 0.9F, 1, myCanvas);
            // Horizontal grid lines every 10 % of the height, next to the phase labels 0, 45 … 360
            // drawn from the top down.
            for (int i = 1; i < 9; i++) DrawLine(x_width * 0.095F, y_width * i / 9F * 0.9F, x_width * 0.85F, y_width * i / 9F * 0.9F, 1, myCanvas);

            for (int i = 0; i < 9; i++)
            {
                double v1 = i * 360 / 8F;
                String st = v1.ToString("N0");
                DrawLabel(x_width * 0.07, y_width * (0.08f + (i / 9F) * 0.9f), st, 12, myCanvas);
            }
            for (int i = 1; i < 11; i++) DrawLine(x_width * (0.1F + i / 10F * 0.75F), y_width * 0.1F, x_width * (0.1F + i / 10F * 0.75F), y_width * 0.9F, 1, myCanvas);
            // Counts 20 ms per cycle. Example: 1000 cycles make the axis end at 20.0 s, with ticks
            // 2.0 s apart.
            for (int i = 0; i < 11; i++)
            {
                double v1 = i / 10F * Data.Data.Count * 0.02;
                String st = v1.ToString("N1");
                DrawLabel(x_width * (0.096F + i / 10F * 0.75F), y_width * 0.91F, st, 12, myCanvas);
            }
            DrawLabel(0.1 * x_width, 0.95 * y_width, "File: " + Filename + "   " + DData.Date, 12, myCanvas);
        }

        /// <summary>
        /// Fills the magnifier with a 200 by 200 window of the same data at one cycle per column
        /// instead of nx, so time is stretched by nx while phase rows keep the main bitmap's scale.
        /// Each pixel takes the last pulse found at that cycle and row. Example: nx = 13.3 with the
        /// pointer 50 pixels into the plot gives left = 566 and right = 766.
        /// </summary>
        void DrawMagnifier(int mx, int my)
        {
            x_width = myCanvas.ActualWidth;
            y_width = myCanvas.ActualHeight;
            if (y_width == 0) return;
            // Zeigersymbol soll in der Lupe in der Mitte angezeigt werden
            int magnifierWidth = 200;
            int magnifierHeight = magnifierWidth;

            double nx = DData.Data.Count / (x_width * 0.75);
            if (nx > 1000) nx = 1000;
            if (nx < 1) nx = 1;

            int ny = (int)(y_width * 0.8);
            if (ny < 10) ny = 10;
            // The cycle under the pointer, found through the same nx cycles-per-column factor as
            // the main bitmap, then half the width to its left so that it lies in the middle.
            int left = (int)((mx - x_width * 0.1) * nx - magnifierWidth / 2);
            if (left < 1) left = 1;
            int right = left + magnifierWidth;
            // Bitmap rows are counted from the plot's top edge. A top row below 1 becomes 0.
            int centery = (int)(my - y_width * 0.1 - magnifierHeight / 2);
            if (centery < 1) centery = 0;
            int top = centery + magnifierHeight;
            // Near the end of the record, the window is shifted left so it still spans
            // magnifierWidth cycles.
            if (right > DData.Data.Count)
            {
                right = DData.Data.Count;
                left = right - magnifierWidth;
            }
            // Near the bottom edge, the window is shifted up so it still spans magnifierHeight
            // rows.
            if (top > y_width * 0.8)
            {
                top = (int)(y_width * 0.8);
                centery = top - magnifierHeight;
            }
            // Indexed [cycle column, phase row].
            int[,] buf = new int[magnifierWidth, magnifierHeight];
            for (int k = 0; k < magnifierWidth; k++)
                for (int l = 0; l < magnifierHeight; l++)
                    buf[k, l] = 0;

            int n = 0;
            byte[] buf1 = new byte[magnifierWidth * (magnifierHeight + 1) * 3];

            foreach (PD_Cycle it in DData.Data)
            {
                n++;
                // Only cycles strictly inside (left, right) are copied, so buffer columns stay
                // below magnifierWidth.
                if (n > left && n < right)
                    if (DData.resolution == 8)
                    {
                        foreach (PD_Puls itp in it.Pulses)
                        {
                            if (itp.q > 0 && itp.phi > 0)
                            {
                                int qq = Math.Abs((int)itp.q);
                                if (qq < 1) qq = 1;
                                if (qq > 255) qq = 255;
                                int phi = (int)(y_width * 0.8 / 65536 * itp.phi);
                                // Only rows strictly between centery and top are kept, so buffer
                                // rows stay within 1 to 199.
                                if (phi > centery && phi < top)
                                    buf[n - left, phi - centery] = qq;
                            }
                        }
                    }
                    else
                    {
                        foreach (PD_Puls itp in it.Pulses)
                        {
                            if (itp.q > 0 && itp.phi > 0)
                            {
                                int qq = Math.Abs(itp.q >> 4);
                                if (qq < 0) qq = 0;
                                if (qq > 255) qq = 255;
                                int phi = (int)(y_width * 0.8 / 65536 * itp.phi);
                                if (phi > centery && phi < top)
                                    buf[n - left, phi - centery] = qq;
                            }
                        }
                    }
                // Stops once the record has passed the window.
                if (n > right) break;
            }
            for (int k=0;k<magnifierHeight;k++)
                for (int l = 0; l < magnifierWidth; l++)
                {
                    // Rgb24 is row-major, so row k starts at k*magnifierWidth pixels.
                    int i = (l + k * magnifierWidth) * 3;
                    if (buf[l, k] == 0)
                    {
                        buf1[i] = 255;
                        buf1[i + 1] = 255;
                        buf1[i + 2] = 255;
                    }
                    else
                    {
                        buf1[i] = magma[255 - buf[l, k]].R;
                        buf1[i + 1] = magma[255 - buf[l, k]].G;
                        buf1[i + 2] = magma[255 - buf[l, k]].B;
                    }
                    buf[l,k] = 0;
                }
            // Stride is 200 pixels times 3 bytes, so 600 bytes per row.
            writeableBitmap.WritePixels(new Int32Rect(0, 0, magnifierWidth, magnifierHeight), buf1, magnifierWidth * 3, 0);
        }

        /// <summary>
        /// Font size follows the canvas: it scales by height/800 when the canvas is more than twice
        /// as wide as high, and by width/1600 otherwise. Example: a 1200 by 800 canvas turns size
        /// 16 into 12, and a 2000 by 600 canvas also gives 12. Positions are top-left and measured
        /// from the top.
        /// </summary>
        private void DrawLabel(double x1, double y1, String content, double size, System.Windows.Controls.Canvas myCanvas)
        {
            System.Windows.Controls.Label newLabel = new System.Windows.Controls.Label();
            if (x_width / y_width > 2)
                newLabel.FontSize = size * y_width / 800;
            else
                newLabel.FontSize = size * (x_width / 1600);
            newLabel.FontWeight = FontWeights.Regular;
            newLabel.Foreground = Brushes.Black;
            newLabel.Content = content;
            myCanvas.Children.Add(newLabel);
            Canvas.SetLeft(newLabel, x1);
            Canvas.SetTop(newLabel, y1);
        }

        /// <summary>
        /// Takes y measured from the bottom of the canvas and flips it here, so passing y_width·0.1
        /// draws 10 % above the bottom.
        /// </summary>
        private void DrawLine(double x1, double y1, double x2, double y2, double size, System.Windows.Controls.Canvas myCanvas)
        {
            System.Windows.Shapes.Line myLine = new System.Windows.Shapes.Line();
            myLine.Stroke = System.Windows.Media.Brushes.Black;
            myLine.StrokeThickness = size;
            myLine.X1 = x1;
            myLine.Y1 = y_width - y1;
            myLine.X2 = x2;
            myLine.Y2 = y_width - y2;
            myCanvas.Children.Add(myLine);
            Canvas.SetTop(myLine, 0);
            Canvas.SetLeft(myLine, 0);
        }

        /// <summary>
        /// Takes corners with y measured from the bottom (y1 is the lower edge, y2 the upper) and a
        /// magma index from 0 to 255. Width and height are x2−x1 and y2−y1, so callers must order
        /// the corners.
        /// </summary>
        private void Rectangle(double x1, double y1, double x2, double y2, int color, Canvas myCanvas)
        {
            System.Windows.Shapes.Rectangle myRectangle = new System.Windows.Shapes.Rectangle();


            Color myColor = magma[color];
            SolidColorBrush myBrush = new SolidColorBrush(myColor);
            myRectangle.Fill = myBrush;
            myRectangle.Width = x2 - x1;
            myRectangle.Height = y2 - y1;
            myCanvas.Children.Add(myRectangle);
            Canvas.SetLeft(myRectangle, x1);
            Canvas.SetTop(myRectangle, y_width - y2);
        }

        /// <summary>
        /// Rebuilds PRPD_data from every pulse with positive charge and phase and returns the
        /// largest cell count. With PRPD 1 the columns are phase bins; otherwise they are
        /// log-scaled gaps to the previous pulse.
        /// </summary>
        private long APH_Charge(PD_Data Data, int PRPD)
        {
            long N_max;
            for (int phi = 0; phi < 256; phi++)
                for (int qq = 0; qq < 256; qq++)
                    PRPD_data[qq, phi] = 0;
            if (PRPD == 1)
            {
                foreach (PD_Cycle it in Data.Data)
                {
                    if (Data.resolution == 8)
                    {
                        foreach (PD_Puls itp in it.Pulses)
                        {
                            if (itp.q > 0 && itp.phi > 0)
                            {
                                // Example: 8-bit charge 200 at phi 32768 lands in row 55 and
                                // column 128 (phi/256).
                                int qq = 255 - Math.Abs((int)itp.q);
                                if (qq < 1) qq = 1;
                                if (qq > 255) qq = 255;
                                PRPD_data[qq, itp.phi / 256]++;
                            }
                        }
                    }
                    else
                    {
                        foreach (PD_Puls itp in it.Pulses)
                        {
                            if (itp.q > 0 && itp.phi > 0)
                            {
                                // Example: charge 3200 shifts to 200 and row 55. Charges of 4096
                                // and up shift to 256 or more and clamp to row 0.
                                int qq = 255 - Math.Abs(itp.q >> 4);
                                if (qq < 0) qq = 0;
                                if (qq > 255) qq = 255;
                                PRPD_data[qq, itp.phi / 256]++;
                            }
                        }
                    }
                }
            }
            else
            {
                int offs = 0;
                // Times are in ms at 20 ms per cycle.
                ulong passed_cycles = 1;
                double time1 = 0;
                double time2 = 0;
                foreach (PD_Cycle it in Data.Data)
                {
                    // Starting from 1, the cycle counts of all cycles so far are summed to give
                    // the absolute cycle number of this cycle's pulses.
                    passed_cycles += it.passed_cycles;
                    if (Data.resolution == 8)
                    {
                        foreach (PD_Puls itp in it.Pulses)
                        {
                            if (itp.q > 0 && itp.phi > 0)
                            {
                                int qq = 255 - Math.Abs(itp.q - offs);
                                if (qq < 0) qq = 0;
                                if (qq > 255) qq = 255;
                                // Absolute pulse time in ms: cycle number plus the phase fraction,
                                // times 20.
                                time1 = (passed_cycles + (itp.phi / (65535D))) * 20;
                                uint dt = 0;

                                // Gaps above 0.1 ms map to log10(gap·10)·255/6: 1 ms gives column
                                // 42, 20 ms gives 97 and 100 s gives 255. Gaps of 0.1 ms or less
                                // stay in column 0, and longer gaps clamp at 255. The first pulse
                                // is measured from time 0.
                                if ((time1 - time2) > 0.1)
                                    dt = (uint)(Math.Log10((time1 - time2) * 10) * 255 / 6);
                                if (dt > 255) dt = 255;
                                PRPD_data[qq, dt]++;
                                // time2 carries over across cycles, so gaps can span cycles.
                                time2 = time1;
                            }
                        }
                    }
                    else
                    {
                        foreach (PD_Puls itp in it.Pulses)
                        {
                            if (itp.q > 0 && itp.phi > 0)
                            {
                                int qq = 255 - Math.Abs((itp.q >> 4) - offs);
                                if (qq < 0) qq = 0;
                                if (qq > 255) qq = 255;
                                time1 = (passed_cycles + (itp.phi / (65535D))) * 20;
                                uint dt = 0;

                                if ((time1 - time2) > 0.1)
                                    dt = (uint)(Math.Log10((time1 - time2) * 10) * 255 / 6);
                                if (dt > 255) dt = 255;
                                PRPD_data[qq, dt]++;
                                time2 = time1;
                            }
                        }
                    }
                }
            }

            N_max = 0;
            for (int i = 0; i < 256; i++)
                for (int j = 0; j < 256; j++)
                {
                    if (PRPD_data[i, j] > N_max)
                        N_max = PRPD_data[i, j];
                }
            return N_max;
        }

        /// <summary>
        /// Largest |q·calibration| over pulses with positive q and phi, starting from 0 and then
        /// rounded by Suport.round_up.
        /// </summary>
        private double Max_Charge(PD_Data Data)
        {
            double Q_max = 0;
            foreach (PD_Cycle its in Data.Data)
            {
                foreach (PD_Puls itsp in its.Pulses)
                {
                    if (itsp.q > 0 && itsp.phi > 0)
                    {
                        if (Math.Abs(itsp.q * Data.Calibration_factor_Charge) > Q_max)
                            Q_max = Math.Abs(Data.Calibration_factor_Charge * itsp.q);
                    }
                }
            }
            Q_max = Suport.round_up(Q_max);
            return Q_max;
        }

        /// <summary>
        /// Computes the mean charge into median and sqrt(2·variance) into streung from the sums of
        /// q and q² over pulses with positive q and phi. Example: charges 10 and 20 give a mean of
        /// 15 and sqrt(2·(500 − 450)/2) ≈ 7.07, stored as 7.
        /// </summary>
        private void Find_Noise_Level(PD_Data Data)
        {
            ulong[] noise = new ulong[1000];

            ulong noise1 = 0;
            ulong noise2 = 0;
            ulong len = 0;
            int phi;
            for (int i = 0; i < 1000; i++)
                noise[i] = 0;
            foreach (PD_Cycle its in Data.Data)
            {
                foreach (PD_Puls itsp in its.Pulses)
                    if (itsp.q > 0 && itsp.phi > 0)
                    {
                        len++;
                        noise1 += (ulong)Math.Abs((int)itsp.q);
                        noise2 += (ulong)itsp.q * (ulong)itsp.q;
                        // Sums charges into 1000 phase bins of phi/65. Phase values of 65000 and
                        // above are clamped into bin 999.
                        phi = itsp.phi / 65;
                        if (phi > 999) phi = 999;
                        noise[phi] += itsp.q;
                    }
            }
            // An empty record would divide by zero. With len set to 1, both sums are 0, so both
            // results come out 0.
            if (len == 0)
            {
                len = 1;
            }
            median = (uint)(noise1 / len);
            streung = (uint)Math.Sqrt(2UL * (noise2 - noise1 * noise1 / len) / len);
        }

        /// <summary>
        /// Builds the 256-entry scale in four 64-step ramps: red to yellow with green rising,
        /// yellow to green with red falling, green to cyan with blue rising, and cyan to blue with
        /// green falling. Example: index 0 is (255,0,0), 128 is (0,255,0) and 255 is (0,3,255).
        /// </summary>
        void make_heatmap()
        {
            magma = new Color[256];
            for (int i = 0; i < 64; i++)
                magma[i] = System.Windows.Media.Color.FromRgb(255, (byte)(4 * i), (byte)i);
            for (int i = 0; i < 64; i++)
                magma[i + 64] = System.Windows.Media.Color.FromRgb((byte)(255 - i * 4), 255, (byte)(63 - i));
            for (int i = 0; i < 64; i++)
                magma[i + 128] = System.Windows.Media.Color.FromRgb((byte)i, 255, (byte)(4 * i));
            for (int i = 0; i < 64; i++)
                magma[i + 192] = System.Windows.Media.Color.FromRgb((byte)(63 - i), (byte)(255 - 4 * i), 255);
        }
    }
}
