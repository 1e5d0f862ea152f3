using System;

namespace Torrimex.Navsuite.Common
{
    public static class PhantomLoranCalc
    {
        #region - Constants -
        // The default GRI to be used
        public const short DefaultGRI = 14;
        #endregion

        #region - Data Members -
        // Define the supported GRIs
        private static short[] _GRIs = new short[] { 4990, 5930, 5990, 7170, 7930, 7960, 7970, 7980, 7990, 8000, 8970, 8990, 8990, 9940, 9960, 9970, 9980, 9990 };

        // Propagation and system corrections
        private static PhantomLoran.LoranTD _Corrections = null;
        #endregion

        #region - Methods -

        // Computes the TDs for a pair of corrected loran stations
        public static void TDs(short gri, double lat, double lon, out double tdA, out double tdB, string pair, bool quickCorrections)
        {
            // Outputs are zeroed first so that any exception, which the catch swallows, leaves
            // both TDs at 0.
            tdA = tdB = 0;

            try
            {
                // Setup corrections
                if (_Corrections == null)
                {
                    // creating default only, no setup applied
                    _Corrections = new PhantomLoran.LoranTD();
                }

                PhantomLoran.PhantomLoranInterface PLoran = new PhantomLoran.PhantomLoranInterface();

                // Longitude is negated here to match LatLon(), which negates the result on the way
                // back.
                PhantomLoran.LoranTD td = PLoran.LatLon_To_TD_CalculateCorrections(gri, new PhantomLoran.LatLon(lat, -lon, false), _Corrections, quickCorrections);         

                // TDs may be spurious or NaN
                if ((td.TD0 > 100e3) || Double.IsNaN(td.TD0))
                    td.TD0 = 0;
                // Each TD is checked on its own, so one bad value zeroes only that slot; a pair
                // can still mix a real TD with a 0.
                if ((td.TD1 > 100e3) || Double.IsNaN(td.TD1))
                    td.TD1 = 0;
                if ((td.TD2 > 100e3) || Double.IsNaN(td.TD2))
                    td.TD2 = 0;
                if ((td.TD3 > 100e3) || Double.IsNaN(td.TD3))
                    td.TD3 = 0;

                // TD pair selected by station numbers
                switch (pair)
                {
                    // An unknown or null pair string falls through to stations 1,2 rather than
                    // failing.
                    case "1,2":
                    default:
                        tdA = td.TD0;
                        tdB = td.TD1;
                        break;
                    case "1,3":
                        tdA = td.TD0;
                        tdB = td.TD2;
                        break;
                    case "1,4":
                        tdA = td.TD0;
                        tdB = td.TD3;
                        break;
                    case "2,3":
                        tdA = td.TD1;
                        tdB = td.TD2;
                        break;
                    case "2,4":
                        tdA = td.TD1;
                        tdB = td.TD3;
                        break;
                    case "3,4":
                        tdA = td.TD2;
                        tdB = td.TD3;
                        break;
                }  //switch
            }
            catch (Exception)
            {
            }
        }  // end of TDS

        // Computes the lat and lon for the corrected TDs
        public static void LatLon(short gri, double tdA, double tdB, ref double lat, ref double lon)
        {
            PhantomLoran.PhantomLoranInterface PLoran = new PhantomLoran.PhantomLoranInterface();
            // The incoming lat and lon are passed as the starting estimate, so callers should seed
            // them with a nearby position.
            PhantomLoran.LatLon latlon = PLoran.TD_To_LatLon_Best(gri, tdA, tdB, new PhantomLoran.LatLon(lat, -lon, false));
            // When no fix is found, lat and lon keep their input values.
            if (latlon != null)
            {
                // swap +ve east to -ve west
                lat = latlon.GetLat_InRadians();
                // Longitude is negated on return, and TDs() negates it going in, so callers work
                // with west-positive longitude.
                lon = -latlon.GetLon_InRadians();
            }
        }

        // Gets a particular GRI
        public static Int32 GRI(short index)
        {
            // The index is not range checked; anything outside 0 to 17 throws
            // IndexOutOfRangeException.
            return _GRIs[index];
        }
        #endregion
    }  // end of PhantomLoranCalc
}  // end of Torrimex.Navsuite.Common
