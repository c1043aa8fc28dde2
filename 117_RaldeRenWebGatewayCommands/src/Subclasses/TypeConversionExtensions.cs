/*
 * Translates between runtime and remote-service types and the gateway's own models. Each
 * ToCustomModel overload copies a source object into a new model, and each ToRemObject overload
 * builds the remote type back from a model. Single-object overloads return null for null input,
 * while the collection overloads return an empty list or array instead. Nested members are
 * converted by calling the matching overload, so recipe data flows from RemRecipeCallbackData to
 * RemRecipeActionAsyncResult to RemRecipeResultData and then to its details and member values.
 * Other values are turned into strings with ToString, and timestamps go through
 * ToJavaScriptMilliseconds with either an offset from the caller or TimeSpan.Zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RaldeRen.RemoteService;
using RaldeRen.Runtime;
using RaldeRen.Runtime.System.Alarm;
using RaldeRen.Runtime.System.DataAccess;
using RaldeRen.Runtime.System.Logging;
using RaldeRen.Runtime.System.Trend;
using RaldeRen.Runtime.System.UserManagement;
using RaldeRen.WebGateway.Commands.Alarms;

namespace RaldeRen.WebGateway.Commands.Subclasses
{
    internal static class TypeConversionExtensions
    {
        /// <summary>
        /// Copies the result as text and converts both compliance members through their own
        /// overloads, each of which gives null when the remote member is null.
        /// </summary>
        public static AddUserResult ToCustomModel(this RemAddUserResult remAddUserResult)
        {
            if (remAddUserResult == null) return null;
            return new AddUserResult()
            {
                PasswordCompliance = remAddUserResult.PasswordCompliance.ToCustomModel(),
                Result = remAddUserResult.Result.ToString(),
                UserCompliance = remAddUserResult.UserCompliance.ToCustomModel(),
            };
        }

        /// <summary>
        /// Follows the add-user pattern but without user compliance; a null PasswordCompliance
        /// stays null in the model.
        /// </summary>
        public static ChangePasswordResult ToCustomModel(this RemChangePasswordResult remChangePasswordResult)
        {
            if (remChangePasswordResult == null) return null;
            return new ChangePasswordResult()
            {
                PasswordCompliance = remChangePasswordResult.PasswordCompliance.ToCustomModel(),
                Result = remChangePasswordResult.Result.ToString()
            };
        }

        /// <summary>
        /// Mirrors the add-user conversion field for field, only in a different order.
        /// </summary>
        public static ChangeUserResult ToCustomModel(this RemChangeUserResult remChangeUserResult)
        {
            if (remChangeUserResult == null) return null;
            return new ChangeUserResult()
            {
                Result = remChangeUserResult.Result.ToString(),
                PasswordCompliance = remChangeUserResult.PasswordCompliance.ToCustomModel(),
                UserCompliance = remChangeUserResult.UserCompliance.ToCustomModel()
            };
        }

        /// <summary>
        /// Copies only the result text and the user name.
        /// </summary>
        public static LogOnResult ToCustomModel(this RemLogOnResult remLogOnResult)
        {
            if (remLogOnResult == null) return null;
            return new LogOnResult()
            {
                Result = remLogOnResult.Result.ToString(),
                UserName = remLogOnResult.UserName
            };
        }

        public static VerifyPasswordResult ToCustomModel(this RemVerifyPasswordResult remVerifyPasswordResult)
        {
            if (remVerifyPasswordResult == null) return null;
            return new VerifyPasswordResult()
            {
                Result = remVerifyPasswordResult.Result.ToString(),
                PasswordCompliance = remVerifyPasswordResult.PasswordCompliance.ToCustomModel()
            };
        }

        /// <summary>
        /// Copies each compliance field one to one under the same name, keeping the spellings used
        /// by the remote type.
        /// </summary>
        public static PasswordCompliance ToCustomModel(this RemPasswordCompliance remPasswordCompliance)
        {
            if (remPasswordCompliance == null) return null;
            return new PasswordCompliance()
            {
                ForbiddenPassword = remPasswordCompliance.ForbiddenPassword,
                MaximumLengthExeeded = remPasswordCompliance.MaximumLengthExeeded,
                MaximumSubsequentEqualChars = remPasswordCompliance.MaximumSubsequentEqualChars,
                MinimumDiffCharsToPriorPW = remPasswordCompliance.MinimumDiffCharsToPriorPW,
                MinimumDifferentChars = remPasswordCompliance.MinimumDifferentChars,
                MinimumLengthExeeded = remPasswordCompliance.MinimumLengthExeeded,
                MustContainDigits = remPasswordCompliance.MustContainDigits,
                MustContainLetters = remPasswordCompliance.MustContainLetters,
                MustContainSpecialCharacters = remPasswordCompliance.MustContainSpecialCharacters,
                MustContainUpperandLowerCase = remPasswordCompliance.MustContainUpperandLowerCase,
                PasswordAgingCount = remPasswordCompliance.PasswordAgingCount,
                PasswordAgingTime = remPasswordCompliance.PasswordAgingTime,
                UserNameUnequalPassword = remPasswordCompliance.UserNameUnequalPassword
            };
        }

        public static UserCompliance ToCustomModel(this RemUserCompliance remUserCompliance)
        {
            if (remUserCompliance == null) return null;
            return new UserCompliance()
            {
                NameMaximumLength = remUserCompliance.NameMaximumLength,
                NameMinimumLength = remUserCompliance.NameMinimumLength
            };
        }

        /// <summary>
        /// Inverts Disabled into Active and maps TextID to LocalizableText;
        /// ToRemObject(List&lt;Right&gt;) applies the reverse, so a right with Disabled false still
        /// has Disabled false after a round trip.
        /// </summary>
        public static Right ToCustomModel(this RemRight remRight)
        {
            if (remRight == null) return null;
            return new Right()
            {
                Comment = remRight.Comment,
                Name = remRight.Name,
                LocalizableText = remRight.TextID,
                Active = !remRight.Disabled
            };
        }

        /// <summary>
        /// A null array gives an empty list, but null elements inside the array become null
        /// entries, because the per-user overload returns null for them; for example [a, null]
        /// gives a two-item list whose second item is null.
        /// </summary>
        public static List<UserInfo> ToCustomModel(this RemUserInfo[] userInfos, TimeSpan utcOffset)
        {
            if (userInfos == null) return new List<UserInfo>();

            return userInfos.Select(g => g.ToCustomModel(utcOffset)).ToList();
        }

        /// <summary>
        /// DeactivationTime passes through ToJavaScriptMilliseconds with the caller's offset, and
        /// State goes through ToUserState before it is turned into text.
        /// </summary>
        public static UserInfo ToCustomModel(this RemUserInfo userInfo, TimeSpan utcOffset)
        {
            if (userInfo == null) return null;

            return new UserInfo()
            {
                Code = userInfo.Code,
                Comment = userInfo.Comment,
                DeactivationTime = userInfo.DeactivationTime.ToJavaScriptMilliseconds(utcOffset),
                FullName = userInfo.FullName,
                Group = userInfo.Group,
                Name = userInfo.Name,
                RemainingLogOns = userInfo.RemainingLogOns,
                RenewPassword = userInfo.RenewPassword,
                State = userInfo.State.ToUserState().ToString(),
            };
        }

        /// <summary>
        /// The display text comes from the caller, not from the group. A null Rights array leaves
        /// RightNames null and a null users array leaves UserInfos null, not empty lists. Member
        /// users are converted with a zero offset whatever offset the caller uses elsewhere.
        /// </summary>
        public static UserGroup ToCustomModel(this RemUserGroup userGroup, string text, RemUserInfo[] users)
        {
            if (userGroup == null) return null;

            return new UserGroup()
            {
                AutoLogOffTime = userGroup.AutoLogoff,
                Comment = userGroup.Comment,
                Level = userGroup.Level,
                MaxFailedLogOns = userGroup.InvalidateAfterFailedLogons,
                Name = userGroup.Name,
                RenewPasswordInterval = userGroup.RenewPassword,
                RightNames = userGroup.Rights?.ToList(),
                LocalizableText = userGroup.TextID,
                Text = text,
                DontDelete = userGroup.DontDelete,
                UserInfos = users?.Select(u => u.ToCustomModel(TimeSpan.Zero)).ToList(),
            };
        }

        /// <summary>
        /// Applies the same mapping as the single-right overload inline, including the
        /// Disabled-to-Active inversion; only a null sequence is handled, and it gives an empty
        /// list.
        /// </summary>
        public static List<Right> ToCustomModel(this IEnumerable<RemRight> remRights)
        {
            if (remRights == null) return new List<Right>();

            return remRights.Select(r => new Right()
            {
                Name = r.Name,
                Comment = r.Comment,
                Active = !r.Disabled,
                LocalizableText = r.TextID

            }).ToList();
        }

        /// <summary>
        /// Limit and Value are kept as text in Limit and Data and are also merged as integers:
        /// Value is the bitwise OR of both, so a limit casting to 1 and a value casting to 4 give
        /// 5.
        /// </summary>
        public static Quality ToCustomModel(this DataQuality dataQuality)
        {
            if (dataQuality == null) return null;

            // The two flags are bool.ToString results, so they hold the text True or False; an
            // Uncertain main quality counts toward IsGoodOrUncertain but not toward IsBad.
            return new Quality()
            {
                Data = dataQuality.Value.ToString(),
                Limit = dataQuality.Limit.ToString(),
                IsGoodOrUncertain = (dataQuality.Main == MainQuality.Good || dataQuality.Main == MainQuality.Uncertain).ToString(),
                IsBad = (dataQuality.Main == MainQuality.Bad).ToString(),
                Value = (int)dataQuality.Limit | (int)dataQuality.Value
            };
        }
        /// <summary>
        /// All three times use the caller's offset. Class and Group are read with null-conditional
        /// access, so a missing class or group gives a null Class or Group instead of an exception,
        /// and StateInfo goes through its own overload.
        /// </summary>
        public static ChangeAlarm ToCustomModel(this AlarmItem alarm, TimeSpan utcOffset)
        {
            if (alarm == null) return null;

            return new ChangeAlarm()
            {
                Name = alarm.Name,
                ID = alarm.ID,
                AlarmState = alarm.AlarmState.ToString(),
                ActivationTime = alarm.ActivationTime.ToJavaScriptMilliseconds(utcOffset),
                DeactivationTime = alarm.DeactivationTime.ToJavaScriptMilliseconds(utcOffset),
                AcknowledgeTime = alarm.AcknowledgeTime.ToJavaScriptMilliseconds(utcOffset),
                Class = alarm.Class?.Name,
                Group = alarm.Group?.GroupTree,
                Priority = alarm.Priority,
                User = alarm.User,
                Machine = alarm.Machine,
                LocalizableText = alarm.LocalizableText,
                StateInfo = alarm.StateInfo.ToCustomModel(),
                Text = alarm.Text,
                Param1 = alarm.Param1,
                Param2 = alarm.Param2,
                LocalizableParam1 = alarm.LocalizableParam1,
                ActivationCounter = alarm.ActivationCounter
            };
        }

        /// <summary>
        /// SubGroupNames is copied into a new list with ToList, which throws on a null source, so
        /// the runtime group must supply a non-null collection.
        /// </summary>
        public static AlarmGroup ToCustomModel(this RaldeRen.Runtime.System.Alarm.AlarmGroup group)
        {
            if (group == null) return null;

            return new AlarmGroup()
            {
                Name = group.Name,
                Text = group.Text,
                GroupTree = group.GroupTree,
                LocalizableText = group.LocalizableText,
                SubGroupNames = group.SubGroupNames.ToList()
            };
        }

        public static UnitClass ToCustomModel(this IUnitClass unitClass)
        {
            if (unitClass == null) return null;

            return new UnitClass()
            {
                Name = "@" + unitClass.Id.ToString(),
                CurrentUnit = unitClass.CurrentUnit.ToCustomModel()
            };
        }

        /// <summary>
        /// Copies Offset, Slope, both X/Y points and DecPoint as they are, with nothing recomputed.
        /// </summary>
        public static Unit ToCustomModel(this RaldeRen.Runtime.System.DataAccess.Unit unit)
        {
            if (unit == null) return null;

            return new Unit()
            {
                Name = unit.Name,
                Offset = unit.Offset,
                Slope = unit.Slope,
                LocalizableText = unit.LocalizableText,
                Text = unit.Text,
                X1 = unit.X1,
                Y1 = unit.Y1,
                X2 = unit.X2,
                Y2 = unit.Y2,
                DecPoint = unit.DecPoint
            };
        }

        /// <summary>
        /// Both colors become their ToString text; Tag is turned into text only when it is present
        /// and is otherwise left null.
        /// </summary>
        public static AlarmStateInfo ToCustomModel(this RaldeRen.Runtime.System.Alarm.AlarmStateInfo alarmStateInfo)
        {
            if (alarmStateInfo == null) return null;

            return new AlarmStateInfo()
            {
                BackColor = alarmStateInfo.BackColor.ToString(),
                ForeColor = alarmStateInfo.ForeColor.ToString(),
                Text = alarmStateInfo.Text,
                LocalizableText = alarmStateInfo.LocalizableText,
                Tag = alarmStateInfo.Tag?.ToString()
            };
        }

        /// <summary>
        /// Class is read without a null check, so callers must make sure it is set, and a missing
        /// Group becomes an empty string instead of null. Parameter1 and Parameter2 fill Param1 and
        /// Param2, and no activation counter is copied, unlike the live-alarm overload.
        /// </summary>
        public static HistoricalAlarm ToCustomModel(this HistoricalAlarmItem alarm, TimeSpan utcOffset)
        {
            if (alarm == null) return null;

            return new HistoricalAlarm()
            {
                HistoricalID = alarm.HistoricalID,
                Name = alarm.Name,
                AlarmState = alarm.AlarmState.ToString(),
                ActivationTime = alarm.ActivationTime.ToJavaScriptMilliseconds(utcOffset),
                DeactivationTime = alarm.DeactivationTime.ToJavaScriptMilliseconds(utcOffset),
                AcknowledgeTime = alarm.AcknowledgeTime.ToJavaScriptMilliseconds(utcOffset),
                Class = alarm.Class.Name,
                Group = alarm.Group?.GroupTree ?? string.Empty,
                Priority = alarm.Priority,
                User = alarm.User,
                Machine = alarm.Machine,
                FileName = alarm.FileName,
                StateInfo = alarm.StateInfo.ToCustomModel(),
                LocalizableText = alarm.LocalizableText,
                Text = alarm.Text,
                Param1 = alarm.Parameter1,
                Param2 = alarm.Parameter2,
                LocalizableParam1 = alarm.LocalizableParam1
            };
        }

        /// <summary>
        /// Time is filled only when XValue is a DateTime, and then holds its converted millisecond
        /// value as text; an XValue of any other type leaves Time null.
        /// </summary>
        public static DataSample ToCustomModel(this RemTrendSample remTrendSample, TimeSpan utcOffset)
        {
            if (remTrendSample == null) return null;

            // Value is formatted with the invariant culture so decimals always use a point: 2.5
            // stays 2.5 even under a culture that writes 2,5. A null YValue formats to an empty
            // string.
            return new DataSample()
            {
                State = remTrendSample.State.ToString(),
                Time = remTrendSample.XValue is DateTime ? ((DateTime)remTrendSample.XValue).ToJavaScriptMilliseconds(utcOffset).ToString() : null,
                Value = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}", remTrendSample.YValue)
            };
        }

        /// <summary>
        /// Maps TextID to LocalizableText and copies the sampling settings unchanged.
        /// </summary>
        public static ArchiveInfo ToCustomModel(this RemArchiveProps remArchiveProps)
        {
            if (remArchiveProps == null) return null;

            return new ArchiveInfo()
            {
                Name = remArchiveProps.Name,
                LocalizableText = remArchiveProps.TextID,
                MaxSamples = remArchiveProps.MaxSamples,
                SampleMode = remArchiveProps.SampleMode,
                ScanTime = remArchiveProps.ScanTime
            };
        }

        /// <summary>
        /// The archive name comes from the caller. The base trend properties are always copied; the
        /// comment, filter and hysteresis-mode fields are set only when the object is a
        /// RemTrendDef, and otherwise keep the model's defaults.
        /// </summary>
        public static TrendInfo ToCustomModel(this RemTrendProps remTrendProps, string archiveName)
        {
            if (remTrendProps == null) return null;

            var model = new TrendInfo()
            {
                Name = remTrendProps.Name,
                ArchiveName = archiveName,
                Hysteresis = remTrendProps.Hysteresis,
                LocalizableText = remTrendProps.TextID,
                Minimum = remTrendProps.Min,
                Maximum = remTrendProps.Max,
                TrendVariableName = remTrendProps.Item,
            };

            if (remTrendProps is RemTrendDef trendDef)
            {
                model.Comment = trendDef.Comment;
                model.FilterDepth = trendDef.FilterDepth;
                model.HysteresisMode = trendDef.HysteresisMode;
                model.Filter = trendDef.Filter;
                model.FilterDepth = trendDef.FilterDepth;
            }
            return model;
        }

        /// <summary>
        /// Text is taken from LocalizedText, and the timestamp is converted with a zero offset
        /// instead of one supplied by the caller.
        /// </summary>
        public static HistoricalLoggingEntry ToCustomModel(this RaldeRen.Runtime.System.Logging.HistoricalLoggingEntry entry)
        {
            if (entry == null) return null;

            return new HistoricalLoggingEntry()
            {
                CategoryName = entry.CategoryName,
                LocalizableText = entry.LocalizableText,
                Text = entry.LocalizedText,
                EventName = entry.EventName,
                FullName = entry.FullName,
                ID = entry.ID,
                LocalizableCategoryName = entry.LocalizableCategoryName,
                LocalizedCategoryName = entry.LocalizedCategoryName,
                LocalizableEventName = entry.LocalizableEventName,
                LocalizedEventName = entry.LocalizedEventName,
                Machine = entry.Machine,
                TimeStamp = entry.TimeStamp.ToJavaScriptMilliseconds(TimeSpan.Zero),
                User = entry.User
            };
        }

        /// <summary>
        /// Timestamp keeps the clock reading from Timestamp.DateTime and UtcTimestamp the UTC
        /// reading, both converted with a zero offset, so 10:00 at +02:00 gives 10:00 and 08:00.
        /// DataType is the TypeCode name, such as Double.
        /// </summary>
        public static RecipeChange ToCustomModel(this RaldeRen.RemoteService.RemRecipeChange remChange, TypeCode dataType)
        {
            if (remChange == null) return null;

            return new RecipeChange()
            {
                VariableName = remChange.VariableName,
                Timestamp = remChange.Timestamp.DateTime.ToJavaScriptMilliseconds(TimeSpan.Zero),
                UtcTimestamp = remChange.Timestamp.UtcDateTime.ToJavaScriptMilliseconds(TimeSpan.Zero),
                UserName = remChange.UserName,
                MachineName = remChange.MachineName,
                PreviousValue = remChange.PreviousValue,
                NewValue = remChange.NewValue,
                DataType = dataType.ToString()
            };
        }

        /// <summary>
        /// The note timestamp uses the clock-time DateTime, not UtcDateTime, converted with a zero
        /// offset.
        /// </summary>
        public static RecipeNote ToCustomModel(this RaldeRen.RemoteService.RemRecipeNote remNote)
        {
            if (remNote == null) return null;

            return new RecipeNote()
            {
                Text = remNote.Text,
                Timestamp = remNote.Timestamp.DateTime.ToJavaScriptMilliseconds(TimeSpan.Zero),
                UserName = remNote.UserName,
                MachineName = remNote.MachineName,
                ID = remNote.ID
            };
        }

        /// <summary>
        /// Copies the member definition field for field.
        /// </summary>
        public static RecipeMemberDefinition ToCustomModel(this RemRecipeMemberDefinition rem)
        {
            if (rem == null) return null;

            return new RecipeMemberDefinition()
            {
                Comment = rem.Comment,
                DefaultValue = rem.DefaultValue,
                LocalizableText = rem.LocalizableText,
                SortIndex = rem.SortIndex,
                VariableFullName = rem.VariableFullName,
            };
        }

        /// <summary>
        /// RecipeFileNameVariableFullName is exposed under the shorter FileNameVariableName.
        /// </summary>
        public static SubRecipe ToCustomModel(this RemRecipeSubClassDefinition rem)
        {
            if (rem == null) return null;

            return new SubRecipe()
            {
                Name = rem.Name,
                FileNameVariableName = rem.RecipeFileNameVariableFullName,
                SortIndex = rem.SortIndex,
                Comment = rem.Comment
            };
        }

        /// <summary>
        /// Action and Source are turned into text, and Result goes through the public action-result
        /// overload, which in turn reaches the private result-data and member-value overloads.
        /// </summary>
        public static RecipeBufferChange ToCustomModel(this RemRecipeCallbackData rem)
        {
            if (rem == null) return null;

            return new RecipeBufferChange()
            {
                Action = rem.Action.ToString(),
                Source = rem.Source.ToString(),
                Result = rem.Result.ToCustomModel()
            };
        }
        /// <summary>
        /// The main data and each sub-recipe's data share the private RemRecipeResultData overload;
        /// a null SubRecipesData stays null instead of becoming an empty list.
        /// </summary>
        public static RecipeActionResult ToCustomModel(this RemRecipeActionAsyncResult rem)
        {
            if (rem == null) return null;

            return new RecipeActionResult()
            {
                Data = rem.Data.ToCustomModel(),
                SubRecipesData = rem.SubRecipesData?.Select(d => d.ToCustomModel()).ToList()
            };
        }

        /// <summary>
        /// Private helper: Details go through the info-details overload, Error is turned into text,
        /// and member results are converted one by one, with a null list staying null.
        /// </summary>
        private static RecipeResultData ToCustomModel(this RemRecipeResultData rem)
        {
            if (rem == null) return null;

            return new RecipeResultData()
            {
                Class = rem.Class,
                Details = rem.Details.ToCustomModel(),
                Error = rem.Error.ToString(),
                HasChangesForFile = rem.HasChangesForFile,
                HasChangesForPlc = rem.HasChangesForPlc,
                Recipe = rem.Recipe,
                MemberResults = rem.MemberResults?.Select(mr => mr.ToCustomModel()).ToList()
            };
        }
        /// <summary>
        /// Directory is always null here; the timestamp uses the UTC time converted with a zero
        /// offset.
        /// </summary>
        public static RecipeInfoDetails ToCustomModel(this RemRecipeInfoDetails rem)
        {
            if (rem == null) return null;

            return new RecipeInfoDetails()
            {
                Name = rem.Name,
                Description = rem.Description,
                Directory = null,
                User = rem.User,
                Machine = rem.Machine,
                Timestamp = rem.Timestamp.UtcDateTime.ToJavaScriptMilliseconds(TimeSpan.Zero)
            };
        }

        /// <summary>
        /// Turns Action into text and converts the note through the RecipeNote overload.
        /// </summary>
        public static RecipeNoteChange ToCustomModel(this RemRecipeNotesChange rem)
        {
            if (rem == null) return null;

            return new RecipeNoteChange()
            {
                Action = rem.Action.ToString(),
                Note = rem.Note.ToCustomModel(),
                Class = rem.Class,
                Recipe = rem.Recipe
            };
        }

        /// <summary>
        /// Value is filled only when the member result is a RemRecipeValue; member results of any
        /// other type give a null Value but still carry the name and error code.
        /// </summary>
        private static RecipeValue ToCustomModel(this RemRecipeMemberResult rem)
        {
            if (rem == null) return null;

            return new RecipeValue()
            {
                VariableName = rem.VariableName,
                ErrorCode = rem.ErrorCode.ToString(),
                Value = (rem as RemRecipeValue)?.Value
            };
        }

        /// <summary>
        /// A null list gives an empty array; Active is inverted back into Disabled and
        /// LocalizableText becomes TextID.
        /// </summary>
        public static RemRight[] ToRemObject(this List<Right> rights)
        {
            if (rights == null) return new RemRight[0];

            return rights.Select(r => new RemRight()
            {
                Comment = r.Comment,
                Name = r.Name,
                TextID = r.LocalizableText,
                Disabled = !r.Active
            }).ToArray();
        }

        /// <summary>
        /// Optional fields stay null: a missing DeactivationTime is not converted, and a null or
        /// empty State gives a null state.
        /// </summary>
        public static RemUserDefinition ToRemObject(this UserDefinition userDefinition, bool toLocalTime)
        {
            if (userDefinition == null) return null;

            // A non-empty State must be a RemUserStates member name or a numeric value, because
            // this Enum.Parse call is case-sensitive and throws ArgumentException otherwise;
            // toLocalTime is handed to ToDateTime unchanged.
            return new RemUserDefinition()
            {
                Name = userDefinition.Name,
                Comment = userDefinition.Comment,
                FullName = userDefinition.FullName,
                Code = userDefinition.Code,
                Group = userDefinition.Group,
                DeactivationTime = userDefinition.DeactivationTime?.ToDateTime(toLocalTime),
                Password = userDefinition.Password,
                State = string.IsNullOrEmpty(userDefinition.State) ? (RemUserStates?)null : (RemUserStates)Enum.Parse(typeof(RemUserStates), userDefinition.State)
            };
        }

        /// <summary>
        /// A null list gives an empty array. A null Level becomes 0 through GetValueOrDefault, and
        /// RightNames must be non-null because ToArray throws on a null source; the group ID is
        /// carried over here, unlike in ToCustomModel.
        /// </summary>
        public static RemUserGroup[] ToRemObject(this List<UserGroup> userGroups)
        {
            if (userGroups == null) return new RemUserGroup[0];

            return userGroups.Select(g => new RemUserGroup()
            {
                Name = g.Name,
                Comment = g.Comment,
                AutoLogoff = g.AutoLogOffTime,
                TextID = g.LocalizableText,
                InvalidateAfterFailedLogons = g.MaxFailedLogOns,
                DontDelete = g.DontDelete,
                ID = g.ID,
                Level = g.Level.GetValueOrDefault(),
                RenewPassword = g.RenewPasswordInterval,
                Rights = g.RightNames.ToArray()
            }).ToArray();
        }
    }
}
