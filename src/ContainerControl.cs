/*
 * Base for controls with children, kept in an ordered list. Adding or removing a child sets or
 * clears its Parent and invalidates layout. Layout invalidation, updates, drawing and disposal are
 * passed down to the children, and only visible children update and draw. Drawing can be clipped
 * to the container's bounds. FindControl and FindControls search the whole tree below the
 * container.
 */
namespace Alvatec.InfiniteRunway
{
    using System.Collections.Generic;
    using Alvatec.Framework;

    public class ContainerControl : UIControl
    {
        private List<UIControl> children = new List<UIControl>();

        public List<UIControl> Children
        {
            // The list is handed out and can be replaced whole; replacing it sets no Parent on the
            // new children.
            get { return this.children; }
            set { this.children = value; }
        }

        public override bool Visibility
        {
            set { base.Visibility = value; }
        }

        /// <summary>
        /// Children are drawn and touched only inside the container's bounds.
        /// </summary>
        public bool ClipChildren { get; set; }

        public virtual void AddChild(UIControl control)
        {
            control.Parent = this;
            this.children.Add(control);
            this.InvalidateLayout();
        }

        public virtual void RemoveChild(UIControl control)
        {
            // Parent is cleared only for a control that was in the list; layout is invalidated
            // either way.
            if (this.children.Remove(control))
                control.Parent = null;
            this.InvalidateLayout();
        }

        /// <summary>
        /// The size is not used; the child is added as by the plain overload.
        /// </summary>
        public virtual void AddChild(UIControl control, int size)
        {
            this.AddChild(control);
        }

        /// <summary>
        /// Every child invalidates too, and child containers do the same for theirs, so the call
        /// reaches the whole tree.
        /// </summary>
        internal override void InvalidateLayout()
        {
            base.InvalidateLayout();
            for (int index = 0; index < this.children.Count; ++index)
                this.children[index].InvalidateLayout();
        }

        public override void Update(float p)
        {
            base.Update(p);
            for (int index = 0; index < this.children.Count; ++index)
            {
                if (this.children[index].IsVisible)
                    this.children[index].Update(p);
            }
        }

        public override void Render(RenderingContext context)
        {
            // The container's own drawing comes first, then the children in list order, so later
            // children are drawn over earlier ones.
            base.Render(context);
            if (this.ClipChildren)
                context.PushScissorRectangle(this.Bounds, true);
            for (int index = 0; index < this.children.Count; ++index)
            {
                if (this.children[index].IsVisible)
                    this.children[index].Render(context);
            }
            if (this.ClipChildren)
                context.PopScissorRectangle();
        }

        protected override void UpdateDataContext()
        {
            base.UpdateDataContext();
        }

        /// <summary>
        /// The control of that name among the children and theirs; null when none has it.
        /// </summary>
        public UIControl FindControl(string name)
        {
            // Collects every control below the container in depth-first order, then returns the
            // first with that name; e.g. children [A holding B, C] are searched as A, B, C. The
            // container itself is not searched.
            var found = new List<UIControl>();
            this.FindControls(this.children, found);
            return found.Find(c => c.Name == name);
        }

        /// <summary>
        /// A child matching T is added, and a child container is searched as well, whether or not
        /// it matched.
        /// </summary>
        public void FindControls<T>(IEnumerable<UIControl> children, List<T> found) where T : class
        {
            foreach (UIControl child in children)
            {
                T item = child as T;
                if (item != null)
                    found.Add(item);

                ContainerControl container = child as ContainerControl;
                if (container != null)
                    this.FindControls(container.children, found);
            }
        }

        /// <summary>
        /// Children are disposed before the list is emptied and before the container's own
        /// disposal.
        /// </summary>
        public override void Dispose()
        {
            for (int index = 0; index < this.children.Count; ++index)
                this.children[index].Dispose();
            this.children.Clear();
            base.Dispose();
        }
    }
}
