/*
 * Holds a command and a detail level for the multi-design logger and converts them into the
 * interop SEP_MultiDesignLoggerIn. Both nested enums take their member values from the interop
 * enums, so the integer casts in Convert pass each choice through unchanged.
 */
using Interop.EP_ConcreteToolboxLib;

namespace Ralnotec.ConcreteDLL.Utils
{
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member
    
    public class CEP_MultiDesignLoggerIn
    {
        public enum eMultiDesignLoggerModeLevel
        {
            eBrief = (int)eEP_MultiDesignLoggerModeLevel.eEP_MultiDesignLoggerLevel_Brief,
            eNormal = (int)eEP_MultiDesignLoggerModeLevel.eEP_MultiDesignLoggerLevel_Normal,
            eDetailed = (int)eEP_MultiDesignLoggerModeLevel.eEP_MultiDesignLoggerLevel_Detailed,
        }
       
        public enum eMultiDesignLoggerMode
        {
            eDefault = (int)eEP_MultiDesignLoggerMode.eEP_LoggerMult_Default,
            eStart = (int)eEP_MultiDesignLoggerMode.eEP_LoggerMult_Start,
            eStop = (int)eEP_MultiDesignLoggerMode.eEP_LoggerMult_Stop,
            eClear = (int)eEP_MultiDesignLoggerMode.eEP_LoggerMult_Clear,
        }


        public CEP_MultiDesignLoggerIn()
        {
            // A fresh input asks for the default command at brief level;
            // TFactory.CreateLoggerInput returns it as is, so any other command such as eStart or
            // eClear, or another level, has to be set on the returned object.
            Mode = eMultiDesignLoggerMode.eDefault;
            Level = eMultiDesignLoggerModeLevel.eBrief;
        }

        public SEP_MultiDesignLoggerIn Convert()
        {
            SEP_MultiDesignLoggerIn retVal = new SEP_MultiDesignLoggerIn()
            {
                m_mode = (eEP_MultiDesignLoggerMode)Mode,
                m_level = (eEP_MultiDesignLoggerModeLevel)Level
            };

            return retVal;
        }

        public eMultiDesignLoggerMode Mode;
        public eMultiDesignLoggerModeLevel Level;
    }

#pragma warning restore CS1591 // Missing XML comment for publicly visible type or member
}
