using Microsoft.Xna.Framework;

namespace Alvatec.InfiniteRunway.Core
{
    /// <summary>
    /// Defines a manager for all onboard cameras, manages the current onboard camera displaying, and all
    /// sub cameras within each onboard camera (view / angle).
    /// </summary>
    public class OnboardCameras : CameraContainer
    {
        /// <summary>
        /// The cameras the user's aircraft defines for this group, in their order.
        /// </summary>
        public OnboardCameras()
        {
            this.InitializeCameras();
        }

        /// <summary>
        /// Initialise all cameras.
        /// </summary>
        private void InitializeCameras()
        {
            var definitions = InfiniteRunwayCore.Instance.Aircraft.Configuration.AircraftCameras;
            if (definitions == null) return;
            foreach (var definition in definitions)
                if (definition.IsVisible && definition.ParentCameraType == this.GetType().Name)
                    this.Cameras.Add(new OnboardSubCamera(definition));
        }

        /// <summary>
        /// Reacts only to a change of the "OnboardCamera" configuration property. Other property
        /// names on the same notifier are ignored.
        /// </summary>
        private void Configuration_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The name is compared as a plain string, so renaming the configuration property
            // silently stops this refresh.
            if (e.PropertyName == "OnboardCamera")
            {
                // Applies the new onboard camera at once instead of waiting for the next gradual
                // camera update.
                ForceImmediateCameraUpdate();
            }
        }
    }
}
