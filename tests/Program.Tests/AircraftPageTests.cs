/*
 * Taps rows and buttons on the aircraft and weight pages, then reads the outcome back from the
 * situation JSON in LocalSettings and from saved weight settings. The fields capture the shared
 * situation and the first aircraft's weight point masses before any test changes them. Dispose
 * restores both, then updates and saves the weight and balance data so the stored weights match
 * again.
 */
using System;
using System.Linq;
using Alvatec.Framework;
using Alvatec.InfiniteRunway;
using Alvatec.InfiniteRunway.Cloud;
using Alvatec.InfiniteRunway.UI;
using Alvatec.Physics;
using Microsoft.Xna.Framework;
using Newtonsoft.Json;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// The aircraft and the weights of the flight setup, tapped on their pages; the situation and the
    /// weights kept on this device are put back after each test.
    /// </summary>
    public class AircraftPageTests : IDisposable
    {
        readonly string keptSituation = LocalSettings.Instance.SharedSituation;
        /// <summary>
        /// These are the aircraft's own definitions, which the pages change in place, so masses
        /// keeps a copy of their values.
        /// </summary>
        readonly WeightPointDefinition[] points = DynamicList.Aircraft[0].Configuration.WeightPointDefinitions;
        readonly float[] masses;

        public AircraftPageTests()
        {
            masses = points.Select(p => p.Mass).ToArray();
            new InfiniteFlightCloudService();
        }

        public void Dispose()
        {
            LocalSettings.Instance.SharedSituation = keptSituation;
            for (int i = 0; i < points.Length; i++)
                points[i].Mass = masses[i];
            // Pushing the restored masses into WeightAndBalance before saving keeps the saved data
            // from holding the test's weights.
            AircraftManager.Instance.WeightAndBalance.UpdateData(DynamicList.Aircraft[0].Configuration, null);
            WeightAndBalanceSettings.SaveData(AircraftManager.Instance.WeightAndBalance);
        }

        static void TapRow(ListBox list, int index)
        {
            // Taps the centre of the row's bounds, as a user would.
            TestUi.Tap(list.GetItemBounds(index).Center.ToVector2());
        }

        static Situation Kept()
        {
            return JsonConvert.DeserializeObject<Situation>(LocalSettings.Instance.SharedSituation);
        }

        [Fact]
        public void TheAircraftAndLiveryChosenAreKeptInTheSituation()
        {
            // Aircraft id 2 must come up selected as the P-38 on the first list.
            LocalSettings.Instance.SharedSituation = new Situation { AircraftId = 2 }.Serialize();
            var page = TestUi.Show(new AircraftPage());
            var lists = TestUi.Find<ListBox>(page.mainGrid);
            Assert.Equal("P-38 Lightning", ((AircraftDataModel)lists[0].SelectedItem).Name);

            // First aircraft, then the second livery of its list; OK then stores both in the
            // situation.
            TapRow(lists[0], 0);
            TapRow(lists[1], 1);
            TestUi.Tap(page.okButton);

            Assert.Equal(0, Kept().AircraftId);
            Assert.Equal(DynamicList.Aircraft[0].Liveries[1].ID, Kept().LiveryId);
        }

        [Fact]
        public void AnAircraftNotOwnedIsForSaleAndTheStoreLeavesItUnpaid()
        {
            LocalSettings.Instance.SharedSituation = new Situation().Serialize();
            var page = TestUi.Show(new AircraftPage());
            var aircraft = TestUi.Find<ListBox>(page.mainGrid)[0];
            // With a default situation the chosen aircraft is owned, so the button reads OK; the
            // second row is not, so it reads Buy.
            Assert.Equal(Strings.OK, page.okButton.Text);

            TapRow(aircraft, 1);
            Assert.Equal(Strings.Buy, page.okButton.Text);
            // The alert raised by Buy is answered with its first button; the hook is cleared in
            // finally so other tests get no automatic answer.
            UIKit.UIAlertView.Answer = alert => 0;
            try
            {
                TestUi.Tap(page.okButton);
            }
            finally
            {
                UIKit.UIAlertView.Answer = null;
            }
            // One update lets the page show the purchase error.
            page.Update(0);

            var error = TestUi.Find<TextBlock>(page.mainGrid).Single(t => t.Text != null && t.Text.StartsWith(Strings.PurchaseFailed));
            Assert.True(error.Parent.IsVisible);
            Assert.Contains("did not take the payment", error.Text);
            Assert.Equal(Strings.Buy, page.okButton.Text);
            // The unpaid aircraft is never stored, so the situation keeps aircraft 0.
            Assert.Equal(0, Kept().AircraftId);
        }

        [Fact]
        public void WeightsAndFuelSetOnThePageMakeTheTotalsAndAreKeptAfterLeaving()
        {
            var page = TestUi.Show(new WeightAndBalancePage { Situation = new Situation() });
            var pilot = TestUi.Find<Slider>(page.mainGrid)[0];
            var texts = TestUi.Find<TextBlock>(page.mainGrid);

            // The left end of the pilot's slider is the least the pilot may weigh.
            TestUi.Tap(new Vector2(pilot.Bounds.Left, pilot.Bounds.Center.Y));
            // The fuel is set to half through its preset button.
            TestUi.Tap(TestUi.Find<Button>(page.mainGrid).Single(b => b.Text == "50 %"));

            Assert.Equal(50, points.Single(p => p.Name == "Pilot").Mass);
            Assert.Contains(texts, t => t.Text == "Fuel: 50 %");
            Assert.Contains(texts, t => t.Text == "95 kg");
            // The total shown must equal the sum of all point masses, formatted with thousands
            // separators and no decimals.
            Assert.Contains(texts, t => t.Text == string.Format("Total: {0:N0} kg", points.Sum(p => p.Mass)));

            // Leaving the page is expected to save the weights; they are then loaded, applied to a
            // fresh copy of C172.json and compared point by point.
            page.Destroy();
            var configuration = JsonConvert.DeserializeObject<Alvatec.InfiniteRunway.Core.AircraftConfiguration>(
                System.IO.File.ReadAllText(System.IO.Path.Combine(FileSystem.ContentRoot, "Aircraft", "C172.json")));
            WeightAndBalanceSettings.LoadData().Apply(configuration);
            Assert.Equal(points.Select(p => p.Mass), configuration.WeightPointDefinitions.Select(p => p.Mass));
        }
    }
}
