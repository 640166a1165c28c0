namespace EnvESA80
{

    /// <summary>
    /// The view type for running the EnvESA app
    /// </summary>
    public enum tagTEnvESAApp_RunFilterType
    {
        /// <summary>
        /// Open the app in import view
        /// </summary>
        eEP_ImportFilter,
        /// <summary>
        /// Open the app in update view
        /// </summary>
        eEP_UpdateFilter,
        /// <summary>
        /// Open the app in export view
        /// </summary>
        eEP_ExportFilter,
        /// <summary>
        /// Open the app in external wizard view.
        /// </summary>
        eEP_ExternWizardFilter,
    }

    /// <summary>
    /// Whether to save the changes made in a document.
    /// </summary>
    public enum tagTEnvESAApp_SaveChanges
    {
        /// <summary>
        /// Do not save the changes.
        /// </summary>
        eEPSaveChangesNo,
        /// <summary>
        /// Ask the user whether to save the changes.
        /// </summary>
        eEPSaveChangesPrompt,
        /// <summary>
        /// Save the changes.
        /// </summary>
        eEPSaveChangesYes,
    }

    /// <summary>
    /// How an EnvESA window will be shown.
    /// </summary>
    public enum tagTEnvESAApp_ShowWindow
    {
        /// <summary>
        /// Members carry no explicit values, so each one's number is its position, counting up from
        /// 0 at this member; reordering or inserting a member changes the values callers exchange.
        /// </summary>
        eEPShowWindowHide,
        eEPShowWindowShow,
        /// <summary>
        /// Declared third, so its value is 2; the numbers follow from order, not from any platform
        /// constant.
        /// </summary>
        eEPShowWindowShowNA,
        eEPShowWindowShowNormal,
        /// <summary>
        /// Window will be minimized.
        /// </summary>
        eEPShowWindowShowMinimized,
        /// <summary>
        /// Window will be minimized and will not be made the active window.
        /// </summary>
        eEPShowWindowShowMinNoActive,
    }

    /// <summary>
    /// The kind of process notification.
    /// </summary>
    public enum tagTEnvESAProcessor_NotifyType
    {
        /// <summary>
        /// Notify the app that a process has been started
        /// </summary>
        eEPNotify_Start = 1,
        /// <summary>
        /// Notify the app that a process has been stopped
        /// </summary>
        eEPNotify_Stop = 2,
        /// <summary>
        /// Request a process to finish running.
        /// </summary>
        eEPNotify_FinishRequest = 3,
    }

    /// <summary>
    /// The close mode.
    /// </summary>
    public enum tagTEnvESA_ADMServiceCloseMode
    {
        /// <summary>
        /// Close and exit.
        /// </summary>
        eEnvESA_ADMServiceCloseMode_Exit,
        /// <summary>
        /// Detach from the service.
        /// </summary>
        eEnvESA_ADMServiceCloseMode_Detach,
    }

    /// <summary>
    /// The mode to access ADM.
    /// </summary>
    public enum tagTEnvESA_ADMServiceMode
    {
        /// <summary>
        /// Values are implicit and start at 0, so a default-initialized field of this type reads as
        /// Unknown.
        /// </summary>
        eEnvESA_ADMServiceMode_Unknown,
        eEnvESA_ADMServiceMode_ServerWithClient,
        eEnvESA_ADMServiceMode_LocalConnect,
    }

    /// <summary>
    /// Has no explicit values, so the declaration order fixes each member's number; add new
    /// directions only at the end.
    /// </summary>
    public enum tagTEnvESA_SynchronizeDirection
    {
        /// <summary>
        /// Value 0, so an unset field of this type means this direction.
        /// </summary>
        eEnvESA_SyncDir_From_DS_To_ExternalSource,
        eEnvESA_SyncDir_From_ExternalSource_To_DS,
    }

    /// <summary>
    /// Members keep their declaration order as values; Unknown is 0 and is what a
    /// default-initialized field holds.
    /// </summary>
    public enum tagTEnvESA_SynchronizeType
    {
        eEnvESA_SyncType_Unknown,
        eEnvESA_SyncType_ADM,
    }

}
