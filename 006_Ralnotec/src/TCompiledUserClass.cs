using System.Linq.Expressions;
using System.Dynamic;
using System.Reflection.Emit;

namespace Ralnotec
{
    public class TCompiledUserClass : TCompiledClass
    {
        /// <summary>
        /// Lets a user class use variables of the calculation it belongs to.
        /// </summary>
        public object ParentCLC; // da ein UserClass auch Variablen aus zugehörigen CLC verwenden kann, benötigt es eine Referenz auf den "Parent"-CLC.
        
        public TCompiledUserClass()
        {
        }
        
    }
}
