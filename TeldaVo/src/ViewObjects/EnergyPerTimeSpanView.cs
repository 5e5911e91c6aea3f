/*
 * Holds one unchangeable set of imported and exported active and reactive energy totals for the
 * interval from From to To. The constructor sets every value, and the properties only read them
 * back.
 */
using System;

namespace TeldaVo.ViewObjects
{
    public class EnergyPerTimeSpanView
    {
        private DateTime from;
        public DateTime From
        {
            get { 
                return this.from; 
            }
        }
        private DateTime to;
        public DateTime To
        {
            get { return this.to; }
        }
        private double activeImported;
        public double ActiveImported
        {
            get { return this.activeImported; }
        }
        private double reactiveImported;
        public double ReactiveImported
        {
            get { return this.reactiveImported; }
        }
        private double activeExported;
        public double ActiveExported
        {
            get { return this.activeExported; }
        }
        private double reactiveExported;
        public double ReactiveExported
        {
            get { return this.reactiveExported; }
        }
        private TimePeriod.TimePeriodType timePeriodType = TimePeriod.TimePeriodType.ONE_DAY;

        /// <summary>
        /// The arguments come in the order active import, active export, reactive import, reactive
        /// export, which differs from the order the properties are declared in, so callers must
        /// match them by position. From and To are stored as given, with no check that from comes
        /// before to.
        /// </summary>
        public EnergyPerTimeSpanView(DateTime from, DateTime to,
            double actImp, double actExp, double reactImp, double reactExp)
        {
            this.from = from;
            this.to = to;
            this.activeImported = actImp;
            this.activeExported = actExp;
            this.reactiveImported = reactImp;
            this.reactiveExported = reactExp;
        }
    }
}
