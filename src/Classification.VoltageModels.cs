/*
 * Predicts a voltage for a detected failure type by mapping the type name to its own ML.NET model
 * file in the application's Data folder and scoring the current features with that model. It also
 * walks the class names stored in the classification model and trains voltage models one class per
 * call, using NextTrainingClass as the position. When that position reaches the class count, the
 * window closes. Noise has no voltage model, so both prediction and training skip it.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Microsoft.ML;
using Microsoft.ML.Data;
using ScottPlot;
using ScottPlot.WPF;
using System.Collections.Generic;
using System.Linq;
using Microsoft.ML.Trainers.FastTree;
using ScottPlot.Plottables;
using System.IO.Packaging;
using Microsoft.Data.Analysis;
using static System.Collections.Specialized.BitVector32;
using System.Windows.Threading;
using ComboBox = System.Windows.Controls.ComboBox;
using System.Windows.Shapes;
using Path = System.IO.Path;
using Window = System.Windows.Window;
using System.Windows.Media.Effects;

namespace Teddy
{
    /// <summary>
    /// Interaction logic for Classification.xaml
    /// </summary>
    public partial class Classification : Window
    {
        /// <summary>
        /// Path of the classification model whose class names train_Algorithem_Voltage reads;
        /// Predict_Voltage declares its own local variable of the same name instead.
        /// </summary>
        public string modelPath;
        public string traingDataPath;

        private double x_width;
        private double y_width;

        private PD_Data Data;
        private const int anz = 6;
        public static PD_Features te_muster;

        /// <summary>
        /// Returns the model's Score for the current features, or -1 when the type is Noise or
        /// unrecognised, so callers must treat -1 as no prediction.
        /// </summary>
        public double Predict_Voltage(string Failure_Type)
        {

            string ModelName;
            if (-1 == translateNameToModel(out ModelName, Failure_Type))
                return -1;

            MLContext mlContext = new MLContext();
            string basePath = AppDomain.CurrentDomain.BaseDirectory;
            // ModelName is already an absolute path from translateNameToModel, and Path.Combine
            // drops earlier parts when a later one is rooted, so the result is that same path.
            string modelPath = System.IO.Path.Combine(basePath, "Data", ModelName);
            ModelHandler modelHandler = new ModelHandler();
            
            DataViewSchema modelSchema;
            ITransformer model = modelHandler.LoadModel(modelPath, out modelSchema);
            PredictionEngine<InputModel_Voltage, OutputModel_Voltage> predictionEngine = mlContext.Model.CreatePredictionEngine<InputModel_Voltage, OutputModel_Voltage>(model);
            InputModel_Voltage sampleStatement = new InputModel_Voltage();
            // copyFeatures_Voltage fills the input row in place before it is scored.
            copyFeatures_Voltage(sampleStatement);
            OutputModel_Voltage prediction = predictionEngine.Predict(sampleStatement);
            Console.Write("    Predicted:    ");          
            // Writes the score to the console with two decimals; for example, 12.3456 prints as
            // 12.35.
            Console.Write(prediction.Score.ToString("N2"));

            return prediction.Score;
        }


        /// <summary>
        /// Maps a failure-type name to its model file, returning 1 with the full path in ModelName,
        /// or -1 with an empty name.
        /// </summary>
        private int translateNameToModel(out string ModelName, string Failure_Type)
        {
            // Noise has no voltage model, so it fails without the message box shown for unknown
            // names.
            if (Failure_Type == "Noise")
            {
                ModelName = "";
                return -1;
            }
            // Names must match exactly, including case and spacing; for example, "Floating
            // Electrode" gives the path Data/Floating Electrode.zip under the base directory.
            if (Failure_Type == "Protrusion at High Voltage")
                ModelName = "Protrusion high voltage.zip";
            else
                if (Failure_Type == "Protrusion at Earth")
                ModelName = "Protrusion Earth.zip";
            else
                if (Failure_Type == "Moving Particle on Paint")
                ModelName = "Particle on Paint.zip";
            else
                if (Failure_Type == "Floating Electrode")
                ModelName = "Floating Electrode.zip";
            else
                if (Failure_Type == "Void in Insulation")
                ModelName = "Void in Insulation.zip";
            else
                if (Failure_Type == "Moving Particle on Aluminium")
                ModelName = "Particle on Aluminium.zip";
            else
                if (Failure_Type == "Particle on Insulator")
                ModelName = "Particle on Insulator.zip";
            else
            {
                // Any unrecognised name is reported to the user before -1 is returned.
                System.Windows.MessageBox.Show(" Fehlertype nicht erkant bei der Voltage Prediction: " + Failure_Type);
                ModelName = "";
                return -1;
            }
            string basePath = AppDomain.CurrentDomain.BaseDirectory;
            ModelName = System.IO.Path.Combine(basePath, "Data", ModelName);
            return 1;
        }


        private void train_Algorithem_Voltage(int mode)
        {
            // Dispatcher.Invoke lets this method run off the UI thread while still updating
            // Trainnext.
            this.Dispatcher.Invoke(() => { Trainnext.Visibility = Visibility.Visible; });
         
            MLContext mlContext = new MLContext();
            ModelHandler modelHandler = new ModelHandler();          
            DataViewSchema modelSchema;
            ITransformer model = modelHandler.LoadModel(modelPath, out modelSchema);
            PredictionEngine<InputModel, ResultModel> predictionEngine = mlContext.Model.CreatePredictionEngine<InputModel, ResultModel>(model);
            List<string> Klassen_Name = new List<string>();
            // Class names come from the key values of the Klasse output column; if that column is
            // missing, the list stays empty.
            DataViewSchema.Column? labelKeyValueColumn = predictionEngine.OutputSchema.GetColumnOrNull("Klasse");
            if (labelKeyValueColumn.HasValue)
            {
                VBuffer<ReadOnlyMemory<char>> partialDataFromColumn = new VBuffer<ReadOnlyMemory<char>>();
                labelKeyValueColumn.Value.GetKeyValues(ref partialDataFromColumn);
                foreach (var value in partialDataFromColumn.DenseValues())
                    Klassen_Name.Add(value.ToString());
            }
            int counter = 0;
            foreach (string Failure_Type in Klassen_Name)
            {
                // Incrementing NextTrainingClass for Noise makes the next iteration match as well,
                // so Noise is skipped within the same call: with Noise at index 0 and
                // NextTrainingClass at 0, the class at index 1 is trained.
                if (counter == NextTrainingClass)
                {
                    if (Failure_Type != "Noise")
                        train_Algorithem_Voltage( Failure_Type,   mode);
                    else
                        NextTrainingClass++;
                }
                counter++;
            }
            // Once the position reaches the number of classes, the window is closed on the UI
            // thread.
            if(NextTrainingClass == Klassen_Name.Count)
                this.Dispatcher.Invoke(() => {  Close(); }); ;

        }

    }

}
