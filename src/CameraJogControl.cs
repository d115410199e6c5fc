using System;

using Microsoft.Xna.Framework;

using Alvatec.Framework;
using Alvatec.InfiniteRunway.Core;
using Alvatec.InfiniteRunway.UI;

namespace Alvatec.InfiniteRunway
{
	/// <summary>
	/// Jog control that lists camera choices and overrides rollover and item drawing.
	/// </summary>
	public class CameraJogControl : JogControl
	{
		/// <summary>
		/// One item a camera group: a drag up or down (or a pick in the popout) shows another group,
		/// a drag sideways the group's next or previous camera.
		/// </summary>
		public CameraJogControl()
		{
			PopoutAlignment = Alignment.Left;
			ShowInfoText = true;
			DragLeftAction = () => InfiniteRunwayCore.Instance.PreviousCamera();
			DragRightAction = () => InfiniteRunwayCore.Instance.NextCamera();
			ItemChanged += CameraJogControl_ItemChanged;
		}

		private void CameraJogControl_ItemChanged(object sender, EventArgs e)
		{
			InfiniteRunwayCore.Instance.SetCurrentCameraContainer(Selected);
		}

		/// <summary>
		/// The items follow the flight's groups, and the selection the group shown (the camera keys
		/// change it too); each item tells which of its group's cameras it shows.
		/// </summary>
		public override void Update(float p)
		{
			base.Update(p);
			var core = InfiniteRunwayCore.Instance;
			var containers = core == null ? null : core.CameraContainers;
			if (containers == null)
				return;
			if (Items.Count != containers.Count)
			{
				ClearItems();
				foreach (var container in containers)
					AddItem(Strings.Get("Camera" + (container.GetType() != typeof(CameraContainer) || container.Cameras.Count == 0 ? container.GetType() : container.Cameras[0].GetType()).Name));
			}
			for (int i = 0; i < containers.Count; i++)
				Items[i].ShortText = string.Format("{0}/{1}", containers[i].Cameras.IndexOf(containers[i].CurrentCamera) + 1, containers[i].Cameras.Count);
			Selected = containers.IndexOf(core.CurrentCameraContainer);
		}

		/// <summary>
		/// Replaces the base wrap-around handling of the x and y selection indices, which are
		/// passed by reference.
		/// </summary>
		protected override void HandleRollover(ref int x, ref int y, bool rollover)
		{
			// The groups go round whatever the rollover, passing over a group without cameras.
			var containers = InfiniteRunwayCore.Instance.CameraContainers;
			int step = x < Selected ? -1 : 1;
			for (int i = 0; i < Items.Count; i++, x += step)
			{
				x = (x % Items.Count + Items.Count) % Items.Count;
				if (containers[x].CurrentCamera != null)
					return;
			}
		}

		/// <summary>
		/// Each group with which of its cameras it shows, at the item's right.
		/// </summary>
		protected override void DrawItem(RenderingContext context, ref Rectangle rectangle, JogControlItem item, bool showBackground)
		{
			base.DrawItem(context, ref rectangle, item, showBackground);
			context.DrawString(Font, FontSize * 0.6f, item.ShortText, rectangle, HorizontalAlignment.Right, VerticalAlignment.Bottom, Trimming.None, false, UIResources.TextForegroundColor);
		}
	}
}
