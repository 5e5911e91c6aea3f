using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using ZalraNo;
using System.Drawing;
using DevExpress.XtraNavBar;
using ZalraNo.Model;
using ZalraNo.Model.Event;
using TorviLix.Properties;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace TorviLix.CustomControls
{
	public partial class LtdNavBar : NavBarGroup
	{
		private LongTimeData.LtdType ltdType;

		private bool enabled;
		private bool hiddenChk;

		public CheckedComboBoxEdit Combo1
		{
			get { return cmb1; }
		}

		public CheckedComboBoxEdit Combo2
		{
			get { return cmb2; }
		}

		public CheckedComboBoxEdit Combo3
		{
			get { return cmb3; }
		}

		public LongTimeData.LtdType LtdType
		{
			get { return ltdType; }
			set { ltdType = value; }
		}

		/// <summary>
		/// NavBarGroup for a control for specifying event data series to be plotted.
		/// </summary>
		/// <param name="ltdType">The type of event data series which this object represents.</param>
		public LtdNavBar(LongTimeData.LtdType ltdType)
		{
			// The group starts with an add icon; the Enabled assignment at the end of the
			// constructor replaces it with a checked or unchecked icon.
			LargeImage = Resources.bullet_add_1;
			this.ltdType = ltdType;
			this.GroupStyle = NavBarGroupStyle.ControlContainer;

			InitializeComponent();

			Caption = LongTimeData.GetName(ltdType);

			chkEnabled.Text = AppTextsCalrevel.SHOW;
			btn1.Visible = false;
			chk1.Visible = false;
			// Every combo starts hidden and only becomes visible below when its channel list has
			// more than one entry, so a single-channel list shows no combo at all.
			cmb1.Visible = cmb2.Visible = cmb3.Visible = false;

			List<List<string>> channelsList = LongTimeData.GetChannelNames(ltdType);
			List<CheckedComboBoxEdit> combos = new List<CheckedComboBoxEdit>();
			combos.Add(cmb1);
			combos.Add(cmb2);
			combos.Add(cmb3);

			if (channelsList != null && channelsList.Count > 0)
			{
				// Channel list i fills combo i, so more than three lists would index past the
				// combos list and throw.
				for (int i = 0; i < channelsList.Count; i++)
				{
					if (channelsList[i].Count > 1)
					{
						combos[i].Visible = true;
						foreach (string s in channelsList[i])
						{
							combos[i].Properties.Items.Add(s);
						}
					}
				}
			}

			foreach (CheckedComboBoxEdit cmb in combos)
			{
				cmb.Properties.SelectAllItemCaption = AppTextsCalrevel.SELECT_ALL;

				// For these four types the second combo hides its select-all entry; the other
				// combos keep it.
				bool hideSelectAll = (ltdType == LongTimeData.LtdType.IND_HARM_U ||
										ltdType == LongTimeData.LtdType.IND_HARM_I ||
										ltdType == LongTimeData.LtdType.INTERHARMONICS ||
										ltdType == LongTimeData.LtdType.POWER_HARMONICS) &&
										cmb.Equals(cmb2);
				if (hideSelectAll)
				{
					cmb.Properties.SelectAllItemVisible = false;
				}

				for (int i = 0; i < cmb.Properties.Items.Count; i++)
				{
					CheckedListBoxItem item = cmb.Properties.Items[i];

					// Defaults are applied after the items are added, since DefaultChecked reads
					// the item by index.
					if (DefaultChecked(cmb, i, ltdType))
					{
						item.CheckState = CheckState.Checked;
					}
				}
			}

			// Only VOLTAGE and CURRENT groups start enabled; this also sets the icon unless HideCheckBox has
			// already run.
			Enabled = ltdType == LongTimeData.LtdType.VOLTAGE || ltdType == LongTimeData.LtdType.CURRENT;
		}

		/// <summary>
		/// Initial checkbox states. This is kind of a jury-rigged thing, but I think it's OK for now.
		/// </summary>
		/// <param name="cmb">The combo box holding the channels for the LongTimeData object's sub-type.</param>
		/// <param name="index">The index of a channel in the combo box.</param>
		/// <param name="type">The LongTimeData object's sub-type.</param>
		/// <returns>True if the channel should be checked, false if not.</returns>
		private bool DefaultChecked(CheckedComboBoxEdit cmb, int index, LongTimeData.LtdType type)
		{
			CheckedListBoxItem item = cmb.Properties.Items[index];
			string s = (string) item.Value;
			// U4 and I4 are never checked by default, whatever the type or combo.
			if (s.Equals("U4") || s.Equals("I4")) return false;

			switch (type)
			{
				case LongTimeData.LtdType.VOLTAGE:
				case LongTimeData.LtdType.CURRENT:
					// VOLTAGE
					return !cmb.Equals(cmb2) || index == 0;
				case LongTimeData.LtdType.UNBALANCE:
					// UNBALANCE
					return !cmb.Equals(cmb1) || index == 0;
				case LongTimeData.LtdType.POWER_P_Q_S:
					// POWER_P_Q_S
					return cmb.Equals(cmb3);
				case LongTimeData.LtdType.IND_HARM_U:
				case LongTimeData.LtdType.IND_HARM_I:
				case LongTimeData.LtdType.INTERHARMONICS:
				case LongTimeData.LtdType.POWER_HARMONICS:
					// IND_HARM_U
					return cmb.Equals(cmb1) || s.Equals("H3") || s.Equals("QH3") || s.Equals("PH3");
				default:
					return true;
			}
		}

		/// <summary>
		/// Gets or sets whether an LtdNavBar is selected for use. Also changes its icon.
		/// </summary>
		public bool Enabled
		{
			get { return enabled; }
			set
			{
				enabled = value;
				// Once HideCheckBox has run, the flag still changes but the blank icon stays.
				if (!hiddenChk)
				{
					if (enabled)
					{
						LargeImage = Resources.chk_checked;
					}
					else
					{
						LargeImage = Resources.chk_unchecked;
					}
				}
			}
		}

		/// <summary>
		/// Changes the font to boldface when enabled is true.
		/// </summary>
		private void SetEnabledFont(bool enabled)
		{
			FontStyle style = enabled ? FontStyle.Bold : FontStyle.Regular;
			// A new Font is built from the current one so that only the style changes.
			Appearance.Font = new Font(Appearance.Font, style);
		}

		/// <summary>
		/// Initiates the NavBarGroupControlContainer and adds default controls.
		/// </summary>
		public void InitContainer()
		{
			this.ControlContainer = new NavBarGroupControlContainer();

			// The container must be added to the NavBar's controls before it can show, so NavBar
			// must already be set when this runs.
			NavBar.Controls.Add(this.ControlContainer);

			pnlControlArea.Dock = DockStyle.Fill;
			pnlControlArea.Height = 35;
			this.ControlContainer.Height = pnlControlArea.Height;
			this.ControlContainer.Controls.Add(pnlControlArea);

			// Each control is placed 10 pixels to the right of the previous one, measured after
			// the earlier one has been positioned.
			AddControlAtLocation(cmb1, 10, 6);
			AddControlAtLocation(cmb2, cmb1.Right + 10, 6);
			AddControlAtLocation(cmb3, cmb2.Right + 10, 6);
			// The button takes the same slot as cmb3, so the two overlap if both are visible.
			AddControlAtLocation(btn1, cmb2.Right + 10, 6);
			AddControlAtLocation(chk1, cmb3.Right + 10, 6);
		}


		/// <summary>
		/// Adds a checkbox to the control container.
		/// </summary>
		/// <param name="caption">The caption text for the checkbox.</param>
		/// <returns>A reference to the new checkbox if needed later.</returns>
		public CheckEdit AddCheck(string caption)
		{
			chk1.Text = caption;
			chk1.Visible = true;
			return chk1;
		}

		/// <summary>
		/// Adds a button to the control container.
		/// </summary>
		/// <param name="caption">The caption text for the button.</param>
		/// <returns>A reference to the new button if needed later.</returns>
		public SimpleButton AddButton(string caption)
		{
			btn1.Text = caption;
			btn1.Width = cmb2.Width;
			btn1.Visible = true;
			return btn1;
		}

		/// <summary>
		/// Replaces the checkbox icon at the left of the NavBarGroup with a blank icon, and 
		/// keeps Enabled from changing the icon afterwards.
		/// </summary>
		public void HideCheckBox()
		{
			hiddenChk = true;
			Bitmap bmp = new Bitmap(Resources.empty_12_12);
			bmp.MakeTransparent(Color.White);
			LargeImage = bmp;
		}

		/// <summary>
		/// Called by the corresponding NavBarControl to get this NavBar's selected channels.
		/// </summary>
		/// <returns>A ChannelSelection containing the selected channels for this group.</returns>
		public ChannelSelection GetSelectedChannelNames()
		{
			ChannelSelection selection = new ChannelSelection();

			// FREQUENCY ignores the combos and always returns a single frequency channel with subtypes
			// turned off.
			if (ltdType == LongTimeData.LtdType.FREQUENCY)
			{
				// the FREQ selection needs to be hard coded
				selection.MainChannels.Add(AppTextsCalrevel.FREQUENCY);
				selection.UseSubtypes = false;
			}
			else
			{
				foreach (CheckedListBoxItem item in cmb1.Properties.Items)
				{
					if (item.CheckState == CheckState.Checked)
					{
						selection.MainChannels.Add((string)item.Value);
					}
				}
				// With no subtype items the selection is marked as not using subtypes, and
				// SubTypes then stays empty.
				if (cmb2.Properties.Items.Count == 0)
				{
					// if cmb2 is empty, then our assembly code will crash, so this disables
					// what's going to happen anyway elsewhere.
					selection.UseSubtypes = false;
				}
				foreach (CheckedListBoxItem item in cmb2.Properties.Items)
				{
					if (item.CheckState == CheckState.Checked)
					{
						selection.SubTypes.Add((string)item.Value);
					}
				}
				foreach (CheckedListBoxItem item in cmb3.Properties.Items)
				{
					if (item.CheckState == CheckState.Checked)
					{
						selection.ExtraChannels.Add((string)item.Value);
					}
				}
			}

			return selection;
		}

		/// <summary>
		/// Adds a control at a particular location.
		/// </summary>
		/// <param name="c">The control to add.</param>
		/// <param name="x">The horizontal location.</param>
		/// <param name="y">The vertical location.</param>
		private void AddControlAtLocation(Control c, int x, int y)
		{
			pnlControlArea.Controls.Add(c);
			c.Location = new Point(x, y);
		}

		/// <summary>
		/// Exchange the CheckedListBox for a custom one with a different UI.
		/// </summary>
		/// <param name="standardComboEdit">The standard one.</param>
		/// <param name="customEdit">The new one.</param>
		public void ExchangeComboEdit(CheckedComboBoxEdit standardComboEdit, ButtonEdit customEdit)
		{
			// The standard combo is disabled as well as hidden, but stays in the panel so its
			// location and size can be copied.
			standardComboEdit.Visible = standardComboEdit.Enabled = false;
			pnlControlArea.Controls.Add(customEdit);
			customEdit.Location = standardComboEdit.Location;
			customEdit.Size = standardComboEdit.Size;
		}
	}
}
