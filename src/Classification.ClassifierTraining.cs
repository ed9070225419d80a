/*
 * Trains, evaluates and saves a multiclass LightGBM classifier from a semicolon-separated CSV, and
 * draws the results and per-class probabilities on a WPF canvas. train_Algorithem loads the rows
 * from traingDataPath and builds one ML.NET pipeline: fill missing values, join the numeric
 * columns into Features, map the Klasse label to a key, apply min-max scaling, train, then map the
 * predicted key back to a label. Mode 2 runs 5-fold cross-validation and reports averaged metrics;
 * any other mode fits on all rows, saves the model to modelPath and reports metrics on those same
 * rows. barplott, DrawLabel and DrawLine all draw into myCanvas, and DrawLabel sizes its font from
 * the x_width and y_width fields.
 */
using System.Collections.Generic;
using System.IO.Ports;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows.Shapes;
using System.Management;
using System;
using Microsoft.ML.Transforms;
using Microsoft.ML;
using Microsoft.Data.Analysis;
using Microsoft.ML.Data;
using static Microsoft.ML.Transforms.MissingValueReplacingEstimator;


using ScottPlot;
using System.Linq;
using Label = System.Windows.Controls.Label;
using Line = System.Windows.Shapes.Line;

namespace Teddy
{
    public partial class Classification : Window
    {
        private void train_Algorithem(int mode)
        {
            // No seed is passed, so fold assignment in cross-validation and LightGBM row and
            // feature subsampling can differ between runs with the same file.
            var mlContext = new MLContext();


            // The header row gives the column names, and each column's type is inferred from the
            // rows. Every column named in the pipeline below must exist under exactly that name,
            // or fitting or cross-validation fails.
            var traingData = DataFrame.LoadCsv(traingDataPath, ';', true);

            traingData.Head(10);



            // The hyperparameters are fixed literals. LabelColumnName must name the key-mapped
            // label column and FeatureColumnName the Concatenate output, so renaming either in the
            // pipeline means renaming it here too. A null weight column gives every row equal
            // weight.
            var options = new Microsoft.ML.Trainers.LightGbm.LightGbmMulticlassTrainer.Options
            {
                NumberOfIterations = 93,
                NumberOfLeaves = 5843,
                MinimumExampleCountPerLeaf = 87,
                LearningRate = 0.570113743230315,
                Booster = new Microsoft.ML.Trainers.LightGbm.GradientBooster.Options()
                {
                    SubsampleFraction = 0.0528671288379744,
                    FeatureFraction = 0.795596494696454,
                    L1Regularization = 4.03844374033346e-07,
                    L2Regularization = 0.999999776672986
                },
                MaximumBinCountPerFeature = 1022,
                LabelColumnName = "Klasse",
                FeatureColumnName = "Features",
                ExampleWeightColumnName = null
            };


            // Each pair has the same input and output name, so the missing values are replaced in
            // place and later steps see the original column names. This step has to come before
            // Concatenate so that Features holds no missing values. A new feature column must be
            // added both here and to the Concatenate list, or it is either left out of Features or
            // left unfilled. MapValueToKey turns Klasse into the key type that multiclass trainers
            // need, and MapKeyToValue at the end turns PredictedLabel back into the original label
            // values. The min-max scaling is fitted on the training rows and stored in the model,
            // so prediction applies the same scaling.
            var pipeline = mlContext.Transforms.ReplaceMissingValues(new InputOutputColumnPair[]
            {

                new InputOutputColumnPair("AnzPuls", "AnzPuls"),
                new InputOutputColumnPair("ImpPhase0", "ImpPhase0"),
                new InputOutputColumnPair("ImpPhase1", "ImpPhase1"),
                new InputOutputColumnPair("ImpPhase2", "ImpPhase2"),
                new InputOutputColumnPair("ImpPhase3", "ImpPhase3"),
                new InputOutputColumnPair("ImpPhase4", "ImpPhase4"),
                new InputOutputColumnPair("ImpPhase5", "ImpPhase5"),
                new InputOutputColumnPair("ImpPhase6", "ImpPhase6"),
                new InputOutputColumnPair("ImpPhase7", "ImpPhase7"),
                new InputOutputColumnPair("deltaT0", "deltaT0"),
                new InputOutputColumnPair("deltaT1", "deltaT1"),
                new InputOutputColumnPair("deltaT2", "deltaT2"),
                new InputOutputColumnPair("deltaT3", "deltaT3"),
                new InputOutputColumnPair("deltaT4", "deltaT4"),
                new InputOutputColumnPair("deltaT5", "deltaT5"),
                new InputOutputColumnPair("deltaT6", "deltaT6"),
                new InputOutputColumnPair("deltaT7", "deltaT7"),
                new InputOutputColumnPair("ImpPeri0", "ImpPeri0"),
                new InputOutputColumnPair("ImpPeri1", "ImpPeri1"),
                new InputOutputColumnPair("ImpPeri2", "ImpPeri2"),
                new InputOutputColumnPair("ImpPeri3", "ImpPeri3"),
                new InputOutputColumnPair("ImpPeri4", "ImpPeri4"),
                new InputOutputColumnPair("ImpPeri5", "ImpPeri5"),
                new InputOutputColumnPair("ImpPeri6", "ImpPeri6"),
                new InputOutputColumnPair("ImpPeri7", "ImpPeri7"),
                new InputOutputColumnPair("Mittelwert", "Mittelwert"),
                new InputOutputColumnPair("Streuung", "Streuung"),
                new InputOutputColumnPair("Anz_Pos_Half", "Anz_Pos_Half"),
                new InputOutputColumnPair("Anz_Neg_Half", "Anz_Neg_Half"),
                new InputOutputColumnPair("Furier0", "Furier0"),
                new InputOutputColumnPair("Furier1", "Furier1"),
                new InputOutputColumnPair("Furier2", "Furier2"),
                new InputOutputColumnPair("Furier3", "Furier3"),
                new InputOutputColumnPair("Furier4", "Furier4"),
                new InputOutputColumnPair("Furier5", "Furier5"),
                new InputOutputColumnPair("Furier6", "Furier6"),
                new InputOutputColumnPair("Furier7", "Furier7"),
                new InputOutputColumnPair("Furier8", "Furier8"),
                new InputOutputColumnPair("Furier9", "Furier9"),
                new InputOutputColumnPair("Furier10", "Furier10"),
                new InputOutputColumnPair("Furier11", "Furier11"),
                new InputOutputColumnPair("Furier12", "Furier12"),
                new InputOutputColumnPair("Furier13", "Furier13"),
                new InputOutputColumnPair("Furier14", "Furier14"),
                new InputOutputColumnPair("Furier15", "Furier15"),
                new InputOutputColumnPair("Furier16", "Furier16"),
                new InputOutputColumnPair("Furier17", "Furier17"),
                new InputOutputColumnPair("Furier18", "Furier18"),
                new InputOutputColumnPair("Furier19", "Furier19"),
                new InputOutputColumnPair("Furier20", "Furier20"),
                new InputOutputColumnPair("Furier21", "Furier21"),
                new InputOutputColumnPair("Furier22", "Furier22"),
                new InputOutputColumnPair("Furier23", "Furier23"),
                new InputOutputColumnPair("_dU_dPhi0", "_dU_dPhi0"),
                new InputOutputColumnPair("_dU_dPhi1", "_dU_dPhi1"),
                new InputOutputColumnPair("_dU_dPhi2", "_dU_dPhi2"),
                new InputOutputColumnPair("_dU_dPhi3", "_dU_dPhi3"),
                new InputOutputColumnPair("_dU_dPhi4", "_dU_dPhi4"),
                new InputOutputColumnPair("_dU_dPhi5", "_dU_dPhi5"),
                new InputOutputColumnPair("_dU_dPhi6", "_dU_dPhi6"),
                new InputOutputColumnPair("_dU_dPhi7", "_dU_dPhi7"),
                new InputOutputColumnPair("_dU_dPhi8", "_dU_dPhi8"),
                new InputOutputColumnPair("_dU_dPhi9", "_dU_dPhi9"),
                new InputOutputColumnPair("_dU_dPhi10", "_dU_dPhi10"),
                new InputOutputColumnPair("_dU_dPhi11", "_dU_dPhi11"),
                new InputOutputColumnPair("_dU_dPhi12", "_dU_dPhi12"),
                new InputOutputColumnPair("_dU_dPhi13", "_dU_dPhi13"),
                new InputOutputColumnPair("_dU_dPhi14", "_dU_dPhi14"),
                new InputOutputColumnPair("_dU_dPhi15", "_dU_dPhi15"),
                new InputOutputColumnPair("_dU_dPhi16", "_dU_dPhi16"),
                new InputOutputColumnPair("_dU_dPhi17", "_dU_dPhi17"),
                new InputOutputColumnPair("_dU_dPhi18", "_dU_dPhi18"),
                new InputOutputColumnPair("_dU_dPhi19", "_dU_dPhi19"),
                new InputOutputColumnPair("_dU_dPhi20", "_dU_dPhi20"),
                new InputOutputColumnPair("_dU_dPhi21", "_dU_dPhi21"),
                new InputOutputColumnPair("_dU_dPhi22", "_dU_dPhi22"),
                new InputOutputColumnPair("_dU_dPhi23", "_dU_dPhi23"),
                new InputOutputColumnPair("_dU0", "_dU0"),
                new InputOutputColumnPair("_dU1", "_dU1"),
                new InputOutputColumnPair("_dU2", "_dU2"),
                new InputOutputColumnPair("_dU3", "_dU3"),
                new InputOutputColumnPair("_dU4", "_dU4"),
                new InputOutputColumnPair("_dU5", "_dU5"),
                new InputOutputColumnPair("_dU6", "_dU6"),
                new InputOutputColumnPair("_dU7", "_dU7"),
                new InputOutputColumnPair("_dU8", "_dU8"),
                new InputOutputColumnPair("_dU9", "_dU9"),
                new InputOutputColumnPair("_dU10", "_dU10"),
                new InputOutputColumnPair("_dU11", "_dU11"),
                new InputOutputColumnPair("_dU12", "_dU12"),
                new InputOutputColumnPair("_dU13", "_dU13"),
                new InputOutputColumnPair("_dU14", "_dU14"),
                new InputOutputColumnPair("_dU15", "_dU15"),
                new InputOutputColumnPair("_dU16", "_dU16"),
                new InputOutputColumnPair("_dU17", "_dU17"),
                new InputOutputColumnPair("_dU18", "_dU18"),
                new InputOutputColumnPair("_dU19", "_dU19"),
                new InputOutputColumnPair("_dU20", "_dU20"),
                new InputOutputColumnPair("_dU21", "_dU21"),
                new InputOutputColumnPair("_dU22", "_dU22"),
                new InputOutputColumnPair("_dU23", "_dU23"),
                new InputOutputColumnPair("HT0", "HT0"),
                new InputOutputColumnPair("HT1", "HT1"),
                new InputOutputColumnPair("HT2", "HT2"),
                new InputOutputColumnPair("HT3", "HT3"),
                new InputOutputColumnPair("HT4", "HT4"),
                new InputOutputColumnPair("HT5", "HT5"),
                new InputOutputColumnPair("HT6", "HT6"),
                new InputOutputColumnPair("HT7", "HT7"),
                new InputOutputColumnPair("HT8", "HT8"),
                new InputOutputColumnPair("HT9", "HT9"),
                new InputOutputColumnPair("HT10", "HT10"),
                new InputOutputColumnPair("HT11", "HT11"),
                new InputOutputColumnPair("HT12", "HT12"),
                new InputOutputColumnPair("HT13", "HT13"),
                new InputOutputColumnPair("HT14", "HT14"),
                new InputOutputColumnPair("HT15", "HT15"),
                new InputOutputColumnPair("WHT0", "WHT0"),
                new InputOutputColumnPair("WHT1", "WHT1"),
                new InputOutputColumnPair("WHT2", "WHT2"),
                new InputOutputColumnPair("WHT3", "WHT3"),
                new InputOutputColumnPair("WHT4", "WHT4"),
                new InputOutputColumnPair("WHT5", "WHT5"),
                new InputOutputColumnPair("WHT6", "WHT6"),
                new InputOutputColumnPair("WHT7", "WHT7"),
                new InputOutputColumnPair("WHT8", "WHT8"),
                new InputOutputColumnPair("WHT9", "WHT9"),
                new InputOutputColumnPair("WHT10", "WHT10"),
                new InputOutputColumnPair("WHT11", "WHT11"),
                new InputOutputColumnPair("WHT12", "WHT12"),
                new InputOutputColumnPair("WHT13", "WHT13"),
                new InputOutputColumnPair("WHT14", "WHT14"),
                new InputOutputColumnPair("WHT15", "WHT15"),


                        })
                .Append(mlContext.Transforms.Concatenate("Features", "AnzPuls", "ImpPhase0", "ImpPhase1", "ImpPhase2", "ImpPhase3",
                        "ImpPhase4", "ImpPhase5", "ImpPhase6", "ImpPhase7", "deltaT0", "deltaT1", "deltaT2", "deltaT3",
                        "deltaT4", "deltaT5", "deltaT6", "deltaT7", "ImpPeri0", "ImpPeri1", "ImpPeri2", "ImpPeri3",
                        "ImpPeri4", "ImpPeri5", "ImpPeri6", "ImpPeri7", "Mittelwert", "Streuung", "Anz_Pos_Half",
                        "Anz_Neg_Half", "Furier0", "Furier1", "Furier2", "Furier3", "Furier4", "Furier5",
                        "Furier6", "Furier7", "Furier8", "Furier9", "Furier10", "Furier11", "Furier12", "Furier13",
                        "Furier14", "Furier15", "Furier16", "Furier17", "Furier18", "Furier19", "Furier20", "Furier21",
                        "Furier22", "Furier23", "_dU_dPhi0", "_dU_dPhi1", "_dU_dPhi2", "_dU_dPhi3", "_dU_dPhi4",
                        "_dU_dPhi5", "_dU_dPhi6", "_dU_dPhi7", "_dU_dPhi8", "_dU_dPhi9", "_dU_dPhi10", "_dU_dPhi11",
                        "_dU_dPhi12", "_dU_dPhi13", "_dU_dPhi14", "_dU_dPhi15", "_dU_dPhi16", "_dU_dPhi17", "_dU_dPhi18",
                        "_dU_dPhi19", "_dU_dPhi20", "_dU_dPhi21", "_dU_dPhi22", "_dU_dPhi23", "_dU0", "_dU1",
                        "_dU2", "_dU3", "_dU4", "_dU5", "_dU6", "_dU7", "_dU8", "_dU9", "_dU10", "_dU11", "_dU12",
                        "_dU13", "_dU14", "_dU15", "_dU16", "_dU17", "_dU18", "_dU19", "_dU20", "_dU21", "_dU22",
                        "_dU23", "HT0", "HT1", "HT2", "HT3", "HT4", "HT5", "HT6", "HT7", "HT8", "HT9", "HT10", "HT11",
                        "HT12", "HT13", "HT14", "HT15", "WHT0", "WHT1", "WHT2", "WHT3", "WHT4", "WHT5", "WHT6", "WHT7",
                        "WHT8", "WHT9", "WHT10", "WHT11", "WHT12", "WHT13", "WHT14", "WHT15"))
                .Append(mlContext.Transforms.Conversion.MapValueToKey("Klasse", "Klasse"))
                .Append(mlContext.Transforms.NormalizeMinMax("Features", "Features"))

                .Append(mlContext.MulticlassClassification.Trainers.LightGbm(options))
                .Append(mlContext.Transforms.Conversion.MapKeyToValue("PredictedLabel", "PredictedLabel"));

            // Only the value 2 selects cross-validation. Every other value, including 0 and
            // negative numbers, fits and saves the model.
            if (mode == 2) //do cross validate
            {

                // The DataFrame is passed directly as the data view. Each of the 5 folds trains
                // the whole pipeline on 4/5 of the rows and scores the remaining 1/5, so the
                // normalizer and key mapping are also refitted per fold. The saved model is not
                // touched in this branch.
                var cv_results = mlContext.MulticlassClassification.CrossValidate(traingData, pipeline, numberOfFolds: 5, labelColumnName: "Klasse");

                // Select is lazy, but cv_results is already computed, so each Average below only
                // walks the five fold results again.
                var myresults = cv_results.Select(x => x.Metrics);


                //now across all the data we will have the following mean meassures:
                Console.WriteLine("Average Data");
                // Micro accuracy is the share of all rows predicted correctly, while macro
                // accuracy averages the per-class accuracies. For example, with class A at 90 rows
                // all correct and class B at 10 rows with 5 correct, micro is 95/100 = 0.95 and
                // macro is (1.0 + 0.5)/2 = 0.75.
                Console.WriteLine(String.Format("MicroAccuracy: {0:0.0000}, " + "MacroAccuracy: {1:0.0000}",
                    myresults.Average(x => x.MicroAccuracy), myresults.Average(x => x.MacroAccuracy)));

                // Canvas children can only be changed on the thread that owns the canvas. Invoke
                // runs the block there and waits for it to finish, so this works whichever thread
                // calls train_Algorithem.
                this.Dispatcher.Invoke(() =>
                {
                    // All positions are fractions of the canvas's current rendered size. Before
                    // the first layout pass both sizes are 0 and every label lands at the origin.
                    double width = myCanvas.ActualWidth;
                    double height = myCanvas.ActualHeight;

                    // The canvas is not cleared here, so these labels are added to whatever it
                    // already shows. Captions sit at 40% of the width and values at 60%, in rows
                    // 10% of the height apart.
                    DrawLabel(0.4 * width, 0.2 * height, " Crossvalidation :", 24, myCanvas);
                    DrawLabel(0.6 * width, 0.2 * height, " 5 times 80/20%", 24, myCanvas);

                    DrawLabel(0.4 * width, 0.3 * height, " Log-Loss :", 16, myCanvas);
                    // N3 prints three decimals in the current culture's number format. For
                    // log-loss, lower is better.
                    DrawLabel(0.6 * width, 0.3 * height, myresults.Average(x => x.LogLoss).ToString("N3"), 16, myCanvas);

                    DrawLabel(0.4 * width, 0.4 * height, " Macro Accuracy :", 16, myCanvas);
                    DrawLabel(0.6 * width, 0.4 * height, myresults.Average(x => x.MacroAccuracy).ToString("N3"), 16, myCanvas);

                    DrawLabel(0.4 * width, 0.5 * height, " Micro Accuracy :", 24, myCanvas);
                    DrawLabel(0.6 * width, 0.5 * height, myresults.Average(x => x.MicroAccuracy).ToString("N3"), 24, myCanvas);


                });
            }
            else // do fit and save the model
            {
                // Trains on every row, so no rows are held out for testing in this branch.
                var model = pipeline.Fit(traingData);
                var modelhand = new ModelHandler();

                // The training data is passed along with the fitted model and the target path.
                modelhand.SaveModel(model, modelPath, traingData);
                // Transform adds the Score and PredictedLabel columns that Evaluate reads below.
                var transformedData = model.Transform(traingData);

                // These metrics are computed on the same rows the model was trained on, so they
                // measure fit quality. They will read higher than the cross-validated values from
                // mode 2. topKPredictionCount is 0, so no top-K accuracy is computed.
                var metrics = mlContext.MulticlassClassification.Evaluate(transformedData, labelColumnName: "Klasse", scoreColumnName: "Score"
                        , predictedLabelColumnName: "PredictedLabel", topKPredictionCount: 0);

                // Runs on the canvas's owner thread for the same reason as in the cross-validation
                // branch.
                this.Dispatcher.Invoke(() =>
                {
                    double width = myCanvas.ActualWidth;
                    double height = myCanvas.ActualHeight;


                    // The header and the saved path take the top rows, and the metric rows use the
                    // same 40%/60% layout as the cross-validation output.
                    DrawLabel(0.1 * width, 0.05 * height, "Traing Data have been succesfully fitted to model ans saved to:", 24, myCanvas);
                    DrawLabel(0.1 * width, 0.1 * height, modelPath, 24, myCanvas);

                    DrawLabel(0.4 * width, 0.2 * height, " Qualety :", 24, myCanvas);

                    DrawLabel(0.4 * width, 0.3 * height, " Log-Loss :", 24, myCanvas);
                    DrawLabel(0.6 * width, 0.3 * height, metrics.LogLoss.ToString("N3"), 24, myCanvas);

                    DrawLabel(0.4 * width, 0.4 * height, " Macro Accuracy :", 24, myCanvas);
                    DrawLabel(0.6 * width, 0.4 * height, metrics.MacroAccuracy.ToString("N3"), 24, myCanvas);

                    DrawLabel(0.4 * width, 0.5 * height, " Micro Accuracy :", 24, myCanvas);
                    DrawLabel(0.6 * width, 0.5 * height, metrics.MicroAccuracy.ToString("N3"), 24, myCanvas);
                });
            }
        }


        /// <summary>
        /// Draws one horizontal bar per entry of result, each as long as its Value, which is
        /// treated as a probability in 0..1. u_relative above 1 adds a note giving how far it lies
        /// above 1, as a percentage.
        /// </summary>
        private void barplott(List<Class_Result> result, double u_relative)
        {
            double width = myCanvas.ActualWidth;
            double hight = myCanvas.ActualHeight;

            // Returns before layout has given the canvas a height. In that case nothing is drawn
            // and the previous content stays.
            if (hight ==0)return;

            // Clearing first keeps bars from earlier calls from piling up under the new ones.
            myCanvas.Children.Clear();
            
            int indx;

            double x1, x2, y1, y2;

            if (u_relative > 1)
            {
                DrawLabel(0.2 * width, 0.02 * hight, "Classification Result", 24, myCanvas);
                // Example: u_relative 1.25 gives temp 25, and N0 prints "25", so the label reads
                // 25 % above.
                double temp = (u_relative - 1) * 100;
                DrawLabel(0.55 * width, 0.02 * hight, " Voltage Level :  " + temp.ToString("N0") + " % above PD inception voltage",
                    24, myCanvas);

            }
            else
                DrawLabel(0.45 * width, 0.02 * hight, "Classification Result", 24, myCanvas);

            // go though predicted Probabilitys
            indx = 0;
            // With an empty list the loop does not run, so the divisions by result.Count are never
            // reached.
            foreach (var res in result)
            {
                //now we will draw a rectangle with a hight relative to the predicted possibility

                //start point of the rectangle in relative x and y to all data
                x1 = width * 0.2;
                // All bars share 80% of the height, starting at 10%. Each bar gets a slot of
                // 0.8/Count and is drawn half that thick (0.4/Count). Example: 4 results and a
                // height of 1000 give bar index 1 from y = 300 to y = 400.
                y1 = hight * (0.1 + indx * 0.8 / result.Count);

                //end point of the rectangle, its length relative to the predicted value
                x2 = width * (0.21 + 0.7 * res.Value);
                // Bars start at 20% of the width, so x2 runs from 21% at Value 0 to 91% at Value
                // 1. Every bar is therefore at least 1% wide. Example: width 1000 and Value 0.5
                // give a bar from 200 to 560.
                y2 = hight * (0.1 + indx * 0.8 / result.Count + 0.4 / result.Count);

                // Only a probability strictly above 0.9 is drawn green.
                if (res.Value > 0.9)
                    Rectangle(x1, y1, x2, y2, Brushes.LightGreen, myCanvas);

                else
                    Rectangle(x1, y1, x2, y2, Brushes.LightBlue, myCanvas);


                // The text row starts slightly below the bar's top edge, with the class name in
                // the left margin and the value at mid-width over the bar.
                y1 = hight * (0.105 + indx * 0.8 / result.Count);
                DrawLabel(width * 0.04, y1, res.LabelName, 16, myCanvas);

                DrawLabel(width * 0.5, y1, res.Value.ToString("N2"), 16, myCanvas);

                //indx++ will change the y value of the next rectangle

                indx++;
            }

            // The footer at 95% of the height shows the Name and Date of the shared Data object.
            DrawLabel(0.05 * width, 0.95 * hight, Data.Name+ "  "+Data.Date, 16, myCanvas);
        }
      


        /// <summary>
        /// The canvas parameter hides the field of the same name, so the label goes to whichever
        /// canvas is passed in. The font size scales with whichever of x_width or y_width is
        /// limiting. When the width-to-height ratio is above 2 it scales by y_width/800, otherwise
        /// by x_width/1600. Example: x_width 2400 and y_width 800 give ratio 3, so the size is
        /// size*800/800, which leaves it unchanged.
        /// </summary>
        private void DrawLabel(double x1, double y1, string content, double size, Canvas myCanvas)
        {

            Label my_label = new Label();

            if (x_width/y_width > 2)
                my_label.FontSize = size * y_width / 800;
            else
                my_label.FontSize = size * (x_width / (2 * 800));


            my_label.FontWeight = FontWeights.Regular;
            my_label.Foreground = Brushes.Black;
            my_label.Content = content;

            // Canvas.SetLeft and Canvas.SetTop are attached properties that the canvas reads
            // during layout, so setting them after Add still positions the label.
            myCanvas.Children.Add(my_label);
            Canvas.SetLeft(my_label, x1);
            Canvas.SetTop(my_label, y1);

        }

        /// <summary>
        /// X1 to Y2 are given directly in canvas coordinates. The line itself is placed at offset
        /// 0,0, so those points are not shifted.
        /// </summary>
        private void DrawLine(double x1, double y1, double x2, double y2, double size, Canvas myCanvas)
        {

            Line myLine = new Line();

            myLine.Stroke = System.Windows.Media.Brushes.Black;
            myLine.StrokeThickness = size;
            myLine.X1 = x1;
            myLine.Y1 = y1;
            myLine.X2 = x2;
            myLine.Y2 = y2;
            myCanvas.Children.Add(myLine);
            Canvas.SetTop(myLine, 0);
            Canvas.SetLeft(myLine, 0);
        }

    }
}
