/*
 * Wraps one Event and exposes read-only properties that forward to it, turning absent nullable
 * numeric values into NaN so consumers get a plain double.
 */
using System;
using ZalraNo.Model.Event;

namespace TeldaVo.ViewObjects
{
    public class EventView
    {
	private Event ev;

	/// <summary>
	/// Get the event wrapped appropriately by this view object
	/// </summary>
	/// <returns></returns>
	public Event GetEvent()
	{
		return ev;
	}

	/// <summary>
	/// The event is stored as given, and every getter reads it on access, so later changes to the
	/// event show through.
	/// </summary>
	public EventView( Event ev )
	{
		this.ev = ev;
	}


	public DateTime Time
	{
		get
		{
			return ev.Time;
		}
	}

	public String Type
	{
		get
		{
			return ev.DisplayEventType;
		}
	}

      	public String Phase
	{
		get
		{
			return ev.DisplayTrigPhase;
		}
	}

	public Double Duration
	{
		get
		{
			// A missing value yields Double.NaN instead of throwing: null becomes NaN, while 1.5
			// passes through unchanged.
			Double? duration = ev.Duration;
			if (duration.HasValue)
			{
				return ev.Duration.Value; 
			}
			 return Double.NaN; 
		}
	}

      	public Double Voltage
	{
		get
		{
			Double? voltageValue = ev.VoltageValue;		
			if (voltageValue.HasValue)
			{
				return ev.VoltageValue.Value; 
			}
			return Double.NaN; 
		}
	}

      	public Double PercentageOfUnom
	{
		get
		{
			Double? percentageOfUnom = ev.PercentageOfUnom;		
			if (percentageOfUnom.HasValue)
			{
				return ev.PercentageOfUnom.Value; 
			}
			return Double.NaN; 
		}
	}


      	public String Direction
	{
		get
		{
			return ev.DisplayDirection; 
		}
	}


      	public String DisplayHasData
	{
		get
		{
			return ev.DisplayHasData; 
		}
	}


      	public int EventNo
	{
		get
		{
			return ev.DisplayEventId; 
		}
	}
   }
}
