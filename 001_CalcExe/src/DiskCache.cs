/*
 * Writes and reads values in a tagged binary format: each value is preceded by a one-byte type
 * tag, and LoadObjectFromStream switches on that tag to choose the reader. Structures and lists
 * recurse through SaveObjectToStream and LoadObjectFromStream for their items, so nesting depth
 * follows the data. Reading needs the data cache and member because references and force or
 * deformation objects are rebuilt against them.
 */
using System.IO;
using System.Collections.Generic;
using System;
using Ralnotec;

namespace CalcExe
{
    public static class DiskCache
    {
        /// <summary>
        /// Branch order matters: double, int and float keep their own tags. Only other numeric
        /// types reach CF.IsNumber, and they are widened to double, so a long, for example, comes
        /// back as a double. A value that matches no branch is written as tag 0 alone and read back
        /// as null.
        /// </summary>
        public static void SaveObjectToStream(BinaryWriter BW, object Value)
        {
            if (Value is double)
            {
                BW.Write((byte)10);
                BW.Write((double)Value);
            }
            else if (Value is int)
            {
                BW.Write((byte)11);
                BW.Write((int)Value);
            }
            else if (Value is float)
            {
                BW.Write((byte)12);
                BW.Write((float)Value);
            }
            else if (CF.IsNumber(Value))
            {
                BW.Write((byte)10);
                BW.Write(Convert.ToDouble(Value));
            }
            else if(Value is string)
            {
                BW.Write((byte)1);
                BW.Write((string)Value);
            }
            else if (Value is char)
            {
                BW.Write((byte)2);
                BW.Write((char)Value);
            }       
            else if(Value is bool)
            {
                BW.Write((byte)3);
                BW.Write((bool)Value);
            }
            else if(Value is TStructure)
            {
                BW.Write((byte)21);
                // Nested structures keep their key, so loading can recreate them by name.
                SaveStructure(BW,Value as TStructure,true);
            }
            else if(Value is System.Collections.IList)
            {
                BW.Write((byte)22);
                SaveList(BW,Value as System.Collections.IList);
            }
            else if (Value is TInternalForces1D)
            {
                BW.Write((byte)31);
                (Value as TInternalForces1D).SaveToStream(BW);
            }
            else if (Value is TInternalForces2D)
            {
                BW.Write((byte)32);
                (Value as TInternalForces2D).SaveToStream(BW);
            }      
            else if (Value is TDeformation1D)
            {
                BW.Write((byte)33);
                (Value as TDeformation1D).SaveToStream(BW);
            }
            else if (Value is TDeformation2D)
            {
                BW.Write((byte)34);
                (Value as TDeformation2D).SaveToStream(BW);
            }
            else if (Value is TReference)
            {
                BW.Write((byte)41);
                (Value as TReference).SaveToStream(BW);
            }
            else
                BW.Write((byte)0);
        }

        /// <summary>
        /// Reads one tag and then the payload that follows it. An unlisted tag throws after the tag
        /// byte has been consumed.
        /// </summary>
        public static object LoadObjectFromStream(BinaryReader BR,TDataCache DataCache,TMember Member)
        {
            switch(BR.ReadByte())
            {
                case 0: return null;
                case 1: return BR.ReadString();
                case 2: return BR.ReadChar();
                case 3: return BR.ReadBoolean();
                case 10:return BR.ReadDouble();
                case 11: return BR.ReadInt32();
                case 12: return BR.ReadSingle();
                case 21: return LoadStructure(BR,DataCache,Member);
                case 22: return LoadList(BR,DataCache,Member);
                case 31:return new TInternalForces1D(BR,DataCache,Member);
                case 32:return new TInternalForces2D(BR,DataCache,Member);
                case 33:return new TDeformation1D(BR,DataCache,Member);
                case 41:return new TReference(DataCache,BR.ReadString());
                default : throw new Exception("Unknow object type.");
            }
        }

        /// <summary>
        /// Layout: an optional key string, the item count, then each item's key string followed by
        /// its tagged value. SaveKey false pairs with the public LoadStructure overload, which
        /// reads no key and fills a structure the caller already holds.
        /// </summary>
        public static void SaveStructure(BinaryWriter BW,TStructure S,bool SaveKey)
        {
            if (SaveKey)
            {
                BW.Write(S.Key);
            }
            BW.Write(S.Count);
            foreach(var item in S)
            {
                BW.Write(item.Key);
                SaveObjectToStream(BW, item.Value);
            }
        }

        public static void LoadStructure(BinaryReader BR, TDataCache DataCache, TMember Member, TStructure S)
        {
            int ItemCount;
            ItemCount = BR.ReadInt32();
            for (int Index = 0; Index < ItemCount; Index++)
            {
                // Items are assigned by key, so a key that repeats in the stream keeps its last
                // value.
                S[BR.ReadString()] = LoadObjectFromStream(BR,DataCache,Member);
            }
        }

        private static TStructure LoadStructure(BinaryReader BR, TDataCache DataCache, TMember Member)
        {
            TStructure Result = new TStructure(BR.ReadString());
            LoadStructure(BR, DataCache, Member, Result);
            return Result;
        }

        private static void SaveList(BinaryWriter BW, System.Collections.IList L)
        {
            BW.Write(L.Count);
            foreach (var item in L)
            {
                SaveObjectToStream(BW, item);
            }
        }

        /// <summary>
        /// Lists always come back as List&lt;object&gt;, whatever IList type was saved.
        /// </summary>
        private static List<object> LoadList(BinaryReader BR,TDataCache DataCache,TMember Member)
        {
            List<object> Result = new List<object>();
            int ItemCount = BR.ReadInt32();
            for (int Index = 0; Index < ItemCount; Index++)
            {
                Result.Add(LoadObjectFromStream(BR,DataCache,Member));
            }
            return Result;
        }
    }
}
