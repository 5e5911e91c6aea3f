/*
 * Serves as the single shared controller of a Windows Forms application. It holds the main form,
 * the input file name and an independent-app flag, and it shows error dialogs. Recursive helpers
 * walk a control tree to set Enabled or to reload control text from resources. A new language code
 * is stored as a dynamic property and saved. Handlers of LanguageChange run only when
 * OnLanguageChange is called. It also supplies list-view row colours and a stepped colour palette.
 */
using System;
using System.Text;
using System.Collections;
using System.Globalization;
using System.Resources;
using System.Windows.Forms;
using System.Drawing;

using ZalraNo.Utils;
using TeldaVo.Utils;


namespace TeldaVo
{
	internal class FormControler
	{

		#region Constructor and Instance

		/// <summary>
		/// Created on the first GetInstance call and returned by every later call.
		/// </summary>
		private static FormControler formControler = null;
		
		private System.Windows.Forms.Form mainForm;

		public static string InputFileName;

        private static bool independentApp = false;

        public static bool IndependentApp
        {
            get { return FormControler.independentApp; }
            set { FormControler.independentApp = value; }
        }

		private FormControler() {}

		public static FormControler GetInstance()
		{
			if(formControler==null)
			{
				formControler = new FormControler();
			}

			return formControler;
		}

		#endregion Constructor and Instance

		#region General methods
		public string GetFileName()
		{
			return InputFileName;
		}
	#endregion //General methods

	#region Language
		public class LanguageEventArgs:System.Object
		{
			private string languageCode = "";

			public LanguageEventArgs():base(){}

			public string LanguageCode
			{
				get { return languageCode; }
				set { languageCode = value; }
			}
		}

		public delegate void LanguageEventHandler(object sender, LanguageEventArgs le);

		/// <summary>
		/// Stays null until a handler is added through the LanguageChange accessors.
		/// </summary>
		private LanguageEventHandler LanguageEvent;

		public event LanguageEventHandler LanguageChange
		{
			add { LanguageEvent = (LanguageEventHandler)System.Delegate.Combine(LanguageEvent, value); }
			remove { LanguageEvent = (LanguageEventHandler)System.Delegate.Remove(LanguageEvent, value); }
		}

		/// <summary>
		/// The null check is needed because the delegate field is null while no handler is
		/// attached.
		/// </summary>
		protected virtual void OnLanguageChange(LanguageEventArgs le)
		{
			if (LanguageEvent != null)
				LanguageEvent(this, le);
		}

		/// <summary>
		/// Saves the code at once, without raising LanguageChange.
		/// </summary>
		public void setNewLanguage(string languageCode)
		{
			ApplicationProperties.SetDynamicProperty("languageCode", languageCode);
			
			ApplicationProperties.saveDynamicProperties();
		}

	#endregion //Language

		public Form GetMainForm()
		{
			return mainForm;
		} 

		public void SetMainForm(Form mainForm)
		{
			this.mainForm = mainForm;
		}

		/// <summary>
		/// The exception's ToString supplies the trace text, so e must not be null. The dialog is
		/// modal, so this call returns only after it closes.
		/// </summary>
		public void HandleError(string message,Exception e)
		{
			ErrorForm ef = new ErrorForm();
			ef.InfoMessage = message;
			ef.TraceMessage = e.ToString();
			ef.ShowDialog();
		}	

		/// <summary>
		/// Sets the control before its children, then recurses depth-first, so the whole subtree
		/// ends with the same value.
		/// </summary>
		public void EnableSubControls(Control control,bool enable)
		{
			try
			{
				Control child=null;            

				IEnumerator enumerator = control.Controls.GetEnumerator();
			
				InvokeHelper.SetEnabledValue(control,enable);

				
				while (enumerator.MoveNext()) 
				{
					child = (Control) enumerator.Current;
					EnableSubControls(child,enable);
				}
			}
		    catch(Exception e)
		    {
				throw(e);
			}   
		
		}
		/// <summary>
		/// Recurses through the control tree, using one ResourceManager per control for baseType.
		/// </summary>
		public static void updateLanguageControls(Control control, System.Type baseType)
		{
	
			ResourceManager resources=new ResourceManager(baseType);
			Control child = null;	
				
			if(control.Name.Equals(resources.BaseName))
			{
				control.Text = resources.BaseName;
			}
			else
			{
				Type myType = control.GetType();

				// Matches the exact type name, so a class derived from TextBox or ComboBox falls
				// to the default branch.
				switch (myType.Name)
				{
					case "ComboBox": 
						break;

					case "TextBox": 
					{
						CultureInfo info = System.Globalization.CultureInfo.CurrentUICulture;
						NumberFormatInfo format2 = info.NumberFormat;
						String dec = format2.NumberDecimalSeparator;

						// Converts the text to the current UI culture's separator. For example,
						// "3.5" becomes "3,5" when the separator is a comma.
						if(dec.Equals(","))
							control.Text = control.Text.Replace(".",",");
						else
							control.Text = control.Text.Replace(",",".");
					}break;
					

					default:
						// Uses the resource key "<Name>.Text".
						control.Text = resources.GetString(control.Name+".Text");
						break;
				}
			}

			IEnumerator enumerator = control.Controls.GetEnumerator();

			while (enumerator.MoveNext()) 
			{
				 child = (Control) enumerator.Current;
				// MdiClient children and their subtrees are skipped.
				if(!child.GetType().ToString().Equals("System.Windows.Forms.MdiClient"))
				{
					updateLanguageControls(child, baseType);
				}
			}
		}
		public static void AlternateListViewBackColor(ListView lv)
		{
			IEnumerator enumerator = lv.Items.GetEnumerator();
			int pos = 0;
			while (enumerator.MoveNext()) 
            {
				ListViewItem item = (ListViewItem) enumerator.Current;
				// Rows at positions 0, 2, 4 and so on get LightSteelBlue; the other rows get
				// WhiteSmoke.
				if((pos++)%2==0)
				{
					item.BackColor = Color.LightSteelBlue;
				}
				else
				{
					item.BackColor = Color.WhiteSmoke;
				}
			} 
		}	

		#region GraphicColor
		
        /// <summary>
        /// Steps nr-1 times through red, green and blue factors from 1 to 4, with red changing
        /// fastest, and multiplies each factor by 60. For nr=1 or less, the result is (60,60,60).
        /// For nr=5, red wraps and green becomes 2, giving (60,120,60). Once blue reaches 4, it
        /// stays there while red and green keep cycling.
        /// </summary>
        public static Color getHarmonicColor(int nr)
        {
            int rS = 1; int gS = 1; int bS = 1;
            nr--;
            for (int i = 0; i < nr; i++)
            {
                if (rS < 4) rS++;
                else
                {
                    rS = 1;
                    if (gS < 4) gS++;

                    else
                    {
                        rS = 1; gS = 1;
                        if (bS < 4) bS++;
                    }
                }
            }

            return Color.FromArgb(rS * 60, gS * 60, bS * 60);
		}
		#endregion //GraphicColor
	}
}
