/*
 * A window that, depending on the mode it is given, either classifies one data set with a saved
 * ML.NET model or runs one of several training variants. The constructor stores the data and mode
 * and builds the model and training-data paths. The first size change, once the canvas has a real
 * size, starts the chosen work. Classification extracts features per voltage step, predicts each
 * step, averages each class's score over all steps, and draws the ranked result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Shapes;
using System.Security.AccessControl;
using Microsoft.ML.Data;

// ML.NET 
// https://dotnet.microsoft.com/learn/machinelearning-ai/ml-dotnet-get-started-tutorial/intro

namespace Teddy
{
    /// <summary>
    /// Interaktionslogik für Classification.xaml
    /// </summary>
    public partial class Classification : Window
    {
        private int NextTrainingClass   = 0;
        /// <summary>
        /// 1 means classify; 2 to 5 pick a training routine and its argument.
        /// </summary>
        private int Modus = 0;
        /// <summary>
        /// Set on the first size change so training modes run only once.
        /// </summary>
        private bool Training_started = false;
        public Classification(PD_Data Dat, int Mode)
        {
            InitializeComponent();
            LoadingProgressBar.Visibility = Visibility.Visible;
            Modus = Mode;
            Data = Dat;
            string appDirectory = AppDomain.CurrentDomain.BaseDirectory;
            // Model and training data are looked up in a Data folder beside the executable.
            modelPath = System.IO.Path.Combine(appDirectory, "Data", modelFile);
            traingDataPath = System.IO.Path.Combine(appDirectory, "Data", traingDataFile);
        }

        /// <summary>
        /// Every size change repeats a classification, which draws its result at the new size; a
        /// training starts only at the first size change, so resizing never starts another.
        /// </summary>
        private async void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            x_width = myCanvas.ActualWidth;
            y_width = myCanvas.ActualHeight;
            if (Modus != 1 && Training_started) return;
            Training_started = true;

            switch (Modus)
            {
                case 1:  Klassifizieren();  break;
                // Training runs on a pool thread, so the window stays responsive; after the await,
                // execution continues on the UI thread.
                case 2:  await Task.Run(() => train_Algorithem_Voltage(1));  break;
                case 3:  await Task.Run(() => train_Algorithem(1));  break;
                case 4:  await Task.Run(() => train_Algorithem_Voltage(2));   break;
                case 5:  await Task.Run(() => train_Algorithem(2));   break; 
            }
            // In mode 1 classification runs synchronously, so the bar hides only after plotting
            // ends.
            LoadingProgressBar.Visibility = Visibility.Hidden;
        }

        private void Klassifizieren()
        {
            // Keeping the minimum at 1 or more keeps the divisor below above zero.
            if (Data.Min_Voltage < 1) Data.Min_Voltage = 1;
            // Relative span: with Min 10 and Max 20, (20-10)/10 = 1 > 0.3 selects
            // extract_Features(1); with Max 12, 0.2 or less selects extract_Features(0).
            if ((Data.Max_Voltage-Data.Min_Voltage)/Data.Min_Voltage>0.3)
            { extract_Features(1); }
            else // 0V to peak  nur mit ansteigender Seite arbeiten (kein Algoritmus an der Seite)
            {  extract_Features(0); }
            // With no steps there is nothing to predict, so no model is loaded.
            if (te_muster.sp_stufen_ein + te_muster.sp_stufen_aus < 1)
            {  MessageBox.Show(" Problems in Feature extraction sp_stufen_ein + sp_stufen_aus < 1 "); 
            }
            else
            {
                var mlContext = new Microsoft.ML.MLContext();

                var modelHandler = new ModelHandler();
                var model = modelHandler.LoadModel(modelPath, out var schema);

                var predictionEngine = mlContext.Model.CreatePredictionEngine<InputModel, ResultModel>(model);
                List<string>  Klassen_Name = new List<string>();
                // Betrachte den Header 

                var column = predictionEngine.OutputSchema.GetColumnOrNull("Klasse");
                // If the Klasse column is absent, the name list stays empty, no scores are stored
                // and the plot gets an empty list.
                if (column != null)    //Check the column exists and has slot names  
                {  //Get the Slot Names (values) as VBuffer<ReadOnlyMemory<char>> object   
                   var values = default(VBuffer<ReadOnlyMemory<char>>);
                    column.Value.GetKeyValues(ref values);
                    // Get the values as IEnumerable<ReadOnlyMemory<char>>  
                    foreach (var slotValue in values.DenseValues())
                       Klassen_Name.Add(slotValue.ToString());
                }
                // One input row is reused and overwritten for every step.
                InputModel testData  = new InputModel();
                double Ausgangsspannung = -1;
                // One row per class, one column per step.
                double[,] Ergebnis = new double[Klassen_Name.Count, te_muster.sp_stufen_ein + te_muster.sp_stufen_aus];
                for (int i = 0; i< te_muster.sp_stufen_ein + te_muster.sp_stufen_aus; i++)
                {
                    int i_x=0;
                    if (i < te_muster.sp_stufen_ein) i_x = i;
                    else                          i_x = 15 + i - te_muster.sp_stufen_ein;
                    copyFeatures(testData, i_x);
                    // Runs after copyFeatures, so its changes apply to the freshly copied row.
                    Set_HT_WHT_null(testData);
                    // Wende das Modell auf die Testdaten an.
                    var prediction = predictionEngine.Predict(testData);

                    // Zeige die Vorhersage.
                    Console.Write("    Predicted:    ");
                    Console.Write(prediction.PredictedLabel);
                     
                    Console.Write(" Score:    ");
                    // Only for structur_type 0; otherwise the voltage stays -1. Each step
                    // overwrites it, so the last step's prediction is passed on.
                    if (te_muster.structur_type == 0) Ausgangsspannung = Predict_Voltage(prediction.PredictedLabel);
                    for (int j = 0; j < Klassen_Name.Count; j++)
                    { 
                        // Score index j is matched to the slot name read at the same position from
                        // the Klasse column.
                        Ergebnis[j, i] = prediction.Score[j];
                        Console.Write(Klassen_Name[j]);
                        Console.Write(" :     ");
                        Console.Write(Ergebnis[j, i]);
                        Console.Write("  xxxx  ");
                    }
                        
                    Console.WriteLine("  xxxx  ");
                }
                double[] Ergebnis_Score = new double[Klassen_Name.Count];
                List<Class_Result> Result = new List<Class_Result>();
                //   Ergebnis[L, Step]  L- Class   Step- Klasse-Tyoe (nach Algo'rithmus)
                int x_Max = te_muster.sp_stufen_ein + te_muster.sp_stufen_aus;
                for (int i = 0; i < Klassen_Name.Count; i++)
                {
                    for (int i_x = 0; i_x < x_Max; i_x++)
                    {
                        // Mean over steps: scores 0.8, 0.6, 1.0, 0.2 with x_Max 4 give 0.65.
                        Ergebnis_Score[i] = Ergebnis_Score[i] +  Ergebnis[i, i_x] / x_Max;
                    }
                    Class_Result Single_Result =new Class_Result();
                    Single_Result.Value = Ergebnis_Score[i];
                    Single_Result.LabelName = Klassen_Name[i];
                    Result.Add(Single_Result);
                }
                // Descending, so the most likely class comes first.
                Result.Sort((x, y) => y.Value.CompareTo(x.Value));
                barplott(Result,Ausgangsspannung);
            }
        }



    }
}
