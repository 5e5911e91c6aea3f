using System;
using System.Collections;
using System.Windows.Forms;
using System.Globalization;
using ZalraNo;
using ZalraNo.Utils;

namespace TeldaVo.Utils
{
    class FormUtils
    {
	public FormUtils()
	{
		// Runs on every instance creation, but nfi is static, so all callers of GetFormat share
		// the two-digit setting.
		nfi.NumberDecimalDigits = 2;
	}

	private static System.Globalization.NumberFormatInfo nfi =	new System.Globalization.NumberFormatInfo();

	public static NumberFormatInfo GetFormat()
	{
		return nfi;

	}

	private static bool belraNixMode     = false;
	/// <summary>
	/// The caption is chosen by checking BELRANIXMode first, then CAMode, with a fixed fallback text.
	/// </summary>
	private static bool cAMode      = true; // Must be one of them

	public static bool BELRANIXMode
	{
		get{ return belraNixMode;}
		set{ belraNixMode = value;}
	}
	public static bool CAMode
	{
		get{ return cAMode;}
		set{ cAMode = value;}
	}


	public static String GraphString
	{
	    get{

		// BELRANIXMode wins when both flags are true.
		if (BELRANIXMode)
		{
			return "                       BELRANIX     ";
		}
		if (CAMode)
		{
			return "RaldeVan - Calrevel technology";
		}
		return  "                Calrevel Sweden AB";
	    }
	}


	/// <summary>
	/// Set color in rudimentary fashion
	/// </summary>
	/// <param name="colorDialog"></param>
	/// <param name="control"></param>
	public static void setColor( ColorDialog colorDialog, Control control )
	{
		// Preloads the dialog with the current colour so cancelling leaves the control unchanged.
		colorDialog.Color = control.BackColor;
		if ( colorDialog.ShowDialog() == DialogResult.OK )
		{
			control.BackColor = colorDialog.Color;                   					
		}
	}


	/// <summary>
	///	Loops through all Text boxes and clears their text
	/// </summary>
	/// <param name="control"></param>
	public static void SetBlankTextSubControls (Control control)
	{
		Control tmpControl          = null;
		Type    tmpType             = control.GetType(); 

		// Matches on the exact type name, so subclasses of TextBox with another name are not
		// cleared.
		if (tmpType.Name.Equals("TextBox"))
		{
			InvokeHelper.SetText(control, string.Empty);
		}

		// Recurses through the whole child tree, so text boxes nested in panels or group boxes are
		// cleared too.
		foreach (Control c in control.Controls)
		{
			tmpControl = c;
			SetBlankTextSubControls(tmpControl);	
		}
	}	

	/// <summary>
	/// Finds all selected controls in supplied keycontrolpair
	/// </summary>
	/// <param name="keyControlPair"></param>
	/// <returns></returns>
	public static ArrayList FindSelected(Hashtable keyControlPair)
	{               
		ArrayList selectedFields   = new ArrayList();
		IDictionaryEnumerator hashtableIt              = null;
		Type       tmpType            = null;
		try
		{
			hashtableIt  = keyControlPair.GetEnumerator();	

			while (hashtableIt.MoveNext())
			{
				// Values that are null or not controls are skipped or cause the wrapped exception
				// below.
				Control valueControl  = (Control)keyControlPair[hashtableIt.Key];

				// Only interested in checkboxes => only checkboxes characterizing
				// an available field are added to keyControlPair.
				if (valueControl != null)
				{
					tmpType = valueControl.GetType(); 
					// Only controls whose type name is exactly CheckBox are considered; the result
					// holds the checkbox controls, not their keys.
					switch (tmpType.Name)
					{
					case "CheckBox":
					    CheckBox tmpCheckbox = (CheckBox)valueControl;
					    if (tmpCheckbox.Checked==true)
					    {
						selectedFields.Add(tmpCheckbox);
					    }
					    break;
					default:
					    break;
					}
				}
			}
		}
		catch(Exception e)
		{
			// Any failure, including a failed cast, is rethrown with the original as inner
			// exception.
			throw new Exception("Unable to FindSelected controls", e);
		}
		return selectedFields;
	}
    }
}
