/*
 * Pairs one code's per-language description texts with its per-language solution texts.
 */
namespace Ralnotec
{
    public class TEWN_Item
    {
        public string[] Description;
        public string[] Solution;

        public TEWN_Item(string[] _Description, string[] _Solution)
        {
            Description = _Description;
            Solution = _Solution;
        }
    }
}
