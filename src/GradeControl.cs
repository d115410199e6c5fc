/*
 * Grade panels: a row of up to five columns, one per grade level, each listing what that level
 * asks for, coloured against the pilot's cloud stats. The Levels setter hands a level to each
 * column and hides the columns beyond the levels given. A column builds its texts when its level
 * is set and recomputes its colours on every Render from the current stats.
 */
using Alvatec.Framework;
using Alvatec.InfiniteRunway.Cloud;
using Alvatec.InfiniteRunway.UI;
using Microsoft.Xna.Framework;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// Holds slots for five grade levels, side by side, and the pilot's own.
    /// </summary>
    public class GradeControl : Grid
    {
        GradeItemControl grade1itemControl;
        GradeItemControl grade2itemControl;
        GradeItemControl grade3itemControl;
        GradeItemControl grade4itemControl;
        GradeItemControl grade5itemControl;
        GradeItemControl selfitemControl;

        public GradeControl()
        {
            // The five columns are created here and stay hidden until Levels gives them a level.
            grade1itemControl = new GradeItemControl();
            grade2itemControl = new GradeItemControl();
            grade3itemControl = new GradeItemControl();
            grade4itemControl = new GradeItemControl();
            grade5itemControl = new GradeItemControl();
            RowDefinitions.Add(new RowDefinition(0f, 1f) { HasStar = true });
            // Each item gets its own equal star column, added just before it, so item i sits in
            // column i.
            foreach (GradeItemControl item in Items)
            {
                item.IsVisible = false;
                ColumnDefinitions.Add(new ColumnDefinition(0f, 1f, true));
                AddChild(ColumnDefinitions.Count - 1, 0, item);
            }
        }

        /// <summary>
        /// A new array on every access, in the order grade 1 to grade 5.
        /// </summary>
        GradeItemControl[] Items
        {
            get { return new[] { grade1itemControl, grade2itemControl, grade3itemControl, grade4itemControl, grade5itemControl }; }
        }

        /// <summary>
        /// The grades, lowest first: the first five are shown, one a column.
        /// </summary>
        public Alvatec.InfiniteRunway.Cloud.GradeLevel[] Levels
        {
            set
            {
                // Given three levels, columns 0 to 2 get levels 0 to 2 and are shown, while
                // columns 3 and 4 are hidden but keep any level they had.
                for (int i = 0; i < Items.Length; i++)
                {
                    if (i < value.Length)
                        Items[i].Level = value[i];
                    Items[i].IsVisible = i < value.Length;
                }
            }
        }
    }

    /// <summary>
    /// One column of lines for a level: title, minimum flight time and landings, limits on short
    /// and medium period ghostings and violations, and flight time and landings one above the
    /// minimum.
    /// </summary>
    public class GradeItemControl : Grid
    {
        TextBlock titleTextBlock;
        TextBlock flightTimeTextBlock;
        TextBlock landingsTextBlock;
        TextBlock xpTextBlock;
        TextBlock ghostingsShortTextBlock;
        TextBlock ghostingsMediumTextBlock;
        TextBlock violationsShortTextBlock;
        TextBlock violationsMediumTextBlock;
        TextBlock flightTimeLongTextBlock;
        TextBlock landingsLongTextBlock;
        Alvatec.InfiniteRunway.Cloud.GradeLevel level;
        bool qualifies;

        public GradeItemControl()
        {
            LayoutStack stack = new LayoutStack();
            AddChild(stack);

            titleTextBlock = new TextBlock();
            titleTextBlock.Font = UIResources.BoldFont;
            titleTextBlock.FontSize = UIResources.FontSizeSmall;
            stack.AddChild(titleTextBlock);

            flightTimeTextBlock = new TextBlock();
            flightTimeTextBlock.FontSize = UIResources.FontSizeSmall;
            stack.AddChild(flightTimeTextBlock);

            landingsTextBlock = new TextBlock();
            landingsTextBlock.FontSize = UIResources.FontSizeSmall;
            stack.AddChild(landingsTextBlock);

            ghostingsShortTextBlock = new TextBlock();
            ghostingsShortTextBlock.FontSize = UIResources.FontSizeSmall;
            stack.AddChild(ghostingsShortTextBlock);

            ghostingsMediumTextBlock = new TextBlock();
            ghostingsMediumTextBlock.FontSize = UIResources.FontSizeSmall;
            stack.AddChild(ghostingsMediumTextBlock);

            violationsShortTextBlock = new TextBlock();
            violationsShortTextBlock.FontSize = UIResources.FontSizeSmall;
            stack.AddChild(violationsShortTextBlock);

            violationsMediumTextBlock = new TextBlock();
            violationsMediumTextBlock.FontSize = UIResources.FontSizeSmall;
            stack.AddChild(violationsMediumTextBlock);

            flightTimeLongTextBlock = new TextBlock();
            flightTimeLongTextBlock.FontSize = UIResources.FontSizeSmall;
            stack.AddChild(flightTimeLongTextBlock);

            landingsLongTextBlock = new TextBlock();
            landingsLongTextBlock.FontSize = UIResources.FontSizeSmall;
            stack.AddChild(landingsLongTextBlock);
        }

        public Alvatec.InfiniteRunway.Cloud.GradeLevel Level
        {
            set
            {
                // The texts are rebuilt when a different level is set, and also when the same
                // level is set again while the pilot's grade is another level.
                if (level != value || InfiniteFlightCloudService.Stats.GradeLevel != level.Id)
                {
                    level = value;
                    UpdateValues();
                }
            }
            get
            {
                return level;
            }
        }

        /// <summary>
        /// Builds the texts from the level; the ghosting and violation limits shown, 1 for the
        /// short period and 2 for the medium, are the numbers Render tests against.
        /// </summary>
        private void UpdateValues()
        {
            titleTextBlock.Text = level.Name;

            // A level titled Flight Student shows a dash on every line instead of numbers.
            if (titleTextBlock.Text != "Flight Student")
            {
                flightTimeTextBlock.Text = level.MinFlightTime + " " + Strings.Get("Hours");
                landingsTextBlock.Text = level.MinLandingCount + " " + Strings.Get("Landings");
                ghostingsShortTextBlock.Text = 1 + " " + Strings.Get("ShortGhostings");
                ghostingsMediumTextBlock.Text = 2 + " " + Strings.Get("MediumGhostings");
                violationsShortTextBlock.Text = 1 + " " + Strings.Get("ShortViolations");
                violationsMediumTextBlock.Text = 2 + " " + Strings.Get("MediumViolations");
                // The last two lines ask for one more than the minimum: a MinFlightTime of 10
                // shows 10 Hours, then 11 Hours.
                flightTimeLongTextBlock.Text = (level.MinFlightTime + 1) + " " + Strings.Get("Hours");
                landingsLongTextBlock.Text = (level.MinLandingCount + 1) + " " + Strings.Get("Landings");
            }
            else
            {
                flightTimeTextBlock.Text = "-";
                landingsTextBlock.Text = "-";
                ghostingsShortTextBlock.Text = "-";
                ghostingsMediumTextBlock.Text = "-";
                violationsShortTextBlock.Text = "-";
                violationsMediumTextBlock.Text = "-";
                flightTimeLongTextBlock.Text = "-";
                landingsLongTextBlock.Text = "-";
            }
        }

        /// <summary>
        /// Without stats, the colours from the last Render stay.
        /// </summary>
        public override void Render(RenderingContext context)
        {
            PilotStats stats = InfiniteFlightCloudService.Stats;
            if (stats != null)
            {
                // The title passes only when both the flight time and the landings reach the
                // level's minimum.
                SetColor(titleTextBlock, stats.TotalFlightTime >= level.MinFlightTime && stats.TotalLandings >= level.MinLandingCount, stats.GradeLevel == level.Id, stats.GradeLevel, level.Id);
                SetColor(flightTimeTextBlock, stats.TotalFlightTime >= level.MinFlightTime, stats.GradeLevel == level.Id, stats.GradeLevel, level.Id);
                SetColor(landingsTextBlock, stats.TotalLandings >= level.MinLandingCount, stats.GradeLevel == level.Id, stats.GradeLevel, level.Id);
                // Ghostings and violations pass while at or below the limit: 1 short period
                // ghosting passes, 2 do not.
                SetColor(ghostingsShortTextBlock, stats.GhostingCountShortPeriod <= 1, stats.GradeLevel == level.Id, stats.GradeLevel, level.Id);
                SetColor(ghostingsMediumTextBlock, stats.GhostingCountMediumPeriod <= 2, stats.GradeLevel == level.Id, stats.GradeLevel, level.Id);
                SetColor(violationsShortTextBlock, stats.ViolationsShortPeriod <= 1, stats.GradeLevel == level.Id, stats.GradeLevel, level.Id);
                SetColor(violationsMediumTextBlock, stats.ViolationsMediumPeriod <= 2, stats.GradeLevel == level.Id, stats.GradeLevel, level.Id);
                SetColor(flightTimeLongTextBlock, stats.TotalFlightTime >= (level.MinFlightTime + 1), stats.GradeLevel == level.Id, stats.GradeLevel, level.Id);
                SetColor(landingsLongTextBlock, stats.TotalLandings >= (level.MinLandingCount + 1), stats.GradeLevel == level.Id, stats.GradeLevel, level.Id);
            }

            base.Render(context);
        }

        /// <summary>
        /// Colour rule: a met line is AccentColor2 on the pilot's own level and PassColor
        /// elsewhere; an unmet line is FailColor on the pilot's level, PassColor on a level below
        /// the pilot's grade, and InactiveForegroundColor above it. For a pilot at grade 3, an
        /// unmet line of level 2 is PassColor and one of level 4 is InactiveForegroundColor.
        /// </summary>
        private void SetColor(TextBlock textBlock, bool pass, bool isCurrentLevel, int currentGradeLevel, int levelID)
        {
            if (pass)
            {
                textBlock.Foreground = isCurrentLevel ? UIResources.AccentColor2 : UIResources.PassColor;
            }
            else
            {
                if (isCurrentLevel)
                {
                    textBlock.Foreground = UIResources.FailColor;
                }
                else if (currentGradeLevel > levelID)
                {
                    textBlock.Foreground = UIResources.PassColor;
                }
                else
                {
                    textBlock.Foreground = UIResources.InactiveForegroundColor;
                }
            }
        }
    }
}
