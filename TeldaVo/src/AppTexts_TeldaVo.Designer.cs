namespace TeldaVo {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class AppTexts_TeldaVo {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal AppTexts_TeldaVo() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("TeldaVo.AppTexts_TeldaVo", typeof(AppTexts_TeldaVo).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string ADVANCED_ANALYSIS {
            get {
                return ResourceManager.GetString("ADVANCED_ANALYSIS", resourceCulture);
            }
        }
        
        internal static string CLEAR_ON_FILE_LOAD {
            get {
                return ResourceManager.GetString("CLEAR_ON_FILE_LOAD", resourceCulture);
            }
        }
        
        internal static string COMBINE_U_I_SAME_GRAPH {
            get {
                return ResourceManager.GetString("COMBINE_U_I_SAME_GRAPH", resourceCulture);
            }
        }
        
        internal static string DIGITAL_INPUTS_SHORT {
            get {
                return ResourceManager.GetString("DIGITAL_INPUTS_SHORT", resourceCulture);
            }
        }
        
        internal static string EARLIER_REPORTS {
            get {
                return ResourceManager.GetString("EARLIER_REPORTS", resourceCulture);
            }
        }
        
        internal static string ENERGY_LATEST_VALUES {
            get {
                return ResourceManager.GetString("ENERGY_LATEST_VALUES", resourceCulture);
            }
        }
        
        internal static string EVEN {
            get {
                return ResourceManager.GetString("EVEN", resourceCulture);
            }
        }
        
        internal static string FLAGS_INCLUDED {
            get {
                return ResourceManager.GetString("FLAGS_INCLUDED", resourceCulture);
            }
        }
        
        internal static string IND_HARM_OVER_TIME {
            get {
                return ResourceManager.GetString("IND_HARM_OVER_TIME", resourceCulture);
            }
        }
        
        internal static string MPQ_NORM {
            get {
                return ResourceManager.GetString("MPQ_NORM", resourceCulture);
            }
        }
        
        internal static string NO_MPQ_NORM {
            get {
                return ResourceManager.GetString("NO_MPQ_NORM", resourceCulture);
            }
        }
        
        internal static string ODD {
            get {
                return ResourceManager.GetString("ODD", resourceCulture);
            }
        }
        
        internal static string OPEN_OVERVIEW_ON_LOAD {
            get {
                return ResourceManager.GetString("OPEN_OVERVIEW_ON_LOAD", resourceCulture);
            }
        }
        
        internal static string SAVE_COMMENTS {
            get {
                return ResourceManager.GetString("SAVE_COMMENTS", resourceCulture);
            }
        }
        
        internal static string SAVE_ON_CLOSE {
            get {
                return ResourceManager.GetString("SAVE_ON_CLOSE", resourceCulture);
            }
        }
        
        internal static string SELECT_ROWS {
            get {
                return ResourceManager.GetString("SELECT_ROWS", resourceCulture);
            }
        }
        
        internal static string SELECT_THD_HARM_FIRST {
            get {
                return ResourceManager.GetString("SELECT_THD_HARM_FIRST", resourceCulture);
            }
        }
        
        internal static string SHOW_ENERGY_SUMMARY {
            get {
                return ResourceManager.GetString("SHOW_ENERGY_SUMMARY", resourceCulture);
            }
        }
        
        internal static string SHOW_FLAGGED_VALUES {
            get {
                return ResourceManager.GetString("SHOW_FLAGGED_VALUES", resourceCulture);
            }
        }
        
        internal static string SUNDAYS_MARKED_RED {
            get {
                return ResourceManager.GetString("SUNDAYS_MARKED_RED", resourceCulture);
            }
        }
        
        internal static string TOTAL_ENERGY {
            get {
                return ResourceManager.GetString("TOTAL_ENERGY", resourceCulture);
            }
        }
        
        internal static string VOLTAGE_STEPS_AS_EVENTS {
            get {
                return ResourceManager.GetString("VOLTAGE_STEPS_AS_EVENTS", resourceCulture);
            }
        }
        
        internal static string WIRE_CONFIG {
            get {
                return ResourceManager.GetString("WIRE_CONFIG", resourceCulture);
            }
        }
    }
}
