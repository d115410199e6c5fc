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
		bool isSelected;
		public UIControl Control { set {uiControl = value; } get { return uiControl; } }
		public int Index { set { index = value; } get { return index; } }

		public TabItem ()
		{
			// Padding is half the base size of 20 points, cast down to whole pixels.
			SetPadding ( (int)UiDevice.Instance.GetPixels( 10));
			ForegroundColor = UIResources.InactiveForegroundColor;
			checkedBackgroundColor = Color.Black;
		}

		/// <summary>
		/// The selected tab shows in the text colour on the checked background, the others greyed.
		/// </summary>
		public bool IsSelected
		{
			get { return isSelected; }
			set
			{
				isSelected = value;
				ForegroundColor = value ? UIResources.TextForegroundColor : UIResources.InactiveForegroundColor;
			}
		}

		protected override void RenderBackground(RenderingContext context,ref Rectangle localBounds, ref Color background)
		{
			context.DrawRectangle ( localBounds, isSelected ? checkedBackgroundColor : background );
			if ( isSelected )
				context.DrawRectangle ( new Rectangle ( localBounds.X, localBounds.Bottom - 3, localBounds.Width, 3 ), UIResources.AccentColor );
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
		
		bool HorizontalStrip { get { return tabStripPlacement != Dock.Left && tabStripPlacement != Dock.Right; } }

		/// <summary>
		/// Puts the header strip on the docked side, as tall (or wide) as TabHeaderPercentage of
		/// the control when that is set, else TabHeaderSize pixels, and the pages in the rest.
		/// </summary>
		void UpdateTabStripPlacement()
		{
			if ( buttonsGrid == null )
				return;
			bool first = tabStripPlacement != Dock.Bottom && tabStripPlacement != Dock.Right;
			var header = new List<GridDefinitionBase> ();
			var strip = HorizontalStrip
				? (GridDefinitionBase)new RowDefinition ( tabHeaderSize, (float)tabHeaderPercentage )
				: new ColumnDefinition ( tabHeaderSize, (float)tabHeaderPercentage );
			var rest = HorizontalStrip
				? (GridDefinitionBase)new RowDefinition { HasStar = true }
				: new ColumnDefinition { HasStar = true };
			header.Add ( first ? strip : rest );
			header.Add ( first ? rest : strip );
			if ( HorizontalStrip )
			{
				RowDefinitions = header.ConvertAll ( d => (RowDefinition)d );
				ColumnDefinitions = new List<ColumnDefinition> ();
				UpdateChildPosition ( 0, first ? 0 : 1, 1, 1, buttonsGrid );
				UpdateChildPosition ( 0, first ? 1 : 0, 1, 1, containerGrid );
			}
			else
			{
				ColumnDefinitions = header.ConvertAll ( d => (ColumnDefinition)d );
				RowDefinitions = new List<RowDefinition> ();
				UpdateChildPosition ( first ? 0 : 1, 0, 1, 1, buttonsGrid );
				UpdateChildPosition ( first ? 1 : 0, 0, 1, 1, containerGrid );
			}
			RefreshTabs ();
		}
		
		public TabControl ()
		{
			tabs = new List<TabItem>();
			// -1 means no tab is selected yet, so the first real selection always counts as a
			// change.
			selectedTabIndex = -1;
			tabHeaderSize = (int)UiDevice.Instance.GetPixels ( 48 );
			tabStripPlacement = Dock.Top;
			buttonsGrid = new Grid ();
			containerGrid = new Grid ();
			RowDefinitions.Add ( new RowDefinition () );
			RowDefinitions.Add ( new RowDefinition () );
			ColumnDefinitions.Add ( new ColumnDefinition () );
			AddChild ( 0, 0, buttonsGrid );
			AddChild ( 0, 1, containerGrid );
			UpdateTabStripPlacement ();
		}

		internal void RemoveTab(TabItem tabItem)
		{
			int index = tabs.IndexOf ( tabItem );
			if ( index < 0 )
				return;
			tabs.RemoveAt ( index );
			buttonsGrid.RemoveChild ( tabItem );
			if ( selectedTabIndex >= tabs.Count )
				selectedTabIndex = tabs.Count - 1;
			RefreshTabs ();
		}

		/// <summary>
		/// Adds a tab whose header shows header and whose page is control; the first tab added is
		/// selected.
		/// </summary>
		internal void AddTab(string header, UIControl control)
		{
			AddTab(new TabItem { Text = header, Control = control });
		}

		internal void AddTab(TabItem tab)
		{
			tab.ButtonClicked += ( s, e ) => SetSelectedTab ( tab.Index );
			tabs.Add ( tab );
			RefreshTabs ();
			if ( selectedTabIndex < 0 )
				SetSelectedTab ( 0 );
		}

		/// <summary>
		/// Lays the headers out side by side along the strip and shows only the selected page.
		/// </summary>
		public void RefreshTabs()
		{
			var columns = new List<ColumnDefinition> { new ColumnDefinition { HasStar = true } };
			var rows = new List<RowDefinition> { new RowDefinition { HasStar = true } };
			for ( int i = 1; i < tabs.Count; i++ )
			{
				if ( HorizontalStrip )
					columns.Add ( new ColumnDefinition { HasStar = true } );
				else
					rows.Add ( new RowDefinition { HasStar = true } );
			}
			buttonsGrid.ColumnDefinitions = columns;
			buttonsGrid.RowDefinitions = rows;
			for ( int i = 0; i < tabs.Count; i++ )
			{
				TabItem tab = tabs [i];
				tab.Index = i;
				if ( !buttonsGrid.Children.Contains ( tab ) )
					buttonsGrid.AddChild ( HorizontalStrip ? i : 0, HorizontalStrip ? 0 : i, tab );
				else
					buttonsGrid.UpdateChildPosition ( HorizontalStrip ? i : 0, HorizontalStrip ? 0 : i, 1, 1, tab );
			}
			ShowSelectedTab ();
		}

		/// <summary>
		/// Holds the tabs' pages, also one given to a tab after it was added, and shows the
		/// selected one.
		/// </summary>
		void ShowSelectedTab()
		{
			foreach ( UIControl child in containerGrid.Children.ToArray () )
			{
				if ( !tabs.Exists ( t => t.Control == child ) )
					containerGrid.RemoveChild ( child );
			}
			for ( int i = 0; i < tabs.Count; i++ )
			{
				tabs [i].IsSelected = i == selectedTabIndex;
				UIControl control = tabs [i].Control;
				if ( control == null )
					continue;
				if ( control.Parent != containerGrid )
					containerGrid.AddChild ( control );
				control.IsVisible = i == selectedTabIndex;
			}
		}

		public void SetSelectedTab(int index)
		{
			if ( index == selectedTabIndex || index < 0 || index >= tabs.Count )
				return;
			selectedTabIndex = index;
			ShowSelectedTab ();
			SelectedTabChanged ( this, EventArgs.Empty );
		}

		protected override void OnBoundsChanged()
		{
			base.OnBoundsChanged ();
		}

		/// <summary>
		/// Each frame the selected page alone is shown, and a page given to a tab after the tab was
		/// added is taken in. (The layout keeps hidden pages hidden by itself.)
		/// </summary>
		public override void Update ( float p )
		{
			base.Update ( p );
			ShowSelectedTab ();
		}

		public override void Render (RenderingContext context)
		{
			base.Render ( context );
		}

		/// <summary>
		/// Goes through SetSelectedTab so assignment and the method behave the same.
		/// </summary>
		public int SelectedTabIndex { set { SetSelectedTab(value); } get { return selectedTabIndex; } }
	}
}
