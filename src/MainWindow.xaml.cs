/*
 * Main window of the program: it owns one PD_Data record, fills it from user settings at start,
 * and passes that same object to every window it opens, so all of them read and change shared
 * state. Opening a file reads the record in a binary layout on a worker thread, with a fallback
 * reader for files lacking the expected header; saving derives voltage statistics and writes that
 * layout on the calling thread. The analysis and classification windows are placed over
 * ContentArea, below the menu. The PRPD, graph and root-cause windows open only when more than 10
 * cycles are present.
 */
using System;
using System.CodeDom;
using System.Windows;
using Microsoft.Win32;
using System.IO;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows.Controls;
using static System.Net.Mime.MediaTypeNames;
using System.Collections.Generic;

namespace Teddy
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// The single record handed by reference to every child window; loading refills this same
        /// object rather than replacing it.
        /// </summary>
        public PD_Data Data;
        /// <summary>
        /// Stay 0 until the Loaded event sets them from the laid-out, maximized window.
        /// </summary>
        public double width = 0;
        public double height = 0;
        public MainWindow()
        {
            InitializeComponent();
            this.WindowState = System.Windows.WindowState.Maximized;
            this.Loaded+= new RoutedEventHandler(MainWindow_Loaded);
            Data = new PD_Data();
            Data.Data = new List<PD_Cycle>();
            Data.Name = null;
            Data.Date = null;
            // Calibration factors and the dB choice come from user settings; dB_Scale picks the
            // unit label written into files.
            Data.Calibration_factor_Charge = Properties.Settings.Default.CalibrationFaktorCharge;
            Data.Calibration_factor_Voltage = Properties.Settings.Default.CalibrationFaktorVoltage;
            Data.dB_Scale = Properties.Settings.Default.dBuV_Unites;
            if (Data.dB_Scale) Data.Unite = "dBuV";
            else Data.Unite = "pC";
            // Fixed at 12 here; the measure handler sets it to 12 again before each measurement.
            Data.resolution = 12;
            Data.LOGARITHMIC_DECADES = 4;
            // Zero marks onset and extinction as unknown; WriteListOfListsToFile fills them only
            // while TE_Einsatz is below 1.
            Data.TE_Einsatz = 0;
            Data.TE_Aussatz = 0;
            Data.Max_Voltage = 0;
            Data.Min_Voltage = 0;
            // Starts a hidden command shell that runs subst to map drive X: to a local folder; the
            // constructor does not wait for it or look at its result.
            ProcessStartInfo P = new()
            {
                WindowStyle = ProcessWindowStyle.Hidden,
                FileName = "cmd.exe",
                Arguments = @"/c subst X: ""C:\Users\jdoe\Documents\Visual Studio 2019\Projects"""

            };
            Process.Start(P);

        }
        /// <summary>
        /// ActualWidth and ActualHeight hold real sizes only after layout, which is why they are
        /// read here and not in the constructor.
        /// </summary>
        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
          width = this.ActualWidth;
          height = this.ActualHeight;
        }

        private async void MenueItemOpen_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog OFD = new OpenFileDialog();
            // Files with any extension can be chosen; a file whose first string is not the current
            // header goes to the older-format reader.
            OFD.Filter = "TE files (*.nte; *.ote; *.kon)|*.nte;*.ote;*.kon| All files (*.*)|*.*";
            OFD.Title = "Please select an Filname to store the data.";
            OFD.DefaultExt = "nte";
            OFD.ValidateNames = true;
            if (OFD.ShowDialog(this) == true)
            {
                LoadingProgressBar.Visibility = System.Windows.Visibility.Visible;
                // The file is read on a worker thread so the progress bar can animate. The handler
                // resumes on the UI thread to hide it again, also after a read that failed.
                try
                {
                    await Task.Run(() => ReadListOfListsFromFile(Data, OFD.FileName));
                }
                catch (Exception Ex)
                {
                    MessageBox.Show(Ex.Message);
                }
                LoadingProgressBar.Visibility = System.Windows.Visibility.Hidden;
            }
        }


        private void MenueItemSave_Click(object sender, RoutedEventArgs e)
        {
            Save_file();
        }
        /// <summary>
        /// Public so code outside the menu can trigger a save; unlike opening, the write runs on
        /// the calling thread.
        /// </summary>
        public async void Save_file()
        {
            if (Data.Data != null)
            {
                SaveFileDialog SFD = new SaveFileDialog();
                SFD.Filter = "new TE files (*.nte)|*.nte";
                SFD.Title = "Please select an Filname to store the data.";
                SFD.DefaultExt = "nte";
                SFD.ValidateNames = true;
                if (SFD.ShowDialog(this) == true)
                {
                    LoadingProgressBar.Visibility = System.Windows.Visibility.Visible;
                    // A file that can't be written gives a message; the record stays loaded.
                    try
                    {
                        // Before anything is written this updates Max_Voltage, Min_Voltage and
                        // possibly the onset fields on the shared record, so those changes remain
                        // even if the file cannot be created.
                        WriteListOfListsToFile(Data, SFD.FileName);
                    }
                    catch (Exception Ex)
                    {
                        MessageBox.Show(Ex.Message);
                    }
                    LoadingProgressBar.Visibility = System.Windows.Visibility.Hidden;
                }
            }
            else MessageBox.Show(" No data Measured yet");

        }

        private void MenueItemMeasure_Click(object sender, RoutedEventArgs e)
        {
            // The unit is read from settings again on each measurement, so a setting changed in
            // the options window applies to the next measurement.
            Data.dB_Scale = Properties.Settings.Default.dBuV_Unites;
            Data.resolution = 12;
            if (Data.dB_Scale) Data.Unite = "dBuV";
            else Data.Unite = "pC";
            MeasurementWindow MW = new(Data,this);
            if(MW!=null)
                if (MW.myserialPort != null)
                {
                    MW.Owner = this;
                    // Places the child just below the menu: with the main window's top at 0,
                    // height 1040 and ContentArea 1000 high, the child's top is 40 and it fills
                    // the content area.
                    MW.Top = this.Top + this.ActualHeight - ContentArea.ActualHeight;
                    MW.Left = this.Left;
                    MW.Width = this.Width;
                    MW.Height = ContentArea.ActualHeight;
                    MW.Show();
                }
        }

        private void MenueItemPRPD_Click(object sender, RoutedEventArgs e)
        {
            // More than 10 cycles are needed; with 10 or fewer only the message appears.
            if (Data.Data.Count > 10)
            {
                // The three PRPD_Window handlers differ only in the mode number passed: 1 here, 3
                // and 2 below.
                PRPD_Window PRPD = new PRPD_Window( Data, 1);
                PRPD.Owner = this;
                PRPD.Top = this.Top + this.ActualHeight - ContentArea.ActualHeight;
                PRPD.Left = this.Left;
                PRPD.Width = this.Width;
                PRPD.Height = ContentArea.ActualHeight;
                PRPD.Show();
            }
            else MessageBox.Show(" No data Measured or loaded yet");
            return;
        }

        private void MenueItemPRPT_Click(object sender, RoutedEventArgs e)
        {
            if (Data.Data.Count > 10)
            {
                PRPD_Window PRPD = new PRPD_Window(Data, 3);
                PRPD.Owner = this;
                PRPD.Top = this.Top + this.ActualHeight - ContentArea.ActualHeight;
                PRPD.Left = this.Left;
                PRPD.Width = this.Width;
                PRPD.Height = ContentArea.ActualHeight;
                PRPD.Show();
            }
            else MessageBox.Show(" No data Measured or loaded yet");
            return;
        }

        private void MenueItemDQDT_Click(object sender, RoutedEventArgs e)
        {
            if (Data.Data.Count > 10)
            {
                PRPD_Window PRPD = new PRPD_Window(Data, 2);

                PRPD.Owner = this;
                PRPD.Top = this.Top + this.ActualHeight - ContentArea.ActualHeight;
                PRPD.Left = this.Left;
                PRPD.Width = this.Width;
                PRPD.Height = ContentArea.ActualHeight;
                PRPD.Show();
            }
            else MessageBox.Show(" No data Measured or loaded yet");
            return;
        }

        private void MenueItemQU_Click(object sender, RoutedEventArgs e)
        {
            if (Data.Data.Count > 10)
            {
                // Graph_Window gets true here and false in the next handler; otherwise both set up
                // the window the same way.
                Graph_Window Graph = new Graph_Window(Data,true);

                Graph.Owner = this;
                Graph.Top = this.Top + this.ActualHeight - ContentArea.ActualHeight;
                Graph.Left = this.Left;
                Graph.Width = this.Width;
                Graph.Height = ContentArea.ActualHeight;
                Graph.Show();
            }
            else MessageBox.Show(" No data Measured or loaded yet");
            return;
        }

        private void MenueItemQT_Click(object sender, RoutedEventArgs e)
        {
            if (Data.Data.Count > 10)
            {
                Graph_Window Graph = new Graph_Window(Data, false);
                Graph.Owner = this;
                Graph.Top = this.Top + this.ActualHeight - ContentArea.ActualHeight;
                Graph.Left = this.Left;
                Graph.Width = this.Width;
                Graph.Height = ContentArea.ActualHeight;
                Graph.Show();
            }
            else MessageBox.Show(" No data Measured or loaded yet");
        }

        private void MenueItemRootCause_Click(object sender, RoutedEventArgs e)
        {
            if (Data.Data.Count > 10)
            {
                // Only this Classification handler checks the cycle count; the handlers below open
                // Classification with modes 2, 3, 5 and 4 without checking it.
                Classification Rec = new(Data, 1);
                Rec.Owner = this;
                Rec.Top = this.Top + this.ActualHeight - ContentArea.ActualHeight;
                Rec.Left = this.Left;
                Rec.Width = this.Width;
                Rec.Height = ContentArea.ActualHeight;
                Rec.Show();
            }
            else MessageBox.Show(" No data Measured or loaded yet");
        }

        private void MenueItemVoltage_Click(object sender, RoutedEventArgs e)
        {
            Classification Rec = new(Data, 2);
            Rec.Owner = this;
            Rec.Top = this.Top + this.ActualHeight - ContentArea.ActualHeight;
            Rec.Left = this.Left;
            Rec.Width = this.Width;
            Rec.Height = ContentArea.ActualHeight;
            Rec.Show();
        }

        private void MenueItemTrain_Classification_Click(object sender, RoutedEventArgs e)
        {
            Classification Rec = new(Data, 3);
            Rec.Owner = this;
            Rec.Top = this.Top + this.ActualHeight - ContentArea.ActualHeight;
            Rec.Left = this.Left;
            Rec.Width = this.Width;
            Rec.Height = ContentArea.ActualHeight;
            Rec.Show();
        }

        private void MenueItemCrossValidateClassification_Click(object sender, RoutedEventArgs e)
        {
            Classification Rec = new(Data, 5);
            Rec.Owner = this;
            Rec.Top = this.Top + this.ActualHeight - ContentArea.ActualHeight;
            Rec.Left = this.Left;
            Rec.Width = this.Width;
            Rec.Height = ContentArea.ActualHeight;
            Rec.Show();
        }
        private void MenueItemCrossValidatePrediction_Click(object sender, RoutedEventArgs e)
        {
            Classification Rec = new(Data, 4);
            Rec.Owner = this;
            Rec.Top = this.Top + this.ActualHeight - ContentArea.ActualHeight;
            Rec.Left = this.Left;
            Rec.Width = this.Width;
            Rec.Height = ContentArea.ActualHeight;
            Rec.Show();
        }

        private void MenueItem_Options_Click(object sender, RoutedEventArgs e)
        {
            // Shown without an owner or placement, unlike the other windows.
            Options_Menue OM = new Options_Menue();
            OM.Show();
        }

        private void WriteListOfListsToFile(PD_Data Data, string filePath)
        {
            double Maxvolt = 0;
            // Minvolt starts at 1000000 so the first calibrated voltage above 2 replaces it;
            // cycles at 2 or below still count toward the maximum. If no cycle exceeds 2, 1000000
            // is stored and the check below fails because Minvolt exceeds Maxvolt.
            double Minvolt = 1000000;
            foreach (PD_Cycle T in Data.Data)
            {
                // Calibration is applied only for these statistics; the cycle voltages themselves
                // are written uncalibrated.
                double Voltage=T.Voltage * Data.Calibration_factor_Voltage;
                if (Voltage > Maxvolt) Maxvolt=Voltage ;
                if (Voltage < Minvolt && (Voltage > 2)) Minvolt=Voltage;
            }
            Data.Max_Voltage = Maxvolt;
            Data.Min_Voltage = Minvolt;
            // Onset and extinction are only filled in when they are not set yet (below 1). They
            // are set only when some cycle is above 2 and the voltage stayed almost constant.
            // Example: max 11 and min 10 give (11 - 10) / 10 = 0.1, which is below 0.2, so both
            // become 10.
            if (Data.TE_Einsatz < 1)
            {
                if (Minvolt <= Maxvolt && (Maxvolt - Minvolt) / Minvolt < 0.2)
                {
                    Data.TE_Einsatz = Minvolt;
                    Data.TE_Aussatz = Minvolt;
                }
            }
            using (FileStream fileStream = new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.None))
            {
         using (BinaryWriter writer = new BinaryWriter(fileStream))
                {
                    // ReadListOfListsFromFile compares the first string with this header to choose
                    // between this layout and the older reader.
                    writer.Write("new PD Dataformat 2024");
                    // The stored name becomes the file name without its folder, so it follows the
                    // latest save target.
                    Data.Name = Path.GetFileName(filePath);
                    writer.Write(Data.Name); //Name
                    // The date is set once and kept on later saves; it uses the current culture's
                    // date format.
                    if (Data.Date == null) Data.Date = DateTime.Now.ToString();
                    writer.Write(Data.Date);//date and time
                    writer.Write(Data.Calibration_factor_Charge);
                    writer.Write(Data.Calibration_factor_Voltage);
                    writer.Write(Data.Unite);
                    writer.Write(Data.dB_Scale);
                    writer.Write(Data.resolution);
                    writer.Write(Data.TE_Einsatz);
                    writer.Write(Data.TE_Aussatz);
                    writer.Write(Data.Max_Voltage);
                    writer.Write(Data.Min_Voltage);
                    // Field order and types here must match ReadListOfListsFromFile exactly.
                    // Strings are written length-prefixed by BinaryWriter.
                    writer.Write(Data.Data.Count);
                    foreach (PD_Cycle Cycle in Data.Data)
                    {
                        // The pulse count written first drives the reader's inner loop; No_Pulses
                        // is stored as its own value and is not derived from the list.
                        writer.Write(Cycle.Pulses.Count);
                        writer.Write(Cycle.No_Pulses);
                        writer.Write(Cycle.Voltage);
                        foreach (PD_Puls T in Cycle.Pulses)
                        {
                            // The reader reads q and phi back with ReadUInt16, so each must occupy
                            // two bytes here for the layout to line up.
                            writer.Write(T.q);
                            writer.Write(T.phi);
                        }
                    }
                    fileStream.Flush();
                }
            }
        }
        /// <summary>
        /// Runs on a worker thread from the open handler; exceptions travel back through the await
        /// and end in that handler's message box.
        /// </summary>
        private void ReadListOfListsFromFile(PD_Data Data, string filePath)
        {
            using (FileStream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                using (BinaryReader reader = new BinaryReader(fileStream))
                {
                    // The old cycles are cleared first, so a read that fails partway leaves a
                    // record with no or partial cycles and some header fields already overwritten.
                    if(Data.Data!=null)Data.Data.Clear();
                    // ReadString treats the first bytes as a length prefix, so a file in another
                    // format can also throw here before the fallback is reached.
                    string Test = reader.ReadString();
                    // The older reader gets the path and the shared record and does the whole load
                    // itself.
                    if (Test != "new PD Dataformat 2024") { Read_old_PD_data.Read_Test_File(filePath,Data); return; }
                    Data.Name = reader.ReadString();//Name
                    Data.Date = reader.ReadString();//date and time
                    Data.Calibration_factor_Charge = reader.ReadDouble();
                    Data.Calibration_factor_Voltage = reader.ReadDouble();
                    Data.Unite = reader.ReadString();
                    Data.dB_Scale = reader.ReadBoolean();
                    Data.resolution= reader.ReadInt32();
                    Data.TE_Einsatz = reader.ReadDouble();
                    Data.TE_Aussatz = reader.ReadDouble();
                    Data.Max_Voltage= reader.ReadDouble();
                    Data.Min_Voltage= reader.ReadDouble();
                    Data.Data = new List<PD_Cycle>();
                    // The stored counts drive both loops; a file shorter than they claim raises an
                    // end-of-stream exception.
                    int DataLength =reader.ReadInt32();
                    for (int i = 0; i < DataLength; i++)
                    {
                        PD_Cycle Part_data=new PD_Cycle();
                        Part_data.Pulses = new List<PD_Puls>();
                        int PulsesLength= reader.ReadInt32();
                        Part_data.No_Pulses = reader.ReadInt32();
                        Part_data.Voltage= reader.ReadDouble(); 
                        for (int j = 0; j < PulsesLength; j++)
                        {
                            PD_Puls Puls = new PD_Puls();
                            Puls.q=reader.ReadUInt16();
                            Puls.phi=reader.ReadUInt16();
                            Part_data.Pulses.Add(Puls);
                        }
                        Data.Data.Add(Part_data);
                    }
                }
            }
        }

        /// <summary>
        /// Public so code holding this window can lock or unlock the whole main menu at once;
        /// EnableMenu undoes it.
        /// </summary>
        public void DisableMenu()
        {
            MainMenu.IsEnabled = false;
        }

        public void EnableMenu()
        {
            MainMenu.IsEnabled=true;
        }
    }
}
