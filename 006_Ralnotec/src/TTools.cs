/*
 * Gives calculations access to maths constants, folder paths and a point search. Folder properties
 * come from Constants or from the path of the current file supplied by the context. GetPlaces
 * filters a list for objects whose X, Y and Z properties match given coordinates.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace Ralnotec {
    public class TTools {
        private IContext Context;
        public double PI = Math.PI;
        public double E = Math.E;
        public double NaN = double.NaN;
        public TTools(IContext _Context) {
            Context = _Context;
        }
        public string Dir_PublicDocs { get { return Constants.PublicDataFolder; } }
        public string Dir_UserDocs { get { return Constants.UserDataFolder; } }
        public string Dir_CustomLibrary { get { return Constants.CustomLibraryFolder; } }
        public string Dir_Forms { get { return Constants.TemplatesFolder; } }
        /// <summary>
        /// Returns the directory part of the current file's full path, via Path.GetDirectoryName.
        /// </summary>
        public string CLC_Dir { get { return Path.GetDirectoryName(Context.GetCLCFullPath); } }
        public string CLC_FullPath { get { return Context.GetCLCFullPath; } }
        public List<object> GetPlaces(System.Collections.IList Places, double X, double Y, double Z) {
            return GetPlaces(Places, X, Y, Z, 4);
        }
        /// <summary>
        /// Items that are not IReflection are skipped. Each coordinate is compared using the
        /// Precision argument, which the shorter overload sets to 4. Y is read only after X
        /// matches, and Z only after Y matches. Properties are read with a null context, and the
        /// matching objects are returned in list order.
        /// </summary>
        public List<object> GetPlaces(System.Collections.IList Places, double X, double Y, double Z, int Precision) {
            List<object> Result = new List<object>();
            foreach (object o in Places) {
                if (o is IReflection) {
                    IReflection IR = o as IReflection;
                    double ox = Convert.ToDouble(IR.GetProperty(null, "X"));
                    if (X.Compare(ox, Precision) == 0) {
                        double oy = Convert.ToDouble(IR.GetProperty(null, "Y"));
                        if (Y.Compare(oy, Precision) == 0) {
                            double oz = Convert.ToDouble(IR.GetProperty(null, "Z"));
                            if (Z.Compare(oz, Precision) == 0) Result.Add(IR);
                        }
                    }
                }
            }
            return Result;
        }
    }
}
