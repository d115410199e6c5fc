/*
 * A scrolling list of weight and balance rows. AddItem adds a grid row of ItemHeight holding a
 * WeightItemControl bound to a view model, grows the grid to fit, and stretches one background
 * canvas over every row. ClearItems removes the rows but keeps that canvas. Each row rereads its
 * model on every render, so its texts and slider follow the model without change events. Moving a
 * slider writes the mass back into the model.
 */
using System.Collections.Generic;
using Alvatec.Framework;

namespace Alvatec.InfiniteRunway
{
    public class WeightAndBalanceList : ScrollViewer
    {
        /// <summary>
        /// Static, so it is shared by every list and read by the nested row controls. It is 7.5% of
        /// the screen height, so a 768-pixel screen gives 57-pixel rows.
        /// </summary>
        public static int ItemHeight;

        /// <summary>
        /// The item controls in row order; their count gives each new row's index.
        /// </summary>
        private List<WeightItemControl> controls;
        private Grid grid;
        private Canvas canvas;

        public override void Render(RenderingContext context)
        {
            // Drawn before base.Render so the list's children appear over this background.
            context.DrawRectangle(Bounds, UIResources.BackgroundColor2);
            base.Render(context);
        }

        public WeightAndBalanceList()
        {
            controls = new List<WeightItemControl>();
            canvas = new Canvas() { BackgroundColor = UIResources.WhiteTransparentColor };

            grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition(WeightAndBalancePage.WeightItemWidth, 0));
            AddChild(grid);

            canvas.Width = grid.Width;
            // Placed in row 0 before any row definition exists; AddItem later spreads it over all
            // rows.
            grid.SetRow(canvas, 0);
            grid.AddChild(canvas);

            // Rows take 7.5% of the screen height. It is recomputed in ClearItems.
            ItemHeight = (int)(0.075f * UiDevice.Instance.ScreenHeight);
        }

        public void AddItem(WeightAndBalancePage.WeightViewModel viewModel)
        {
            // The row is defined before the control is added, so the control's row index already
            // exists.
            grid.RowDefinitions.Add(new RowDefinition(ItemHeight, 0));

            var control = new WeightItemControl(this);
            controls.Add(control);
            control.DataModel = viewModel;
            control.Width = WeightAndBalancePage.WeightItemWidth;
            // The new control goes to column 0, row count − 1. The third item lands in row 2, and
            // with 57-pixel rows the grid grows to 171 pixels.
            grid.AddChild(0, controls.Count - 1, 1, 1, control);
            grid.Height = controls.Count * ItemHeight;

            // Spreads the canvas over rows 0 to count − 1 after every add, so the background
            // covers every item.
            grid.UpdateChildPosition(0, 0, 1, controls.Count, canvas);
        }

        internal void ClearItems()
        {
            // Only item controls are removed; the background canvas stays a child of the grid.
            foreach (var child in controls)
                grid.RemoveChild(child);

            controls.Clear();
            grid.RowDefinitions.Clear();
            // Recomputed after the rows are removed, so ItemHeight follows the screen height at the
            // time of clearing.
            ItemHeight = (int)(0.075f * UiDevice.Instance.ScreenHeight);
        }

        public class WeightItemControl : Canvas
        {
            /// <summary>
            /// Setting the model refreshes the row at once. It must be set before the first Render,
            /// because Render rereads it.
            /// </summary>
            public WeightAndBalancePage.WeightViewModel DataModel
            {
                set
                {
                    dataModel = value;
                    UpdateBindings();
                }
            }

            private TextBlock NameTextBlock;
            private TextBlock DescriptionTextBlock;
            private Slider valueSlider;
            private WeightAndBalancePage.WeightViewModel dataModel;
            private WeightAndBalanceList parentGrid;
            private WeightAndBalanceList parent;

            public override void Render(RenderingContext context)
            {
                // Rebinding on every render keeps the texts and slider in step with changes made
                // to the model elsewhere.
                UpdateBindings();
                context.DrawRectangle(Bounds, UIResources.WhiteTransparentColor);
                base.Render(context);
            }

            void UpdateBindings()
            {
                UpdateSlider();
                NameTextBlock.Text = dataModel.Name;
                if (dataModel.IsFuel)
                {
                    // Fuel rows also show the maximum mass. The moment uses format N0, so 12345.6
                    // shows as 12,346 with the current culture's group separator.
                    DescriptionTextBlock.Text = $"{dataModel.MassString} / {dataModel.MaxMass} kg : {dataModel.Moment.ToString("N0")} kg m";
                }
                else
                {
                    DescriptionTextBlock.Text = $"{dataModel.MassString} : {dataModel.Moment.ToString("N0")} kg m";
                }
            }

            void UpdateSlider()
            {
                // Fuel rows get a green thumb; all other rows get the inactive colour.
                valueSlider.ThumbColor = dataModel.IsFuel ? UIResources.GreenButtonColor : UIResources.InactiveForegroundColor;
                // One tick per unit of mass between MinMass and MaxMass, so 0 to 500 gives 500
                // ticks.
                valueSlider.SetTicks(dataModel.MaxMass - dataModel.MinMass, dataModel.MinMass, dataModel.MaxMass);
                // The position is the mass offset from MinMass and truncated: a mass of 120.7 with
                // MinMass 0 gives 120.
                valueSlider.SetPosition((int)dataModel.Mass - dataModel.MinMass);
            }

            protected override void OnBoundsChanged()
            {
                base.OnBoundsChanged();
                // Layout depends on ItemHeight and on the page's item width and font size, so it
                // is redone on every bounds change.
                MeasureElements();
            }

            void MeasureElements()
            {
                valueSlider.Width = WeightAndBalancePage.WeightItemWidth - 50;
                valueSlider.Height = 52;
                valueSlider.VerticalAlignment = VerticalAlignment.Top;
                valueSlider.HorizontalAlignment = HorizontalAlignment.Left;
                // The slider starts halfway down the row: with 57-pixel rows it sits 28 pixels
                // from the top.
                valueSlider.Margin = new Margin(0, ItemHeight / 2, 0, 0);

                NameTextBlock.Width = WeightAndBalancePage.WeightItemWidth - 50;
                NameTextBlock.Height = WeightAndBalancePage.FontSize;
                NameTextBlock.VerticalAlignment = VerticalAlignment.Top;
                NameTextBlock.HorizontalAlignment = HorizontalAlignment.Center;
                // Name and description sit 2% of the row height from the top and bottom edges:
                // with 57-pixel rows that is (int)1.14, so 1 pixel.
                NameTextBlock.Margin = new Margin(0, (int)(ItemHeight * 0.02f), 0, 0);

                DescriptionTextBlock.Width = WeightAndBalancePage.WeightItemWidth - 50;
                DescriptionTextBlock.Height = WeightAndBalancePage.FontSize - 4;
                DescriptionTextBlock.VerticalAlignment = VerticalAlignment.Bottom;
                DescriptionTextBlock.HorizontalAlignment = HorizontalAlignment.Center;
                DescriptionTextBlock.Margin = new Margin(0, 0, 0, (int)(ItemHeight * 0.02f));
            }

            public WeightItemControl(WeightAndBalanceList parent)
            {
                Width = WeightAndBalancePage.WeightItemWidth;
                parentGrid = parent;
                this.parent = parent;
                NameTextBlock = new TextBlock() { BackgroundColor = UIResources.WhiteTransparentColor, Foreground = UIResources.InactiveForegroundColor, FontSize = WeightAndBalancePage.FontSize };
                AddChild(NameTextBlock);

                valueSlider = new Slider() { DrawTicks = false };
                valueSlider.MinimumTrackColor = UIResources.AccentColor;
                valueSlider.MaximumTrackColor = UIResources.BackgroundColor2;
                valueSlider.ThumbRadius = WeightAndBalancePage.BorderSize/2;
                valueSlider.SliderPositionChanged += OnValueSliderPositionChanged;
                AddChild(valueSlider);

                DescriptionTextBlock = new TextBlock() { BackgroundColor = UIResources.WhiteTransparentColor, Foreground = UIResources.InactiveForegroundColor, FontSize = WeightAndBalancePage.FontSize - 4 };
                AddChild(DescriptionTextBlock);
            }

            void OnValueSliderPositionChanged(object sender, SliderPositionChangedEventArgs e)
            {
                // This write-back inverts UpdateSlider: position 120 with MinMass 0 sets Mass to
                // 120. It happens only while the parent list's ForwardsScrolling is true.
                if(parentGrid.ForwardsScrolling)
                    dataModel.Mass = dataModel.MinMass + e.Position;
            }
        }
    }
}
