/*
 * Declares a callback that receives a VendorInfo object and returns nothing.
 */
using System.Windows.Forms;

namespace NorvoDor 
{
    public delegate void VendorEventHandler(VendorInfo vendor);
}
