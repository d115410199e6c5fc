using System;
using System.Collections.Generic;
using System.Linq;
using Alvatec.Framework;
using MathHelper = Microsoft.Xna.Framework.MathHelper;
using Color = Microsoft.Xna.Framework.Color;
using Alvatec.Physics;
using Alvatec.InfiniteRunway.Core;

namespace Alvatec.InfiniteRunway
{
	public class WeightAndBalancePage : PageBase
	{
		/// <summary>
		/// The situation whose aircraft is loaded here; setting it shows that aircraft's weights.
		/// </summary>
		public Situation Situation {
			set {
				situation = value;
				InitializeLists ();
			}
		}

		/// <summary>
		/// Sizes of the page's text, slider thumbs and weight rows, in pixels.
		/// </summary>
		public static int FontSize = 16;
		public static int BorderSize = 12;
		public static int WeightItemWidth = 600;

		private DataGrid weightsDataGrid;
		private TextBlock totalWeightTextBlock;
		private TextBlock maxTakeOffWeightTextBlock;
		private TextBlock maxLandingWeightTextBlock;
		private TextBlock currentPercentageTextBlock;
		private TextBlock currentWeightKgTextBlock;
		private TextBlock currentWeightLitersTextBlock;
		private Button reset10PercentButton;
		private Button reset50PercentButton;
		private Button reset75PercentButton;
		private CheckBox synchronizeTanksCheckbox;

		private WeightAndBalanceList list;
		private WeightGroupViewModel selectedGroup;
		private List<WeightViewModel> allWeights;
		private bool isDisposed;
		private Situation situation;
		private Slider weightSlider;
		private TextBlock weightTextBlock;

		public WeightAndBalancePage ()
		{
			InitializeUI ();
		}

		/// <summary>
		/// Leaving the page keeps the weights and fuel chosen for the aircraft, for the next runs too.
		/// </summary>
		public override void Destroy ()
		{
			if (situation != null && !isDisposed)
			{
				AircraftManager.Instance.WeightAndBalance.UpdateData (Configuration, null);
				WeightAndBalanceSettings.SaveData (AircraftManager.Instance.WeightAndBalance);
			}
			isDisposed = true;
			base.Destroy ();
		}

		AircraftConfiguration Configuration {
			get { return DynamicList.Aircraft[situation.AircraftId].Configuration; }
		}

		/// <summary>
		/// The weights to set on the left; the groups' totals, the aircraft's totals and limits, the
		/// fuel and its reset buttons on the right; Back below.
		/// </summary>
		private void InitializeUI ()
		{
			var titleText = new TextBlock { FontSize = 32, Text = Localize ("WeightAndBalance"), TextAlignment = HorizontalAlignment.Center, VerticalTextAlignment = VerticalAlignment.Center };
			list = new WeightAndBalanceList { Margin = new Margin (10, 10) };
			weightsDataGrid = new DataGrid { Margin = new Margin (10, 10), RowHeight = 32 };
			weightsDataGrid.AddColumn (new DataGridColumnDefinition { Binding = "Name", Header = Localize ("Load"), HasStar = true });
			weightsDataGrid.AddColumn (new DataGridColumnDefinition { Binding = "MassStringShort", HorizontalAlignment = HorizontalAlignment.Right, HasStar = true });
			var totalsGrid = new Grid ();
			totalsGrid.ColumnDefinitions.AddRange (new[] { new ColumnDefinition (0f, 1f / 3), new ColumnDefinition (0f, 1f / 3), new ColumnDefinition (0f, 1f / 3) });
			totalsGrid.RowDefinitions.Add (new RowDefinition (0f, 1f) { HasStar = true });
			totalsGrid.AddChild (0, 0, 3, 1, weightsDataGrid);
			foreach (var text in new[] { totalWeightTextBlock = new TextBlock (), maxTakeOffWeightTextBlock = new TextBlock (), maxLandingWeightTextBlock = new TextBlock (),
				currentPercentageTextBlock = new TextBlock (), currentWeightKgTextBlock = new TextBlock (), currentWeightLitersTextBlock = new TextBlock () })
			{
				text.Margin = new Margin (10, 0);
				text.VerticalTextAlignment = VerticalAlignment.Center;
				totalsGrid.RowDefinitions.Add (new RowDefinition (30f, 0f));
				totalsGrid.AddChild (0, totalsGrid.RowDefinitions.Count - 1, 3, 1, text);
			}
			totalsGrid.RowDefinitions.Add (new RowDefinition (70f, 0f));
			var resets = new[] { reset10PercentButton = new Button ("10 %", false), reset50PercentButton = new Button ("50 %", false), reset75PercentButton = new Button ("75 %", false) };
			var fractions = new[] { 0.1f, 0.5f, 0.75f };
			for (int i = 0; i < resets.Length; i++)
			{
				float fraction = fractions[i];
				resets[i].Margin = new Margin (10, 12);
				resets[i].ButtonClicked += (sender, e) => ResetWeight (fraction);
				totalsGrid.AddChild (i, totalsGrid.RowDefinitions.Count - 1, resets[i]);
			}
			var backButton = new Button (Localize ("Back"), false) { Margin = new Margin (300, 20) };
			backButton.ButtonClicked += (sender, e) => PageManager.GoBack ();

			mainGrid.ColumnDefinitions.AddRange (new[] { new ColumnDefinition (0f, 1f, true), new ColumnDefinition (WeightItemWidth + 20, 0f), new ColumnDefinition (360f, 0f), new ColumnDefinition (0f, 1f, true) });
			mainGrid.RowDefinitions.AddRange (new[] { new RowDefinition (80f, 0f), new RowDefinition (0f, 1f) { HasStar = true }, new RowDefinition (90f, 0f) });
			mainGrid.AddChild (1, 0, 2, 1, titleText);
			mainGrid.AddChild (1, 1, list);
			mainGrid.AddChild (2, 1, totalsGrid);
			mainGrid.AddChild (1, 2, 2, 1, backButton);
		}

		/// <summary>
		/// One row per weight the pilot can set; the groups' totals come from every weight point.
		/// </summary>
		private void InitializeLists ()
		{
			allWeights = Configuration.WeightPointDefinitions.Select (w => new WeightViewModel (w, null)).ToList ();
			list.ClearItems ();
			foreach (var weight in allWeights)
			{
				weight.MassChanged += (sender, e) => UpdateCurrentMass ();
				if (weight.Definition.IsConfigurable)
					list.AddItem (weight);
			}
			weightsDataGrid.ItemsSource = allWeights.GroupBy (w => w.Definition.WeightPointType)
				.Select (g => new WeightGroupViewModel { Type = g.Key, WeightPoints = g.ToList () }).ToList ();
			UpdateCurrentMass ();
		}

		/// <summary>
		/// The reset buttons pass a fraction, e.g. 0.1, 0.5 or 0.75, for the matching button: every
		/// tank is filled to that share of its capacity.
		/// </summary>
		private void ResetWeight (float fraction)
		{
			foreach (var weight in allWeights.Where (w => w.IsFuel))
				weight.Mass = weight.MinMass + fraction * (weight.MaxMass - weight.MinMass);
		}

		/// <summary>
		/// The aircraft's total against its take-off and landing limits (in red when over), and the
		/// fuel as a share of the tanks, in kg and in litres.
		/// </summary>
		private void UpdateCurrentMass ()
		{
			float total = allWeights.Sum (w => w.Mass);
			float fuel = allWeights.Where (w => w.IsFuel).Sum (w => w.Mass);
			float capacity = allWeights.Where (w => w.IsFuel).Sum (w => w.MaxMass);
			totalWeightTextBlock.Text = string.Format ("{0}: {1:N0} kg", Localize ("Total"), total);
			maxTakeOffWeightTextBlock.Text = string.Format ("MTOW: {0:N0} kg", Configuration.MaxTakeoffWeight);
			maxTakeOffWeightTextBlock.Foreground = total > Configuration.MaxTakeoffWeight ? Color.Red : UIResources.TextForegroundColor;
			maxLandingWeightTextBlock.Text = string.Format ("MLW: {0:N0} kg", Configuration.MaxLandingWeight);
			maxLandingWeightTextBlock.Foreground = total > Configuration.MaxLandingWeight ? Color.Red : UIResources.TextForegroundColor;
			currentPercentageTextBlock.Text = string.Format ("{0}: {1:F0} %", Localize ("Fuel"), capacity > 0 ? fuel / capacity * 100 : 0);
			currentWeightKgTextBlock.Text = string.Format ("{0:N0} kg", fuel);
			currentWeightLitersTextBlock.Text = string.Format ("{0:N0} l", fuel / WeightViewModel.fuelDensity);
		}

		public override void Render (RenderingContext context)
		{
			base.Render (context);
		}

		public Slider currentWeightSlider {
			set {
			}
		}

		public TextBlock currentWeightTextBlock {
			set {
			}
		}

		/// <summary>
		/// Wraps one weight point; when a fuel tank is given, its mass is shown alongside liters.
		/// </summary>
		public class WeightViewModel
		{
			/// <summary>
			/// Fuel density in kg per liter, e.g. 804 kg is 1000 liters.
			/// </summary>
			public const float fuelDensity = 0.804f;
			private WeightPointDefinition definition;
			private IFuelTank tank;

			private EventHandler massChanged;

			public WeightPointDefinition Definition {
				get { return definition; }
				set {
					definition = value;
				}
			}

			public WeightViewModel (WeightPointDefinition definition, IFuelTank tank)
			{
				this.definition = definition;
				this.tank = tank;
			}

			public string Name {
				get { return definition.Name; }
				set {
					definition.Name = value;
				}
			}

			public bool IsFuel {
				get { return definition.WeightPointType == WeightPointType.Fuel; }
			}

			public string MassString {
				get { return IsFuel ? string.Format ("{0:F0} kg ({1:F0} l)", Mass, Mass / fuelDensity) : MassStringShort; }
			}

			public string MassStringShort {
				get { return string.Format ("{0:F0} kg", Mass); }
			}

			/// <summary>
			/// The mass in kg, kept on the weight point and in its tank when there is one.
			/// </summary>
			public float Mass {
				get { return definition.Mass; }
				set {
					definition.Mass = value;
					if (tank != null)
						tank.Remaining = value;
					massChanged?.Invoke (this, EventArgs.Empty);
				}
			}

			/// <summary>
			/// The moment of the mass about the aircraft's origin, in kg m, positive aft.
			/// </summary>
			public float Moment {
				get { return Mass * definition.LocalPosition.Z; }
			}

			/// <summary>
			/// MinMass and MaxMass are the slider's limits for this weight point.
			/// </summary>
			public int MaxMass {
				get { return (int)definition.MaxMass; }
			}

			public int MinMass {
				get { return (int)definition.MinMass; }
			}

			public event EventHandler MassChanged {
				add {
					massChanged += value;
				}
				remove {
					massChanged -= value;
				}
			}
		}
	}
}
