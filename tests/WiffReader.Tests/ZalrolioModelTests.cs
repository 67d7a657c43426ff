using System;
using System.IO;
using System.Reflection;
using Clearcore2.Data.DataAccess.SampleData;
using Clearcore2.Licensing;
using WiffReader;
using Xunit;

namespace WiffReader.Tests
{
    public class ZalrolioModelTests
    {
        private static readonly string DemoPath = Path.Combine(AppContext.BaseDirectory, "demo.wiff");

        private static ZalrolioModel Open()
        {
            return Open(new ZalrolioModel(), Batch.Load(DemoPath));
        }

        // Does what OpenWiffFile does after the licence check refuses its CreateBatch.
        private static ZalrolioModel Open(ZalrolioModel model, Batch batch)
        {
            // These tests expect OpenWiffFile to throw here, so they fail once a licence is
            // accepted.
            Assert.Throws<LicenseException>(() => model.OpenWiffFile(DemoPath));
            // GetField gives null if _wiffFile is renamed, and SetValue then throws, so this name
            // must match the field in ZalrolioModel.
            typeof(ZalrolioModel).GetField("_wiffFile", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(model, batch);
            model._msSamples = new MassSpectrometerSample[batch.GetSampleNames().Length];
            for (int i = 0; i < model._msSamples.Length; i++)
            {
                model._msSamples[i] = batch.GetSample(i).MassSpectrometerSample;
            }
            return model;
        }

        [Fact]
        public void LicenceCheckRefusesOpening()
        {
            ZalrolioModel model = new ZalrolioModel();
            Assert.Equal("SyneVik COM version 0.2!", model.Version());
            Assert.Throws<LicenseException>(() => model.OpenWiffFile("example/demo.wiff"));
            // The file name is kept even though opening was refused.
            Assert.Equal("example/demo.wiff", model.GetWiffFileName());
        }

        [Fact]
        public void Samples()
        {
            ZalrolioModel model = Open();
            Assert.Equal(new[] { "Sample A", "Sample B" }, model.GetSampleNames());
            Assert.Equal(2, model.GetSamples());
        }

        [Fact]
        public void Experiments()
        {
            ZalrolioModel model = Open();
            Assert.Equal(2, model.GetExperiments(0));
            Assert.Equal(1, model.GetExperiments(1));
            Assert.True(model.SelectExperiment(0, 1));
            Assert.False(model.SelectExperiment(1, 1));
        }

        [Fact]
        public void SpectrumRTGivesPeaksOfNearestScan()
        {
            // The scan nearest RT 1.2 is the one at 1.0. Its intensities 5, 40, 10, 20, 60 peak at
            // 40 and at the last point, 60, which gives m/z 200 and 500.
            Assert.Equal(new double[,] { { 200, 500 }, { 40, 60 } }, Open().GetSpectrumRT(0, 0, 1.2));
        }

        [Fact]
        public void SpectrumIndex()
        {
            ZalrolioModel model = Open();
            Assert.Equal(new double[,] { { 150, 250, 350 }, { 15, 5, 45 } }, model.GetSpectrumIndex(0, 1, 1));
            Batch reordered = Batch.Load(DemoPath);
            Array.Reverse(reordered.Samples[0].MassSpectrometerSample.Experiments);
            Open(model, reordered);
            // Reversing swaps the two experiments, so index 1 now reads the MS scan because
            // experiments are addressed by position.
            Assert.Equal(new double[,] { { 100, 200, 300, 400, 500 }, { 5, 40, 10, 20, 60 } }, model.GetSpectrumIndex(0, 1, 1));
        }

        [Fact]
        public void XicByExperiment()
        {
            ZalrolioModel model = Open();
            Assert.Equal(new double[,] { { 0.6, 1.1, 1.6 }, { 70, 50, 40 } }, model.XicByExp(0, 1, 200, 350));
            Assert.Equal(new double[,] { { 0.5, 1.0, 1.5 }, { 70, 50, 80 } }, model.MS1XIC(0, 150, 350));
        }

        [Fact]
        public void XicBySampleSumsTheMassWindowOfEveryExperiment()
        {
            ZalrolioModel model = Open();
            // Per cycle, the windows of both experiments add up at experiment 0's RTs. At 1.0, 50
            // from experiment 0 plus 15 + 5 + 45 = 65 from experiment 1 give 115.
            Assert.Equal(new double[,] { { 0.5, 1.0, 1.5 }, { 160, 115, 145 } }, model.XicBySample(0, 150, 350));
            Assert.Equal(new[] { 0.4, 1.4 }, model.GetRTRange(1));
        }

        [Fact]
        public void ScanAndRetentionTimeLookups()
        {
            ZalrolioModel model = Open();
            Assert.Equal(1.6, model.GetRTOfScan(0, 1, 2));
            // Experiment 0 scans sit at 0.5, 1.0 and 1.5, so 1.2 is nearest 1.0 and 1.3 is nearest
            // 1.5.
            Assert.Equal(1, model.GetIndexOfRT(0, 0, 1.2));
            Assert.Equal(2, model.GetIndexOfRT(0, 0, 1.3));
            Assert.Equal(3, model.GetNumCycles(1));
        }

        [Fact]
        public void ExperimentInfoOfMSAndMRM()
        {
            ZalrolioModel model = Open();
            string[] ms = model.ExperimentInfo(0, 0);
            Assert.Equal(new[] { "30000", "100", "1000", "TOF MS", "MS", "Profile", "Profile", "Positive" }, ms[0..8]);
            Assert.Equal(new[] { "Survey", "TurboSpray", "3" }, ms[10..]);
            string[] mrm = model.ExperimentInfo(1, 0);
            Assert.Equal(new[] { "1", "MRM", "MRM", "MRM", "MRM" }, mrm[0..5]);
        }

        [Fact]
        public void ScanDataOfMSAndProductScans()
        {
            ZalrolioModel model = Open();
            // The last two values are the scan's lowest and highest m/z. An MS scan gives -1 where
            // a product scan gives precursor m/z 500 and collision energy 40.
            Assert.Equal(new double[] { 1, -1, 0, 1, -1, 100, 500 }, model.GetScanData(0, 0, 1));
            Assert.Equal(new double[] { 2, 500, 1, 1, 40, 150, 350 }, model.GetScanData(0, 1, 1));
        }

        [Fact]
        public void SampleDataListsPrecursors()
        {
            ZalrolioModel model = Open();
            // Rows are experiment, scan, RT, precursor m/z and collision energy, with one column
            // per product scan. Sample 1 has no product scans, so it gives zero columns.
            double[,] expected = { { 1, 1, 1 }, { 0, 1, 2 }, { 0.6, 1.1, 1.6 }, { 400, 500, 300 }, { 35, 40, 30 } };
            Assert.Equal(expected, model.GetSampleData(0));
            Assert.Equal(0, model.GetSampleData(1).GetLength(1));
        }

        [Fact]
        public void DebugStateAfterSelection()
        {
            ZalrolioModel model = Open();
            model.SelectExperiment(1, 0);
            Assert.Equal(new[] { "0", "0", "1" }, model.DebugState()[0..3]);
        }

        [Fact]
        public void MRMInfoChannelsAndScans()
        {
            ZalrolioModel model = Open();
            Assert.Equal(new[] { "MRM", "Centroid", "Centroid", "Negative", "None", "TurboSpray", "3" }, model.GetMRMInfo(1, 0));
            string[,] channels =
            {
                { "Q1 Mass 400.2", "Q3 Mass 200.1", "DwellTime 50", "ID Analyte" },
                { "Q1 Mass 500.3", "Q3 Mass 250.1", "DwellTime 25", "ID Standard" }
            };
            Assert.Equal(channels, model.GetMRMChannels(1, 0));
            Assert.Equal(new double[,] { { 400.2, 3000 }, { 500.3, 2500 } }, model.MRMScan(1, 0, 1));
        }

        [Fact]
        public void MRMJobsRefuseAnMSExperiment()
        {
            ZalrolioModel model = Open();
            Assert.Equal(new[] { "Invalid- Not an MRM experiment." }, model.GetMRMInfo(0, 0));
            Assert.Equal(new string[,] { { "Invalid- Not an MRM experiment." } }, model.GetMRMChannels(0, 0));
        }
    }
}
