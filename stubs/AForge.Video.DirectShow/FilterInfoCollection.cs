// Stand-in for the AForge DirectShow device list: no camera is found.
using System;
using System.Collections;

namespace AForge.Video.DirectShow
{
    public static class FilterCategory
    {
        public static readonly Guid VideoInputDevice = new Guid("860BB310-5D01-11D0-BD3B-00A0C911CE86");
    }

    public class FilterInfoCollection : CollectionBase
    {
        /// <summary>Lists the devices of the category: here there are none.</summary>
        public FilterInfoCollection(Guid category)
        {
        }
    }
}
