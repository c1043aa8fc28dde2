/*
 * Translates numeric recipe result codes and lock or acknowledge enum values into the Rem* enums
 * used by the remote service. Every method is a stateless switch over the constants declared
 * below. Each recipe action has its own converter, so one code can map differently depending on
 * the action: RE_FILE_NOT_FOUND becomes FileNotFound for load and send, PATH_NOT_FOUND for save,
 * SubRecipeHasError per member, and FAILED for get and set. A code that a converter does not list
 * falls through to that converter's default.
 */
using RaldeRen.RemoteService;
using RaldeRen.Server.Interop;

// ReSharper disable once CheckNamespace
namespace RaldeRen.Runtime.CommunicatorExtensions
{
    // ReSharper disable once InconsistentNaming

    internal static class CommunicatorExtensions
    {
        /// <summary>
        /// S_OK and S_FALSE carry the usual HRESULT values zero and one. Every converter compares
        /// the raw uint, so a code is recognized only when it equals one of these constants
        /// exactly.
        /// </summary>
        internal const uint S_OK = 0x00000000;
        internal const uint S_FALSE = 0x00000001;
        internal const uint E_HANDLE = 0x80070006;
        internal const uint ERROR_FILE_EXISTS = 80;
        internal const uint ERROR_LOCK_VIOLATION = 33;
        internal const uint ERROR_CLASS_DOES_NOT_EXIST = 1411;

        // Type=problem (some values failed)
        internal const uint RE_LOADED_WITH_ERRORS = 10;
        internal const uint RE_SAVED_WITH_ERRORS = 11;
        internal const uint RE_SENT_WITH_ERRORS = 12;

        // Type=problem (too many data)
        internal const uint RE_READWRITE_VALUE_FAILED = 0xFFFFFFFF;
        /// <summary>
        /// These codes count downward from 0xFFFFFFFF, and the block below counts downward from
        /// 0xFFFFFFF6, so reinterpreted as a signed int they read as small negative numbers.
        /// </summary>
        internal const uint RE_DATATYPE_CONV_ERROR = 0xFFFFFFFE;

        // Type Errors (Communicator.h)
        internal const uint RE_INTERNAL_ERROR = 0xFFFFFFF6;
        internal const uint RE_MEMBER_NOT_FOUND = 0xFFFFFFF5;
        internal const uint RE_NO_RECIPEMEMBER = 0xFFFFFFF4;
        internal const uint RE_LIMIT_VIOLATION = 0xFFFFFFF3;
        internal const uint RE_DATATYPE_ERROR = 0xFFFFFFF2;
        internal const uint RE_FILE_NOT_FOUND = 0xFFFFFFF1;
        internal const uint RE_SUBRECIPE_ERROR = 0xFFFFFFF0;
        internal const uint RE_FILE_NOT_CREATED = 0xFFFFFFEF;
        internal const uint ERROR_INVALID_HANDLE = 0x00000006;

        /// <summary>
        /// The int is cast straight to ALARM_QUITT, and the four named values map one to one; any
        /// other number throws ArgumentOutOfRangeException with no parameter name, so callers must
        /// pass only these four values.
        /// </summary>
        public static RemAcknowledgeMode ToAcknowledgeMode(this int ackMode)
        {
            switch ((ALARM_QUITT)ackMode)
            {
                case ALARM_QUITT.RESET_ALARM:
                    return RemAcknowledgeMode.Reset;
                case ALARM_QUITT.ACK_ONCE:
                    return RemAcknowledgeMode.Acknowledge;
                case ALARM_QUITT.ACK_TWICE:
                    return RemAcknowledgeMode.DoubleAcknowledge;
                case ALARM_QUITT.NO_ACK_REQUIRED:
                    return RemAcknowledgeMode.NoAcknowledge;
                default:
                    throw new System.ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Plain success and the three "with errors" codes all count as success, because the action
        /// ran and only some values failed. S_FALSE and every other code give false; for example,
        /// 11 gives true and 1 gives false.
        /// </summary>
        public static bool IsRecipeActionSucceeded(this uint errorCode)
        {
            return errorCode == S_OK
                   || errorCode == RE_LOADED_WITH_ERRORS
                   || errorCode == RE_SAVED_WITH_ERRORS
                   || errorCode == RE_SENT_WITH_ERRORS;
        }

        /// <summary>
        /// S_FALSE reports NOT_EXECUTED rather than a failure, RE_LOADED_WITH_ERRORS reports
        /// HasMemberErrors, and any unlisted code, such as RE_DATATYPE_ERROR, falls through to
        /// FAILED.
        /// </summary>
        public static RemRecipeActionSuccess ToLoadRecipeSuccess(this uint errorCode)
        {
            switch (errorCode)
            {
                case S_OK:
                    return RemRecipeActionSuccess.Succeeded;
                case S_FALSE:
                    return RemRecipeActionSuccess.NOT_EXECUTED;
                case RE_FILE_NOT_FOUND:
                    return RemRecipeActionSuccess.FileNotFound;
                case RE_LOADED_WITH_ERRORS:
                    return RemRecipeActionSuccess.HasMemberErrors;
                case ERROR_CLASS_DOES_NOT_EXIST:
                    return RemRecipeActionSuccess.FileCorrupted;
                case ERROR_LOCK_VIOLATION:
                    return RemRecipeActionSuccess.Locked;
            }

            return RemRecipeActionSuccess.FAILED;
        }

        /// <summary>
        /// Returns true only for the two codes that ToRecipeMemberErrorCode folds into
        /// SubRecipeHasError; S_OK and every other code return false.
        /// </summary>
        public static bool SkipErrorCode(this uint errorCode)
        {
            switch (errorCode)
            {
                case RE_SUBRECIPE_ERROR:
                    return true;
                case RE_FILE_NOT_FOUND:
                    // file not found during the recipe load of a sub recipe
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// RE_LOADED_WITH_ERRORS and every unlisted code both land on RE_FORMATERROR. For example,
        /// RE_DATATYPE_CONV_ERROR (0xFFFFFFFE) is unlisted and yields RE_FORMATERROR, while
        /// RE_DATATYPE_ERROR (0xFFFFFFF2) yields DatatypeConversionError.
        /// </summary>
        public static RemRecipeMemberErrorCode ToRecipeMemberErrorCode(this uint errorCode)
        {
            switch (errorCode)
            {
                case S_OK:
                    return RemRecipeMemberErrorCode.Succeeded;
                case ERROR_INVALID_HANDLE:
                    return RemRecipeMemberErrorCode.RE_TOOMANYDATA;
                case RE_LOADED_WITH_ERRORS:
                    return RemRecipeMemberErrorCode.RE_FORMATERROR;
                case RE_SUBRECIPE_ERROR:
                case RE_FILE_NOT_FOUND:
                    return RemRecipeMemberErrorCode.SubRecipeHasError;
                case RE_DATATYPE_ERROR:
                    return RemRecipeMemberErrorCode.DatatypeConversionError;
                case RE_LIMIT_VIOLATION:
                    return RemRecipeMemberErrorCode.RE_LIMITVIOLATION;
                case RE_NO_RECIPEMEMBER:
                    return RemRecipeMemberErrorCode.NoMember;
                case RE_MEMBER_NOT_FOUND:
                    return RemRecipeMemberErrorCode.MemberNotFound;
                case RE_READWRITE_VALUE_FAILED:
                    return RemRecipeMemberErrorCode.CommunicationError;
                default:
                    return RemRecipeMemberErrorCode.RE_FORMATERROR;
            }
        }

        /// <summary>
        /// memberErrorCode is reset to null first and filled only for the two read failures, so
        /// HasMemberErrors here always comes with a member code, and every other result leaves it
        /// null. S_FALSE and RE_FILE_NOT_FOUND are not listed here and give FAILED.
        /// </summary>
        public static RemRecipeActionSuccess ToGetRecipeSuccess(this uint errorCode, out RemRecipeMemberErrorCode? memberErrorCode)
        {
            memberErrorCode = null;
            switch (errorCode)
            {
                case S_OK:
                    return RemRecipeActionSuccess.Succeeded;
                case RE_READWRITE_VALUE_FAILED:
                    memberErrorCode = RemRecipeMemberErrorCode.CommunicationError;
                    return RemRecipeActionSuccess.HasMemberErrors;
                case RE_DATATYPE_CONV_ERROR:
                    memberErrorCode = RemRecipeMemberErrorCode.DatatypeConversionError;
                    return RemRecipeActionSuccess.HasMemberErrors;
                case ERROR_CLASS_DOES_NOT_EXIST:
                    return RemRecipeActionSuccess.FileCorrupted;
                case ERROR_LOCK_VIOLATION:
                    return RemRecipeActionSuccess.Locked;
            }

            return RemRecipeActionSuccess.FAILED;
        }

        /// <summary>
        /// Takes a signed int, so each uint constant is cast in its case label. The three listed
        /// values keep their number after the cast, so 33 gives Locked, and any negative code gives
        /// FAILED.
        /// </summary>
        public static RemRecipeActionSuccess ToSetRecipeValuesSuccess(this int errorCode)
        {
            switch (errorCode)
            {
                case (int)S_OK:
                    return RemRecipeActionSuccess.Succeeded;
                case (int)ERROR_CLASS_DOES_NOT_EXIST:
                    return RemRecipeActionSuccess.FileCorrupted;
                case (int)ERROR_LOCK_VIOLATION:
                    return RemRecipeActionSuccess.Locked;
            }

            return RemRecipeActionSuccess.FAILED;
        }

        /// <summary>
        /// RE_LOADED_WITH_ERRORS gives LOADED_WITH_ERRORS here, not HasMemberErrors as in the load
        /// mapping, and leaves memberErrorCode null; only the conversion failure and the read/write
        /// failure fill it.
        /// </summary>
        public static RemRecipeActionSuccess ToSetRecipeSuccess(this uint errorCode, out RemRecipeMemberErrorCode? memberErrorCode)
        {
            memberErrorCode = null;
            switch (errorCode)
            {
                case S_OK:
                    return RemRecipeActionSuccess.Succeeded;
                case RE_LOADED_WITH_ERRORS:
                    return RemRecipeActionSuccess.LOADED_WITH_ERRORS;
                case RE_DATATYPE_CONV_ERROR:
                    memberErrorCode = RemRecipeMemberErrorCode.DatatypeConversionError;
                    return RemRecipeActionSuccess.HasMemberErrors;
                case RE_READWRITE_VALUE_FAILED:
                    memberErrorCode = RemRecipeMemberErrorCode.CommunicationError;
                    return RemRecipeActionSuccess.HasMemberErrors;
                case ERROR_CLASS_DOES_NOT_EXIST:
                    return RemRecipeActionSuccess.FileCorrupted;
                case ERROR_LOCK_VIOLATION:
                    return RemRecipeActionSuccess.Locked;
            }

            return RemRecipeActionSuccess.FAILED;
        }

        /// <summary>
        /// ERROR_FILE_EXISTS reports ACCESS_DENIED, and RE_FILE_NOT_FOUND reports PATH_NOT_FOUND
        /// rather than FileNotFound. S_FALSE is not listed here and gives FAILED.
        /// </summary>
        public static RemRecipeActionSuccess ToSaveRecipeSuccess(this uint errorCode)
        {
            switch (errorCode)
            {
                case S_OK:
                    return RemRecipeActionSuccess.Succeeded;
                case ERROR_FILE_EXISTS:
                    return RemRecipeActionSuccess.ACCESS_DENIED;
                case RE_SAVED_WITH_ERRORS:
                    return RemRecipeActionSuccess.HasMemberErrors;
                case RE_FILE_NOT_CREATED:
                    return RemRecipeActionSuccess.FileNotCreated;
                case RE_FILE_NOT_FOUND:
                    return RemRecipeActionSuccess.PATH_NOT_FOUND;
                case ERROR_CLASS_DOES_NOT_EXIST:
                    return RemRecipeActionSuccess.FileCorrupted;
                case ERROR_LOCK_VIOLATION:
                    return RemRecipeActionSuccess.Locked;
            }

            return RemRecipeActionSuccess.FAILED;
        }

        /// <summary>
        /// RE_SENT_WITH_ERRORS gives HasMemberErrors with memberErrorCode still null, while
        /// RE_READWRITE_VALUE_FAILED gives HasMemberErrors with CommunicationError. Callers
        /// therefore cannot count on a member code accompanying HasMemberErrors from this
        /// converter.
        /// </summary>
        public static RemRecipeActionSuccess ToSendRecipeSuccess(this uint errorCode, out RemRecipeMemberErrorCode? memberErrorCode)
        {
            memberErrorCode = null;
            switch (errorCode)
            {
                case S_OK:
                    return RemRecipeActionSuccess.Succeeded;
                case S_FALSE:
                    return RemRecipeActionSuccess.NOT_EXECUTED;
                case RE_FILE_NOT_FOUND:
                    return RemRecipeActionSuccess.FileNotFound;
                case RE_SENT_WITH_ERRORS:
                    return RemRecipeActionSuccess.HasMemberErrors;
                case RE_READWRITE_VALUE_FAILED:
                    memberErrorCode = RemRecipeMemberErrorCode.CommunicationError;
                    return RemRecipeActionSuccess.HasMemberErrors;
                case ERROR_CLASS_DOES_NOT_EXIST:
                    return RemRecipeActionSuccess.FileCorrupted;
                case ERROR_LOCK_VIOLATION:
                    return RemRecipeActionSuccess.Locked;
            }

            return RemRecipeActionSuccess.FAILED;
        }

        /// <summary>
        /// The three named states map one to one; an undefined value falls back to Unlocked instead
        /// of throwing, unlike ToAcknowledgeMode.
        /// </summary>
        public static RemRecipeLockState ToLockState(this LOCK_STATE State)
        {
            switch (State)
            {
                case LOCK_STATE.LOCKED_FOR_ANOTHER: return RemRecipeLockState.LockedByOtherClient;
                case LOCK_STATE.LOCKED_FOR_ME: return RemRecipeLockState.LockedByThisClient;
                case LOCK_STATE.UNLOCKED: return RemRecipeLockState.Unlocked;
            }

            return RemRecipeLockState.Unlocked;
        }

        /// <summary>
        /// Inverse of ToLockState: the three named states round-trip unchanged, and an undefined
        /// value also becomes UNLOCKED.
        /// </summary>
        public static LOCK_STATE ToLOCK_STATE(this RemRecipeLockState State)
        {
            switch (State)
            {
                case RemRecipeLockState.LockedByOtherClient: return LOCK_STATE.LOCKED_FOR_ANOTHER;
                case RemRecipeLockState.LockedByThisClient: return LOCK_STATE.LOCKED_FOR_ME;
                case RemRecipeLockState.Unlocked: return LOCK_STATE.UNLOCKED;
            }

            return LOCK_STATE.UNLOCKED;
        }
    }
}
