/*
 * Wraps a WIFF batch reader behind a COM-visible class so that COM clients can open a file and
 * pull samples, spectra, chromatograms and metadata out as plain arrays. OpenWiffFile has to run
 * first: it builds the batch and caches one mass spectrometer sample per sample name in
 * _msSamples, which the sample-indexed methods read from. Experiment-level methods share one
 * cached experiment in _experiment, identified by _experimentSample and _experimentIndex. They
 * call SelectExperiment only when the requested pair differs from that cache, so repeated calls on
 * one experiment reuse the same object. Results are copied into 2-D double or string arrays, most
 * of them with X values in row 0 and Y values in row 1.
 */
using System;
using System.Runtime.InteropServices;
using Clearcore2.Data.AnalystDataProvider;
using Clearcore2.Data.DataAccess.SampleData;
using Clearcore2.Licensing;

namespace WiffReader
{
    /// <summary>
    /// With ClassInterfaceType.None, COM clients reach the class only through the wiffCOM members,
    /// and ComSourceInterfaces exposes the events through ZalrolioModel_Events.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(ZalrolioModel_Events))]
    [ComVisibleAttribute(true)]
    [Guid("9EABBBB3-5A2A-4F73-AA60-F87B736D3476")]
    public class ZalrolioModel : wiffCOM
    {
        //event declaration
        public event Action<string> WiffFileSelected;
        public event Action<string> SampleSelected;
        public event Action<string> ExperimentSelected;
        public event Action<string> DataExtracted;
        public event Action<string> AdcChannelSelected;

        private const string AllExperiments = "All";

        /// <summary>
        /// The constructor creates this provider once, and OpenWiffFile passes it to every batch it
        /// opens.
        /// </summary>
        public Clearcore2.Data.AnalystDataProvider.AnalystWiffDataProvider _dataProvider;
        private string _wiffFilePath;
        private Clearcore2.Data.DataAccess.SampleData.Batch _wiffFile;
        /// <summary>
        /// Holds one entry per sample, in the order GetSampleNames reports them, and stays null
        /// until OpenWiffFile runs.
        /// </summary>
        public Clearcore2.Data.DataAccess.SampleData.MassSpectrometerSample[] _msSamples;
        private Clearcore2.Data.DataAccess.SampleData.ADCSample _adcSample;
        private Clearcore2.Data.DataAccess.SampleData.DADSample _dadSample;
        private int _sampleIndex = 0;
        /// <summary>
        /// Starts at -1, which no valid experiment index matches, so the first experiment-level
        /// call always goes through SelectExperiment.
        /// </summary>
        private int _experimentIndex = -1;
        private int _adcChannelIndex = -1;

        /// <summary>
        /// _experimentSample and _experimentIndex together name the experiment held here, and the
        /// cache checks compare against that pair.
        /// </summary>
        public Clearcore2.Data.DataAccess.SampleData.MSExperiment _experiment;
        public int _experimentSample;

        /// <summary>
        /// The license keys are assigned to the static LicenseKeys holder before the data provider
        /// is constructed, so licensing is in place when the provider is created.
        /// </summary>
        public ZalrolioModel()
        {
            // We need a license to use this dll
            LicenseKeys.Keys = new string[] { 
                              @"<?xml version=""1.0"" encoding=""utf-8""?>
                                                            <license_key>
                                                                <company_name>TalraVo| Redistributable Beta Agreement 2012-06-12</company_name>
                                                                <product_name>ProcessingFramework</product_name>
                                                                <features>WiffReaderSDK</features>
                                                                <key_data>
                                                                    YOUR_LICENSE_KEY_DATA
                                                                </key_data>
                                                            </license_key>"
            };

            _dataProvider = new AnalystWiffDataProvider();
        }

        // Some useful utility method to aid debugging     
        
        public string Version()
        {
            return "SyneVik COM version 0.2!";
           
        }

        /// <summary>
        /// Reopening replaces the batch and the sample cache for the new file.
        /// </summary>
        public void OpenWiffFile(string fileName)
        {
            _wiffFilePath = fileName;
            // Clearing the experiment index stops a cached experiment from the previous file from
            // being reused when only the sample index happens to match.
            _experimentIndex = -1;
            _wiffFile = AnalystDataProviderFactory.CreateBatch(_wiffFilePath, _dataProvider);
            String[] samples = _wiffFile.GetSampleNames();
            int s = samples.Length;
            _msSamples = new MassSpectrometerSample[s]; //mass spec sample array
            // Sample indices follow the name order; for example, 3 names give GetSample(0),
            // GetSample(1) and GetSample(2).
            for (int i = 0; i < s; i++)
            {
                _msSamples[i] = _wiffFile.GetSample(i).MassSpectrometerSample;
            }

        }

        public string GetWiffFileName()
        {
            return _wiffFilePath;
        }

        public String[] GetSampleNames()
        {
            // Asks the batch each time rather than using a cached copy, so a file must already be
            // open.
            return _wiffFile.GetSampleNames();
        }

        //gets total number of samples
        public int GetSamples()
        {
            return GetSampleNames().Length;
        }

        public int GetExperiments(int sample) {
            // Valid experiment indices for the sample run from 0 to ExperimentCount - 1.
            return _msSamples[sample].ExperimentCount;
        }

        /// <summary>
        /// Accepts an experiment index only when it is below the sample's ExperimentCount. With 2
        /// experiments, indices 0 and 1 return true and 2 returns false, and a false result leaves
        /// the cached experiment and its key unchanged.
        /// </summary>
        public bool SelectExperiment(int sampleIndex, int experimentIndex)
        {

            MassSpectrometerSample sample = _msSamples[sampleIndex];

            if (sample.ExperimentCount > experimentIndex)
            {
                _experimentSample = sampleIndex;
                _experimentIndex = experimentIndex;
                _experiment = sample.GetMSExperiment(experimentIndex);
                return true;

            }
            else
            {
                return false;
            }


        }

       
        public double[,] GetSpectrumRT(int sample, int experiment, double RT)
        {
            // Reselects only when the sample or experiment differs from the cached pair, so a run
            // of calls on one experiment costs a single lookup.
            if (_experimentSample != sample || _experimentIndex != experiment)
            {
                SelectExperiment(sample, experiment);
            }
            Clearcore2.RawXYProcessing.PeakClass[] peaks = _experiment.GetPeakArray(RT);

            // Row 0 holds each peak's apexX and row 1 its apexY, one column per peak, so a
            // spectrum with no peaks gives a 2 x 0 array.
            double[,] val = new double[2, peaks.Length];
            for (int i = 0; i < peaks.Length; i++)
            {
                val[0, i] = peaks[i].apexX;
                val[1, i] = peaks[i].apexY;
            }

            return val;
        }

        public double[,] GetSpectrumIndex(int sample, int experiment, int scanIndex)
        {
            if (_experimentSample != sample || _experimentIndex != experiment)
            {
                SelectExperiment(sample, experiment);
            }

            // scanIndex counts scans within the selected experiment, not within the whole sample.
            Clearcore2.Data.MassSpectrum spectrum = _experiment.GetMassSpectrum(scanIndex);

            double[] xvals = spectrum.GetActualXValues();
            double[] yvals = spectrum.GetActualYValues();
            // Uses the same layout as GetSpectrumRT, with X values in row 0 and Y values in row 1.
            double[,] val = new double[2, xvals.Length];
            for (int i = 0; i < xvals.Length; i++)
            {
                val[0, i] = xvals[i];
                val[1, i] = yvals[i];

            }
            return val;
        }

        /* XIC By experiment*/

        public double[,] XicByExp(int sample, int experiment, double massFrom, double massTo)
        {
            if (_experimentSample != sample || _experimentIndex != experiment)
            {
                SelectExperiment(sample, experiment);
            }
         
            // The settings carry only the mass window from massFrom to massTo, and the
            // chromatogram is taken from the cached experiment.
            ExtractedIonChromatogramSettings chromSettings = new ExtractedIonChromatogramSettings(massFrom, massTo);
            Clearcore2.Data.ExtractedIonChromatogram xic = _experiment.GetExtractedIonChromatogram(chromSettings);
            

            double[] xData = xic.GetActualXValues();
            double[] yData = xic.GetActualYValues();
            double[,] val = new double[2, xData.Length];
            for (int i = 0; i < xData.Length; i++)
            {
                val[0, i] = xData[i];
                val[1, i] = yData[i];

            }            
            return val;        
        }

        /* XIC By experiment 0 */
        public double[,] MS1XIC(int sample, double massFrom, double massTo)
        {
            // Fixes the experiment to 0, so calling this moves the cached experiment to experiment
            // 0 of the sample.
            return XicByExp(sample, 0, massFrom, massTo);           
        }

        /* XIC By Sample */
        public double[,] XicBySample(int sample, double massFrom, double massTo)
        {

            // Takes the chromatogram from the whole sample rather than one experiment, and leaves
            // the experiment cache untouched.
            Clearcore2.Data.ExtractedIonChromatogram xic = _msSamples[sample].GetExtractedIonChromatogram(new ExtractedIonChromatogramSettings(massFrom, massTo));
            double[] xData = xic.GetActualXValues();
            double[] yData = xic.GetActualYValues();
            double[,] val = new double[2, xData.Length];
            for (int i = 0; i < xData.Length; i++)
            {
                val[0, i] = xData[i];
                val[1, i] = yData[i];

            }
            return val;

        }     

        public double[] GetRTRange(int sample)
        {
            // The X values of the total ion chromatogram are retention times, and the range is
            // read from them.
            Clearcore2.Data.XYData tic = _msSamples[sample].GetTotalIonChromatogram();
            double[] v = tic.GetActualXValues();
            double[] val = new double[2];
            // Returns the first and last X values; for example, X values [0.1, 0.2, …, 12.5] give
            // [0.1, 12.5]. An empty chromatogram throws IndexOutOfRangeException at v[0].
            val[0] = v[0];
            val[1] = v[v.Length - 1];
            return val;
        }

        /* Gets RT of scan*/
        public double GetRTOfScan(int sample, int experiment, int scan)
        {

            if (_experimentSample != sample || _experimentIndex != experiment)
            {
                SelectExperiment(sample, experiment);
            }
            // Converts a scan index within the experiment into its retention time, the reverse of
            // GetIndexOfRT.
            return _experiment.GetRTFromExperimentScanIndex(scan);
        }

        /* Main Function to get scan index */
        public int GetIndexOfRT(int sample, int experiment, double rt)
        {            
            if (_experimentSample != sample || _experimentIndex != experiment)
            {
                SelectExperiment(sample, experiment);
            }
            
            return _experiment.RetentionTimeToExperimentScan(rt);
        }

        public int GetNumCycles(int sample)
        {
            // Counts cycles from experiment 0 only, and moves the cache to that experiment as a
            // side effect.
            if (_experimentSample != sample || _experimentIndex != 0)
            {
                SelectExperiment(sample, 0);
            }
            return _experiment.Details.NumberOfScans;
        }


        public string[] ExperimentInfo(int sample, int experiment)
        {
            if (_experimentSample != sample || _experimentIndex != experiment)
            {
                SelectExperiment(sample, experiment);
            }

            Clearcore2.Data.DataAccess.SampleData.MSExperimentInfo e = _experiment.Details;
            
            // Slot 0 holds the resolution, slots 1 and 2 the start and end mass, slots 3 to 7 the
            // name, type, spectrum type, raw data type and polarity, and slots 9 to 12 the mass
            // ranges, IDA type, source type and scan count. Slot 8 is not assigned and stays null.
            string[] res = new string[13];
            res[0] = e.DefaultResolution.ToString();
            // MRM experiments put the text "MRM" in place of the start and end mass.
            if (e.ExperimentType != ExperimentType.MRM)
            {

                res[1] = e.StartMass.ToString();
                res[2] = e.EndMass.ToString();
            }
            else
            {
                res[1] = "MRM";
                res[2] = "MRM";
            }
                res[3]= e.ExperimentName;
                res[4] = e.ExperimentType.ToString();  
                res[5] = e.SpectrumType.ToString();
                res[6]= e.RawDataType.ToString();
                res[7] = e.Polarity.ToString();
                res[9] = e.MassRangeInfo.ToString();
                res[10] = e.IDAType.ToString();
                res[11] = e.SourceType.ToString();
                res[12] = e.NumberOfScans.ToString();

                return res;

        }

        public double[] GetScanData(int sample, int experiment, int index)
        {      
            if (_experimentSample != sample || _experimentIndex != experiment)
            {
                SelectExperiment(sample, experiment);
            }                                   
            
            // The spectrum info and the spectrum itself come from the same scan index, so the
            // flags and the X range below describe one scan.
            Clearcore2.Data.MassSpectrumInfo info = _experiment.GetMassSpectrumInfo(index);
            Clearcore2.Data.MassSpectrum spectrum = _experiment.GetMassSpectrum(index);

            // Layout: MS level, parent m/z, centroid flag as 1/0, TOF flag as 1/0, collision
            // energy, and the calculated minimum and maximum X. Non-product spectra get -1 for
            // parent m/z and collision energy; for example, an MS1 scan yields res[1] = -1.
            double[] res = new double[7];
            res[0] = info.MSLevel;
            res[1] = info.IsProductSpectrum ? info.ParentMZ : -1;
            res[2] = info.CentroidMode ? 1 : 0;
            res[3] = info.IsTOFData ? 1 : 0;
            res[4] = info.IsProductSpectrum ? info.CollisionEnergy : -1;
            res[5] = spectrum.CalculatedMinimumXValue;
            res[6] = spectrum.CalculatedMaximumXValue;
            return res;
        }

        public double[,] GetSampleData(int sample)
        {

            // Collects the precursor ions across the whole sample, independent of the cached
            // experiment.
            System.Collections.Generic.List<Clearcore2.Data.DataAccess.SampleData.IDAPrecursorIonInfo> precursors = _msSamples[sample].GetAllPrecursorIons();
            // Five rows (experiment, scan number, retention time, precursor mass, collision
            // energy) with one column per precursor, so a sample with no precursors gives a 5 x 0
            // array.
            double[,] val = new double[5,precursors.Count];
            for (int i = 0; i < precursors.Count; i++) {
                val[0,i] = precursors[i].Experiment;
                val[1,i] = precursors[i].ScanNumber; 
                val[2,i] = precursors[i].RetentionTime;
                val[3,i] =   precursors[i].PrecursorMass;
                val[4,i] = precursors[i].CollisionEnergy;                           
            }
            return val;                
        }


        // Gets the current state, for debugging.
        // result is sample index, experiment index, experiment sample, file, experiment.
        public String[] DebugState()
        {
            // Calls ToString on the batch and the experiment, so it needs a file to be open and an
            // experiment to be selected first.
            string[] val = new string[5];
            val[0] = _sampleIndex.ToString();
            val[1] = _experimentIndex.ToString();
            val[2] = _experimentSample.ToString();
            val[3] = _wiffFile.ToString();
            val[4] = _experiment.ToString();
            
            return val;
        }

        // Get basic info about the MRM in the experiment.
        public String[] GetMRMInfo(int sample, int experiment)
        {
            // Selects the experiment on every call, without the cache check the other methods use.
            SelectExperiment(sample, experiment);
            Clearcore2.Data.DataAccess.SampleData.MSExperimentInfo e = _experiment.Details;
            // Callers can tell the cases apart by length: 1 element means a non-MRM experiment and
            // 7 means MRM details.
            if (e.ExperimentType != ExperimentType.MRM)
            {
                                 
                    string[] res1 = new string[1];
                    res1[0] = "Invalid- Not an MRM experiment.";
                    return res1;                            
            }
            string[] res = new string[7];                                                   
            res[0] = e.ExperimentType.ToString();
            res[1] =  e.SpectrumType.ToString();           
            res[2] = e.RawDataType.ToString();
            res[3] = e.Polarity.ToString();
            res[4] = e.IDAType.ToString();
            res[5] = e.SourceType.ToString();
            res[6] = e.NumberOfScans.ToString();

            return res;
        }

        // Returns the MRM channels in the experiment.  
        public String[,] GetMRMChannels(int sample, int experiment)
        {            
            // A non-MRM experiment returns a 1 x 1 array holding only the message, instead of the
            // N x 4 channel table.
            SelectExperiment(sample, experiment);
            Clearcore2.Data.DataAccess.SampleData.MSExperimentInfo e = _experiment.Details;
            if (e.ExperimentType != ExperimentType.MRM)
            {
                                    
                String[,] res2 = new String[1,1];
                res2[0, 0] = "Invalid- Not an MRM experiment.";

                return res2;            
            }
            // Casting of MRM channels
            String[,] res = new String[e.MassRangeInfo.Length, 4];
            // Gives one row per mass range, with columns for Q1 mass, Q3 mass, dwell time and ID,
            // each stored as labelled text such as "Q1 Mass 300.1".
            for(int i = 0; i< e.MassRangeInfo.Length; i++)
            {              
                MRMMassRange range = e.MassRangeInfo[i] as MRMMassRange;
                res[i,0] = "Q1 Mass " + range.Q1Mass.ToString();
                res[i,1] = "Q3 Mass " + range.Q3Mass.ToString();
                res[i,2] = "DwellTime " + range.DwellTime.ToString();
                res[i,3] = "ID " + range.ID.ToString();
                
            }
            
            return res;
        }


        // Returns the MRM scans as a combination of double values.
        public double[,] MRMScan(int sample, int experiment, int cycle)
        {
            if (_experimentSample != sample || _experimentIndex != experiment)
            {
                SelectExperiment(sample, experiment);
            }

            // The cycle number is used directly as the scan index of the selected experiment.
            Clearcore2.Data.MassSpectrum spectrum = _experiment.GetMassSpectrum(cycle);                       
            double[] xValues = spectrum.GetActualXValues();
            double[] yValues = spectrum.GetActualYValues();
            
            // This array is transposed relative to the other methods: one row per point with X in
            // column 0 and Y in column 1. For example, 3 transitions give a 3 x 2 array.
            double[,] data = new double[xValues.Length,2];
            for (int i = 0; i < xValues.Length; i++ )
            {
                data[i,0] = xValues[i];
                data[i,1] = yValues[i];

            }
            return data;        
        }   

    }


}
