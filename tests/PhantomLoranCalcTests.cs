/*
 * Checks PhantomLoranCalc against fixed values. It tests which stations a pair string selects,
 * that LatLon inverts TDs back to the position they came from, and how GRI reads its list. TDs are
 * rounded to two decimals so exact equality can hold.
 */
using System;
using Torrimex.Navsuite.Common;
using Xunit;

public class PhantomLoranCalcTests
{
    // About 41.07 N, 71.86 W
    const double Lat = 0.7168, Lon = 1.2542;

    static (double, double) TDs(short gri, string pair)
    {
        PhantomLoranCalc.TDs(gri, Lat, Lon, out double a, out double b, pair, false);
        return (Math.Round(a, 2), Math.Round(b, 2));
    }

    [Fact]
    public void TDsPicksThePairsStations()
    {
        // A null pair acts like "1,2". The calls below show station 1 gives 14667.24 and station 2
        // gives 25997.39.
        Assert.Equal((14667.24, 25997.39), TDs(9960, null));
        var (y, z) = TDs(9960, "3,4");
        Assert.Equal((25997.39, z), TDs(9960, "2,4"));
        Assert.Equal((14667.24, y), TDs(9960, "1,3"));
        // 9940 has no fourth station, 7170 no chain
        Assert.Equal((TDs(9940, "2,3").Item2, 0), TDs(9940, "3,4"));
        Assert.Equal((0, 0), TDs(7170, "1,2"));
    }

    [Fact]
    public void LatLonFindsThePositionOfItsTDs()
    {
        double lat = 0.7156, lon = 1.2566;
        // TDs of 1 and 2 fit no position, so the estimate must come back unchanged.
        PhantomLoranCalc.LatLon(9960, 1, 2, ref lat, ref lon);
        Assert.Equal((0.7156, 1.2566), (lat, lon));
        var (a, b) = TDs(9960, "1,2");
        PhantomLoranCalc.LatLon(9960, a, b, ref lat, ref lon);
        Assert.Equal(Lat, lat, 1e-6);
        Assert.Equal(Lon, lon, 1e-6);
    }

    [Fact]
    public void GRIReadsTheList()
    {
        Assert.Equal(9960, PhantomLoranCalc.GRI(PhantomLoranCalc.DefaultGRI));
        Assert.Throws<IndexOutOfRangeException>(() => PhantomLoranCalc.GRI(18));
    }
}
