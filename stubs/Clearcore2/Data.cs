// Stand-in for the vendor's Clearcore2 data types: x/y arrays, spectra, chromatograms and peaks.
using System.Linq;

namespace Clearcore2.Data
{
    public class XYData
    {
        private readonly double[] _xValues;
        private readonly double[] _yValues;

        public XYData(double[] xValues, double[] yValues)
        {
            _xValues = xValues;
            _yValues = yValues;
        }

        public double[] GetActualXValues()
        {
            return _xValues;
        }

        public double[] GetActualYValues()
        {
            return _yValues;
        }
    }

    public class MassSpectrum : XYData
    {
        public MassSpectrum(double[] xValues, double[] yValues) : base(xValues, yValues)
        {
        }

        public double CalculatedMinimumXValue
        {
            get { return GetActualXValues().Min(); }
        }

        public double CalculatedMaximumXValue
        {
            get { return GetActualXValues().Max(); }
        }
    }

    public class ExtractedIonChromatogram : XYData
    {
        public ExtractedIonChromatogram(double[] xValues, double[] yValues) : base(xValues, yValues)
        {
        }
    }

    public class MassSpectrumInfo
    {
        public int MSLevel { get; set; }
        public bool IsProductSpectrum { get; set; }
        public double ParentMZ { get; set; }
        public bool CentroidMode { get; set; }
        public bool IsTOFData { get; set; }
        public double CollisionEnergy { get; set; }
    }
}

namespace Clearcore2.RawXYProcessing
{
    public class PeakClass
    {
        public double apexX;
        public double apexY;
    }
}
