namespace Alvatec.InfiniteRunway
{
}
