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
		public Situation Situation {
			set {
			}
		}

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

		/// <summary>
		/// The page is no wider than 5.5 units or the screen aspect, whichever is less.
		/// </summary>
		public WeightAndBalancePage ()
		{
			PositionY = -.5f;
			Width = Math.Min (5.5f, InfiniteRunway.ScreenAspect);
			AnimOutDirection = AnimationDirection.Horizontal;
			InitializeUI ();
		}

		public override void Destroy ()
		{
		}

		private void InitializeUI ()
		{
		}

		private void InitializeLists ()
		{
		}

		/// <summary>
		/// The reset buttons pass a fraction, e.g. 0.1, 0.5 or 0.75, for the matching button.
		/// </summary>
		private void ResetWeight (float p)
		{
		}

		private void UpdateCurrentMass ()
		{
		}

		public override void Render (RenderingContext context)
		{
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

			public WeightPointDefinition Definition {
				set {
				}
			}

			public WeightViewModel (WeightPointDefinition definition, IFuelTank tank)
			{
			}

			public string Name {
				set {
				}
			}

			public string MassString {
				get;
			}

			public string MassStringShort {
				get;
			}

			public float Mass {
				set {
				}
			}

			/// <summary>
			/// MinMass and MaxMass are the slider's limits for this weight point.
			/// </summary>
			public int MaxMass {
				get;
			}

			public int MinMass {
				get;
			}

			public event EventHandler MassChanged {
				add {
				}
				remove {
				}
			}
		}
	}
}
