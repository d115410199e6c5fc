using System.Collections.Generic;
using Alvatec.Framework;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// Scrollable list of weight-and-balance rows, one slider row per view model, drawn over a grey
    /// translucent backdrop.
    /// </summary>
    public class WeightAndBalanceList : ScrollViewer
    {
        /// <summary>
        /// Static, so it is shared by every list and read by the nested row controls. It is 7.5% of
        /// the grid height, so a 640-pixel grid gives 48-pixel rows.
        /// </summary>
        public static int ItemHeight;

        private List<WeightItemControl> controls;
        private Grid grid;
        private Canvas canvas;

        /// <summary>
        /// The backdrop is filled before base rendering so the child rows draw on top of it.
        /// </summary>
        public override void Render(RenderingContext context)
        {
            context.Color = UISettings.GreyTransparentColor;
            context.DrawFillRectangle(0, 0, Size.Width, Size.Height);
            base.Render(context);
        }

        public WeightAndBalanceList()
        {
            controls = new List<WeightItemControl>();
            canvas = new Canvas() { BackgroundColor = UISettings.WhiteTransparentColor };

            grid = new Grid() { RowSpacing = 0 };
            grid.AddColumn(GridLength.Num(Worldview.Metrics.FlightControl.WeightItemWidth));
            AddControl(grid, Anchor.Layout.Left | Anchor.Layout.Top);

            // The canvas width is copied from the grid after the grid is added. Its height is
            // re-synced in AddItem as rows are added.
            canvas.Size.Width = grid.Size.Width;
            grid.AddControl(canvas, new Rectangle(0, 0, 1, 0));

            // Computed only after the grid has been added and laid out. It is recomputed in
            // ClearItems.
            ItemHeight = (int)(0.075f * grid.Size.Height);
        }

        public void AddItem(WeightAndBalancePage.WeightViewModel viewModel)
        {
            // Row heights are set to ItemHeight before the new row is placed.
            grid.ReplaceRowHeights(GridLength.Num(ItemHeight));

            var control = new WeightItemControl(this);
            // The control is added to the list first because its row index below is taken from
            // controls.Count.
            controls.Add(control);
            control.DataModel = viewModel;
            control.Size = new Size(Worldview.Metrics.FlightControl.WeightItemWidth, 0);
            // The row index is the control's position in controls, so rows keep the order in which
            // items were added.
            grid.AddControl(control, new Rectangle(0, controls.Count - 1, 1, 1));

            // Keeps the backing canvas as tall as the grid once the new row is in.
            canvas.Size.Height = grid.Size.Height;
        }

        internal void ClearItems()
        {
            foreach (var child in grid.Children)
                grid.RemoveControl(child);

            controls.Clear();
            // Recomputed after the rows are removed, so ItemHeight follows the grid height at the
            // time of clearing.
            ItemHeight = (int)(0.075f * grid.Size.Height);
        }

        /// <summary>
        /// One row: the name at the top, the slider starting at half the row height, and the
        /// description at the bottom.
        /// </summary>
        public class WeightItemControl : Canvas
        {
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
                // Bindings are refreshed on every render, so the text and slider follow model
                // changes made elsewhere.
                UpdateBindings();
                context.Color = UISettings.WhiteTransparentColor;
                context.DrawFillRectangle(0, 0, Size.Width, Size.Height);
                base.Render(context);
            }

            /// <summary>
            /// Needs dataModel to be set, because it is dereferenced without a check. The DataModel
            /// setter calls this straight away.
            /// </summary>
            void UpdateBindings()
            {
                UpdateSlider();
                // Fuel rows show current and maximum quantity in the display mass unit plus the
                // moment. Other rows show an assumed weight and its moment.
                if (dataModel.IsFuel)
                {
                    DescriptionTextBlock.Text = $"{RawDesign.Massdefs.ConvertKgToUnit((float)dataModel.Quantity).ToString("F0")} {RawDesign.Massdefs.MassDisplayUnit()} / {RawDesign.Massdefs.ConvertKgToUnit(dataModel.MaxQuantity).ToString("F0")} {RawDesign.Massdefs.MassDisplayUnit()} : {RawMath.Mathdefs.Millionth((float)dataModel.FuelWeightMoment).ToString("N2")}";
                }
                else
                {
                    DescriptionTextBlock.Text = $"{RawDesign.Massdefs.ConvertKgToUnit((float)dataModel.AssumedWeight * 2.2f).ToString("F0")}{RawDesign.Massdefs.MassOuterUnit()} : {RawMath.Mathdefs.Millionth((float)dataModel.AssumedMoment ).ToString("N2")}";
                }
            }

            void UpdateSlider()
            {
                valueSlider.ThumbColor = dataModel.IsFuel ? UISettings.GreenButtonColor : UISettings.GreyButtonColor;
                // The tick count is the whole-unit span between min and max, so min 0 and max 5000
                // give 5000 ticks. The int casts truncate fractional bounds.
                valueSlider.SetTicks(((int)(dataModel.MaxQuantity - dataModel.MinQuantity)), (int)dataModel.MinQuantity, (int)dataModel.MaxQuantity);
                valueSlider.SetPosition((int)dataModel.Quantity);
            }

            /// <summary>
            /// Layout depends on the static ItemHeight, so it is redone whenever this row's bounds
            /// change.
            /// </summary>
            protected override void OnBoundsChanged()
            {
                MeasureElements();
            }

            void MeasureElements()
            {
                valueSlider.Size = new Size(ItemHeight - 50, 52);
                valueSlider.Anchor = Anchor.Layout.Top | Anchor.Layout.Left;
                valueSlider.Margin = new Thickness(0, ItemHeight / 2, 0, 0);

                NameTextBlock.Size = new Size(ItemHeight - 50, WeightAndBalancePage.FontSize);
                NameTextBlock.Anchor = Anchor.Layout.Top | Anchor.Layout.HorizontalCenter;
                NameTextBlock.Margin = new Thickness(0, ItemHeight * 0.02f, 0, 0);

                DescriptionTextBlock.Size = new Size(ItemHeight - 50, WeightAndBalancePage.FontSize - 4);
                DescriptionTextBlock.Anchor = Anchor.Layout.Bottom | Anchor.Layout.HorizontalCenter;
                DescriptionTextBlock.Margin = new Thickness(0, 0, 0, ItemHeight * 0.02f);
            }

            public WeightItemControl(WeightAndBalanceList parent)
            {
                Size = new Size(Worldview.Metrics.FlightControl.WeightItemWidth, 0);
                parentGrid = parent;
                this.parent = parent;
                NameTextBlock = new TextBlock() { BackgroundColor = UISettings.WhiteTransparentColor, TextColor = UISettings.GreyTextColor };
                AddControl(NameTextBlock);

                valueSlider = new Slider() { DrawTicks = false };
                valueSlider.MinimumTrackColor = UISettings.DarkButtonColor;
                valueSlider.MaximumTrackColor = UISettings.GreyTransparentColor;
                valueSlider.ThumbRadius = WeightAndBalancePage.BorderSize/2;
                valueSlider.PositionChanged += OnValueSliderPositionChanged;
                AddControl(valueSlider);

                DescriptionTextBlock = new TextBlock() { BackgroundColor = UISettings.WhiteTransparentColor, TextColor = UISettings.GreyTextColor };
                AddControl(DescriptionTextBlock);
            }

            void OnValueSliderPositionChanged(object sender, SliderPositionChangedEventArgs e)
            {
                // Slider moves are written back to the model only while the list reports
                // ForwardsScrolling. Otherwise the next UpdateBindings resets the slider from the
                // model.
                if(parentGrid.ForwardsScrolling)
                    dataModel.Quantity = e.Position;
            }
        }
    }
}
