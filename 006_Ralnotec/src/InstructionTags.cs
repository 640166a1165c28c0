/*
 * Fixes the Int32 tag of each node kind in the binary calculation format. The tags are grouped
 * into enums by kind of node: instructions, numeric functions, arithmetic and logical operators,
 * control statements, output operations and pointer expressions. No value repeats across the
 * enums, so each tag names exactly one node.
 */
namespace Ralnotec
{
    // Tags of the binary calculation format. Each value is the Int32 tag that Loader.LoadOp
    // switches on, so a node written with one of these is read back as the same node.

    /// <summary>Instruction and numeric-function tags.</summary>
    public enum eInstCode
    {
        /// <summary>
        /// Tags below 50 are spread over eInstCode, eOpTag, eOperationType, eInstType,
        /// eComponentType, eExp and Types, so a new tag must not reuse a number from any of them.
        /// </summary>
        SetTableCellValue = 19,
        WHILE = 33,
        SetFlag = 36,
        BookMark = 41,
        NumOpDIV = 221,
        NumOpMOD = 222,
        NumOpARCCOS = 223,
        NumOpARCSIN = 224,
        NumOpARCTAN = 225,
        NumOpCOMPARE = 227,
        NumOpINTERP = 228,
        NumOpPointFromLine = 231,
        NumOpSum = 235,
        NumOpAverage = 236,
        NumOpROUNDDOWN = 238,
        NumOpCONVERTUNITS = 239,
        NumOpPHYSICCONSTANT = 240,
        NumOpGETLENGTH = 241,
        NumOpFLOOR = 242,
        NumOpCEILING = 243,
        NumOpEXTRAP = 244,
    }

    /// <summary>Tags of the numeric functions taking an argument list.</summary>
    public enum TNodeType
    {
        /// <summary>
        /// Numeric tags from 202 to 248 are split across eInstCode, TNodeType, eArithmeticOperator
        /// and eTNumericOperator; 226 is the only unused number in that range.
        /// </summary>
        ntNumOpPOWER = 207,
        ntNumOpSIN = 208,
        ntNumOpCOS = 209,
        ntNumOpSQRT = 210,
        ntNumOpMIN = 211,
        ntNumOpPARMIN = 212,
        ntNumOpMAX = 213,
        ntNumOpPARMAX = 214,
        ntNumOpABS = 215,
        ntNumOpLOG = 216,
        ntNumOpLN = 217,
        ntNumOpTG = 218,
        ntNumOpCOTG = 219,
        ntNumOpROUND = 220,
        ntNumOpSINH = 232,
        ntNumOpCOSH = 233,
        ntNumOpTGH = 234,
        ntNumOpROUNDUP = 237,
    }

    public enum eArithmeticOperator
    {
        Minus = 202,
        UnaryMinus = 203,
        Multiple = 204,
        Divide = 205,
        Exponent = 206,
        /// <summary>
        /// Add and subtract each take two adjacent tags, R and L, at the top of the numeric range.
        /// </summary>
        NumOpAddR = 245,
        NumOpAddL = 246,
        NumOpSubstractR = 247,
        NumOpSubstractL = 248,
    }

    public enum eTNumericOperator
    {
        NumOR = 229,
        NumAND = 230,
    }

    public enum eExpType
    {
        /// <summary>
        /// Logical expression tags start at 401, apart from NumOR and NumAND, which sit in the
        /// numeric range.
        /// </summary>
        eL2And = 401,
        eL2Or = 402,
        eL1Not = 403,
        eL1Equal = 404,
        eL1NotEqual = 405,
        eL2Xor = 411,
    }

    public enum eOpTag
    {
        CaseList = 3,
        If = 31,
        Switch = 37,
        Case = 38,
        Return = 40,
        ForEach = 42,
        For = 44,
    }

    public enum eOperationType
    {
        otPageBreak = 35,
        otCommandTEXT = 102,
        otCommandIMG = 103,
        otContainer = 104,
        otCollapsibleBlock = 106,
        otText = 107,
    }

    public enum eInstType
    {
        iInitializer = 10,
        iCommand = 34,
    }

    public enum eComponentType
    {
        ctList = 2,
    }

    public enum eExp
    {
        CallFunction = 39,
    }

    /// <summary>Tags of the pointer expressions.</summary>
    public enum Types
    {
        IOPointer = 6,
        GetField = 12,
        CallMethod = 13,
        ArrayPointer = 14,
        BuiltInObjectPointer = 15,
        CalculationPointer = 16,
    }
}
