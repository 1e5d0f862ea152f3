#:project ../src/Common.csproj
using Torrimex.Navsuite.Common;

// The three jobs on the default GRI at 41.07 N, 71.86 W
const double D2R = Math.PI / 180;
short gri = (short)PhantomLoranCalc.GRI(PhantomLoranCalc.DefaultGRI);
PhantomLoranCalc.TDs(gri, 41.07 * D2R, 71.86 * D2R, out double tdA, out double tdB, "1,2", false);
double lat = 41 * D2R, lon = 72 * D2R;
PhantomLoranCalc.LatLon(gri, tdA, tdB, ref lat, ref lon);
Console.WriteLine($"GRI {gri}: TDs {tdA:F2}, {tdB:F2} us, back at {lat / D2R:F4} N {lon / D2R:F4} W");
