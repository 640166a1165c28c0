/*
 * Base for generated code that loads other calculation files and creates instances of generated
 * types at run time through the shared TCompiledContext.
 */
using System.Dynamic;
using System;
using System.Linq;
using System.Reflection;

namespace Ralnotec
{
    public class TCompiledClass : DynamicObject
    {
        public TCompiledContext Context;

        public TCompiledCLC LoadExternCLC(string CLC)
        {
            TCalculation T;
            // A name without a colon is treated as relative and resolved against the master
            // calculation's folder before the lookup, so the cache key is always the full path.
            if (CLC.IndexOf(':') < 0)
                CLC = System.IO.Path.GetDirectoryName(Context.MasterCLC.FileName) + @"\" + CLC;
            // Calculations are cached on the master calculation under the upper-cased path, so
            // paths that differ only in case reuse one TCalculation.
            if (!Context.MasterCLC.CLCs.TryGetValue(CLC.ToUpper(), out T))
                Context.MasterCLC.CLCs[CLC.ToUpper()] = T = new TCalculation(CLC, Context.MasterCLC);
            return T.GetCompiledCLC(Context);
        }

        /// <summary>
        /// With no instance given, the calculation on top of Context.CLCs is used. For an assembly,
        /// the type is looked up by simple name, and SingleOrDefault throws if two types share that
        /// name. Otherwise a public nested type of the instance's class is created, and user
        /// classes are given this Context and the instance as ParentCLC.
        /// </summary>
        public object CreateInstance(object Instance, string ReqTypeName, object[] ParamResults)
        {
            
            if(Instance == null)
                Instance = Context.CLCs.Peek();

            if (Instance is Assembly)
                return Activator.CreateInstance((Instance as Assembly).GetTypes().SingleOrDefault(T => T.Name == ReqTypeName), ParamResults);

            var T = Instance.GetType().GetNestedType(ReqTypeName);
            var i = Activator.CreateInstance(T, ParamResults);

            if(T.IsSubclassOf(typeof(TCompiledUserClass))) {
                ((TCompiledClass)i).Context = Context;
                ((TCompiledUserClass)i).ParentCLC = Instance;
            }
         
            return i;
        }


    }
}
