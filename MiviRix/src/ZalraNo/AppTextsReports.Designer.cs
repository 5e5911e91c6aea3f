namespace ZalraNo {
    /// <summary>
    ///   En strongly-typed ressursklasse, for å foreta oppslag i lokaliserte strenger osv.
    /// </summary>
    // Denne klassen ble generert automatisk av klassen StronglyTypedResourceBuilderEx
    // -klasse via et verktøy som WriteCodeFragment. For å legge til eller fjerne et medlem, kan du redigere .ResX-filen
    // og deretter kjøre ResGen med kommandoen /str på nytt, eller du kan
    // prosjektet bygges på nytt.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("DMKSoftware.CodeGenerators.Tools.StronglyTypedResourceBuilderEx", "2.1.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class AppTextsReports {
        
        private static global::System.Resources.ResourceManager _resourceManager;
        
        private static object _internalSyncObject;
        
        private static global::System.Globalization.CultureInfo _resourceCulture;
        
        internal AppTextsReports() {
        }

        /// <summary>
        ///   Returns the object used to synchronize the creation of the ResourceManager instance.
        /// </summary>
        public static object InternalSyncObject {
            get {
                if (object.ReferenceEquals(_internalSyncObject, null)) {
                    global::System.Threading.Interlocked.CompareExchange(ref _internalSyncObject, new object(), null);
                }
                return _internalSyncObject;
            }
        }
        
        /// <summary>
        ///   Returns a cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(_resourceManager, null)) {
                    global::System.Threading.Monitor.Enter(InternalSyncObject);
                    try {
                        if (object.ReferenceEquals(_resourceManager, null)) {
                            global::System.Threading.Interlocked.Exchange(ref _resourceManager, new global::System.Resources.ResourceManager("MiviRix.AppTextsReports", typeof(AppTextsReports).Assembly));
                        }
                    } finally {
                        global::System.Threading.Monitor.Exit(InternalSyncObject);
                    }
                }
                return _resourceManager;
            }
        }
        
        /// <summary>
        ///   Overstyrer gjeldende tråds CurrentUICulture-egenskap for alle
        ///   ressurs-oppslag som bruker denne strongly typed ressursklassen.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return _resourceCulture;
            }
            set {
                _resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Slår opp en lokalisert streng som ligner på ACC.
        /// </summary>
        public static string ACC {
            get {
                return ResourceManager.GetString("ACC", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Slår opp en lokalisert streng som ligner på Automatisk generert rapport.
        /// </summary>
        public static string AUTO_GEN_REP {
            get {
                return ResourceManager.GetString("AUTO_GEN_REP", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Slår opp en lokalisert streng som ligner på Under {0}% av uken.
        /// </summary>
        public static string DURING_X_PERC_OF_A_WEEK {
            get {
                return ResourceManager.GetString("DURING_X_PERC_OF_A_WEEK", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Slår opp en lokalisert streng som ligner på Under {0}% av året.
        /// </summary>
        public static string DURING_X_PERC_OF_A_YEAR {
            get {
                return ResourceManager.GetString("DURING_X_PERC_OF_A_YEAR", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Slår opp en lokalisert streng som ligner på 5.1.5.3 I norsk forsyningsnett skal avviket i måleperioden på frekvensen normalt ikke være større enn $0.5$ Hz. Begrensningen gjelder normalt 99.5% av uken. 
        /// </summary>
        public static string FREQ_TEXT_1 {
            get {
                return ResourceManager.GetString("FREQ_TEXT_1", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Slår opp en lokalisert streng som ligner på I det nordiske synkrone system skal avviket i måleperioden på frekvensen normalt ikke være større enn $\pm$ $0.05$ Hz. For større avvik innføres i gjennotsnitt 15 minutters ubalanse. Begrensningen gjelder normalt 95% av uken.
        /// </summary>
        public static string FREQ_TEXT_2 {
            get {
                return ResourceManager.GetString("FREQ_TEXT_2", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Slår opp en lokalisert streng som ligner på Ved Kontinental frekvensavvik normalt ikke være større enn $\pm$ $0.25$ Hz i løpet av en time, eller større enn $\pm$ $0.5$ Hz i løpet av noen sekunder. Dette gjelder normalt i 100 % av tiden per år. FOR 2004-04-07 NR 484: FORSKRIFT OM LEVERINGSKVALITET, code 5.2.2
        /// </summary>
        public static string FREQ_TEXT_3 {
            get {
                return ResourceManager.GetString("FREQ_TEXT_3", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Slår opp en lokalisert streng som ligner på H.
        /// </summary>
        public static string H {
            get {
                return ResourceManager.GetString("H", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Slår opp en lokalisert streng som ligner på Det kreves spenningssikring for transformere i distribusjonsnettet i henhold til NEK 463 8.7 og for <x> Ur ovenfor.
        /// </summary>
        public static string INDIC_VALS_ONLY {
            get {
                return ResourceManager.GetString("INDIC_VALS_ONLY", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Slår opp en lokalisert streng som ligner på Måleintervall.
        /// </summary>
        public static string MEAS_AMT {
            get {
                return ResourceManager.GetString("MEAS_AMT", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Slår opp en lokalisert streng som ligner på Høyeste registrerte verdi.
        /// </summary>
        public static string MEAS_MAX {
            get {
                return ResourceManager.GetString("MEAS_MAX", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Slår opp en lokalisert streng som ligner på Laveste registrerte verdi.
        /// </summary>
        public static string MEAS_MIN {
            get {
                return ResourceManager.GetString("MEAS_MIN", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Slår opp en lokalisert streng som ligner på Varighet fra start til slutt av kampanjen.
        /// </summary>
        public static string MEAS_PERIOD {
            get {
                return ResourceManager.GetString("MEAS_PERIOD", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Slår opp en lokalisert streng som ligner på Normgrense.
        /// </summary>
        public static string NRM_LMT {
            get {
                return ResourceManager.GetString("NRM_LMT", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Slår opp en lokalisert streng som ligner på Minimumgrense for målt verdi.
        /// </summary>
        public static string NRM_MN {
            get {
                return ResourceManager.GetString("NRM_MN", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Slår opp en lokalisert streng som ligner på Makksimumgrense for målt verdi.
        /// </summary>
        public static string NRM_MX {
            get {
                return ResourceManager.GetString("NRM_MX", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Slår opp en lokalisert streng som ligner på Prototype Power Quality Target System Report.
        /// </summary>
        public static string POW_QUAL_REPORT {
            get {
                return ResourceManager.GetString("POW_QUAL_REPORT", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Slår opp en lokalisert streng som ligner på %.
        /// </summary>
        public static string PRC {
            get {
                return ResourceManager.GetString("PRC", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Slår opp en lokalisert streng som ligner på Normative Reference.
        /// </summary>
        public static string REFERENCE {
            get {
                return ResourceManager.GetString("REFERENCE", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Slår opp en lokalisert streng som ligner på Report Templates.
        /// </summary>
        public static string REPORT_TEMPLATES {
            get {
                return ResourceManager.GetString("REPORT_TEMPLATES", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Slår opp en lokalisert streng som ligner på Se vedlagte grafer.
        /// </summary>
        public static string SEE_GRAPH {
            get {
                return ResourceManager.GetString("SEE_GRAPH", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Slår opp en lokalisert streng som ligner på Umax.
        /// </summary>
        public static string UMAX {
            get {
                return ResourceManager.GetString("UMAX", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Slår opp en lokalisert streng som ligner på Ustat.
        /// </summary>
        public static string USTAT {
            get {
                return ResourceManager.GetString("USTAT", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Slår opp en lokalisert streng som ligner på Spenningsnivå ser det ut som?.
        /// </summary>
        public static string VOLT_VAR_TEXT_1 {
            get {
                return ResourceManager.GetString("VOLT_VAR_TEXT_1", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Slår opp en lokalisert streng som ligner på Spenningsnivå.
        /// </summary>
        public static string VOLTAGE_LVL {
            get {
                return ResourceManager.GetString("VOLTAGE_LVL", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Slår opp en lokalisert streng som ligner på {0}% av tiden.
        /// </summary>
        public static string X_PERC_OF_THE_TIME {
            get {
                return ResourceManager.GetString("X_PERC_OF_THE_TIME", _resourceCulture);
            }
        }

        /// <summary>
        ///   Slår opp en lokalisert streng som ligner på ACC.
        /// </summary>
        public static string ACCFormat() {
            return ACC;
        }
        
        /// <summary>
        ///   Slår opp en lokalisert streng som ligner på Automatisk generert rapport.
        /// </summary>
        public static string AUTO_GEN_REPFormat() {
            return AUTO_GEN_REP;
        }
        
        /// <summary>
        ///   Slår opp en lokalisert streng som ligner på Under {0}% av uken.
        /// </summary>
        public static string DURING_X_PERC_OF_A_WEEKFormat(object arg0) {
            return string.Format(_resourceCulture, DURING_X_PERC_OF_A_WEEK, arg0);
        }
        
        /// <summary>
        ///   Slår opp en lokalisert streng som ligner på Under {0}% av året.
        /// </summary>
        public static string DURING_X_PERC_OF_A_YEARFormat(object arg0) {
            return string.Format(_resourceCulture, DURING_X_PERC_OF_A_YEAR, arg0);
        }
        
        /// <summary>
        ///   Slår opp en lokalisert streng som ligner på 5.1.5.3 I norsk forsyningsnett skal avviket i måleperioden på frekvensen normalt ikke være større enn $0.5$ Hz. Begrensningen gjelder normalt 99.5% av uken. .
        /// </summary>
        public static string FREQ_TEXT_1Format() {
            return FREQ_TEXT_1;
        }
        
        /// <summary>
        ///   Slår opp en lokalisert streng som ligner på I det nordiske synkrone system skal avviket i måleperioden på frekvensen normalt ikke være større enn $\pm$ $0.05$ Hz. For større avvik innføres i gjennotsnitt 15 minutters ubalanse. Begrensningen gjelder normalt 95% av uken..
        /// </summary>
        public static string FREQ_TEXT_2Format() {
            return FREQ_TEXT_2;
        }
        
        /// <summary>
        ///   Slår opp en lokalisert streng som ligner på Ved Kontinental frekvensavvik normalt ikke være større enn $\pm$ $0.25$ Hz i løpet av en time, eller større enn $\pm$ $0.5$ Hz i løpet av noen sekunder. Dette gjelder normalt i 100 % av tiden per år. FOR 2004-04-07 NR 484: FORSKRIFT OM LEVERINGSKVALITET, code 5.2.2 .
        /// </summary>
        public static string FREQ_TEXT_3Format() {
            return FREQ_TEXT_3;
        }
        
        /// <summary>
        ///   Slår opp en lokalisert streng som ligner på H.
        /// </summary>
        public static string HFormat() {
            return H;
        }
        
        /// <summary>
        ///   Slår opp en lokalisert streng som ligner på Det kreves spenningssikring for transformere i distribusjonsnettet i henhold til NEK 463 8.7 og for <x> Ur ovenfor..
        /// </summary>
        public static string INDIC_VALS_ONLYFormat() {
            return INDIC_VALS_ONLY;
        }
        
        /// <summary>
        ///   Slår opp en lokalisert streng som ligner på Måleintervall.
        /// </summary>
        public static string MEAS_AMTFormat() {
            return MEAS_AMT;
        }
        
        /// <summary>
        ///   Slår opp en lokalisert streng som ligner på Høyeste registrerte verdi.
        /// </summary>
        public static string MEAS_MAXFormat() {
            return MEAS_MAX;
        }
        
        /// <summary>
        ///   Slår opp en lokalisert streng som ligner på Laveste registrerte verdi.
        /// </summary>
        public static string MEAS_MINFormat() {
            return MEAS_MIN;
        }
        
        /// <summary>
        ///   Slår opp en lokalisert streng som ligner på Varighet fra start til slutt av kampanjen.
        /// </summary>
        public static string MEAS_PERIODFormat() {
            return MEAS_PERIOD;
        }
        
        /// <summary>
        ///   Slår opp en lokalisert streng som ligner på Normgrense.
        /// </summary>
        public static string NRM_LMTFormat() {
            return NRM_LMT;
        }
        
        /// <summary>
        ///   Slår opp en lokalisert streng som ligner på Minimumgrense for målt verdi.
        /// </summary>
        public static string NRM_MNFormat() {
            return NRM_MN;
        }
        
        /// <summary>
        ///   Slår opp en lokalisert streng som ligner på Makksimumgrense for målt verdi.
        /// </summary>
        public static string NRM_MXFormat() {
            return NRM_MX;
        }
        
        /// <summary>
        ///   Slår opp en lokalisert streng som ligner på Prototype Power Quality Target System Report.
        /// </summary>
        public static string POW_QUAL_REPORTFormat() {
            return POW_QUAL_REPORT;
        }
        
        /// <summary>
        ///   Slår opp en lokalisert streng som ligner på %.
        /// </summary>
        public static string PRCFormat() {
            return PRC;
        }
        
        /// <summary>
        ///   Slår opp en lokalisert streng som ligner på Normative Reference.
        /// </summary>
        public static string REFERENCEFormat() {
            return REFERENCE;
        }
        
        /// <summary>
        ///   Slår opp en lokalisert streng som ligner på Report Templates.
        /// </summary>
        public static string REPORT_TEMPLATESFormat() {
            return REPORT_TEMPLATES;
        }
        
        /// <summary>
        ///   Slår opp en lokalisert streng som ligner på Se vedlagte grafer.
        /// </summary>
        public static string SEE_GRAPHFormat() {
            return SEE_GRAPH;
        }
        
        /// <summary>
        ///   Slår opp en lokalisert streng som ligner på Umax.
        /// </summary>
        public static string UMAXFormat() {
            return UMAX;
        }
        
        /// <summary>
        ///   Slår opp en lokalisert streng som ligner på Ustat.
        /// </summary>
        public static string USTATFormat() {
            return USTAT;
        }
        
        /// <summary>
        ///   Slår opp en lokalisert streng som ligner på Spenningsnivå ser det ut som?.
        /// </summary>
        public static string VOLT_VAR_TEXT_1Format() {
            return VOLT_VAR_TEXT_1;
        }
        
        /// <summary>
        ///   Slår opp en lokalisert streng som ligner på Spenningsnivå.
        /// </summary>
        public static string VOLTAGE_LVLFormat() {
            return VOLTAGE_LVL;
        }
        
        /// <summary>
        ///   Slår opp en lokalisert streng som ligner på {0}% av tiden.
        /// </summary>
        public static string X_PERC_OF_THE_TIMEFormat(object arg0) {
            return string.Format(_resourceCulture, X_PERC_OF_THE_TIME, arg0);
        }
    }
}
