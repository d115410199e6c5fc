namespace Alvatec.Framework
{
    public class ListBox : Alvatec.InfiniteRunway.UIControl
    {
    }
}
