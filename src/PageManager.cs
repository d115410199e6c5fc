using System.Collections.Generic;
using Alvatec.Framework;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// Shows one page at a time. SetNextPage keeps the pages left behind so that Back returns to
    /// them; ResetPage starts over and destroys them. The switch happens on the next update, so a
    /// page can navigate from its own handlers.
    /// </summary>
    public static class PageManager
    {
        static readonly Stack<PageBase> history = new Stack<PageBase>();
        static PageBase nextPage;
        static bool reset;
        static bool back;

        public static PageBase CurrentPage { get; private set; }

        public static void SetNextPage(PageBase page)
        {
            nextPage = page;
            reset = false;
            back = false;
        }

        public static void ResetPage(PageBase page)
        {
            nextPage = page;
            reset = true;
            back = false;
        }

        /// <summary>
        /// Returns to the page that SetNextPage left, which is told it is navigated to again;
        /// the page left now is destroyed. With no page to return to it does nothing.
        /// </summary>
        public static void GoBack()
        {
            if (history.Count == 0)
                return;
            nextPage = history.Peek();
            reset = false;
            back = true;
        }

        static void Show(PageBase page)
        {
            PageBase previous = CurrentPage;
            if (previous != null)
                previous.OnNavigatedFrom(page);
            if (reset)
            {
                if (previous != null)
                    previous.Destroy();
                while (history.Count > 0)
                    history.Pop().Destroy();
            }
            else if (back)
            {
                history.Pop();
                previous.Destroy();
            }
            else if (previous != null)
                history.Push(previous);
            CurrentPage = page;
            page.UIManager = UIManager.Instance;
            page.Bounds = new Microsoft.Xna.Framework.Rectangle(0, 0, UiDevice.Instance.ScreenWidth, UiDevice.Instance.ScreenHeight);
            if (UIManager.Instance != null)
                UIManager.Instance.Root = page.mainGrid;
            page.OnNavigatedTo();
        }

        public static void Update(float dt)
        {
            if (nextPage != null)
            {
                PageBase page = nextPage;
                nextPage = null;
                Show(page);
            }
            if (CurrentPage != null)
                CurrentPage.Update(dt);
        }

        public static void Render(RenderingContext context)
        {
            if (CurrentPage != null)
                CurrentPage.Render(context);
        }
    }
}
