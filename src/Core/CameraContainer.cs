using System.Collections.Generic;

namespace Alvatec.InfiniteRunway.Core
{
    /// <summary>
    /// A group of cameras the user goes through one after the other (next and previous wrap
    /// around); the simulator shows the group's current camera while the group is current.
    /// </summary>
    public class CameraContainer
    {
        private readonly List<CameraBase> cameras = new List<CameraBase>();
        private int currentCameraIndex;

        public CameraContainer(params CameraBase[] cameras)
        {
            this.cameras.AddRange(cameras);
        }

        public List<CameraBase> Cameras
        {
            get { return this.cameras; }
        }

        public CameraBase CurrentCamera
        {
            get { return this.cameras.Count == 0 ? null : this.cameras[this.currentCameraIndex]; }
            set
            {
                int index = this.cameras.IndexOf(value);
                if (index >= 0) this.currentCameraIndex = index;
            }
        }

        public virtual void Create()
        {
            foreach (var camera in this.cameras) camera.Create();
        }

        public virtual void Destroy()
        {
            foreach (var camera in this.cameras) camera.Destroy();
        }

        public CameraBase NextCamera()
        {
            if (this.cameras.Count > 0) this.currentCameraIndex = (this.currentCameraIndex + 1) % this.cameras.Count;
            return this.CurrentCamera;
        }

        public CameraBase PreviousCamera()
        {
            if (this.cameras.Count > 0) this.currentCameraIndex = (this.currentCameraIndex + this.cameras.Count - 1) % this.cameras.Count;
            return this.CurrentCamera;
        }

        /// <summary>
        /// Turns and zooms the group's current camera (see CameraBase.Adjust).
        /// </summary>
        public void Adjust(float x, float y, float z)
        {
            if (this.CurrentCamera != null) this.CurrentCamera.Adjust(x, y, z);
        }

        /// <summary>
        /// The simulator shows the group's current camera at once, if the group is the one shown.
        /// </summary>
        protected void ForceImmediateCameraUpdate()
        {
            var core = InfiniteRunwayCore.Instance;
            if (core != null && core.CurrentCameraContainer == this) core.SetCurrentCamera(this.CurrentCamera);
        }
    }
}
