/*
 * Part of the Classification window that turns one measured pattern into an ML.NET input record
 * and stores or loads trained models. ModelHandler wraps a single MLContext: it saves a
 * transformer together with the schema of its training data, and it loads both back. copyFeatures
 * reads the row selected by stufe from the te_muster arrays into an InputModel. It divides
 * count-like features by that row's pulse count and copies the coefficient arrays as floats.
 * copyFeatures_Voltage does the same for row 0 into an InputModel_Voltage but writes zeros for the
 * HT and WHT blocks, and Set_HT_WHT_null applies those zeros to an InputModel.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.ML.Data;
using Microsoft.Data.Analysis;
using Microsoft.ML;
using static Teddy.Classification;
using System.Management;


namespace Teddy
{
    public partial class Classification : Window
    {

        /// <summary>
        /// Both file names are relative to the Data folder beside the executable, where the
        /// constructor joins them.
        /// </summary>
        public static string modelFile = @"myTrainedModel.zip";
        public static string traingDataFile =  "Alle Merkmale 8 Klassen Normalized.csv";



        /// <summary>
        /// Thin wrapper over MLContext model persistence. The schema that SaveModel writes is what
        /// LoadModel hands back through its out parameter, so data fed to a loaded model must match
        /// the layout it was saved with.
        /// </summary>
        public class ModelHandler
        {
            /// <summary>
            /// Created once per handler in the constructor and reused for every save and load;
            /// readonly prevents reassigning it after construction.
            /// </summary>
            private readonly MLContext mlContext;

            public ModelHandler()
            {
                this.mlContext = new MLContext();
            }

            /// <summary>
            /// Save the model into the .zip file
            /// </summary>
            /// <param name="model">The given model</param>
            /// <param name="modelPath">The file to save to.</param>
            public void SaveModel(ITransformer model, string modelPath, IDataView trainingData)
            {
                // The input schema stored in the zip comes from trainingData, not from the model.
                // Passing a view other than the one the model was fitted on, or one with identical
                // columns, stores a schema that does not describe the model's input.
                mlContext.Model.Save(model, trainingData.Schema, modelPath);
                // Printed only after Save returns, so the message appears only when writing
                // finished without an exception.
                Console.WriteLine($" Model saved to: {modelPath}");
            }

            /// <summary>
            /// Load the model to fit the data.
            /// </summary>
            /// <param name="modelPath">The file to load the model from.</param>
            /// <param name="schema">the schema of the model.</param>
            public ITransformer LoadModel(string modelPath, out DataViewSchema schema)
            {
                // Load returns the transformer and fills schema with the input schema stored by
                // SaveModel. That schema describes the columns data must have before the returned
                // transformer can be applied to it.
                var model = mlContext.Model.Load(modelPath, out schema);
                Console.WriteLine($" Model loaded from: {modelPath}");
                return model;
            }

        }

        /// <summary>
        /// Fills the features of f from row stufe of te_muster, so stufe must be a valid first
        /// index of every array read here. Three kinds of value are produced: per-pulse ratios, a
        /// ratio of Streuung to Mittelwert, and coefficients cast to float without scaling.
        /// </summary>
        private void copyFeatures(InputModel f, int stufe)
        {
            // The pulse count is itself the divisor for the ratios below, so its normalized value
            // is always val / val = 1 and is stored directly.
            f.AnzPuls = 1;
            // Read once as float so every division below is floating point. A row with zero pulses
            // makes those divisions give NaN (0/0) or infinity instead of throwing.
            float val = te_muster.AnzPuls[stufe];
            // Phase counts become shares of all pulses in the row. With AnzPuls[stufe] = 200 and
            // ImpPhase[stufe, 3] = 50, ImpPhase3 becomes 50 / 200 = 0.25. Eight entries, indices 0
            // to 7, are read.
            f.ImpPhase0 = 1f * te_muster.ImpPhase[stufe, 0] / val;
            f.ImpPhase1 = 1f * te_muster.ImpPhase[stufe, 1] / val;
            f.ImpPhase2 = 1f * te_muster.ImpPhase[stufe, 2] / val;
            f.ImpPhase3 = 1f * te_muster.ImpPhase[stufe, 3] / val;
            f.ImpPhase4 = 1f * te_muster.ImpPhase[stufe, 4] / val;
            f.ImpPhase5 = 1f * te_muster.ImpPhase[stufe, 5] / val;
            f.ImpPhase6 = 1f * te_muster.ImpPhase[stufe, 6] / val;
            f.ImpPhase7 = 1f * te_muster.ImpPhase[stufe, 7] / val;
                                   
            // Same per-pulse scaling as the ImpPhase block, over indices 0 to 7 of deltaT.
            f.DeltaT0 = 1f * te_muster.deltaT[stufe, 0] / val;
            f.DeltaT1 = 1f * te_muster.deltaT[stufe, 1] / val;
            f.DeltaT2 = 1f * te_muster.deltaT[stufe, 2] / val;
            f.DeltaT3 = 1f * te_muster.deltaT[stufe, 3] / val;
            f.DeltaT4 = 1f * te_muster.deltaT[stufe, 4] / val;
            f.DeltaT5 = 1f * te_muster.deltaT[stufe, 5] / val;
            f.DeltaT6 = 1f * te_muster.deltaT[stufe, 6] / val;
            f.DeltaT7 = 1f * te_muster.deltaT[stufe, 7] / val;
                                   
            // Same per-pulse scaling again, over ImpPeri indices 0 to 7.
            f.ImpPeri0 = 1f * te_muster.ImpPeri[stufe, 0] / val;
            f.ImpPeri1 = 1f * te_muster.ImpPeri[stufe, 1] / val;
            f.ImpPeri2 = 1f * te_muster.ImpPeri[stufe, 2] / val;
            f.ImpPeri3 = 1f * te_muster.ImpPeri[stufe, 3] / val;
            f.ImpPeri4 = 1f * te_muster.ImpPeri[stufe, 4] / val;
            f.ImpPeri5 = 1f * te_muster.ImpPeri[stufe, 5] / val;
            f.ImpPeri6 = 1f * te_muster.ImpPeri[stufe, 6] / val;
            f.ImpPeri7 = 1f * te_muster.ImpPeri[stufe, 7] / val;

            // As with AnzPuls, Mittelwert is the divisor of the next line, so its normalized value
            // is fixed at 1.
            f.Mittelwert = 1;
            // Streuung is expressed relative to Mittelwert. The 1f factor makes the division
            // floating point even when both operands are integral, so Streuung 3 with Mittelwert
            // 12 gives 0.25 rather than 0. A zero Mittelwert yields infinity or NaN here.
            f.Streuung = 1f * te_muster.Streuung[stufe] / te_muster.Mittelwert[stufe];



            // The pulse counts for the positive and negative half are likewise divided by the
            // row's total pulse count; for example, 120 of 200 gives 0.6.
            f.Anz_Pos_Half = 1f * te_muster.PD_pulses_pos_half[stufe] / val;
            f.Anz_Neg_Half = 1f * te_muster.PD_pulses_neg_half[stufe] / val;

            // Coefficients are copied unscaled, and the explicit cast narrows each to float.
            // Twenty-four values, indices 0 to 23, are read, so the second dimension of koeff_fur
            // must hold at least 24.
            f.Furier0 = (float)te_muster.koeff_fur[stufe, 0];
            f.Furier1 = (float)te_muster.koeff_fur[stufe, 1];
            f.Furier2 = (float)te_muster.koeff_fur[stufe, 2];
            f.Furier3 = (float)te_muster.koeff_fur[stufe, 3];
            f.Furier4 = (float)te_muster.koeff_fur[stufe, 4];
            f.Furier5 = (float)te_muster.koeff_fur[stufe, 5];
            f.Furier6 = (float)te_muster.koeff_fur[stufe, 6];
            f.Furier7 = (float)te_muster.koeff_fur[stufe, 7];
            f.Furier8 = (float)te_muster.koeff_fur[stufe, 8];
            f.Furier9 = (float)te_muster.koeff_fur[stufe, 9];
            f.Furier10 = (float)te_muster.koeff_fur[stufe, 10];
            f.Furier11 = (float)te_muster.koeff_fur[stufe, 11];
            f.Furier12 = (float)te_muster.koeff_fur[stufe, 12];
            f.Furier13 = (float)te_muster.koeff_fur[stufe, 13];
            f.Furier14 = (float)te_muster.koeff_fur[stufe, 14];
            f.Furier15 = (float)te_muster.koeff_fur[stufe, 15];
            f.Furier16 = (float)te_muster.koeff_fur[stufe, 16];
            f.Furier17 = (float)te_muster.koeff_fur[stufe, 17];
            f.Furier18 = (float)te_muster.koeff_fur[stufe, 18];
            f.Furier19 = (float)te_muster.koeff_fur[stufe, 19];
            f.Furier20 = (float)te_muster.koeff_fur[stufe, 20];
            f.Furier21 = (float)te_muster.koeff_fur[stufe, 21];
            f.Furier22 = (float)te_muster.koeff_fur[stufe, 22];
            f.Furier23 = (float)te_muster.koeff_fur[stufe, 23];


            // Twenty-four unscaled coefficients from koeff_dU_dPhi, indices 0 to 23, go into the
            // fields with the double-underscore prefix.
            f.__dU_dPhi0 = (float)te_muster.koeff_dU_dPhi[stufe, 0];
            f.__dU_dPhi1 = (float)te_muster.koeff_dU_dPhi[stufe, 1];
            f.__dU_dPhi2 = (float)te_muster.koeff_dU_dPhi[stufe, 2];
            f.__dU_dPhi3 = (float)te_muster.koeff_dU_dPhi[stufe, 3];
            f.__dU_dPhi4 = (float)te_muster.koeff_dU_dPhi[stufe, 4];
            f.__dU_dPhi5 = (float)te_muster.koeff_dU_dPhi[stufe, 5];
            f.__dU_dPhi6 = (float)te_muster.koeff_dU_dPhi[stufe, 6];
            f.__dU_dPhi7 = (float)te_muster.koeff_dU_dPhi[stufe, 7];
            f.__dU_dPhi8 = (float)te_muster.koeff_dU_dPhi[stufe, 8];
            f.__dU_dPhi9 = (float)te_muster.koeff_dU_dPhi[stufe, 9];
            f.__dU_dPhi10 = (float)te_muster.koeff_dU_dPhi[stufe, 10];
            f.__dU_dPhi11 = (float)te_muster.koeff_dU_dPhi[stufe, 11];
            f.__dU_dPhi12 = (float)te_muster.koeff_dU_dPhi[stufe, 12];
            f.__dU_dPhi13 = (float)te_muster.koeff_dU_dPhi[stufe, 13];
            f.__dU_dPhi14 = (float)te_muster.koeff_dU_dPhi[stufe, 14];
            f.__dU_dPhi15 = (float)te_muster.koeff_dU_dPhi[stufe, 15];
            f.__dU_dPhi16 = (float)te_muster.koeff_dU_dPhi[stufe, 16];
            f.__dU_dPhi17 = (float)te_muster.koeff_dU_dPhi[stufe, 17];
            f.__dU_dPhi18 = (float)te_muster.koeff_dU_dPhi[stufe, 18];
            f.__dU_dPhi19 = (float)te_muster.koeff_dU_dPhi[stufe, 19];
            f.__dU_dPhi20 = (float)te_muster.koeff_dU_dPhi[stufe, 20];
            f.__dU_dPhi21 = (float)te_muster.koeff_dU_dPhi[stufe, 21];
            f.__dU_dPhi22 = (float)te_muster.koeff_dU_dPhi[stufe, 22];
            f.__dU_dPhi23 = (float)te_muster.koeff_dU_dPhi[stufe, 23];

            // Twenty-four unscaled coefficients from koeff_dU, indices 0 to 23.
            f.__dU0 = (float)te_muster.koeff_dU[stufe, 0];
            f.__dU1 = (float)te_muster.koeff_dU[stufe, 1];
            f.__dU2 = (float)te_muster.koeff_dU[stufe, 2];
            f.__dU3 = (float)te_muster.koeff_dU[stufe, 3];
            f.__dU4 = (float)te_muster.koeff_dU[stufe, 4];
            f.__dU5 = (float)te_muster.koeff_dU[stufe, 5];
            f.__dU6 = (float)te_muster.koeff_dU[stufe, 6];
            f.__dU7 = (float)te_muster.koeff_dU[stufe, 7];
            f.__dU8 = (float)te_muster.koeff_dU[stufe, 8];
            f.__dU9 = (float)te_muster.koeff_dU[stufe, 9];
            f.__dU10 = (float)te_muster.koeff_dU[stufe, 10];
            f.__dU11 = (float)te_muster.koeff_dU[stufe, 11];
            f.__dU12 = (float)te_muster.koeff_dU[stufe, 12];
            f.__dU13 = (float)te_muster.koeff_dU[stufe, 13];
            f.__dU14 = (float)te_muster.koeff_dU[stufe, 14];
            f.__dU15 = (float)te_muster.koeff_dU[stufe, 15];
            f.__dU16 = (float)te_muster.koeff_dU[stufe, 16];
            f.__dU17 = (float)te_muster.koeff_dU[stufe, 17];
            f.__dU18 = (float)te_muster.koeff_dU[stufe, 18];
            f.__dU19 = (float)te_muster.koeff_dU[stufe, 19];
            f.__dU20 = (float)te_muster.koeff_dU[stufe, 20];
            f.__dU21 = (float)te_muster.koeff_dU[stufe, 21];
            f.__dU22 = (float)te_muster.koeff_dU[stufe, 22];
            f.__dU23 = (float)te_muster.koeff_dU[stufe, 23];

            // The HT block has only sixteen values, indices 0 to 15. copyFeatures_Voltage and
            // Set_HT_WHT_null write zeros into these same fields instead.
            f.HT0 = (float)te_muster.koeff_ht[stufe, 0];
            f.HT1 = (float)te_muster.koeff_ht[stufe, 1];
            f.HT2 = (float)te_muster.koeff_ht[stufe, 2];
            f.HT3 = (float)te_muster.koeff_ht[stufe, 3];
            f.HT4 = (float)te_muster.koeff_ht[stufe, 4];
            f.HT5 = (float)te_muster.koeff_ht[stufe, 5];
            f.HT6 = (float)te_muster.koeff_ht[stufe, 6];
            f.HT7 = (float)te_muster.koeff_ht[stufe, 7];
            f.HT8 = (float)te_muster.koeff_ht[stufe, 8];
            f.HT9 = (float)te_muster.koeff_ht[stufe, 9];
            f.HT10 = (float)te_muster.koeff_ht[stufe, 10];
            f.HT11 = (float)te_muster.koeff_ht[stufe, 11];
            f.HT12 = (float)te_muster.koeff_ht[stufe, 12];
            f.HT13 = (float)te_muster.koeff_ht[stufe, 13];
            f.HT14 = (float)te_muster.koeff_ht[stufe, 14];
            f.HT15 = (float)te_muster.koeff_ht[stufe, 15];

            // Sixteen unscaled values from koeff_wht, indices 0 to 15, the last block read from
            // te_muster.
            f.WHT0 = (float)te_muster.koeff_wht[stufe, 0];
            f.WHT1 = (float)te_muster.koeff_wht[stufe, 1];
            f.WHT2 = (float)te_muster.koeff_wht[stufe, 2];
            f.WHT3 = (float)te_muster.koeff_wht[stufe, 3];
            f.WHT4 = (float)te_muster.koeff_wht[stufe, 4];
            f.WHT5 = (float)te_muster.koeff_wht[stufe, 5];
            f.WHT6 = (float)te_muster.koeff_wht[stufe, 6];
            f.WHT7 = (float)te_muster.koeff_wht[stufe, 7];
            f.WHT8 = (float)te_muster.koeff_wht[stufe, 8];
            f.WHT9 = (float)te_muster.koeff_wht[stufe, 9];
            f.WHT10 = (float)te_muster.koeff_wht[stufe, 10];
            f.WHT11 = (float)te_muster.koeff_wht[stufe, 11];
            f.WHT12 = (float)te_muster.koeff_wht[stufe, 12];
            f.WHT13 = (float)te_muster.koeff_wht[stufe, 13];
            f.WHT14 = (float)te_muster.koeff_wht[stufe, 14];
            f.WHT15 = (float)te_muster.koeff_wht[stufe, 15];

        }

        /// <summary>
        /// Builds the record for an InputModel_Voltage from the first row of te_muster only.
        /// Features up to the dU block are derived exactly as in copyFeatures, while the HT and WHT
        /// features are filled with zeros instead of being read.
        /// </summary>
        private void copyFeatures_Voltage(InputModel_Voltage f)
        {
            // Fixed to row 0, so unlike copyFeatures the caller cannot choose the row.
            int stufe = 0;
            f.AnzPuls = 1;
            // Same divisor as in copyFeatures; a zero pulse count in row 0 gives NaN or infinity
            // in the ratios below.
            float val = te_muster.AnzPuls[stufe];
            f.ImpPhase0 = 1f * te_muster.ImpPhase[stufe, 0] / val;
            f.ImpPhase1 = 1f * te_muster.ImpPhase[stufe, 1] / val;
            f.ImpPhase2 = 1f * te_muster.ImpPhase[stufe, 2] / val;
            f.ImpPhase3 = 1f * te_muster.ImpPhase[stufe, 3] / val;
            f.ImpPhase4 = 1f * te_muster.ImpPhase[stufe, 4] / val;
            f.ImpPhase5 = 1f * te_muster.ImpPhase[stufe, 5] / val;
            f.ImpPhase6 = 1f * te_muster.ImpPhase[stufe, 6] / val;
            f.ImpPhase7 = 1f * te_muster.ImpPhase[stufe, 7] / val;

            f.DeltaT0 = 1f * te_muster.deltaT[stufe, 0] / val;
            f.DeltaT1 = 1f * te_muster.deltaT[stufe, 1] / val;
            f.DeltaT2 = 1f * te_muster.deltaT[stufe, 2] / val;
            f.DeltaT3 = 1f * te_muster.deltaT[stufe, 3] / val;
            f.DeltaT4 = 1f * te_muster.deltaT[stufe, 4] / val;
            f.DeltaT5 = 1f * te_muster.deltaT[stufe, 5] / val;
            f.DeltaT6 = 1f * te_muster.deltaT[stufe, 6] / val;
            f.DeltaT7 = 1f * te_muster.deltaT[stufe, 7] / val;

            f.ImpPeri0 = 1f * te_muster.ImpPeri[stufe, 0] / val;
            f.ImpPeri1 = 1f * te_muster.ImpPeri[stufe, 1] / val;
            f.ImpPeri2 = 1f * te_muster.ImpPeri[stufe, 2] / val;
            f.ImpPeri3 = 1f * te_muster.ImpPeri[stufe, 3] / val;
            f.ImpPeri4 = 1f * te_muster.ImpPeri[stufe, 4] / val;
            f.ImpPeri5 = 1f * te_muster.ImpPeri[stufe, 5] / val;
            f.ImpPeri6 = 1f * te_muster.ImpPeri[stufe, 6] / val;
            f.ImpPeri7 = 1f * te_muster.ImpPeri[stufe, 7] / val;
            f.Mittelwert = 1;
            // Same ratio as copyFeatures: Streuung over Mittelwert of row 0, with Mittelwert
            // itself fixed at 1 on the line above.
            f.Streuung = 1f * te_muster.Streuung[stufe] / te_muster.Mittelwert[stufe];

            f.Anz_Pos_Half = 1f * te_muster.PD_pulses_pos_half[stufe] / val;
            f.Anz_Neg_Half = 1f * te_muster.PD_pulses_neg_half[stufe] / val;


            // From here the three 24-entry coefficient blocks are copied unscaled, matching
            // copyFeatures index for index.
            f.Furier0 = (float)te_muster.koeff_fur[stufe, 0];
            f.Furier1 = (float)te_muster.koeff_fur[stufe, 1];
            f.Furier2 = (float)te_muster.koeff_fur[stufe, 2];
            f.Furier3 = (float)te_muster.koeff_fur[stufe, 3];
            f.Furier4 = (float)te_muster.koeff_fur[stufe, 4];
            f.Furier5 = (float)te_muster.koeff_fur[stufe, 5];
            f.Furier6 = (float)te_muster.koeff_fur[stufe, 6];
            f.Furier7 = (float)te_muster.koeff_fur[stufe, 7];
            f.Furier8 = (float)te_muster.koeff_fur[stufe, 8];
            f.Furier9 = (float)te_muster.koeff_fur[stufe, 9];
            f.Furier10 = (float)te_muster.koeff_fur[stufe, 10];
            f.Furier11 = (float)te_muster.koeff_fur[stufe, 11];
            f.Furier12 = (float)te_muster.koeff_fur[stufe, 12];
            f.Furier13 = (float)te_muster.koeff_fur[stufe, 13];
            f.Furier14 = (float)te_muster.koeff_fur[stufe, 14];
            f.Furier15 = (float)te_muster.koeff_fur[stufe, 15];
            f.Furier16 = (float)te_muster.koeff_fur[stufe, 16];
            f.Furier17 = (float)te_muster.koeff_fur[stufe, 17];
            f.Furier18 = (float)te_muster.koeff_fur[stufe, 18];
            f.Furier19 = (float)te_muster.koeff_fur[stufe, 19];
            f.Furier20 = (float)te_muster.koeff_fur[stufe, 20];
            f.Furier21 = (float)te_muster.koeff_fur[stufe, 21];
            f.Furier22 = (float)te_muster.koeff_fur[stufe, 22];
            f.Furier23 = (float)te_muster.koeff_fur[stufe, 23];


            f.__dU_dPhi0 = (float)te_muster.koeff_dU_dPhi[stufe, 0];
            f.__dU_dPhi1 = (float)te_muster.koeff_dU_dPhi[stufe, 1];
            f.__dU_dPhi2 = (float)te_muster.koeff_dU_dPhi[stufe, 2];
            f.__dU_dPhi3 = (float)te_muster.koeff_dU_dPhi[stufe, 3];
            f.__dU_dPhi4 = (float)te_muster.koeff_dU_dPhi[stufe, 4];
            f.__dU_dPhi5 = (float)te_muster.koeff_dU_dPhi[stufe, 5];
            f.__dU_dPhi6 = (float)te_muster.koeff_dU_dPhi[stufe, 6];
            f.__dU_dPhi7 = (float)te_muster.koeff_dU_dPhi[stufe, 7];
            f.__dU_dPhi8 = (float)te_muster.koeff_dU_dPhi[stufe, 8];
            f.__dU_dPhi9 = (float)te_muster.koeff_dU_dPhi[stufe, 9];
            f.__dU_dPhi10 = (float)te_muster.koeff_dU_dPhi[stufe, 10];
            f.__dU_dPhi11 = (float)te_muster.koeff_dU_dPhi[stufe, 11];
            f.__dU_dPhi12 = (float)te_muster.koeff_dU_dPhi[stufe, 12];
            f.__dU_dPhi13 = (float)te_muster.koeff_dU_dPhi[stufe, 13];
            f.__dU_dPhi14 = (float)te_muster.koeff_dU_dPhi[stufe, 14];
            f.__dU_dPhi15 = (float)te_muster.koeff_dU_dPhi[stufe, 15];
            f.__dU_dPhi16 = (float)te_muster.koeff_dU_dPhi[stufe, 16];
            f.__dU_dPhi17 = (float)te_muster.koeff_dU_dPhi[stufe, 17];
            f.__dU_dPhi18 = (float)te_muster.koeff_dU_dPhi[stufe, 18];
            f.__dU_dPhi19 = (float)te_muster.koeff_dU_dPhi[stufe, 19];
            f.__dU_dPhi20 = (float)te_muster.koeff_dU_dPhi[stufe, 20];
            f.__dU_dPhi21 = (float)te_muster.koeff_dU_dPhi[stufe, 21];
            f.__dU_dPhi22 = (float)te_muster.koeff_dU_dPhi[stufe, 22];
            f.__dU_dPhi23 = (float)te_muster.koeff_dU_dPhi[stufe, 23];

            f.__dU0 = (float)te_muster.koeff_dU[stufe, 0];
            f.__dU1 = (float)te_muster.koeff_dU[stufe, 1];
            f.__dU2 = (float)te_muster.koeff_dU[stufe, 2];
            f.__dU3 = (float)te_muster.koeff_dU[stufe, 3];
            f.__dU4 = (float)te_muster.koeff_dU[stufe, 4];
            f.__dU5 = (float)te_muster.koeff_dU[stufe, 5];
            f.__dU6 = (float)te_muster.koeff_dU[stufe, 6];
            f.__dU7 = (float)te_muster.koeff_dU[stufe, 7];
            f.__dU8 = (float)te_muster.koeff_dU[stufe, 8];
            f.__dU9 = (float)te_muster.koeff_dU[stufe, 9];
            f.__dU10 = (float)te_muster.koeff_dU[stufe, 10];
            f.__dU11 = (float)te_muster.koeff_dU[stufe, 11];
            f.__dU12 = (float)te_muster.koeff_dU[stufe, 12];
            f.__dU13 = (float)te_muster.koeff_dU[stufe, 13];
            f.__dU14 = (float)te_muster.koeff_dU[stufe, 14];
            f.__dU15 = (float)te_muster.koeff_dU[stufe, 15];
            f.__dU16 = (float)te_muster.koeff_dU[stufe, 16];
            f.__dU17 = (float)te_muster.koeff_dU[stufe, 17];
            f.__dU18 = (float)te_muster.koeff_dU[stufe, 18];
            f.__dU19 = (float)te_muster.koeff_dU[stufe, 19];
            f.__dU20 = (float)te_muster.koeff_dU[stufe, 20];
            f.__dU21 = (float)te_muster.koeff_dU[stufe, 21];
            f.__dU22 = (float)te_muster.koeff_dU[stufe, 22];
            f.__dU23 = (float)te_muster.koeff_dU[stufe, 23];

            // HT is written as 0 instead of being copied from koeff_ht, giving the same values
            // Set_HT_WHT_null produces on an InputModel.
            f.HT0 = 0;
            f.HT1 = 0;
            f.HT2 = 0;
            f.HT3 = 0;
            f.HT4 = 0;
            f.HT5 = 0;
            f.HT6 = 0;
            f.HT7 = 0;
            f.HT8 = 0;
            f.HT9 = 0;
            f.HT10 = 0;
            f.HT11 = 0;
            f.HT12 = 0;
            f.HT13 = 0;
            f.HT14 = 0;
            f.HT15 = 0;

            // WHT indices 0 to 15 are zeroed the same way rather than read from koeff_wht.
            f.WHT0 = 0;
            f.WHT1 = 0;
            f.WHT2 = 0;
            f.WHT3 = 0;
            f.WHT4 = 0;
            f.WHT5 = 0;
            f.WHT6 = 0;
            f.WHT7 = 0;
            f.WHT8 = 0;
            f.WHT9 = 0;
            f.WHT10 = 0;
            f.WHT11 = 0;
            f.WHT12 = 0;
            f.WHT13 = 0;
            f.WHT14 = 0;
            f.WHT15 = 0;

        }

        /// <summary>
        /// Overwrites the sixteen HT and sixteen WHT features of an InputModel with 0 and leaves
        /// all other fields as they were. Order matters: called after copyFeatures it replaces the
        /// copied coefficients, while a later copyFeatures call overwrites these zeros again.
        /// </summary>
        private void Set_HT_WHT_null(InputModel f)
        {
            f.HT0 = 0;
            f.HT1 = 0;
            f.HT2 = 0;
            f.HT3 = 0;
            f.HT4 = 0;
            f.HT5 = 0;
            f.HT6 = 0;
            f.HT7 = 0;
            f.HT8 = 0;
            f.HT9 = 0;
            f.HT10 = 0;
            f.HT11 = 0;
            f.HT12 = 0;
            f.HT13 = 0;
            f.HT14 = 0;
            f.HT15 = 0;

            f.WHT0 = 0;
            f.WHT1 = 0;
            f.WHT2 = 0;
            f.WHT3 = 0;
            f.WHT4 = 0;
            f.WHT5 = 0;
            f.WHT6 = 0;
            f.WHT7 = 0;
            f.WHT8 = 0;
            f.WHT9 = 0;
            f.WHT10 = 0;
            f.WHT11 = 0;
            f.WHT12 = 0;
            f.WHT13 = 0;
            f.WHT14 = 0;
            f.WHT15 = 0;
        }

        /// <summary>
        /// Guard for InitializeComponent; once true, further calls return at once.
        /// </summary>
        private bool _contentLoaded;
        /// <summary>
        /// Added first to the root grid, so it lies beneath the button and the progress bar.
        /// </summary>
        private Canvas myCanvas;
        /// <summary>
        /// Starts hidden. Hidden, unlike Collapsed, still reserves its 75-unit width and 10-unit
        /// margin in layout. Clicks go to Trainnext_Click.
        /// </summary>
        private Button Trainnext;
        /// <summary>
        /// Indeterminate from creation, so it animates without any progress value being set.
        /// </summary>
        private ProgressBar LoadingProgressBar;

        /// <summary>
        /// Builds the window content in code. The Grid has no rows or columns, so the canvas, the
        /// button and the progress bar share one cell and overlap in the order added, each later
        /// one drawn on top. SizeChanged is wired to Window_SizeChanged on the first call only,
        /// because the _contentLoaded guard stops a second call from subscribing again and
        /// replacing Content with a new tree. Content is assigned last, after all three children
        /// are in place.
        /// </summary>
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;

            SizeChanged += Window_SizeChanged;

            var layoutRoot = new Grid();

            myCanvas = new Canvas();
            layoutRoot.Children.Add(myCanvas);

            Trainnext = new Button();
            Trainnext.Content = "Next";
            Trainnext.Width = 75;
            Trainnext.Margin = new Thickness(10);
            Trainnext.HorizontalAlignment = HorizontalAlignment.Right;
            Trainnext.VerticalAlignment = VerticalAlignment.Bottom;
            Trainnext.Visibility = Visibility.Hidden;
            Trainnext.Click += Trainnext_Click;
            layoutRoot.Children.Add(Trainnext);

            LoadingProgressBar = new ProgressBar();
            LoadingProgressBar.IsIndeterminate = true;
            LoadingProgressBar.Height = 20;
            LoadingProgressBar.Width = 300;
            LoadingProgressBar.HorizontalAlignment = HorizontalAlignment.Center;
            LoadingProgressBar.VerticalAlignment = VerticalAlignment.Center;
            layoutRoot.Children.Add(LoadingProgressBar);

            Content = layoutRoot;
        }
    }
}
