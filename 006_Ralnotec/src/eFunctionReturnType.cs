/*
 * Byte-sized return kinds 0 to 4, with Constructor set apart at 0xFF, which is 255.
 */
namespace Ralnotec
{
    public enum eFunctionReturnType : byte
    {
        Void = 0x00,

        Double = 0x01,

        String = 0x02,

        Bool = 0x03,

        Object = 0x04,

        Constructor = 0xFF
    } // _eFunctionReturnType
} // NameSpace Ralnotec
