using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace JaldeNia.UI
{
	/// <summary>
	/// Accordeon class for resizing checkboxes and content panels.
	/// </summary>
	internal class Accordeon
	{
		/// <summary>
		/// Gets or sets a value indicating the image index in the image
		/// list control to use for 'expanded' panels.
		/// </summary>
		public int ExpandedImageIndex
		{
			get
			{
				return _expandedImageIndex;
			}
			set
			{
				// Any value below -1 is stored as -1, and an index of -1 on either property turns
				// image use off (see IsUsingImageList).
				if (value < -1)
				{ value = -1; }

				_expandedImageIndex = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating the image index in the image
		/// list control to use for 'collapsed' panels.
		/// </summary>
		public int CollapsedImageIndex
		{
			get
			{
				return _collapsedImageIndex;
			}
			set
			{
				// Clamped the same way as ExpandedImageIndex; both indices must be 0 or more for
				// images to be used.
				if (value < -1)
				{ value = -1; }

				_collapsedImageIndex = value;
			}
		}

		/// <summary>
		/// Get or sets the vertical spacing between checkboxes.
		/// </summary>
		public int CheckboxBottomSpacing
		{ get; set; }

		/// <summary>
		/// Get or sets the vertical spacing between panels.
		/// </summary>
		public int PanelBottomSpacing
		{ get; set; }

		/// <summary>
		/// Gets or sets the horizontal spacing for the left edge of panels.
		/// </summary>
		public int PanelLeftOffset
		{ get; set; }

		/// <summary>
		/// Gets or sets a value indicating if the Accoredon implementation
		/// should ensure only one panel is expanded at a time or allow
		/// multiple panels to be expanded at the same time.
		/// </summary>
		public bool EnsureSinglePanelExpanded
		{ get; set; }

		/// <summary>
		/// Gets or sets a value indicating if the Accoredon implementation
		/// should allow all panels to be collapsed.
		/// </summary>
		public bool AllowAllPanelsCollapsed
		{ get; set; }

		/// <summary>
		/// Gets or sets the font to use for the 'active' checkbox.
		/// </summary>
		public Font ActiveCheckboxFont
		{ get; set; }

		/// <summary>
		/// Gets or sets the image list control to use for the checkboxes.
		/// </summary>
		public ImageList ImageList
		{ get; set; }

		/// <summary>
		/// Event raised when an accordeon checkbox control has been resized.
		/// </summary>
		public event EventHandler<AccordeonCheckboxResizeEventArgs> AccordeonCheckboxResize;

		/// <summary>
		/// Event raised when an accordeon panel control has been resized.
		/// </summary>
		public event EventHandler<AccordeonPanelResizeEventArgs> AccordeonPanelResize;

		/// <summary>
		/// Event raised when the accordeon resize operation is starting.
		/// </summary>
		public event EventHandler<EventArgs> AccordeonStartResize;

		/// <summary>
		/// Event raised when the accordeon resize operation is ending.
		/// </summary>
		public event EventHandler<EventArgs> AccordeonEndResize;

		/// <summary>
		/// Event raised when the accordeon requests layout to be performed.
		/// </summary>
		public event EventHandler<EventArgs> RequestLayout;

		/// <summary>
		/// Event raised when the accordeon request a section switch
		/// operation to begin.
		/// </summary>
		public event EventHandler<EventArgs> SectionSwitchStarted;

		/// <summary>
		/// Event raised when the accordeon request a section switch
		/// operation to end.
		/// </summary>
		public event EventHandler<EventArgs> SectionSwitchFinished;

		/// <summary>
		/// Constructor.
		/// </summary>
		public Accordeon()
		{
			CheckboxBottomSpacing = 0;
			PanelBottomSpacing = 0;
			PanelLeftOffset = 0;
		}

		/// <summary>
		/// Raises the AccordeonStartResize event.
		/// </summary>
		protected virtual void OnAccordeonStartResize()
		{
			EventHandler<EventArgs> eh = AccordeonStartResize;
			if (eh != null)
			{
				eh(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Raises the AccordeonEndResize event.
		/// </summary>
		protected virtual void OnAccordeonEndResize()
		{
			EventHandler<EventArgs> eh = AccordeonEndResize;
			if (eh != null)
			{
				eh(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Raises the AccordeonPanelResize event.
		/// </summary>
		/// <param name="panelControl">The panel control that has been resized.</param>
		protected virtual void OnAccordeonPanelResize(Control panelControl)
		{
			EventHandler<AccordeonPanelResizeEventArgs> eh = AccordeonPanelResize;
			if (eh != null)
			{
				eh(this, new AccordeonPanelResizeEventArgs(panelControl));
			}
		}

		/// <summary>
		/// Raises the AccordeonCheckboxResize event.
		/// </summary>
		/// <param name="checkBox">The checkbox that has been resized.</param>
		protected virtual void OnAccordeonCheckboxResize(CheckBox checkBox)
		{
			EventHandler<AccordeonCheckboxResizeEventArgs> eh = AccordeonCheckboxResize;
			if (eh != null)
			{
				eh(this, new AccordeonCheckboxResizeEventArgs(checkBox));
			}
		}

		/// <summary>
		/// Raises the RequestLayout event.
		/// </summary>
		protected virtual void OnRequestLayout()
		{
			EventHandler<EventArgs> eh = RequestLayout;
			if (eh != null)
			{
				eh(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Raises the SectionSwitchStarted event.
		/// </summary>
		protected virtual void OnSectionSwitchStarted()
		{
			EventHandler<EventArgs> eh = SectionSwitchStarted;
			if (eh != null)
			{
				eh(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Raises the SectionSwitchFinished event.
		/// </summary>
		protected virtual void OnSectionSwitchFinished()
		{
			EventHandler<EventArgs> eh = SectionSwitchFinished;
			if (eh != null)
			{
				eh(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Adds a checkbox control and its contents panel to the accordeon.
		/// </summary>
		/// <param name="checkBox">The checkbox control which acts as the section header.</param>
		/// <param name="panelControl">The control holding the section's content.</param>
		public void Add(CheckBox checkBox, Control panelControl)
		{
			if (checkBox == null)
			{ throw new ArgumentNullException("checkBox"); }

			if (panelControl == null)
			{ throw new ArgumentNullException("panelControl"); }

			// The image settings are read once, here; a checkbox added while no image list is in
			// use has its ImageList cleared and is not given one later.
			if (this.IsUsingImageList())
			{
				checkBox.ImageAlign = ContentAlignment.MiddleLeft;
				checkBox.ImageList = ImageList;
				this.SetCheckboxImage(checkBox);
				checkBox.TextImageRelation = TextImageRelation.ImageBeforeText;
			}
			else
			{
				checkBox.ImageList = null;
				checkBox.Image = null;
			}

			// Nothing rejects a duplicate: adding the same checkbox twice creates two sections and
			// attaches this handler twice, so one toggle runs it twice.
			checkBox.CheckedChanged += this.CheckBoxOnCheckedChanged;

			AccordeonPanel panel = new AccordeonPanel();
			panel.Checkbox = checkBox;
			panel.Panel = panelControl;

			_panels.Add(panel);
		}

		/// <summary>
		/// Resizes the accordion by resizing controls added to the control.
		/// </summary>
		public void Resize()
		{
			this.PerformLayout();
		}

		/// <summary>
		/// Performs layout for the accordeon.
		/// </summary>
		private void PerformLayout()
		{
			// With no sections, neither the start nor the end resize event is raised.
			if (_panels == null || _panels.Count == 0)
			{
				return;
			}

			this.OnAccordeonStartResize();

			// The first checkbox anchors the layout: it is never moved, and its Left and Width are
			// applied to every other checkbox and panel.
			CheckBox firstCheckbox = _panels[0].Checkbox;
			if (firstCheckbox == null)
			{ throw new InvalidOperationException("The first checkbox is NULL."); }

			CheckBox checkBox;
			Control panelControl;

			int leftEdge = firstCheckbox.Left;
			int topEdge = 0;
			int checkboxWidth = firstCheckbox.Width;

			for (int i = 0; i < _panels.Count; i++)
			{
				checkBox = _panels[i].Checkbox;

				// Requires each checkbox to have a Parent; a checked header falls back to the
				// parent's font when ActiveCheckboxFont is null.
				if (checkBox.Checked)
				{ checkBox.Font = this.ActiveCheckboxFont ?? checkBox.Parent.Font; }
				else
				{ checkBox.Font = checkBox.Parent.Font; }

				if (i == 0) // The first checkbox.
				{
					// Resize events are raised only for controls that do not size themselves, so a
					// handler can set their height.
					if (!checkBox.AutoSize)
					{ this.OnAccordeonCheckboxResize(checkBox); }
				}
				else if (i > 0)
				{
					checkBox.Location = new Point(leftEdge, topEdge);
					checkBox.Width = checkboxWidth;

					if (!checkBox.AutoSize)
					{ this.OnAccordeonCheckboxResize(checkBox); }
				}

				// Taken from the checkbox's actual Bottom, so the first checkbox's own Top decides
				// where the stack starts. For example, Bottom 20 with spacing 4 puts the next
				// control at 24.
				topEdge = checkBox.Bottom + this.CheckboxBottomSpacing;

				panelControl = _panels[i].Panel;

				if (checkBox.Checked)
				{
					// The panel is indented and narrowed by the same offset, so its right edge
					// lines up with the checkbox. For example, width 200 and offset 12 give a
					// panel at Left + 12 that is 188 wide.
					panelControl.Location = new Point(leftEdge + this.PanelLeftOffset, topEdge);
					panelControl.Width = checkboxWidth - this.PanelLeftOffset;

					// Raised before Height is read below, so a handler that changes the height
					// moves every later section.
					if (!panelControl.AutoSize)
					{ this.OnAccordeonPanelResize(panelControl); }

					panelControl.Visible = true;
					// Only expanded panels take vertical space; collapsed ones are hidden and
					// skipped.
					topEdge += panelControl.Height + this.PanelBottomSpacing;
				}
				else
				{ panelControl.Visible = false; }
			}

			this.OnAccordeonEndResize();
		}

		/// <summary>
		/// Handles the CheckedChanged event for the checkboxes.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="eventArgs"></param>
		private void CheckBoxOnCheckedChanged(object sender, EventArgs eventArgs)
		{
			// WARNING: This method should never allow any exception to
			// propagate out of it if called from a native Win32 callback.

			if (_ignoreEvents)
			{ return; }

			try
			{
				CheckBox checkBox = (sender as CheckBox);
				this.CheckBoxOnCheckedChangedImpl(checkBox);
			}
			catch (Exception) { }
		}

		/// <summary>
		/// Handles the CheckedChanged event for the checkboxes.
		/// </summary>
		/// <param name="checkBox"></param>
		private void CheckBoxOnCheckedChangedImpl(CheckBox checkBox)
		{
			if (checkBox == null)
			{ return; }

			if (this.IsUsingImageList())
			{ this.SetCheckboxImage(checkBox); }

			if (checkBox.Checked && this.EnsureSinglePanelExpanded)
			{
				try
				{
					// While set, the CheckedChanged events raised by unchecking the other sections
					// are ignored. Their images are therefore set directly, and the finally block
					// clears the flag even if a setter throws.
					_ignoreEvents = true;

					foreach (AccordeonPanel section in _panels)
					{
						if (!object.Equals(section.Checkbox, checkBox))
						{
							section.Checkbox.Checked = false;
							this.SetCheckboxImage(section.Checkbox, false);
						}
					}
				}
				finally { _ignoreEvents = false; }
			}
			else if (!checkBox.Checked && this.EnsureSinglePanelExpanded &&
				!this.AllowAllPanelsCollapsed && this.AllPanelsCollapsed())
			{
				// Only in single-expanded mode, with all-collapsed not allowed, is unchecking the
				// last open section undone.
				try
				{
					_ignoreEvents = true;

					// Do not allow all of the sections to be collapsed,
					// make the current panel expanded again.
					checkBox.Checked = true;
					this.SetCheckboxImage(checkBox, true);
				}
				finally { _ignoreEvents = false; }
			}

			// Runs after every change, including one that was just undone. The accordeon does not
			// lay itself out here, so sections are only repositioned if a RequestLayout handler
			// does it, for example by calling Resize.
			this.OnSectionSwitchStarted();
			this.OnRequestLayout();
			this.OnSectionSwitchFinished();
		}

		/// <summary>
		/// Sets the image for a specified checkbox on the assumption
		/// that the checkbox's state has already been obtained.
		/// </summary>
		/// <param name="checkBox">The checkbox to set the image for.</param>
		private void SetCheckboxImage(CheckBox checkBox)
		{
			if (checkBox == null)
			{ return; }

			// Uses the checkbox's current state; the overload below is for when the state is given
			// directly.
			checkBox.ImageIndex = (checkBox.Checked) ? _expandedImageIndex : _collapsedImageIndex;
		}

		/// <summary>
		/// Sets the image for a specified checkbox using a
		/// supplied checkbox state.
		/// </summary>
		/// <param name="checkBox">The checkbox to set the image for.</param>
		/// <param name="isChecked">The state of the checkbox to use in the set operation.</param>
		private void SetCheckboxImage(CheckBox checkBox, bool isChecked)
		{
			if (checkBox == null)
			{ return; }

			// Also called when no image list is in use; an ImageIndex of -1 shows no image.
			checkBox.ImageIndex = (isChecked) ? _expandedImageIndex : _collapsedImageIndex;
		}

		/// <summary>
		/// Determines if the checkbox controls are to use a supplied image list.
		/// </summary>
		/// <returns>Returns true if the checkbox controls are to use a supplied image list, false otherwise.</returns>
		private bool IsUsingImageList()
		{
			// One index of -1 is enough to disable images for all checkboxes.
			return (this.ImageList != null && this.ExpandedImageIndex >= 0 && this.CollapsedImageIndex >= 0);
		}

		/// <summary>
		/// Determines if all panels are collapsed.
		/// </summary>
		/// <returns>Returns true if all the panels are collapsed, false otherwise.</returns>
		private bool AllPanelsCollapsed()
		{
			// An empty list counts as all collapsed.
			if (_panels == null)
			{ return true; }

			foreach (AccordeonPanel section in _panels)
			{
				if (section.Checkbox.Checked)
				{ return false; }
			}

			return true;
		}

		/// <summary>
		/// Private class used to manage Accordeon panels.
		/// </summary>
		private class AccordeonPanel
		{
			/// <summary>
			/// Gets or sets the checkbox control.
			/// </summary>
			public CheckBox Checkbox
			{ get; set; }

			/// <summary>
			/// Gets or sets the control containing the panel's content.
			/// </summary>
			public Control Panel
			{ get; set; }
		}

		/// <summary>
		/// Set only while this class changes Checked values itself.
		/// </summary>
		private bool _ignoreEvents;
		private List<AccordeonPanel> _panels = new List<AccordeonPanel>();
		private int _expandedImageIndex = -1;
		private int _collapsedImageIndex = -1;
	}

	/// <summary>
	/// Event arguments class used for the AccordeonchecboxResize event.
	/// </summary>
	internal class AccordeonCheckboxResizeEventArgs : EventArgs
	{
		/// <summary>
		/// Gets the instance of the checkedbox that was resized.
		/// </summary>
		public CheckBox CheckBox
		{ get; private set; }

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="checkBox">The checkbox control that has been resized.</param>
		public AccordeonCheckboxResizeEventArgs(CheckBox checkBox)
		{
			this.CheckBox = checkBox;
		}
	}

	/// <summary>
	/// Eveng arguments class used for the AccordeonPanelResize event.
	/// </summary>
	internal class AccordeonPanelResizeEventArgs : EventArgs
	{
		/// <summary>
		/// Gets the instance of the panel that was resized.
		/// </summary>
		public Control PanelControl
		{ get; private set; }

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="panelControl">The panel control that has been resized.</param>
		public AccordeonPanelResizeEventArgs(Control panelControl)
		{
			this.PanelControl = panelControl;
		}
	}
}
