/*
 * Two ArrayList subclasses whose constructors only pass an initial capacity to the base list.
 */
using System.Collections;

namespace Barcodes.PDF417.Support
{
  internal class CapacityArrayList : ArrayList
  {
    public CapacityArrayList(int cap) : base(cap) { }
  }

  internal class SizedArrayList : ArrayList
  {
    public SizedArrayList(int cap) : base(cap) { }
  }

}
