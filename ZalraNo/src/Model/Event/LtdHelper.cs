/*
 * Finds long-time data series of a given kind in an MPQ's LongTimeDataCollection. Each property
 * scans the collection's values in enumeration order and returns the first series that passes its
 * test, or null if none does. Nothing is cached, so every read repeats the scan. Some tests use
 * flags on the series, some compare the Id with one constant, and InterHarmonics and
 * PowerHarmonics classify the Id through LongTimeData.GetLtdType.
 */
namespace ZalraNo.Model.Event {
    public class LtdHelper {

        /// <summary>
        /// Kept by reference and read on every property access, so changes to its collection after
        /// construction are seen; a null mpq makes every property throw NullReferenceException.
        /// </summary>
        MPQ mpq;

        public LtdHelper(MPQ mpq) {
            this.mpq = mpq;
        }

        public LongTimeData Voltage {
            get {
                // If several series carry the voltage flag, the one returned depends on the
                // collection's enumeration order.
                foreach (LongTimeData ltd in mpq.LongTimeDataCollection.Values) {
                    if (ltd.IsVoltage)
                        return ltd;
                }
                // Also the result for an empty collection.
                return null;
            }
        }

        public LongTimeData Current {
            get {
                foreach (LongTimeData ltd in mpq.LongTimeDataCollection.Values) {
                    // Matches a single Id constant rather than a flag, so any other current series
                    // in the collection is never returned here.
                    if (ltd.Id == LongTimeData.ID_SUPPLY_CURRENT_L4)
                        return ltd;
                }
                return null;
            }
        }

        public LongTimeData THD_U {
            get {
                foreach (LongTimeData ltd in mpq.LongTimeDataCollection.Values) {
                    if (ltd.IsTHD_U)
                        return ltd;
                }
                return null;
            }
        }

        public LongTimeData THD_I {
            get {
                foreach (LongTimeData ltd in mpq.LongTimeDataCollection.Values) {
                    // Like Current, a single fixed Id; other distortion series of current are not
                    // matched.
                    if (ltd.Id == LongTimeData.ID_TOTAL_HARMONIC_DIST_I)
                        return ltd;
                }
                return null;
            }
        }

        public LongTimeData IndHarmonics_U {
            get {
                foreach (LongTimeData ltd in mpq.LongTimeDataCollection.Values) {
                    if (ltd.IsIndHarmonic_U)
                        return ltd;
                }
                return null;
            }
        }

        public LongTimeData IndHarmonics_I {
            get {
                foreach (LongTimeData ltd in mpq.LongTimeDataCollection.Values) {
                    if (ltd.IsIndHarmonic_I)
                        return ltd;
                }
                return null;
            }
        }

        public LongTimeData Frequency {
            get {
                foreach (LongTimeData ltd in mpq.LongTimeDataCollection.Values) {
                    if (ltd.Id == LongTimeData.ID_POWER_FREQ)
                        return ltd;
                }
                return null;
            }
        }

        public LongTimeData Unbalance {
            get {
                foreach (LongTimeData ltd in mpq.LongTimeDataCollection.Values) {
                    if (ltd.IsUnbalance)
                        return ltd;
                }
                return null;
            }
        }

        public LongTimeData Pst {
            get {
                foreach (LongTimeData ltd in mpq.LongTimeDataCollection.Values) {
                    if (ltd.IsPst) 
                        return ltd;
                }
                return null;
            }
        }

        public LongTimeData Plt {
            get {
                foreach (LongTimeData ltd in mpq.LongTimeDataCollection.Values) {
                    if (ltd.IsPlt)
                        return ltd;
                }
                return null;
            }
        }

        public LongTimeData InterHarmonics {
            get {
                foreach (LongTimeData ltd in mpq.LongTimeDataCollection.Values) {
                    // Classification goes through the static GetLtdType on the Id, not through a
                    // flag on the series itself.
                    if (LongTimeData.GetLtdType(ltd.Id) == LongTimeData.LtdType.INTERHARMONICS) {
                        return ltd;
                    }
                }
                return null;
            }
        }

        public LongTimeData PowerHarmonics {
            get {
                foreach (LongTimeData ltd in mpq.LongTimeDataCollection.Values) {
                    // Same scan as InterHarmonics, matching a different LtdType value; null when
                    // no Id maps to it.
                    if (LongTimeData.GetLtdType(ltd.Id) == LongTimeData.LtdType.POWER_HARMONICS) {
                        return ltd;
                    }
                }
                return null;
            }
        }
    }
}
