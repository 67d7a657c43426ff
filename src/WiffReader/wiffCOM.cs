using System;
using System.Runtime.InteropServices;

namespace WiffReader
{
    /// <summary>
    /// The GUID and DispIds form the COM contract for late-bound clients. Changing or reusing one
    /// breaks existing callers. DispId 6 is not assigned.
    /// </summary>
    [Guid("59d3f2d4-9e0c-4546-888f-09407c0565e5")]
    public interface wiffCOM
    {
        //Functions to operate on wiff files
        [DispId(2)]
        String Version();
        /// <summary>
        /// Must be called before any method that takes a sample index.
        /// </summary>
        [DispId(3)]
        void OpenWiffFile(String filename);
        [DispId(4)]
        String GetWiffFileName();
        /// <summary>
        /// Sample order here defines the zero-based sample index used by every other method.
        /// </summary>
        [DispId(5)]
        String[] GetSampleNames();
        [DispId(7)]
        int GetSamples();

        [DispId(8)]
        int GetExperiments(int sample);
        /// <summary>
        /// Returns false when the experiment index is not below the sample's experiment count. The
        /// current selection is kept.
        /// </summary>
        [DispId(9)]
        bool SelectExperiment(int sample, int experiment);

        // Returns the peaks of the spectrum at a retention time.
        [DispId(10)]
        double[,] GetSpectrumRT(int sample, int experiment, double RT);

        // Returns a list of X Y vals representing a mass spectrum.
        [DispId(11)]
        double[,] GetSpectrumIndex(int sample, int experiment, int scanIndex);

        // Discrete XIC functions w/ different inputs.
        [DispId(12)]
        double[,] XicByExp(int sample, int experiment, double massFrom, double massTo);
        /// <summary>
        /// Uses experiment 0 of the sample.
        /// </summary>
        [DispId(13)]
        double[,] MS1XIC(int sample, double massFrom, double massTo);
        [DispId(14)]
        double[,] XicBySample(int sample, double massFrom, double massTo);

        // Returns the retention time range.
        [DispId(15)]
        double[] GetRTRange(int sample);

        // Returns the RT of a scan in a specic experiment.  
        [DispId(16)]
        double GetRTOfScan(int sample, int experiment, int scan);
        //returns the index of rt
        [DispId(17)]
        int GetIndexOfRT(int sample, int experiment, double rt);
        // Returns the number of cycles in a sample. 
        [DispId(18)]
        int GetNumCycles(int sample);

        // Get experiment info
        [DispId(19)]
        string[] ExperimentInfo(int sample, int experiment);
        /// <summary>
        /// Returns seven values for one scan. -1 marks fields that apply only to product spectra.
        /// </summary>
        [DispId(20)]
        double[] GetScanData(int sample, int experiment, int index);

        // Returns data about the IDA scan and the metadata.         
        [DispId(21)]
        double[,] GetSampleData(int sample);

        /// <summary>
        /// Throws until a file is opened and an experiment selected.
        /// </summary>
        [DispId(22)]
        String[] DebugState();

        // Get basic info about the MRM in the experiment.
        [DispId(23)]
        String[] GetMRMInfo(int sample, int experiment);

        // Returns the MRM channels in the experiment.  
        [DispId(24)]
        String[,] GetMRMChannels(int sample, int experiment);

        // Returns the MRM scans as a combination of double values.
        [DispId(25)]
        double[,] MRMScan(int sample, int experiment, int cycle);

    }
}
