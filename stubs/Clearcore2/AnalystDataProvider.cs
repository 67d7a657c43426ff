// Stand-in for the vendor's Clearcore2 Analyst data provider: the licence check, then the JSON batch loader.
using Clearcore2.Data.DataAccess.SampleData;
using Clearcore2.Licensing;

namespace Clearcore2.Data.AnalystDataProvider
{
    public class AnalystWiffDataProvider
    {
    }

    public static class AnalystDataProviderFactory
    {
        public static Batch CreateBatch(string fileName, AnalystWiffDataProvider provider)
        {
            LicenseKeys.Check();
            return Batch.Load(fileName);
        }
    }
}
