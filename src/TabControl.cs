using System;
using System.Collections.Generic;
using Alvatec.Framework;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Alvatec.InfiniteRunway
{
	/// <summary>
	/// A tab header button; starts in the disabled foreground colour until selected.
	/// </summary>
	public class TabItem:Button
	{
		Color checkedBackgroundColor;
		UIControl uiControl;
		int index;
		public UIControl Control { set {uiControl = value; } }
		public int Index { set { index = value; } }

		public TabItem ()
		{
			// Padding is half the theme base size, cast down to whole pixels.
			SetPadding ( (int)Theme.Current.BaseSize( 0.5));
			Foreground = UIControl.Theme.disabledForeground;
			checkedBackgroundColor = Color.Black;
		}

		protected override void RenderBackground(RenderingContext context,ref Rectangle localBounds, ref Color background)
		{
		}
	}
	public class TabControl:Grid
	{
		Grid containerGrid;
		Grid buttonsGrid;
		double tabHeaderPercentage;
		int tabHeaderSize;
		Dock tabStripPlacement;
		List<TabItem>tabs;
		int selectedTabIndex;
		public event EventHandler SelectedTabChanged = delegate { };

		public List<TabItem> Tabs { set { tabs = value; } }
		/// <summary>
		/// Setting an equal value skips the layout update, so repeat assignments cost nothing.
		/// </summary>
		public double TabHeaderPercentage { set { if ( tabHeaderPercentage != value ) { tabHeaderPercentage = value; UpdateTabStripPlacement(); } } }
		public int TabHeaderSize { set { if ( tabHeaderSize != value ) { tabHeaderSize = value; UpdateTabStripPlacement(); } } }
		/// <summary>
		/// Unlike the two setters above, this always re-runs placement even for the same value.
		/// </summary>
		public Dock TabStripPlacement { set { tabStripPlacement = value; UpdateTabStripPlacement(); } }
		
		void UpdateTabStripPlacement()
		{
			
		}
		
		public TabControl ()
		{
			tabs = new List<TabItem>();
			// -1 means no tab is selected yet, so the first real selection always counts as a
			// change.
			selectedTabIndex = -1;
		}

		internal void RemoveTab(TabItem tabItem)
		{
		}

		internal void AddTab(string header, UIControl control)
		{
		}

		public void RefreshTabs()
		{
		}


		public void SetSelectedTab(int p)
		{
		}

		protected override void OnBoundsChanged()
		{
		}
		public override void Render (RenderingContext context)
		{
		}

		/// <summary>
		/// Goes through SetSelectedTab so assignment and the method behave the same.
		/// </summary>
		public int SelectedTabIndex { set { SetSelectedTab(value); } }
	}
}
