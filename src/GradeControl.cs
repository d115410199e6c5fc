using Alvatec.Cloud;
using Alvatec.Common;
using Alvatec.Framework;
using Microsoft.Xna.Framework;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// Holds slots for five grade levels and the pilot's own; the constructor creates none of them.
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
        }
    }

    /// <summary>
    /// One column of a grade's requirements, coloured by the pilot's current stats.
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
                // Also refreshes when the pilot's grade differs from the old level's, even for the
                // same object; this reads level before the assignment, so the first set fails when
                // level is null.
                if (level != value || Pilot.Instance.currentGrade != level.Level)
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

        private void UpdateValues()
        {
            titleTextBlock.Text = level.Name;

            // The grade named "Flight Student" has no requirements and shows dashes.
            if (titleTextBlock.Text != "Flight Student")
            {
                flightTimeTextBlock.Text = level.FlightTime + " " + Localization.Instance.GetForm("Forms/Grades", "Hours");
                landingsTextBlock.Text = level.FlightCount + " " + Localization.Instance.GetForm("Forms/Grades", "Landings");
                // The ghosting and violation limits are the fixed numbers 1 and 2, which match the
                // checks made in Render.
                ghostingsShortTextBlock.Text = 1 + " " + Localization.Instance.GetForm("Forms/Grades", "ShortGhostings");
                ghostingsMediumTextBlock.Text = 2 + " " + Localization.Instance.GetForm("Forms/Grades", "MediumGhostings");
                violationsShortTextBlock.Text = 1 + " " + Localization.Instance.GetForm("Forms/Grades", "ShortViolations");
                violationsMediumTextBlock.Text = 2 + " " + Localization.Instance.GetForm("Forms/Grades", "MediumViolations");
                // The long targets are one above the base: a 10-hour level shows 11 hours.
                flightTimeLongTextBlock.Text = (level.FlightTime + 1) + " " + Localization.Instance.GetForm("Forms/Grades", "Hours");
                landingsLongTextBlock.Text = (level.FlightCount + 1) + " " + Localization.Instance.GetForm("Forms/Grades", "Landings");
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

        public override void Render(RenderingContext context)
        {
            if (Pilot.Instance.currentStats != null)
            {
                SetColor(titleTextBlock, Pilot.Instance.currentStats.FlightTime >= level.FlightTime && Pilot.Instance.currentStats.FlightCount >= level.FlightCount, Pilot.Instance.currentGrade == level.Level, Pilot.Instance.currentGrade, level.Level);
                SetColor(flightTimeTextBlock, Pilot.Instance.currentStats.FlightTime >= level.FlightTime, Pilot.Instance.currentGrade == level.Level, Pilot.Instance.currentGrade, level.Level);
                SetColor(landingsTextBlock, Pilot.Instance.currentStats.FlightCount >= level.FlightCount, Pilot.Instance.currentGrade == level.Level, Pilot.Instance.currentGrade, level.Level);
                SetColor(ghostingsShortTextBlock, Pilot.Instance.currentStats.Ghostings <= 1, Pilot.Instance.currentGrade == level.Level, Pilot.Instance.currentGrade, level.Level);
                SetColor(ghostingsMediumTextBlock, Pilot.Instance.currentStats.Ghostings <= 2, Pilot.Instance.currentGrade == level.Level, Pilot.Instance.currentGrade, level.Level);
                SetColor(violationsShortTextBlock, Pilot.Instance.currentStats.Violations <= 1, Pilot.Instance.currentGrade == level.Level, Pilot.Instance.currentGrade, level.Level);
                SetColor(violationsMediumTextBlock, Pilot.Instance.currentStats.Violations <= 2, Pilot.Instance.currentGrade == level.Level, Pilot.Instance.currentGrade, level.Level);
                SetColor(flightTimeLongTextBlock, Pilot.Instance.currentStats.FlightTime >= (level.FlightTime + 1), Pilot.Instance.currentGrade == level.Level, Pilot.Instance.currentGrade, level.Level);
                SetColor(landingsLongTextBlock, Pilot.Instance.currentStats.FlightCount >= (level.FlightCount + 1), Pilot.Instance.currentGrade == level.Level, Pilot.Instance.currentGrade, level.Level);
            }

            base.Render(context);
        }

        /// <summary>
        /// Met on the current grade shows accent and met elsewhere shows pass; unmet shows fail on
        /// the current grade, pass below it and inactive above it.
        /// </summary>
        private void SetColor(TextBlock titleTextBlock, bool pass, bool qualifiedForLevel, int currentGradeLevel, int levelID)
        {
            if (pass)
            {
                titleTextBlock.ForegroundColor = qualifiedForLevel ? UIResources.AccentColor2 : UIResources.PassColor;
            }
            else
            {
                if (qualifiedForLevel)
                {
                    titleTextBlock.ForegroundColor = UIResources.FailColor;
                }
                else if (currentGradeLevel > levelID)
                {
                    titleTextBlock.ForegroundColor = UIResources.PassColor;
                }
                else
                {
                    titleTextBlock.ForegroundColor = UIResources.InactiveForegroundColor;
                }
            }
        }
    }
}
