// Stand-in for the vendor's Clearcore2 sample data: a batch read from a plain JSON file in place of a binary .wiff;
// every answer is computed from that file's scans.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using Clearcore2.Data;
using Clearcore2.RawXYProcessing;

namespace Clearcore2.Data.DataAccess.SampleData
{
    public class Batch
    {
        public Sample[] Samples { get; set; }

        public static Batch Load(string fileName)
        {
            return JsonSerializer.Deserialize<Batch>(File.ReadAllText(fileName));
        }

        public string[] GetSampleNames()
        {
            return Samples.Select(s => s.Name).ToArray();
        }

        public Sample GetSample(int index)
        {
            return Samples[index];
        }
    }

    public class Sample
    {
        public string Name { get; set; }
        public MassSpectrometerSample MassSpectrometerSample { get; set; }
    }

    public class ADCSample
    {
    }

    public class DADSample
    {
    }

    public class MassSpectrometerSample
    {
        public MSExperiment[] Experiments { get; set; }

        public int ExperimentCount
        {
            get { return Experiments.Length; }
        }

        public MSExperiment GetMSExperiment(int index)
        {
            return Experiments[index];
        }

        public XYData GetTotalIonChromatogram()
        {
            return GetExtractedIonChromatogram(new ExtractedIonChromatogramSettings(double.MinValue, double.MaxValue));
        }

        // One point per cycle: the RT of the first experiment's scan, every experiment's XIC summed.
        public ExtractedIonChromatogram GetExtractedIonChromatogram(ExtractedIonChromatogramSettings settings)
        {
            double[] xValues = Experiments[0].Scans.Select(scan => scan.RetentionTime).ToArray();
            double[] yValues = new double[xValues.Length];
            foreach (MSExperiment experiment in Experiments)
            {
                double[] y = experiment.GetExtractedIonChromatogram(settings).GetActualYValues();
                for (int i = 0; i < yValues.Length; i++)
                {
                    yValues[i] += y[i];
                }
            }
            return new ExtractedIonChromatogram(xValues, yValues);
        }

        public List<IDAPrecursorIonInfo> GetAllPrecursorIons()
        {
            List<IDAPrecursorIonInfo> precursors = new List<IDAPrecursorIonInfo>();
            for (int i = 0; i < Experiments.Length; i++)
            {
                for (int j = 0; j < Experiments[i].Scans.Length; j++)
                {
                    MassSpectrumInfo info = Experiments[i].GetMassSpectrumInfo(j);
                    if (info.IsProductSpectrum)
                    {
                        precursors.Add(new IDAPrecursorIonInfo
                        {
                            Experiment = i,
                            ScanNumber = j,
                            RetentionTime = Experiments[i].GetRTFromExperimentScanIndex(j),
                            PrecursorMass = info.ParentMZ,
                            CollisionEnergy = info.CollisionEnergy
                        });
                    }
                }
            }
            return precursors;
        }
    }

    public class MSExperiment
    {
        public MSExperiment(MSExperimentInfo details, Scan[] scans)
        {
            Details = details;
            Details.NumberOfScans = scans.Length;
            Scans = scans;
        }

        public MSExperimentInfo Details { get; }
        public Scan[] Scans { get; }

        public MassSpectrum GetMassSpectrum(int index)
        {
            return new MassSpectrum(Scans[index].Mz, Scans[index].Intensity);
        }

        public MassSpectrumInfo GetMassSpectrumInfo(int index)
        {
            Scan scan = Scans[index];
            return new MassSpectrumInfo
            {
                MSLevel = scan.MSLevel,
                IsProductSpectrum = Details.ExperimentType == ExperimentType.Product,
                ParentMZ = scan.ParentMZ,
                CentroidMode = scan.CentroidMode,
                IsTOFData = scan.IsTOFData,
                CollisionEnergy = scan.CollisionEnergy
            };
        }

        public double GetRTFromExperimentScanIndex(int index)
        {
            return Scans[index].RetentionTime;
        }

        // The index of the scan nearest the retention time.
        public int RetentionTimeToExperimentScan(double retentionTime)
        {
            int nearest = 0;
            for (int i = 1; i < Scans.Length; i++)
            {
                if (Math.Abs(Scans[i].RetentionTime - retentionTime) < Math.Abs(Scans[nearest].RetentionTime - retentionTime))
                {
                    nearest = i;
                }
            }
            return nearest;
        }

        // The local maxima of the scan nearest the retention time.
        public PeakClass[] GetPeakArray(double retentionTime)
        {
            Scan scan = Scans[RetentionTimeToExperimentScan(retentionTime)];
            double[] y = scan.Intensity;
            List<PeakClass> peaks = new List<PeakClass>();
            for (int i = 0; i < y.Length; i++)
            {
                if ((i == 0 || y[i] > y[i - 1]) && (i == y.Length - 1 || y[i] > y[i + 1]))
                {
                    peaks.Add(new PeakClass { apexX = scan.Mz[i], apexY = y[i] });
                }
            }
            return peaks.ToArray();
        }

        public ExtractedIonChromatogram GetExtractedIonChromatogram(ExtractedIonChromatogramSettings settings)
        {
            double[] xValues = new double[Scans.Length];
            double[] yValues = new double[Scans.Length];
            for (int i = 0; i < Scans.Length; i++)
            {
                xValues[i] = Scans[i].RetentionTime;
                for (int j = 0; j < Scans[i].Mz.Length; j++)
                {
                    if (Scans[i].Mz[j] >= settings.StartMass && Scans[i].Mz[j] <= settings.EndMass)
                    {
                        yValues[i] += Scans[i].Intensity[j];
                    }
                }
            }
            return new ExtractedIonChromatogram(xValues, yValues);
        }
    }

    // One scan of the JSON batch.
    public class Scan
    {
        public double RetentionTime { get; set; }
        public double[] Mz { get; set; }
        public double[] Intensity { get; set; }
        public int MSLevel { get; set; }
        public bool CentroidMode { get; set; }
        public bool IsTOFData { get; set; }
        public double ParentMZ { get; set; }
        public double CollisionEnergy { get; set; }
    }

    public class MSExperimentInfo
    {
        public string ExperimentName { get; set; }
        public ExperimentType ExperimentType { get; set; }
        public double DefaultResolution { get; set; }
        public double StartMass { get; set; }
        public double EndMass { get; set; }
        public string SpectrumType { get; set; }
        public string RawDataType { get; set; }
        public string Polarity { get; set; }
        public string IDAType { get; set; }
        public string SourceType { get; set; }
        public MassRange[] MassRangeInfo { get; set; } = new MassRange[0];
        public int NumberOfScans { get; internal set; }
    }

    [JsonConverter(typeof(JsonStringEnumConverter))]
    public enum ExperimentType
    {
        MS,
        Product,
        MRM
    }

    [JsonDerivedType(typeof(MRMMassRange), "MRM")]
    public class MassRange
    {
    }

    public class MRMMassRange : MassRange
    {
        public double Q1Mass { get; set; }
        public double Q3Mass { get; set; }
        public double DwellTime { get; set; }
        public string ID { get; set; }
    }

    public class ExtractedIonChromatogramSettings
    {
        public ExtractedIonChromatogramSettings(double startMass, double endMass)
        {
            StartMass = startMass;
            EndMass = endMass;
        }

        public double StartMass { get; }
        public double EndMass { get; }
    }

    public class IDAPrecursorIonInfo
    {
        public int Experiment { get; set; }
        public int ScanNumber { get; set; }
        public double RetentionTime { get; set; }
        public double PrecursorMass { get; set; }
        public double CollisionEnergy { get; set; }
    }
}
