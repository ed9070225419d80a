/*
 * Shows an options window that picks between the units "dBuV" and "pC". The stored setting is
 * loaded into a Data object that serves as DataContext, and saving writes it back to application
 * settings. Data keeps one flag and exposes it as two opposite properties.
 */
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;

namespace Teddy
{
    /// <summary>
    /// Interaktionslogik für Options_Menue.xaml
    /// </summary>
    public partial class Options_Menue : Window
    {


        private Data _da = new Data();

        public Options_Menue()
        {
            InitializeComponent();
            // Assigned before DataContext so the bindings read the stored value rather than the
            // constructor default of true.
            _da.dBisPushed = Properties.Settings.Default.dBuV_Unites;
            DataContext = _da;
 
        }

        private void SaveButton_Checked_1(object sender, RoutedEventArgs e)
        {
            Properties.Settings.Default.dBuV_Unites = _da.dBisPushed;
            Properties.Settings.Default.Save();
            Properties.Settings.Default.Reload();


            Close();
        }
        private void Exit_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }

    internal class Data
    {
        private bool _dBpushed;
        public Data()
        {
            Unite = "dBuV";
            _dBpushed = true;
        }

        public string Unite { get; set; }
        /// <summary>
        /// Each setter also updates Unite: true gives "dBuV", false gives "pC".
        /// </summary>
        public bool dBisPushed
        {
            get { return _dBpushed; }
            set
            {
                _dBpushed = value;
                if (_dBpushed) Unite = "dBuV";
                else
                    Unite = "pC";
            }
        }

        /// <summary>
        /// Same flag inverted: setting pCisPushed to true makes dBisPushed false and Unite "pC".
        /// </summary>
        public bool pCisPushed
        {
            get { return !_dBpushed; }
            set
            {
                _dBpushed = !value;
                if (_dBpushed) Unite = "dBuV";
                else
                    Unite = "pC";
            }
        }
    }
}
