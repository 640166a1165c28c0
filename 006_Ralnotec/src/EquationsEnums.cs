/*
 * Shared enumerations for units, materials, tracing, section shapes, fabrication, alignment,
 * structural members, operands, instruction flow, metafile records, load sub-combinations, norms
 * and limit states. Several are [Flags] enums whose single members are powers of two and combine
 * with bitwise OR, and several use byte as their underlying type. A zero member is its type's
 * default value. eMaterial, eStructuralMember and eModifier have no zero member, so their default
 * value matches no named member.
 */
using System;

namespace Ralnotec
{
    /// <summary>
    /// Undefined is -1, and the units run without gaps from 0 to 155, so NumOfType, 156, equals the
    /// number of defined units.
    /// </summary>
    public enum eESAUnit
    {
        Undefined = -1,
        TC_RFAREA1 = 0,
        TC_RFAREA = 1,
        TP_L = 2,
        TP_LL = 3,
        TP_LLL = 4,
        TP_LLLL = 5,
        TP_LLLLLL = 6,
        T_L = 7,
        T_LL = 8,
        T_F_LL = 9,
        TL_L = 10,
        TL_LG = 11,
        TL_F = 12,
        TL_FL = 13,
        TS_F = 14,
        TS_L = 15,
        TS_A = 16,
        TS_R = 17,
        TS_T = 18,
        TS_C1Z = 19,
        TS_C1ZB = 20,
        TS_C2X = 21,
        TS_C2FIB = 22,
        TS_C1FIB = 23,
        TS_F_LL = 24,
        T_CT = 25,
        TL_F_LL = 26,
        TL_F_L = 27,
        TL_FL_L = 28,
        T_G = 29,
        T_W = 30,
        T_TEMP = 31,
        T_TIME = 32,
        TG_L = 33,
        TG_A = 34,
        TD_L = 35,
        TD_A = 36,
        T_DA_GL = 37,
        T_DL_GL = 38,
        T_L_LT = 39,
        T_G_LLL = 40,
        T_W_LLL = 41,
        T_KG__M = 42,
        T_KG__M2 = 43,
        T_M__S = 44,
        T_M__S2 = 45,
        T_HZ = 46,
        T_MASS_L = 47,
        T_PAR_L = 48,
        T_PAR_F = 49,
        T_PAR_NM = 50,
        T_PAR_N__M = 51,
        T_PAR_N__M2 = 52,
        T_PAR_KG = 53,
        T_PAR_KG__M = 54,
        T_PAR_KG__M2 = 55,
        T_PAR_CSS_L = 56,
        T_PAR_A = 57,
        T_W__MK = 58,
        T_J__KGK = 59,
        TK1P_M__N = 60,
        TK2P_M2__N = 61,
        TK1M_M__N = 62,
        TK2M_M2__N = 63,
        T_COMBINATION_FACTOR = 64,
        T_SAFETY_FACTOR = 65,
        T_UNITCHECK = 66,
        T_M4__M = 67,
        T_RF_RESL = 68,
        T_RF_RESLL = 69,
        T_RF_RESLLL = 70,
        T_RF_RESLLLL = 71,
        T_RF_RESLLLLLL = 72,
        T_RF_F_LL = 73,
        T_RELATIVEDEFORNMATION = 74,
        TP_RF_RESLL__L = 75,
        TL_LLG = 76,
        TK_L = 77,
        TC_STRAIN = 78,
        TC_F_LL = 79,
        TC_RATIO = 80,
        TC_COEFF = 81,
        TC_HUMIDITY = 82,
        TC_G_LLL = 83,
        TC_RFDIAM = 84,
        TC_RFPERC = 85,
        TC_SCOEFF = 86,
        TC_R = 87,
        T_C_STRESS = 88,
        T_NM2 = 89,
        T_KG_M2 = 90,
        T_HISTORY = 91,
        T_STAGE_TIME = 92,
        T_MOISTURE = 93,
        T_RELAX_TIME = 94,
        T_TENDOM_STRESS = 95,
        T_TENDOM_LENGTH = 96,
        T_TENDOM_DIAMETER = 97,
        T_STAGE_ANGLE = 98,
        T_RF_STRESS = 99,
        TC_CRACK_L = 100,
        TG_LL = 101,
        TC_RFAREA__M = 102,
        TC_CHECK = 103,
        T_PAR_STRESS = 104,
        TD_M__S2 = 105,
        TD_RAD__S2 = 106,
        TC_PNLSTRAIN = 107,
        TC_STIFF_A = 108,
        TC_STIFF_I = 109,
        TC_RFAREA__MM = 110,
        TC_SCOEFF_M = 111,
        T_EXPO_KOEF = 112,
        T_WEIGHT = 113,
        T_EXPO_KOEF_M = 114,
        T_Q = 115,
        T_C = 116,
        T_KH = 117,
        TS_FLLA = 118,
        T_NS__M = 119,
        T_DOC_LEN = 120,
        TC_F_LL_SQRT = 121,
        T_PAR_TD_L = 122,
        T_PAR_TD_A = 123,
        T_CSS_KOEF = 124,
        TC_RF_RESLL__LL = 125,
        TC_RF_RES1__LL = 126,
        T_LIFETIME = 127,
        T_TEMP_DELTA = 128,
        T_CSS_F = 129,
        T_CSS_NM = 130,
        T_CSS_N__M = 131,
        T_W__M2K = 132,
        TDOC_SIZE = 133,
        TDOC_FONT = 134,
        TL_FLL = 135,
        T_FIRE_RESISTANCE_TIME = 136,
        T_FIRE_RESISTANCE_TEMPERATURE = 137,
        TP_SECTION_FACTOR_1__L = 138,
        T_DENSITY_OF_ENERGY = 139,
        TC_AREA__M = 140,
        TP_THICKNESS = 141,
        TC_GENERAL_RATIO = 142,
        T_F_LL_CONTACT_STRESS = 143,
        TD_SEISMIC_MODE_FACTOR = 144,
        TC_RES1__KG = 145,
        T_CURRENCY = 146,
        T_CURRENCY_KG = 147,
        T_NOUNIT_PRECISION = 148,
        TS_FLL = 149,
        T_CURRENCY_LLL = 150,
        T_BOOLEAN = 151,
        T_CRITICAL_LOAD_COEFF = 152,
        T_F_LL_WIND_PRESSURE = 153,
        T_OTHERS_COEFFICIENT = 154,
        T_INTEGER = 155,
        NumOfType = 156
    }

    /// <summary>
    /// Members are bit flags; for example, Steel | Concrete gives 3. No member is 0, so an empty
    /// set has no name.
    /// </summary>
    [Flags]
    public enum eMaterial
    {
        Steel = 1,
        Concrete = 2,
        Timber = 4,
        Aluminium = 8,
        Masonry = 16,
        Rsteel = 32,
        Glass = 64,
        PlainRoundWire = 128,
        DeformedWire = 256,
        Strand = 512,
        PlainRoundBar = 1024,
        DeformedBar = 2048,
        FibreConcrete = 4096,
        /// <summary>
        /// Other is 2^30, the highest bit below the sign bit of int, which leaves unused bits
        /// between it and FibreConcrete, 4096.
        /// </summary>
        Other = 1073741824
    }

    public enum eExternCLCReferenceType
    {
        Extern = 0,
        ZIP,
        Embedded
    }

    /// <summary>
    /// Byte-backed flags, so one node can carry several kinds; for example, Function | Class = 3.
    /// </summary>
    [Flags]
    public enum eTraceNodeType : byte
    {
        Nothing = 0,

        Function = 1,

        Class = 2,
        CLC = 4,
    }
    
    [Flags]
    public enum eTraceDetail : int
    {
        None = 0x0,

        Description = 0x1,
        
        Time = 0x2,
        Errors = 0x4,
        Notes = 0x8,
        
        Instruction = 0x10,


        /// <summary>
        /// Combines Description 0x1 and Time 0x2.
        /// </summary>
        _Description_Time = 0x3,
        /// <summary>
        /// Description 0x1 | Errors 0x4 | Notes 0x8 = 0xD; Time and Instruction are left out.
        /// </summary>
        _Description_Error_Note = 0xD,

        /// <summary>
        /// 0x7FFFFFFF sets every bit but the sign bit, so it contains each flag above, Instruction
        /// 0x10 included.
        /// </summary>
        _All = 0x7FFFFFFF
    }

    [Flags]
    public enum eRolledSections : int
    {
        _None = 0,
        
        I = 0x1,
        Hollow = 0x2,
        Tube = 0x4,    // tube
        L = 0x8,
        U = 0x10,
        T = 0x20,
        Rect = 0x40,
        Circle = 0x80,

        AsymI = 0x100,
        Z = 0x200,

        Cold = 0x400,
        Rail = 0x800,
        Pairs = 0x1000,

        /// <summary>
        /// Like eTraceDetail._All, it sets every bit but the sign bit, so (_All &amp; Rail) == Rail
        /// holds for each shape flag.
        /// </summary>
        _All = 0x7FFFFFFF
    }

    /// <summary>
    /// Byte-backed, with implicit values 0 to 8; Rolled is the default.
    /// </summary>
    public enum eFabrication : byte
    {
        Rolled,
        Welded,
        ColdFormed,
        General,
        Concrete,
        Timber,
        Extrusion,
        Drawn,
        Forged
    }

    /// <summary>
    /// Codes fall in bands: 1 to 11, 101 to 156, 300, 1000 to 1004, 2001 to 2121 and 3000, with
    /// gaps between and inside them.
    /// </summary>
    public enum eFormCodes
    {
        Undefined = -1,
        Invariant = 0,

        eFC_i = 1,
        eFC_hollow = 2,
        eFC_tube = 3,
        eFC_angle = 4,
        eFC_channel = 5,
        eFC_t = 6,
        eFC_rect = 7,
        /// <summary>
        /// Circle jumps to 11, so 8 to 10 are unassigned.
        /// </summary>
        eFC_circle = 11,

        eFC_ppl = 101,
        eFC_rolled_Z = 102,
        eFC_cold = 110,
        eFC_cold_angle = 111,
        eFC_cold_channel = 112,
        eFC_cold_Z = 113,
        eFC_cold_C = 114,
        eFC_cold_omega = 115,
        eFC_cold_C_eaves = 116,
        eFC_cold_C_plus = 117,
        eFC_cold_ZED = 118,
        eFC_cold_ZED_assym_lips = 119,
        eFC_cold_ZED_incl_lips = 120,
        eFC_cold_Sigma = 121,
        eFC_cold_Sigma_stiffened = 122,
        eFC_cold_Sigma_plus = 123,
        eFC_cold_Sigma_eaves = 124,
        eFC_cold_Sigma_plus_eaves = 125,
        eFC_cold_ZED_incl_both_lips = 126,
        eFC_cold_I_plus = 127,
        eFC_cold_IS_plus = 128,
        eFC_cold_Sigma_asym = 129,

        eFC_rail_KA = 150,
        eFC_rail_KF = 151,
        eFC_rail_KQ = 152,

        eFC_SFB = 153,
        eFC_IFBA = 154,
        eFC_IFBB = 155,
        eFC_THQ = 156,

        eFC_numerical = 300,

        eFC_ida = 1000,
        eFC_kruh = 1001,

        eFC_minus_l = 1002,

        eFC_gcs_thin = 1003,
        eFC_pcs_thin = 1004,

        eFC_ob_plech = 2001,
        eFC_ob_kruh = 2002,
        eFC_ob_rect = 2003,
        eFC_ob_angle = 2004,
        eFC_ob_i = 2005,
        eFC_ob_izak = 2006,
        eFC_ob_inab = 2007,
        eFC_ob_oval = 2008,
        eFC_ob_Tpr = 2009,
        eFC_ob_Lpr = 2010,
        eFC_ob_Upr = 2011,
        eFC_ob_tube = 2012,
        eFC_ob_Tpr90 = 2013,
        eFC_ob_Lminus_pr = 2014,

        eFC_ob_poly = 2050,
        eFC_ob_hole = 2051,
        eFC_gcs_poly = 2052,
        eFC_ob_X = 2053,
        eFC_ob_Z = 2054,
        eFC_ob_O = 2055,
        eFC_ob_C = 2056,
        eFC_ob_O1 = 2057,
        eFC_ob_O2 = 2058,
        eFC_ob_O3 = 2059,
        eFC_ob_O4 = 2060,
        eFC_ob_O5 = 2061,
        eFC_ob_O6 = 2062,
        eFC_ob_O7 = 2063,
        eFC_ob_O8 = 2064,
        eFC_ob_O9 = 2065,
        eFC_ob_O9b = 2066,
        eFC_ob_O7b = 2067,
        eFC_ob_O7c = 2068,
        eFC_ob_O7cv = 2069,
        eFC_ob_O7bv = 2070,
        eFC_ob_Onesym = 2071,
        eFC_ob_O10 = 2072,
        eFC_ob_Polygon = 2073,
        eFC_ob_Polygon_with_hole = 2074,

        eFC_haunch_IIv = 2075,
        eFC_haunch_IPlv = 2076,
        eFC_haunch_IwPlv = 2077,
        eFC_haunch_IwIwv = 2078,
        eFC_haunch_IwIv = 2079,
        eFC_haunch_IIwv = 2080,
        eFC_haunch_IIv2 = 2081,

        eFC_pairs_2CFUo = 2082,
        eFC_pairs_2CFUc = 2083,
        eFC_pairs_2CFCo = 2084,
        eFC_pairs_2CFCc = 2085,
        eFC_pairs_2CFLT = 2086,

        eFC_sheetwld_IwRail = 2087,
        eFC_sheetwld_IwnRail = 2088,

        eFC_welded_IRail = 2089,
        eFC_welded_I2PLRail = 2090,
        eFC_welded_IPLRail = 2091,
        eFC_welded_I2LRail = 2092,
        eFC_welded_IUDRail = 2093,

        eFC_haunch_I2Iv = 2094,
        eFC_haunch_I2o = 2095,

        /// <summary>
        /// Implicit numbering: 02 to 04 take 2101 to 2103, 05 is set to 2105 so 2104 is skipped,
        /// and 06 is 2107, which makes 07 2108 and leaves 2106 unassigned.
        /// </summary>
        eFc_precast_01 = 2100,
        eFc_precast_02,
        eFc_precast_03,
        eFc_precast_04,
        eFc_precast_05 = 2105,
        eFc_precast_06 = 2107,
        eFc_precast_07,

        eFC_welded_I2L = 2120,
        eFC_Composed_IX_Polygon = 2121,

        eFC_ob_General = 3000
    }

    /// <summary>
    /// Byte-backed; SEN_Standard, 0, is the default and Parallelly is 1.
    /// </summary>
    public enum eLabelOrientation : byte
    {
        SEN_Standard = 0,
        Parallelly
    }

    /// <summary>
    /// Serializable and byte-backed, with None as 0 and the default.
    /// </summary>
    [Serializable]
    public enum eVAlignment : byte
    {
        None,
        Top,
        LineUp,
        Bottom,
        Follow
    }

    /// <summary>
    /// Same layout as eVAlignment: None is 0, then Left, Center, Right and Follow take 1 to 4.
    /// </summary>
    [Serializable]
    public enum eHAlignment : byte
    {
        None,
        Left,
        Center,
        Right,
        Follow
    }

    /// <summary>
    /// Values group by thousands: Member_0D is 1, then 1000 to 1003 and 2000 to 2003. Integer
    /// division by 1000 gives 0, 1 or 2; for example, 2003 / 1000 = 2. No member is 0.
    /// </summary>
    public enum eStructuralMember
    {
        Member_0D = 1,
            
        Member_1D = 1000,
        Beam = 1001,
        Column = 1002,
        Tendon = 1003,

        Member_2D = 2000,
        Shell = 2001,
        Wall = 2002,
        Plate = 2003
    }

    /// <summary>
    /// Byte-backed operand kinds: Undefined is 0, then 1 to 6.
    /// </summary>
    public enum eOpType : byte
    {
        Undefined = 0,
        Numeric = 1,
        String = 2,
        Bool = 3,
        Struct = 4,
        Array = 5,
        Object = 6
    }

    public enum eScope
    {
        Global,
        Function,
        Class
    }

    /// <summary>
    /// Proceed, 0, is the default. Without [Flags], the values are plain numbers, not bits, though
    /// Next, 3, equals Break | Exit numerically.
    /// </summary>
    public enum eInstFlag
    {
        Proceed = 0,
        Break = 1,
        Exit = 2,
        Next = 3,
        Return = 4,
        Restart = 5
    }

    /// <summary>
    /// Byte-backed record kinds 0 to 7, with String as 0.
    /// </summary>
    public enum eMetafileRecord : byte
    {
        String = 0,
            
        Line = 1,
        Lines = 2,
        Image = 3,
        Arc = 4,
        Metafile = 5,
            
        DrawRectangle = 6,
        FillRectangle = 7
    }

    /// <summary>
    /// Flags, so kinds combine; for example, Permanent | Self_weight = 24.
    /// </summary>
    [Flags]
    public enum eSubCombi
    {
        None = 0,
        ConstructionStage = 1,
        FinalStage_LongTerm = 2,
        Variable = 4,
        Permanent = 8,
        Self_weight = 16,
        Prestress = 32
    }

    /// <summary>
    /// Maximum is 0 and so the default; None is last at 3.
    /// </summary>
    public enum eExtrem
    {
        Maximum,
        Minimum,
        Both,
        None
    }

    /// <summary>
    /// Starts at 1, so default(eModifier), which is 0, is no named member; Public is 4.
    /// </summary>
    public enum eModifier : byte
    {
        Private = 1,
        Protected,
        Internal,
        Public
    }

    /// <summary>
    /// Although it is not [Flags], the values split into two bits, 2 for AllPlaces and 1 for
    /// AllCombis; for example, AllPlaces_AllCombis = 2 + 1 = 3.
    /// </summary>
    public enum ePrerequisiteType : byte
    {
        OnePlace_OneCombi = 0,
        OnePlace_AllCombis = 1,
        AllPlaces_OneCombi = 2,
        AllPlaces_AllCombis = 3
    }

    public enum eResultType
    {
        Member,
        Section,
        Combi
    }

    /// <summary>
    /// Invariant, 0, is the default; the norm codes run from 1 to 16, with EuroCode_2ndGen last.
    /// </summary>
    public enum eNormCode
    {
        Invariant = 0,

        EuroCode = 1,
        ABNT_NBR = 2,
        IBC = 3,
        BS = 4,
        CSN = 5,
        DIN = 6,
        France = 7,
        India = 8,
        NEN = 9,
        ONORM = 10,
        SIA_26x = 11,
        Slovakia = 12,
        Spain = 13,
        Singapore = 14,
        Malaysian = 15,
        EuroCode_2ndGen=16
    }

    /// <summary>
    /// Ultimate is 0 and so the default; the last two members make one state mandatory and the
    /// other optional.
    /// </summary>
    public enum eLimitState
    {
        Ultimate,
        Serviceability,
        Both,
        Ultimate_mandatory_Serviceability_optional,
        Serviceability_mandatory_Ultimate_optional
    }

}
