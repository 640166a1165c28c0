namespace Ralnotec.ConcreteDLL.Utils
{
}
