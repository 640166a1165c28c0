
/*
 * Exposes a holder's results as one TStructure.
 */
namespace Ralnotec
{
    public interface IResultHolder
    {
        TStructure Results { get; }
    }
}
