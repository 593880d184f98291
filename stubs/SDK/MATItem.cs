// Stand-in for the MobileAppTracking SDK's event item, laid out as the native tracker reads it.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public struct MATItem
{
    public string name;
    public int quantity;
    public double unitPrice;
    public double revenue;
}
