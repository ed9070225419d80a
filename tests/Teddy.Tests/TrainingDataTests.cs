using System;
using System.IO;
using System.Linq;
using Microsoft.Data.Analysis;
using Microsoft.ML.Data;
using Xunit;

namespace Teddy.Tests
{
    public class TrainingDataTests
    {
        /// <summary>
        /// Every shipped data file, read as the training code reads it, holds each feature column
        /// of InputModel as Single beside its label: Klasse for the classifier, U_level for the
        /// voltage models.
        /// </summary>
        [Fact]
        public void Training_data_holds_every_feature_column()
        {
            string[] features = SchemaDefinition.Create(typeof(InputModel)).Select(c => c.ColumnName)
                .Where(name => name != "Klasse").ToArray();
            string[] files = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Data"), "*.csv");
            Assert.Equal(8, files.Length);
            foreach (string file in files)
            {
                DataFrame data = DataFrame.LoadCsv(file, ';', true);
                string label = Path.GetFileName(file) == "Alle Merkmale 8 Klassen Normalized.csv" ? "Klasse" : "U_level";
                Assert.Contains(label, data.Columns.Select(c => c.Name));
                foreach (string feature in features)
                    Assert.Equal(typeof(float), data.Columns[feature].DataType);
            }
        }
    }
}
