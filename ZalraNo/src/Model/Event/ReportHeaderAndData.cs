/*
 * Pairs a report event with its report data and turns them into display strings: the location with
 * a fallback, the report period, and a pass/fail text for the whole report and for each criterion.
 * The constructor rejects a null event, null data, or an event whose IsReport is false, so every
 * getter can use both objects without null checks. Meter and LocationName can be set afterwards;
 * every other value is derived from the two constructor arguments.
 */
using System;

namespace ZalraNo.Model.Event
{
  public class ReportHeaderAndData
  {
    private Event ev;
    private Report reportData;
    private MeterInfoModel mim;

    /// <summary>
    /// Null means no location was set, and DisplayLocation then shows the unknown text in angle
    /// brackets.
    /// </summary>
    private string locationName;

    public Event EventHeader
    {
      get { return ev; }
    }

    public Report ReportData
    {
      get { return reportData; }
    }

    public MeterInfoModel Meter
    {
      get { return mim; }
      set { mim = value; }
    }

    public ReportHeaderAndData(Event eventHeader, Report reportData)
    {
      if (eventHeader == null)
      {
        throw new Exception("Event header is null");
      }

      if (reportData == null)
      {
        throw new Exception("Report data is null");
      }

      if (!eventHeader.IsReport)
      {
        throw new Exception("Not a report!");
      }

      ev = eventHeader;
      this.reportData = reportData;
    }

    public string LocationName
    {
      get { return locationName; }
      set { locationName = value; }
    }

    public string DisplayLocation
    {
      get
      {
        if (locationName == null)
        {
          return "<" + AppTextsCalrevel.UNKNOWN + ">";
        }
        return locationName;
      }
    }

    public DateTime ReportStart
    {
      get
      {
        DateTime? d = reportData.ReportStart;
        // A missing start gives DateTime.MinValue instead of null, so callers must treat MinValue
        // as "no start"; ReportEnd follows the same rule.
        if (!d.HasValue) return DateTime.MinValue;
        return reportData.ReportStart.Value;
      }
    }

    public DateTime ReportEnd
    {
      get
      {
        DateTime? d = reportData.ReportStop;
        if (!d.HasValue) return DateTime.MinValue;
        return reportData.ReportStop.Value;
      }
    }

    public DateTime Time
    {
      get
      {
        return ev.Time;
      }
    }

    public bool IsComplete7Days
    {
      get
      {
        return reportData.IsComplete7Days;
      }
    }

    public string Type
    {
      get
      {
        if (ev.EventType.Equals(Event.NORM_REPORT_OK)) return AppTextsCalrevel.REPORT_PASSED;
        if (ev.EventType.Equals(Event.NORM_REPORT_FAILED)) return AppTextsCalrevel.REPORT_FAILED;
        // Any event type other than the two norm-report values falls back to this literal, which
        // is not taken from AppTextsCalrevel.
        return "unknown";
      }
    }

    public string Norm
    {
      get
      {
        // A norm name containing "EIFS 2011" is shown as "EIFS 2013", and other names pass through
        // unchanged; a null ReportNormName throws here.
        return reportData.ReportNormName.Replace("EIFS 2011", "EIFS 2013");
      }
    }

    public string VoltageVariations
    {
      get
      {
        return GetPassedFailed(ev.F0);
      }
    }

    public string Frequency
    {
      get
      {
        return GetPassedFailed(ev.F1);
      }
    }

    public string Unbalance
    {
      get
      {
        return GetPassedFailed(ev.F2);
      }
    }

    public string THD
    {
      get
      {
        return GetPassedFailed(ev.F3);
      }
    }

    public string IndividualHarmonics
    {
      get
      {
        return GetPassedFailed(ev.F4);
      }
    }

    public string Plt
    {
      get
      {
        return GetPassedFailed(ev.F5);
      }
    }

    public string Pst
    {
      get
      {
        // Pst is read from F7, so F6 is not shown by any getter in this class.
        return GetPassedFailed(ev.F7);
      }
    }

    public string Result
    {
      get
      {


        String sComplete = "";
        if (!IsComplete7Days)
        {
          // For example, with NoOfDays = 5, the number 5 is placed into the format text and the
          // result is appended after a space.
          sComplete = " " + String.Format(AppTextsCalrevel.REPORT_NOT_COMPLETE, reportData.NoOfDays);
        }

        // Unlike Type, every event type other than NORM_REPORT_OK counts as failed here.
        string sPassFail = ev.EventType.Equals(Event.NORM_REPORT_OK) ? AppTextsCalrevel.REPORT_PASSED : AppTextsCalrevel.REPORT_FAILED;

        return sPassFail + sComplete;

      }
    }

    /// <summary>
    /// A value of -1 gives "N/A" and any positive value gives failed; zero and other negative
    /// values such as -2 count as passed.
    /// </summary>
    private string GetPassedFailed(double param)
    {
      if (param == -1)
      {
        return "N/A";
      }
      if (param > 0)
      {
        return AppTextsCalrevel.REPORT_FAILED;
      }
      return AppTextsCalrevel.REPORT_PASSED;
    }
  }
}
