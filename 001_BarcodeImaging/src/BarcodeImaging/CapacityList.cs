/*
 * An ArrayList whose only addition is a constructor that presizes its capacity.
 */
using System.Collections;

namespace BarcodeImaging
{
    internal class CapacityList : ArrayList
    {

        internal CapacityList(int capacity)
            : base(capacity)
        {
        }
    }

} // end namespace
