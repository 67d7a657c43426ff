/*
 * Prints a new ZalrolioModel's version, opens the file named by the first command-line argument
 * through its wiffCOM interface, then prints each sample's experiment count and retention-time
 * range. If the open fails, it prints the exception message to standard error and exits with 1;
 * otherwise it exits with 0.
 */
using System;
using WiffReader;

namespace WiffReader.Example
{
    // Uses ZalrolioModel through its COM interface, as a COM client would.
    public class Program
    {
        public static int Main(string[] args)
        {
            wiffCOM wiff = new ZalrolioModel();
            Console.WriteLine(wiff.Version());
            try
            {
                // args[0] is read inside the try, so running with no arguments is caught here too
                // and also exits with 1.
                wiff.OpenWiffFile(args[0]);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e.Message);
                return 1;
            }

            String[] samples = wiff.GetSampleNames();
            for (int i = 0; i < samples.Length; i++)
            {
                // Samples are addressed by their position in the name array, and element 0 of the
                // range is printed as the start, element 1 as the end.
                double[] rtRange = wiff.GetRTRange(i);
                Console.WriteLine(samples[i] + ": " + wiff.GetExperiments(i) + " experiments, RT " + rtRange[0] + " to " + rtRange[1]);
            }
            return 0;
        }
    }
}
