namespace FAST.UI.Interfaces.Enums
{
    #region enumerations

    #region T_FAST_FRAME_CALL_BACK_FUNCTION_TYPE
    public enum T_FAST_FRAME_CALL_BACK_FUNCTION_TYPE
    {
        /// <summary>
        /// 0 removes a registered callback instead of naming a data type.
        /// </summary>
        UNDEFINED = 0,          // for de-registration
        // iap ui can only manage those two currently
        ALARM_HANDLING_DATA = 1,
        /// <summary>
        /// The interface side handles only values 1 and 2; other values need support there first.
        /// </summary>
        DEVICE_TREE_DATA = 2,

        // names of the callback service (012)
        ALARM_HANDLING = ALARM_HANDLING_DATA,
        FUNCTION_VIEW = DEVICE_TREE_DATA,
        LICENSE_MANAGER = 3,
        ASSET_MANAGER = 4,
        LOGGING = 5
    } // enumeration
    #endregion

    #endregion
} // namespace
