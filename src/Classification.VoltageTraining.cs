/*
 * Trains or cross-validates a regression model that predicts the U_level column from 133 numeric
 * measurement columns, using one hand-tuned pipeline per failure type. The failure type string is
 * first turned into a model path ending in .zip, and the training rows are read from a
 * semicolon-separated file with the same name and a .csv extension. Every pipeline fills missing
 * values, packs the columns into one Features vector, min-max scales it with zero kept at zero,
 * and ends in an SDCA, FastTree or LightGbm regressor. Mode 1 fits, saves and scores the model on
 * its own rows; any other mode runs five-fold cross-validation without saving. Results are drawn
 * as text on myCanvas through the window's Dispatcher.
 */
using Microsoft.Data.Analysis;
using Microsoft.ML;
using Microsoft.ML.Data;
using ScottPlot;
using ScottPlot.Plottables;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Window = System.Windows.Window;
using System.Windows.Media;


namespace Teddy
{
    /// <summary>
    /// Interaction logic for Classification.xaml
    /// </summary>
    public partial class Classification : Window
    {


        /// <summary>
        /// Everything this method produces is a side effect: a saved model, console lines, a
        /// message box or labels on myCanvas. Failure_Type selects both the file pair, through
        /// translateNameToModel, and the pipeline, through the if/else chain below, so it must
        /// satisfy both. mode selects between fit-and-save when it is exactly 1 and
        /// cross-validation for every other int. Training runs on the calling thread and blocks it
        /// until finished. Canvas updates are wrapped in Dispatcher.Invoke, which runs them on the
        /// window's UI thread whether the method itself runs there or on a worker thread.
        /// </summary>
        private void train_Algorithem_Voltage(string Failure_Type, int mode)
        {
            // The empty initializer never survives, because ModelName is passed below as an out
            // argument and the callee must assign it before returning normally.
            string ModelName = "";
            // A result of -1 from the lookup ends the method at once, before any file is read or
            // anything is shown, so this case produces no message at all. Only -1 is treated as
            // failure here: 0, positive values and any other negative value all let execution
            // continue with the path the lookup assigned.
            if (-1 == translateNameToModel(out ModelName, Failure_Type)) return; //could not find Model
            // This initial value is read only on the early-return path below; every run that
            // reaches the CSV load has already replaced it with the derived .csv path.
            string csvPath = "";
            // The model path must end in .zip, compared without regard to case, so Model.ZIP and
            // model.zip both pass. GetExtension looks only at the last dot in the file name, so a
            // name like volt.v2.zip yields .zip, while a name with no extension fails the test and
            // falls to the else branch. ChangeExtension then swaps only that last extension:
            // volt.v2.zip becomes volt.v2.csv in the same directory.
            if (System.IO.Path.GetExtension(ModelName).Equals(".zip", StringComparison.OrdinalIgnoreCase))
            {
                // Translate the .zip extension to .csv
                csvPath = System.IO.Path.ChangeExtension(ModelName, ".csv");
            }
            else
            {
                // Any other extension is reported only on the console, not through a message box
                // or the canvas, and nothing is loaded or trained.
                Console.WriteLine($"{ModelName}  The file does not have a .csv extension.");
                // Returning here leaves myCanvas showing whatever an earlier run drew, so the
                // screen gives no sign that this call stopped early.
                return;
            }
            // A fresh MLContext is created on each call without a seed, so the random choices made
            // during training, such as row shuffling in SDCA, feature sampling in the tree
            // trainers and the fold assignment in CrossValidate, are not fixed. Two runs on the
            // same file can therefore report slightly different figures.
            var mlContext = new MLContext();
            // Reads the whole .csv into memory with ';' as the column separator; by default the
            // first line is taken as the header and column types are guessed from the leading
            // rows. The header names must match the 133 feature names and the label U_level
            // exactly, or Fit or CrossValidate fails when the pipeline binds to the schema. A
            // missing or unreadable file throws out of this method, because nothing here catches
            // it. DataFrame implements IDataView, which is why it goes straight into Fit,
            // Transform and CrossValidate.
            var trainingDataView = DataFrame.LoadCsv(csvPath, ';');
            trainingDataView.Head(10);
            // Define estimator
            IEstimator<ITransformer> estimatorWithHyperparameters = null;
            // Failure types are compared with ==, which for strings is ordinal and case-sensitive,
            // so the text must equal a branch label character for character; a trailing space or
            // different capitalization falls through to the final else. Each of the seven branches
            // assigns estimatorWithHyperparameters and the else branch returns, so the estimator
            // is never null by the time the mode check is reached. This first branch ends in SDCA
            // linear regression with L1 and L2 regularization both 0.03125, which is 1/32, reading
            // the label from U_level.
            if (Failure_Type == "Void in Insulation")
            {
                // Preprocessing shared word for word by all seven branches. ReplaceMissingValues
                // works in place on each listed column, since input and output names are equal,
                // and in its default mode replaces missing float values with zero so they never
                // reach the scaler or trainer. Concatenate then copies the same 133 columns, in
                // listed order, into one vector named Features: 1 AnzPuls, 8 ImpPhase, 8 deltaT, 8
                // ImpPeri, 4 summary columns, 24 Furier, 24 _dU_dPhi, 24 _dU, 16 HT and 16 WHT.
                // The trailing comma adds no element, and U_level stays outside the vector and is
                // not filled.
                estimatorWithHyperparameters =
                    mlContext.Transforms.ReplaceMissingValues(new[]{
                               new InputOutputColumnPair("AnzPuls", "AnzPuls")
,new InputOutputColumnPair("ImpPhase0", "ImpPhase0")
,new InputOutputColumnPair("ImpPhase1", "ImpPhase1")
,new InputOutputColumnPair("ImpPhase2", "ImpPhase2")
,new InputOutputColumnPair("ImpPhase3", "ImpPhase3")
,new InputOutputColumnPair("ImpPhase4", "ImpPhase4")
,new InputOutputColumnPair("ImpPhase5", "ImpPhase5")
,new InputOutputColumnPair("ImpPhase6", "ImpPhase6")
,new InputOutputColumnPair("ImpPhase7", "ImpPhase7")
,new InputOutputColumnPair("deltaT0", "deltaT0")
,new InputOutputColumnPair("deltaT1", "deltaT1")
,new InputOutputColumnPair("deltaT2", "deltaT2")
,new InputOutputColumnPair("deltaT3", "deltaT3")
,new InputOutputColumnPair("deltaT4", "deltaT4")
,new InputOutputColumnPair("deltaT5", "deltaT5")
,new InputOutputColumnPair("deltaT6", "deltaT6")
,new InputOutputColumnPair("deltaT7", "deltaT7")
,new InputOutputColumnPair("ImpPeri0", "ImpPeri0")
,new InputOutputColumnPair("ImpPeri1", "ImpPeri1")
,new InputOutputColumnPair("ImpPeri2", "ImpPeri2")
,new InputOutputColumnPair("ImpPeri3", "ImpPeri3")
,new InputOutputColumnPair("ImpPeri4", "ImpPeri4")
,new InputOutputColumnPair("ImpPeri5", "ImpPeri5")
,new InputOutputColumnPair("ImpPeri6", "ImpPeri6")
,new InputOutputColumnPair("ImpPeri7", "ImpPeri7")
,new InputOutputColumnPair("Mittelwert", "Mittelwert")
,new InputOutputColumnPair("Streuung", "Streuung")
,new InputOutputColumnPair("Anz_Pos_Half", "Anz_Pos_Half")
,new InputOutputColumnPair("Anz_Neg_Half", "Anz_Neg_Half")
,new InputOutputColumnPair("Furier0", "Furier0")
,new InputOutputColumnPair("Furier1", "Furier1")
,new InputOutputColumnPair("Furier2", "Furier2")
,new InputOutputColumnPair("Furier3", "Furier3")
,new InputOutputColumnPair("Furier4", "Furier4")
,new InputOutputColumnPair("Furier5", "Furier5")
,new InputOutputColumnPair("Furier6", "Furier6")
,new InputOutputColumnPair("Furier7", "Furier7")
,new InputOutputColumnPair("Furier8", "Furier8")
,new InputOutputColumnPair("Furier9", "Furier9")
,new InputOutputColumnPair("Furier10", "Furier10")
,new InputOutputColumnPair("Furier11", "Furier11")
,new InputOutputColumnPair("Furier12", "Furier12")
,new InputOutputColumnPair("Furier13", "Furier13")
,new InputOutputColumnPair("Furier14", "Furier14")
,new InputOutputColumnPair("Furier15", "Furier15")
,new InputOutputColumnPair("Furier16", "Furier16")
,new InputOutputColumnPair("Furier17", "Furier17")
,new InputOutputColumnPair("Furier18", "Furier18")
,new InputOutputColumnPair("Furier19", "Furier19")
,new InputOutputColumnPair("Furier20", "Furier20")
,new InputOutputColumnPair("Furier21", "Furier21")
,new InputOutputColumnPair("Furier22", "Furier22")
,new InputOutputColumnPair("Furier23", "Furier23")
,new InputOutputColumnPair("_dU_dPhi0", "_dU_dPhi0")
,new InputOutputColumnPair("_dU_dPhi1", "_dU_dPhi1")
,new InputOutputColumnPair("_dU_dPhi2", "_dU_dPhi2")
,new InputOutputColumnPair("_dU_dPhi3", "_dU_dPhi3")
,new InputOutputColumnPair("_dU_dPhi4", "_dU_dPhi4")
,new InputOutputColumnPair("_dU_dPhi5", "_dU_dPhi5")
,new InputOutputColumnPair("_dU_dPhi6", "_dU_dPhi6")
,new InputOutputColumnPair("_dU_dPhi7", "_dU_dPhi7")
,new InputOutputColumnPair("_dU_dPhi8", "_dU_dPhi8")
,new InputOutputColumnPair("_dU_dPhi9", "_dU_dPhi9")
,new InputOutputColumnPair("_dU_dPhi10", "_dU_dPhi10")
,new InputOutputColumnPair("_dU_dPhi11", "_dU_dPhi11")
,new InputOutputColumnPair("_dU_dPhi12", "_dU_dPhi12")
,new InputOutputColumnPair("_dU_dPhi13", "_dU_dPhi13")
,new InputOutputColumnPair("_dU_dPhi14", "_dU_dPhi14")
,new InputOutputColumnPair("_dU_dPhi15", "_dU_dPhi15")
,new InputOutputColumnPair("_dU_dPhi16", "_dU_dPhi16")
,new InputOutputColumnPair("_dU_dPhi17", "_dU_dPhi17")
,new InputOutputColumnPair("_dU_dPhi18", "_dU_dPhi18")
,new InputOutputColumnPair("_dU_dPhi19", "_dU_dPhi19")
,new InputOutputColumnPair("_dU_dPhi20", "_dU_dPhi20")
,new InputOutputColumnPair("_dU_dPhi21", "_dU_dPhi21")
,new InputOutputColumnPair("_dU_dPhi22", "_dU_dPhi22")
,new InputOutputColumnPair("_dU_dPhi23", "_dU_dPhi23")
,new InputOutputColumnPair("_dU0", "_dU0")
,new InputOutputColumnPair("_dU1", "_dU1")
,new InputOutputColumnPair("_dU2", "_dU2")
,new InputOutputColumnPair("_dU3", "_dU3")
,new InputOutputColumnPair("_dU4", "_dU4")
,new InputOutputColumnPair("_dU5", "_dU5")
,new InputOutputColumnPair("_dU6", "_dU6")
,new InputOutputColumnPair("_dU7", "_dU7")
,new InputOutputColumnPair("_dU8", "_dU8")
,new InputOutputColumnPair("_dU9", "_dU9")
,new InputOutputColumnPair("_dU10", "_dU10")
,new InputOutputColumnPair("_dU11", "_dU11")
,new InputOutputColumnPair("_dU12", "_dU12")
,new InputOutputColumnPair("_dU13", "_dU13")
,new InputOutputColumnPair("_dU14", "_dU14")
,new InputOutputColumnPair("_dU15", "_dU15")
,new InputOutputColumnPair("_dU16", "_dU16")
,new InputOutputColumnPair("_dU17", "_dU17")
,new InputOutputColumnPair("_dU18", "_dU18")
,new InputOutputColumnPair("_dU19", "_dU19")
,new InputOutputColumnPair("_dU20", "_dU20")
,new InputOutputColumnPair("_dU21", "_dU21")
,new InputOutputColumnPair("_dU22", "_dU22")
,new InputOutputColumnPair("_dU23", "_dU23")
,new InputOutputColumnPair("HT0", "HT0")
,new InputOutputColumnPair("HT1", "HT1")
,new InputOutputColumnPair("HT2", "HT2")
,new InputOutputColumnPair("HT3", "HT3")
,new InputOutputColumnPair("HT4", "HT4")
,new InputOutputColumnPair("HT5", "HT5")
,new InputOutputColumnPair("HT6", "HT6")
,new InputOutputColumnPair("HT7", "HT7")
,new InputOutputColumnPair("HT8", "HT8")
,new InputOutputColumnPair("HT9", "HT9")
,new InputOutputColumnPair("HT10", "HT10")
,new InputOutputColumnPair("HT11", "HT11")
,new InputOutputColumnPair("HT12", "HT12")
,new InputOutputColumnPair("HT13", "HT13")
,new InputOutputColumnPair("HT14", "HT14")
,new InputOutputColumnPair("HT15", "HT15")
,new InputOutputColumnPair("WHT0", "WHT0")
,new InputOutputColumnPair("WHT1", "WHT1")
,new InputOutputColumnPair("WHT2", "WHT2")
,new InputOutputColumnPair("WHT3", "WHT3")
,new InputOutputColumnPair("WHT4", "WHT4")
,new InputOutputColumnPair("WHT5", "WHT5")
,new InputOutputColumnPair("WHT6", "WHT6")
,new InputOutputColumnPair("WHT7", "WHT7")
,new InputOutputColumnPair("WHT8", "WHT8")
,new InputOutputColumnPair("WHT9", "WHT9")
,new InputOutputColumnPair("WHT10", "WHT10")
,new InputOutputColumnPair("WHT11", "WHT11")
,new InputOutputColumnPair("WHT12", "WHT12")
,new InputOutputColumnPair("WHT13", "WHT13")
,new InputOutputColumnPair("WHT14", "WHT14")
,new InputOutputColumnPair("WHT15", "WHT15")
                }).Append(mlContext.Transforms.Concatenate("Features", new[] {
                    "AnzPuls"
,"ImpPhase0"
,"ImpPhase1"
,"ImpPhase2"
,"ImpPhase3"
,"ImpPhase4"
,"ImpPhase5"
,"ImpPhase6"
,"ImpPhase7"
,"deltaT0"
,"deltaT1"
,"deltaT2"
,"deltaT3"
,"deltaT4"
,"deltaT5"
,"deltaT6"
,"deltaT7"
,"ImpPeri0"
,"ImpPeri1"
,"ImpPeri2"
,"ImpPeri3"
,"ImpPeri4"
,"ImpPeri5"
,"ImpPeri6"
,"ImpPeri7"
,"Mittelwert"
,"Streuung"
,"Anz_Pos_Half"
,"Anz_Neg_Half"
,"Furier0"
,"Furier1"
,"Furier2"
,"Furier3"
,"Furier4"
,"Furier5"
,"Furier6"
,"Furier7"
,"Furier8"
,"Furier9"
,"Furier10"
,"Furier11"
,"Furier12"
,"Furier13"
,"Furier14"
,"Furier15"
,"Furier16"
,"Furier17"
,"Furier18"
,"Furier19"
,"Furier20"
,"Furier21"
,"Furier22"
,"Furier23"
,"_dU_dPhi0"
,"_dU_dPhi1"
,"_dU_dPhi2"
,"_dU_dPhi3"
,"_dU_dPhi4"
,"_dU_dPhi5"
,"_dU_dPhi6"
,"_dU_dPhi7"
,"_dU_dPhi8"
,"_dU_dPhi9"
,"_dU_dPhi10"
,"_dU_dPhi11"
,"_dU_dPhi12"
,"_dU_dPhi13"
,"_dU_dPhi14"
,"_dU_dPhi15"
,"_dU_dPhi16"
,"_dU_dPhi17"
,"_dU_dPhi18"
,"_dU_dPhi19"
,"_dU_dPhi20"
,"_dU_dPhi21"
,"_dU_dPhi22"
,"_dU_dPhi23"
,"_dU0"
,"_dU1"
,"_dU2"
,"_dU3"
,"_dU4"
,"_dU5"
,"_dU6"
,"_dU7"
,"_dU8"
,"_dU9"
,"_dU10"
,"_dU11"
,"_dU12"
,"_dU13"
,"_dU14"
,"_dU15"
,"_dU16"
,"_dU17"
,"_dU18"
,"_dU19"
,"_dU20"
,"_dU21"
,"_dU22"
,"_dU23"
,"HT0"
,"HT1"
,"HT2"
,"HT3"
,"HT4"
,"HT5"
,"HT6"
,"HT7"
,"HT8"
,"HT9"
,"HT10"
,"HT11"
,"HT12"
,"HT13"
,"HT14"
,"HT15"
,"WHT0"
,"WHT1"
,"WHT2"
,"WHT3"
,"WHT4"
,"WHT5"
,"WHT6"
,"WHT7"
,"WHT8"
,"WHT9"
,"WHT10"
,"WHT11"
,"WHT12"
,"WHT13"
,"WHT14"
,"WHT15"
,})).Append(mlContext.Transforms.NormalizeMinMax(outputColumnName: "Features", inputColumnName: "Features", 1000000000, fixZero: true))
                .Append(mlContext.Regression.Trainers.Sdca(
       new Microsoft.ML.Trainers.SdcaRegressionTrainer.Options
       {
           L1Regularization = 0.03125f,
           L2Regularization = 0.03125f,
           LabelColumnName = "U_level",
           FeatureColumnName = "Features"
       }));
            }// RSQR = 0.97
            else
if (Failure_Type == "Protrusion at High Voltage")
            {
                // Same fill and concatenation as the first branch. NormalizeMinMax rewrites
                // Features in place, learning each slot's range from up to 1,000,000,000 rows;
                // with fixZero true each slot is divided by its largest absolute value, so zero
                // stays zero: a slot seen from -2 to 8 maps -2 to -0.25, 0 to 0 and 8 to 1. The
                // FastTree trainer here builds 25 boosted trees of at most 22 leaves, each leaf
                // needing at least 7 rows, each tree drawing about 61%, roughly 82, of the 133
                // slots, with values grouped into at most 884 bins and each tree's output scaled
                // by about 0.296.
                estimatorWithHyperparameters =
                    mlContext.Transforms.ReplaceMissingValues(new[]{
                               new InputOutputColumnPair("AnzPuls", "AnzPuls")
,new InputOutputColumnPair("ImpPhase0", "ImpPhase0")
,new InputOutputColumnPair("ImpPhase1", "ImpPhase1")
,new InputOutputColumnPair("ImpPhase2", "ImpPhase2")
,new InputOutputColumnPair("ImpPhase3", "ImpPhase3")
,new InputOutputColumnPair("ImpPhase4", "ImpPhase4")
,new InputOutputColumnPair("ImpPhase5", "ImpPhase5")
,new InputOutputColumnPair("ImpPhase6", "ImpPhase6")
,new InputOutputColumnPair("ImpPhase7", "ImpPhase7")
,new InputOutputColumnPair("deltaT0", "deltaT0")
,new InputOutputColumnPair("deltaT1", "deltaT1")
,new InputOutputColumnPair("deltaT2", "deltaT2")
,new InputOutputColumnPair("deltaT3", "deltaT3")
,new InputOutputColumnPair("deltaT4", "deltaT4")
,new InputOutputColumnPair("deltaT5", "deltaT5")
,new InputOutputColumnPair("deltaT6", "deltaT6")
,new InputOutputColumnPair("deltaT7", "deltaT7")
,new InputOutputColumnPair("ImpPeri0", "ImpPeri0")
,new InputOutputColumnPair("ImpPeri1", "ImpPeri1")
,new InputOutputColumnPair("ImpPeri2", "ImpPeri2")
,new InputOutputColumnPair("ImpPeri3", "ImpPeri3")
,new InputOutputColumnPair("ImpPeri4", "ImpPeri4")
,new InputOutputColumnPair("ImpPeri5", "ImpPeri5")
,new InputOutputColumnPair("ImpPeri6", "ImpPeri6")
,new InputOutputColumnPair("ImpPeri7", "ImpPeri7")
,new InputOutputColumnPair("Mittelwert", "Mittelwert")
,new InputOutputColumnPair("Streuung", "Streuung")
,new InputOutputColumnPair("Anz_Pos_Half", "Anz_Pos_Half")
,new InputOutputColumnPair("Anz_Neg_Half", "Anz_Neg_Half")
,new InputOutputColumnPair("Furier0", "Furier0")
,new InputOutputColumnPair("Furier1", "Furier1")
,new InputOutputColumnPair("Furier2", "Furier2")
,new InputOutputColumnPair("Furier3", "Furier3")
,new InputOutputColumnPair("Furier4", "Furier4")
,new InputOutputColumnPair("Furier5", "Furier5")
,new InputOutputColumnPair("Furier6", "Furier6")
,new InputOutputColumnPair("Furier7", "Furier7")
,new InputOutputColumnPair("Furier8", "Furier8")
,new InputOutputColumnPair("Furier9", "Furier9")
,new InputOutputColumnPair("Furier10", "Furier10")
,new InputOutputColumnPair("Furier11", "Furier11")
,new InputOutputColumnPair("Furier12", "Furier12")
,new InputOutputColumnPair("Furier13", "Furier13")
,new InputOutputColumnPair("Furier14", "Furier14")
,new InputOutputColumnPair("Furier15", "Furier15")
,new InputOutputColumnPair("Furier16", "Furier16")
,new InputOutputColumnPair("Furier17", "Furier17")
,new InputOutputColumnPair("Furier18", "Furier18")
,new InputOutputColumnPair("Furier19", "Furier19")
,new InputOutputColumnPair("Furier20", "Furier20")
,new InputOutputColumnPair("Furier21", "Furier21")
,new InputOutputColumnPair("Furier22", "Furier22")
,new InputOutputColumnPair("Furier23", "Furier23")
,new InputOutputColumnPair("_dU_dPhi0", "_dU_dPhi0")
,new InputOutputColumnPair("_dU_dPhi1", "_dU_dPhi1")
,new InputOutputColumnPair("_dU_dPhi2", "_dU_dPhi2")
,new InputOutputColumnPair("_dU_dPhi3", "_dU_dPhi3")
,new InputOutputColumnPair("_dU_dPhi4", "_dU_dPhi4")
,new InputOutputColumnPair("_dU_dPhi5", "_dU_dPhi5")
,new InputOutputColumnPair("_dU_dPhi6", "_dU_dPhi6")
,new InputOutputColumnPair("_dU_dPhi7", "_dU_dPhi7")
,new InputOutputColumnPair("_dU_dPhi8", "_dU_dPhi8")
,new InputOutputColumnPair("_dU_dPhi9", "_dU_dPhi9")
,new InputOutputColumnPair("_dU_dPhi10", "_dU_dPhi10")
,new InputOutputColumnPair("_dU_dPhi11", "_dU_dPhi11")
,new InputOutputColumnPair("_dU_dPhi12", "_dU_dPhi12")
,new InputOutputColumnPair("_dU_dPhi13", "_dU_dPhi13")
,new InputOutputColumnPair("_dU_dPhi14", "_dU_dPhi14")
,new InputOutputColumnPair("_dU_dPhi15", "_dU_dPhi15")
,new InputOutputColumnPair("_dU_dPhi16", "_dU_dPhi16")
,new InputOutputColumnPair("_dU_dPhi17", "_dU_dPhi17")
,new InputOutputColumnPair("_dU_dPhi18", "_dU_dPhi18")
,new InputOutputColumnPair("_dU_dPhi19", "_dU_dPhi19")
,new InputOutputColumnPair("_dU_dPhi20", "_dU_dPhi20")
,new InputOutputColumnPair("_dU_dPhi21", "_dU_dPhi21")
,new InputOutputColumnPair("_dU_dPhi22", "_dU_dPhi22")
,new InputOutputColumnPair("_dU_dPhi23", "_dU_dPhi23")
,new InputOutputColumnPair("_dU0", "_dU0")
,new InputOutputColumnPair("_dU1", "_dU1")
,new InputOutputColumnPair("_dU2", "_dU2")
,new InputOutputColumnPair("_dU3", "_dU3")
,new InputOutputColumnPair("_dU4", "_dU4")
,new InputOutputColumnPair("_dU5", "_dU5")
,new InputOutputColumnPair("_dU6", "_dU6")
,new InputOutputColumnPair("_dU7", "_dU7")
,new InputOutputColumnPair("_dU8", "_dU8")
,new InputOutputColumnPair("_dU9", "_dU9")
,new InputOutputColumnPair("_dU10", "_dU10")
,new InputOutputColumnPair("_dU11", "_dU11")
,new InputOutputColumnPair("_dU12", "_dU12")
,new InputOutputColumnPair("_dU13", "_dU13")
,new InputOutputColumnPair("_dU14", "_dU14")
,new InputOutputColumnPair("_dU15", "_dU15")
,new InputOutputColumnPair("_dU16", "_dU16")
,new InputOutputColumnPair("_dU17", "_dU17")
,new InputOutputColumnPair("_dU18", "_dU18")
,new InputOutputColumnPair("_dU19", "_dU19")
,new InputOutputColumnPair("_dU20", "_dU20")
,new InputOutputColumnPair("_dU21", "_dU21")
,new InputOutputColumnPair("_dU22", "_dU22")
,new InputOutputColumnPair("_dU23", "_dU23")
,new InputOutputColumnPair("HT0", "HT0")
,new InputOutputColumnPair("HT1", "HT1")
,new InputOutputColumnPair("HT2", "HT2")
,new InputOutputColumnPair("HT3", "HT3")
,new InputOutputColumnPair("HT4", "HT4")
,new InputOutputColumnPair("HT5", "HT5")
,new InputOutputColumnPair("HT6", "HT6")
,new InputOutputColumnPair("HT7", "HT7")
,new InputOutputColumnPair("HT8", "HT8")
,new InputOutputColumnPair("HT9", "HT9")
,new InputOutputColumnPair("HT10", "HT10")
,new InputOutputColumnPair("HT11", "HT11")
,new InputOutputColumnPair("HT12", "HT12")
,new InputOutputColumnPair("HT13", "HT13")
,new InputOutputColumnPair("HT14", "HT14")
,new InputOutputColumnPair("HT15", "HT15")
,new InputOutputColumnPair("WHT0", "WHT0")
,new InputOutputColumnPair("WHT1", "WHT1")
,new InputOutputColumnPair("WHT2", "WHT2")
,new InputOutputColumnPair("WHT3", "WHT3")
,new InputOutputColumnPair("WHT4", "WHT4")
,new InputOutputColumnPair("WHT5", "WHT5")
,new InputOutputColumnPair("WHT6", "WHT6")
,new InputOutputColumnPair("WHT7", "WHT7")
,new InputOutputColumnPair("WHT8", "WHT8")
,new InputOutputColumnPair("WHT9", "WHT9")
,new InputOutputColumnPair("WHT10", "WHT10")
,new InputOutputColumnPair("WHT11", "WHT11")
,new InputOutputColumnPair("WHT12", "WHT12")
,new InputOutputColumnPair("WHT13", "WHT13")
,new InputOutputColumnPair("WHT14", "WHT14")
,new InputOutputColumnPair("WHT15", "WHT15")
                }).Append(mlContext.Transforms.Concatenate("Features", new[] {
                    "AnzPuls"
,"ImpPhase0"
,"ImpPhase1"
,"ImpPhase2"
,"ImpPhase3"
,"ImpPhase4"
,"ImpPhase5"
,"ImpPhase6"
,"ImpPhase7"
,"deltaT0"
,"deltaT1"
,"deltaT2"
,"deltaT3"
,"deltaT4"
,"deltaT5"
,"deltaT6"
,"deltaT7"
,"ImpPeri0"
,"ImpPeri1"
,"ImpPeri2"
,"ImpPeri3"
,"ImpPeri4"
,"ImpPeri5"
,"ImpPeri6"
,"ImpPeri7"
,"Mittelwert"
,"Streuung"
,"Anz_Pos_Half"
,"Anz_Neg_Half"
,"Furier0"
,"Furier1"
,"Furier2"
,"Furier3"
,"Furier4"
,"Furier5"
,"Furier6"
,"Furier7"
,"Furier8"
,"Furier9"
,"Furier10"
,"Furier11"
,"Furier12"
,"Furier13"
,"Furier14"
,"Furier15"
,"Furier16"
,"Furier17"
,"Furier18"
,"Furier19"
,"Furier20"
,"Furier21"
,"Furier22"
,"Furier23"
,"_dU_dPhi0"
,"_dU_dPhi1"
,"_dU_dPhi2"
,"_dU_dPhi3"
,"_dU_dPhi4"
,"_dU_dPhi5"
,"_dU_dPhi6"
,"_dU_dPhi7"
,"_dU_dPhi8"
,"_dU_dPhi9"
,"_dU_dPhi10"
,"_dU_dPhi11"
,"_dU_dPhi12"
,"_dU_dPhi13"
,"_dU_dPhi14"
,"_dU_dPhi15"
,"_dU_dPhi16"
,"_dU_dPhi17"
,"_dU_dPhi18"
,"_dU_dPhi19"
,"_dU_dPhi20"
,"_dU_dPhi21"
,"_dU_dPhi22"
,"_dU_dPhi23"
,"_dU0"
,"_dU1"
,"_dU2"
,"_dU3"
,"_dU4"
,"_dU5"
,"_dU6"
,"_dU7"
,"_dU8"
,"_dU9"
,"_dU10"
,"_dU11"
,"_dU12"
,"_dU13"
,"_dU14"
,"_dU15"
,"_dU16"
,"_dU17"
,"_dU18"
,"_dU19"
,"_dU20"
,"_dU21"
,"_dU22"
,"_dU23"
,"HT0"
,"HT1"
,"HT2"
,"HT3"
,"HT4"
,"HT5"
,"HT6"
,"HT7"
,"HT8"
,"HT9"
,"HT10"
,"HT11"
,"HT12"
,"HT13"
,"HT14"
,"HT15"
,"WHT0"
,"WHT1"
,"WHT2"
,"WHT3"
,"WHT4"
,"WHT5"
,"WHT6"
,"WHT7"
,"WHT8"
,"WHT9"
,"WHT10"
,"WHT11"
,"WHT12"
,"WHT13"
,"WHT14"
,"WHT15"
,})).Append(mlContext.Transforms.NormalizeMinMax(outputColumnName: "Features", inputColumnName: "Features", 1000000000, fixZero: true))
                .Append(mlContext.Regression.Trainers.FastTree(
       new Microsoft.ML.Trainers.FastTree.FastTreeRegressionTrainer.Options
       {
           NumberOfLeaves = 22,
           MinimumExampleCountPerLeaf = 7,
           NumberOfTrees = 25,
           MaximumBinCountPerFeature = 884,
           FeatureFraction = 0.61495578281490205,
           LearningRate = 0.29624009635082802,
           LabelColumnName = "U_level",
           FeatureColumnName = "Features"
       }));//R2 0.8
            }
            else
            if (Failure_Type == "Protrusion at Earth")
            {
                // Same preprocessing, then LightGbm with only 5 boosting iterations of trees with
                // at most 4 leaves and a learning rate of almost exactly 1, so each round adds
                // nearly its full correction and the finished model holds at most 5 × 4 = 20 leaf
                // values. A leaf needs at least 20 rows, so with 60 training rows a tree can form
                // no more than 3 leaves. L2 regularization near 1 shrinks leaf outputs, while L1
                // at 2E-10 has practically no effect. Feature values go into at most 249 bins, and
                // the null weight column gives every row equal weight.
                estimatorWithHyperparameters =
                    mlContext.Transforms.ReplaceMissingValues(new[]{
                               new InputOutputColumnPair("AnzPuls", "AnzPuls")
,new InputOutputColumnPair("ImpPhase0", "ImpPhase0")
,new InputOutputColumnPair("ImpPhase1", "ImpPhase1")
,new InputOutputColumnPair("ImpPhase2", "ImpPhase2")
,new InputOutputColumnPair("ImpPhase3", "ImpPhase3")
,new InputOutputColumnPair("ImpPhase4", "ImpPhase4")
,new InputOutputColumnPair("ImpPhase5", "ImpPhase5")
,new InputOutputColumnPair("ImpPhase6", "ImpPhase6")
,new InputOutputColumnPair("ImpPhase7", "ImpPhase7")
,new InputOutputColumnPair("deltaT0", "deltaT0")
,new InputOutputColumnPair("deltaT1", "deltaT1")
,new InputOutputColumnPair("deltaT2", "deltaT2")
,new InputOutputColumnPair("deltaT3", "deltaT3")
,new InputOutputColumnPair("deltaT4", "deltaT4")
,new InputOutputColumnPair("deltaT5", "deltaT5")
,new InputOutputColumnPair("deltaT6", "deltaT6")
,new InputOutputColumnPair("deltaT7", "deltaT7")
,new InputOutputColumnPair("ImpPeri0", "ImpPeri0")
,new InputOutputColumnPair("ImpPeri1", "ImpPeri1")
,new InputOutputColumnPair("ImpPeri2", "ImpPeri2")
,new InputOutputColumnPair("ImpPeri3", "ImpPeri3")
,new InputOutputColumnPair("ImpPeri4", "ImpPeri4")
,new InputOutputColumnPair("ImpPeri5", "ImpPeri5")
,new InputOutputColumnPair("ImpPeri6", "ImpPeri6")
,new InputOutputColumnPair("ImpPeri7", "ImpPeri7")
,new InputOutputColumnPair("Mittelwert", "Mittelwert")
,new InputOutputColumnPair("Streuung", "Streuung")
,new InputOutputColumnPair("Anz_Pos_Half", "Anz_Pos_Half")
,new InputOutputColumnPair("Anz_Neg_Half", "Anz_Neg_Half")
,new InputOutputColumnPair("Furier0", "Furier0")
,new InputOutputColumnPair("Furier1", "Furier1")
,new InputOutputColumnPair("Furier2", "Furier2")
,new InputOutputColumnPair("Furier3", "Furier3")
,new InputOutputColumnPair("Furier4", "Furier4")
,new InputOutputColumnPair("Furier5", "Furier5")
,new InputOutputColumnPair("Furier6", "Furier6")
,new InputOutputColumnPair("Furier7", "Furier7")
,new InputOutputColumnPair("Furier8", "Furier8")
,new InputOutputColumnPair("Furier9", "Furier9")
,new InputOutputColumnPair("Furier10", "Furier10")
,new InputOutputColumnPair("Furier11", "Furier11")
,new InputOutputColumnPair("Furier12", "Furier12")
,new InputOutputColumnPair("Furier13", "Furier13")
,new InputOutputColumnPair("Furier14", "Furier14")
,new InputOutputColumnPair("Furier15", "Furier15")
,new InputOutputColumnPair("Furier16", "Furier16")
,new InputOutputColumnPair("Furier17", "Furier17")
,new InputOutputColumnPair("Furier18", "Furier18")
,new InputOutputColumnPair("Furier19", "Furier19")
,new InputOutputColumnPair("Furier20", "Furier20")
,new InputOutputColumnPair("Furier21", "Furier21")
,new InputOutputColumnPair("Furier22", "Furier22")
,new InputOutputColumnPair("Furier23", "Furier23")
,new InputOutputColumnPair("_dU_dPhi0", "_dU_dPhi0")
,new InputOutputColumnPair("_dU_dPhi1", "_dU_dPhi1")
,new InputOutputColumnPair("_dU_dPhi2", "_dU_dPhi2")
,new InputOutputColumnPair("_dU_dPhi3", "_dU_dPhi3")
,new InputOutputColumnPair("_dU_dPhi4", "_dU_dPhi4")
,new InputOutputColumnPair("_dU_dPhi5", "_dU_dPhi5")
,new InputOutputColumnPair("_dU_dPhi6", "_dU_dPhi6")
,new InputOutputColumnPair("_dU_dPhi7", "_dU_dPhi7")
,new InputOutputColumnPair("_dU_dPhi8", "_dU_dPhi8")
,new InputOutputColumnPair("_dU_dPhi9", "_dU_dPhi9")
,new InputOutputColumnPair("_dU_dPhi10", "_dU_dPhi10")
,new InputOutputColumnPair("_dU_dPhi11", "_dU_dPhi11")
,new InputOutputColumnPair("_dU_dPhi12", "_dU_dPhi12")
,new InputOutputColumnPair("_dU_dPhi13", "_dU_dPhi13")
,new InputOutputColumnPair("_dU_dPhi14", "_dU_dPhi14")
,new InputOutputColumnPair("_dU_dPhi15", "_dU_dPhi15")
,new InputOutputColumnPair("_dU_dPhi16", "_dU_dPhi16")
,new InputOutputColumnPair("_dU_dPhi17", "_dU_dPhi17")
,new InputOutputColumnPair("_dU_dPhi18", "_dU_dPhi18")
,new InputOutputColumnPair("_dU_dPhi19", "_dU_dPhi19")
,new InputOutputColumnPair("_dU_dPhi20", "_dU_dPhi20")
,new InputOutputColumnPair("_dU_dPhi21", "_dU_dPhi21")
,new InputOutputColumnPair("_dU_dPhi22", "_dU_dPhi22")
,new InputOutputColumnPair("_dU_dPhi23", "_dU_dPhi23")
,new InputOutputColumnPair("_dU0", "_dU0")
,new InputOutputColumnPair("_dU1", "_dU1")
,new InputOutputColumnPair("_dU2", "_dU2")
,new InputOutputColumnPair("_dU3", "_dU3")
,new InputOutputColumnPair("_dU4", "_dU4")
,new InputOutputColumnPair("_dU5", "_dU5")
,new InputOutputColumnPair("_dU6", "_dU6")
,new InputOutputColumnPair("_dU7", "_dU7")
,new InputOutputColumnPair("_dU8", "_dU8")
,new InputOutputColumnPair("_dU9", "_dU9")
,new InputOutputColumnPair("_dU10", "_dU10")
,new InputOutputColumnPair("_dU11", "_dU11")
,new InputOutputColumnPair("_dU12", "_dU12")
,new InputOutputColumnPair("_dU13", "_dU13")
,new InputOutputColumnPair("_dU14", "_dU14")
,new InputOutputColumnPair("_dU15", "_dU15")
,new InputOutputColumnPair("_dU16", "_dU16")
,new InputOutputColumnPair("_dU17", "_dU17")
,new InputOutputColumnPair("_dU18", "_dU18")
,new InputOutputColumnPair("_dU19", "_dU19")
,new InputOutputColumnPair("_dU20", "_dU20")
,new InputOutputColumnPair("_dU21", "_dU21")
,new InputOutputColumnPair("_dU22", "_dU22")
,new InputOutputColumnPair("_dU23", "_dU23")
,new InputOutputColumnPair("HT0", "HT0")
,new InputOutputColumnPair("HT1", "HT1")
,new InputOutputColumnPair("HT2", "HT2")
,new InputOutputColumnPair("HT3", "HT3")
,new InputOutputColumnPair("HT4", "HT4")
,new InputOutputColumnPair("HT5", "HT5")
,new InputOutputColumnPair("HT6", "HT6")
,new InputOutputColumnPair("HT7", "HT7")
,new InputOutputColumnPair("HT8", "HT8")
,new InputOutputColumnPair("HT9", "HT9")
,new InputOutputColumnPair("HT10", "HT10")
,new InputOutputColumnPair("HT11", "HT11")
,new InputOutputColumnPair("HT12", "HT12")
,new InputOutputColumnPair("HT13", "HT13")
,new InputOutputColumnPair("HT14", "HT14")
,new InputOutputColumnPair("HT15", "HT15")
,new InputOutputColumnPair("WHT0", "WHT0")
,new InputOutputColumnPair("WHT1", "WHT1")
,new InputOutputColumnPair("WHT2", "WHT2")
,new InputOutputColumnPair("WHT3", "WHT3")
,new InputOutputColumnPair("WHT4", "WHT4")
,new InputOutputColumnPair("WHT5", "WHT5")
,new InputOutputColumnPair("WHT6", "WHT6")
,new InputOutputColumnPair("WHT7", "WHT7")
,new InputOutputColumnPair("WHT8", "WHT8")
,new InputOutputColumnPair("WHT9", "WHT9")
,new InputOutputColumnPair("WHT10", "WHT10")
,new InputOutputColumnPair("WHT11", "WHT11")
,new InputOutputColumnPair("WHT12", "WHT12")
,new InputOutputColumnPair("WHT13", "WHT13")
,new InputOutputColumnPair("WHT14", "WHT14")
,new InputOutputColumnPair("WHT15", "WHT15")
                }).Append(mlContext.Transforms.Concatenate("Features", new[] {
                    "AnzPuls"
,"ImpPhase0"
,"ImpPhase1"
,"ImpPhase2"
,"ImpPhase3"
,"ImpPhase4"
,"ImpPhase5"
,"ImpPhase6"
,"ImpPhase7"
,"deltaT0"
,"deltaT1"
,"deltaT2"
,"deltaT3"
,"deltaT4"
,"deltaT5"
,"deltaT6"
,"deltaT7"
,"ImpPeri0"
,"ImpPeri1"
,"ImpPeri2"
,"ImpPeri3"
,"ImpPeri4"
,"ImpPeri5"
,"ImpPeri6"
,"ImpPeri7"
,"Mittelwert"
,"Streuung"
,"Anz_Pos_Half"
,"Anz_Neg_Half"
,"Furier0"
,"Furier1"
,"Furier2"
,"Furier3"
,"Furier4"
,"Furier5"
,"Furier6"
,"Furier7"
,"Furier8"
,"Furier9"
,"Furier10"
,"Furier11"
,"Furier12"
,"Furier13"
,"Furier14"
,"Furier15"
,"Furier16"
,"Furier17"
,"Furier18"
,"Furier19"
,"Furier20"
,"Furier21"
,"Furier22"
,"Furier23"
,"_dU_dPhi0"
,"_dU_dPhi1"
,"_dU_dPhi2"
,"_dU_dPhi3"
,"_dU_dPhi4"
,"_dU_dPhi5"
,"_dU_dPhi6"
,"_dU_dPhi7"
,"_dU_dPhi8"
,"_dU_dPhi9"
,"_dU_dPhi10"
,"_dU_dPhi11"
,"_dU_dPhi12"
,"_dU_dPhi13"
,"_dU_dPhi14"
,"_dU_dPhi15"
,"_dU_dPhi16"
,"_dU_dPhi17"
,"_dU_dPhi18"
,"_dU_dPhi19"
,"_dU_dPhi20"
,"_dU_dPhi21"
,"_dU_dPhi22"
,"_dU_dPhi23"
,"_dU0"
,"_dU1"
,"_dU2"
,"_dU3"
,"_dU4"
,"_dU5"
,"_dU6"
,"_dU7"
,"_dU8"
,"_dU9"
,"_dU10"
,"_dU11"
,"_dU12"
,"_dU13"
,"_dU14"
,"_dU15"
,"_dU16"
,"_dU17"
,"_dU18"
,"_dU19"
,"_dU20"
,"_dU21"
,"_dU22"
,"_dU23"
,"HT0"
,"HT1"
,"HT2"
,"HT3"
,"HT4"
,"HT5"
,"HT6"
,"HT7"
,"HT8"
,"HT9"
,"HT10"
,"HT11"
,"HT12"
,"HT13"
,"HT14"
,"HT15"
,"WHT0"
,"WHT1"
,"WHT2"
,"WHT3"
,"WHT4"
,"WHT5"
,"WHT6"
,"WHT7"
,"WHT8"
,"WHT9"
,"WHT10"
,"WHT11"
,"WHT12"
,"WHT13"
,"WHT14"
,"WHT15"
,})).Append(mlContext.Transforms.NormalizeMinMax(outputColumnName: "Features", inputColumnName: "Features", 1000000000, fixZero: true))
                .Append(mlContext.Regression.Trainers.LightGbm(
       new Microsoft.ML.Trainers.LightGbm.LightGbmRegressionTrainer.Options
       {
           NumberOfLeaves = 4,
           NumberOfIterations = 5,
           MinimumExampleCountPerLeaf = 20,
           LearningRate = 0.999999776672986,
           LabelColumnName = "U_level",
           FeatureColumnName = "Features",
           ExampleWeightColumnName = null,
           Booster = new Microsoft.ML.Trainers.LightGbm.GradientBooster.Options()
           {
               SubsampleFraction = 0.886053818166545,
               FeatureFraction = 0.999937672416299,
               L1Regularization = 2E-10,
               L2Regularization = 0.99881977290061,
           },
           MaximumBinCountPerFeature = 249,
       }));
            }
            else
            if (Failure_Type == "Moving Particle on Paint")
            {
                // Same preprocessing, then FastTree with 50 trees of at most 21 leaves, each tree
                // sampling about 77%, roughly 102, of the 133 slots and scaled by a learning rate
                // of about 0.164, with at most 331 bins per feature. The minimum of 20 rows per
                // leaf caps how finely trees can split on small files: with 100 training rows a
                // tree can form at most 5 leaves, whatever NumberOfLeaves says, and with fewer
                // than 40 rows no split is possible at all.
                estimatorWithHyperparameters =
                    mlContext.Transforms.ReplaceMissingValues(new[]{
                               new InputOutputColumnPair("AnzPuls", "AnzPuls")
,new InputOutputColumnPair("ImpPhase0", "ImpPhase0")
,new InputOutputColumnPair("ImpPhase1", "ImpPhase1")
,new InputOutputColumnPair("ImpPhase2", "ImpPhase2")
,new InputOutputColumnPair("ImpPhase3", "ImpPhase3")
,new InputOutputColumnPair("ImpPhase4", "ImpPhase4")
,new InputOutputColumnPair("ImpPhase5", "ImpPhase5")
,new InputOutputColumnPair("ImpPhase6", "ImpPhase6")
,new InputOutputColumnPair("ImpPhase7", "ImpPhase7")
,new InputOutputColumnPair("deltaT0", "deltaT0")
,new InputOutputColumnPair("deltaT1", "deltaT1")
,new InputOutputColumnPair("deltaT2", "deltaT2")
,new InputOutputColumnPair("deltaT3", "deltaT3")
,new InputOutputColumnPair("deltaT4", "deltaT4")
,new InputOutputColumnPair("deltaT5", "deltaT5")
,new InputOutputColumnPair("deltaT6", "deltaT6")
,new InputOutputColumnPair("deltaT7", "deltaT7")
,new InputOutputColumnPair("ImpPeri0", "ImpPeri0")
,new InputOutputColumnPair("ImpPeri1", "ImpPeri1")
,new InputOutputColumnPair("ImpPeri2", "ImpPeri2")
,new InputOutputColumnPair("ImpPeri3", "ImpPeri3")
,new InputOutputColumnPair("ImpPeri4", "ImpPeri4")
,new InputOutputColumnPair("ImpPeri5", "ImpPeri5")
,new InputOutputColumnPair("ImpPeri6", "ImpPeri6")
,new InputOutputColumnPair("ImpPeri7", "ImpPeri7")
,new InputOutputColumnPair("Mittelwert", "Mittelwert")
,new InputOutputColumnPair("Streuung", "Streuung")
,new InputOutputColumnPair("Anz_Pos_Half", "Anz_Pos_Half")
,new InputOutputColumnPair("Anz_Neg_Half", "Anz_Neg_Half")
,new InputOutputColumnPair("Furier0", "Furier0")
,new InputOutputColumnPair("Furier1", "Furier1")
,new InputOutputColumnPair("Furier2", "Furier2")
,new InputOutputColumnPair("Furier3", "Furier3")
,new InputOutputColumnPair("Furier4", "Furier4")
,new InputOutputColumnPair("Furier5", "Furier5")
,new InputOutputColumnPair("Furier6", "Furier6")
,new InputOutputColumnPair("Furier7", "Furier7")
,new InputOutputColumnPair("Furier8", "Furier8")
,new InputOutputColumnPair("Furier9", "Furier9")
,new InputOutputColumnPair("Furier10", "Furier10")
,new InputOutputColumnPair("Furier11", "Furier11")
,new InputOutputColumnPair("Furier12", "Furier12")
,new InputOutputColumnPair("Furier13", "Furier13")
,new InputOutputColumnPair("Furier14", "Furier14")
,new InputOutputColumnPair("Furier15", "Furier15")
,new InputOutputColumnPair("Furier16", "Furier16")
,new InputOutputColumnPair("Furier17", "Furier17")
,new InputOutputColumnPair("Furier18", "Furier18")
,new InputOutputColumnPair("Furier19", "Furier19")
,new InputOutputColumnPair("Furier20", "Furier20")
,new InputOutputColumnPair("Furier21", "Furier21")
,new InputOutputColumnPair("Furier22", "Furier22")
,new InputOutputColumnPair("Furier23", "Furier23")
,new InputOutputColumnPair("_dU_dPhi0", "_dU_dPhi0")
,new InputOutputColumnPair("_dU_dPhi1", "_dU_dPhi1")
,new InputOutputColumnPair("_dU_dPhi2", "_dU_dPhi2")
,new InputOutputColumnPair("_dU_dPhi3", "_dU_dPhi3")
,new InputOutputColumnPair("_dU_dPhi4", "_dU_dPhi4")
,new InputOutputColumnPair("_dU_dPhi5", "_dU_dPhi5")
,new InputOutputColumnPair("_dU_dPhi6", "_dU_dPhi6")
,new InputOutputColumnPair("_dU_dPhi7", "_dU_dPhi7")
,new InputOutputColumnPair("_dU_dPhi8", "_dU_dPhi8")
,new InputOutputColumnPair("_dU_dPhi9", "_dU_dPhi9")
,new InputOutputColumnPair("_dU_dPhi10", "_dU_dPhi10")
,new InputOutputColumnPair("_dU_dPhi11", "_dU_dPhi11")
,new InputOutputColumnPair("_dU_dPhi12", "_dU_dPhi12")
,new InputOutputColumnPair("_dU_dPhi13", "_dU_dPhi13")
,new InputOutputColumnPair("_dU_dPhi14", "_dU_dPhi14")
,new InputOutputColumnPair("_dU_dPhi15", "_dU_dPhi15")
,new InputOutputColumnPair("_dU_dPhi16", "_dU_dPhi16")
,new InputOutputColumnPair("_dU_dPhi17", "_dU_dPhi17")
,new InputOutputColumnPair("_dU_dPhi18", "_dU_dPhi18")
,new InputOutputColumnPair("_dU_dPhi19", "_dU_dPhi19")
,new InputOutputColumnPair("_dU_dPhi20", "_dU_dPhi20")
,new InputOutputColumnPair("_dU_dPhi21", "_dU_dPhi21")
,new InputOutputColumnPair("_dU_dPhi22", "_dU_dPhi22")
,new InputOutputColumnPair("_dU_dPhi23", "_dU_dPhi23")
,new InputOutputColumnPair("_dU0", "_dU0")
,new InputOutputColumnPair("_dU1", "_dU1")
,new InputOutputColumnPair("_dU2", "_dU2")
,new InputOutputColumnPair("_dU3", "_dU3")
,new InputOutputColumnPair("_dU4", "_dU4")
,new InputOutputColumnPair("_dU5", "_dU5")
,new InputOutputColumnPair("_dU6", "_dU6")
,new InputOutputColumnPair("_dU7", "_dU7")
,new InputOutputColumnPair("_dU8", "_dU8")
,new InputOutputColumnPair("_dU9", "_dU9")
,new InputOutputColumnPair("_dU10", "_dU10")
,new InputOutputColumnPair("_dU11", "_dU11")
,new InputOutputColumnPair("_dU12", "_dU12")
,new InputOutputColumnPair("_dU13", "_dU13")
,new InputOutputColumnPair("_dU14", "_dU14")
,new InputOutputColumnPair("_dU15", "_dU15")
,new InputOutputColumnPair("_dU16", "_dU16")
,new InputOutputColumnPair("_dU17", "_dU17")
,new InputOutputColumnPair("_dU18", "_dU18")
,new InputOutputColumnPair("_dU19", "_dU19")
,new InputOutputColumnPair("_dU20", "_dU20")
,new InputOutputColumnPair("_dU21", "_dU21")
,new InputOutputColumnPair("_dU22", "_dU22")
,new InputOutputColumnPair("_dU23", "_dU23")
,new InputOutputColumnPair("HT0", "HT0")
,new InputOutputColumnPair("HT1", "HT1")
,new InputOutputColumnPair("HT2", "HT2")
,new InputOutputColumnPair("HT3", "HT3")
,new InputOutputColumnPair("HT4", "HT4")
,new InputOutputColumnPair("HT5", "HT5")
,new InputOutputColumnPair("HT6", "HT6")
,new InputOutputColumnPair("HT7", "HT7")
,new InputOutputColumnPair("HT8", "HT8")
,new InputOutputColumnPair("HT9", "HT9")
,new InputOutputColumnPair("HT10", "HT10")
,new InputOutputColumnPair("HT11", "HT11")
,new InputOutputColumnPair("HT12", "HT12")
,new InputOutputColumnPair("HT13", "HT13")
,new InputOutputColumnPair("HT14", "HT14")
,new InputOutputColumnPair("HT15", "HT15")
,new InputOutputColumnPair("WHT0", "WHT0")
,new InputOutputColumnPair("WHT1", "WHT1")
,new InputOutputColumnPair("WHT2", "WHT2")
,new InputOutputColumnPair("WHT3", "WHT3")
,new InputOutputColumnPair("WHT4", "WHT4")
,new InputOutputColumnPair("WHT5", "WHT5")
,new InputOutputColumnPair("WHT6", "WHT6")
,new InputOutputColumnPair("WHT7", "WHT7")
,new InputOutputColumnPair("WHT8", "WHT8")
,new InputOutputColumnPair("WHT9", "WHT9")
,new InputOutputColumnPair("WHT10", "WHT10")
,new InputOutputColumnPair("WHT11", "WHT11")
,new InputOutputColumnPair("WHT12", "WHT12")
,new InputOutputColumnPair("WHT13", "WHT13")
,new InputOutputColumnPair("WHT14", "WHT14")
,new InputOutputColumnPair("WHT15", "WHT15")
                }).Append(mlContext.Transforms.Concatenate("Features", new[] {
                    "AnzPuls"
,"ImpPhase0"
,"ImpPhase1"
,"ImpPhase2"
,"ImpPhase3"
,"ImpPhase4"
,"ImpPhase5"
,"ImpPhase6"
,"ImpPhase7"
,"deltaT0"
,"deltaT1"
,"deltaT2"
,"deltaT3"
,"deltaT4"
,"deltaT5"
,"deltaT6"
,"deltaT7"
,"ImpPeri0"
,"ImpPeri1"
,"ImpPeri2"
,"ImpPeri3"
,"ImpPeri4"
,"ImpPeri5"
,"ImpPeri6"
,"ImpPeri7"
,"Mittelwert"
,"Streuung"
,"Anz_Pos_Half"
,"Anz_Neg_Half"
,"Furier0"
,"Furier1"
,"Furier2"
,"Furier3"
,"Furier4"
,"Furier5"
,"Furier6"
,"Furier7"
,"Furier8"
,"Furier9"
,"Furier10"
,"Furier11"
,"Furier12"
,"Furier13"
,"Furier14"
,"Furier15"
,"Furier16"
,"Furier17"
,"Furier18"
,"Furier19"
,"Furier20"
,"Furier21"
,"Furier22"
,"Furier23"
,"_dU_dPhi0"
,"_dU_dPhi1"
,"_dU_dPhi2"
,"_dU_dPhi3"
,"_dU_dPhi4"
,"_dU_dPhi5"
,"_dU_dPhi6"
,"_dU_dPhi7"
,"_dU_dPhi8"
,"_dU_dPhi9"
,"_dU_dPhi10"
,"_dU_dPhi11"
,"_dU_dPhi12"
,"_dU_dPhi13"
,"_dU_dPhi14"
,"_dU_dPhi15"
,"_dU_dPhi16"
,"_dU_dPhi17"
,"_dU_dPhi18"
,"_dU_dPhi19"
,"_dU_dPhi20"
,"_dU_dPhi21"
,"_dU_dPhi22"
,"_dU_dPhi23"
,"_dU0"
,"_dU1"
,"_dU2"
,"_dU3"
,"_dU4"
,"_dU5"
,"_dU6"
,"_dU7"
,"_dU8"
,"_dU9"
,"_dU10"
,"_dU11"
,"_dU12"
,"_dU13"
,"_dU14"
,"_dU15"
,"_dU16"
,"_dU17"
,"_dU18"
,"_dU19"
,"_dU20"
,"_dU21"
,"_dU22"
,"_dU23"
,"HT0"
,"HT1"
,"HT2"
,"HT3"
,"HT4"
,"HT5"
,"HT6"
,"HT7"
,"HT8"
,"HT9"
,"HT10"
,"HT11"
,"HT12"
,"HT13"
,"HT14"
,"HT15"
,"WHT0"
,"WHT1"
,"WHT2"
,"WHT3"
,"WHT4"
,"WHT5"
,"WHT6"
,"WHT7"
,"WHT8"
,"WHT9"
,"WHT10"
,"WHT11"
,"WHT12"
,"WHT13"
,"WHT14"
,"WHT15"
,})).Append(mlContext.Transforms.NormalizeMinMax(outputColumnName: "Features", inputColumnName: "Features", 1000000000, fixZero: true))
                .Append(mlContext.Regression.Trainers.FastTree(
       new Microsoft.ML.Trainers.FastTree.FastTreeRegressionTrainer.Options
       {
           NumberOfLeaves = 21,
           MinimumExampleCountPerLeaf = 20,
           NumberOfTrees = 50,
           MaximumBinCountPerFeature = 331,
           FeatureFraction = 0.77086307489793203,
           LearningRate = 0.164253659650167,
           LabelColumnName = "U_level",
           FeatureColumnName = "Features"
       }));//0.76
            }
            else
            if (Failure_Type == "Particle on Insulator")
            {
                // The trainer options here equal those of the Moving Particle on Paint branch
                // value for value, but they are written out separately, so changing one branch
                // does not change the other. Training still runs only on the CSV derived from the
                // model path that the lookup returned for this failure type, so the two types
                // produce separate models.
                estimatorWithHyperparameters =
                    mlContext.Transforms.ReplaceMissingValues(new[]{
                               new InputOutputColumnPair("AnzPuls", "AnzPuls")
,new InputOutputColumnPair("ImpPhase0", "ImpPhase0")
,new InputOutputColumnPair("ImpPhase1", "ImpPhase1")
,new InputOutputColumnPair("ImpPhase2", "ImpPhase2")
,new InputOutputColumnPair("ImpPhase3", "ImpPhase3")
,new InputOutputColumnPair("ImpPhase4", "ImpPhase4")
,new InputOutputColumnPair("ImpPhase5", "ImpPhase5")
,new InputOutputColumnPair("ImpPhase6", "ImpPhase6")
,new InputOutputColumnPair("ImpPhase7", "ImpPhase7")
,new InputOutputColumnPair("deltaT0", "deltaT0")
,new InputOutputColumnPair("deltaT1", "deltaT1")
,new InputOutputColumnPair("deltaT2", "deltaT2")
,new InputOutputColumnPair("deltaT3", "deltaT3")
,new InputOutputColumnPair("deltaT4", "deltaT4")
,new InputOutputColumnPair("deltaT5", "deltaT5")
,new InputOutputColumnPair("deltaT6", "deltaT6")
,new InputOutputColumnPair("deltaT7", "deltaT7")
,new InputOutputColumnPair("ImpPeri0", "ImpPeri0")
,new InputOutputColumnPair("ImpPeri1", "ImpPeri1")
,new InputOutputColumnPair("ImpPeri2", "ImpPeri2")
,new InputOutputColumnPair("ImpPeri3", "ImpPeri3")
,new InputOutputColumnPair("ImpPeri4", "ImpPeri4")
,new InputOutputColumnPair("ImpPeri5", "ImpPeri5")
,new InputOutputColumnPair("ImpPeri6", "ImpPeri6")
,new InputOutputColumnPair("ImpPeri7", "ImpPeri7")
,new InputOutputColumnPair("Mittelwert", "Mittelwert")
,new InputOutputColumnPair("Streuung", "Streuung")
,new InputOutputColumnPair("Anz_Pos_Half", "Anz_Pos_Half")
,new InputOutputColumnPair("Anz_Neg_Half", "Anz_Neg_Half")
,new InputOutputColumnPair("Furier0", "Furier0")
,new InputOutputColumnPair("Furier1", "Furier1")
,new InputOutputColumnPair("Furier2", "Furier2")
,new InputOutputColumnPair("Furier3", "Furier3")
,new InputOutputColumnPair("Furier4", "Furier4")
,new InputOutputColumnPair("Furier5", "Furier5")
,new InputOutputColumnPair("Furier6", "Furier6")
,new InputOutputColumnPair("Furier7", "Furier7")
,new InputOutputColumnPair("Furier8", "Furier8")
,new InputOutputColumnPair("Furier9", "Furier9")
,new InputOutputColumnPair("Furier10", "Furier10")
,new InputOutputColumnPair("Furier11", "Furier11")
,new InputOutputColumnPair("Furier12", "Furier12")
,new InputOutputColumnPair("Furier13", "Furier13")
,new InputOutputColumnPair("Furier14", "Furier14")
,new InputOutputColumnPair("Furier15", "Furier15")
,new InputOutputColumnPair("Furier16", "Furier16")
,new InputOutputColumnPair("Furier17", "Furier17")
,new InputOutputColumnPair("Furier18", "Furier18")
,new InputOutputColumnPair("Furier19", "Furier19")
,new InputOutputColumnPair("Furier20", "Furier20")
,new InputOutputColumnPair("Furier21", "Furier21")
,new InputOutputColumnPair("Furier22", "Furier22")
,new InputOutputColumnPair("Furier23", "Furier23")
,new InputOutputColumnPair("_dU_dPhi0", "_dU_dPhi0")
,new InputOutputColumnPair("_dU_dPhi1", "_dU_dPhi1")
,new InputOutputColumnPair("_dU_dPhi2", "_dU_dPhi2")
,new InputOutputColumnPair("_dU_dPhi3", "_dU_dPhi3")
,new InputOutputColumnPair("_dU_dPhi4", "_dU_dPhi4")
,new InputOutputColumnPair("_dU_dPhi5", "_dU_dPhi5")
,new InputOutputColumnPair("_dU_dPhi6", "_dU_dPhi6")
,new InputOutputColumnPair("_dU_dPhi7", "_dU_dPhi7")
,new InputOutputColumnPair("_dU_dPhi8", "_dU_dPhi8")
,new InputOutputColumnPair("_dU_dPhi9", "_dU_dPhi9")
,new InputOutputColumnPair("_dU_dPhi10", "_dU_dPhi10")
,new InputOutputColumnPair("_dU_dPhi11", "_dU_dPhi11")
,new InputOutputColumnPair("_dU_dPhi12", "_dU_dPhi12")
,new InputOutputColumnPair("_dU_dPhi13", "_dU_dPhi13")
,new InputOutputColumnPair("_dU_dPhi14", "_dU_dPhi14")
,new InputOutputColumnPair("_dU_dPhi15", "_dU_dPhi15")
,new InputOutputColumnPair("_dU_dPhi16", "_dU_dPhi16")
,new InputOutputColumnPair("_dU_dPhi17", "_dU_dPhi17")
,new InputOutputColumnPair("_dU_dPhi18", "_dU_dPhi18")
,new InputOutputColumnPair("_dU_dPhi19", "_dU_dPhi19")
,new InputOutputColumnPair("_dU_dPhi20", "_dU_dPhi20")
,new InputOutputColumnPair("_dU_dPhi21", "_dU_dPhi21")
,new InputOutputColumnPair("_dU_dPhi22", "_dU_dPhi22")
,new InputOutputColumnPair("_dU_dPhi23", "_dU_dPhi23")
,new InputOutputColumnPair("_dU0", "_dU0")
,new InputOutputColumnPair("_dU1", "_dU1")
,new InputOutputColumnPair("_dU2", "_dU2")
,new InputOutputColumnPair("_dU3", "_dU3")
,new InputOutputColumnPair("_dU4", "_dU4")
,new InputOutputColumnPair("_dU5", "_dU5")
,new InputOutputColumnPair("_dU6", "_dU6")
,new InputOutputColumnPair("_dU7", "_dU7")
,new InputOutputColumnPair("_dU8", "_dU8")
,new InputOutputColumnPair("_dU9", "_dU9")
,new InputOutputColumnPair("_dU10", "_dU10")
,new InputOutputColumnPair("_dU11", "_dU11")
,new InputOutputColumnPair("_dU12", "_dU12")
,new InputOutputColumnPair("_dU13", "_dU13")
,new InputOutputColumnPair("_dU14", "_dU14")
,new InputOutputColumnPair("_dU15", "_dU15")
,new InputOutputColumnPair("_dU16", "_dU16")
,new InputOutputColumnPair("_dU17", "_dU17")
,new InputOutputColumnPair("_dU18", "_dU18")
,new InputOutputColumnPair("_dU19", "_dU19")
,new InputOutputColumnPair("_dU20", "_dU20")
,new InputOutputColumnPair("_dU21", "_dU21")
,new InputOutputColumnPair("_dU22", "_dU22")
,new InputOutputColumnPair("_dU23", "_dU23")
,new InputOutputColumnPair("HT0", "HT0")
,new InputOutputColumnPair("HT1", "HT1")
,new InputOutputColumnPair("HT2", "HT2")
,new InputOutputColumnPair("HT3", "HT3")
,new InputOutputColumnPair("HT4", "HT4")
,new InputOutputColumnPair("HT5", "HT5")
,new InputOutputColumnPair("HT6", "HT6")
,new InputOutputColumnPair("HT7", "HT7")
,new InputOutputColumnPair("HT8", "HT8")
,new InputOutputColumnPair("HT9", "HT9")
,new InputOutputColumnPair("HT10", "HT10")
,new InputOutputColumnPair("HT11", "HT11")
,new InputOutputColumnPair("HT12", "HT12")
,new InputOutputColumnPair("HT13", "HT13")
,new InputOutputColumnPair("HT14", "HT14")
,new InputOutputColumnPair("HT15", "HT15")
,new InputOutputColumnPair("WHT0", "WHT0")
,new InputOutputColumnPair("WHT1", "WHT1")
,new InputOutputColumnPair("WHT2", "WHT2")
,new InputOutputColumnPair("WHT3", "WHT3")
,new InputOutputColumnPair("WHT4", "WHT4")
,new InputOutputColumnPair("WHT5", "WHT5")
,new InputOutputColumnPair("WHT6", "WHT6")
,new InputOutputColumnPair("WHT7", "WHT7")
,new InputOutputColumnPair("WHT8", "WHT8")
,new InputOutputColumnPair("WHT9", "WHT9")
,new InputOutputColumnPair("WHT10", "WHT10")
,new InputOutputColumnPair("WHT11", "WHT11")
,new InputOutputColumnPair("WHT12", "WHT12")
,new InputOutputColumnPair("WHT13", "WHT13")
,new InputOutputColumnPair("WHT14", "WHT14")
,new InputOutputColumnPair("WHT15", "WHT15")
                }).Append(mlContext.Transforms.Concatenate("Features", new[] {
                    "AnzPuls"
,"ImpPhase0"
,"ImpPhase1"
,"ImpPhase2"
,"ImpPhase3"
,"ImpPhase4"
,"ImpPhase5"
,"ImpPhase6"
,"ImpPhase7"
,"deltaT0"
,"deltaT1"
,"deltaT2"
,"deltaT3"
,"deltaT4"
,"deltaT5"
,"deltaT6"
,"deltaT7"
,"ImpPeri0"
,"ImpPeri1"
,"ImpPeri2"
,"ImpPeri3"
,"ImpPeri4"
,"ImpPeri5"
,"ImpPeri6"
,"ImpPeri7"
,"Mittelwert"
,"Streuung"
,"Anz_Pos_Half"
,"Anz_Neg_Half"
,"Furier0"
,"Furier1"
,"Furier2"
,"Furier3"
,"Furier4"
,"Furier5"
,"Furier6"
,"Furier7"
,"Furier8"
,"Furier9"
,"Furier10"
,"Furier11"
,"Furier12"
,"Furier13"
,"Furier14"
,"Furier15"
,"Furier16"
,"Furier17"
,"Furier18"
,"Furier19"
,"Furier20"
,"Furier21"
,"Furier22"
,"Furier23"
,"_dU_dPhi0"
,"_dU_dPhi1"
,"_dU_dPhi2"
,"_dU_dPhi3"
,"_dU_dPhi4"
,"_dU_dPhi5"
,"_dU_dPhi6"
,"_dU_dPhi7"
,"_dU_dPhi8"
,"_dU_dPhi9"
,"_dU_dPhi10"
,"_dU_dPhi11"
,"_dU_dPhi12"
,"_dU_dPhi13"
,"_dU_dPhi14"
,"_dU_dPhi15"
,"_dU_dPhi16"
,"_dU_dPhi17"
,"_dU_dPhi18"
,"_dU_dPhi19"
,"_dU_dPhi20"
,"_dU_dPhi21"
,"_dU_dPhi22"
,"_dU_dPhi23"
,"_dU0"
,"_dU1"
,"_dU2"
,"_dU3"
,"_dU4"
,"_dU5"
,"_dU6"
,"_dU7"
,"_dU8"
,"_dU9"
,"_dU10"
,"_dU11"
,"_dU12"
,"_dU13"
,"_dU14"
,"_dU15"
,"_dU16"
,"_dU17"
,"_dU18"
,"_dU19"
,"_dU20"
,"_dU21"
,"_dU22"
,"_dU23"
,"HT0"
,"HT1"
,"HT2"
,"HT3"
,"HT4"
,"HT5"
,"HT6"
,"HT7"
,"HT8"
,"HT9"
,"HT10"
,"HT11"
,"HT12"
,"HT13"
,"HT14"
,"HT15"
,"WHT0"
,"WHT1"
,"WHT2"
,"WHT3"
,"WHT4"
,"WHT5"
,"WHT6"
,"WHT7"
,"WHT8"
,"WHT9"
,"WHT10"
,"WHT11"
,"WHT12"
,"WHT13"
,"WHT14"
,"WHT15"
,})).Append(mlContext.Transforms.NormalizeMinMax(outputColumnName: "Features", inputColumnName: "Features", 1000000000, fixZero: true))
                .Append(mlContext.Regression.Trainers.FastTree(
       new Microsoft.ML.Trainers.FastTree.FastTreeRegressionTrainer.Options
       {
           NumberOfLeaves = 21,
           MinimumExampleCountPerLeaf = 20,
           NumberOfTrees = 50,
           MaximumBinCountPerFeature = 331,
           FeatureFraction = 0.77086307489793203,
           LearningRate = 0.164253659650167,
           LabelColumnName = "U_level",
           FeatureColumnName = "Features"
       }));//0.76
            }
            else
            if (Failure_Type == "Floating Electrode")
            {
                // Same preprocessing, then FastTree with 44 trees of up to 256 leaves, a minimum
                // of 17 rows per leaf and at most 280 bins. A full 256-leaf tree needs at least
                // 256 × 17 = 4,352 training rows; smaller files yield smaller trees.
                // FeatureFraction 0.99999999 lets practically all 133 slots be considered for
                // every tree. The low learning rate of about 0.0635 means each tree adds only
                // about 6% of its own fit, so 44 trees together still leave part of the training
                // residual uncorrected.
                estimatorWithHyperparameters =
                    mlContext.Transforms.ReplaceMissingValues(new[]{
                               new InputOutputColumnPair("AnzPuls", "AnzPuls")
,new InputOutputColumnPair("ImpPhase0", "ImpPhase0")
,new InputOutputColumnPair("ImpPhase1", "ImpPhase1")
,new InputOutputColumnPair("ImpPhase2", "ImpPhase2")
,new InputOutputColumnPair("ImpPhase3", "ImpPhase3")
,new InputOutputColumnPair("ImpPhase4", "ImpPhase4")
,new InputOutputColumnPair("ImpPhase5", "ImpPhase5")
,new InputOutputColumnPair("ImpPhase6", "ImpPhase6")
,new InputOutputColumnPair("ImpPhase7", "ImpPhase7")
,new InputOutputColumnPair("deltaT0", "deltaT0")
,new InputOutputColumnPair("deltaT1", "deltaT1")
,new InputOutputColumnPair("deltaT2", "deltaT2")
,new InputOutputColumnPair("deltaT3", "deltaT3")
,new InputOutputColumnPair("deltaT4", "deltaT4")
,new InputOutputColumnPair("deltaT5", "deltaT5")
,new InputOutputColumnPair("deltaT6", "deltaT6")
,new InputOutputColumnPair("deltaT7", "deltaT7")
,new InputOutputColumnPair("ImpPeri0", "ImpPeri0")
,new InputOutputColumnPair("ImpPeri1", "ImpPeri1")
,new InputOutputColumnPair("ImpPeri2", "ImpPeri2")
,new InputOutputColumnPair("ImpPeri3", "ImpPeri3")
,new InputOutputColumnPair("ImpPeri4", "ImpPeri4")
,new InputOutputColumnPair("ImpPeri5", "ImpPeri5")
,new InputOutputColumnPair("ImpPeri6", "ImpPeri6")
,new InputOutputColumnPair("ImpPeri7", "ImpPeri7")
,new InputOutputColumnPair("Mittelwert", "Mittelwert")
,new InputOutputColumnPair("Streuung", "Streuung")
,new InputOutputColumnPair("Anz_Pos_Half", "Anz_Pos_Half")
,new InputOutputColumnPair("Anz_Neg_Half", "Anz_Neg_Half")
,new InputOutputColumnPair("Furier0", "Furier0")
,new InputOutputColumnPair("Furier1", "Furier1")
,new InputOutputColumnPair("Furier2", "Furier2")
,new InputOutputColumnPair("Furier3", "Furier3")
,new InputOutputColumnPair("Furier4", "Furier4")
,new InputOutputColumnPair("Furier5", "Furier5")
,new InputOutputColumnPair("Furier6", "Furier6")
,new InputOutputColumnPair("Furier7", "Furier7")
,new InputOutputColumnPair("Furier8", "Furier8")
,new InputOutputColumnPair("Furier9", "Furier9")
,new InputOutputColumnPair("Furier10", "Furier10")
,new InputOutputColumnPair("Furier11", "Furier11")
,new InputOutputColumnPair("Furier12", "Furier12")
,new InputOutputColumnPair("Furier13", "Furier13")
,new InputOutputColumnPair("Furier14", "Furier14")
,new InputOutputColumnPair("Furier15", "Furier15")
,new InputOutputColumnPair("Furier16", "Furier16")
,new InputOutputColumnPair("Furier17", "Furier17")
,new InputOutputColumnPair("Furier18", "Furier18")
,new InputOutputColumnPair("Furier19", "Furier19")
,new InputOutputColumnPair("Furier20", "Furier20")
,new InputOutputColumnPair("Furier21", "Furier21")
,new InputOutputColumnPair("Furier22", "Furier22")
,new InputOutputColumnPair("Furier23", "Furier23")
,new InputOutputColumnPair("_dU_dPhi0", "_dU_dPhi0")
,new InputOutputColumnPair("_dU_dPhi1", "_dU_dPhi1")
,new InputOutputColumnPair("_dU_dPhi2", "_dU_dPhi2")
,new InputOutputColumnPair("_dU_dPhi3", "_dU_dPhi3")
,new InputOutputColumnPair("_dU_dPhi4", "_dU_dPhi4")
,new InputOutputColumnPair("_dU_dPhi5", "_dU_dPhi5")
,new InputOutputColumnPair("_dU_dPhi6", "_dU_dPhi6")
,new InputOutputColumnPair("_dU_dPhi7", "_dU_dPhi7")
,new InputOutputColumnPair("_dU_dPhi8", "_dU_dPhi8")
,new InputOutputColumnPair("_dU_dPhi9", "_dU_dPhi9")
,new InputOutputColumnPair("_dU_dPhi10", "_dU_dPhi10")
,new InputOutputColumnPair("_dU_dPhi11", "_dU_dPhi11")
,new InputOutputColumnPair("_dU_dPhi12", "_dU_dPhi12")
,new InputOutputColumnPair("_dU_dPhi13", "_dU_dPhi13")
,new InputOutputColumnPair("_dU_dPhi14", "_dU_dPhi14")
,new InputOutputColumnPair("_dU_dPhi15", "_dU_dPhi15")
,new InputOutputColumnPair("_dU_dPhi16", "_dU_dPhi16")
,new InputOutputColumnPair("_dU_dPhi17", "_dU_dPhi17")
,new InputOutputColumnPair("_dU_dPhi18", "_dU_dPhi18")
,new InputOutputColumnPair("_dU_dPhi19", "_dU_dPhi19")
,new InputOutputColumnPair("_dU_dPhi20", "_dU_dPhi20")
,new InputOutputColumnPair("_dU_dPhi21", "_dU_dPhi21")
,new InputOutputColumnPair("_dU_dPhi22", "_dU_dPhi22")
,new InputOutputColumnPair("_dU_dPhi23", "_dU_dPhi23")
,new InputOutputColumnPair("_dU0", "_dU0")
,new InputOutputColumnPair("_dU1", "_dU1")
,new InputOutputColumnPair("_dU2", "_dU2")
,new InputOutputColumnPair("_dU3", "_dU3")
,new InputOutputColumnPair("_dU4", "_dU4")
,new InputOutputColumnPair("_dU5", "_dU5")
,new InputOutputColumnPair("_dU6", "_dU6")
,new InputOutputColumnPair("_dU7", "_dU7")
,new InputOutputColumnPair("_dU8", "_dU8")
,new InputOutputColumnPair("_dU9", "_dU9")
,new InputOutputColumnPair("_dU10", "_dU10")
,new InputOutputColumnPair("_dU11", "_dU11")
,new InputOutputColumnPair("_dU12", "_dU12")
,new InputOutputColumnPair("_dU13", "_dU13")
,new InputOutputColumnPair("_dU14", "_dU14")
,new InputOutputColumnPair("_dU15", "_dU15")
,new InputOutputColumnPair("_dU16", "_dU16")
,new InputOutputColumnPair("_dU17", "_dU17")
,new InputOutputColumnPair("_dU18", "_dU18")
,new InputOutputColumnPair("_dU19", "_dU19")
,new InputOutputColumnPair("_dU20", "_dU20")
,new InputOutputColumnPair("_dU21", "_dU21")
,new InputOutputColumnPair("_dU22", "_dU22")
,new InputOutputColumnPair("_dU23", "_dU23")
,new InputOutputColumnPair("HT0", "HT0")
,new InputOutputColumnPair("HT1", "HT1")
,new InputOutputColumnPair("HT2", "HT2")
,new InputOutputColumnPair("HT3", "HT3")
,new InputOutputColumnPair("HT4", "HT4")
,new InputOutputColumnPair("HT5", "HT5")
,new InputOutputColumnPair("HT6", "HT6")
,new InputOutputColumnPair("HT7", "HT7")
,new InputOutputColumnPair("HT8", "HT8")
,new InputOutputColumnPair("HT9", "HT9")
,new InputOutputColumnPair("HT10", "HT10")
,new InputOutputColumnPair("HT11", "HT11")
,new InputOutputColumnPair("HT12", "HT12")
,new InputOutputColumnPair("HT13", "HT13")
,new InputOutputColumnPair("HT14", "HT14")
,new InputOutputColumnPair("HT15", "HT15")
,new InputOutputColumnPair("WHT0", "WHT0")
,new InputOutputColumnPair("WHT1", "WHT1")
,new InputOutputColumnPair("WHT2", "WHT2")
,new InputOutputColumnPair("WHT3", "WHT3")
,new InputOutputColumnPair("WHT4", "WHT4")
,new InputOutputColumnPair("WHT5", "WHT5")
,new InputOutputColumnPair("WHT6", "WHT6")
,new InputOutputColumnPair("WHT7", "WHT7")
,new InputOutputColumnPair("WHT8", "WHT8")
,new InputOutputColumnPair("WHT9", "WHT9")
,new InputOutputColumnPair("WHT10", "WHT10")
,new InputOutputColumnPair("WHT11", "WHT11")
,new InputOutputColumnPair("WHT12", "WHT12")
,new InputOutputColumnPair("WHT13", "WHT13")
,new InputOutputColumnPair("WHT14", "WHT14")
,new InputOutputColumnPair("WHT15", "WHT15")
                }).Append(mlContext.Transforms.Concatenate("Features", new[] {
                    "AnzPuls"
,"ImpPhase0"
,"ImpPhase1"
,"ImpPhase2"
,"ImpPhase3"
,"ImpPhase4"
,"ImpPhase5"
,"ImpPhase6"
,"ImpPhase7"
,"deltaT0"
,"deltaT1"
,"deltaT2"
,"deltaT3"
,"deltaT4"
,"deltaT5"
,"deltaT6"
,"deltaT7"
,"ImpPeri0"
,"ImpPeri1"
,"ImpPeri2"
,"ImpPeri3"
,"ImpPeri4"
,"ImpPeri5"
,"ImpPeri6"
,"ImpPeri7"
,"Mittelwert"
,"Streuung"
,"Anz_Pos_Half"
,"Anz_Neg_Half"
,"Furier0"
,"Furier1"
,"Furier2"
,"Furier3"
,"Furier4"
,"Furier5"
,"Furier6"
,"Furier7"
,"Furier8"
,"Furier9"
,"Furier10"
,"Furier11"
,"Furier12"
,"Furier13"
,"Furier14"
,"Furier15"
,"Furier16"
,"Furier17"
,"Furier18"
,"Furier19"
,"Furier20"
,"Furier21"
,"Furier22"
,"Furier23"
,"_dU_dPhi0"
,"_dU_dPhi1"
,"_dU_dPhi2"
,"_dU_dPhi3"
,"_dU_dPhi4"
,"_dU_dPhi5"
,"_dU_dPhi6"
,"_dU_dPhi7"
,"_dU_dPhi8"
,"_dU_dPhi9"
,"_dU_dPhi10"
,"_dU_dPhi11"
,"_dU_dPhi12"
,"_dU_dPhi13"
,"_dU_dPhi14"
,"_dU_dPhi15"
,"_dU_dPhi16"
,"_dU_dPhi17"
,"_dU_dPhi18"
,"_dU_dPhi19"
,"_dU_dPhi20"
,"_dU_dPhi21"
,"_dU_dPhi22"
,"_dU_dPhi23"
,"_dU0"
,"_dU1"
,"_dU2"
,"_dU3"
,"_dU4"
,"_dU5"
,"_dU6"
,"_dU7"
,"_dU8"
,"_dU9"
,"_dU10"
,"_dU11"
,"_dU12"
,"_dU13"
,"_dU14"
,"_dU15"
,"_dU16"
,"_dU17"
,"_dU18"
,"_dU19"
,"_dU20"
,"_dU21"
,"_dU22"
,"_dU23"
,"HT0"
,"HT1"
,"HT2"
,"HT3"
,"HT4"
,"HT5"
,"HT6"
,"HT7"
,"HT8"
,"HT9"
,"HT10"
,"HT11"
,"HT12"
,"HT13"
,"HT14"
,"HT15"
,"WHT0"
,"WHT1"
,"WHT2"
,"WHT3"
,"WHT4"
,"WHT5"
,"WHT6"
,"WHT7"
,"WHT8"
,"WHT9"
,"WHT10"
,"WHT11"
,"WHT12"
,"WHT13"
,"WHT14"
,"WHT15"
,})).Append(mlContext.Transforms.NormalizeMinMax(outputColumnName: "Features", inputColumnName: "Features", 1000000000, fixZero: true))
                .Append(mlContext.Regression.Trainers.FastTree(
       new Microsoft.ML.Trainers.FastTree.FastTreeRegressionTrainer.Options
       {
           NumberOfLeaves = 256,
           MinimumExampleCountPerLeaf = 17,
           NumberOfTrees = 44,
           MaximumBinCountPerFeature = 280,
           FeatureFraction = 0.99999999,
           LearningRate = 0.0635367753468017,
           LabelColumnName = "U_level",
           FeatureColumnName = "Features"
       }));//0.86
            }
            else
              if (Failure_Type == "Moving Particle on Aluminium")
            {
                // Options identical, value for value, to the Floating Electrode branch, written
                // out separately, so each copy must be edited on its own if either is changed.
                // With 256 leaves and 17 rows per leaf, this configuration only grows its largest
                // trees on files with several thousand rows.
                estimatorWithHyperparameters =
                    mlContext.Transforms.ReplaceMissingValues(new[]{
                               new InputOutputColumnPair("AnzPuls", "AnzPuls")
,new InputOutputColumnPair("ImpPhase0", "ImpPhase0")
,new InputOutputColumnPair("ImpPhase1", "ImpPhase1")
,new InputOutputColumnPair("ImpPhase2", "ImpPhase2")
,new InputOutputColumnPair("ImpPhase3", "ImpPhase3")
,new InputOutputColumnPair("ImpPhase4", "ImpPhase4")
,new InputOutputColumnPair("ImpPhase5", "ImpPhase5")
,new InputOutputColumnPair("ImpPhase6", "ImpPhase6")
,new InputOutputColumnPair("ImpPhase7", "ImpPhase7")
,new InputOutputColumnPair("deltaT0", "deltaT0")
,new InputOutputColumnPair("deltaT1", "deltaT1")
,new InputOutputColumnPair("deltaT2", "deltaT2")
,new InputOutputColumnPair("deltaT3", "deltaT3")
,new InputOutputColumnPair("deltaT4", "deltaT4")
,new InputOutputColumnPair("deltaT5", "deltaT5")
,new InputOutputColumnPair("deltaT6", "deltaT6")
,new InputOutputColumnPair("deltaT7", "deltaT7")
,new InputOutputColumnPair("ImpPeri0", "ImpPeri0")
,new InputOutputColumnPair("ImpPeri1", "ImpPeri1")
,new InputOutputColumnPair("ImpPeri2", "ImpPeri2")
,new InputOutputColumnPair("ImpPeri3", "ImpPeri3")
,new InputOutputColumnPair("ImpPeri4", "ImpPeri4")
,new InputOutputColumnPair("ImpPeri5", "ImpPeri5")
,new InputOutputColumnPair("ImpPeri6", "ImpPeri6")
,new InputOutputColumnPair("ImpPeri7", "ImpPeri7")
,new InputOutputColumnPair("Mittelwert", "Mittelwert")
,new InputOutputColumnPair("Streuung", "Streuung")
,new InputOutputColumnPair("Anz_Pos_Half", "Anz_Pos_Half")
,new InputOutputColumnPair("Anz_Neg_Half", "Anz_Neg_Half")
,new InputOutputColumnPair("Furier0", "Furier0")
,new InputOutputColumnPair("Furier1", "Furier1")
,new InputOutputColumnPair("Furier2", "Furier2")
,new InputOutputColumnPair("Furier3", "Furier3")
,new InputOutputColumnPair("Furier4", "Furier4")
,new InputOutputColumnPair("Furier5", "Furier5")
,new InputOutputColumnPair("Furier6", "Furier6")
,new InputOutputColumnPair("Furier7", "Furier7")
,new InputOutputColumnPair("Furier8", "Furier8")
,new InputOutputColumnPair("Furier9", "Furier9")
,new InputOutputColumnPair("Furier10", "Furier10")
,new InputOutputColumnPair("Furier11", "Furier11")
,new InputOutputColumnPair("Furier12", "Furier12")
,new InputOutputColumnPair("Furier13", "Furier13")
,new InputOutputColumnPair("Furier14", "Furier14")
,new InputOutputColumnPair("Furier15", "Furier15")
,new InputOutputColumnPair("Furier16", "Furier16")
,new InputOutputColumnPair("Furier17", "Furier17")
,new InputOutputColumnPair("Furier18", "Furier18")
,new InputOutputColumnPair("Furier19", "Furier19")
,new InputOutputColumnPair("Furier20", "Furier20")
,new InputOutputColumnPair("Furier21", "Furier21")
,new InputOutputColumnPair("Furier22", "Furier22")
,new InputOutputColumnPair("Furier23", "Furier23")
,new InputOutputColumnPair("_dU_dPhi0", "_dU_dPhi0")
,new InputOutputColumnPair("_dU_dPhi1", "_dU_dPhi1")
,new InputOutputColumnPair("_dU_dPhi2", "_dU_dPhi2")
,new InputOutputColumnPair("_dU_dPhi3", "_dU_dPhi3")
,new InputOutputColumnPair("_dU_dPhi4", "_dU_dPhi4")
,new InputOutputColumnPair("_dU_dPhi5", "_dU_dPhi5")
,new InputOutputColumnPair("_dU_dPhi6", "_dU_dPhi6")
,new InputOutputColumnPair("_dU_dPhi7", "_dU_dPhi7")
,new InputOutputColumnPair("_dU_dPhi8", "_dU_dPhi8")
,new InputOutputColumnPair("_dU_dPhi9", "_dU_dPhi9")
,new InputOutputColumnPair("_dU_dPhi10", "_dU_dPhi10")
,new InputOutputColumnPair("_dU_dPhi11", "_dU_dPhi11")
,new InputOutputColumnPair("_dU_dPhi12", "_dU_dPhi12")
,new InputOutputColumnPair("_dU_dPhi13", "_dU_dPhi13")
,new InputOutputColumnPair("_dU_dPhi14", "_dU_dPhi14")
,new InputOutputColumnPair("_dU_dPhi15", "_dU_dPhi15")
,new InputOutputColumnPair("_dU_dPhi16", "_dU_dPhi16")
,new InputOutputColumnPair("_dU_dPhi17", "_dU_dPhi17")
,new InputOutputColumnPair("_dU_dPhi18", "_dU_dPhi18")
,new InputOutputColumnPair("_dU_dPhi19", "_dU_dPhi19")
,new InputOutputColumnPair("_dU_dPhi20", "_dU_dPhi20")
,new InputOutputColumnPair("_dU_dPhi21", "_dU_dPhi21")
,new InputOutputColumnPair("_dU_dPhi22", "_dU_dPhi22")
,new InputOutputColumnPair("_dU_dPhi23", "_dU_dPhi23")
,new InputOutputColumnPair("_dU0", "_dU0")
,new InputOutputColumnPair("_dU1", "_dU1")
,new InputOutputColumnPair("_dU2", "_dU2")
,new InputOutputColumnPair("_dU3", "_dU3")
,new InputOutputColumnPair("_dU4", "_dU4")
,new InputOutputColumnPair("_dU5", "_dU5")
,new InputOutputColumnPair("_dU6", "_dU6")
,new InputOutputColumnPair("_dU7", "_dU7")
,new InputOutputColumnPair("_dU8", "_dU8")
,new InputOutputColumnPair("_dU9", "_dU9")
,new InputOutputColumnPair("_dU10", "_dU10")
,new InputOutputColumnPair("_dU11", "_dU11")
,new InputOutputColumnPair("_dU12", "_dU12")
,new InputOutputColumnPair("_dU13", "_dU13")
,new InputOutputColumnPair("_dU14", "_dU14")
,new InputOutputColumnPair("_dU15", "_dU15")
,new InputOutputColumnPair("_dU16", "_dU16")
,new InputOutputColumnPair("_dU17", "_dU17")
,new InputOutputColumnPair("_dU18", "_dU18")
,new InputOutputColumnPair("_dU19", "_dU19")
,new InputOutputColumnPair("_dU20", "_dU20")
,new InputOutputColumnPair("_dU21", "_dU21")
,new InputOutputColumnPair("_dU22", "_dU22")
,new InputOutputColumnPair("_dU23", "_dU23")
,new InputOutputColumnPair("HT0", "HT0")
,new InputOutputColumnPair("HT1", "HT1")
,new InputOutputColumnPair("HT2", "HT2")
,new InputOutputColumnPair("HT3", "HT3")
,new InputOutputColumnPair("HT4", "HT4")
,new InputOutputColumnPair("HT5", "HT5")
,new InputOutputColumnPair("HT6", "HT6")
,new InputOutputColumnPair("HT7", "HT7")
,new InputOutputColumnPair("HT8", "HT8")
,new InputOutputColumnPair("HT9", "HT9")
,new InputOutputColumnPair("HT10", "HT10")
,new InputOutputColumnPair("HT11", "HT11")
,new InputOutputColumnPair("HT12", "HT12")
,new InputOutputColumnPair("HT13", "HT13")
,new InputOutputColumnPair("HT14", "HT14")
,new InputOutputColumnPair("HT15", "HT15")
,new InputOutputColumnPair("WHT0", "WHT0")
,new InputOutputColumnPair("WHT1", "WHT1")
,new InputOutputColumnPair("WHT2", "WHT2")
,new InputOutputColumnPair("WHT3", "WHT3")
,new InputOutputColumnPair("WHT4", "WHT4")
,new InputOutputColumnPair("WHT5", "WHT5")
,new InputOutputColumnPair("WHT6", "WHT6")
,new InputOutputColumnPair("WHT7", "WHT7")
,new InputOutputColumnPair("WHT8", "WHT8")
,new InputOutputColumnPair("WHT9", "WHT9")
,new InputOutputColumnPair("WHT10", "WHT10")
,new InputOutputColumnPair("WHT11", "WHT11")
,new InputOutputColumnPair("WHT12", "WHT12")
,new InputOutputColumnPair("WHT13", "WHT13")
,new InputOutputColumnPair("WHT14", "WHT14")
,new InputOutputColumnPair("WHT15", "WHT15")
                }).Append(mlContext.Transforms.Concatenate("Features", new[] {
                    "AnzPuls"
,"ImpPhase0"
,"ImpPhase1"
,"ImpPhase2"
,"ImpPhase3"
,"ImpPhase4"
,"ImpPhase5"
,"ImpPhase6"
,"ImpPhase7"
,"deltaT0"
,"deltaT1"
,"deltaT2"
,"deltaT3"
,"deltaT4"
,"deltaT5"
,"deltaT6"
,"deltaT7"
,"ImpPeri0"
,"ImpPeri1"
,"ImpPeri2"
,"ImpPeri3"
,"ImpPeri4"
,"ImpPeri5"
,"ImpPeri6"
,"ImpPeri7"
,"Mittelwert"
,"Streuung"
,"Anz_Pos_Half"
,"Anz_Neg_Half"
,"Furier0"
,"Furier1"
,"Furier2"
,"Furier3"
,"Furier4"
,"Furier5"
,"Furier6"
,"Furier7"
,"Furier8"
,"Furier9"
,"Furier10"
,"Furier11"
,"Furier12"
,"Furier13"
,"Furier14"
,"Furier15"
,"Furier16"
,"Furier17"
,"Furier18"
,"Furier19"
,"Furier20"
,"Furier21"
,"Furier22"
,"Furier23"
,"_dU_dPhi0"
,"_dU_dPhi1"
,"_dU_dPhi2"
,"_dU_dPhi3"
,"_dU_dPhi4"
,"_dU_dPhi5"
,"_dU_dPhi6"
,"_dU_dPhi7"
,"_dU_dPhi8"
,"_dU_dPhi9"
,"_dU_dPhi10"
,"_dU_dPhi11"
,"_dU_dPhi12"
,"_dU_dPhi13"
,"_dU_dPhi14"
,"_dU_dPhi15"
,"_dU_dPhi16"
,"_dU_dPhi17"
,"_dU_dPhi18"
,"_dU_dPhi19"
,"_dU_dPhi20"
,"_dU_dPhi21"
,"_dU_dPhi22"
,"_dU_dPhi23"
,"_dU0"
,"_dU1"
,"_dU2"
,"_dU3"
,"_dU4"
,"_dU5"
,"_dU6"
,"_dU7"
,"_dU8"
,"_dU9"
,"_dU10"
,"_dU11"
,"_dU12"
,"_dU13"
,"_dU14"
,"_dU15"
,"_dU16"
,"_dU17"
,"_dU18"
,"_dU19"
,"_dU20"
,"_dU21"
,"_dU22"
,"_dU23"
,"HT0"
,"HT1"
,"HT2"
,"HT3"
,"HT4"
,"HT5"
,"HT6"
,"HT7"
,"HT8"
,"HT9"
,"HT10"
,"HT11"
,"HT12"
,"HT13"
,"HT14"
,"HT15"
,"WHT0"
,"WHT1"
,"WHT2"
,"WHT3"
,"WHT4"
,"WHT5"
,"WHT6"
,"WHT7"
,"WHT8"
,"WHT9"
,"WHT10"
,"WHT11"
,"WHT12"
,"WHT13"
,"WHT14"
,"WHT15"
,})).Append(mlContext.Transforms.NormalizeMinMax(outputColumnName: "Features", inputColumnName: "Features", 1000000000, fixZero: true))
                .Append(mlContext.Regression.Trainers.FastTree(
       new Microsoft.ML.Trainers.FastTree.FastTreeRegressionTrainer.Options
       {
           NumberOfLeaves = 256,
           MinimumExampleCountPerLeaf = 17,
           NumberOfTrees = 44,
           MaximumBinCountPerFeature = 280,
           FeatureFraction = 0.99999999,
           LearningRate = 0.0635367753468017,
           LabelColumnName = "U_level",
           FeatureColumnName = "Features"
       }));//0.86
            }
            else
            {
                // Any string not matched by the seven branches ends up here. The box names the
                // rejected value, and because a message box is modal, the call does not return
                // until the user closes it. By this point translateNameToModel has already
                // accepted the name and the .zip check has passed, so this branch covers names the
                // lookup knows but this chain does not; the CSV has also already been read.
                System.Windows.MessageBox.Show("Failure Type not recognized : " + Failure_Type);
                // Returning here skips training entirely, so no model file is written and myCanvas
                // keeps the output of any previous run.
                return;
            }

            // Only the exact value 1 selects fit-and-save; 0, 2, negative values and every other
            // int take the cross-validation branch, which never writes a model file.
            if (mode == 1)// Train, save model
            {
                // Fit passes over all loaded rows once per stage, learning the fill values, the
                // per-slot scaling ranges and finally the regressor, and returns a chained
                // transformer that reapplies the same steps to new data. This is usually the
                // slowest call in the method, and it runs on the calling thread.
                var model = estimatorWithHyperparameters.Fit(trainingDataView);
                // A new ModelHandler is made for this one save; the code here keeps no reference
                // to it after the call returns.
                var saver = new ModelHandler();
                // Writes the fitted chain to ModelName, the .zip path obtained from the lookup.
                // The loaded data view is passed along with the model; what SaveModel does with it
                // is decided inside ModelHandler.
                saver.SaveModel(model, ModelName, trainingDataView);
                // Runs the fitted chain over the same rows it was trained on, adding a Score
                // column that holds each row's predicted U_level. No rows are held back here, so
                // the metrics that follow describe how closely the model fits its own training
                // data; held-out figures come only from the cross-validation branch.
                var testdataview = model.Transform(trainingDataView);
                // Compares Score with U_level row by row. Three rows with labels 10, 20, 30 and
                // scores 12, 18, 30 give errors 2, -2, 0, so MeanAbsoluteError is 4/3 ≈ 1.333 and
                // MeanSquaredError is 8/3 ≈ 2.667. The labels' squared distances from their mean
                // 20 sum to 200, so RSquared is 1 - 8/200 = 0.96.
                var metrics = mlContext.Regression.Evaluate(testdataview, labelColumnName: "U_level", scoreColumnName: "Score");
                // Invoke runs the lambda on the thread that owns the window and waits until it has
                // finished, because WPF controls such as myCanvas may only be changed from their
                // owning thread. The lambda reads metrics, ModelName and Failure_Type from this
                // method through the closure.
                Dispatcher.Invoke(() =>
                {
                    // ActualWidth and ActualHeight are the laid-out size; before the canvas has
                    // gone through layout both are 0, which would put every label at the top-left
                    // corner. All positions below are fractions of these two values: on an 800 ×
                    // 600 canvas the first label sits at (80, 30) and the value column at x = 480.
                    double Canvas_Width = myCanvas.ActualWidth;
                    // The vertical fractions used below, 0.05, 0.1, 0.2, 0.3, 0.4, 0.5 and 0.6,
                    // give seven text rows; at 600 pixels high they are 30, 60, 120, 180, 240, 300
                    // and 360 from the top.
                    double Canvas_Height = myCanvas.ActualHeight;
                    // Clearing removes the labels of any previous run; without it, the new text
                    // would be drawn over old text at the same positions.
                    myCanvas.Children.Clear();

                    // The heading is placed at 10% across and 5% down. Each DrawLabel call
                    // receives an x position, a y position, the text, a number that is 24 or 16,
                    // and the target canvas; the text strings appear on screen exactly as written.
                    DrawLabel(.1d * Canvas_Width, .05d * Canvas_Height, "Traing Data have been succesfully fitted to model ans saved to:", 24d, myCanvas);
                    // The full model path returned by the lookup, which is also where SaveModel
                    // has just written the fitted chain.
                    DrawLabel(.1d * Canvas_Width, .1d * Canvas_Height, ModelName, 24d, myCanvas);
                    // The failure type sits 20% down, leaving the 15% position empty between it
                    // and the path above.
                    DrawLabel(.1d * Canvas_Width, .2d * Canvas_Height, Failure_Type, 24d, myCanvas);
                    // From this row on, names are placed at 40% across and their values at 60%, so
                    // each metric and its number form two aligned columns.
                    DrawLabel(.4d * Canvas_Width, .3d * Canvas_Height, " Qualety :", 24d, myCanvas);
                    // Row at 40% down; its value is drawn on the same row by the next call.
                    DrawLabel(.4d * Canvas_Width, .4d * Canvas_Height, " RSquared :", 16d, myCanvas);
                    // N3 rounds to three decimals with the current culture's separators: 0.97153
                    // shows as 0.972. RSquared can also be negative when the model does worse than
                    // always predicting the mean label; -0.25 would show as -0.250.
                    DrawLabel(.6d * Canvas_Width, .4d * Canvas_Height, metrics.RSquared.ToString("N3"), 16d, myCanvas);
                    // Row at 50% down for the squared error, drawn with the same number 16 as the
                    // RSquared row above.
                    DrawLabel(.4d * Canvas_Width, .5d * Canvas_Height, " MeanSquaredError :", 16d, myCanvas);
                    // MeanSquaredError is in squared label units, so it can be large even when
                    // typical errors look small. N3 adds group separators, so 12345.6789 appears
                    // as 12,345.679 under an English culture.
                    DrawLabel(.6d * Canvas_Width, .5d * Canvas_Height, metrics.MeanSquaredError.ToString("N3"), 16d, myCanvas);
                    // Row at 60% down, drawn with 24 rather than 16 like the heading rows.
                    DrawLabel(.4d * Canvas_Width, .6d * Canvas_Height, " MeanAbsoluteError :", 24d, myCanvas);
                    // MeanAbsoluteError uses the same units as U_level: a value of 0.500 means the
                    // predictions on the training rows are off by half a label unit on average.
                    DrawLabel(.6d * Canvas_Width, .6d * Canvas_Height, metrics.MeanAbsoluteError.ToString("N3"), 24d, myCanvas);
                });
            }
            else
            {
                // CrossValidate splits the rows into 5 folds and, for each fold, fits a fresh copy
                // of the whole pipeline on the other four and scores the held-out one, so every
                // row is scored exactly once by a model that did not see it. With 1,000 rows each
                // fold trains on about 800 and tests on about 200. The label column is named again
                // here because CrossValidate evaluates with it. The five fitted models come back
                // inside the results but are not kept, and nothing is saved.
                var cvResults = mlContext.Regression.CrossValidate(trainingDataView, estimatorWithHyperparameters, 5, "U_level");                //see also microsofts example https://github.com/dotnet/machinelearning-samples/blob/main/samples/csharp/getting-started/MAMLCrossValidation/MAMLCrossValidation/Program.cs
                // Select is lazy, so each Average below walks the five results again. The sequence
                // always holds one entry per fold, so Average never sees an empty sequence.
                var metrics = cvResults.Select(r => r.Metrics);

                // Console output gives a short text summary; the canvas below shows the same
                // averages together with MeanSquaredError.
                Console.WriteLine($"Average Data");
                // The format 0.0000 prints four decimals, so an average MAE of 1.23456 becomes
                // 1.2346. The second figure printed is the mean RSquared over the five folds.
                Console.WriteLine($"metrics.MeanAbsoluteError: {metrics.Average(x => x.MeanAbsoluteError):0.0000}, " + $"MacroAccuracy: {metrics.Average(x => x.RSquared):0.0000}");
                // As in the fit branch, drawing is marshalled to the UI thread and Invoke waits
                // for it, so the method returns only after the canvas shows the new figures.
                Dispatcher.Invoke(() =>
                {
                    // Removes the labels of any previous run so the cross-validation text does not
                    // overlap earlier output.
                    myCanvas.Children.Clear();

                    // Same fractional layout as the fit branch, but with no success heading, so
                    // the first row here is at 10% down.
                    double Canvas_Width = myCanvas.ActualWidth;
                    // Height again converts the fractions 0.1 to 0.5 into pixel rows: 60 to 300 on
                    // a 600-pixel canvas.
                    double Canvas_Height = myCanvas.ActualHeight;
                    // The model path is shown although nothing is written to it in this branch; it
                    // identifies which configuration was validated.
                    DrawLabel(.1d * Canvas_Width, .1d * Canvas_Height, ModelName, 24d, myCanvas);
                    // The failure type shares its row, 20% down, with the cross-validation heading
                    // placed to its right.
                    DrawLabel(.1d * Canvas_Width, .2d * Canvas_Height, Failure_Type, 24d, myCanvas);
                    // Heading placed at 40% across on the same row as the failure type.
                    DrawLabel(.4d * Canvas_Width, .2d * Canvas_Height, " Crossvalidation :", 24d, myCanvas);
                    // This is a fixed string; it describes the run only while the fold count
                    // passed to CrossValidate stays 5. Each fold holds out one fifth of the rows,
                    // which gives the 80/20 split.
                    DrawLabel(.6d * Canvas_Width, .2d * Canvas_Height, " 5 times 80/20%", 24d, myCanvas);
                    // Row at 30% down for the averaged R².
                    DrawLabel(.4d * Canvas_Width, .3d * Canvas_Height, " RSquared) :", 16d, myCanvas);
                    // This is the mean of the five fold values, not one R² over all rows pooled:
                    // folds scoring 0.9, 0.8, 0.85, 0.95 and 0.75 sum to 4.25 and show as 0.850.
                    DrawLabel(.6d * Canvas_Width, .3d * Canvas_Height, metrics.Average(x => x.RSquared).ToString("N3"), 16d, myCanvas);
                    // Row at 40% down for the averaged squared error.
                    DrawLabel(.4d * Canvas_Width, .4d * Canvas_Height, " MeanSquaredError :", 16d, myCanvas);
                    // Fold MSEs of 4, 6, 5, 5 and 10 sum to 30 and show as 6.000; because errors
                    // are squared, a single fold with unusual rows moves this figure more than it
                    // moves MAE.
                    DrawLabel(.6d * Canvas_Width, .4d * Canvas_Height, metrics.Average(x => x.MeanSquaredError).ToString("N3"), 16d, myCanvas);
                    // Row at 50% down, drawn with 24 like the headings, matching the fit branch's
                    // MAE row.
                    DrawLabel(.4d * Canvas_Width, .5d * Canvas_Height, " MeanAbsoluteError :", 24d, myCanvas);
                    // The average MAE over the five folds, in label units. It is the same quantity
                    // printed to the console above, shown here with three decimals instead of
                    // four.
                    DrawLabel(.6d * Canvas_Width, .5d * Canvas_Height, metrics.Average(x => x.MeanAbsoluteError).ToString("N3"), 24d, myCanvas);
                });
            }
        }
    }
}
