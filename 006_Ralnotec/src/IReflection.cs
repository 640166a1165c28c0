/*
 * Reads and writes named properties and calls named methods with an expression list, each within a
 * context.
 */
using System;

namespace Ralnotec
{
    public interface IReflection
    {
        Object GetProperty(TContext Context, String PropName);
        void SetProperty(TContext Context, String PropName, Object value);

        Object CallMethod(TContext Context, String MethodName, ExpressionList Params);

    }
}
