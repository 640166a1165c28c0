
/*
 * Supplies member, place and combination result holders, the master object, and path and language
 * strings.
 */
namespace Ralnotec
{
    public interface IContext
    {
        IResultHolder Member { get; }
        IResultHolder Place { get; }
        IResultHolder Combi { get; }
        TMasterCLC MasterCLC { get; }

        string GetCLCFullPath { get; }
        string GetEWNSource { get; }
        string LangCode { get; }
    }
}
