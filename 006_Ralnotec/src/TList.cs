using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Ralnotec
{
    /// <summary>
    /// The list type of the calculation language (DOUBLE[], STRING[], BOOL[], OBJECT[]).
    /// </summary>
    public class TList : List<object>
    {
        public TList() { }

        public TList(IEnumerable Items) : base(Items.Cast<object>()) { }
    }
}
