using Alvatec.InfiniteRunway.UI;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.GamerServices;
using System;

namespace Alvatec.InfiniteRunway
{
    public class IntroPage : PageBase
    {
        Button soloButton;
        Button multiplayerButton;
        Button atcButton;
        Button facebookButton;
        Button twitterButton;

        #region Ctor
        public IntroPage()
        {
        }
        #endregion
        #region Implementations
        public override void OnNavigatedTo()
        {
            base.OnNavigatedTo();

            InitializeSocialButtons();
            
            atcButton.Text = Strings.BtnMPJobBoard;
            multiplayerButton.Text = Strings.BtnMultiPlayer;
            soloButton.Text = Strings.BtnSolo;


            atcButton.ButtonClicked += atcTextBlock_ButtonClicked;
            multiplayerButton.ButtonClicked += multiplayerTextBlock_ButtonClicked;
            soloButton.ButtonClicked += soloTextBlock_ButtonClicked;
        }

        void atcTextBlock_ButtonClicked(object sender, EventArgs e)
        {
            ATCPage.ShowPromotion();
        }

        void multiplayerTextBlock_ButtonClicked(object sender, EventArgs e)
        {
            MultiplayerPromotion.ShowPromotion();
        }

        void soloTextBlock_ButtonClicked(object sender, EventArgs e)
        {
            ElitePromotion.ShowPromotion();
        }


        void InitializeSocialButtons()
        {
            facebookButton.ButtonClicked += (object sender, EventArgs e) =>
                {
                    Abacus.ReportEvent("FacebookButton");
                    MessageBox.Show(Strings.OpenFacebookMessage,
                        Strings.OpenPageTitle,
                        MessageBoxButtons.OkCancel,
                        (MessageBoxResult result) =>
                        {
                            if (result == MessageBoxResult.Cancel)
                                return;
                            UIKit.UIApplication.SharedApplication.OpenUrl(new Foundation.NSUrl("http://www.facebook.com/ExampleStudio"));
                        });
                };

            twitterButton.ButtonClicked += (object sender, EventArgs e) =>
                {
                    Abacus.ReportEvent("TwitterButton");
                    MessageBox.Show(Strings.OpenTwitterMessage,
                    Strings.OpenPageTitle,
                    MessageBoxButtons.OkCancel,
                     (MessageBoxResult result) =>
                     {
                         if (result == MessageBoxResult.Cancel)
                             return;
                         UIKit.UIApplication.SharedApplication.OpenUrl(new Foundation.NSUrl("https://twitter.com/examplestudio"));
                     });
                };
        }
        #endregion
    }
}
