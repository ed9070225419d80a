/*
 * Defines the row shapes that ML.NET binds to by column name. InputModel holds one string column
 * and 133 float columns in numbered groups. InputModel_Voltage inherits that same column set and
 * adds nothing. ResultModel and OutputModel_Voltage receive prediction output by property name.
 * Class_Result is a plain value-and-label pair. Wherever a ColumnName attribute is present, its
 * string is the column name ML.NET uses, not the property name. Any data or trained model must use
 * exactly those strings.
 */
using Microsoft.Data.Analysis;
using Microsoft.ML.Data;
using Microsoft.ML;

namespace Teddy
{
    /// <summary>
    /// ML.NET creates instances of this type and reads and writes its properties by reflection. It
    /// therefore relies on public get/set properties and the implicit public parameterless
    /// constructor. Adding a constructor with parameters and no parameterless one would stop ML.NET
    /// from creating rows.
    /// </summary>
    public class InputModel
    {
        /// <summary>
        /// This is the only string column; every other column in the class is a float. A pipeline
        /// step that refers to the column "Klasse" depends on this exact spelling in the attribute.
        /// </summary>
        [ColumnName("Klasse")]
        public string Klasse
        {
            get; set;
        }
        /// <summary>
        /// This single value stands alone, before the eight-element groups begin. Like every
        /// numeric column here, it is declared as float, which ML.NET maps to a Single column.
        /// </summary>
        [ColumnName("AnzPuls")]
        public float AnzPuls
        {
            get; set;
        }

        /// <summary>
        /// The ImpPhase group runs from index 0 to 7, eight columns in all. The attribute decides
        /// the column name, so renaming the property alone leaves the column name "ImpPhase0"
        /// unchanged.
        /// </summary>
        [ColumnName("ImpPhase0")]
        public float ImpPhase0
        {
            get; set;
        }
        [ColumnName("ImpPhase1")]
        public float ImpPhase1
        {
            get; set;
        }
        [ColumnName("ImpPhase2")]
        public float ImpPhase2
        {
            get; set;
        }
        [ColumnName("ImpPhase3")]
        public float ImpPhase3
        {
            get; set;
        }
        [ColumnName("ImpPhase4")]
        public float ImpPhase4
        {
            get; set;
        }
        [ColumnName("ImpPhase5")]
        public float ImpPhase5
        {
            get; set;
        }
        [ColumnName("ImpPhase6")]
        public float ImpPhase6
        {
            get; set;
        }
        [ColumnName("ImpPhase7")]
        public float ImpPhase7
        {
            get; set;
        }
        //Zeitintervall
        [ColumnName("deltaT0")]
        public float DeltaT0
        {
            get; set;
        }
        /// <summary>
        /// The property names start with an upper-case D (DeltaT1), but the column names start with
        /// a lower-case d ("deltaT1"). Matching uses the attribute string as written, so columns
        /// are found as "deltaT0" to "deltaT7".
        /// </summary>
        [ColumnName("deltaT1")]
        public float DeltaT1
        {
            get; set;
        }
        [ColumnName("deltaT2")]
        public float DeltaT2
        {
            get; set;
        }
        [ColumnName("deltaT3")]
        public float DeltaT3
        {
            get; set;
        }
        [ColumnName("deltaT4")]
        public float DeltaT4
        {
            get; set;
        }
        [ColumnName("deltaT5")]
        public float DeltaT5
        {
            get; set;
        }
        [ColumnName("deltaT6")]
        public float DeltaT6
        {
            get; set;
        }
        [ColumnName("deltaT7")]
        public float DeltaT7
        {
            get; set;
        }
        //Impulsperiode
        [ColumnName("ImpPeri0")]
        public float ImpPeri0
        {
            get; set;
        }
        /// <summary>
        /// ImpPeri follows the same 0 to 7 numbering as ImpPhase and deltaT, giving three parallel
        /// groups of eight columns each.
        /// </summary>
        [ColumnName("ImpPeri1")]
        public float ImpPeri1
        {
            get; set;
        }
        [ColumnName("ImpPeri2")]
        public float ImpPeri2
        {
            get; set;
        }
        [ColumnName("ImpPeri3")]
        public float ImpPeri3
        {
            get; set;
        }
        [ColumnName("ImpPeri4")]
        public float ImpPeri4
        {
            get; set;
        }
        [ColumnName("ImpPeri5")]
        public float ImpPeri5
        {
            get; set;
        }
        [ColumnName("ImpPeri6")]
        public float ImpPeri6
        {
            get; set;
        }
        [ColumnName("ImpPeri7")]
        public float ImpPeri7
        {
            get; set;
        }
        /// <summary>
        /// Mittelwert and Streuung, together with the two half counts below, are four single float
        /// columns. They sit between the eight-element groups and the Furier block.
        /// </summary>
        [ColumnName("Mittelwert")]
        public float Mittelwert
        {
            get; set;
        }
        [ColumnName("Streuung")]
        public float Streuung
        {
            get; set;
        }
        /// <summary>
        /// The underscores in "Anz_Pos_Half" and "Anz_Neg_Half" are part of the column names and
        /// must match them character for character.
        /// </summary>
        [ColumnName("Anz_Pos_Half")]
        public float Anz_Pos_Half
        {
            get; set;
        }
        [ColumnName("Anz_Neg_Half")]
        public float Anz_Neg_Half
        {
            get; set;
        }
        //FFT-Daten
        [ColumnName("Furier0")]
        public float Furier0
        {
            get; set;
        }
        /// <summary>
        /// The Furier group runs from index 0 to 23, 24 columns in total. The comment splits it
        /// into 0 to 9 and 10 to 23, but the columns form one unbroken series.
        /// </summary>
        [ColumnName("Furier1")]
        public float Furier1
        {
            get; set;
        }
        [ColumnName("Furier2")]
        public float Furier2
        {
            get; set;
        }
        [ColumnName("Furier3")]
        public float Furier3
        {
            get; set;
        }
        [ColumnName("Furier4")]
        public float Furier4
        {
            get; set;
        }
        [ColumnName("Furier5")]
        public float Furier5
        {
            get; set;
        }
        [ColumnName("Furier6")]
        public float Furier6
        {
            get; set;
        }
        [ColumnName("Furier7")]
        public float Furier7
        {
            get; set;
        }
        [ColumnName("Furier8")]
        public float Furier8
        {
            get; set;
        }
        [ColumnName("Furier9")]
        public float Furier9
        {
            get; set;
        }
        //Furier 10..23
        [ColumnName("Furier10")]
        public float Furier10
        {
            get; set;
        }
        /// <summary>
        /// These indices continue the same Furier series without a gap after Furier9. Only the
        /// comment above Furier10 separates the two parts.
        /// </summary>
        [ColumnName("Furier11")]
        public float Furier11
        {
            get; set;
        }
        [ColumnName("Furier12")]
        public float Furier12
        {
            get; set;
        }
        [ColumnName("Furier13")]
        public float Furier13
        {
            get; set;
        }
        [ColumnName("Furier14")]
        public float Furier14
        {
            get; set;
        }
        [ColumnName("Furier15")]
        public float Furier15
        {
            get; set;
        }
        [ColumnName("Furier16")]
        public float Furier16
        {
            get; set;
        }
        [ColumnName("Furier17")]
        public float Furier17
        {
            get; set;
        }
        [ColumnName("Furier18")]
        public float Furier18
        {
            get; set;
        }
        [ColumnName("Furier19")]
        public float Furier19
        {
            get; set;
        }
        [ColumnName("Furier20")]
        public float Furier20
        {
            get; set;
        }
        [ColumnName("Furier21")]
        public float Furier21
        {
            get; set;
        }
        [ColumnName("Furier22")]
        public float Furier22
        {
            get; set;
        }
        [ColumnName("Furier23")]
        public float Furier23
        {
            get; set;
        }
        //Spannungszunahme pro Phasenwinkelelement von 0 bis 7
        [ColumnName("_dU_dPhi0")]
        public float __dU_dPhi0
        {
            get; set;
        }
        /// <summary>
        /// Each property name here has two leading underscores, while the column name has one. For
        /// example, property __dU_dPhi1 is bound to column "_dU_dPhi1". Any code that names the
        /// column must use the single-underscore form from the attribute.
        /// </summary>
        [ColumnName("_dU_dPhi1")]
        public float __dU_dPhi1
        {
            get; set;
        }
        [ColumnName("_dU_dPhi2")]
        public float __dU_dPhi2
        {
            get; set;
        }
        [ColumnName("_dU_dPhi3")]
        public float __dU_dPhi3
        {
            get; set;
        }
        [ColumnName("_dU_dPhi4")]
        public float __dU_dPhi4
        {
            get; set;
        }
        [ColumnName("_dU_dPhi5")]
        public float __dU_dPhi5
        {
            get; set;
        }
        [ColumnName("_dU_dPhi6")]
        public float __dU_dPhi6
        {
            get; set;
        }
        [ColumnName("_dU_dPhi7")]
        public float __dU_dPhi7
        {
            get; set;
        }
        //_dU_dPhi8 - _dU_dPhi23
        [ColumnName("_dU_dPhi8")]
        public float __dU_dPhi8
        {
            get; set;
        }
        /// <summary>
        /// _dU_dPhi8 to _dU_dPhi23 continue the series started at index 0. The group therefore has
        /// 24 columns, the same count as Furier and _dU.
        /// </summary>
        [ColumnName("_dU_dPhi9")]
        public float __dU_dPhi9
        {
            get; set;
        }
        [ColumnName("_dU_dPhi10")]
        public float __dU_dPhi10
        {
            get; set;
        }
        [ColumnName("_dU_dPhi11")]
        public float __dU_dPhi11
        {
            get; set;
        }
        [ColumnName("_dU_dPhi12")]
        public float __dU_dPhi12
        {
            get; set;
        }
        [ColumnName("_dU_dPhi13")]
        public float __dU_dPhi13
        {
            get; set;
        }
        [ColumnName("_dU_dPhi14")]
        public float __dU_dPhi14
        {
            get; set;
        }

        /// <summary>
        /// The blank line above this property has no effect on the schema. _dU_dPhi15 follows
        /// directly after _dU_dPhi14 in the same series.
        /// </summary>
        [ColumnName("_dU_dPhi15")]
        public float __dU_dPhi15
        {
            get; set;
        }
        [ColumnName("_dU_dPhi16")]
        public float __dU_dPhi16
        {
            get; set;
        }
        [ColumnName("_dU_dPhi17")]
        public float __dU_dPhi17
        {
            get; set;
        }
        [ColumnName("_dU_dPhi18")]
        public float __dU_dPhi18
        {
            get; set;
        }
        [ColumnName("_dU_dPhi19")]
        public float __dU_dPhi19
        {
            get; set;
        }
        [ColumnName("_dU_dPhi20")]
        public float __dU_dPhi20
        {
            get; set;
        }
        [ColumnName("_dU_dPhi21")]
        public float __dU_dPhi21
        {
            get; set;
        }
        [ColumnName("_dU_dPhi22")]
        public float __dU_dPhi22
        {
            get; set;
        }
        [ColumnName("_dU_dPhi23")]
        public float __dU_dPhi23
        {
            get; set;
        }

        //Spannung in Phasenwinkelelement von 0 bis 9
        [ColumnName("_dU0")]
        public float __dU0
        {
            get; set;
        }
        /// <summary>
        /// The _dU group follows the same pattern as _dU_dPhi: a property with two underscores is
        /// bound to a column with one. For example, __dU1 is bound to "_dU1". This group also runs
        /// from 0 to 23.
        /// </summary>
        [ColumnName("_dU1")]
        public float __dU1
        {
            get; set;
        }
        [ColumnName("_dU2")]
        public float __dU2
        {
            get; set;
        }
        [ColumnName("_dU3")]
        public float __dU3
        {
            get; set;
        }
        [ColumnName("_dU4")]
        public float __dU4
        {
            get; set;
        }
        [ColumnName("_dU5")]
        public float __dU5
        {
            get; set;
        }
        [ColumnName("_dU6")]
        public float __dU6
        {
            get; set;
        }
        [ColumnName("_dU7")]
        public float __dU7
        {
            get; set;
        }
        [ColumnName("_dU8")]
        public float __dU8
        {
            get; set;
        }
        [ColumnName("_dU9")]
        public float __dU9
        {
            get; set;
        }
        //dU10 bis 23
        [ColumnName("_dU10")]
        public float __dU10
        {
            get; set;
        }
        /// <summary>
        /// _dU10 to _dU23 complete the _dU series. The comment above _dU0 covers indices 0 to 9,
        /// and this part covers the rest.
        /// </summary>
        [ColumnName("_dU11")]
        public float __dU11
        {
            get; set;
        }
        [ColumnName("_dU12")]
        public float __dU12
        {
            get; set;
        }
        [ColumnName("_dU13")]
        public float __dU13
        {
            get; set;
        }
        [ColumnName("_dU14")]
        public float __dU14
        {
            get; set;
        }
        [ColumnName("_dU15")]
        public float __dU15
        {
            get; set;
        }
        [ColumnName("_dU16")]
        public float __dU16
        {
            get; set;
        }
        [ColumnName("_dU17")]
        public float __dU17
        {
            get; set;
        }
        [ColumnName("_dU18")]
        public float __dU18
        {
            get; set;
        }
        [ColumnName("_dU19")]
        public float __dU19
        {
            get; set;
        }
        [ColumnName("_dU20")]
        public float __dU20
        {
            get; set;
        }
        [ColumnName("_dU21")]
        public float __dU21
        {
            get; set;
        }
        [ColumnName("_dU22")]
        public float __dU22
        {
            get; set;
        }
        [ColumnName("_dU23")]
        public float __dU23
        {
            get; set;
        }
        //Wavelet-Haar:
        [ColumnName("HT0")]
        public float HT0
        {
            get; set;
        }
        /// <summary>
        /// The HT group has 16 columns, numbered 0 to 15. That is fewer than the 24 in the Furier,
        /// _dU_dPhi and _dU groups.
        /// </summary>
        [ColumnName("HT1")]
        public float HT1
        {
            get; set;
        }
        [ColumnName("HT2")]
        public float HT2
        {
            get; set;
        }
        [ColumnName("HT3")]
        public float HT3
        {
            get; set;
        }
        [ColumnName("HT4")]
        public float HT4
        {
            get; set;
        }
        [ColumnName("HT5")]
        public float HT5
        {
            get; set;
        }
        [ColumnName("HT6")]
        public float HT6
        {
            get; set;
        }
        [ColumnName("HT7")]
        public float HT7
        {
            get; set;
        }
        [ColumnName("HT8")]
        public float HT8
        {
            get; set;
        }
        [ColumnName("HT9")]
        public float HT9
        {
            get; set;
        }
        [ColumnName("HT10")]
        public float HT10
        {
            get; set;
        }
        [ColumnName("HT11")]
        public float HT11
        {
            get; set;
        }
        [ColumnName("HT12")]
        public float HT12
        {
            get; set;
        }
        [ColumnName("HT13")]
        public float HT13
        {
            get; set;
        }
        [ColumnName("HT14")]
        public float HT14
        {
            get; set;
        }
        [ColumnName("HT15")]
        public float HT15
        {
            get; set;
        }
        /// <summary>
        /// WHT also runs from 0 to 15. Its names differ from HT only by the leading W, so a typo
        /// between the two prefixes would bind a value to the wrong group.
        /// </summary>
        [ColumnName("WHT0")]
        public float WHT0
        {
            get; set;
        }
        [ColumnName("WHT1")]
        public float WHT1
        {
            get; set;
        }
        [ColumnName("WHT2")]
        public float WHT2
        {
            get; set;
        }
        [ColumnName("WHT3")]
        public float WHT3
        {
            get; set;
        }
        [ColumnName("WHT4")]
        public float WHT4
        {
            get; set;
        }
        [ColumnName("WHT5")]
        public float WHT5
        {
            get; set;
        }
        [ColumnName("WHT6")]
        public float WHT6
        {
            get; set;
        }
        [ColumnName("WHT7")]
        public float WHT7
        {
            get; set;
        }
        [ColumnName("WHT8")]
        public float WHT8
        {
            get; set;
        }
        [ColumnName("WHT9")]
        public float WHT9
        {
            get; set;
        }
        [ColumnName("WHT10")]
        public float WHT10
        {
            get; set;
        }
        [ColumnName("WHT11")]
        public float WHT11
        {
            get; set;
        }
        [ColumnName("WHT12")]
        public float WHT12
        {
            get; set;
        }
        [ColumnName("WHT13")]
        public float WHT13
        {
            get; set;
        }
        [ColumnName("WHT14")]
        public float WHT14
        {
            get; set;
        }
        /// <summary>
        /// This is the last column. InputModel_Voltage below inherits the whole list, so adding,
        /// removing or renaming any column here also changes the input of the voltage models.
        /// </summary>
        [ColumnName("WHT15")]
        public float WHT15
        {
            get; set;
        }
    }

    /// <summary>
    /// Input of the voltage models: the same feature columns as the classifier.
    /// </summary>
    public class InputModel_Voltage : InputModel
    {
    }

    /// <summary>
    /// Output of the classifier: the predicted class and one score per class, in key order.
    /// </summary>
    public class ResultModel
    {
        /// <summary>
        /// No ColumnName attribute is present here, so ML.NET binds this property by its own name.
        /// It is filled from the output column "PredictedLabel".
        /// </summary>
        public string PredictedLabel { get; set; }
        /// <summary>
        /// The array holds one float per class. For example, with three classes its length is 3 and
        /// Score[i] is the score of the i-th class. The array is filled from the output column
        /// "Score", bound by property name.
        /// </summary>
        public float[] Score { get; set; }
    }

    /// <summary>
    /// Output of a voltage model: the voltage as a ratio to the PD inception voltage.
    /// </summary>
    public class OutputModel_Voltage
    {
        /// <summary>
        /// This property is a single float rather than an array, so it receives a one-value "Score"
        /// column. It is bound by property name, as in ResultModel.
        /// </summary>
        public float Score { get; set; }
    }

    /// <summary>
    /// One bar of the classification result.
    /// </summary>
    public class Class_Result
    {
        /// <summary>
        /// Value and LabelName are public fields, not properties. Until they are set, Value is 0
        /// and LabelName is null.
        /// </summary>
        public double Value;
        /// <summary>
        /// This is the label text shown next to the bar; nothing in this class links it to Value
        /// beyond their being set together.
        /// </summary>
        public string LabelName;
    }
}
