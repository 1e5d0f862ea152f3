// Stands in for the PhantomLoran library: Loran-C TDs from station positions, and back.
using static System.Math;

namespace PhantomLoran
{
    // A position in radians, longitude east-positive
    public class LatLon
    {
        private double _Lat, _Lon;

        public LatLon(double lat, double lon, bool degrees)
        {
            double k = degrees ? PI / 180 : 1;
            _Lat = lat * k;
            _Lon = lon * k;
        }

        public double GetLat_InRadians() => _Lat;
        public double GetLon_InRadians() => _Lon;
    }  // end of LatLon

    // TDs in microseconds, one per secondary in letter order
    public class LoranTD
    {
        public double TD0, TD1, TD2, TD3;
    }  // end of LoranTD

    public class PhantomLoranInterface
    {
        // From ../shared/loran-chains.txt: GRI, master lat, lon, then each secondary's lat, lon, delay
        private static double[][] _Chains =
        [
            [4990, 16.7456, -169.5085, 20.247, -155.8859, 15972.23, 28.395, -178.2916, 34253.18],
            [5930, 46.8076, -67.927, 41.2533, -69.9774, 13131.88, 46.7756, -53.1743, 28754.93, 52.3765, -55.7077, 41594.56],
            [5990, 51.9664, -122.3671, 55.4391, -131.2553, 13343.6, 47.0634, -119.7442, 28927.36, 50.6083, -127.3579, 42266.63],
            [7930, 59.9882, -45.1741, 64.9074, -23.9226, 15068.02, 62.2999, -7.0739, 27803.77, 46.7757, -53.1743, 48212.2],
            [7960, 63.3286, -142.8087, 57.439, -152.3696, 13804.45, 55.4391, -131.2553, 29651.14, 65.2445, -166.8867, 48932.52],
            [7970, 62.2999, -7.0739, 54.8083, 8.2936, 30065.62, 68.6351, 14.4632, 15048.09, 64.9074, -23.9226, 48944.54, 70.9146, -8.7328, 63216.31],
            [7980, 30.9941, -85.1691, 30.7259, -90.8286, 12809.54, 26.532, -97.8332, 27443.38, 27.033, -80.1147, 45201.88, 34.0628, -77.9128, 61542.72],
            [7990, 38.8724, 16.7185, 35.5225, 12.5252, 12755.98, 40.9725, 27.8672, 32273.29, 42.0602, 3.2045, 50999.74],
            [8000, 53.1307, 34.9124, 61.759, 33.6946, 13217.21, 53.132, 25.3961, 27125, 44.8889, 33.8733, 53070.25, 53.2882, 48.1148, 67941.6],
            [8970, 39.8521, -87.4866, 30.9941, -85.1691, 14355.11, 42.7141, -76.8259, 31162.06, 48.6139, -94.555, 47753.74, 36.5058, -102.8999, 63669.46],
            [9940, 39.5519, -118.8322, 47.0634, -119.7442, 13796.9, 38.7825, -122.4955, 28094.5, 35.3218, -114.8047, 41967.3],
            [9960, 42.7141, -76.8259, 46.8076, -67.927, 13797.2, 41.2533, -69.9774, 26969.93, 34.0628, -77.9128, 42221.65, 39.8521, -87.4866, 57162.06],
            [9970, 24.801, 141.3252, 24.2856, 153.9816, 15283.98, 42.7437, 143.7194, 36685.17, 26.607, 128.1492, 59463.29, 9.5461, 138.1654, 80746.76],
            [9990, 57.1534, -170.2517, 52.8289, 173.1804, 14875.25, 65.2445, -166.8867, 32068.95, 57.439, -152.3696, 46590.45],
        ];

        // TDs plus corrections; quick ones leave out the SF
        public LoranTD LatLon_To_TD_CalculateCorrections(short gri, LatLon position, LoranTD corrections, bool quickCorrections)
        {
            double T(int n) => TD(gri, position.GetLat_InRadians(), position.GetLon_InRadians(), n, !quickCorrections);
            return new LoranTD { TD0 = T(0) + corrections.TD0, TD1 = T(1) + corrections.TD1, TD2 = T(2) + corrections.TD2, TD3 = T(3) + corrections.TD3 };
        }

        // The position with TDs tdA, tdB of some two secondaries, by Newton's method; else null
        public LatLon TD_To_LatLon_Best(short gri, double tdA, double tdB, LatLon estimate)
        {
            const double h = 1e-7;
            for (int i = 0; i < 16; i++)
            {
                int a = i / 4, b = i % 4;
                double lat = estimate.GetLat_InRadians(), lon = estimate.GetLon_InRadians();
                double Fa(double la, double lo) => TD(gri, la, lo, a, true) - tdA;
                double Fb(double la, double lo) => TD(gri, la, lo, b, true) - tdB;
                for (int n = 0; a != b && n < 20; n++)
                {
                    double fa = Fa(lat, lon), fb = Fb(lat, lon);
                    if (Abs(fa) < 0.01 && Abs(fb) < 0.01)
                        return new LatLon(lat, lon, false);
                    // Jacobian by forward differences
                    double aLat = (Fa(lat + h, lon) - fa) / h, aLon = (Fa(lat, lon + h) - fa) / h;
                    double bLat = (Fb(lat + h, lon) - fb) / h, bLon = (Fb(lat, lon + h) - fb) / h;
                    double det = aLat * bLon - aLon * bLat;
                    lat -= (fa * bLon - aLon * fb) / det;
                    lon -= (aLat * fb - bLat * fa) / det;
                }
            }
            return null;
        }

        // TD of secondary n, or NaN where there is none
        private static double TD(short gri, double lat, double lon, int n, bool sf)
        {
            int k = 3 + 3 * n;
            foreach (double[] c in _Chains)
                if (c[0] == gri && c.Length > k + 2)
                    return c[k + 2] + Time(lat, lon, c[k], c[k + 1], sf) - Time(lat, lon, c[1], c[2], sf);
            return double.NaN;
        }

        // Travel time (us) to a station given in degrees
        private static double Time(double lat, double lon, double sLat, double sLon, bool sf)
        {
            // Andoyer-Lambert distance on the WGS84 ellipsoid
            const double f = 1 / 298.257223563, d2r = PI / 180;
            double b1 = Atan((1 - f) * Tan(lat)), b2 = Atan((1 - f) * Tan(sLat * d2r));
            double p = (b1 + b2) / 2, q = (b2 - b1) / 2;
            double sq = Sin(q), sl = Sin((sLon * d2r - lon) / 2);
            double hav = sq * sq + Cos(b1) * Cos(b2) * sl * sl, s = 2 * Asin(Sqrt(hav));
            double x = (s - Sin(s)) * Pow(Sin(p) * Cos(q), 2) / (1 - hav);
            double y = (s + Sin(s)) * Pow(Cos(p) * sq, 2) / hav;
            double t = 6378137 * (s - f / 2 * (x + y)) / (299.792458 / 1.000338);
            return sf ? t + (t >= 537 ? 129.04398 / t - 0.40758 + 0.00064576438 * t : 2.7412979 / t - 0.011402 + 0.00032774624 * t) : t;
        }
    }  // end of PhantomLoranInterface
}  // end of PhantomLoran
