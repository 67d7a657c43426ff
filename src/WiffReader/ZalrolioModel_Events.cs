/*
 * Declares five dispatch-only callbacks, each taking one string, which a COM client implements to
 * receive ZalrolioModel's notifications.
 */
using System;
using System.Runtime.InteropServices;

namespace WiffReader
{
    // Events raised by ZalrolioModel to COM clients.
    [Guid("3B1E8C52-7A4D-4E0F-9C6B-2D5A8F1E4C37")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ZalrolioModel_Events
    {
        /// <summary>
        /// Late-bound clients dispatch by these DispIds, so changing or reusing one breaks existing
        /// handlers.
        /// </summary>
        [DispId(1)]
        void WiffFileSelected(String fileName);
        [DispId(2)]
        void SampleSelected(String sample);
        [DispId(3)]
        void ExperimentSelected(String experiment);
        [DispId(4)]
        void DataExtracted(String data);
        [DispId(5)]
        void AdcChannelSelected(String channel);
    }
}
